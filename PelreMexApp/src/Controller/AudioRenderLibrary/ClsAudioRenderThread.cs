/*
 * Receives RTP packets carrying G.722 audio on a UDP port, decodes each one to 16-bit PCM and
 * hands the samples, the RTP header fields and the elapsed recording seconds to subscribers
 * through events. start binds the socket on the caller's thread, stores the property, resets the
 * decoder and posts an eStart mail. From then on, all work happens when run takes a mail from mMbx
 * and analyzeMail dispatches it. A one-shot timer posts an eTimeout mail every 20 ms; each one
 * drains the socket, checks for silence or a socket failure, and re-arms the timer. stop posts
 * eStop, which disposes the timer, closes the socket and ends the thread.
 */
using System;
using System.Net;
using System.Reflection;
using System.Threading;

using PelreMex.App.Controller.ThreadLibrary;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Controller.LogLibrary;
using PelreMex.App.Controller.SocketLibrary;

namespace PelreMex.App.Controller.AudioRenderLibrary
{
    /// <summary>
    /// RTP(G.722)音声受信スレッド
    /// </summary>
    internal class ClsAudioRenderThread : ClsThread
    {
        /// <summary>
        /// Milliseconds between two reads of the socket (one-shot timer, re-armed after each read).
        /// </summary>
        public const int TIMEOUT_INTERVAL_VALUE = 20;

        /// <summary>
        /// Milliseconds without a valid RTP packet after which a receive error is reported.
        /// </summary>
        public const int RECV_TIMEOUT_VALUE = 3000;

        /// <summary>
        /// 音声受信スレッドハンドラ
        /// </summary>
        public delegate void AudioRenderThreadHandlerDelegate(object sender, ClsAudioRenderParameter e);

        /// <summary>
        /// 接続状態通知・受信データ通知・受信エラー通知
        /// </summary>
        public event AudioRenderThreadHandlerDelegate ConnectNotifyHandler;
        /// <summary>
        /// Raised once for every datagram accepted as RTP, after it has been decoded.
        /// </summary>
        public event AudioRenderThreadHandlerDelegate ReceiveNotifyHandler;
        /// <summary>
        /// Raised at most once between two accepted RTP packets, because reportRecvError latches
        /// mErrorReported.
        /// </summary>
        public event AudioRenderThreadHandlerDelegate ReceiveErrorNotifyHandler;

        /// <summary>
        /// イベントID
        /// </summary>
        protected enum EventIdEnum
        {
            /// <summary>
            /// These values are the ids passed to fireEvent, and postEvent casts them back, so each
            /// name must stay paired with its handler in the switch there.
            /// </summary>
            eConnectNotify = 0,                     // 接続状態通知
            eReceiveNotify,                         // 受信データ通知
            eReceiveErrorNotify,                    // 受信エラー通知
        }

        /// <summary>
        /// オーディオレンダープロパティ。RecvPort is the port bound by start (0 when binding
        /// failed); StartDate is renewed whenever a new file is begun.
        /// </summary>
        public ClsAudioRenderProperty AudioRenderProperty { get; private set; }

        /// <summary>
        /// The only route from other threads (start, stop and the timer callback) into the run
        /// loop.
        /// </summary>
        private ClsMailBox mMbx;                                        // メールボックス
        /// <summary>
        /// One-shot timer: it fires once per Change and is re-armed by receiveStart and
        /// receiveTimeout, so two ticks never overlap.
        /// </summary>
        private System.Threading.Timer mTimer;                          // 受信タイマー
        /// <summary>
        /// Null before start, when binding failed and after stop; receiveStart arms the timer only
        /// when it is set, and receiveTimeout is reached only through that timer.
        /// </summary>
        private ClsAsyncUdpSocket mSocket;                              // 受信ソケット(bind失敗時null)
        private ClsCodecs mCodecs;                                      // G.722デコーダ
        /// <summary>
        /// Carries the ADPCM predictor across packets, so packets must be decoded in arrival order;
        /// start resets it.
        /// </summary>
        private ClsG722.main_unit mG722;                                // G.722デコーダ状態
        /// <summary>
        /// False until the first accepted packet, so that packet always reports the start of a
        /// file.
        /// </summary>
        private bool mFileCreated;                                      // 録音ファイル作成済み
        /// <summary>
        /// Counts PCM samples, two per payload byte; it is divided by SamplingRate to give seconds.
        /// </summary>
        private long mSampleCount;                                      // 現ファイルのサンプル数
        /// <summary>
        /// Stamped from Environment.TickCount; the subtraction in receiveTimeout still gives the
        /// elapsed time when TickCount wraps, as long as arithmetic is unchecked.
        /// </summary>
        private int mLastRecvTick;                                      // 最終受信時刻(TickCount)
        /// <summary>
        /// Set by reportRecvError and cleared by every accepted packet.
        /// </summary>
        private bool mErrorReported;                                    // 受信エラー通知済み

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsAudioRenderThread()
            : base()
        {
            mMbx = new ClsMailBox();
            // Created without a due time; receiveStart arms it.
            mTimer = new System.Threading.Timer(new TimerCallback(callbackTimeout));
            mSocket = null;
            mCodecs = new ClsCodecs();
            mG722 = new ClsG722.main_unit();
            // Stays null until start runs; receiveStart dereferences it, so eStart must always
            // follow start.
            AudioRenderProperty = null;
        }

