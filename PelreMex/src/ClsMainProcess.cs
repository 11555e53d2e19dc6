/*
 * Routes the events of a recording client through one dispatcher and keeps each line's recording
 * status in the shared settings model. Manager callbacks and timer ticks are wrapped into
 * ClsProcessParameter subclasses and passed to notifyEvent, which picks a process method by kind.
 * Those methods find a line by equipment id and line id in Program.SystemSettingData, change its
 * status, send frames through Program.TerminalManager or drive Program.RecordingManager, and then
 * ask the window to redraw. Pause and free-space state live in Program.RecState and are read and
 * written under its lock, while some requests are repeated by one-shot timers kept in a retry
 * list. The expected order is open, which subscribes to the managers and creates the retry list,
 * then start, which opens the managers and arms the storage timer, and finally stop or close;
 * timer ticks reach notifyEvent only through SendEvent, which posts them to the window's
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using PelreMex.App;
using PelreMex.App.Model.Data;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Model.Setting;
using PelreMex.App.Controller;

using System.Xml.Schema;

namespace PelreMex
{
    /// <summary>
    /// Holds only the window, the storage timer and the retry list. Every line's status, its
    /// recording switch and its paging flag are read and written on the global settings model, so
    /// any code holding Program.SystemSettingData sees the changes made here on the same objects.
    /// </summary>
    class ClsMainProcess

    {
        /// <summary>
        /// Window passed to open. Each screen callback casts it to View.FormMain, so a window of
        /// another type makes those casts throw InvalidCastException. While it is null, screen
        /// callbacks are skipped and SendEvent posts nothing.
        /// </summary>
        private System.Windows.Window mTargetForm;

        /// <summary>
        /// Periodic storage check timer, null until start runs. callbackTimeout compares each
        /// tick's sender with this reference to tell a storage tick from a retry tick, so the field
        /// must keep pointing at the timer that was armed.
        /// </summary>
        private System.Threading.Timer mTimerReportTimer;
        /// <summary>
        /// Pending retries, one entry per equipment and line pair, each owning its own one-shot
        /// timer. The list object itself is the lock for all access, because entries are added from
        /// handlers and looked up again when their tick arrives. It is null until open, and every
        /// retry helper does nothing while it is null.
        /// </summary>
        private System.Collections.Generic.List<ClsRetryRequestData> mRetryRequestDataList;


        /// <summary>
        /// Shape shared by the class's own event and by the BeginInvoke call in SendEvent, whose
        /// argument array must hold a sender followed by a ClsProcessParameter, in that order.
        /// </summary>
        public delegate void ProcessHandlerDelegate(object sender, PelreMex.App.Controller.ParameterLibrary.ClsProcessParameter e);
        /// <summary>
        /// open adds ClsMainProcess_SendEventNotifyHandler to this event, and that handler hands
        /// the parameter straight to notifyEvent; SendEvent raises it on the window's thread.
        /// </summary>
        public event ProcessHandlerDelegate SendEventNotifyHandler;

        /// <summary>
        /// Leaves all three fields null. A new instance cannot arm retries until open has run and
        /// has no storage timer until start has run.
        /// </summary>
        public ClsMainProcess()
        {
            mTargetForm = null;
            mTimerReportTimer = null;
            mRetryRequestDataList = null;
        }

        ~ClsMainProcess()
        {
        }


        /// <summary>
        /// Shared callback for every System.Threading.Timer this class creates. The storage check
        /// timer is told apart from the retry timers by reference, and a retry timer passes itself
        /// along as the sender so that ProcRetryRequestData can find its entry. This runs on a
        /// thread-pool thread, which is why it only posts an event through SendEvent.
        /// </summary>
        private void callbackTimeout(Object sender)
        {
            // Timer does not override Equals, so this is a reference comparison. Before start the
            // field is null, Equals returns false, and any tick is handled as a retry tick.
            if (sender.Equals(mTimerReportTimer))
            {
                // The storage tick needs no payload, so the object slot is null;
                // processTimerReport does not read it for this kind.
                SendEvent(this, new ClsProcessParameterTimerReport(ClsProcessParameterTimerReport.EventKindEnum.eStorageSpace, null));
            }
            else
            {
                // The firing timer travels as the payload so that ProcRetryRequestData can find
                // the matching retry entry by reference rather than by line.
                SendEvent(this, new ClsProcessParameterTimerReport(ClsProcessParameterTimerReport.EventKindEnum.eRetryRequest, sender));
            }
        }

        /// <summary>
        /// Every connect or disconnect notice becomes a status change report;
        /// processStatusChangeReport acts on it only when the notice says eDisconnect.
        /// </summary>
        private void TerminalManager_ConnectNotifyHandler(object sender, ClsTerminalMonitorParameter e)
        {
            // notifyEvent is called directly here rather than through SendEvent, so the processing
            // runs on whichever thread raised the manager event.
            notifyEvent(new ClsProcessParameterStatusChangeReport(e));
        }

        private void TerminalManager_ReceiveNotifyHandler(object sender, ClsTerminalMonitorParameter e)
        {
            // Maps terminal monitor frame kinds onto process requests. Kinds not named here, and
            // the four acknowledgement kinds listed below, lead to no processing at all.
            switch (e.Parameter)
            {
                // eRemoteStartReq is forwarded, but processStatusChangeReport has no case for it
                // and ends in its default, so it changes no line and triggers no redraw.
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteStartReq:
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteStartResult:
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecReqResult:
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecEndReq:
                    notifyEvent(new ClsProcessParameterStatusChangeReport(e));
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecStartReq:
                    notifyEvent(new ClsProcessParameterRecStartReq(e));
                    break;
                // Acknowledgements and remote end traffic from the equipment are dropped here
                // without any status change.
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecStartAckResult:
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecEndResult:
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteEndReq:
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteEndResult:
                    break;
                // A stop request from the equipment goes to processRecEndReq, which stops capture
                // and leaves the line Ready. The eRecEndReq kind above takes a different path: its
                // handler leaves the line None and arms a retry.
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecStopReq:
                    notifyEvent(new ClsProcessParameterRecEndReq(e));
                    break;
            }
        }

        /// <summary>
        /// The recording manager reports the state of the capture connection it opened; that state
        /// decides the acknowledgement sent back to the equipment.
        /// </summary>
        private void RecordingManager_ConnectNotifyHandler(object sender, ClsAudioRenderParameter e)
        {
            notifyEvent(new ClsProcessParameterRecFileSaveStartReq(e));
        }

        /// <summary>
        /// Receive errors on the audio stream mark the line FailingToRecord in
        /// processRecDataRecvErrReport.
        /// </summary>
        private void RecordingManager_ReceiveErrorNotifyHandler(object sender, ClsAudioRenderParameter e)
        {
            notifyEvent(new ClsProcessParameterRecDataRecvErrReport(e));
        }

        /// <summary>
        /// Save status reports go to processFileOutputErrReport, which changes a line only for an
        /// error status.
        /// </summary>
        private void RecordingManager_StatusNotifyHandler(object sender, ClsFileSaveParameter e)
        {
            notifyEvent(new ClsProcessParameterFileOutputErrReport(e));
        }

        /// <summary>
        /// Reached through SendEvent on the window's thread, so this is where timer ticks and other
        /// posted events enter the dispatcher.
        /// </summary>
        private void ClsMainProcess_SendEventNotifyHandler(object sender, ClsProcessParameter e)
        {
            notifyEvent(e);
        }

        /// <summary>
        /// Search manager events are wrapped unchanged; only the wrapper type differs among the
        /// three search handlers.
        /// </summary>
        private void SearchManager_SearchStatusChangeNotifyHandler(object sender, ClsSearchParameter e)
        {
            notifyEvent(new ClsProcessParameterSearchStatusChangeReport(e));
        }

        private void SearchManager_SearchResultNotifyHandler(object sender, ClsSearchParameter e)
        {
            notifyEvent(new ClsProcessParameterSearchResultReport(e));
        }

        private void SearchManager_SearchEndNotifyHandler(object sender, ClsSearchParameter e)
        {
            notifyEvent(new ClsProcessParameterSearchEndReport(e));
        }

        /// <summary>
        /// Export manager events follow the same pattern, each handing its parameter to notifyEvent
        /// inside a kind-specific wrapper.
        /// </summary>
        private void ExportManager_ExportStatusChangeNotifyHandler(object sender, ClsExportParameter e)
        {
            notifyEvent(new ClsProcessParameterExportStatusChangeReport(e));
        }

        private void ExportManager_ExportConfirmWaitNotifyHandler(object sender, ClsExportParameter e)
        {
            notifyEvent(new ClsProcessParameterExportConfirmWaitReport(e));
        }

        private void ExportManager_ExportEndNotifyHandler(object sender, ClsExportParameter e)
        {
            notifyEvent(new ClsProcessParameterExportEndReport(e));
        }

        /// <summary>
        /// Public entry point for every process event, whether it comes from a manager handler,
        /// from SendEvent or from a caller outside the class. A null parameter throws
        /// NullReferenceException on the kind lookup. The return value is whatever the chosen
        /// method returns, and kinds with no case return false.
        /// </summary>
        public bool notifyEvent(ClsProcessParameter parameter)
        {
            bool result = false;

            // Each case relies on the kind matching the concrete wrapper type, because the process
            // method casts to that type; a kind paired with the wrong subclass throws
            // InvalidCastException.
            switch (parameter.Parameter)
            {
                case ClsProcessParameter.ParameterKindEnum.eStatusChangeReport:
                    result = processStatusChangeReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecStartReq:
                    result = processRecStartReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecFileSaveStartReq:
                    result = processRecFileSaveStartReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecEndReq:
                    result = processRecEndReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSystemUpdateReq:
                    result = processSystemUpdateReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eRecDataRecvErrReport:
                    result = processRecDataRecvErrReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eFileOutputErrReport:
                    result = processFileOutputErrReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchStartReq:
                    result = processSearchStartReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchStopReq:
                    result = processSearchStopReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchStatusChangeReport:
                    result = processSearchStatusChangeReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchResultReport:
                    result = processSearchResultReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eSearchEndReport:
                    result = processSearchEndReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportStartReq:
                    result = processExportStartReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportStopReq:
                    result = processExportStopReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportConfirmWaitReq:
                    result = processExportConfirmWaitReq(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportStatusChangeReport:
                    result = processExportStatusChangeReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportConfirmWaitReport:
                    result = processExportConfirmWaitReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eExportEndReport:
                    result = processExportEndReport(parameter);
                    break;
                case ClsProcessParameter.ParameterKindEnum.eTimerReport:
                    result = processTimerReport(parameter);
                    break;

            }

            return result;
        }

        /// <summary>
        /// Applies terminal events to station statuses. While paused, the event is ignored and
        /// false is returned. The screen refreshes only if some station changed, but true is
        /// returned either way.
        /// </summary>
        private bool processStatusChangeReport(ClsProcessParameter parameter)
        {
            //次状態へ遷移
            bool result = false;

            // The lock covers only the read of Pause; the station changes below run after it has
            // been released.
            lock (Program.RecState)
            {
                if (Program.RecState.Pause)
                {
                    return false;
                }
            }
            // The cast holds because the dispatcher sends only eStatusChangeReport parameters to
            // this method.
            ClsProcessParameterStatusChangeReport param = (ClsProcessParameterStatusChangeReport)parameter;
            // The inner frame kind chooses the work. A connect status matters only on disconnect;
            // a reconnect changes no line here.
            switch (param.TerminalMonitorParameter.Parameter)
            {
                case ClsTerminalMonitorParameter.ParameterKindEnum.eConnectStatus:
                    {
                        ClsTerminalMonitorParameterConnectStatus connect = (ClsTerminalMonitorParameterConnectStatus)param.TerminalMonitorParameter;
                        // On disconnect, every enabled line of that equipment drops to
                        // None. Lines that were recording are stopped locally first, and
                        // every line's retry is cleared because the far end can no longer answer.
                        if (connect.ConnectStatus == ClsDefine.ConnectStatusEnum.eDisconnect)
                        {
                            // The loop has no early exit, so if two equipment entries share the
                            // id, the lines of both are reset.
                            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                            {
                                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != connect.EquipmentNo)
                                {
                                    continue;
                                }
                                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                                {
                                    if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                                    {
                                        continue;
                                    }
                                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status == Status.Recording)
                                    {
                                        Program.RecordingManager.stop(string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id));
                                    }
                                    // Any pending retry is dropped so that its timer does not send
                                    // a new recording request to equipment that has disconnected.
                                    ClearRetryRequestData(Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id);
                                    // doRecording stays true, so the line is still counted as
                                    // enabled and is included by the next load, restart or record
                                    // loop that calls TerminalManager.start.
                                    Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.None;
                                    result = true;
                                }
                            }
                        }
                    }
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteStartResult:
                    {
                        // A remote start result names only the equipment, so it is applied to
                        // every enabled line of that equipment.
                        ClsTerminalMonitorParameterRemoteStartResult remote = (ClsTerminalMonitorParameterRemoteStartResult)param.TerminalMonitorParameter;
                        for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                        {
                            if (Program.SystemSettingData.system.equipmentList[iEquipment].id != remote.EquipmentNo)
                            {
                                continue;
                            }
                            for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                            {
                                if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                                {
                                    continue;
                                }
                                // OK releases a refusal or a timeout and asks the equipment to start
                                // recording on every enabled line. NG puts the lines into Denied and
                                // no answer into RequestTimeout.
                                switch (remote.Result)
                                {
                                    case TerminalMonitorResultEnum.eOK:
                                        // Other statuses such as Busy or Conflict are kept as they
                                        // are, yet the recording request below is still sent for
                                        // the line, and the later recording request reply sets its
                                        // status.
                                        if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status == Status.Denied || Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status == Status.RequestTimeout)
                                        {
                                            Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.Ready;
                                        }
                                        //リモート開始要求応答受信（OK）を受けて、録音開始要求M/Mフレーム送信
                                        Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRecReq(Program.SystemSettingData.system.equipmentList[iEquipment].id, string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id), Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].enableRecordingPaging));
                                        result = true;
                                        break;
                                    case TerminalMonitorResultEnum.eNG:
                                        // NG and timeout replace the status on every enabled line
                                        // and send nothing, so no retry is armed for these lines
                                        // here.
                                        Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.Denied;
                                        result = true;
                                        break;
                                    case TerminalMonitorResultEnum.eNG_Timeout:
                                        Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.RequestTimeout;
                                        result = true;
                                        break;
                                }
                            }
                        }
                    }
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecReqResult:
                    {
                        // Unlike the remote start result, this reply concerns a single line, named
                        // by its line key.
                        ClsTerminalMonitorParameterRecReqResult recReqResult = (ClsTerminalMonitorParameterRecReqResult)param.TerminalMonitorParameter;
                        bool bStation = false;
                        // If there is no answer, status stays None and reqEnd stays false,
                        // so the line is marked None and no stop is sent.
                        Status status = Status.None;
                        bool reqEnd = false;
                        int equipmentNo = 0;
                        int lineNo = 0;
                        // The line key in the reply is split into the equipment id and the line id
                        // used for the lookup below.
                        ClsDefine.GetEquipmentNoLineNo(recReqResult.StnNo, out equipmentNo, out lineNo);

                        // Result mapping: eOK looks at the status code, eNG gives Denied without a
                        // stop or a retry, and eNG_Timeout keeps the initial None.
                        switch (recReqResult.Result)
                        {
                            case TerminalMonitorResultEnum.eOK:
                                switch (recReqResult.Status)
                                {
                                    // Ready does not clear a retry that may still be pending; when
                                    // that timer fires, ProcRetryRequestData sees Ready and sends
                                    // nothing.
                                    case ClsTerminalMonitorParameterRecReqResult.Status_Ok:
                                        status = Status.Ready;
                                        break;
                                    case ClsTerminalMonitorParameterRecReqResult.Status_Conflict:
                                        // Any code other than Status_Ok means the exchange refused
                                        // the request. A RecEnd is sent and a retry
                                        // is armed, so the recording request is repeated after
                                        // RETRY_REQUEST_INTERVAL unless the line reaches Ready
                                        // first.
                                        reqEnd = true;
                                        status = Status.Conflict;
                                        break;
                                    case ClsTerminalMonitorParameterRecReqResult.Status_Over_Request:
                                        reqEnd = true;
                                        status = Status.OverRequest;
                                        break;
                                    case ClsTerminalMonitorParameterRecReqResult.Status_Busy:
                                        reqEnd = true;
                                        status = Status.Busy;
                                        break;
                                    case ClsTerminalMonitorParameterRecReqResult.Status_Station_Unconnected:
                                        reqEnd = true;
                                        status = Status.StationUnconnected;
                                        break;
                                    case ClsTerminalMonitorParameterRecReqResult.Status_Not_Recordable:
                                        reqEnd = true;
                                        status = Status.NotRecordable;
                                        break;
                                    // Status_Protocol_Error and any code not listed share one
                                    // branch, so an unknown code is shown as ProtocolError and is
                                    // retried like the other refusals.
                                    case ClsTerminalMonitorParameterRecReqResult.Status_Protocol_Error:
                                    default:
                                        reqEnd = true;
                                        status = Status.ProtocolError;
                                        break;
                                }
                                break;
                            case TerminalMonitorResultEnum.eNG:
                                status = Status.Denied;
                                break;
                            case TerminalMonitorResultEnum.eNG_Timeout:
                                break;
                        }

                        // Finds the equipment whose id matches; the inner loop then finds the line
                        // by its id.
                        for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                        {
                            if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentNo)
                            {
                                continue;
                            }
                            for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                            {
                                if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineNo)
                                {
                                    continue;
                                }

                                bStation = true;
                                // A matching line with recording disabled ends the search without
                                // a status change, and result stays false, so no redraw follows.
                                if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                                {
                                    break;
                                }
                                //端末監視マネージャへ録音停止要求（M/C）を送信
                                if (reqEnd)
                                {
                                    // The RecEnd reuses the key from the reply.
                                    // SetRetryRequestData replaces any retry already pending for
                                    // this line, so repeated refusals chain: refused at time 0,
                                    // the request is sent again at RETRY_REQUEST_INTERVAL, and a
                                    // second refusal then arms the next attempt one interval after
                                    // that.
                                    Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRecEnd(equipmentNo, recReqResult.StnNo));
                                    SetRetryRequestData(equipmentNo, lineNo);
                                }

                                // The status is written for every result, including None after a
                                // timeout, where no stop or retry follows.
                                Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = status;
                                result = true;
                            }
                            // Station ids are taken to be unique per equipment, so the search ends
                            // at the first match even when that line has recording disabled.
                            if (bStation)
                            {
                                break;
                            }
                        }
                    }
                    break;
                //♯4201_20180315_障害管理表No.856の対応_start
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecEndReq:
                    {
                        //***** 録音停止要求受信 *****//
                        ClsTerminalMonitorParameterRecEndReq recEndReq = (ClsTerminalMonitorParameterRecEndReq)param.TerminalMonitorParameter;

                        int equipmentno = 0;	// 局No
                        int lineno = 0;			// 経路No
                        // Same line key split as for the recording request reply.
                        ClsDefine.GetEquipmentNoLineNo(recEndReq.StnNo, out equipmentno, out lineno);
                        bool bStation = false;
                        for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                        {
                            if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentno)
                            {
                                continue;
                            }
                            for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                            {
                                if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineno)
                                {
                                    continue;
                                }
                                bStation = true;
                                if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                                {
                                    break;
                                }

                                // The line is stopped locally and a retry is armed, so the
                                // recording request is sent again later and recording can resume.
                                // It is no longer Ready, which the retry would skip.
                                Program.RecordingManager.stop(recEndReq.StnNo);
                                SetRetryRequestData(equipmentno, lineno);

                                // ProcRetryRequestData resends for any status other than Ready, so
                                // None here means the retry just armed will send a new recording
                                // request if the line is still enabled when it fires.
                                Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.None;
                                result = true;
                            }
                            if (bStation)
                            {
                                break;
                            }
                        }
                    }
                    break;
                //♯4201_20180315_障害管理表No.856の対応_end
                default:
                    break;
            }

            //画面コールバック
            if (result && mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).StatusUpdateEvent(this, false);
            }
            return true;
        }

        /// <summary>
        /// Starts local capture for the line that was asked for. If the line is unknown or has
        /// recording disabled, NG is returned at once. When capture starts, the OK or NG
        /// acknowledgement is sent later from processRecFileSaveStartReq. While paused, no NG is
        /// sent at all.
        /// </summary>
        private bool processRecStartReq(ClsProcessParameter parameter)
        {
            //録音処理開始
            lock (Program.RecState)
            {
                if (Program.RecState.Pause)
                {
                    return false;
                }
            }
            // bExists ends the outer loop once the line is found; bRecord records whether capture
            // was started, and only a start avoids the NG acknowledgement below.
            bool bExists = false;
            bool bRecord = false;
            ClsProcessParameterRecStartReq param = (ClsProcessParameterRecStartReq)parameter;

            ClsTerminalMonitorParameterRecStartReq recstartreq = (ClsTerminalMonitorParameterRecStartReq)param.TerminalMonitorParameter;
            int equipmentno = 0;
            int lineno = 0;
            // The line key from the request gives the ids used to find the configured line.
            ClsDefine.GetEquipmentNoLineNo(recstartreq.StnNo, out equipmentno, out lineno);
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentno)
                {
                    continue;
                }
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineno)
                    {
                        continue;
                    }
                    bExists = true;
                    if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                    {
                        break;
                    }
                    // The capture description combines fields from the request frame with station
                    // names looked up in the settings for the sending and receiving numbers, and
                    // stamps the start with local time from DateTime.Now. The IP address comes
                    // from the equipment's settings, not from the frame.
                    ClsAudioRenderProperty audiorenderproperty = new ClsAudioRenderProperty(
                        recstartreq.StnNo,
                        Program.SystemSettingData.system.GetStationNumber(recstartreq.StnNo),
                        Program.SystemSettingData.system.equipmentList[iEquipment].network.ipAddress,
                        0,
                        recstartreq.PktSize,
                        recstartreq.Fs,
                        DateTime.Now,
                        recstartreq.Mode,
                        recstartreq.TxNo,
                        recstartreq.TxInfo,
                        Program.SystemSettingData.system.GetStationName(recstartreq.TxNo),
                        recstartreq.RxNo,
                        recstartreq.RxInfo,
                        Program.SystemSettingData.system.GetStationName(recstartreq.RxNo),
                        recstartreq.Rx2No,
                        recstartreq.Rx2Info,
                        Program.SystemSettingData.system.GetStationName(recstartreq.Rx2No),
                        recstartreq.PagNo
                        );
                    // The line's status is not changed here; it becomes Recording or
                    // FailingToRecord only when the recording manager reports the capture
                    // connection state.
                    Program.RecordingManager.start(audiorenderproperty);
                    bRecord = true;
                    break;
                }
                if (bExists)
                {
                    break;
                }
            }
            if (!bRecord)
            {
                // The NG acknowledgement uses the equipment number carried in the frame, while the
                // lookup above used the number split from the line key. Port 0 goes with NG, as in
                // processRecFileSaveStartReq.
                Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRecStartAck(recstartreq.EquipmentNo, recstartreq.StnNo, ClsTerminalMonitorParameterRecStartAck.STATUS_NG, 0));
            }

            return true;
        }

        /// <summary>
        /// Turns the capture connection result into the acknowledgement for the equipment.
        /// eConnectWait and eConnecting both count as success and pass along the receive port. Anything
        /// else answers NG with port 0.
        /// </summary>
        private bool processRecFileSaveStartReq(ClsProcessParameter parameter)
        {
            //録音通知開始
            lock (Program.RecState)
            {
                if (Program.RecState.Pause)
                {
                    return false;
                }
            }

            bool bExists = false;
            bool bResult = false;
            ClsProcessParameterRecFileSaveStartReq param = (ClsProcessParameterRecFileSaveStartReq)parameter;
            // The audio render parameter is expected to be a connect status report; any other
            // subtype throws InvalidCastException on this cast.
            ClsAudioRenderParameterConnectStatus audioRenderResponse = (ClsAudioRenderParameterConnectStatus)param.AudioRenderParameter;
            int equipmentno = 0;
            int lineno = 0;
            Status status = Status.None;
            ClsDefine.GetEquipmentNoLineNo(audioRenderResponse.StnNo, out equipmentno, out lineno);
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentno)
                {
                    continue;
                }
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineno)
                    {
                        continue;
                    }
                    bExists = true;
                    if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                    {
                        break;
                    }
                    ClsTerminalMonitorParameterRecStartAck parameterRecStartAck = null;
                    switch (audioRenderResponse.ConnectStatus)
                    {
                        case ClsDefine.ConnectStatusEnum.eConnectWait:
                            parameterRecStartAck = new ClsTerminalMonitorParameterRecStartAck(equipmentno, audioRenderResponse.StnNo, ClsTerminalMonitorParameterRecStartAck.STATUS_OK, audioRenderResponse.RecvPort);
                            status = Status.Recording;
                            break;
                        case ClsDefine.ConnectStatusEnum.eConnecting:
                            parameterRecStartAck = new ClsTerminalMonitorParameterRecStartAck(equipmentno, audioRenderResponse.StnNo, ClsTerminalMonitorParameterRecStartAck.STATUS_OK, audioRenderResponse.RecvPort);
                            status = Status.Recording;
                            break;
                        default:
                            parameterRecStartAck = new ClsTerminalMonitorParameterRecStartAck(equipmentno, audioRenderResponse.StnNo, ClsTerminalMonitorParameterRecStartAck.STATUS_NG, 0);
                            status = Status.FailingToRecord;
                            break;
                    }
                    // The status is written before the acknowledgement is sent, and each found,
                    // enabled line sends one acknowledgement, either OK with the receive port or
                    // NG with port 0.
                    Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = status;
                    Program.TerminalManager.sendRequest(parameterRecStartAck);
                    bResult = true;
                    break;
                }
                if (bExists)
                {
                    break;
                }
            }
            //画面コールバック
            if (bResult && mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).StatusUpdateEvent(this, false);
            }
            return true;
        }

        /// <summary>
        /// Stops local capture when the equipment asks to stop recording on one line. The line goes
        /// back to Ready rather than None, and Ready also makes any pending retry send nothing when
        /// it fires. Pending retries are not cleared here, and no frame is sent back to the
        /// equipment.
        /// </summary>
        private bool processRecEndReq(ClsProcessParameter parameter)
        {
            //録音停止
            lock (Program.RecState)
            {
                if (Program.RecState.Pause)
                {
                    return false;
                }
            }

            bool bExists = false;
            bool bResult = false;
            ClsProcessParameterRecEndReq param = (ClsProcessParameterRecEndReq)parameter;
            ClsTerminalMonitorParameterRecStopReq recstopreq = (ClsTerminalMonitorParameterRecStopReq)param.TerminalMonitorParameter;
            int equipmentno = 0;
            int lineno = 0;
            ClsDefine.GetEquipmentNoLineNo(recstopreq.StnNo, out equipmentno, out lineno);
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentno)
                {
                    continue;
                }
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineno)
                    {
                        continue;
                    }
                    bExists = true;
                    if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                    {
                        break;
                    }
                    Program.RecordingManager.stop(recstopreq.StnNo);
                    Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.Ready;
                    bResult = true;
                    break;
                }
                if (bExists)
                {
                    break;
                }
            }
            //画面コールバック
            if (bResult && mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).StatusUpdateEvent(this, false);
            }
            return true;
        }

        /// <summary>
        /// Pause and free space are sampled once at entry, and the load branch below uses those
        /// values rather than any that stop() changes later.
        /// </summary>
        private bool processSystemUpdateReq(ClsProcessParameter parameter)
        {
            // Also set when a load fails, but then result is false and no redraw happens, so the
            // flag reaches the window only after a successful load.
            bool updateResult = false;
            // Records whether a message box is needed; the dialog is shown after the redraw, so
            // the screen is already current when the message appears.
            bool showDialog = false;
            bool pause;
            bool checkFreeSpace;
            lock (Program.RecState)
            {
                // Snapshot of the pause flag used by the record and load branches; the pause and
                // restart cases read RecState again under their own lock.
                pause = Program.RecState.Pause;
                checkFreeSpace = Program.RecState.CheckFreeSpace();
            }
            // result decides whether the window is redrawn; cases that leave it false, such as
            // paging changes and option loads, skip the redraw at the end.
            bool result = false;
            string message = string.Empty;

            //システム系要求
            ClsProcessParameterSystemUpdateReq param = (ClsProcessParameterSystemUpdateReq)parameter;
            switch (param.EventKind)
            {
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.eSaveSystem:
                    {
                        // Only a failed save raises a dialog; a successful save still redraws the
                        // screen because result is true.
                        result = Program.SaveSystemFile();
                        if (!result)
                        {
                            showDialog = true;

                            // The message is formatted with the last used system name from the
                            // common settings.
                            message = string.Format(Program.LanguageSettingData.Msg_SystemSelection_SaveErrorSystemSetting, Program.CommonSettingData.lastState.system.name);
                        }
                    }
                    break;
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.eLoadSystem:
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.eLoadSystemMenu:
                    {
                        //システム設定ファイルのロード
                        ClsSystemSettingData systemSettingData;
                        // On a failed load the current settings stay in place and nothing is
                        // stopped.
                        result = Program.LoadSystemFile(out systemSettingData);
                        if (result)
                        {
                            // Everything is stopped before the new settings replace the old ones,
                            // because stop() walks the current equipment list.
                            stop();
                            // After this call Program.SystemSettingData holds the loaded data, so
                            // the loops below walk the new equipment list.
                            Program.UpdateSystemFile(systemSettingData);

                            //一時停止中の場合はロード成功でも録音処理は行わない
                            //FreeSpace不足の場合もロード成功でも録音処理は行わない
                            if (!pause && checkFreeSpace)
                            {
                                // Line statuses are not set in this branch; they change when the
                                // connect and recording replies for each equipment arrive.
                                for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                                {
                                    for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                                    {
                                        if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                                        {
                                            // Start is called once per enabled line, so equipment
                                            // with several enabled lines receives repeated start
                                            // calls. TerminalManager is relied on to handle these.
                                            Program.TerminalManager.start(new TerminalMonitorConnectInfo(Program.SystemSettingData.system.equipmentList[iEquipment].network.ipAddress, Program.SystemSettingData.system.equipmentList[iEquipment].network.tcpPort + ClsDefine.MONITOR_PORT_OFFSET, Program.SystemSettingData.system.name, Program.SystemSettingData.system.equipmentList[iEquipment].id));
                                        }
                                    }
                                }
                            }
                            else
                            {
                                for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                                {
                                    for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                                    {
                                        if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                                        {
                                            // With recording held back, every enabled line of the
                                            // new settings shows Pausing instead.
                                            Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.Pausing;
                                        }
                                    }
                                }
                            }
                        }
                        if (!result)
                        {
                            showDialog = true;
                            // The two load kinds use different texts: the plain load names the
                            // system, the menu load uses a fixed message.
                            if (param.EventKind == ClsProcessParameterSystemUpdateReq.EventKindEnum.eLoadSystem)
                            {
                                message = string.Format(Program.LanguageSettingData.Msg_SystemSelection_SystemSettingReadError, Program.CommonSettingData.lastState.system.name);
                            }
                            else
                            {
                                message = Program.LanguageSettingData.Msg_RecordingSelection_SystemSettingReadError;
                            }
                        }
                        updateResult = true;
                    }
                    break;
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.eSaveOption:
                    {
                        //オプション設定ファイルの保存
                        Program.RecordingManager.setRecordingDataFolderPath(ClsDefine.RecordingDataPath(Program.OptionSettingData.system.options.recordingDataFolderPath, Program.CommonSettingData.lastState.system.name));
                        Program.SearchManager.setRecordingDataFolderPath(ClsDefine.RecordingDataPath(Program.OptionSettingData.system.options.recordingDataFolderPath, Program.CommonSettingData.lastState.system.name));
                        result = Program.SaveOptionFile();
                        if (!result)
                        {
                            showDialog = true;

                            message = Program.LanguageSettingData.Msg_SystemSelection_SaveErrorOptionSetting;
                        }
                        // Rechecks free space for the folder now set, which may pause recording
                        // and show the storage warning if that drive is short of space.
                        UpdateStorageSpaceValue();
                    }
                    break;
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.eLoadOption:
                    //オプション設定ファイルのロード
                    Program.LoadOptionFile();
                    // The managers are pointed at the folder held by the option data as it stands
                    // after the load, whatever LoadOptionFile returned.
                    Program.RecordingManager.setRecordingDataFolderPath(ClsDefine.RecordingDataPath(Program.OptionSettingData.system.options.recordingDataFolderPath, Program.CommonSettingData.lastState.system.name));
                    Program.SearchManager.setRecordingDataFolderPath(ClsDefine.RecordingDataPath(Program.OptionSettingData.system.options.recordingDataFolderPath, Program.CommonSettingData.lastState.system.name));
                    // result stays false in this branch, so only UpdateStorageSpaceValue, which
                    // redraws on its own, updates the screen.
                    UpdateStorageSpaceValue();
                    break;
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.eRecord:
                    {
                        // The event object must be an EquipmentSelect; its ID is the line key and
                        // Record says whether recording is being switched on or off.
                        EquipmentSelect equipmentselect = (EquipmentSelect)param.EventObject;
                        TerminalMonitorConnectInfo newconnectionstation = null;
                        int equipmentNo = 0;
                        int lineNo = 0;
                        ClsDefine.GetEquipmentNoLineNo(equipmentselect.ID, out equipmentNo, out lineNo);

                        //録音有効化
                        if (equipmentselect.Record)
                        {
                            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                            {

                                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentNo)
                                {
                                    continue;
                                }
                                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                                {
                                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineNo)
                                    {
                                        continue;
                                    }
                                    // The enable flag is stored even while paused, so the restart
                                    // loop will include this line.
                                    Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording = true;
                                    //録音管理停止中の場合は接続を行わない
                                    if (pause)
                                    {
                                        Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.Pausing;
                                        result = true;
                                        break;
                                    }
                                    // The monitor port is the equipment's TCP port plus
                                    // MONITOR_PORT_OFFSET.
                                    newconnectionstation = new TerminalMonitorConnectInfo(Program.SystemSettingData.system.equipmentList[iEquipment].network.ipAddress, Program.SystemSettingData.system.equipmentList[iEquipment].network.tcpPort + ClsDefine.MONITOR_PORT_OFFSET, Program.SystemSettingData.system.name, Program.SystemSettingData.system.equipmentList[iEquipment].id);
                                    // The meaning of a true result from start is decided in
                                    // TerminalManager. When it returns true, the status is left
                                    // for the connect notification to set.
                                    bool starting = Program.TerminalManager.start(newconnectionstation);
                                    // When start reports true the branch ends with result still
                                    // false, so no redraw happens here.
                                    if (starting)
                                    {
                                        break;
                                    }
                                    // Any connect status other than the three handled below leaves
                                    // the line's status unchanged and result false.
                                    ClsDefine.ConnectStatusEnum connect = Program.TerminalManager.GetConnectStatus(Program.SystemSettingData.system.equipmentList[iEquipment].id);
                                    //端末監視通信マネージャ未接続・接続中の場合は未接続にする
                                    if (connect == ClsDefine.ConnectStatusEnum.eDisconnect ||
                                        connect == ClsDefine.ConnectStatusEnum.eConnectWait)
                                    {
                                        Status status = Status.None;
                                        // The new line takes the first non-None status of
                                        // a sibling line on the same equipment, so it shows the
                                        // same state as the others.
                                        for (int i = 0; i < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; i++)
                                        {
                                            if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[i].status != Status.None)
                                            {
                                                status = Program.SystemSettingData.system.equipmentList[iEquipment].stationList[i].status;
                                                break;
                                            }
                                        }
                                        // For example, if the line list holds None, Ready and Busy
                                        // in that order, the line gets Ready; if every line is
                                        // None, it stays None. The scan includes the line itself.
                                        Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = status;
                                        result = true;
                                        break;
                                    }
                                    else if (connect == ClsDefine.ConnectStatusEnum.eConnecting)
                                    {		// 端末監視通信マネージャ接続済
                                        // With the monitor link already up, the line is shown as
                                        // Ready and the recording request goes out at once,
                                        // carrying the line's paging flag.
                                        Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.Ready;
                                        //画面初期表示用リモート開始要求送信
                                        Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRecReq(Program.SystemSettingData.system.equipmentList[iEquipment].id, string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id), Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].enableRecordingPaging));
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Set when any other line of the same equipment is still enabled; it
                            // keeps the remote end request and the terminal stop from being sent.
                            bool bExistRecording = false;
                            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                            {
                                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentNo)
                                {
                                    continue;
                                }
                                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                                {
                                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineNo)
                                    {
                                        // Other enabled lines on the same equipment keep the
                                        // terminal connection open; in that case only this line is
                                        // stopped.
                                        if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                                        {
                                            bExistRecording = true;
                                        }
                                        continue;
                                    }
                                    // Disabling is stored even while paused, and the status goes
                                    // to None in both cases.
                                    Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording = false;

                                    Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.None;
                                    result = true;

                                    // Read before the clear below, because the clear removes the
                                    // entry this check looks for.
                                    bool isretry = IsRetryRequestData(Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id);

                                    ClearRetryRequestData(Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id);

                                    //ファイル録音管理中の場合は録音停止しない
                                    if (!pause)
                                    {
                                        // If a retry is pending, a stop and RecEnd were already
                                        // sent, so they are not sent again.
                                        if (!isretry)
                                        {
                                            // Capture is stopped under the usual line key, and the
                                            // RecEnd frame is sent with the key from the
                                            // selection.
                                            Program.RecordingManager.stop(string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id));
                                            //録音停止要求ハンドラの生成
                                            Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRecEnd(equipmentNo, equipmentselect.ID));
                                        }
                                        //録音停止要求送信用接続情報の設定
                                        newconnectionstation = new TerminalMonitorConnectInfo(Program.SystemSettingData.system.equipmentList[iEquipment].network.ipAddress, Program.SystemSettingData.system.equipmentList[iEquipment].network.tcpPort + ClsDefine.MONITOR_PORT_OFFSET, Program.SystemSettingData.system.name, Program.SystemSettingData.system.equipmentList[iEquipment].id);
                                    }
                                }
                            }
                            //ファイル録音管理中または他経路で録音中の場合は録音停止しない
                            if (!pause && !bExistRecording)
                            {
                                //録音停止要求送信
                                if (newconnectionstation != null)
                                {
                                    // Reached only when the line was found and recording was not
                                    // paused, because only that path sets the connection info. The
                                    // remote end request for the equipment is sent before its
                                    // terminal link is stopped.
                                    Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRemoteEndReq(equipmentNo));
                                    //端末監視管理停止呼び出し
                                    Program.TerminalManager.stop(newconnectionstation);
                                }
                            }
                        }
                        break;
                    }
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.ePaging:
                    // Paging only updates the stored flag; the new value is used by the next
                    // recording request built for the line, and result stays false so the screen
                    // is not redrawn.
                    EquipmentSelect paging = (EquipmentSelect)param.EventObject;
                    int pageEquipmentNo = 0;
                    int pageLineNo = 0;
                    ClsDefine.GetEquipmentNoLineNo(paging.ID, out pageEquipmentNo, out pageLineNo);
                    for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                    {
                        if (Program.SystemSettingData.system.equipmentList[iEquipment].id != pageEquipmentNo)
                        {
                            continue;
                        }
                        for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                        {
                            if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != pageLineNo)
                            {
                                continue;
                            }
                            Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].enableRecordingPaging = paging.Paging;
                            break;
                        }
                    }
                    break;
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.ePause:
                    //一時停止への変更
                    lock (Program.RecState)
                    {
                        // A repeated pause is a no-op. The break leaves the lock and the switch,
                        // and result stays false.
                        if (Program.RecState.Pause)
                        {
                            break;
                        }
                        // Pause is set inside the lock before stop runs, so handlers that check
                        // Pause while the stop is in progress already return false.
                        Program.RecState.Pause = true;
                    }
                    // stop resets accepted lines to None and shuts down all managers;
                    // UpdatePauseState then writes Pausing on every enabled line, so this order
                    // decides the final status.
                    stop();
                    UpdatePauseState(true);
                    result = true;
                    break;
                case ClsProcessParameterSystemUpdateReq.EventKindEnum.eRestart:
                    //通常状態への変更
                    lock (Program.RecState)
                    {
                        // Restart applies only while paused; otherwise the break leaves the lock
                        // and the switch with result false.
                        if (!Program.RecState.Pause)
                        {
                            break;
                        }
                        // A restart is refused while space is still short. The break exits the
                        // switch with no screen refresh.
                        if (!Program.RecState.CheckFreeSpace())
                        {
                            break;
                        }
                        // Pause is cleared only here; UpdateStorageSpaceValue can set it but never
                        // clears it.
                        Program.RecState.Pause = false;
                    }
                    result = true;
                    for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
                    {
                        for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                        {
                            if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                            {
                                // Statuses are not touched, so lines keep showing Pausing until a
                                // recording request reply or another line event writes a new
                                // status.
                                Program.TerminalManager.start(new TerminalMonitorConnectInfo(Program.SystemSettingData.system.equipmentList[iEquipment].network.ipAddress, Program.SystemSettingData.system.equipmentList[iEquipment].network.tcpPort + ClsDefine.MONITOR_PORT_OFFSET, Program.SystemSettingData.system.name, Program.SystemSettingData.system.equipmentList[iEquipment].id));
                            }
                        }
                    }
                    break;
            }

            // updateResult is true only for a settings load, which tells the screen to rebuild
            // from the new settings.
            if (result && mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).StatusUpdateEvent(this, updateResult);

            }
            // The dialog depends only on showDialog, so a failed save or load shows a message even
            // when result is false and no redraw happened.
            if (showDialog && (mTargetForm != null))
            {
                ((View.FormMain)mTargetForm).ShowMessageEvent(this, message);
            }
            // Returns true for every kind, including refused pause and restart requests.
            return true;
        }

        /// <summary>
        /// Marks one line as failing when the capture stream reports a receive error. Capture is
        /// not stopped and no retry is armed; the status changes again only when a later event for
        /// that line writes one.
        /// </summary>
        private bool processRecDataRecvErrReport(ClsProcessParameter parameter)
        {
            //録音通知受信エラー通知
            lock (Program.RecState)
            {
                if (Program.RecState.Pause)
                {
                    return false;
                }
            }

            bool bExists = false;
            bool bResult = false;
            ClsProcessParameterRecDataRecvErrReport param = (ClsProcessParameterRecDataRecvErrReport)parameter;
            ClsAudioRenderParameterAudioRenderRecvErrorReport audioRenderRecvError = (ClsAudioRenderParameterAudioRenderRecvErrorReport)param.AudioRenderParameter;
            int equipmentNo = 0;
            int lineNo = 0;
            ClsDefine.GetEquipmentNoLineNo(audioRenderRecvError.StnNo, out equipmentNo, out lineNo);
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentNo)
                {
                    continue;
                }
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineNo)
                    {
                        continue;
                    }
                    bExists = true;
                    // Error reports from a line stopped by file recording management are ignored
                    // so that its paused status is not overwritten.
                    if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording || Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status == Status.Pausing)
                    {
                        break;
                    }
                    Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.FailingToRecord;
                    bResult = true;
                    break;
                }
                if (bExists)
                {
                    break;
                }
            }
            //画面コールバック
            if (bResult && mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).StatusUpdateEvent(this, false);
            }
            return true;
        }

        /// <summary>
        /// Handles save status reports for one line with the same lookup as the receive error
        /// handler, and likewise ignores lines that are disabled or shown as Pausing.
        /// </summary>
        private bool processFileOutputErrReport(ClsProcessParameter parameter)
        {
            //録音ファイル保存エラー通知
            lock (Program.RecState)
            {
                if (Program.RecState.Pause)
                {
                    return false;
                }
            }

            bool bExists = false;
            bool bResult = false;
            ClsProcessParameterFileOutputErrReport param = (ClsProcessParameterFileOutputErrReport)parameter;
            ClsFileSaveParameterStatusReport fileSaveParameterStatusReport = (ClsFileSaveParameterStatusReport)param.FileSaveParameter;
            int equipmentNo = 0;
            int lineNo = 0;
            ClsDefine.GetEquipmentNoLineNo(fileSaveParameterStatusReport.StnNo, out equipmentNo, out lineNo);
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != equipmentNo)
                {
                    continue;
                }
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != lineNo)
                    {
                        continue;
                    }
                    bExists = true;
                    if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording || Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status == Status.Pausing)
                    {
                        break;
                    }
                    // Only eError marks the line as failed; other save statuses leave it
                    // unchanged.
                    switch (fileSaveParameterStatusReport.Status)
                    {
                        case ClsFileSaveParameterStatusReport.StatusEnum.eError:
                            Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.FailingToRecord;
                            bResult = true;
                            break;
                        default:
                            break;
                    }
                    break;
                }
                if (bExists)
                {
                    break;
                }
            }
            //画面コールバック
            if (bResult && mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).StatusUpdateEvent(this, false);
            }
            return true;
        }

        /// <summary>
        /// Returns the search manager's start result and tells the window whether a search is now
        /// running.
        /// </summary>
        private bool processSearchStartReq(ClsProcessParameter parameter)
        {
            //検索開始
            ClsProcessParameterSearchStartReq param = (ClsProcessParameterSearchStartReq)parameter;
            bool result = Program.SearchManager.start(param.SearchCondition);
            if (result)
            {
                //検索中コールバック
                if (mTargetForm != null)
                {
                    ((View.FormMain)mTargetForm).SearchingStateUpdateEvent(this, true);
                }
            }
            else
            {
                //検索終了コールバック
                if (mTargetForm != null)
                {
                    ((View.FormMain)mTargetForm).SearchingStateUpdateEvent(this, false);
                }
            }
            return result;
        }

        private bool processSearchStopReq(ClsProcessParameter parameter)
        {
            //検索停止
            ClsProcessParameterSearchStopReq param = (ClsProcessParameterSearchStopReq)parameter;
            // The window is told the search ended whatever stop returns; the return value only
            // goes back to the caller of notifyEvent.
            bool result = Program.SearchManager.stop();
            //検索終了コールバック
            if (mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).SearchingStateUpdateEvent(this, false);
            }
            return result;
        }

        private bool processSearchStatusChangeReport(ClsProcessParameter parameter)
        {
            //検索状態通知
            ClsProcessParameterSearchStatusChangeReport param = (ClsProcessParameterSearchStatusChangeReport)parameter;
            ClsSearchParameterSearchStatusChangeReport searchStatus = (ClsSearchParameterSearchStatusChangeReport)param.SearchParameter;

            return true;
        }

        /// <summary>
        /// Converts each result row into a SearchSelect with its last argument false and hands the
        /// whole list to the window in one call. An empty result still sends an empty list.
        /// </summary>
        private bool processSearchResultReport(ClsProcessParameter parameter)
        {
            //検索結果通知
            ClsProcessParameterSearchResultReport param = (ClsProcessParameterSearchResultReport)parameter;
            ClsSearchParameterSearchResultReport searchResult = (ClsSearchParameterSearchResultReport)param.SearchParameter;
            List<SearchSelect> listsearchselect = new List<SearchSelect>();
            for (int i = 0; i < searchResult.SearchResultDataList.Count; i++)
            {
                SearchSelect searchselect = new SearchSelect(searchResult.SearchResultDataList[i].StartDate, searchResult.SearchResultDataList[i].Duration, searchResult.SearchResultDataList[i].Application, searchResult.SearchResultDataList[i].Callingno, searchResult.SearchResultDataList[i].Callingname, searchResult.SearchResultDataList[i].Calledno, searchResult.SearchResultDataList[i].Calledname, searchResult.SearchResultDataList[i].Called2no, searchResult.SearchResultDataList[i].Called2name, searchResult.SearchResultDataList[i].PagingnoCnt, searchResult.SearchResultDataList[i].Pagingno, searchResult.SearchResultDataList[i].Filename, false);
                listsearchselect.Add(searchselect);
            }
            //検索結果コールバック
            if (mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).SearchResultEvent(this, listsearchselect);
            }
            return true;
        }

        /// <summary>
        /// The contents of the end report are not read; the window is only told that searching has
        /// finished.
        /// </summary>
        private bool processSearchEndReport(ClsProcessParameter parameter)
        {
            //検索完了通知
            ClsProcessParameterSearchEndReport param = (ClsProcessParameterSearchEndReport)parameter;
            ClsSearchParameterSearchEndReport searchEnd = (ClsSearchParameterSearchEndReport)param.SearchParameter;
            //検索終了コールバック
            if (mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).SearchingStateUpdateEvent(this, false);
            }
            return true;
        }

        /// <summary>
        /// Returns true whatever happens; a failed start reaches the window as a finished export
        /// with eWaitError, and a successful one as running with eNone.
        /// </summary>
        private bool processExportStartReq(ClsProcessParameter parameter)
        {
            //エクスポート開始
            ClsProcessParameterExportStartReq param = (ClsProcessParameterExportStartReq)parameter;
            bool result = Program.ExportManager.start(param.ExportRequest);
            if (result)
            {
                //エクスポート中コールバック(全体の進捗0%)
                if (mTargetForm != null)
                {
                    ((View.FormMain)mTargetForm).ExportStateUpdateEvent(this, new ClsExportStatus(true, (int)ClsDefine.ExportErrorCodeEnum.eNone));
                }
            }
            else
            {
                //エクスポート終了コールバック(異常終了)
                if (mTargetForm != null)
                {
                    ((View.FormMain)mTargetForm).ExportStateUpdateEvent(this, new ClsExportStatus(false, (int)ClsDefine.ExportErrorCodeEnum.eWaitError));
                }
            }
            return true;
        }

        /// <summary>
        /// The window is told the export stopped, with eNone, whatever the manager returns; that
        /// return value goes back to the caller.
        /// </summary>
        private bool processExportStopReq(ClsProcessParameter parameter)
        {
            //エクスポート停止

            ClsProcessParameterExportStopReq param = (ClsProcessParameterExportStopReq)parameter;
            bool result = Program.ExportManager.stop();
            //エクスポート終了コールバック(停止)
            if (mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).ExportStateUpdateEvent(this, new ClsExportStatus(false, (int)ClsDefine.ExportErrorCodeEnum.eNone));
            }

            return result;
        }

        /// <summary>
        /// Passes the confirm-wait request to the export manager and returns its result; the window
        /// is not updated here.
        /// </summary>
        private bool processExportConfirmWaitReq(ClsProcessParameter parameter)
        {
            //エクスポート状態通知OK受信

            ClsProcessParameterExportConfirmWaitReq param = (ClsProcessParameterExportConfirmWaitReq)parameter;
            bool result = Program.ExportManager.requestExportConfirmWait(param.ExportConfirmWaitRequest);

            return result;
        }

        /// <summary>
        /// Forwards the manager's progress object to the window unchanged.
        /// </summary>
        private bool processExportStatusChangeReport(ClsProcessParameter parameter)
        {
            //エクスポート状態通知
            ClsProcessParameterExportStatusChangeReport param = (ClsProcessParameterExportStatusChangeReport)parameter;
            ClsExportParameterExportStatusChangeReport exportStatus = (ClsExportParameterExportStatusChangeReport)param.ExportParameter;
            if (mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).ExportProgressEvent(this, exportStatus.ExportStatus);
            }
            return true;
        }

        /// <summary>
        /// Passes only the file name from the confirm-wait report to the window.
        /// </summary>
        private bool processExportConfirmWaitReport(ClsProcessParameter parameter)
        {
            //エクスポート状態確認待ち報告通知
            ClsProcessParameterExportConfirmWaitReport param = (ClsProcessParameterExportConfirmWaitReport)parameter;
            ClsExportParameterExportConfirmWaitReport exportConfirmWait = (ClsExportParameterExportConfirmWaitReport)param.ExportParameter;

            //エクスポート確認待ちコールバック
            if (mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).ExportConfirmWaitEvent(this, exportConfirmWait.FileName);
            }

            return true;
        }

        /// <summary>
        /// The manager's error code is forwarded as the end status, so a normal end and a failed
        /// one both appear as not running and are told apart by the code.
        /// </summary>
        private bool processExportEndReport(ClsProcessParameter parameter)
        {
            //エクスポート完了通知
            ClsProcessParameterExportEndReport param = (ClsProcessParameterExportEndReport)parameter;
            ClsExportParameterExportEndReport exportStatus = (ClsExportParameterExportEndReport)param.ExportParameter;

            //エクスポート終了コールバック
            if (mTargetForm != null)
            {
                ((View.FormMain)mTargetForm).ExportStateUpdateEvent(this, new ClsExportStatus(false, exportStatus.ErrCode));
            }

            return true;
        }

        /// <summary>
        /// Handles both kinds of timer tick after SendEvent has moved them onto the window's
        /// thread.
        /// </summary>
        private bool processTimerReport(ClsProcessParameter parameter)
        {
            //タイマー通知
            ClsProcessParameterTimerReport param = (ClsProcessParameterTimerReport)parameter;

            switch (param.EventKind)
            {
                case ClsProcessParameterTimerReport.EventKindEnum.eStorageSpace:
                    UpdateStorageSpaceValue();
                    break;
                case ClsProcessParameterTimerReport.EventKindEnum.eRetryRequest:
                    // param.Obj is the timer that fired, used to find its retry entry.
                    ProcRetryRequestData(param.Obj);
                    break;
                default:
                    break;
            }
            return true;
        }

        #region サブルーチン
        /// <summary>
        /// Reads free and total space for the drive of the recording folder, falling back to the
        /// settings root when no folder is set. Only the first character of the path is used as the
        /// drive letter, so a UNC or relative path gives an invalid drive and ends up in the catch.
        /// Any failure records -1 for both sizes and forces the pause. The interlock runs stop()
        /// only on the transition into pause, so repeated timer ticks while paused just refresh the
        /// screen and do not show the warning again. This always returns false.
        /// </summary>
        private bool UpdateStorageSpaceValue()
        {
            bool result = false;

            // Set only when this call moves RecState from running to paused, so the stop and the
            // warning below happen once per transition.
            bool interlock = false;
            try
            {
                string drive = string.Empty;
                // A null or empty folder setting falls back to the settings root path.
                if (string.IsNullOrEmpty(Program.OptionSettingData.system.options.recordingDataFolderPath))
                {
                    drive = ClsDefine.SettingDataRootPath().Substring(0, 1);
                }
                else
                {
                    drive = Program.OptionSettingData.system.options.recordingDataFolderPath.Substring(0, 1);
                }
                // The sizes are read from this drive object inside the lock below; a read that
                // throws, for example on a drive that is not ready, also lands in the catch.
                System.IO.DriveInfo disk = new System.IO.DriveInfo(drive);
                // Sizes and the Pause flag are updated together under the RecState lock, so
                // handlers that check Pause see a consistent state.
                lock (Program.RecState)
                {
                    Program.RecState.TotalFreeSpace = disk.TotalFreeSpace;
                    Program.RecState.TotalSize = disk.TotalSize;
                    // What counts as enough space is decided by CheckFreeSpace. Enough space
                    // leaves Pause as it is, so recovering space does not end a pause by itself.
                    if (!Program.RecState.CheckFreeSpace())
                    {
                        if (!Program.RecState.Pause)
                        {
                            interlock = true;
                        }
                        Program.RecState.Pause = true;
                    }
                }
            }
            catch (System.Exception)
            {
                lock (Program.RecState)
                {
                    // -1 in both sizes marks them as unreadable for any code that displays or
                    // checks RecState.
                    Program.RecState.TotalFreeSpace = -1;
                    Program.RecState.TotalSize = -1;
                    if (!Program.RecState.Pause)
                    {
                        interlock = true;
                    }
                    Program.RecState.Pause = true;
                }
            }
            // stop() is called outside the lock because it sends network requests and touches the
            // managers.
            if (interlock)
            {
                // Same sequence as a manual pause: stop first, then every enabled line is marked
                // Pausing, then the redraw and the storage warning.
                stop();
                UpdatePauseState(true);
                if (mTargetForm != null)
                {
                    ((View.FormMain)mTargetForm).StatusUpdateEvent(this, false);
                }
                if (mTargetForm != null)
                {
                    ((View.FormMain)mTargetForm).ShowMessageEvent(this, Program.LanguageSettingData.Msg_RecordingSelection_StorageSpaceWarning);
                }
            }
            else
            {
                // Without a new pause, every tick still redraws so the screen shows the latest
                // sizes.
                if (mTargetForm != null)
                {
                    ((View.FormMain)mTargetForm).StatusUpdateEvent(this, false);
                }
            }

            return result;
        }

        /// <summary>
        /// Marks every recording-enabled line as stopped by file recording management. The bPause
        /// argument is not read, so this only ever sets the paused status.
        /// </summary>
        private bool UpdatePauseState(bool bPause)
        {
            // Lines with recording disabled keep their status.
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                    {
                        if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status != Status.Pausing)
                        {
                            Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.Pausing;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Disarms every pending retry timer and empties the list. It is called from open before
        /// the list is replaced and at the end of stop.
        /// </summary>
        private bool ClearRetryRequestData()
        {
            int iRetryRequest;
            if (mRetryRequestDataList != null)
            {
                lock (mRetryRequestDataList)
                {
                    for (iRetryRequest = 0; iRetryRequest < mRetryRequestDataList.Count; iRetryRequest++)
                    {
                        // Change with Infinite disarms the timer but does not dispose it; a tick
                        // already queued can still reach ProcRetryRequestData, which then finds no
                        // entry and sends nothing.
                        mRetryRequestDataList[iRetryRequest].RetryTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                    }
                    mRetryRequestDataList.Clear();
                }
            }

            return true;
        }

        /// <summary>
        /// Disarms and removes the pending retry for one line. The loop breaks after the first
        /// match, which is correct because SetRetryRequestData keeps at most one entry per line.
        /// This always returns false.
        /// </summary>
        private bool ClearRetryRequestData(int equipmentno, int lineno)
        {
            bool result = false;
            int iRetryRequest;
            if (mRetryRequestDataList != null)
            {
                lock (mRetryRequestDataList)
                {
                    for (iRetryRequest = 0; iRetryRequest < mRetryRequestDataList.Count; iRetryRequest++)
                    {
                        if (mRetryRequestDataList[iRetryRequest].EquipmentNo == equipmentno &&
                            mRetryRequestDataList[iRetryRequest].LineNo == lineno)
                        {
                            mRetryRequestDataList[iRetryRequest].RetryTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            // The loop breaks right after removing, so the index shift caused by
                            // Remove never affects the scan.
                            mRetryRequestDataList.Remove(mRetryRequestDataList[iRetryRequest]);
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Arms a one-shot retry for one line, replacing any retry already pending for it, so there
        /// is at most one entry per equipment and line pair. The old timer is disarmed with
        /// Timeout.Infinite before it is removed so it cannot fire for a stale entry. If the list is
        /// null (before open), nothing is armed.
        /// </summary>
        private bool SetRetryRequestData(int equipmentno, int lineno)
        {
            bool result = false;
            int iRetryRequest;
            if (mRetryRequestDataList != null)
            {
                lock (mRetryRequestDataList)
                {
                    for (iRetryRequest = 0; iRetryRequest < mRetryRequestDataList.Count; iRetryRequest++)
                    {
                        if (mRetryRequestDataList[iRetryRequest].EquipmentNo == equipmentno &&
                            mRetryRequestDataList[iRetryRequest].LineNo == lineno)
                        {
                            // The replaced timer is disarmed before removal, so only the new
                            // entry's timer can fire for this line.
                            mRetryRequestDataList[iRetryRequest].RetryTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            mRetryRequestDataList.Remove(mRetryRequestDataList[iRetryRequest]);
                            break;
                        }
                    }
                    // The timer is created unarmed and gets a due time of RETRY_REQUEST_INTERVAL
                    // with period -1, so it fires once.
                    ClsRetryRequestData retryObj = new ClsRetryRequestData(new System.Threading.Timer(new System.Threading.TimerCallback(callbackTimeout)), equipmentno, lineno);
                    retryObj.RetryTimer.Change(ClsDefine.RETRY_REQUEST_INTERVAL, System.Threading.Timeout.Infinite);
                    // The entry is added while the lock is still held, so a tick handled on
                    // another thread waits in ProcRetryRequestData for this lock and finds the
                    // entry already in the list.
                    mRetryRequestDataList.Add(retryObj);
                }
            }

            return result;
        }

        /// <summary>
        /// Reports whether a retry is pending for the line. Callers use this to skip a second stop
        /// and RecEnd when one has already been sent and is awaiting its retry.
        /// </summary>
        private bool IsRetryRequestData(int equipmentno, int lineno)
        {
            bool result = false;
            int iRetryRequest;
            if (mRetryRequestDataList != null)
            {
                lock (mRetryRequestDataList)
                {
                    for (iRetryRequest = 0; iRetryRequest < mRetryRequestDataList.Count; iRetryRequest++)
                    {
                        if (mRetryRequestDataList[iRetryRequest].EquipmentNo == equipmentno &&
                            mRetryRequestDataList[iRetryRequest].LineNo == lineno)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Handles a fired retry timer. The matching entry is removed under the list lock before
        /// any station work, so each timer causes at most one resend. If no entry matches, for
        /// example because the retry was cleared after the timer fired but before this ran on the
        /// UI thread, both numbers stay 0 and the guard below returns with nothing sent.
        /// </summary>
        private bool ProcRetryRequestData(Object sender)
        {
            bool result = false;
            int iEquipmentNo = 0;
            int iLineNo = 0;

            if (mRetryRequestDataList != null)
            {
                lock (mRetryRequestDataList)
                {
                    for (int iRetryRequest = 0; iRetryRequest < mRetryRequestDataList.Count; iRetryRequest++)
                    {
                        // Entries are matched by timer reference, not by line, so a tick from a
                        // timer already replaced by SetRetryRequestData finds nothing.
                        if (mRetryRequestDataList[iRetryRequest].RetryTimer.Equals(sender))
                        {
                            iEquipmentNo = mRetryRequestDataList[iRetryRequest].EquipmentNo;
                            iLineNo = mRetryRequestDataList[iRetryRequest].LineNo;
                            // With the entry removed, IsRetryRequestData is false for this line
                            // from now on, so a stop after this point sends the RecEnd again.
                            mRetryRequestDataList.Remove(mRetryRequestDataList[iRetryRequest]);
                            break;
                        }
                    }
                }
            }

            // Equipment and line ids are taken to be positive. Zero here means no entry was found,
            // and the method then returns false.
            if (iEquipmentNo <= 0 || iLineNo <= 0)
            {
                return result;
            }

            bool bStation = false;
            // The lookup reads the current settings, so a line whose enable flag was switched off
            // while the retry waited is skipped.
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                if (Program.SystemSettingData.system.equipmentList[iEquipment].id != iEquipmentNo)
                {
                    continue;
                }
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id != iLineNo)
                    {
                        continue;
                    }

                    bStation = true;
                    if (!Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                    {
                        break;
                    }
                    // A station already back in Ready needs no resend. Any other status re-sends
                    // the recording request for that line. The timer is one-shot, so no new retry
                    // is armed here.
                    switch (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status)
                    {
                        case Status.Ready:
                            break;
                        default:
                            // The resent request carries the paging flag as it is now, not as it
                            // was when the retry was armed.
                            Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRecReq(Program.SystemSettingData.system.equipmentList[iEquipment].id, string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id), Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].enableRecordingPaging));
                            break;
                    }
                    break;
                }
                if (bStation)
                {
                    break;
                }
            }

            // Returns false on every path, whether or not a request was sent.
            return result;
        }

        #endregion

        #region パブリック メソッド
        /// <summary>
        /// Stores the window and subscribes to every manager event. Calling open twice adds every
        /// handler a second time, so each event would then be processed twice.
        /// ClearRetryRequestData runs before the list is replaced so that timers from an earlier
        /// open are disarmed.
        /// </summary>
        public bool open(System.Windows.Window targetform)
        {
            // The returned value stays false on every path; it does not signal success.
            bool result = false;

            //========変数初期化========
            mTargetForm = targetform;
            //リトライリクエスト情報を初期化する。
            ClearRetryRequestData();
            // A fresh list replaces the old one after its timers were disarmed above; from here on
            // the retry helpers are active.
            mRetryRequestDataList = new List<ClsRetryRequestData>();

            //ハンドラの設定
            //端末監視通信マネージャ接続/切断通知
            Program.TerminalManager.ConnectNotifyHandler += new ClsTerminalManager.TerminalManagerHandlerDelegate(TerminalManager_ConnectNotifyHandler);
            //端末監視通信マネージャデータ受信通知
            Program.TerminalManager.ReceiveNotifyHandler += new ClsTerminalManager.TerminalManagerHandlerDelegate(TerminalManager_ReceiveNotifyHandler);
            //録音管理マネージャ接続／切断通知
            Program.RecordingManager.ConnectNotifyHandler += new ClsRecordingManager.RecordingManagerAudioRenderHandlerDelegate(RecordingManager_ConnectNotifyHandler);
            //録音管理マネージャ受信異常通知
            Program.RecordingManager.ReceiveErrorNotifyHandler += new ClsRecordingManager.RecordingManagerAudioRenderHandlerDelegate(RecordingManager_ReceiveErrorNotifyHandler);
            //録音管理マネージャ 保存異常通知
            Program.RecordingManager.StatusNotifyHandler += new ClsRecordingManager.RecordingManagerFileSaveHandlerDelegate(RecordingManager_StatusNotifyHandler);
            //検索管理マネージャ検索状態変更通知
            Program.SearchManager.SearchStatusChangeNotifyHandler += new ClsSearchManager.SearchManagerHandlerDelegate(SearchManager_SearchStatusChangeNotifyHandler);
            //検索管理マネージャ検索結果通知
            Program.SearchManager.SearchResultNotifyHandler += new ClsSearchManager.SearchManagerHandlerDelegate(SearchManager_SearchResultNotifyHandler);
            //検索管理マネージャ検索終了通知
            Program.SearchManager.SearchEndNotifyHandler += new ClsSearchManager.SearchManagerHandlerDelegate(SearchManager_SearchEndNotifyHandler);
            //エクスポート管理マネージャエクスポート状態変更通知
            Program.ExportManager.ExportStatusChangeNotifyHandler += new ClsExportManager.ExportManagerHandlerDelegate(ExportManager_ExportStatusChangeNotifyHandler);
            //エクスポート管理マネージャ エクスポート確認待ち通知
            Program.ExportManager.ExportConfirmWaitNotifyHandler += new ClsExportManager.ExportManagerHandlerDelegate(ExportManager_ExportConfirmWaitNotifyHandler);
            //エクスポート管理マネージャエクスポート終了通知
            Program.ExportManager.ExportEndNotifyHandler += new ClsExportManager.ExportManagerHandlerDelegate(ExportManager_ExportEndNotifyHandler);
            //メインプロセスイベント通知
            SendEventNotifyHandler += new ProcessHandlerDelegate(ClsMainProcess_SendEventNotifyHandler);
            return result;
        }

        //close処理
        public bool close()
        {
            // Throws NullReferenceException if start was never called. Only the storage timer is
            // disarmed here; retry timers are left as they are.
            mTimerReportTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            return true;
        }

        /// <summary>
        /// Must come after open, because the timer callback and SendEvent rely on mTargetForm. The
        /// storage check repeats every STORAGE_SPACE_CHECK_INTERVAL, starting after one interval.
        /// </summary>
        public bool start()
        {
            //端末監視通信マネージャに画面ハンドラを渡す
            Program.TerminalManager.open(mTargetForm);
            //録音管理マネージャに画面ハンドラを渡す
            Program.RecordingManager.open(mTargetForm);
            //検索管理マネージャに画面ハンドラを渡す
            Program.SearchManager.open(mTargetForm);
            //エクスポート管理マネージャに画面ハンドラを渡す
            Program.ExportManager.open(mTargetForm);

            // Until the first tick, RecState keeps whatever sizes it already had, unless an option
            // save or load calls UpdateStorageSpaceValue first.
            mTimerReportTimer = new System.Threading.Timer(new System.Threading.TimerCallback(callbackTimeout));
            mTimerReportTimer.Change(ClsDefine.STORAGE_SPACE_CHECK_INTERVAL, ClsDefine.STORAGE_SPACE_CHECK_INTERVAL);

            return true;
        }

        /// <summary>
        /// Stops every line that is actively recording, then shuts down all four managers and
        /// clears the pending retries. For each line that is still pending a retry, the
        /// RecordingManager stop and the RecEnd request are skipped because they were already sent.
        /// The retry is cleared before the managers stop so that no timer fires into a stopped
        /// TerminalManager.
        /// </summary>
        public bool stop()
        {
            // Lines with recording disabled are not touched and get no RecEnd.
            for (int iEquipment = 0; iEquipment < Program.SystemSettingData.system.equipmentList.Count; iEquipment++)
            {
                for (int iStation = 0; iStation < Program.SystemSettingData.system.equipmentList[iEquipment].stationList.Count; iStation++)
                {
                    if (Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].doRecording)
                    {
                        // Only lines whose status GetRecordingManagStatus accepts are reset to
                        // None and stopped. Lines in other states keep their status.
                        if (ClsDefine.GetRecordingManagStatus(Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status))
                        {
                            // None is written before the retry check; a pause that called this
                            // method then overwrites it with Pausing.
                            Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].status = Status.None;
                            bool isretry = IsRetryRequestData(Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id);

                            ClearRetryRequestData(Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id);

                            if (!isretry)
                            {
                                Program.RecordingManager.stop(string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id));
                                // The RecEnd here is keyed with the line key built from the
                                // settings ids.
                                Program.TerminalManager.sendRequest(new ClsTerminalMonitorParameterRecEnd(Program.SystemSettingData.system.equipmentList[iEquipment].id, string.Format("{0}:{1}", Program.SystemSettingData.system.equipmentList[iEquipment].id, Program.SystemSettingData.system.equipmentList[iEquipment].stationList[iStation].id)));
                            }
                        }
                    }
                }
            }
            // The managers are stopped only after every per-line RecEnd has been handed to
            // TerminalManager.
            Program.TerminalManager.stop();
            Program.RecordingManager.stop();
            Program.SearchManager.stop();
            Program.ExportManager.stop();

            // Clears the retries left for lines the loop skipped, such as disabled lines or lines
            // whose status GetRecordingManagStatus did not accept.
            ClearRetryRequestData();
            return true;
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// Marshals a process event onto the UI thread of the target window. If called from the
        /// dispatcher thread the handlers run synchronously; otherwise the event is queued with
        /// BeginInvoke and this method returns before it is handled. Timer callbacks arrive on
        /// thread-pool threads, so this is what moves timer work onto the UI thread. Nothing is
        /// sent while no window has been opened, and any exception from dispatching is swallowed,
        /// so the return value is always true.
        /// </summary>
        public bool SendEvent(object sender, ClsProcessParameter parameter)
        {
            if (mTargetForm != null)
            {
                try
                {
                    // CheckAccess is true only on the thread that owns the window's dispatcher.
                    if (mTargetForm.Dispatcher.CheckAccess())
                    {
                        if (SendEventNotifyHandler != null)
                        {
                            // On the window thread the handlers run before SendEvent returns, so a
                            // call from inside a handler nests within the current processing.
                            SendEventNotifyHandler(sender, parameter);
                        }
                    }
                    else
                    {
                        // The array supplies the two delegate arguments in the order the delegate
                        // declares them.
                        object[] dataptr = new object[] { sender, parameter };
                        // The delegate is rebuilt from the current invocation list at call time,
                        // so handlers added later are not included in this queued call.
                        mTargetForm.Dispatcher.BeginInvoke(new ProcessHandlerDelegate(this.SendEventNotifyHandler), dataptr);
                    }
                }
                catch (Exception)
                {
                }
            }
            return true;
        }
        #endregion

    }
}
