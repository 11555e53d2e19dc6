/*
 * Runs one client link to a remote terminal over a socket, exchanging CRLF-terminated Shift_JIS
 * text commands from a worker loop. The public start, stop and sendRequest methods and the three
 * timer callbacks only post mails. run takes at most one mail per pass, acts on it, then polls the
 * socket and parses any complete line it received. Outgoing requests wait in mSendReqQue and go
 * out one at a time from its head: commands that expect a reply hold ProcessStatus at eAckWaiting
 * under the answer timer, while one-way commands finish as soon as they are written. Results,
 * terminal instructions and connection changes leave through fireEvent and reach listeners in
 * postEvent, and any failure closes the socket, fails every queued request with NG and arms a
 * reconnect unless stop has set EndFlag.
 */
using System;
using System.Reflection;
using System.Threading;
using PelreMex.App.Controller.LogLibrary;
using PelreMex.App.Controller.SocketLibrary;
using PelreMex.App.Controller.ThreadLibrary;
using PelreMex.App.Controller.TerminalMonitorLibrary;
using PelreMex.App.Controller.ParameterLibrary;
using System.Collections.Generic;
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller.TerminalMonitorLibrary
{
    /// <summary>
    /// Public methods and timer callbacks reach the connection only by posting mail, so the socket,
    /// ProcessStatus and the retry counter are changed by the code that handles mail and polls the
    /// socket. The queue is also touched from run, and its additions and head reads are taken under
    /// mLockObj.
    /// </summary>
    internal class ClsTerminalMonitorThread : ThreadLibrary.ClsThread
    {
        /// <summary>
        /// Ids passed to fireEvent and switched on in postEvent. eConnectChangeNotify is 0 and
        /// eReceiveNotify is 1, so any other integer falls through postEvent without raising
        /// anything.
        /// </summary>
        protected enum EventIdEnum : int
        {
            eConnectChangeNotify = 0,
            eReceiveNotify,
        }

        /// <summary>
        /// eAckWaiting marks a request as in flight. While it is set, Send(false) returns at once,
        /// so newly queued requests stay in the queue until a reply, a one-way completion or a
        /// timeout clears it.
        /// </summary>
        public enum ProcessStatusEnum
        {
            eNothing,
            eAckWaiting,
        }
        public delegate void TerminalMonitorThreadHandlerDelegate(object sender, ClsTerminalMonitorParameter e);
        public event TerminalMonitorThreadHandlerDelegate ReceiveNotifyHandler;
        public event TerminalMonitorThreadHandlerDelegate ConnectNotifyHandler;
        /// <summary>
        /// Milliseconds mAckRecvTimer waits for a reply after a request that expects one. When it
        /// expires, an eTimeout mail reaches receiveTimeout.
        /// </summary>
        public const int TIMEOUT_ANSWER_VALUE = 5000;
        /// <summary>
        /// Milliseconds between keep-alive ticks. Each tick of mActiveSendTimer queues an ACTIVE
        /// request, and the timer is re-armed after each send of ACTIVE or R_MNG_REQ.
        /// </summary>
        public const int TIMEOUT_ACTIVE_SEND_VALUE = 60000;
        /// <summary>
        /// Copied into ClsAsyncSocket.ConnectTimeOut before each connect. It is a separate value
        /// from the reconnect delay below.
        /// </summary>
        public const int TIMEOUT_CONNECTTIMEOUT_VALUE = 30;
        /// <summary>
        /// Milliseconds mConnectTimer waits after a close before it posts an eStart mail, which
        /// rebuilds the socket and connects again.
        /// </summary>
        public const int TIMEOUT_CONNECT_VALUE = 20000;
        /// <summary>
        /// Default for RetryNum. receiveTimeout increments mRetryCnt before comparing it with
        /// RetryNum, so with 0 the first answer timeout is already 1 &gt;= 0 and fails the request;
        /// with RetryNum 3, the first two timeouts resend and the third fails it.
        /// </summary>
        private const int RETRY_NUM = 0;

        /// <summary>
        /// CR and LF, copied into mTerminateByte in the constructor, so spooling splits the
        /// received stream into lines on CRLF.
        /// </summary>
        private const byte CMD_RECV_TERMINATE_VALUE_01 = 0x0d;
        private const byte CMD_RECV_TERMINATE_VALUE_02 = 0x0a;
        private const int CMD_RECV_TERMINATE_VALUE_LEN = 2;

        /// <summary>
        /// Appended to every outgoing command. The parsers also use it to find where the last token
        /// on a line ends when no space follows.
        /// </summary>
        private const string CMD_CRLF = "\r\n";
        /// <summary>
        /// Separates the command word from its arguments and each key=value token from the next; a
        /// value runs up to the next space.
        /// </summary>
        private const string CMD_SEPARATE = " ";
        private const string CMD_SEPARATE_VALUE = ":";
        private const string CMD_SEPARATE_DATA_VALUE = ",";


        #region 遠隔管理
        /// <summary>
        /// Reply to R_MNG_REQ. The token after the first space is checked by substring for OK or
        /// NG, and only OK moves the link to eConnecting.
        /// </summary>
        private const string CMD_R_MNG_ACK = "R_MNG_ACK";
        private const string CMD_R_MNG_ACK_OK = "OK";
        private const string CMD_R_MNG_ACK_NG = "NG";
        #endregion


        #region 受信ﾓﾆﾀ
        /// <summary>
        /// Reply to R_REC_REQ. It carries StnNo= and Status= tokens in any order, and both are
        /// optional.
        /// </summary>
        private const string CMD_R_REC_ACK = "R_REC_ACK";
        private const string CMD_R_REC_ACK_STN_NO = "StnNo=";
        private const string CMD_R_REC_ACK_STATUS = "Status=";

        /// <summary>
        /// Instruction sent by the terminal without being asked. Each key below is matched only at
        /// the start of a token, and the values of Fs=, Port= and PktSize= must parse as integers.
        /// </summary>
        private const string CMD_R_REC_START = "R_REC_START";
        private const string CMD_R_REC_START_FS = "Fs=";
        private const string CMD_R_REC_START_PORT = "Port=";
        private const string CMD_R_REC_START_PKTSIZE = "PktSize=";
        private const string CMD_R_REC_START_MODE = "Mode=";
        private const string CMD_R_REC_START_STN_NO = "StnNo=";
        private const string CMD_R_REC_START_TX_NO = "TxNo=";
        private const string CMD_R_REC_START_RX_NO = "RxNo=";
        private const string CMD_R_REC_START_RX2_NO = "Rx2No=";
        private const string CMD_R_REC_START_TX_INFO = "TxInfo=";
        private const string CMD_R_REC_START_RX_INFO = "RxInfo=";
        private const string CMD_R_REC_START_RX2_INFO = "Rx2Info=";
        private const string CMD_R_REC_START_PAG_NO = "PagNo=";

        /// <summary>
        /// Instruction from the terminal with Mode=, StnNo=, TxNo=, RxNo= and Rx2No= keys. It is
        /// parsed the same way as R_REC_START.
        /// </summary>
        private const string CMD_R_REC_STOP = "R_REC_STOP";
        private const string CMD_R_REC_STOP_MODE = "Mode=";
        private const string CMD_R_REC_STOP_STN_NO = "StnNo=";
        private const string CMD_R_REC_STOP_TX_NO = "TxNo=";
        private const string CMD_R_REC_STOP_RX_NO = "RxNo=";
        private const string CMD_R_REC_STOP_RX2_NO = "Rx2No=";

        /// <summary>
        /// A line starting with ACTIVE from the terminal is logged and ignored. The same word is
        /// sent outward as the keep-alive command.
        /// </summary>
        private const string CMD_ACTIVE = "ACTIVE";

        /// <summary>
        /// The same word is parsed when it arrives and built by SendRecEnd when it is sent. Only
        /// the StnNo= key is read from an incoming line.
        /// </summary>
        private const string CMD_R_REC_END = "R_REC_END";
        private const string CMD_R_REC_END_STN_NO = "StnNo=";

        /// <summary>
        /// Status strings for R_REC_CL_INFO. They are public so callers can fill
        /// ClsTerminalMonitorParameterRecStartAck.Status, and SendRecStartAck appends the UDP port
        /// only when Status equals OK.
        /// </summary>
        public const string CMD_R_REC_CL_INFO_STATUS_OK = "OK";
        public const string CMD_R_REC_CL_INFO_STATUS_NG = "NG";
        #endregion


        /// <summary>
        /// CRLF pattern that spooling uses to cut complete lines out of the received bytes.
        /// </summary>
        protected byte[] mTerminateByte;
        /// <summary>
        /// Inbox of the worker loop. run reads one mail per pass, and sendMail posts to it only
        /// while isRunning is true.
        /// </summary>
        protected ClsMailBox mMbx;
        /// <summary>
        /// Owned by this thread. receiveStart replaces it, and closeSocket and Close dispose it and
        /// set it to null. The send helpers check it for null under mLockObj before writing.
        /// </summary>
        protected ClsAsyncSocket mSocket;
        /// <summary>
        /// Pending requests in arrival order. Index 0 is the request being sent or awaiting a
        /// reply, and it stays in the list until its reply is parsed, the one-way send succeeds, it
        /// times out, or the link is closed.
        /// </summary>
        protected List<ClsTerminalMonitorParameter> mSendReqQue;

        /// <summary>
        /// Changed through UpdateConnectStatus so that listeners hear of the change, except in
        /// InitialStatus, which writes eDisconnect directly.
        /// </summary>
        public ClsDefine.ConnectStatusEnum ConnectStatus { get; set; }
        /// <summary>
        /// Set to eAckWaiting by every send helper before it writes. The one-way helpers and the
        /// reply parsers set it back to eNothing.
        /// </summary>
        public ProcessStatusEnum ProcessStatus { get; set; }
        /// <summary>
        /// Supplies the IP address, port and equipment number used for connecting, logging and
        /// every result object. It must be filled in before start is called.
        /// </summary>
        public TerminalMonitorConnectInfo ConnectInfo { get; set; }
        public bool EndFlag { get; set; }
        /// <summary>
        /// Total number of answer timeouts a request gets before it fails. It is read on every
        /// timeout, so a change takes effect at the next timeout.
        /// </summary>
        public int RetryNum { get; set; }
        public int TimeoutAnswer { get; set; }
        public int TimeoutActiveSend { get; set; }
        public int TimeoutConnectTimeOut { get; set; }
        public int TimeoutConnect { get; set; }
        /// <summary>
        /// While this is true, Send does not re-arm the keep-alive timer after each send. The
        /// constructor first sets it to false and then sets it to true at its end.
        /// </summary>
        protected bool mActiveSendIntervalFix = false;
        /// <summary>
        /// All three timers share callbackTimeout and are told apart by the sender argument. They
        /// start disarmed and fire once per Change call because their period is Timeout.Infinite.
        /// </summary>
        protected Timer mAckRecvTimer;
        protected Timer mActiveSendTimer;
        protected Timer mConnectTimer;
        /// <summary>
        /// Timeouts counted for the current head request. Send(false) and a failed request reset it
        /// to 0, and receiveTimeout increments it.
        /// </summary>
        private int mRetryCnt;

        /// <summary>
        /// Guards additions to mSendReqQue, reads of its head and the socket writes in the send
        /// helpers.
        /// </summary>
        protected object mLockObj;

        /// <summary>
        /// Sets every state to idle and every tunable to its default constant. No socket is created
        /// here; receiveStart creates one when the first eStart mail is handled.
        /// </summary>
        public ClsTerminalMonitorThread()
        {
            ConnectStatus = ClsDefine.ConnectStatusEnum.eInitial;
            ProcessStatus = ProcessStatusEnum.eNothing;
            mTerminateByte = null;
            mMbx = new ClsMailBox();
            mSocket = null;
            mSendReqQue = new List<ClsTerminalMonitorParameter>();
            ConnectInfo = new TerminalMonitorConnectInfo();
            RetryNum = RETRY_NUM;
            mActiveSendIntervalFix = false;
            TimeoutAnswer = TIMEOUT_ANSWER_VALUE;
            TimeoutActiveSend = TIMEOUT_ACTIVE_SEND_VALUE;
            TimeoutConnectTimeOut = TIMEOUT_CONNECTTIMEOUT_VALUE;
            TimeoutConnect = TIMEOUT_CONNECT_VALUE;

            // The single-argument Timer constructor passes the timer object itself as the callback
            // state and leaves the timer disarmed, which is what lets callbackTimeout compare
            // sender against each field.
            mAckRecvTimer = new System.Threading.Timer(new System.Threading.TimerCallback(callbackTimeout));
            mActiveSendTimer = new System.Threading.Timer(new System.Threading.TimerCallback(callbackTimeout));
            mConnectTimer = new System.Threading.Timer(new System.Threading.TimerCallback(callbackTimeout));

            mRetryCnt = 0;
            EndFlag = false;

            mLockObj = new object();

            mTerminateByte = new byte[CMD_RECV_TERMINATE_VALUE_LEN];
            mTerminateByte[0] = CMD_RECV_TERMINATE_VALUE_01;
            mTerminateByte[1] = CMD_RECV_TERMINATE_VALUE_02;

            // Final value of the flag. Send therefore leaves the keep-alive interval to the
            // senders that re-arm mActiveSendTimer themselves.
            mActiveSendIntervalFix = true;
        }
        ~ClsTerminalMonitorThread()
        {
        }


        /// <summary>
        /// イベント発行
        /// </summary>
        /// <param name="id">ｲﾍﾞﾝﾄID</param>
        /// <param name="objarray">可変引数</param>
        protected override void postEvent(int id, object[] objarray)
        {
            // Unknown ids match no case and are ignored. objarray[0] must be a
            // ClsTerminalMonitorParameter, because both branches cast it and call ToString on it.
            EventIdEnum eventid = (EventIdEnum)id;
            switch (eventid)
            {
                // 接続状態変更通知
                case EventIdEnum.eConnectChangeNotify:
                    // When no handler is subscribed, the event is dropped without a log line.
                    if (ConnectNotifyHandler != null)
                    {
                        // The payload is copied before handlers receive it, so a handler cannot
                        // change the object this thread created.
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Event:Connect status changed notification(" + objarray[0].ToString() + ")");
                        ConnectNotifyHandler(this, ClsTerminalMonitorParameter.Copy((ClsTerminalMonitorParameter)objarray[0]));
                    }
                    break;
                // 受信通知
                case EventIdEnum.eReceiveNotify:
                    if (ReceiveNotifyHandler != null)
                    {
                        // The log text uses the payload's ToString before the handlers see the
                        // payload.
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Event:Receive notification(" + objarray[0].ToString() + ")");
                        ReceiveNotifyHandler(this, ClsTerminalMonitorParameter.Copy((ClsTerminalMonitorParameter)objarray[0]));
                    }
                    break;

            }
        }
        /// <summary>解放処理</summary>
        public override bool Close()
        {
            // The timers and socket are released only when the base close succeeds, yet true is
            // returned in every case.
            bool ret = base.Close();
            if (ret)
            {
                lock (mLockObj)
                {
                    // Requests still waiting are dropped here without the NG results that
                    // closeSocket and InitialStatus raise for them.
                    mSendReqQue.Clear();
                }
                // ﾀｲﾏｰ停止
                mAckRecvTimer.Change(Timeout.Infinite, Timeout.Infinite);
                // Each timer is disarmed before it is disposed. After Dispose, a later Change on
                // these timers throws ObjectDisposedException.
                mActiveSendTimer.Change(Timeout.Infinite, Timeout.Infinite);
                mConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
                mAckRecvTimer.Dispose();
                mActiveSendTimer.Dispose();
                mConnectTimer.Dispose();
                // Socketの解放
                if (null != mSocket)
                {
                    mSocket.Dispose();
                    mSocket = null;
                }
            }
            return true;
        }
        /// <summary>監視処理実行</summary>
        protected override bool run()
        {
            // One pass of the worker loop, which handles at most one mail and then one socket
            // poll.
            bool ret = true;

            // ﾒｰﾙﾎﾞｯｸｽを確認
            ClsTerminalMonitorThreadMail mail = (ClsTerminalMonitorThreadMail)mMbx.receive(50);
            // A null result means no mail this pass, and the socket is still polled below.
            if (null != mail)
            {
                // ﾒｲﾙ解析
                ret = analyzeMail(mail);
                // ﾒｰﾙをﾃﾞｨｽﾎﾟｰｽﾞ
                mail.Dispose();
            }

            // 通信処理実行
            if (ret == true)
            {
                // Skipped only when the mail handler returned false. Only receiveStop does that,
                // so polling stops on the pass that handles eStop.
                ret = processComm();
            }

            // processComm always returns true, and every mail handler except receiveStop returns
            // true, so this is false only after an eStop mail.
            return ret;
        }


        #region メソッド
        /// <summary>初期状態にする</summary>
        private bool InitialStatus(bool bSend)
        {
            // eInitial and eDisconnectAckTimeout are kept; any other status becomes eDisconnect
            // directly, without raising a connect-change event.
            if (ConnectStatus != ClsDefine.ConnectStatusEnum.eInitial && ConnectStatus != ClsDefine.ConnectStatusEnum.eDisconnectAckTimeout)
            {
                ConnectStatus = ClsDefine.ConnectStatusEnum.eDisconnect;
            }
            // With no request in flight and the retry count at 0, the next Send(false) starts
            // fresh.
            ProcessStatus = ProcessStatusEnum.eNothing;
            mRetryCnt = 0;
            // Each pending request is failed with NG so that no caller waits forever for a result.
            while (null != mSendReqQue && 0 < mSendReqQue.Count)
            {
                // The head is removed before its NG result is raised, so the loop ends when the
                // list is empty, even when a listener runs during sendNotifyNg.
                ClsTerminalMonitorParameter data = mSendReqQue[0];
                mSendReqQue.Remove(data);
                // 押し出された依頼は NG を発行する
                sendNotifyNg(data, TerminalMonitorResultEnum.eNG);
            }
            return true;
        }


        #region callbackTimeout
        /// <summary>ﾀｲﾏｰｺｰﾙﾊﾞｯｸ</summary>
        private void callbackTimeout(Object sender)
        {
            // 応答待ちﾀｲﾏｰのﾀｲﾑｱｳﾄ
            if (sender.Equals(mAckRecvTimer))
            {
                // 受信ﾀｲﾑｱｳﾄﾒｰﾙを発行
                sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eTimeout, null));
            }
            // ActiveSend用ﾀｲﾏｰのﾀｲﾑｱｳﾄ
            else if (sender.Equals(mActiveSendTimer))
            {
                // Each keep-alive tick queues an ACTIVE request flagged as created inside the
                // thread, so listeners can tell it apart from caller requests.
                ClsTerminalMonitorParameter param = new ClsTerminalMonitorParameterActiveReq(ConnectInfo.EquipmentNo, true);
                // 送信への通知ﾒｰﾙを発行
                sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eSendRequest, param));
            }
            // 接続用ﾀｲﾏｰのﾀｲﾑｱｳﾄ
            else if (sender.Equals(mConnectTimer))
            {
                // 始動への通知ﾒｰﾙを発行
                sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eStart, null));
            }
        }
        #endregion
        #endregion


        #region analyzeMail

        /// <summary>メール解析</summary>
        private bool analyzeMail(ClsTerminalMonitorThreadMail mail)
        {
            bool ret = true;
            ClsTerminalMonitorThreadMail.MailIDEnum mailid = mail.Id;
            // Each known mail id is logged and routed to one handler. Unknown ids fall to default
            // and leave ret true, so the loop keeps running.
            switch (mailid)
            {
                case ClsTerminalMonitorThreadMail.MailIDEnum.eStart:
                    writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Mail receive(" + mail.Id + ")");
                    // receiveStart returns true even when the connect fails, because its retry is
                    // handled by the reconnect timer.
                    ret = receiveStart(mail);
                    break;
                case ClsTerminalMonitorThreadMail.MailIDEnum.eStop:
                    writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Mail receive(" + mail.Id + ")");
                    ret = receiveStop(mail);
                    break;
                case ClsTerminalMonitorThreadMail.MailIDEnum.eSendRequest:
                    writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Mail receive(" + mail.Id + ")");
                    ret = receiveSendRequest(mail);
                    break;
                case ClsTerminalMonitorThreadMail.MailIDEnum.eTimeout:
                    writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Mail receive(" + mail.Id + ")");
                    ret = receiveTimeout(mail);
                    break;
                default:
                    break;
            }
            return ret;
        }


        #region receiveStart
        /// <summary>監視開始通知</summary>
        private bool receiveStart(ClsTerminalMonitorThreadMail mail)
        {
            bool ret = true;
            // A repeated eStart, such as one posted by the reconnect timer, first releases the
            // previous socket so that only one exists.
            if (null != mSocket)
            {
                mSocket.Dispose();
                mSocket = null;
            }

            // A new socket is built for each attempt, and its connect timeout must be set before
            // connect is called.
            mSocket = new ClsAsyncSocket();
            mSocket.ConnectTimeOut = TimeoutConnectTimeOut;

            // 状態初期化
            InitialStatus(false);

            // ソケット接続
            writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, Name + ":Socket connect(" + ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ")");
            // A successful connect only reaches eConnectWait. The link is reported as eConnecting
            // once an R_MNG_ACK with OK has been parsed.
            if (mSocket.connect(ConnectInfo.IPAddress, ConnectInfo.PortNo) == true)
            {
                UpdateConnectStatus(ClsDefine.ConnectStatusEnum.eConnectWait);
            }
            else
            {
                // 失敗
                ret = false;
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionError, Name + ":Socket connect failed(" + ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ")");
                // When the status was already eDisconnect, UpdateConnectStatus raises no event, so
                // repeated failed attempts do not notify listeners again.
                UpdateConnectStatus(ClsDefine.ConnectStatusEnum.eDisconnect);
            }

            // 接続失敗ならﾀｲﾏｰ開始
            if (!ret)
            {
                // A failed connect schedules a retry after TimeoutConnect (20000 ms) unless stop()
                // has already set EndFlag. The method still returns true so that run() keeps the
                // thread looping.
                closeSocket(EndFlag ? false : true, false);
            }
            // For a failed connect, closeSocket does not log Socket Close, because the status is
            // already eDisconnect when it runs.
            return true;
        }
        #endregion


        #region receiveStop
        /// <summary>監視終了</summary>
        private bool receiveStop(ClsTerminalMonitorThreadMail mail)
        {
            // ソケットクローズ
            closeSocket(false, false);
            // The socket is closed with no reconnect and ackng false, so listeners get eDisconnect
            // and every queued request gets NG before the thread stops.
            stopThread(0);
            // Returning false makes run() report failure, which ends the thread loop after the
            // socket has been closed.
            return false;
        }
        #endregion


        #region receiveSendRequest
        /// <summary>送信要求通知</summary>
        private bool receiveSendRequest(ClsTerminalMonitorThreadMail mail)
        {
            // 新規送信要求の場合
            if (null != mail.Obj)
            {
                // While the link is down a new request is rejected at once with NG instead of
                // being queued; in eInitial or eConnectWait it is queued.
                if (ConnectStatus == ClsDefine.ConnectStatusEnum.eDisconnect || ConnectStatus == ClsDefine.ConnectStatusEnum.eDisconnectAckTimeout)
                {
                    // The request is failed without being queued. This includes ACTIVE ticks from
                    // the keep-alive timer that arrive while the link is down, which produce an NG
                    // ActiveResult.
                    sendNotifyNg((ClsTerminalMonitorParameter)mail.Obj, TerminalMonitorResultEnum.eNG);
                    return true;
                }
                // 送信要求
                lock (mLockObj)
                {
                    // A null Obj means an internal nudge posted after a completion. It queues
                    // nothing and only lets Send try the next head.
                    mSendReqQue.Add((ClsTerminalMonitorParameter)mail.Obj);
                }
            }
            // 送信処理実行(引数は必ず false)
            Send(false);

            return true;
        }
        #endregion


        #region receiveTimeout
        /// <summary>タイムアウト通知</summary>
        private bool receiveTimeout(ClsTerminalMonitorThreadMail mail)
        {
            // Set only when the retry limit is reached and a request is waiting; otherwise the
            // head stays queued for a resend.
            ClsTerminalMonitorParameter param = null;
            // The retry count is incremented before it is compared, so RetryNum is the total
            // number of timeouts allowed, including the first.
            mRetryCnt++;
            if (mRetryCnt >= RetryNum)
            {
                // （リトライ回数に達したら）送信要求の取り出し
                lock (mLockObj)
                {
                    if (null != mSendReqQue && 0 < mSendReqQue.Count)
                    {
                        // The head is the request that timed out, because only the head is ever
                        // sent.
                        param = mSendReqQue[0];
                        mSendReqQue.Remove(param);
                    }
                }
                // 要求が残っていたら（エラー）通知
                if (null != param)
                {
                    writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionError, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Data receive timeout:" + param.Parameter);
                    sendNotifyNg(param, TerminalMonitorResultEnum.eNG_Timeout);

                    // When the limit is reached but the queue is already empty, none of this runs,
                    // and mRetryCnt keeps its value until the next Send(false) resets it.
                    ProcessStatus = ProcessStatusEnum.eNothing;
                    mAckRecvTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    mRetryCnt = 0;
                    // closeSocket, called next, disarms this timer again when the status was
                    // eConnectWait or eConnecting. With ackng true the status becomes
                    // eDisconnectAckTimeout, so listeners get no disconnect event for a timeout.
                    mActiveSendTimer.Change(TimeoutActiveSend, Timeout.Infinite);
                    // ソケットクローズ、コネクト処理開始
                    closeSocket(EndFlag ? false : true, true);
                }
            }
            else
            {
                // 送信処理開始（引数 true：リトライ）
                Send(true);
            }

            return true;
        }
        #endregion
        #endregion


        #region processComm

        /// <summary>通信処理</summary>
        private bool processComm()
        {
            // Receiving is done only from here, once per run pass, so a line waits at most one
            // pass plus the mailbox wait before it is parsed.
            bool ret = true;
            // Receiving is skipped while no socket exists or the link is marked down; the
            // reconnect timer brings it back through an eStart mail.
            if (null != mSocket && ConnectStatus != ClsDefine.ConnectStatusEnum.eDisconnect && ConnectStatus != ClsDefine.ConnectStatusEnum.eDisconnectAckTimeout)
            {
                ret = processReceive();
                if (ret == false)
                {
                    // ソケットクローズ、コネクト処理開始
                    closeSocket(true, false);
                }
            }
            // A receive failure is handled here by closing the socket and arming a reconnect, so
            // run never stops because of a socket error.
            return true;
        }
        #region processReceive
        /// <summary>受信処理</summary>
        private bool processReceive()
        {
            ClsAsyncSocket.PollingResultEnum pret;
            // The socket is checked before any read. Only eReady leads to spooling, and
            // eConnecting means the connect is still in progress.
            pret = mSocket.polling();
            switch (pret)
            {
                // 受信換言可能
                case ClsAsyncSocket.PollingResultEnum.eReady:
                    {
                        int recvret;
                        byte[] data = null;
                        // The bytes are split on CRLF, so each call hands over at most one
                        // complete line; a return of 0 means no full line is ready yet.
                        recvret = mSocket.spooling(mTerminateByte, out data);
                        // A positive count means one complete line was taken from the buffer. A
                        // negative count is treated as a broken link.
                        if (0 < recvret)
                        {
                            // 受信ﾃﾞｰﾀを解析
                            analyzeCommand(data);
                        }
                        else if (0 == recvret)
                        {
                            // 何もなかったので何もしない
                        }
                        else
                        {
                            // 受信エラー
                            return false;
                        }
                    }
                    break;
                // ｸﾛｰｽﾞされた or Socketが異常
                case ClsAsyncSocket.PollingResultEnum.eClosed:
                // A closed or failed socket takes the same path as a receive error: the link is
                // closed and a reconnect is scheduled.
                case ClsAsyncSocket.PollingResultEnum.eError:
                default:
                    // ﾘｯﾄﾗｲｴﾗｰにする
                    return false;
                // 通信出来ないので何もしない
                case ClsAsyncSocket.PollingResultEnum.eConnecting:
                    // No data is read while the connect is in progress, and the link is kept.
                    break;
            }
            return true;
        }
        #endregion


        #region notificationConnectChange
        /// <summary>接続状態変更通知</summary>
        private bool UpdateConnectStatus(ClsDefine.ConnectStatusEnum connectstatus)
        {
            // Raises a connect-change event only when the status actually changes. For example,
            // going from eConnectWait to eConnecting raises one event, while setting eDisconnect
            // twice in a row raises one event for the first call only.
            int eventid = (int)EventIdEnum.eConnectChangeNotify;
            if (ConnectStatus != connectstatus)
            {
                ConnectStatus = connectstatus;
                // 接続状態通知：ｲﾍﾞﾝﾄ発行
                if (ConnectStatus != ClsDefine.ConnectStatusEnum.eDisconnectAckTimeout)
                {
                    object[] obj = new object[1];
                    // The event carries a fresh status object with the equipment number from
                    // ConnectInfo, and postEvent copies it again before handing it on.
                    ClsTerminalMonitorParameterConnectStatus connect = new ClsTerminalMonitorParameterConnectStatus(ConnectStatus, ConnectInfo.EquipmentNo);
                    obj[0] = connect;
                    fireEvent(eventid, obj);
                }
                else
                {
                    return true;
                }
            }
            return true;
        }
        #endregion


        #region closeSocket
        /// <summary>Socketｸﾛｰｽﾞ</summary>
        private void closeSocket(bool reconnect, bool ackng)
        {
            // 自分から切る場合のみメッセージを出力
            if (ConnectStatus == ClsDefine.ConnectStatusEnum.eConnectWait || ConnectStatus == ClsDefine.ConnectStatusEnum.eConnecting)
            {
                // The check uses the status before this close, so a close after a failed connect
                // or an earlier close logs nothing here and leaves the timers as they are.
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Socket Close");
                // 切る場合は ｱｸﾃｨﾌﾞ送信用ﾀｲﾏｰ停止
                mAckRecvTimer.Change(Timeout.Infinite, Timeout.Infinite);
                mActiveSendTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            // 引数のソケットクローズ
            if (mSocket != null)
            {
                // Closing and disposing the socket before the queue is drained means no request
                // can be written while listeners get their NG results.
                mSocket.close();
                mSocket.Dispose();
                mSocket = null;
                // Dropping the socket also cancels any pending reconnect; a new reconnect is armed
                // below only when one is requested.
                mConnectTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }

            // 送信要求内容破棄
            while (null != mSendReqQue && 0 < mSendReqQue.Count)
            {
                // 押し出された依頼は NG を発行する
                ClsTerminalMonitorParameter data = mSendReqQue[0];
                // Each remaining request, including the one in flight, gets an eNG result. Callers
                // therefore always get exactly one result per request that was queued before the
                // close.
                mSendReqQue.Remove(data);
                sendNotifyNg(data, TerminalMonitorResultEnum.eNG);
            }

            // ackng chooses between eDisconnect, which is announced, and eDisconnectAckTimeout,
            // which is stored silently. Either value makes receiveSendRequest reject new requests
            // until a reconnect reaches eConnectWait.
            if (!ackng)
            {
                // Dissconect通知
                UpdateConnectStatus(ClsDefine.ConnectStatusEnum.eDisconnect);
            }
            else
            {
                // ACKに対するNG応答なので通知しない
                UpdateConnectStatus(ClsDefine.ConnectStatusEnum.eDisconnectAckTimeout);
            }

            // 初期状態にする
            InitialStatus(EndFlag ? false : true);

            // 強制的な場合は再接続
            if (reconnect)
            {
                // The reconnect delay is TimeoutConnect, 20000 ms by default. After it, an eStart
                // mail rebuilds the socket through receiveStart.
                if (!EndFlag)
                {
                    // 再接続用ﾀｲﾏｰ開始
                    mConnectTimer.Change(TimeoutConnect, Timeout.Infinite);
                }
            }
        }
        #endregion


        #region sendMail
        /// <summary>ﾒｰﾙ送信</summary>
        private bool sendMail(ClsTerminalMonitorThreadMail mail)
        {
            // Returns the result of the mailbox send. The public callers ignore it and return
            // true.
            bool ret = false;
            // Mail posted after the thread has stopped is dropped and false is returned; this
            // includes mail posted by timer callbacks.
            if (isRunning())
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Mail receive(" + mail.Id + ")");
                // Timer callbacks run on thread-pool threads, so handing their work to the mailbox
                // keeps the socket and queue work on the worker thread.
                ret = mMbx.send(mail);
            }
            return ret;
        }
        #endregion


        #region sendNotifyNg
        /// <summary>処理結果NG通知</summary>
        private bool sendNotifyNg(ClsTerminalMonitorParameter parameter, TerminalMonitorResultEnum result)
        {
            ClsTerminalMonitorParameter data = null;
            int eventid = (int)EventIdEnum.eReceiveNotify;
            // Maps each request kind to the result type a caller waits for. A kind with no case
            // here gets no NG result at all.
            switch (parameter.Parameter)
            {
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteStartReq:
                    data = new ClsTerminalMonitorParameterRemoteStartResult(ConnectInfo.EquipmentNo, result);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteEndReq:
                    data = new ClsTerminalMonitorParameterRemoteEndResult(ConnectInfo.EquipmentNo, result);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eActiveReq:
                    // An ACTIVE result keeps InThread, so listeners can tell a keep-alive tick
                    // apart from a caller's own ACTIVE request.
                    data = new ClsTerminalMonitorParameterActiveResult(ConnectInfo.EquipmentNo, result, ((ClsTerminalMonitorParameterActiveReq)parameter).InThread);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecReq:
                    // A failed R_REC_REQ reports the requested station number with status 0,
                    // because no Status token was received.
                    data = new ClsTerminalMonitorParameterRecReqResult(ConnectInfo.EquipmentNo, result, ((ClsTerminalMonitorParameterRecReq)parameter).StnNo, 0);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecEnd:
                    data = new ClsTerminalMonitorParameterRecEndResult(ConnectInfo.EquipmentNo, result);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecStartAck:
                    data = new ClsTerminalMonitorParameterRecStartAckResult(ConnectInfo.EquipmentNo, result);
                    break;
                default:
                    break;
            }
            // data stays null for kinds without a case, and then nothing is raised.
            if (null != data)
            {
                object[] obj = new object[1];
                obj[0] = data;
                fireEvent(eventid, obj);
            }
            return true;
        }
        #endregion


        #region Send

        /// <summary>送信要求を取り出して送信処理</summary>
        private bool Send(bool bTimeOut)
        {
            // Returns the send helper's result, or true when nothing was sent because a request is
            // in flight or the queue is empty.
            bool ret = false;
            ClsTerminalMonitorParameter parameter = null;

            // 送信待ち状態かつtimeout以外で出力
            if (ProcessStatus == ProcessStatusEnum.eAckWaiting && false == bTimeOut)
            {
                // A retry passes true so that the head can be resent even though it is still
                // awaiting a reply.
                return true;
            }
            // ﾘﾄﾗｲﾀｲﾏｰ開始
            if (false == bTimeOut)
            {
                // Only a fresh send resets the counter, so a resend from receiveTimeout keeps
                // counting toward RetryNum.
                mRetryCnt = 0;
            }

            // 送信要求の取り出し
            lock (mLockObj)
            {
                if (null != mSendReqQue && 0 < mSendReqQue.Count)
                {
                    // The head is only peeked here and stays in the queue. It is removed when its
                    // reply is parsed, when the send completes without a reply, or when it times
                    // out.
                    parameter = mSendReqQue[0];
                }
            }
            // An empty queue leaves ProcessStatus unchanged, so nothing is armed and the link
            // stays idle until the next request or keep-alive tick.
            if (null == parameter)
            {
                return true;
            }

            // ｱｸﾃｨﾌﾞ送信用ﾀｲﾏｰ停止、応答待ち状態にする
            ProcessStatus = ProcessStatusEnum.eAckWaiting;

            // 送信要求のﾊﾟﾗﾒｰﾀ別に処理
            switch (parameter.Parameter)
            {
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteStartReq:
                    ret = SendRemoteStartReq((ClsTerminalMonitorParameterRemoteStartReq)parameter);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteEndReq:
                    ret = SendRemoteEndReq((ClsTerminalMonitorParameterRemoteEndReq)parameter);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eActiveReq:
                    ret = SendActiveReq((ClsTerminalMonitorParameterActiveReq)parameter);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecReq:
                    ret = SendRecReq((ClsTerminalMonitorParameterRecReq)parameter);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecEnd:
                    ret = SendRecEnd((ClsTerminalMonitorParameterRecEnd)parameter);
                    break;
                case ClsTerminalMonitorParameter.ParameterKindEnum.eRecStartAck:
                    ret = SendRecStartAck((ClsTerminalMonitorParameterRecStartAck)parameter);
                    break;
                // A kind with no case sends nothing and leaves ProcessStatus at eAckWaiting. The
                // answer timer below then runs out and fails it through receiveTimeout.
                default:
                    break;
            }

            // 最後に送信した時刻を設定し、アクティブ送信用タイマを起動
            // かつ、場内終了時のactivesendではない場合
            if (ret && parameter.Parameter != ClsTerminalMonitorParameter.ParameterKindEnum.eRemoteEndReq)
            {
                // mActiveSendIntervalFix is set true in the constructor, so this re-arm is
                // skipped; the one-way ACTIVE and remote-manage senders re-arm the keep-alive
                // timer themselves.
                if (!mActiveSendIntervalFix)
                {
                    mActiveSendTimer.Change(TimeoutActiveSend, Timeout.Infinite);
                }
            }
            // 応答待ち状態ならﾀｲﾗｲﾀｲﾏ開始
            if (ProcessStatus == ProcessStatusEnum.eAckWaiting)
            {
                // Only R_MNG_REQ and R_REC_REQ leave the status at eAckWaiting on a successful
                // send, so only they are timed. The reply parser stops this timer.
                mAckRecvTimer.Change(TimeoutAnswer, Timeout.Infinite);
            }
            // （送信完了の場合）次の送信要求を
            else
            {
                // The one-way helpers have already removed their request and reset the status, so
                // this self-posted mail drives the next head through receiveSendRequest without a
                // caller.
                sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eSendRequest, null));
            }

            return ret;
        }
        #endregion


        #region SendRemoteStartReq
        /// <summary>遠隔管理開始要求送信</summary>
        private bool SendRemoteStartReq(ClsTerminalMonitorParameterRemoteStartReq data)
        {
            // 送信後の処理をする
            bool ret = true;
            // ﾌﾟﾛｾｽ状態を"応答待ち"にして送信
            ProcessStatus = ProcessStatusEnum.eAckWaiting;
            // For example, a SystemName of ABC gives the line R_MNG_REQ ABC followed by CRLF. The
            // request stays at the head until R_MNG_ACK arrives or the answer timer fails it.
            string cmdstr = string.Format("R_MNG_REQ {0}{1}", data.SystemName, CMD_CRLF);
            // Commands are sent as Shift_JIS and terminated with CRLF, the same line end the
            // receiver splits on.
            byte[] sendcmd = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(cmdstr);
            // The device log shows only printable ASCII, so the CRLF and any Shift_JIS characters
            // in SystemName are left out of the log text.
            writeLogDeviceInterface(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Send Remote Manage Request", sendcmd.Length, sendcmd);
            // The write is made under the queue lock, so a request cannot be added to the queue
            // while a command is being written.
            lock (mLockObj)
            {
                if (null != mSocket)
                {
                    if (!mSocket.send(sendcmd))
                    {
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionError, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":SendData:Send failed Remote Manage Request(" + mSocket.ErrorCode.ToString() + ")");
                        ret = false;
                    }
                }
            }
            // 送信エラー
            if (ret == false)
            {
                // ソケットクローズ、コネクト処理開始
                closeSocket(true, false);
                // The status is reset after closeSocket so that Send sees eNothing and posts its
                // follow-up mail, which finds the queue already emptied by the close.
                ProcessStatus = ProcessStatusEnum.eNothing;
            }
            // Re-armed whether or not the send succeeded. A tick that comes after a failed send is
            // rejected with NG, because the link is then marked down.
            mActiveSendTimer.Change(TimeoutActiveSend, Timeout.Infinite);

            return ret;
        }

        #endregion


        #region SendRemoteEndReq

        /// <summary>遠隔管理終了要求送信</summary>
        private bool SendRemoteEndReq(ClsTerminalMonitorParameterRemoteEndReq data)
        {
            // 送信後の処理をする
            bool ret = true;
            // ﾌﾟﾛｾｽ状態を"応答待ち"にして送信
            ProcessStatus = ProcessStatusEnum.eAckWaiting;
            // The line is R_MNG_END followed by CRLF. Send does not re-arm the keep-alive timer
            // for this kind, and this helper does not re-arm it either.
            string cmdstr = string.Format("R_MNG_END{0}", CMD_CRLF);
            byte[] sendcmd = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(cmdstr);
            writeLogDeviceInterface(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Send Remote Manage End", sendcmd.Length, sendcmd);
            lock (mLockObj)
            {
                if (null != mSocket)
                {
                    if (!mSocket.send(sendcmd))
                    {
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionError, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":SendData:Send failed Remote Manage End(" + mSocket.ErrorCode.ToString() + ")");
                        ret = false;
                    }
                }
            }
            // 送信ｴﾗｰでなければ完了ﾒｯｾｰｼﾞを発行
            if (ret == true)
            {
                object[] obj = new object[1];
                // The OK result is raised before the request leaves the queue, so a listener that
                // queues a new request here adds it behind this one.
                obj[0] = new ClsTerminalMonitorParameterRemoteEndResult(ConnectInfo.EquipmentNo, TerminalMonitorResultEnum.eOK);
                // A one-way command is reported as OK as soon as the send succeeds, without
                // waiting for any reply from the terminal.
                fireEvent((int)EventIdEnum.eReceiveNotify, obj);
                lock (mLockObj)
                {
                    if (null != mSendReqQue && 0 < mSendReqQue.Count)
                    {
                        // The request is removed by reference. It is the head, because Send passed
                        // the head in.
                        mSendReqQue.Remove(data);
                    }
                }
            }
            else
            {
                // ソケットクローズ、コネクト処理開始
                closeSocket(true, false);
            }
            // The status is reset on both paths, so Send posts a follow-up mail and the next
            // queued request goes out without waiting.
            ProcessStatus = ProcessStatusEnum.eNothing;

            return ret;
        }

        #endregion


        #region SendActiveReq
        /// <summary>アクティブ要求送信</summary>
        private bool SendActiveReq(ClsTerminalMonitorParameterActiveReq data)
        {
            // 送信後の処理をする
            bool ret = true;

            // ﾌﾟﾛｾｽ状態を"応答待ち"にして送信
            ProcessStatus = ProcessStatusEnum.eAckWaiting;
            // ACTIVE followed by CRLF. No reply is expected, and a line from the terminal that
            // starts with ACTIVE is only logged in analyzeCommand.
            string cmdstr = string.Format("ACTIVE{0}", CMD_CRLF);
            byte[] sendcmd = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(cmdstr);
            writeLogDeviceInterface(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Send Active", sendcmd.Length, sendcmd);
            lock (mLockObj)
            {
                if (null != mSocket)
                {
                    if (!mSocket.send(sendcmd))
                    {
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionError, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":SendData:Send failed Active(" + mSocket.ErrorCode.ToString() + ")");
                        ret = false;
                    }
                }
            }
            // 送信ｴﾗｰでなければ完了ﾒｯｾｰｼﾞを発行
            if (ret == true)
            {
                object[] obj = new object[1];
                // InThread is taken from the request, so a keep-alive tick reports its own result
                // with InThread true.
                obj[0] = new ClsTerminalMonitorParameterActiveResult(ConnectInfo.EquipmentNo, TerminalMonitorResultEnum.eOK, data.InThread);
                fireEvent((int)EventIdEnum.eReceiveNotify, obj);
                lock (mLockObj)
                {
                    if (null != mSendReqQue && 0 < mSendReqQue.Count)
                    {
                        mSendReqQue.Remove(data);
                    }
                }
            }
            else
            {
                // ソケットクローズ、コネクト処理開始
                closeSocket(true, false);
            }

            // Re-armed after every ACTIVE attempt, so ticks keep coming every TimeoutActiveSend ms
            // while the link is up.
            mActiveSendTimer.Change(TimeoutActiveSend, Timeout.Infinite);
            ProcessStatus = ProcessStatusEnum.eNothing;

            return ret;
        }
        #endregion


        #region SendRecReq
        /// <summary>指定受信通知要求送信</summary>
        private bool SendRecReq(ClsTerminalMonitorParameterRecReq data)
        {
            // 送信後の処理をする
            bool ret = true;

            // ﾌﾟﾛｾｽ状態を"応答待ち"にして送信
            ProcessStatus = ProcessStatusEnum.eAckWaiting;
            string cmdstr = null;
            // For example, StnNo 12 with Paging true gives R_REC_REQ StnNo=12 Paging=ON followed
            // by CRLF, and the terminal is expected to answer with R_REC_ACK.
            cmdstr = string.Format("R_REC_REQ StnNo={0} Paging={1}{2}", data.StnNo, data.Paging ? "ON" : "OFF", CMD_CRLF);
            byte[] sendcmd = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(cmdstr);
            writeLogDeviceInterface(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Send Remote Rec Request", sendcmd.Length, sendcmd);
            lock (mLockObj)
            {
                if (null != mSocket)
                {
                    if (!mSocket.send(sendcmd))
                    {
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionError, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":SendData:Send failed Remote Rec Request(" + mSocket.ErrorCode.ToString() + ")");
                        ret = false;
                    }
                }
            }
            // 送信エラー
            if (ret == false)
            {
                // ソケットクローズ、コネクト処理開始
                closeSocket(true, false);
                // On success the status stays at eAckWaiting, and analyzeCommandRecReqResult or
                // receiveTimeout ends the wait.
                ProcessStatus = ProcessStatusEnum.eNothing;
            }

            return ret;
        }
        #endregion


        #region SendRecEnd

        /// <summary>受信モニタ場内要求送信</summary>
        private bool SendRecEnd(ClsTerminalMonitorParameterRecEnd data)
        {
            // 送信後の処理をする
            bool ret = true;

            // ﾌﾟﾛｾｽ状態を"応答待ち"にして送信
            ProcessStatus = ProcessStatusEnum.eAckWaiting;
            string cmdstr = null;
            // For example, StnNo 12 gives R_REC_END StnNo=12 followed by CRLF. It is treated as
            // one-way, and OK is raised as soon as the write succeeds.
            cmdstr = string.Format("R_REC_END StnNo={0}{1}", data.StnNo, CMD_CRLF);
            byte[] sendcmd = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(cmdstr);
            writeLogDeviceInterface(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Send Remote Rec End", sendcmd.Length, sendcmd);
            lock (mLockObj)
            {
                if (null != mSocket)
                {
                    if (!mSocket.send(sendcmd))
                    {
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionError, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":SendData:Send failed Remote Rec End(" + mSocket.ErrorCode.ToString() + ")");
                        ret = false;
                    }
                }
            }
            // 送信ｴﾗｰでなければ完了ﾒｯｾｰｼﾞを発行
            if (ret == true)
            {
                object[] obj = new object[1];
                // A successful write is reported as OK at once, because no reply to this command
                // is parsed.
                obj[0] = new ClsTerminalMonitorParameterRecEndResult(ConnectInfo.EquipmentNo, TerminalMonitorResultEnum.eOK);
                fireEvent((int)EventIdEnum.eReceiveNotify, obj);
                lock (mLockObj)
                {
                    if (null != mSendReqQue && 0 < mSendReqQue.Count)
                    {
                        mSendReqQue.Remove(data);
                    }
                }
            }
            else
            {
                // ソケットクローズ、コネクト処理開始
                closeSocket(true, false);
            }
            ProcessStatus = ProcessStatusEnum.eNothing;

            return ret;
        }
        #endregion


        #region SendRecStartAck
        /// <summary>受信開始通知応答送信</summary>
        private bool SendRecStartAck(ClsTerminalMonitorParameterRecStartAck data)
        {
            // 送信後の処理をする
            bool ret = true;

            // ﾌﾟﾛｾｽ状態を"応答待ち"にして送信
            ProcessStatus = ProcessStatusEnum.eAckWaiting;
            string cmdstr = null;
            // Only an OK status appends the UDP port; any other status sends only the station
            // number and status.
            if ((CMD_R_REC_CL_INFO_STATUS_OK).CompareTo(data.Status) == 0)
            {
                // For example, StnNo 3, Status OK and Port 5000 give R_REC_CL_INFO StnNo=3:OK
                // Port=UDP:5000 followed by CRLF.
                cmdstr = string.Format("R_REC_CL_INFO StnNo={0}:{1} Port=UDP:{2}{3}", data.StnNo, data.Status, data.Port, CMD_CRLF);
            }
            else
            {
                // For example, StnNo 3 and Status NG give R_REC_CL_INFO StnNo=3:NG followed by
                // CRLF.
                cmdstr = string.Format("R_REC_CL_INFO StnNo={0}:{1}{2}", data.StnNo, data.Status, CMD_CRLF);
            }
            byte[] sendcmd = System.Text.Encoding.GetEncoding("Shift_JIS").GetBytes(cmdstr);
            writeLogDeviceInterface(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Send Remote Rec Start Ack", sendcmd.Length, sendcmd);
            lock (mLockObj)
            {
                if (null != mSocket)
                {
                    if (!mSocket.send(sendcmd))
                    {
                        writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionError, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":SendData:Send failed Remote Rec Start Ack(" + mSocket.ErrorCode.ToString() + ")");
                        ret = false;
                    }
                }
            }
            // 送信ｴﾗｰでなければ完了ﾒｯｾｰｼﾞを発行
            if (ret == true)
            {
                object[] obj = new object[1];
                obj[0] = new ClsTerminalMonitorParameterRecStartAckResult(ConnectInfo.EquipmentNo, TerminalMonitorResultEnum.eOK);
                fireEvent((int)EventIdEnum.eReceiveNotify, obj);
                lock (mLockObj)
                {
                    if (null != mSendReqQue && 0 < mSendReqQue.Count)
                    {
                        mSendReqQue.Remove(data);
                    }
                }
            }
            else
            {
                // ソケットクローズ、コネクト処理開始
                closeSocket(true, false);
            }

            ProcessStatus = ProcessStatusEnum.eNothing;

            return ret;
        }
        #endregion


        #region analyzeResponse

        /// <summary>受信ﾃﾞｰﾀを解析</summary>
        private bool analyzeCommand(byte[] data)
        {
            bool opret = true;
            string buffer = "";
            // ﾊﾞｯﾌｧの終端に終端文字が入っていればそこまでの文字列を生成
            if (data != null)
            {
                // The whole line is decoded as Shift_JIS, and any CRLF in the bytes stays in the
                // string, which the parsers use as the last-token end.
                buffer = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(data);
            }
            // data.Length is read even when data is null, so this method expects spooling to
            // return a non-null array whenever it reports a positive count.
            writeLogDeviceInterface(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Data", data.Length, data);

            #region "遠隔管理開始"への返信
            // Dispatch is by prefix at index 0 of the whole line. R_REC_ACK is tested before
            // R_REC_START, R_REC_STOP and R_REC_END, and none of these is a prefix of another, so
            // the order only matters if a new command shares a prefix with an existing one.
            if (buffer.IndexOf(CMD_R_MNG_ACK) == 0)
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Remote Manage Ack");
                opret = analyzeCommandRemoteStartResult(buffer);
            }
            #endregion

            #region 受信モニタへの返信
            else if (buffer.IndexOf(CMD_R_REC_ACK) == 0)
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Remote Rec Ack");
                opret = analyzeCommandRecReqResult(buffer);
            }
            #endregion

            #region 受信モニタからの指令
            else if (buffer.IndexOf(CMD_R_REC_START) == 0)
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Remote Rec Start");
                opret = analyzeCommandRecStartReq(buffer);
            }
            else if (buffer.IndexOf(CMD_R_REC_STOP) == 0)
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Remote Rec Stop");
                opret = analyzeCommandRecStopReq(buffer);
            }
            else if (buffer.IndexOf(CMD_ACTIVE) == 0)
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Active");
                // An incoming ACTIVE needs no answer and does not touch the request in flight.
                opret = true;
            }
            else if (buffer.IndexOf(CMD_R_REC_END) == 0)
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Remote Rec End");
                opret = analyzeCommandRecEndReq(buffer);
            }
            #endregion

            else
            {
                writeLogProcess(System.Reflection.MethodBase.GetCurrentMethod().Name, (int)ClsLogThread.LogLevelEnum.Warning, ClsLogThread.LogDivisionEnum.eDivisionInfomation, ConnectInfo.IPAddress.ToString() + ":" + ConnectInfo.PortNo.ToString() + ":Receive Unknown");
                // An unrecognised line is logged and ignored without closing the link.
                opret = true;
            }
            // 問題があればｿｹｯﾄをｸﾛｰｽﾞしてﾘｺﾈｸﾄ
            if (!opret)
            {
                // A reply that fails to parse closes the link with ackng true, so the status
                // becomes eDisconnectAckTimeout and no connect-change event is raised, but the
                // reconnect timer is still armed unless EndFlag is set.
                closeSocket(true, true);
            }

            // The result is informational for processReceive, which only checks the spooling
            // count; a parse failure has already been handled by the closeSocket call above.
            return opret;
        }

        #region analyzeCommandRemoteStartResult
        /// <summary>遠隔管理開始の結果応答の解析</summary>
        private bool analyzeCommandRemoteStartResult(string data)
        {
            // For example, R_MNG_ACK OK followed by CRLF finds the space at 9, so head becomes 10;
            // with no later space, tail is the CR at 12, giving the token OK.
            int head = 0;

            // "R_MNG_ACK " を探す
            head = data.IndexOf(CMD_R_MNG_ACK);
            if (-1 >= head)
            {
                ProcessStatus = ProcessStatusEnum.eNothing;
                return false;
            }

            // ｽﾍﾟｰｽを探す
            head = data.IndexOf(CMD_SEPARATE, head);
            if (-1 >= head)
            {
                ProcessStatus = ProcessStatusEnum.eNothing;
                return false;
            }
            // 次へ
            head++;
            // ｽﾍﾟｰｽを探す
            int tail = data.IndexOf(CMD_SEPARATE, head);
            if (-1 >= tail)
            {
                // If the token is the last one, it ends at CRLF.
                tail = data.IndexOf(CMD_CRLF, head);
                if (-1 >= tail)
                {
                    // If there is no CRLF either, the token runs to the end of the string instead
                    // of failing, unlike the key=value parsers below.
                    tail = data.Length;
                }
            }
            // OK か NG か
            string okng = data.Substring(head, tail - head);
            // The token counts as OK whenever it contains the substring OK anywhere. Both NG and
            // any other unknown value fail and force a reconnect.
            if (okng.IndexOf(CMD_R_MNG_ACK_OK) == -1)
            {
                // NG
                if (okng.IndexOf(CMD_R_MNG_ACK_NG) != -1)
                {
                    // NG and an unknown token take the same path: analyzeCommand then closes the
                    // socket with ackng true and arms a reconnect.
                    ProcessStatus = ProcessStatusEnum.eNothing;
                    return false;
                }
                else// どちらでもない不正なレスポンス
                {
                    // コネクトからやり直す
                    ProcessStatus = ProcessStatusEnum.eNothing;
                    return false;
                }
            }
            // ここまで来たら OK 応答
            mAckRecvTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // 結果通知ｲﾍﾞﾝﾄの発行
            object[] obj = new object[1];
            // The OK result for the start request is raised before the status change to
            // eConnecting, so listeners see the result first.
            obj[0] = new ClsTerminalMonitorParameterRemoteStartResult(ConnectInfo.EquipmentNo, TerminalMonitorResultEnum.eOK);
            fireEvent((int)EventIdEnum.eReceiveNotify, obj);

            // 接続状態通知
            UpdateConnectStatus(ClsDefine.ConnectStatusEnum.eConnecting);

            // The head is removed only after both events are raised, so listeners that queue
            // during those events add behind it.
            lock (mLockObj)
            {
                if (null != mSendReqQue && 0 < mSendReqQue.Count)
                {
                    // This assumes the queue head is the request being answered, which holds
                    // because only one request is in flight at a time.
                    mSendReqQue.Remove(mSendReqQue[0]);
                }
            }

            // Clearing the wait before posting the mail lets the next Send(false) go out instead
            // of returning early.
            ProcessStatus = ProcessStatusEnum.eNothing;
            // This posted mail is what sends requests that were queued in eConnectWait while the
            // start request was awaiting its reply.
            sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eSendRequest, null));

            return true;
        }
        #endregion


        #region analyzeCommandRecReqResult

        /// <summary>指定受信通知の結果応答の解析</summary>
        private bool analyzeCommandRecReqResult(string data)
        {
            string tmp;
            string stnno = String.Empty;
            int head = 0;
            int tail = 0;
            int pos = 0;
            int status = 0;

            // "R_REC_ACK " を探す
            head = data.IndexOf(CMD_R_REC_ACK);
            // The prefix has already been matched by analyzeCommand, so this check fails only when
            // the line does not contain R_REC_ACK at all.
            if (-1 >= head)
            {
                ProcessStatus = ProcessStatusEnum.eNothing;
                return false;
            }

            // ｽﾍﾟｰｽを探す
            head = data.IndexOf(CMD_SEPARATE, head);
            if (-1 >= head)
            {
                ProcessStatus = ProcessStatusEnum.eNothing;
                return false;
            }
            // 次へ
            head++;
            // For example, R_REC_ACK StnNo=5 Status=1 followed by CRLF starts pos at 10. StnNo=
            // gives 5 and tail 17, then pos 18 matches Status=, and the value 1 ends at the CR at
            // 26, which ends the loop.
            pos = head;

            // 引数ブロック（Ｓｔｒ）
            bool loop = true;
            while (loop)
            {
                // A key matches only when IndexOf finds it exactly at pos, meaning at the start of
                // the current token; a key found further along the line does not count.
                if (pos == data.IndexOf(CMD_R_REC_ACK_STN_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_ACK_STN_NO.Length;

                    // A value ends at the next space; when no space follows, it ends at CRLF and
                    // this is the last token. If neither is found the line is rejected, so a final
                    // token without CRLF fails.
                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            ProcessStatus = ProcessStatusEnum.eNothing;
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    // An empty value, as in StnNo= followed by a space, gives an empty station
                    // number and is not rejected.
                    stnno = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_ACK_STATUS, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_ACK_STATUS.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            ProcessStatus = ProcessStatusEnum.eNothing;
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    tmp = data.Substring(pos, tail - pos);
                    // A missing Status token leaves status at 0, while a present but non-numeric
                    // value rejects the line.
                    if(!int.TryParse(tmp, out status))
                    {
                        // Unlike the other failure paths, this one leaves ProcessStatus unchanged,
                        // and the caller's closeSocket resets it.
                        return false;
                    }
                }
                else
                {
                    // An unknown token is skipped up to the next space. Two spaces in a row give
                    // an empty token that is skipped the same way.
                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            ProcessStatus = ProcessStatusEnum.eNothing;
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                }

                // 次のトークンへ
                pos = tail + 1;
            }
            // ここまで来たら OK または NG応答
            mAckRecvTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // 結果通知ｲﾍﾞﾝﾄの発行
            object[] obj = new object[1];
            // Whatever the Status value, the result is reported as eOK; the terminal's own status
            // code travels separately in the status field.
            obj[0] = new ClsTerminalMonitorParameterRecReqResult(ConnectInfo.EquipmentNo, TerminalMonitorResultEnum.eOK, stnno, status);
            // Raised only after the whole line has been read, so a line that fails part way raises
            // no result here, and the NG arrives from closeSocket.
            fireEvent((int)EventIdEnum.eReceiveNotify, obj);

            lock (mLockObj)
            {
                if (null != mSendReqQue && 0 < mSendReqQue.Count)
                {
                    // The head is the R_REC_REQ that was awaiting this reply, as only one request
                    // is in flight at a time.
                    mSendReqQue.Remove(mSendReqQue[0]);
                }
            }

            ProcessStatus = ProcessStatusEnum.eNothing;
            // Clearing the wait and posting a mail lets any request queued during the wait go out
            // next.
            sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eSendRequest, null));

            return true;
        }
        #endregion


        #region analyzeCommandRecStartReq
        /// <summary>受信開始指示の解析</summary>
        private bool analyzeCommandRecStartReq(string data)
        {
            string tmp;
            int head = 0;
            int tail = 0;
            int pos = 0;
            int fs = 0;
            int port = 0;
            int pktsize = 0;
            ClsDefine.ModeKindEnum mode = ClsDefine.ModeKindEnum.eNone;
            string stnno = string.Empty;
            string txno = string.Empty;
            string rxno = string.Empty;
            string rx2no = string.Empty;
            string txinfo = string.Empty;
            string rxinfo = string.Empty;
            string rx2info = string.Empty;
            string pagno = string.Empty;

            // "R_REC_START " を探す
            head = data.IndexOf(CMD_R_REC_START);
            // This handles an instruction, not a reply, so no path here changes ProcessStatus, the
            // queue or the answer timer.
            if (-1 >= head)
            {
                return false;
            }

            // ｽﾍﾟｰｽを探す
            head = data.IndexOf(CMD_SEPARATE, head);
            if (-1 >= head)
            {
                return false;
            }
            // 次へ
            head++;
            // For example, R_REC_START Fs=8000 Port=5000 followed by CRLF gives fs 8000 and port
            // 5000, and every other field keeps its default, including mode eNone, because Mode=
            // is absent.
            pos = head;

            // ｽﾍﾟｰｽ区切りの引数が入っている。ｷｰとﾊﾟﾗﾒｰﾀ配列の順序は任意なので、
            // ｷｰすべてに比較してﾄｰｸﾝをﾊﾟｰｽ（解析）する
            bool loop = true;
            while (loop)
            {
                // Keys may appear in any order. A key given twice keeps its last value, and a key
                // that is missing keeps its default of 0, empty, or eNone.
                if (pos == data.IndexOf(CMD_R_REC_START_FS, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_FS.Length;

                    // Every key branch finds the end of its value the same way: the next space,
                    // otherwise CRLF, which also ends the loop.
                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    tmp = data.Substring(pos, tail - pos);
                    // A non-numeric or empty Fs value rejects the line. analyzeCommand then closes
                    // the link with ackng true, so the status becomes eDisconnectAckTimeout.
                    if (!int.TryParse(tmp, out fs))
                    {
                        return false;
                    }
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_PORT, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_PORT.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;

                        }
                    }
                    tmp = data.Substring(pos, tail - pos);
                    // Port is parsed as a plain int, and its range is not checked here.
                    if (!int.TryParse(tmp, out port))
                    {
                        return false;
                    }
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_PKTSIZE, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_PKTSIZE.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    tmp = data.Substring(pos, tail - pos);
                    if (!int.TryParse(tmp, out pktsize))
                    {
                        return false;
                    }
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_MODE, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_MODE.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    tmp = data.Substring(pos, tail - pos);
                    // Any Mode value that GetModeKindEnum maps to eNone rejects the whole line and
                    // forces a reconnect.
                    mode = ClsDefine.GetModeKindEnum(tmp); if (ClsDefine.ModeKindEnum.eNone == mode)
                    {
                        return false;
                    }
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_STN_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_STN_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    // The string keys accept any text up to the next space, including an empty
                    // value.
                    stnno = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_TX_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_TX_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    txno = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_RX_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_RX_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    rxno = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_RX2_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_RX2_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    rx2no = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_TX_INFO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_TX_INFO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    txinfo = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_RX_INFO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_RX_INFO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    rxinfo = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_RX2_INFO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_RX2_INFO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    rx2info = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_START_PAG_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_START_PAG_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    // PagNo= is the last key checked. A token that matches none of the keys falls
                    // to the skip branch below.
                    pagno = data.Substring(pos, tail - pos);
                }
                else
                {
                    // An unknown key is skipped rather than rejected, so the terminal can add
                    // fields without breaking this parser.
                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                }

                // 次のトークンへ
                pos = tail + 1;
            }
            // The event carries every parsed field. Answering the terminal with R_REC_CL_INFO
            // needs a separate eRecStartAck request through sendRequest.
            object[] obj = new object[1];
            obj[0] = new ClsTerminalMonitorParameterRecStartReq(ConnectInfo.EquipmentNo, fs, port, pktsize, mode, stnno, txno, rxno,
                rx2no, txinfo, rxinfo, rx2info, pagno);
            // Nothing is removed from the queue here, so an instruction arriving while a request
            // awaits its reply leaves that request in flight.
            fireEvent((int)EventIdEnum.eReceiveNotify, obj);

            return true;
        }
        #endregion


        #region analyzeCommandRecStopReq

        /// <summary>受信停止指示の解析</summary>
        private bool analyzeCommandRecStopReq(string data)
        {
            string tmp;
            int head = 0;
            int tail = 0;
            int pos = 0;
            ClsDefine.ModeKindEnum mode = ClsDefine.ModeKindEnum.eNone;
            string stnno = string.Empty;
            string txno = string.Empty;
            string rxno = string.Empty;
            string rx2no = string.Empty;

            // "R_REC_STOP " を探す
            head = data.IndexOf(CMD_R_REC_STOP);
            // Same token rules as R_REC_START: keys in any order, the last value of a repeated key
            // kept, and unknown keys skipped.
            if (-1 >= head)
            {
                return false;
            }

            // ｽﾍﾟｰｽを探す
            head = data.IndexOf(CMD_SEPARATE, head);
            if (-1 >= head)
            {
                return false;
            }
            // 次へ
            head++;
            pos = head;

            // ｽﾍﾟｰｽ区切りの引数が入っている。ｷｰとﾊﾟﾗﾒｰﾀ配列の順序は任意なので、
            // ｷｰすべてに比較してﾄｰｸﾝをﾊﾟｰｽ（解析）する
            bool loop = true;
            while (loop)
            {
                // Mode= is the first key tested. If it is absent, mode stays eNone and the event
                // is still raised.
                if (pos == data.IndexOf(CMD_R_REC_STOP_MODE, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_STOP_MODE.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    tmp = data.Substring(pos, tail - pos);
                    // A present Mode value that maps to eNone rejects the line, which leads to a
                    // close and reconnect.
                    mode = ClsDefine.GetModeKindEnum(tmp);
                    if (ClsDefine.ModeKindEnum.eNone == mode)
                    {
                        return false;
                    }
                }
                else if (pos == data.IndexOf(CMD_R_REC_STOP_STN_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_STOP_STN_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    stnno = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_STOP_TX_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_STOP_TX_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    txno = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_STOP_RX_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_STOP_RX_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    rxno = data.Substring(pos, tail - pos);
                }
                else if (pos == data.IndexOf(CMD_R_REC_STOP_RX2_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_STOP_RX2_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;

                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    rx2no = data.Substring(pos, tail - pos);
                }
                else
                {
                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                }

                // 次のトークンへ
                pos = tail + 1;
            }
            object[] obj = new object[1];
            // Raised as an instruction, without touching the request queue or ProcessStatus.
            obj[0] = new ClsTerminalMonitorParameterRecStopReq(ConnectInfo.EquipmentNo, mode, stnno, txno, rxno, rx2no);
            fireEvent((int)EventIdEnum.eReceiveNotify, obj);

            return true;
        }
        #endregion


        #region analyzeCommandRecEndReq
        /// <summary>受信終了指示の解析</summary>
        private bool analyzeCommandRecEndReq(string data)
        {
            int head = 0;
            int tail = 0;
            int pos = 0;
            string stnno = string.Empty;

            // "R_REC_END " を探す
            head = data.IndexOf(CMD_R_REC_END);
            // Only StnNo= is read; any other token is skipped.
            if (-1 >= head)
            {
                return false;
            }

            // ｽﾍﾟｰｽを探す
            head = data.IndexOf(CMD_SEPARATE, head);
            if (-1 >= head)
            {
                return false;
            }
            // 次へ
            head++;
            pos = head;

            // ｽﾍﾟｰｽ区切りの引数が入っている。ｷｰとﾊﾟﾗﾒｰﾀ配列の順序は任意なので、
            // ｷｰすべてに比較してﾄｰｸﾝをﾊﾟｰｽ（解析）する
            bool loop = true;
            while (loop)
            {
                // If StnNo= is absent, stnno stays empty and the event is still raised.
                if (pos == data.IndexOf(CMD_R_REC_END_STN_NO, pos))
                {
                    // チェック文字列の分だけ位置を進める
                    pos += CMD_R_REC_END_STN_NO.Length;

                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                    stnno = data.Substring(pos, tail - pos);
                }
                else
                {
                    tail = data.IndexOf(CMD_SEPARATE, pos);
                    if (-1 >= tail)
                    {
                        tail = data.IndexOf(CMD_CRLF, pos);
                        if (-1 >= tail)
                        {
                            return false;
                        }
                        else
                        {
                            loop = false;
                        }
                    }
                }

                // 次のトークンへ
                pos = tail + 1;
            }
            // ﾊﾟﾗﾒｰﾀ変換
            object[] obj = new object[1];
            // The incoming R_REC_END is reported as a ClsTerminalMonitorParameterRecEndReq, while
            // the outgoing R_REC_END produces a ClsTerminalMonitorParameterRecEndResult.
            obj[0] = new ClsTerminalMonitorParameterRecEndReq(ConnectInfo.EquipmentNo, stnno);
            // ｲﾍﾞﾝﾄ発行
            fireEvent((int)EventIdEnum.eReceiveNotify, obj);

            return true;
        }
        #endregion
        #endregion
        #endregion


        #region writeLog
        /// <summary>プロセスログ作成</summary>
        private bool writeLogProcess(string name, int level, ClsLogThread.LogDivisionEnum division, string message)
        {
            // The log source is the runtime type name plus the method name, so a derived class
            // logs under its own type name.
            return ClsLogThread.GetInstance().WriteLogProcess(level, GetType().Name + "." + name, division, message);
        }

        /// <summary>Deviceインタフェースログ作成</summary>
        private bool writeLogDeviceInterface(string name, int level, ClsLogThread.LogDivisionEnum division, string message, int size, byte[] data)
        {
            // Builds the message followed by a colon and the printable bytes of the data.
            string senddata = "";
            senddata = senddata + message + ":";
            // size must not exceed data.Length. Every caller here passes the array's own length.
            for (int i = 0; i < size; i++)
            {
                // Only printable ASCII bytes (0x20 to 0x7E) are logged, so CR, LF and Shift_JIS
                // multibyte characters are left out of the log text.
                char tmp = (char)data[i];
                if (0x20 <= tmp && tmp <= 0x7E)
                {
                    senddata = senddata + tmp;
                }
            }

            // The device log goes through WriteLogProcess, the same sink as the process log.
            return ClsLogThread.GetInstance().WriteLogProcess(level, GetType().Name + "." + name, division, senddata);
        }
        #endregion


        #region start
        /// <summary>監視開始要求</summary>
        public bool start()
        {
            // The mail is posted only while the worker thread is running, so the thread has to be
            // started before start is called. true is returned even when the mail is dropped.
            sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eStart, null));
            return true;
        }
        #endregion


        #region stop

        /// <summary>監視停止要求</summary>
        public bool stop()
        {
            // The flag is set before the stop mail is sent, so any close that happens meanwhile
            // does not arm a reconnect.
            EndFlag = true;
            // Results for requests still queued arrive as NG events while eStop is handled. A mail
            // dropped because the thread is no longer running is still reported as true.
            sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eStop, null));
            return true;
        }
        #endregion


        #region sendRequest
        /// <summary>送信要求通知</summary>
        public bool sendRequest(ClsTerminalMonitorParameter parameter)
        {
            // The caller's parameter is copied before queueing, so later changes by the caller do
            // not affect the queued request.
            sendMail(new ClsTerminalMonitorThreadMail(ClsTerminalMonitorThreadMail.MailIDEnum.eSendRequest, ClsTerminalMonitorParameter.Copy(parameter)));
            // The outcome arrives later as a ReceiveNotifyHandler event, not through this return
            // value, which is always true.
            return true;
        }
        #endregion
    }

}