        /// <summary>
        /// イベント通知（受け取り側にはコピーを渡す）
        /// </summary>
        protected override void postEvent(int id, object[] objarray)
        {
            // An id outside the enum leaves handler null, so nothing is raised.
            AudioRenderThreadHandlerDelegate handler = null;

            switch ((EventIdEnum)id)
            {
                case EventIdEnum.eConnectNotify: handler = ConnectNotifyHandler; break;
                case EventIdEnum.eReceiveNotify: handler = ReceiveNotifyHandler; break;
                case EventIdEnum.eReceiveErrorNotify: handler = ReceiveErrorNotifyHandler; break;
            }
            if (handler != null)
            {
                // Copy runs once per call, so every subscriber to a multicast handler gets the
                // same copied object. Only objarray[0] is read.
                handler(this, ClsAudioRenderParameter.Copy((ClsAudioRenderParameter)objarray[0]));
            }
        }

        /// <summary>
        /// スレッドメイン処理
        /// </summary>
        protected override bool run()
        {
            bool rc = true;

            // Waits for a mail with the 50 passed to receive; when none arrives, mail is null and
            // rc stays true.
            ClsAudioRenderThreadMail mail = (ClsAudioRenderThreadMail)mMbx.receive(50);
            if (mail != null)
            {
                rc = analyzeMail(mail);
                // The mail is disposed whatever analyzeMail returned.
                mail.Dispose();
            }
            return (rc);
        }

        /// <summary>
        /// sendMail drops the mail when the thread is no longer running, so a tick that fires after
        /// stop is lost, not queued.
        /// </summary>
        private void callbackTimeout(object sender)
        {
            // Thread-pool thread: only posts a mail, the socket is read on this thread.
            sendMail(new ClsAudioRenderThreadMail(ClsAudioRenderThreadMail.MailIDEnum.eTimeout, null));
        }

        /// <summary>
        /// メール解析
        /// </summary>
        private bool analyzeMail(ClsAudioRenderThreadMail mail)
        {
            bool rc = true;

            // eTimeout is not logged; at one tick every 20 ms it would add fifty log entries a
            // second.
            switch (mail.Id)
            {
                case ClsAudioRenderThreadMail.MailIDEnum.eStart:
                    writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2,
                        ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Mail receive(" + mail.Id + ")");
                    rc = receiveStart();
                    break;
                case ClsAudioRenderThreadMail.MailIDEnum.eStop:
                    writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2,
                        ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Mail receive(" + mail.Id + ")");
                    rc = receiveStop();
                    break;
                case ClsAudioRenderThreadMail.MailIDEnum.eTimeout:
                    rc = receiveTimeout();
                    break;
            }
            return (rc);
        }

        /// <summary>
        /// 開始：接続状態を一度だけ通知し、受信タイマーを起動する
        /// </summary>
        private bool receiveStart()
        {
            // Reports eConnecting when start bound the socket and eDisconnect otherwise, together
            // with the port actually bound (0 after a failed bind).
            ClsAudioRenderParameterConnectStatus report = new ClsAudioRenderParameterConnectStatus(
                AudioRenderProperty.StnNo,
                (mSocket != null) ? ClsDefine.ConnectStatusEnum.eConnecting : ClsDefine.ConnectStatusEnum.eDisconnect,
                AudioRenderProperty.RecvPort);
            fireEvent((int)EventIdEnum.eConnectNotify, new object[] { report });

            if (mSocket != null)
            {
                // Restarts the silence window here, so the 3000 ms limit counts from the start of
                // reception and not from construction.
                mLastRecvTick = Environment.TickCount;
                // Due in 20 ms with an infinite period: a single tick, re-armed at the end of
                // receiveTimeout.
                mTimer.Change(TIMEOUT_INTERVAL_VALUE, Timeout.Infinite);
            }
            return true;
        }

