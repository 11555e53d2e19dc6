/*
 * Runs one export at a time. Each request gets a new ClsExportThread, and that thread's
 * status-change, confirm-wait and end reports are passed on through this class's own events. start
 * refuses to run while any tracked thread is not in eWaiting. The end report triggers stop, which
 * stops, joins (up to 1000 ms), aborts if still running, closes and forgets every thread. open
 * must come before start, because start passes the stored window to each new thread. Every access
 * to mExportThreadList is done under a lock on that list.
 */
using System.Collections.Generic;
using System.Windows;

using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Controller.ExportLibrary;
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller
{
    public class ClsExportManager
    {
        public delegate void ExportManagerHandlerDelegate(object sender, ClsExportParameter e);
        public event ExportManagerHandlerDelegate ExportStatusChangeNotifyHandler;
        public event ExportManagerHandlerDelegate ExportConfirmWaitNotifyHandler;
        public event ExportManagerHandlerDelegate ExportEndNotifyHandler;

        protected Window        mTargetForm           = null;             // フォームハンドル
        private List<ClsExportThread> mExportThreadList = null;             // エクスポートスレッド

        public ClsExportManager()
        {
            mTargetForm     = null;                                         // フォームハンドル
            mExportThreadList = new List<ClsExportThread>();
        }

        ~ClsExportManager()
        {
        }

        /// <summary>
        /// Forwards only reports whose Parameter is eExportStatusChangeReport; any other kind
        /// arriving here is dropped silently.
        /// </summary>
        private void ExportThreadExportStatusChangeNotifyHandler(object sender, ClsExportParameter e)
        {
            if (e.Parameter == ClsExportParameter.ParameterKindEnum.eExportStatusChangeReport)
            {
                if (ExportStatusChangeNotifyHandler != null)
                {
                    ExportStatusChangeNotifyHandler(sender, e);
                }
            }
        }

        private void ExportThreadConfirmWaitNotifyHandler(object sender, ClsExportParameter e)
        {
            if (e.Parameter == ClsExportParameter.ParameterKindEnum.eExportConfirmWaitReport)
            {
                if (ExportConfirmWaitNotifyHandler != null)
                {
                    ExportConfirmWaitNotifyHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// On eExportEndReport the end event is raised first and stop() runs afterwards, so
        /// subscribers see the end report while the thread is still in the list.
        /// </summary>
        private void ExportThreadExportEndNotifyHandler(object sender, ClsExportParameter e)
        {
            if (e.Parameter == ClsExportParameter.ParameterKindEnum.eExportEndReport)
            {                
                if (ExportEndNotifyHandler != null)
                {
                    ExportEndNotifyHandler(sender, e);
                }
                stop();
            }
        }

        /// <summary>
        /// Only stores the window; it reaches a thread solely through Open in start, so calling
        /// open again does not affect threads already created.
        /// </summary>
        public bool open(Window targetform)
        {
            mTargetForm = targetform;
            return true;
        }

        public bool close()
        {
            stop();
            return true;
        }

        /// <summary>
        /// Returns false without side effects when any tracked thread is not in eWaiting; an empty
        /// list passes, so a start after stop or after an end report succeeds.
        /// </summary>
        public bool start(ClsExportRequest exportrequest)
        {
            lock (mExportThreadList)
            {
                for (int i = 0; i < mExportThreadList.Count; i++)
                {
                    if (mExportThreadList[i].ProcessStatus != ClsExportThread.ProcessStatusEnum.eWaiting)
                    {
                        return false;
                    }
                }
            }

            // エクスポート要求生成
            ClsExportFileRequest exportfilerequest = new ClsExportFileRequest();
            // Only the output folder and each entry's Filename are copied into the file request;
            // nothing else from the export request reaches the thread.
            exportfilerequest.OutputFolder = exportrequest.OutputFolder;
            for (int i = 0; i < exportrequest.ExportRequestList.Count; i++)
            {
                exportfilerequest.ExportFileRequestList.Add(new ClsExportFileRequestData(exportrequest.ExportRequestList[i].Filename));
            }
            lock (mExportThreadList)
            {
                ClsExportThread exportthread = new ClsExportThread();
                mExportThreadList.Add(exportthread);
                exportthread.Open(mTargetForm);
                // Handlers are attached before startThread and start, so reports raised once the
                // export runs reach this manager.
                exportthread.ExportStatusChangeNotifyHandler += ExportThreadExportStatusChangeNotifyHandler;
                exportthread.ExportConfirmWaitNotifyHandler += ExportThreadConfirmWaitNotifyHandler;
                exportthread.ExportEndNotifyHandler += ExportThreadExportEndNotifyHandler;
                exportthread.startThread();

                // エクスポート開始
                exportthread.start(exportfilerequest);
            }
            return true;
        }

        /// <summary>
        /// For each thread: request stop, wait up to 1000 ms for it to end, abort it if it has not,
        /// then Close. The list is then cleared so start accepts the next request. Always returns
        /// true.
        /// </summary>
        public bool stop()
        {
            lock (mExportThreadList)
            {
                for (int i = 0; i < mExportThreadList.Count; i++)
                {
                    mExportThreadList[i].stop();
                    if (mExportThreadList[i].joinThread(1000) == false)
                    {
                        mExportThreadList[i].abortThread();
                    }
                    mExportThreadList[i].Close();
                }
                mExportThreadList.Clear();
            }
            return true;
        }

        /// <summary>
        /// Hands the request to the first thread found in eExportingConfirmWait only; if none is
        /// waiting, the request is dropped and true is still returned.
        /// </summary>
        public bool requestExportConfirmWait(ClsExportConfirmWaitRequest exportconfirmwaitrequest)
        {
            lock (mExportThreadList)
            {
                for (int i = 0; i < mExportThreadList.Count; i++)
                {
                    if (mExportThreadList[i].ProcessStatus == ClsExportThread.ProcessStatusEnum.eExportingConfirmWait)
                    {
                        mExportThreadList[i].requestConfirmWait(exportconfirmwaitrequest);
                        break;
                    }
                }
            }
            return true;
        }
    }
}
