/*
 * Runs one search at a time on a background ClsSearchThread and relays that thread's status,
 * result and end notifications to this manager's own subscribers. open stores the window handed to
 * each new thread, and setRecordingDataFolderPath stores the folder that start copies into it.
 * start builds, wires and launches a thread with a copy of the caller's condition. When the thread
 * reports its end, the end event is raised and then stop tears down every listed thread; close
 * does the same teardown. start and stop touch the thread list only while holding a lock on it.
 */
using System.Collections.Generic;
using System.Windows;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Controller.SearchLibrary;
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller
{
    public class ClsSearchManager
    {
        /// <summary>
        /// The relays pass on the sender given by the search thread unchanged, so subscribers see
        /// that thread as the sender.
        /// </summary>
        public delegate void SearchManagerHandlerDelegate(object sender, ClsSearchParameter e);
        public event SearchManagerHandlerDelegate SearchStatusChangeNotifyHandler;
        public event SearchManagerHandlerDelegate SearchResultNotifyHandler;
        public event SearchManagerHandlerDelegate SearchEndNotifyHandler;

        /// <summary>
        /// Handed to each new search thread's Open; it stays null until open is called.
        /// </summary>
        protected Window mTargetForm;
        private readonly List<ClsSearchThread> mSearchThreadList;
        /// <summary>
        /// Copied into a thread only when start creates it, so calling setRecordingDataFolderPath
        /// later does not change a search already running.
        /// </summary>
        private string mRecordingDataFolderPath;

        public ClsSearchManager()
        {
            mTargetForm = null;
            mSearchThreadList = new List<ClsSearchThread>();
        }
        ~ClsSearchManager()
        {
        }

        /// <summary>
        /// Each relay checks the parameter kind, so a report of another kind arriving on this event
        /// is dropped rather than forwarded.
        /// </summary>
        private void SearchThreadSearchStatusChangeNotifyHandler(object sender, ClsSearchParameter e)
        {
            if (e.Parameter == ClsSearchParameter.ParameterKindEnum.eSearchStatusChangeReport)
            {
                if (SearchStatusChangeNotifyHandler != null)
                {
                    SearchStatusChangeNotifyHandler(sender, e);
                }
            }
        }

        private void SearchThreadSearchResultNotifyHandler(object sender, ClsSearchParameter e)
        {
            if (e.Parameter == ClsSearchParameter.ParameterKindEnum.eSearchResultReport)
            {
                if (SearchResultNotifyHandler != null)
                {
                    SearchResultNotifyHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// The end event is raised before stop, so subscribers get the report while the thread is
        /// still listed; stop then closes and clears all threads, which lets the next start pass
        /// its eWaiting check.
        /// </summary>
        private void SearchThreadSearchEndNotifyHandler(object sender, ClsSearchParameter e)
        {
            if (e.Parameter == ClsSearchParameter.ParameterKindEnum.eSearchEndReport)
            {
                if (SearchEndNotifyHandler != null)
                {
                    SearchEndNotifyHandler(sender, e);
                }
                stop();
            }
        }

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
        /// Returns false when any listed thread is not in eWaiting, so only one search runs at a
        /// time.
        /// </summary>
        public bool start(ClsSearchCondition searchcondition)
        {
            lock (this.mSearchThreadList)
            {
                for (int i = 0; i < this.mSearchThreadList.Count; i++)
                {
                    // A single listed thread in any other state is enough to refuse the new
                    // search.
                    if( this.mSearchThreadList[i].ProcessStatus != ClsSearchThread.ProcessStatusEnum.eWaiting )
                        return false;
                }

                // The check and the add are under one lock, so two starts cannot both pass it.
                ClsSearchThread searchthread = new ClsSearchThread();
                this.mSearchThreadList.Add(searchthread);
                searchthread.Open(mTargetForm);
                searchthread.SearchStatusChangeNotifyHandler += SearchThreadSearchStatusChangeNotifyHandler;
                searchthread.SearchResultNotifyHandler += SearchThreadSearchResultNotifyHandler;
                searchthread.SearchEndNotifyHandler += SearchThreadSearchEndNotifyHandler;
                searchthread.startThread();
                searchthread.RecordingDataFolderPath = mRecordingDataFolderPath;

                // The condition is copied, so later changes to the caller's object do not reach
                // the running search.
                searchthread.start(new ClsSearchCondition(searchcondition));
            }

            return true;
        }

        /// <summary>
        /// Each thread is given up to 1000 ms to finish after stop before it is aborted, so the
        /// call can block about one second per listed thread; the list is empty afterward and the
        /// result is always true.
        /// </summary>
        public bool stop()
        {
            lock (this.mSearchThreadList)
            {
                for (int i = 0; i < this.mSearchThreadList.Count; i++)
                {
                    this.mSearchThreadList[i].stop();
                    if (this.mSearchThreadList[i].joinThread(1000) == false)
                    {
                        this.mSearchThreadList[i].abortThread();
                    }
                    this.mSearchThreadList[i].Close();
                }
                this.mSearchThreadList.Clear();
            }

            return true;
        }

        public bool setRecordingDataFolderPath(string path)
        {
            mRecordingDataFolderPath = path;
            return true;
        }
    }
}