        /// <summary>
        /// 停止：タイマーとソケットを閉じてスレッドを終了する
        /// </summary>
        private bool receiveStop()
        {
            // The timer goes first so that no new tick is scheduled while the socket is being
            // closed.
            mTimer.Dispose();
            if (mSocket != null)
            {
                mSocket.close();
                mSocket = null;
            }
            stopThread(0);
            return true;
        }

        /// <summary>
        /// タイマー：届いているパケットを全て処理し、受信途絶・ソケット異常を監視する
        /// </summary>
        private bool receiveTimeout()
        {
            byte[] data;
            // receive fills in the sender's address, but the value is not read afterwards.
            EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
            int len;

            // A positive length means one datagram was read. The loop runs until receive returns 0
            // or a negative value, so one tick can process every packet that queued up since the
            // last one.
            while ((len = mSocket.receive(out data, ref remoteEP)) > 0)
            {
                receivePacket(data);
            }

            // A negative length is reported with the socket's ErrorCode. Zero means nothing is
            // pending, and the silence check runs instead. For example, if the last packet arrived
            // at tick 10000, then at tick 13000 the difference of 3000 meets RECV_TIMEOUT_VALUE
            // and error 0 is reported.
            if (len < 0)
            {
                reportRecvError(mSocket.ErrorCode);
            }
            else if (Environment.TickCount - mLastRecvTick >= RECV_TIMEOUT_VALUE)
            {
                reportRecvError(0);
            }

            // Re-armed after errors too, so reception resumes without intervention once packets
            // return.
            mTimer.Change(TIMEOUT_INTERVAL_VALUE, Timeout.Infinite);
            return true;
        }

        /// <summary>
        /// RTPパケット1個をデコードして通知する（RTP以外は無視）
        /// </summary>
        private void receivePacket(byte[] data)
        {
            // Drops datagrams shorter than the RTP header, and those whose top two bits of byte 0
            // differ from RTP_VERSION. A dropped datagram refreshes neither mLastRecvTick nor the
            // error latch, so it counts as silence.
            if ((data.Length < ClsNetPAdefine.RTP_HEAD_LENGTH) || ((data[0] & 0xC0) != ClsNetPAdefine.RTP_VERSION))
            {
                return;
            }
            mLastRecvTick = Environment.TickCount;
            // Clearing the latch here lets the next gap or socket failure be reported again.
            mErrorReported = false;

            // G.722: each payload byte decodes to two 16-bit samples (4 bytes of PCM).
            int payloadlen = data.Length - ClsNetPAdefine.RTP_HEAD_LENGTH;
            byte[] payload = new byte[payloadlen];
            byte[] pcm = new byte[payloadlen * 4];
            Buffer.BlockCopy(data, ClsNetPAdefine.RTP_HEAD_LENGTH, payload, 0, payloadlen);
            // When payloadlen is odd, the decoder leaves pcm untouched (see
            // OddLengthPayloadIsLeftUndecoded), so subscribers receive a buffer of zeros.
            mCodecs.G722DecodeToBuffEx(ref payload, payloadlen, ref pcm, payloadlen, ref mG722);

            // The first packet opens a file; once a file holds RECORDING_MAX_SECOND, the next
            // packet opens another one, named after a fresh StartDate.
            int samplingrate = Math.Max(1, AudioRenderProperty.SamplingRate);
            // Elapsed seconds are whole seconds, so a new file begins with the first packet after
            // the count reaches RECORDING_MAX_SECOND. For example, at 16000 Hz a file rolls over
            // once mSampleCount reaches 16000 times that limit.
            bool filecreate = !mFileCreated || (mSampleCount / samplingrate >= ClsDefine.RECORDING_MAX_SECOND);
            if (filecreate)
            {
                if (mFileCreated)
                {
                    // A new property object replaces the current one instead of StartDate being
                    // changed in place, so a holder of the earlier AudioRenderProperty keeps the
                    // old StartDate.
                    ClsAudioRenderProperty property = new ClsAudioRenderProperty(AudioRenderProperty);
                    property.StartDate = DateTime.Now;
                    AudioRenderProperty = property;
                }
                mFileCreated = true;
                mSampleCount = 0;
            }
            // Added after the reset, so the first packet of a new file counts its own samples. For
            // example, a 160-byte payload adds 320 samples, which is 20 ms at 16000 Hz.
            mSampleCount += payloadlen * 2;

            // From the RTP header: byte 1 with the marker bit masked off gives the payload type,
            // bytes 2–3 give the big-endian sequence number, and bytes 4–7 give the big-endian
            // timestamp. The seconds value is truncated (48000 samples at 16000 Hz gives 3), and
            // filecreate tells the receiver that this packet opens a file.
            ClsAudioRenderParameterAudioRenderStreamReport report = new ClsAudioRenderParameterAudioRenderStreamReport(
                AudioRenderProperty.StnNo,
                (byte)(data[1] & 0x7F),
                (ushort)((data[2] << 8) | data[3]),
                ((ulong)data[4] << 24) | ((ulong)data[5] << 16) | ((ulong)data[6] << 8) | data[7],
                pcm,
                (int)(mSampleCount / samplingrate),
                filecreate);
            fireEvent((int)EventIdEnum.eReceiveNotify, new object[] { report });
        }

