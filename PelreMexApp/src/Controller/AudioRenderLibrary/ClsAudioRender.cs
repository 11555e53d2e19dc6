/*
 * Sets up and tears down two worker threads, one that receives an RTP audio stream and one that
 * records it to files. start creates the receive thread and attaches three private handlers to it,
 * then creates and starts the file save thread. Stream reports from the receive thread become open
 * and data requests on the file save thread. Connect status, receive errors and file save errors
 * are filtered by parameter kind and passed on to the public handler properties. stop shuts down
 * the receive thread first, then closes the file and shuts down the file save thread, setting both
 * fields back to null.
 */
using System;
using PelreMex.App.Controller.ParameterLibrary;

namespace PelreMex.App.Controller.AudioRenderLibrary
{
    /// <summary>
    /// RTPオーディオレンダークラスです。
    /// </summary>
    class ClsAudioRender
    {
        /// <summary>
        /// 通知ハンドラー（RTPオーディオレンダーの接続状態）
        /// </summary>
        public ClsAudioRenderThread.AudioRenderThreadHandlerDelegate ConnectNotifyHandler { get; set; }

        /// <summary>
        /// 通知ハンドラー（RTPオーディオレンダーの受信エラー情報）
        /// </summary>
        public ClsAudioRenderThread.AudioRenderThreadHandlerDelegate ReceiveErrorNotifyHandler { get; set; }

        /// <summary>
        /// 通知ハンドラ（ファイルセーブスレッドの状態）
        /// </summary>
        public ClsFileSaveThread.FileSaveThreadHandlerDelegate StatusNotifyHandler { get; set; }

