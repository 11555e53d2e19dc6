/*
 * Defines the messages sent to the processing side: a base class carrying a ParameterKindEnum tag,
 * and derived classes that each add a payload for one kind. Each derived default and payload
 * constructor sets its own tag. The static Copy switches on that tag to call the matching copy
 * constructor, so the tag must match the object's runtime class. Model payloads (terminal monitor,
 * audio render and file save parameters) are stored as the result of their own Copy methods, both
 * when a message is built and when it is copied. The system update message, by contrast, keeps its
 * event object by reference.
 */
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsProcessParameter
    {
        #region Property
        /// <summary>
        /// There are twenty kinds, and Copy has a case for each of them. A kind added here also
        /// needs a case in Copy; without one, Copy returns null for it.
        /// </summary>
        public enum ParameterKindEnum
        {
            eNothing,
            eStatusChangeReport,
            eRecStartReq,
            eRecFileSaveStartReq,
            eRecEndReq,
            eSystemUpdateReq,
            eRecDataRecvErrReport,
            eFileOutputErrReport,
            eSearchStartReq,
            eSearchStopReq,
            eSearchStatusChangeReport,
            eSearchResultReport,
            eSearchEndReport,
            eExportStartReq,
            eExportStopReq,
            eExportConfirmWaitReq,
            eExportStatusChangeReport,
            eExportConfirmWaitReport,
            eExportEndReport,
            eTimerReport,
        }
        /// <summary>
        /// The setter is public. If the tag is changed after construction, Copy may cast to a class
        /// the object is not and throw InvalidCastException.
        /// </summary>
        public ParameterKindEnum Parameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameter()
        {
            this.Parameter = ParameterKindEnum.eNothing;
        }

        ~ClsProcessParameter()
        {
        }

        /// <summary>
        /// This sets only the tag. Copy can handle such a base instance only when the tag is
        /// eNothing; any other tag makes its cast fail.
        /// </summary>
        public ClsProcessParameter(ParameterKindEnum parameter)
        {
            this.Parameter = parameter;
        }

        /// <summary>
        /// Derived copy constructors do not call this one. They start from the parameterless base
        /// constructor and then assign Parameter from data themselves.
        /// </summary>
        public ClsProcessParameter(ClsProcessParameter data)
        {
            this.Parameter = data.Parameter;
        }

        /// <summary>
        /// Clones a message into a new object of the derived class named by its tag. Example: a
        /// ClsProcessParameterSystemUpdateReq with EventKind eSaveSystem takes the eSystemUpdateReq
        /// branch and returns a new ClsProcessParameterSystemUpdateReq with eSaveSystem and the
        /// same EventObject reference.
        /// </summary>
        public static ClsProcessParameter Copy(ClsProcessParameter data)
        {
            ClsProcessParameter copy = null;

            // data must not be null. Its Parameter is read before anything else, so a null
            // argument throws NullReferenceException instead of returning null.
            switch (data.Parameter)
            {
                // eNothing copies into a plain base object. Every other case casts data to the
                // class for its tag, which throws InvalidCastException if the object is a base
                // instance or a different class carrying that tag.
                case ClsProcessParameter.ParameterKindEnum.eNothing:
                    copy = new ClsProcessParameter(data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eStatusChangeReport:
                    copy = new ClsProcessParameterStatusChangeReport((ClsProcessParameterStatusChangeReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecStartReq:
                    copy = new ClsProcessParameterRecStartReq((ClsProcessParameterRecStartReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecFileSaveStartReq:
                    copy = new ClsProcessParameterRecFileSaveStartReq((ClsProcessParameterRecFileSaveStartReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecEndReq:
                    copy = new ClsProcessParameterRecEndReq((ClsProcessParameterRecEndReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSystemUpdateReq:
                    copy = new ClsProcessParameterSystemUpdateReq((ClsProcessParameterSystemUpdateReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecDataRecvErrReport:
                    copy = new ClsProcessParameterRecDataRecvErrReport((ClsProcessParameterRecDataRecvErrReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eFileOutputErrReport:
                    copy = new ClsProcessParameterFileOutputErrReport((ClsProcessParameterFileOutputErrReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchStartReq:
                    copy = new ClsProcessParameterSearchStartReq((ClsProcessParameterSearchStartReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchStopReq:
                    copy = new ClsProcessParameterSearchStopReq((ClsProcessParameterSearchStopReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchStatusChangeReport:
                    copy = new ClsProcessParameterSearchStatusChangeReport((ClsProcessParameterSearchStatusChangeReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchResultReport:
                    copy = new ClsProcessParameterSearchResultReport((ClsProcessParameterSearchResultReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchEndReport:
                    copy = new ClsProcessParameterSearchEndReport((ClsProcessParameterSearchEndReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportStartReq:
                    copy = new ClsProcessParameterExportStartReq((ClsProcessParameterExportStartReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportStopReq:
                    copy = new ClsProcessParameterExportStopReq((ClsProcessParameterExportStopReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportConfirmWaitReq:
                    copy = new ClsProcessParameterExportConfirmWaitReq((ClsProcessParameterExportConfirmWaitReq)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportStatusChangeReport:
                    copy = new ClsProcessParameterExportStatusChangeReport((ClsProcessParameterExportStatusChangeReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportConfirmWaitReport:
                    copy = new ClsProcessParameterExportConfirmWaitReport((ClsProcessParameterExportConfirmWaitReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportEndReport:
                    copy = new ClsProcessParameterExportEndReport((ClsProcessParameterExportEndReport)data);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eTimerReport:
                    copy = new ClsProcessParameterTimerReport((ClsProcessParameterTimerReport)data);
                    break;
            }
            // copy stays null only when the tag matches none of the cases, for instance an integer
            // cast into the enum.
            return copy;
        }
        #endregion
    }

    /// <summary>
    /// Carries a terminal monitor parameter. The default constructor leaves the payload null,
    /// whereas the export and search status messages create an empty status object.
    /// </summary>
    public class ClsProcessParameterStatusChangeReport : ClsProcessParameter
    {
        #region Property
        public ClsTerminalMonitorParameter TerminalMonitorParameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameterStatusChangeReport()
        {
            this.Parameter = ParameterKindEnum.eStatusChangeReport;
            // With a null payload, copying this message passes null to
            // ClsTerminalMonitorParameter.Copy, and that method's handling of null decides what
            // the copy holds.
            this.TerminalMonitorParameter = null;
        }

        ~ClsProcessParameterStatusChangeReport()
        {
        }

        public ClsProcessParameterStatusChangeReport(ClsTerminalMonitorParameter terminalmonitorparameter)
        {
            this.Parameter = ParameterKindEnum.eStatusChangeReport;
            // The stored value is the result of ClsTerminalMonitorParameter.Copy on the argument,
            // not the argument reference itself. The copy constructor below does the same with
            // data's payload.
            this.TerminalMonitorParameter = ClsTerminalMonitorParameter.Copy(terminalmonitorparameter);
        }

        public ClsProcessParameterStatusChangeReport(ClsProcessParameterStatusChangeReport data)
        {
            this.Parameter = data.Parameter;
            this.TerminalMonitorParameter = ClsTerminalMonitorParameter.Copy(data.TerminalMonitorParameter);
        }
        #endregion
    }

    /// <summary>
    /// Same shape as the status change report: a terminal monitor payload, null by default and
    /// passed through ClsTerminalMonitorParameter.Copy on construction and on copy. Only the tag
    /// differs.
    /// </summary>
    public class ClsProcessParameterRecStartReq : ClsProcessParameter
    {
        #region Property
        public ClsTerminalMonitorParameter TerminalMonitorParameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameterRecStartReq()
        {
            this.Parameter = ParameterKindEnum.eRecStartReq;
            this.TerminalMonitorParameter = null;
        }

        ~ClsProcessParameterRecStartReq()
        {
        }

        public ClsProcessParameterRecStartReq(ClsTerminalMonitorParameter terminalmonitorparameter)
        {
            this.Parameter = ParameterKindEnum.eRecStartReq;
            this.TerminalMonitorParameter = ClsTerminalMonitorParameter.Copy(terminalmonitorparameter);
        }

        public ClsProcessParameterRecStartReq(ClsProcessParameterRecStartReq data)
        {
            this.Parameter = data.Parameter;
            this.TerminalMonitorParameter = ClsTerminalMonitorParameter.Copy(data.TerminalMonitorParameter);
        }
        #endregion
    }

    /// <summary>
    /// Carries an audio render parameter, null by default. Both the payload constructor and the
    /// copy constructor store the result of ClsAudioRenderParameter.Copy rather than the given
    /// reference.
    /// </summary>
    public class ClsProcessParameterRecFileSaveStartReq : ClsProcessParameter
    {
        #region Property
        public ClsAudioRenderParameter AudioRenderParameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameterRecFileSaveStartReq()
        {
            this.Parameter = ParameterKindEnum.eRecFileSaveStartReq;
            this.AudioRenderParameter = null;
        }

        ~ClsProcessParameterRecFileSaveStartReq()
        {
        }

        public ClsProcessParameterRecFileSaveStartReq(ClsAudioRenderParameter audiorenderparameter)
        {
            this.Parameter = ParameterKindEnum.eRecFileSaveStartReq;
            this.AudioRenderParameter = ClsAudioRenderParameter.Copy(audiorenderparameter);
        }

        public ClsProcessParameterRecFileSaveStartReq(ClsProcessParameterRecFileSaveStartReq data)
        {
            this.Parameter = data.Parameter;
            this.AudioRenderParameter = ClsAudioRenderParameter.Copy(data.AudioRenderParameter);
        }
        #endregion
    }

    /// <summary>
    /// A terminal monitor payload handled exactly as in the status change and record start
    /// requests: null by default and otherwise stored as the result of
    /// ClsTerminalMonitorParameter.Copy.
    /// </summary>
    public class ClsProcessParameterRecEndReq : ClsProcessParameter
    {
        #region Property
        public ClsTerminalMonitorParameter TerminalMonitorParameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameterRecEndReq()
        {
            this.Parameter = ParameterKindEnum.eRecEndReq;
            this.TerminalMonitorParameter = null;
        }

        ~ClsProcessParameterRecEndReq()
        {
        }

        public ClsProcessParameterRecEndReq(ClsTerminalMonitorParameter terminalmonitorparameter)
        {
            this.Parameter = ParameterKindEnum.eRecEndReq;
            this.TerminalMonitorParameter = ClsTerminalMonitorParameter.Copy(terminalmonitorparameter);
        }

        public ClsProcessParameterRecEndReq(ClsProcessParameterRecEndReq data)
        {
            this.Parameter = data.Parameter;
            this.TerminalMonitorParameter = ClsTerminalMonitorParameter.Copy(data.TerminalMonitorParameter);
        }
        #endregion
    }

    /// <summary>
    /// Pairs an EventKind with an untyped EventObject. Nothing here checks that the object's type
    /// suits the kind, so sender and receiver have to agree on that for each kind.
    /// </summary>
    public class ClsProcessParameterSystemUpdateReq : ClsProcessParameter
    {
        #region Property
        /// <summary>
        /// eNothing is pinned to 0, so a zero-initialised EventKindEnum value reads as eNothing.
        /// The default constructor also sets it explicitly.
        /// </summary>
        public enum EventKindEnum
        {
            eNothing = 0,
            eSaveSystem,
            eLoadSystem,
            eLoadSystemMenu,
            eSaveOption,
            eLoadOption,
            eRecord,
            ePaging,
            ePause,
            eRestart,
        }
        public EventKindEnum EventKind { get; set; }
        /// <summary>
        /// Typed as object and never cloned. The payload constructor and the copy constructor both
        /// store the same reference, so a copied message and its original share one EventObject
        /// instance.
        /// </summary>
        public object EventObject { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameterSystemUpdateReq()
        {
            this.Parameter = ParameterKindEnum.eSystemUpdateReq;
            this.EventKind = EventKindEnum.eNothing;
            this.EventObject = null;
        }

        ~ClsProcessParameterSystemUpdateReq()
        {
        }

        public ClsProcessParameterSystemUpdateReq(EventKindEnum eventkind, object eventobject)
        {
            this.Parameter = ParameterKindEnum.eSystemUpdateReq;
            this.EventKind = eventkind;
            this.EventObject = eventobject;
        }

        public ClsProcessParameterSystemUpdateReq(ClsProcessParameterSystemUpdateReq data)
        {
            this.Parameter = data.Parameter;
            this.EventKind = data.EventKind;
            this.EventObject = data.EventObject;
        }
        #endregion
    }

    /// <summary>
    /// An audio render payload handled like the file save start request: null by default and stored
    /// as the result of ClsAudioRenderParameter.Copy. Only the tag differs.
    /// </summary>
    public class ClsProcessParameterRecDataRecvErrReport : ClsProcessParameter
    {
        #region Property
        public ClsAudioRenderParameter AudioRenderParameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameterRecDataRecvErrReport()
        {
            this.Parameter = ParameterKindEnum.eRecDataRecvErrReport;
            this.AudioRenderParameter = null;
        }

        ~ClsProcessParameterRecDataRecvErrReport()
        {
        }

        public ClsProcessParameterRecDataRecvErrReport(ClsAudioRenderParameter audiorenderparameter)
        {
            this.Parameter = ParameterKindEnum.eRecDataRecvErrReport;
            this.AudioRenderParameter = ClsAudioRenderParameter.Copy(audiorenderparameter);
        }

        public ClsProcessParameterRecDataRecvErrReport(ClsProcessParameterRecDataRecvErrReport data)
        {
            this.Parameter = data.Parameter;
            this.AudioRenderParameter = ClsAudioRenderParameter.Copy(data.AudioRenderParameter);
        }
        #endregion
    }

    /// <summary>
    /// Carries a file save parameter, null by default. Both construction from a payload and copying
    /// store the result of ClsFileSaveParameter.Copy.
    /// </summary>
    public class ClsProcessParameterFileOutputErrReport : ClsProcessParameter
    {
        #region Property
        public ClsFileSaveParameter FileSaveParameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsProcessParameterFileOutputErrReport()
        {
            this.Parameter = ParameterKindEnum.eFileOutputErrReport;
            this.FileSaveParameter = null;
        }

        ~ClsProcessParameterFileOutputErrReport()
        {
        }

        public ClsProcessParameterFileOutputErrReport(ClsFileSaveParameter filesaveparameter)
        {
            this.Parameter = ParameterKindEnum.eFileOutputErrReport;
            this.FileSaveParameter = ClsFileSaveParameter.Copy(filesaveparameter);
        }

        public ClsProcessParameterFileOutputErrReport(ClsProcessParameterFileOutputErrReport data)
        {
            this.Parameter = data.Parameter;
            this.FileSaveParameter = ClsFileSaveParameter.Copy(data.FileSaveParameter);
        }
        #endregion
    }
}