        /// <summary>
        /// 受信エラー通知（次の正常パケットまで1回だけ）
        /// </summary>
        private void reportRecvError(int errorcode)
        {
            // Only the first failure after an accepted packet is logged and raised; later ones are
            // ignored until receivePacket clears the flag.
            if (!mErrorReported)
            {
                mErrorReported = true;
                writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Warning,
                    ClsLogThread.LogDivisionEnum.eDivisionError, "Receive error(" + errorcode + ")");
                ClsAudioRenderParameterAudioRenderRecvErrorReport report =
                    new ClsAudioRenderParameterAudioRenderRecvErrorReport(AudioRenderProperty.StnNo, errorcode);
                fireEvent((int)EventIdEnum.eReceiveErrorNotify, new object[] { report });
            }
        }

        /// <summary>
        /// 自スレッドにメール送信
        /// </summary>
        private bool sendMail(ClsAudioRenderThreadMail mail)
        {
            bool rc = false;

            // When the thread is not running, the mail is dropped and false is returned. start and
            // stop ignore this result.
            if (isRunning())
            {
                rc = mMbx.send(mail);
            }
            return (rc);
        }

        /// <summary>
        /// 処理履歴書き込み
        /// </summary>
        private bool writeLogProcess(string name, ClsLogThread.LogLevelEnum level, ClsLogThread.LogDivisionEnum division, string message)
        {
            // Uses the runtime type name, so a subclass's log entries carry the subclass name.
            return (ClsLogThread.GetInstance().WriteLogProcess((int)level, String.Format("{0}.{1}", this.GetType().Name, name), division, message));
        }

        /// <summary>
        /// 開始：受信ポートをbindし（0ならシステムが選ぶ）、AudioRenderPropertyに記録してから
        /// スレッドに開始を依頼する
        /// </summary>
        /// <param name="property">オーディオレンダープロパティ</param>
        /// <returns>true:bind成功</returns>
        public bool start(ClsAudioRenderProperty property)
        {
            // Only the new object is written to; the caller's property is never changed here.
            ClsAudioRenderProperty copy = new ClsAudioRenderProperty(property);
            // Passed by ref to connect, which writes back the port it bound.
            int port = copy.RecvPort;

            mSocket = new ClsAsyncUdpSocket();
            // Raises the buffer so a whole RTP packet (header plus PacketSize payload) fits. Max
            // keeps it from dropping below its current value.
            mSocket.MaxDataSize = Math.Max(mSocket.MaxDataSize, ClsNetPAdefine.RTP_HEAD_LENGTH + copy.PacketSize);
            if (!mSocket.connect(ref port, null))
            {
                writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Warning,
                    ClsLogThread.LogDivisionEnum.eDivisionError, "Bind error(" + mSocket.ErrorCode + ")");
                // After a failed bind, the thread is still told to start, so receiveStart can
                // report eDisconnect with port 0.
                mSocket = null;
                port = 0;
            }
            copy.RecvPort = port;
            AudioRenderProperty = copy;
            // Reset before eStart is posted, so a restart never decodes with the predictor state
            // left from an earlier stream.
            mCodecs.G722Reset(ref mG722);

            sendMail(new ClsAudioRenderThreadMail(ClsAudioRenderThreadMail.MailIDEnum.eStart, null));
            // The result reports only the bind; the eStart mail may still be dropped if the thread
            // is not running.
            return (mSocket != null);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public bool stop()
        {
            // Asynchronous: it returns true at once, even when the mail was dropped because the
            // thread was not running.
            sendMail(new ClsAudioRenderThreadMail(ClsAudioRenderThreadMail.MailIDEnum.eStop, null));
            return true;
        }
    }
}
