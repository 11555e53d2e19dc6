/*
 * Keeps one monitor thread per terminal connection and relays their connect and receive
 * notifications. start refuses connection info that compares equal to a live thread's (EndFlag
 * false); otherwise it opens, wires, starts and lists a new thread. The connect handler reacts to
 * the reported status: on eConnectWait it sends a remote start request, and on eDisconnect it
 * tears down the thread if its EndFlag is set and forwards the event, which is the only status
 * forwarded. stop(connectinfo) only asks a matching thread to stop, while stop() ends, joins or
 * aborts, and clears every thread. sendRequest and GetConnectStatus act on the first live thread
 * with a matching equipment number.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using PelreMex.App.Controller.LogLibrary;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Controller.TerminalMonitorLibrary;
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller
{
    public class ClsTerminalManager
    {
        public delegate void TerminalManagerHandlerDelegate(object sender, ClsTerminalMonitorParameter e);
        /// <summary>
        /// Raised only for eDisconnect reports; receive notifications are forwarded as they arrive.
        /// </summary>
        public event TerminalManagerHandlerDelegate ConnectNotifyHandler;
        public event TerminalManagerHandlerDelegate ReceiveNotifyHandler;

        /// <summary>
        /// Handed to each new monitor thread's Open; it stays null until open is called.
        /// </summary>
        protected Window mTargetForm;
        /// <summary>
        /// Read both by callers and by the monitor threads' callbacks, so every method here reads
        /// or changes it only under a lock on the list.
        /// </summary>
        private readonly List<ClsTerminalMonitorThread> mTerminalMonitorThreadList;

        public ClsTerminalManager()
        {
            mTargetForm = null;
            mTerminalMonitorThreadList = new List<ClsTerminalMonitorThread>();
        }
        ~ClsTerminalManager()
        {
        }

        /// <summary>
        /// The sending thread is found by Equals on sender; if the sender is no longer listed,
        /// nothing is done and nothing is forwarded.
        /// </summary>
        private void TerminalMonitorThread_ConnectNotifyHandler(object sender, ClsTerminalMonitorParameter e)
        {
            // Set only in the eDisconnect branch, so eConnecting and eConnectWait reports stay
            // inside the manager.
            bool statusFlag = false;

            // The cast expects every connect notification to carry a
            // ClsTerminalMonitorParameterConnectStatus; any other parameter type throws
            // InvalidCastException here.
            var terminalMonitorParameterConnectStatus = (ClsTerminalMonitorParameterConnectStatus)e;
            lock (this.mTerminalMonitorThreadList)
            {
                for (var i = 0; i < this.mTerminalMonitorThreadList.Count; i++)
                {
                    if (this.mTerminalMonitorThreadList[i].Equals(sender))
                    {
                        var terminalMonitorThread = this.mTerminalMonitorThreadList[i];
                        if (ClsDefine.ConnectStatusEnum.eConnecting == terminalMonitorParameterConnectStatus.ConnectStatus)
                        {
                        }
                        else if (ClsDefine.ConnectStatusEnum.eDisconnect == terminalMonitorParameterConnectStatus.ConnectStatus)
                        {
                            // Only a thread with EndFlag set is stopped, joined for up to 1000 ms,
                            // aborted if still running, closed and removed; otherwise it stays
                            // listed, and in both cases the disconnect is forwarded.
                            if (terminalMonitorThread.EndFlag)
                            {
                                //スレッドのストップ処理
                                object[] param = { "Thread stop(", terminalMonitorThread.ConnectInfo.IPAddress, ":", terminalMonitorThread.ConnectInfo.PortNo, ")" };
                                writeLogProcess(MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, string.Concat(param));
                                terminalMonitorThread.stop();
                                if (terminalMonitorThread.joinThread(1000) == false)
                                {
                                    terminalMonitorThread.abortThread();
                                }

                                terminalMonitorThread.Close();
                                // The break below leaves the loop right after this removal, so the
                                // shifted indexes are never read.
                                this.mTerminalMonitorThreadList.Remove(terminalMonitorThread);
                                terminalMonitorThread = null;
                            }

                            statusFlag = true;
                        }
                        else if (ClsDefine.ConnectStatusEnum.eConnectWait == terminalMonitorParameterConnectStatus.ConnectStatus)
                        {
                            // The remote start request is built from this thread's own equipment
                            // number and system name.
                            ClsTerminalMonitorParameterRemoteStartReq reqparameter = new ClsTerminalMonitorParameterRemoteStartReq(terminalMonitorThread.ConnectInfo.EquipmentNo, terminalMonitorThread.ConnectInfo.SystemName);
                            terminalMonitorThread.sendRequest(reqparameter);
                        }

                        break;
                    }
                }
            }

            // The event is raised after the lock is released, so subscribers run without holding
            // the list.
            if (statusFlag == true)
            {
                if (ConnectNotifyHandler != null)
                {
                    ConnectNotifyHandler(sender, e);
                }
            }
        }

        private void TerminalMonitorThread_ReceiveNotifyHandler(object sender, ClsTerminalMonitorParameter e)
        {
            if (ReceiveNotifyHandler != null)
            {
                ReceiveNotifyHandler(sender, e);
            }
        }
		
		/// <summary>
		/// Builds the log source from the runtime type name and the given method name, e.g.
		/// "ClsTerminalManager.TerminalMonitorThread_ConnectNotifyHandler".
		/// </summary>
		protected bool writeLogProcess( string name, int level, ClsLogThread.LogDivisionEnum division, string message )
        {
            return ClsLogThread.GetInstance().WriteLogProcess( level, GetType().Name + "." + name, division, message );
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
        /// Returns false without creating anything when a live thread already holds matching
        /// connection info; threads with EndFlag set are skipped, so a connection that is ending
        /// can be started again.
        /// </summary>
        public bool start(TerminalMonitorConnectInfo connectinfo)
        {
            lock (this.mTerminalMonitorThreadList)
            {
                for (var i = 0; i < this.mTerminalMonitorThreadList.Count; i++)
                {
                    if (this.mTerminalMonitorThreadList[i].EndFlag == false)
                    {
                        if (this.mTerminalMonitorThreadList[i].ConnectInfo.CompareTo(connectinfo) == 0)
                        {
                            return false;
                        }
                    }
                }
            }

            // The thread is created and started outside the lock and is listed only at the end.
            var terminalMonitorThread = new ClsTerminalMonitorThread();

            terminalMonitorThread.Open(mTargetForm);
            terminalMonitorThread.ConnectNotifyHandler += TerminalMonitorThread_ConnectNotifyHandler;
            terminalMonitorThread.ReceiveNotifyHandler += TerminalMonitorThread_ReceiveNotifyHandler;
            terminalMonitorThread.startThread();

            // All four connection fields are copied in before start is called.
            terminalMonitorThread.ConnectInfo.IPAddress = connectinfo.IPAddress;
            terminalMonitorThread.ConnectInfo.PortNo = connectinfo.PortNo;
            terminalMonitorThread.ConnectInfo.SystemName = connectinfo.SystemName;
            terminalMonitorThread.ConnectInfo.EquipmentNo = connectinfo.EquipmentNo;
            terminalMonitorThread.start();

            lock (this.mTerminalMonitorThreadList)
            {
                this.mTerminalMonitorThreadList.Add(terminalMonitorThread);
            }

            return true;
        }

        /// <summary>
        /// Stops only the first matching live thread and returns at once; it does not join, close
        /// or remove it, which is left to stop() or the connect handler's eDisconnect branch.
        /// </summary>
        public bool stop(TerminalMonitorConnectInfo connectinfo)
        {
            lock (this.mTerminalMonitorThreadList)
            {
                for (var i = 0; i < this.mTerminalMonitorThreadList.Count; i++)
                {
                    if (this.mTerminalMonitorThreadList[i].EndFlag == false)
                    {
                        if (this.mTerminalMonitorThreadList[i].ConnectInfo.CompareTo(connectinfo) == 0)
                        {
                            this.mTerminalMonitorThreadList[i].stop();
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Live threads first get a remote end request for their equipment number and a stop; every
        /// thread, live or not, is then joined for up to 1000 ms, aborted if still running, and
        /// closed. The result is false even when all of this succeeds.
        /// </summary>
        public bool stop()
        {
            lock (this.mTerminalMonitorThreadList)
            {
                for (var i = 0; i < this.mTerminalMonitorThreadList.Count; i++)
                {
                    if (this.mTerminalMonitorThreadList[i].EndFlag == false)
                    {
                        this.mTerminalMonitorThreadList[i].sendRequest(new ClsTerminalMonitorParameterRemoteEndReq(this.mTerminalMonitorThreadList[i].ConnectInfo.EquipmentNo));
                        this.mTerminalMonitorThreadList[i].stop();
                    }
                    if (this.mTerminalMonitorThreadList[i].joinThread(1000) == false)
                    {
                        this.mTerminalMonitorThreadList[i].abortThread();
                    }

                    this.mTerminalMonitorThreadList[i].Close();
                    this.mTerminalMonitorThreadList[i] = null;
                }

                this.mTerminalMonitorThreadList.Clear();
            }

            return false;
        }

        /// <summary>
        /// Only the first live thread whose equipment number matches receives a copy of the
        /// parameter; false means either no match or a failed send from that thread.
        /// </summary>
        public bool sendRequest(ClsTerminalMonitorParameter parameter)
        {
            var sendFlag = false;
            lock (this.mTerminalMonitorThreadList)
            {
                for (var i = 0; i < this.mTerminalMonitorThreadList.Count; i++)
                {
                    if (this.mTerminalMonitorThreadList[i].EndFlag == false)
                        if (this.mTerminalMonitorThreadList[i].ConnectInfo.EquipmentNo == parameter.EquipmentNo)
                        {
                            sendFlag = this.mTerminalMonitorThreadList[i].sendRequest(ClsTerminalMonitorParameter.Copy(parameter));
                            break;
                        }
                }
            }

            return sendFlag;
        }

        /// <summary>
        /// Returns eInitial when no live thread has that equipment number, so a thread whose
        /// EndFlag is set reads as eInitial rather than as its last status.
        /// </summary>
        public ClsDefine.ConnectStatusEnum GetConnectStatus(int equipmentno)
        {
            var result = ClsDefine.ConnectStatusEnum.eInitial;
            lock (this.mTerminalMonitorThreadList)
            {
                for (var i = 0; i < this.mTerminalMonitorThreadList.Count; i++)
                {
                    if (this.mTerminalMonitorThreadList[i].EndFlag == false)
                        if (this.mTerminalMonitorThreadList[i].ConnectInfo.EquipmentNo == equipmentno)
                        {
                            result = this.mTerminalMonitorThreadList[i].ConnectStatus;
                            break;
                        }
                }
            }

            return result;
        }
    }
}
