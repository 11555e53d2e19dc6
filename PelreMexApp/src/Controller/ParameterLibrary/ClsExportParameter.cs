/*
 * Defines a family of export messages: a base class whose Parameter field is a tag naming the
 * message kind, and three derived classes that each add one payload (an export status, a file name
 * or an error code). The default and payload constructors of each derived class set that class's
 * own tag, so the tag and the runtime type agree. The static Copy method reads the tag to choose a
 * copy constructor. It returns a new object of the same derived class, so a message can be passed
 * on without sharing the instance.
 */
using System;
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller.ParameterLibrary
{
    public class ClsExportParameter
    {
        #region Property
        /// <summary>
        /// These are the tag values. Copy switches on them, and each derived class writes its own
        /// value in its default and payload constructors.
        /// </summary>
        public enum ParameterKindEnum
        {
            eNothing,
            eExportStatusChangeReport,
            eExportConfirmWaitReport,
            eExportEndReport,
        }
        /// <summary>
        /// The setter is public, so changing the tag can send Copy to the wrong branch. A derived
        /// kind that does not match the object's class throws InvalidCastException on the cast, and
        /// eNothing produces a base copy without the payload.
        /// </summary>
        public ParameterKindEnum Parameter { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsExportParameter()
        {
            this.Parameter = ParameterKindEnum.eNothing;
        }

        ~ClsExportParameter()
        {
        }

        /// <summary>
        /// This sets only the tag. A base instance given a derived kind here cannot be passed to
        /// Copy, because the cast to that derived class fails.
        /// </summary>
        public ClsExportParameter(ParameterKindEnum parameter)
        {
            this.Parameter = parameter;
        }

        /// <summary>
        /// Derived copy constructors do not chain to this one. They run the parameterless base
        /// constructor, which sets eNothing, and then overwrite Parameter from data.
        /// </summary>
        public ClsExportParameter(ClsExportParameter data)
        {
            this.Parameter = data.Parameter;
        }

        /// <summary>
        /// Builds a new object of the class named by data's tag. Example: a
        /// ClsExportParameterExportEndReport with ErrCode 5 takes the eExportEndReport branch and
        /// comes back as a new ClsExportParameterExportEndReport with ErrCode 5. A tag outside the
        /// four listed values leaves copy null.
        /// </summary>
        public static ClsExportParameter Copy(ClsExportParameter data)
        {
            ClsExportParameter copy = null;

            // A message built with its default constructor holds no parameter; nor does its copy.
            if (data == null)
            {
                // A null argument yields null rather than an exception.
                return copy;
            }
            switch (data.Parameter)
            {
                case ClsExportParameter.ParameterKindEnum.eNothing:
                    copy = new ClsExportParameter(data);
                    break;
                case ClsExportParameter.ParameterKindEnum.eExportStatusChangeReport:
                    copy = new ClsExportParameterExportStatusChangeReport((ClsExportParameterExportStatusChangeReport)data);
                    break;
                case ClsExportParameter.ParameterKindEnum.eExportConfirmWaitReport:
                    copy = new ClsExportParameterExportConfirmWaitReport((ClsExportParameterExportConfirmWaitReport)data);
                    break;
                case ClsExportParameter.ParameterKindEnum.eExportEndReport:
                    copy = new ClsExportParameterExportEndReport((ClsExportParameterExportEndReport)data);
                    break;
            }
            return copy;
        }
        #endregion
    }

    public class ClsExportParameterExportStatusChangeReport : ClsExportParameter
    {
        #region Property
        /// <summary>
        /// The default constructor fills this with a new ClsExportStatus. The other two
        /// constructors also build their own ClsExportStatus instead of storing the caller's
        /// reference.
        /// </summary>
        public ClsExportStatus ExportStatus { get; set; }                  // output reproduction staus
        #endregion

        #region Constructor/Destructor
        public ClsExportParameterExportStatusChangeReport()
        {
            this.Parameter = ParameterKindEnum.eExportStatusChangeReport;
            this.ExportStatus = new ClsExportStatus();
        }

        ~ClsExportParameterExportStatusChangeReport()
        {
        }

        public ClsExportParameterExportStatusChangeReport(ClsExportStatus status)
        {
            this.Parameter = ParameterKindEnum.eExportStatusChangeReport;
            this.ExportStatus = new ClsExportStatus(status);
        }

        public ClsExportParameterExportStatusChangeReport(ClsExportParameterExportStatusChangeReport data)
        {
            this.Parameter = data.Parameter;
            this.ExportStatus = new ClsExportStatus(data.ExportStatus);
        }
        #endregion
    }

    public class ClsExportParameterExportConfirmWaitReport : ClsExportParameter
    {
        #region Property
        /// <summary>
        /// Defaults to String.Empty. The filename constructor stores the argument as given,
        /// including null.
        /// </summary>
        public string FileName { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsExportParameterExportConfirmWaitReport()
        {
            this.Parameter = ParameterKindEnum.eExportConfirmWaitReport;
            this.FileName = String.Empty;
        }

        ~ClsExportParameterExportConfirmWaitReport()
        {
        }

        public ClsExportParameterExportConfirmWaitReport(string filename)
        {
            this.Parameter = ParameterKindEnum.eExportConfirmWaitReport;
            this.FileName = filename;
        }

        public ClsExportParameterExportConfirmWaitReport(ClsExportParameterExportConfirmWaitReport data)
        {
            this.Parameter = data.Parameter;
            this.FileName = data.FileName;
        }
        #endregion
    }

    public class ClsExportParameterExportEndReport : ClsExportParameter
    {
        #region Property
        /// <summary>
        /// Defaults to 0. The errcode constructor and the copy constructor store the value
        /// unchanged.
        /// </summary>
        public int ErrCode { get; set; }
        #endregion

        #region Constructor/Destructor
        public ClsExportParameterExportEndReport()
        {
            this.Parameter = ParameterKindEnum.eExportEndReport;
            this.ErrCode = 0;
        }

        ~ClsExportParameterExportEndReport()
        {
        }

        public ClsExportParameterExportEndReport(int errcode)
        {
            this.Parameter = ParameterKindEnum.eExportEndReport;
            this.ErrCode = errcode;
        }

        public ClsExportParameterExportEndReport(ClsExportParameterExportEndReport data)
        {
            this.Parameter = data.Parameter;
            this.ErrCode = data.ErrCode;
        }
        #endregion
    }
}