        /// <summary>
        /// オーディオレンダープロパティ
        /// </summary>
        public ClsAudioRenderProperty AudioRenderProperty
        {
            get
            {
                // Both threads exist only between start and stop, so before start and after stop
                // this getter returns null.
                if (mReceiveStreamThread != null)
                {
                    return mReceiveStreamThread.AudioRenderProperty;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// RTPオーディオレンダーの受信ポート番号
        /// </summary>
        public int RecvPort
        {
            get
            {
                if (mReceiveStreamThread != null)
                {
                    // Same guard as above: before start or after stop the port reads as 0 instead
                    // of dereferencing a null thread.
                    return mReceiveStreamThread.AudioRenderProperty.RecvPort;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 録音データのフォルダパス
        /// </summary>
        public string RecordingDataFolderPath { get; set; }

        /// <summary>
        /// 送信先フォーム
        /// </summary>
        private System.Windows.Window mTargetForm;

        /// <summary>
        /// RTPオーディオレンダーの受信スレッドオブジェクト
        /// </summary>
        private ClsAudioRenderThread mReceiveStreamThread;

        /// <summary>
        /// ファイルセーブスレッドオブジェクト
        /// </summary>
        private ClsFileSaveThread mFileSaveThread;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public ClsAudioRender()
            : base()
        {
            // Fields stay null until start; the property getters and the receive handler check for
            // null to cover this.
            mTargetForm = null;
            mReceiveStreamThread = null;
            mFileSaveThread = null;

            // Stays empty unless the caller sets it. Each eOpenFile request takes the value
            // current at that moment, so a change made while running affects only files opened
            // afterwards.
            this.RecordingDataFolderPath = String.Empty;
        }

        /// <summary>
        /// デストラクタです。
        /// </summary>
        ~ClsAudioRender()
        {
        }

        /// <summary>
        /// AudioRenderの通知ハンドラ（RTPオーディオレンダーの接続状態）
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータを格納しているオブジェクト</param>
        private void AudioRenderConnectNotifyHandler(Object sender, ClsAudioRenderParameter e)
        {
            // The receive thread reports connect status through this handler. Only eConnectStatus
            // is passed on, and nothing is forwarded when no outer handler is set.
            if (e.Parameter == ClsAudioRenderParameter.ParameterKindEnum.eConnectStatus)
            {
                if (this.ConnectNotifyHandler != null)
                {
                    this.ConnectNotifyHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// AudioRenderの受信通知イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータを格納しているオブジェクト</param>
        private void AudioRenderReceiveNotifyHandler(Object sender, ClsAudioRenderParameter e)
        {
            // Reports that arrive while the file save thread does not exist are dropped, as are
            // all parameter kinds other than eAudioRenderStreamReport.
            if (mFileSaveThread != null)
            {
                if (e.Parameter == ClsAudioRenderParameter.ParameterKindEnum.eAudioRenderStreamReport)
                {
                    try
                    {
                        // A parameter object whose type does not match its kind throws on this
                        // cast; the catch below discards that report.
                        ClsAudioRenderParameterAudioRenderStreamReport castreport =
                            (ClsAudioRenderParameterAudioRenderStreamReport)e;

                        // ファイルオープン
                        if (castreport.FileCreate == true)
                        {
                            // The open request is queued before the data request of the same
                            // report, so when FileCreate is true the PCM data of that report
                            // follows the file opening. It is built with the recording folder and
                            // the receive thread's current property.
                            mFileSaveThread.request(
                                new ClsFileSaveParameterFileSaveControlReq(
                                    ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eOpenFile,
                                        this.RecordingDataFolderPath, mReceiveStreamThread.AudioRenderProperty));
                        }
                        // ファイルに保存要求：データ
                        mFileSaveThread.request(new ClsFileSaveParameterFileSaveControlReq(
                                ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eData,
                                castreport.Duration, castreport.PCMData));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// AudioRenderの受信エラー通知イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータを格納しているオブジェクト</param>
        private void AudioRenderReceiveErrorNotifyHandler(Object sender, ClsAudioRenderParameter e)
        {
            // Only eAudioRenderRecvErrorReport kinds reach ReceiveErrorNotifyHandler; all others
            // are ignored.
            if (e.Parameter == ClsAudioRenderParameter.ParameterKindEnum.eAudioRenderRecvErrorReport)
            {
                if (this.ReceiveErrorNotifyHandler != null)
                {
                    this.ReceiveErrorNotifyHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// ファイルセーブスレッドの通知イベントハンドラ
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータを格納しているオブジェクト</param>
        private void FileSaveThread_StatusNotifyHandler(Object sender, ClsFileSaveParameter e)
        {
            if (e.Parameter == ClsFileSaveParameter.ParameterKindEnum.eStatusReport)
            {
                ClsFileSaveParameterStatusReport castparam = 
                    (ClsFileSaveParameterStatusReport)e;

                // Start and stop reports are consumed here. Only eError is passed to
                // StatusNotifyHandler, with the original sender and parameter.
                switch (castparam.Status)
                {
                    case ClsFileSaveParameterStatusReport.StatusEnum.eStart:
                    case ClsFileSaveParameterStatusReport.StatusEnum.eStop:
                        // 処理なし
                        break;

                    case ClsFileSaveParameterStatusReport.StatusEnum.eError:

                        if (this.StatusNotifyHandler != null)
                        {
                            this.StatusNotifyHandler(sender, e);
                        }
                        break;

                    default:
                        break;
                }

                
            }
        }

        /// <summary>
        /// スレッド開始処理
        /// </summary>
        /// <param name="targetform">送信先フォーム</param>
        /// <param name="property">オーディオレンダープロパティ</param>
        /// <returns>true:正常処理</returns>
        public bool start(System.Windows.Window targetform, ClsAudioRenderProperty property)
        {
            // フォーム情報
            mTargetForm = targetform;

            // スレッド生成
            mReceiveStreamThread = new ClsAudioRenderThread();
            // Open is given the target window before any handler is attached or the thread is
            // started.
            mReceiveStreamThread.Open(mTargetForm);

            // イベント登録
            mReceiveStreamThread.ConnectNotifyHandler += this.AudioRenderConnectNotifyHandler;
            // Handlers are attached before startThread, so they are in place for the first
            // notification the thread raises.
            mReceiveStreamThread.ReceiveNotifyHandler += this.AudioRenderReceiveNotifyHandler;
            mReceiveStreamThread.ReceiveErrorNotifyHandler += this.AudioRenderReceiveErrorNotifyHandler;

            // startThread runs before start(property), the same order used for the file save
            // thread below.
            mReceiveStreamThread.startThread();

            mReceiveStreamThread.start(property);

            // ファイルセーブスレッド開始
            mFileSaveThread = new ClsFileSaveThread();
            // The file save thread is created only after the receive thread is running. Until
            // mFileSaveThread is assigned, AudioRenderReceiveNotifyHandler drops incoming stream
            // reports.
            mFileSaveThread.Open(mTargetForm);

            // イベント登録
            mFileSaveThread.StatusNotifyHandler += this.FileSaveThread_StatusNotifyHandler;

            // スレッド開始
            mFileSaveThread.startThread();

            // ファイルセーブ開始
            mFileSaveThread.start();

            // No step here reports failure, so start returns true.
            return true;
        }
        
        /// <summary>
        /// スレッド停止処理
        /// </summary>
        /// <returns>true:正常処理</returns>
        public bool stop()
        {
            // Audio Renderスレッド終了
            if (mReceiveStreamThread != null)
            {
                // スレッド終了
                mReceiveStreamThread.stop();

                // スレッド終了待ち
                // Waits up to 1000 ms for the receive thread and aborts it if it has not finished,
                // so stop cannot block indefinitely.
                if (mReceiveStreamThread.joinThread(1000) == false)
                {
                    mReceiveStreamThread.abortThread();
                }

                // インスタンス解放
                mReceiveStreamThread.Close();

                // オブジェクト消去
                mReceiveStreamThread = null;

            }

            // ファイルセーブスレッド終了
            if (mFileSaveThread != null)
            {
                // ファイルクローズ
                mFileSaveThread.request(new ClsFileSaveParameterFileSaveControlReq(
                    ClsFileSaveParameterFileSaveControlReq.ActionKindEnum.eCloseFile));

                // スレッド終了
                mFileSaveThread.stop();

                // スレッド終了待ち
                if (mFileSaveThread.joinThread(1000) == false)
                {
                    // The file save thread gets the same 1000 wait with an abort fallback. The
                    // eCloseFile request above is queued before stop, so the close is requested
                    // before the thread is told to end.
                    mFileSaveThread.abortThread();
                }

                // インスタンス解放
                mFileSaveThread.Close();

                // オブジェクト消去
                mFileSaveThread = null;
            }

            // Both blocks are skipped when their field is already null, so stop before start, or a
            // second stop, does nothing and still returns true.
            return true;
        }
    }
}
