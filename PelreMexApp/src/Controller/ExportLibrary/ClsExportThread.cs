/*
 * Copies a list of files into one output folder, driven by mails that the thread takes from its
 * mailbox. start, stop and requestConfirmWait only queue mails, and run handles one mail per call
 * through analyzeMail. A one-shot System.Threading.Timer posts eTimeout mails; each timeout copies
 * up to ExportFileNum files and rearms the timer, so copying advances in small steps between other
 * mails. ProcessStatus moves from eWaiting to eExporting on a valid start, and to
 * eExportingConfirmWait when a target exists and no overwrite is allowed, until a confirm mail
 * answers. Progress, confirm and end reports are raised with fireEvent and mapped to the three
 * public events in postEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using PelreMex.App.Controller.LogLibrary;
using PelreMex.App.Controller.ParameterLibrary;
using PelreMex.App.Controller.ThreadLibrary;
using PelreMex.App.Model.Data;

namespace PelreMex.App.Controller.ExportLibrary
{
    /// <summary>
    /// エクスポートスレッドクラス
    /// スレッドクラスを継承
    /// </summary>
    class ClsExportThread : ClsThread
    {
        //// 定数宣言 
        /// <summary>
        /// エクスポート実行数の定義
        /// </summary>
        public const int EXPORT_FILE_NUM_VALUE = 1;

        /// <summary>
        /// TimeoutExportIntervalの定義
        /// </summary>
        public const int TIMEOUT_EXPORT_INTERVAL_VALUE = 10;

        /// <summary>
        /// エクスポート通知処理のデリゲート
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="e">イベントデータ</param>
        public delegate void ExportThreadHandlerDelegate(object sender, ClsExportParameter e);

        /// <summary>
        /// エクスポート通知処理のイベントデリゲート
        /// </summary>
        public event ExportThreadHandlerDelegate ExportStatusChangeNotifyHandler;

        /// <summary>
        /// エクスポート確認通知処理のイベントデリゲート
        /// </summary>
        public event ExportThreadHandlerDelegate ExportConfirmWaitNotifyHandler;

        /// <summary>
        /// エクスポート終了通知処理のイベントデリゲート
        /// </summary>
        public event ExportThreadHandlerDelegate ExportEndNotifyHandler;

        /// <summary>
        /// イベントＩＤリスト
        /// </summary>
        protected enum EventIdEnum
        {
            /// <summary>
            /// エクスポートステータス変更
            /// </summary>
            eExportStatusChangeNotify = 0,

            /// <summary>
            /// エクスポート確認通知
            /// </summary>
            eExportConfirmWaitNotify = 1,

            /// <summary>
            /// エクスポート終了
            /// </summary>
            eExportEndNotify = 2
        }

        /// <summary>
        /// エクスポート処理状態
        /// </summary>
        public enum ProcessStatusEnum
        {
            /// <summary>
            /// 待機中
            /// </summary>
            eWaiting = 0,

            /// <summary>
            /// エクスポート中
            /// </summary>
            eExporting = 1,

            /// <summary>
            /// 上書き確認待ち
            /// </summary>
            eExportingConfirmWait = 2
        }

        /// <summary>
        /// エクスポート実施状態
        /// </summary>
        public ProcessStatusEnum ProcessStatus { get; set; }

        /// <summary>
        /// メールボックス
        /// </summary>
        private ClsMailBox mMbx;
        
        /// <summary>
        /// エクスポート対象ファイルリスト
        /// </summary>
        public List<ClsExportFileRequestData> mExportFileRequestList;

        /// <summary>
        /// 出力フォルダ
        /// </summary>
        public String mOutputFolder;

        /// <summary>
        /// エクスポート対象ファイルリスト走査位置
        /// </summary>
        private int mFileReadIndex;

        /// <summary>
        /// 上書きフラグ
        /// </summary>
        private bool mOverWrite;

        /// <summary>
        /// All上書きフラグ
        /// </summary>
        private bool mAllOverWrite;

        /// <summary>
        /// 一定時間経過で、検索を起動するタイマー
        /// </summary>
        private Timer mExportTimer;

        /// <summary>
        /// スレッド終了フラグ（削除を呼び出す防止用）
        /// </summary>
        public bool EndFlag { get; set; }

        /// <summary>
        /// エクスポート実行数
        /// </summary>
        public int ExportFileNum { get; set; }

        /// <summary>
        /// エクスポート実行間隔
        /// </summary>
        public int TimeoutExportInterval { get; set; }

        /// <summary>
        /// 排他制御
        /// </summary>
        private object mLockObj;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public ClsExportThread()
            : base()
        {
            // The thread starts idle; ProcessStatus leaves eWaiting only through a successful
            // eStart mail.
            ProcessStatus = ProcessStatusEnum.eWaiting;

            mMbx = new ClsMailBox();
            // With ExportFileNum 1 and TimeoutExportInterval 10, each tick copies at most one file
            // and the next tick is scheduled 10 ms later, since the timer's due time is in
            // milliseconds.
            ExportFileNum = EXPORT_FILE_NUM_VALUE;
            TimeoutExportInterval = TIMEOUT_EXPORT_INTERVAL_VALUE;
            mExportFileRequestList = new List<ClsExportFileRequestData>();
            mOutputFolder = string.Empty;
            mFileReadIndex = 0;
            mOverWrite = false;
            mAllOverWrite = false;
            // The Timer(callback) constructor passes the timer itself as the callback state, which
            // callbackTimeout compares against mExportTimer. No due time is given, so the timer
            // does not fire until Change arms it.
            mExportTimer = new Timer(callbackTimeout);
            EndFlag = false;
            mLockObj = new object();
        }

        /// <summary>
        /// デストラクタです。
        /// </summary>
        ~ClsExportThread()
        {
        }

        /// <summary>
        /// イベント出力処理を行います。
        /// </summary>
        /// <param name="id">イベントＩＤ</param>
        /// <param name="objarray">オブジェクト配列</param>
        protected override void postEvent(int id, object[] objarray)
        {
            // id is the EventIdEnum value given to fireEvent; unknown values fall to default and
            // are ignored.
            EventIdEnum eventid = (EventIdEnum)id;

            switch (eventid)
            {
                // エクスポートステータス変更通知
                case EventIdEnum.eExportStatusChangeNotify:
                    // In each case, logging and delivery happen only when a subscriber is
                    // attached. objarray[0] is the report built by the sending method, and
                    // handlers receive the result of ClsExportParameter.Copy on it.
                    if (ExportStatusChangeNotifyHandler != null)
                    {
                        writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Event:Export status changed notification(" + objarray[0].ToString() + ")");

                        ExportStatusChangeNotifyHandler(this, ClsExportParameter.Copy((ClsExportParameter)objarray[0]));
                    }
                    break;

                // エクスポート待ち開始
                case EventIdEnum.eExportConfirmWaitNotify:
                    if (ExportConfirmWaitNotifyHandler != null)
                    {
                        writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Event:Export confirm wait notification(" + objarray[0].ToString() + ")");

                        ExportConfirmWaitNotifyHandler(this, ClsExportParameter.Copy((ClsExportParameter)objarray[0]));
                    }
                    break;

                // エクスポート完了
                case EventIdEnum.eExportEndNotify:
                    if (ExportEndNotifyHandler != null)
                    {
                        writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_1, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Event:Export End notification(" + objarray[0].ToString() + ")");
                        
                        ExportEndNotifyHandler(this, ClsExportParameter.Copy((ClsExportParameter)objarray[0]));
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// インスタンスを解放します。
        /// </summary>
        /// <returns>true:正常</returns>
        public override bool Close()
        {
            // 親クラス
            // The timer is released once the thread has ended.
            if (base.Close())
            {
                // Dispose is skipped when base.Close returns false, but Close itself still returns
                // true.
                mExportTimer.Dispose();
            }

            return true;
        }

        /// <summary>
        /// スレッド実行時処理を行います。
        /// </summary>
        /// <returns>true:正常</returns>
        protected override bool run()
        {
            bool ret = true;

            // メール受信
            ClsExportThreadMail mail;
            // A null result means no mail was waiting, and run returns true. Otherwise the
            // handler's result becomes run's return value.
            mail = (ClsExportThreadMail)mMbx.receive(50);
            if (mail != null)
            {
                // メール解析・処理
                ret = this.analyzeMail(mail);

                // メールオブジェクト解放
                mail.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// 一定時間経過したタイミングで、検索を起動するコールバック
        /// </summary>
        /// <param name="sender">イベントソース</param>
        private void callbackTimeout(object sender)
        {
            // Timer callbacks run on a thread-pool thread. This one only posts an eTimeout mail,
            // so the copy work is done where mails are handled, in order with start, stop and
            // confirm mails.
            if (sender.Equals(mExportTimer))
            {
                // メールの送信
                sendMail(new ClsExportThreadMail(ClsExportThreadMail.MailIDEnum.eTimeout, null));
            }
        }

        /// <summary>
        /// メールを解析する
        /// </summary>
        /// <param name="mail">メール</param>
        /// <returns>true:Close正常</returns>
        private bool analyzeMail(ClsExportThreadMail mail)
        {
            bool ret = true;

            switch (mail.Id)
            {
                case ClsExportThreadMail.MailIDEnum.eStart:
                    writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Mail receive(" + mail.Id.ToString() + ")");
                    ret = receiveStart(mail);
                    break;
                                
                case ClsExportThreadMail.MailIDEnum.eStop:
                    writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Mail receive(" + mail.Id.ToString() + ")");
                    ret = receiveStop(mail);
                    break;

                case ClsExportThreadMail.MailIDEnum.eConfirmRequest:
                    writeLogProcess(MethodBase.GetCurrentMethod().Name, ClsLogThread.LogLevelEnum.Info_2, ClsLogThread.LogDivisionEnum.eDivisionInfomation, "Mail receive(" + mail.Id.ToString() + ")");
                    ret = receiveConfirmRequest(mail);
                    break;

                // Unlike the other three mails, timeout mails are not logged.
                case ClsExportThreadMail.MailIDEnum.eTimeout:
                    ret = receiveTimeout(mail);
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Startメールの処理
        /// </summary>
        /// <param name="mail">メール</param>
        /// <returns>true:成功 false:失敗</returns>
        private bool receiveStart(ClsExportThreadMail mail)
        {
            // 起動時にIdle以外の場合NG
            // A running export keeps its timer.
            if (ProcessStatus != ProcessStatusEnum.eWaiting)
            {
                return false;
            }

            // 検索開始前に、タイマーを停止させる
            mExportTimer.Change(-1, -1);

            // 入力パラメータがnullなら、以後の処理を行わない
            if (mail.Obj == null)
            {
                return false;
            }
            
            // ファイルリストの取得
            ClsExportFileRequest exportfilerequest = (ClsExportFileRequest)mail.Obj;

            // 出力フォルダの取得
            mOutputFolder = exportfilerequest.OutputFolder;

            // エクスポートファイルのリスト作成
            int i;
            mExportFileRequestList.Clear();
            for (i = 0; i < exportfilerequest.ExportFileRequestList.Count; i++)
            {
                mExportFileRequestList.Add(new ClsExportFileRequestData(exportfilerequest.ExportFileRequestList[i]));
            }

            // The index and both overwrite flags are reset, so an All answer from an earlier
            // export does not carry over.
            mFileReadIndex = 0;
            mOverWrite = false;
            mAllOverWrite = false;

            // 進捗状況通知
            ClsExportParameterExportStatusChangeReport param = new ClsExportParameterExportStatusChangeReport(new ClsExportStatus(0, mExportFileRequestList.Count));
            // Progress starts at 0 of N, for example 0 of 3 for three files, before any size
            // check.
            fireEvent((int)EventIdEnum.eExportStatusChangeNotify, new object[] { param });

            // ディレクトリ容量判定
            long exportfilesize = 0;
            long freediskspace = 0;
            try
            {
                for (i = 0; i < mExportFileRequestList.Count; i++)
                {
                    // Summing the sizes of every source file; a missing or unreadable file aborts
                    // the start with eFileError.
                    FileInfo fileinfo = new FileInfo(mExportFileRequestList[i].Filename);
                    // For example, files of 100 and 250 bytes give exportfilesize 350, which is
                    // compared with the free space below.
                    exportfilesize = exportfilesize + fileinfo.Length;
                }
            }
            catch (Exception)
            {
                // Each failure after the state and null checks resets to eWaiting and sends an end
                // report, so such a start is answered with an end notification instead of
                // progress.
                ProcessStatus = ProcessStatusEnum.eWaiting;
                sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eFileError);
                return false;
            }

            try
            {
                // コピー先ドライブから、空き容量を取得する。(Driveは必ずプレフィックスにドライブLetterを入れるように求める)
                string drive = string.Empty;
                if (string.IsNullOrEmpty(mOutputFolder))
                {
                    ProcessStatus = ProcessStatusEnum.eWaiting;
                    sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eFileError);
                    return false;
                }
                // Only the first character is taken as the drive, so "D:\\Export" gives "D". If
                // DriveInfo throws for that character, the catch below ends the start with
                // eFileError.
                drive = mOutputFolder.Substring(0, 1); // フォルダよりドライブレター取得
                DriveInfo di = new DriveInfo(drive);
                freediskspace = di.TotalFreeSpace;
            }
            catch (Exception)
            {
                ProcessStatus = ProcessStatusEnum.eWaiting;
                sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eFileError);
                return false;
            }

            // Free space must be at least the total size. For example, 300 free against 350 needed
            // ends with eDiskFullError, and nothing is copied.
            if (freediskspace < exportfilesize)
            {
                ProcessStatus = ProcessStatusEnum.eWaiting;
                sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eDiskFullError);
                return false;
            }

            // 検索タイムアウトを指定する
            mExportTimer.Change(TimeoutExportInterval, -1);

            // 状態を検索中に変更
            ProcessStatus = ProcessStatusEnum.eExporting;

            // On success the timer is armed and the state is eExporting, so copying begins when
            // the first eTimeout mail is handled.
            return true;
        }

        /// <summary>
        /// Stopメールの処理
        /// </summary>
        /// <param name="mail">メール</param>
        /// <returns>true:成功 false:失敗</returns>
        private bool receiveStop(ClsExportThreadMail mail)
        {
            // Stop指示されたらすぐに
            ProcessStatusEnum oldstatus = ProcessStatus;
            // The old state is saved before the reset, so the end report below depends on whether
            // an export was active. The timer is disarmed so no further ticks are posted.
            ProcessStatus = ProcessStatusEnum.eWaiting;
            mExportTimer.Change(-1, -1);

            // An end report with eNone is sent only if an export or confirm wait was in progress.
            if (oldstatus != ProcessStatusEnum.eWaiting)
            {
                // エクスポート終了の通知
                sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eNone);
            }

            // The thread is stopped only after any end report has been fired.
            stopThread(0);

            return true;
        }

        /// <summary>
        /// 上書き確認メールの処理
        /// </summary>
        /// <param name="mail">メール</param>
        /// <returns>true:成功 false:失敗</returns>
        private bool receiveConfirmRequest(ClsExportThreadMail mail)
        {
            // 状態を確認する
            if (ProcessStatus != ProcessStatusEnum.eExportingConfirmWait)
            {
                // Answers that arrive outside eExportingConfirmWait are ignored, for example a
                // late answer after Cancel or Stop.
                return false;
            }

            // 入力パラメータがnullなら、以後の処理を行わない
            if (mail.Obj == null)
            {
                return false;
            }

            // 上書き確認情報
            ClsExportConfirmWaitRequest request = (ClsExportConfirmWaitRequest)mail.Obj;

            // 上書き確認イベントで指示された内容に応じて対応
            switch (request.OverWriteKind)
            {
                // 上書きYes
                case ClsExportConfirmWaitRequest.OverWriteKindEnum.eYes:
                    // 状態を検索中に変更し、検索を再実施
                    ProcessStatus = ProcessStatusEnum.eExporting;
                    // Yes sets a one-shot flag. The same index is retried on the next tick, and
                    // the flag is cleared before the copy, so the next existing target asks again.
                    mOverWrite = true;
                    mExportTimer.Change(TimeoutExportInterval, -1);

                    break;

                // 上書きAll 
                case ClsExportConfirmWaitRequest.OverWriteKindEnum.eAll:
                    // 状態を検索中に変更し、検索を再実施
                    ProcessStatus = ProcessStatusEnum.eExporting;
                    // All overwrites every later existing target until the next eStart resets the
                    // flag.
                    mAllOverWrite = true;
                    mExportTimer.Change(TimeoutExportInterval, -1);

                    break;

                // 上書きNo
                case ClsExportConfirmWaitRequest.OverWriteKindEnum.eNo:
                    // 状態を検索中に変更し、次のファイルの検索を再実施
                    ProcessStatus = ProcessStatusEnum.eExporting;
                    // No skips the file by advancing the index without copying. If it was the last
                    // file, the next tick finishes with eNone.
                    mFileReadIndex++;
                    mExportTimer.Change(TimeoutExportInterval, -1);

                    break;

                // 上書きCancel
                case ClsExportConfirmWaitRequest.OverWriteKindEnum.eCancel:
                    // 終了完了を通知
                    ProcessStatus = ProcessStatusEnum.eWaiting;
                    // Cancel does not rearm the timer, so the remaining files are not copied. The
                    // end report carries eNone, the same code as a normal finish.
                    sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eNone);
                    break;

                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// タイムアウトメールの処理
        /// </summary>
        /// <param name="mail">メール</param>
        /// <returns>true:成功 false:失敗</returns>
        private bool receiveTimeout(ClsExportThreadMail mail)
        {
            // 動作中ではないので、処理しない。
            mExportTimer.Change(-1, -1);
            // The timer is disarmed first, so no further tick is scheduled while this one is
            // processed. It is rearmed at the end only if work remains.
            if (ProcessStatus == ProcessStatusEnum.eWaiting)
            {
                return false;
            }

            // 状態がエクスポート確認中なら処理しない
            if (ProcessStatus == ProcessStatusEnum.eExportingConfirmWait)
            {
                // While an overwrite answer is pending, ticks do nothing; the confirm mail rearms
                // the timer.
                return false;
            }

            // An empty list ends immediately with an end report of eNone.
            if (mExportFileRequestList.Count == 0)
            {
                ProcessStatus = ProcessStatusEnum.eWaiting;
                sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eNone);
                return false;
            }

            // エクスポート実施数分だけ通知を行う
            for (int i = 0; i < ExportFileNum && mFileReadIndex < mExportFileRequestList.Count;i++)
            {
                // The loop stops after ExportFileNum files or at the end of the list. With
                // ExportFileNum 1 and three files, three ticks handle indexes 0, 1 and 2.
                int index = mFileReadIndex;

                String newpath;
                String[] oldpatharray = mExportFileRequestList[index].Filename.Split(new char[] { '\\' });
                if (oldpatharray.Length == 0)
                {
                    // エクスポート不可のデータ
                    mFileReadIndex++;
                    continue;
                }

                // Only the last backslash-separated segment is kept. "C:\\rec\\a.wav" with output
                // folder "D:\\out" gives "D:\\out\\a.wav", so two sources with the same file name
                // map to the same target.
                newpath = mOutputFolder + "\\" + oldpatharray[oldpatharray.Length - 1];

                // 進捗状況通知
                ClsExportParameterExportStatusChangeReport param =
                    new ClsExportParameterExportStatusChangeReport(new ClsExportStatus(mFileReadIndex + 1, mExportFileRequestList.Count));
                // Progress uses a 1-based position, so index 0 of 3 files reports 1 of 3.
                fireEvent((int)EventIdEnum.eExportStatusChangeNotify, new object[] { param });

                // コピーの実行
                try
                {
                    // 上書きチェック
                    bool isexist = File.Exists(newpath);
                    // An existing target ends the loop and fires a confirm request with the source
                    // path. The index is not advanced, so the same file is handled again after the
                    // answer.
                    if (mOverWrite == false && mAllOverWrite == false)
                    {
                        if (isexist == true)
                        {
                            // 上書きの選択を促す
                            // 状態をエクスポート中確認待ちに変更
                            ProcessStatus = ProcessStatusEnum.eExportingConfirmWait;

                            // 上書き選択確認を促す
                            ClsExportParameterExportConfirmWaitReport confirmparam = new ClsExportParameterExportConfirmWaitReport(mExportFileRequestList[index].Filename);
                            fireEvent((int)EventIdEnum.eExportConfirmWaitNotify, new object[] { confirmparam });

                            break;
                        }
                    }

                    // mOverWrite is consumed here for exactly one file.
                    mOverWrite = false;

                    // Copy is called with overwrite true, because the existence check above has
                    // already decided whether replacing is allowed.
                    File.Copy(mExportFileRequestList[index].Filename, newpath, true);
                    // The index advances only after a successful copy.
                    mFileReadIndex++;
                }
                catch (Exception e)
                {
                    int hr = e.HResult;

                    // Any copy failure ends the export. The one HResult value tested below is
                    // reported as eDiskFullError, and every other failure as eFileError.
                    ProcessStatus = ProcessStatusEnum.eWaiting;
                    if(hr == -2147024784)
                    {
                        sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eDiskFullError);
                    }
                    else
                    {
                        sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eFileError);
                    }
                }
            }

            // The state is still eExporting only when no confirm wait or failure occurred. After
            // copying index 2 of 3 files the index is 3, so the export ends with eNone instead of
            // rearming.
            if (ProcessStatus == ProcessStatusEnum.eExporting)
            {
                // まだ検索が残っているなら、タイマーを仕掛ける
                if (mFileReadIndex < mExportFileRequestList.Count)
                {
                    // 検索の継続
                    mExportTimer.Change(TimeoutExportInterval, -1);
                }
                else
                {
                    // エクスポート終了の通知
                    ProcessStatus = ProcessStatusEnum.eWaiting;
                    sendExportEndReport((int)ClsDefine.ExportErrorCodeEnum.eNone);
                }
            }

            return true;
        }

        /// <summary>
        /// メールを送信する
        /// </summary>
        /// <param name="mail">メール</param>
        /// <returns>true:送信完了 false:送信失敗</returns>
        private bool sendMail(ClsExportThreadMail mail)
        {
            // Mails are dropped when the thread is not running. The public start, stop and
            // requestConfirmWait ignore this result and return true.
            bool ret = false;

            // スレッド実行中じゃなければ以降の処理を行わない。
            if (isRunning() == true)
            {
                // メール送信
                ret = mMbx.send(mail);
            }

            return ret;
        }

        /// <summary>
        /// エクスポート終了通知の処理
        /// </summary>
        /// <param name="errcode">エラーコード</param>
        /// <returns>true:成功</returns>
        private bool sendExportEndReport(int errcode)
        {
            bool ret = true;

            // エクスポート終了の通知
            ClsExportParameterExportEndReport param =
                new ClsExportParameterExportEndReport(errcode);
            // Every end report, success or failure, passes through here as eExportEndNotify with
            // its error code.
            fireEvent((int)EventIdEnum.eExportEndNotify, new object[] { param });

            return ret;
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="name">メソッド名</param>
        /// <param name="level">ログレベル</param>
        /// <param name="division">区分</param>
        /// <param name="message">メッセージ</param>
        /// <returns></returns>
        private bool writeLogProcess(string name, ClsLogThread.LogLevelEnum level, ClsLogThread.LogDivisionEnum division, string message)
        {
            // The log source is written as the class name, a dot and the method name.
            return ClsLogThread.GetInstance().WriteLogProcess((int)level,
                this.GetType().Name + "." + name,
                division,
                message);
        }

        /// <summary>
        /// ログ出力（デバイスインターフェース用）
        /// </summary>
        /// <param name="name">メソッド名</param>
        /// <param name="level">ログレベル</param>
        /// <param name="division">区分</param>
        /// <param name="message">メッセージ</param>
        /// <param name="size">データサイズ</param>
        /// <param name="data">データ</param>
        /// <returns></returns>
        private bool writeLogDeviceInterface(string name, int level, ClsLogThread.LogDivisionEnum division, string message, int size, byte[] data)
       {
            // Only printable ASCII among the first size bytes is kept; for example, bytes 0x41,
            // 0x0A, 0x42 append "AB" after the colon.
            string msg = "";
            msg += message + ":";
            for (int i = 0; i < size; i++)
            {
                char c = (char)data[i];
                if (' ' <= c && c <= '~')
                {
                    msg += c;
                }
            }

            return ClsLogThread.GetInstance().WriteLogProcess(level,
                this.GetType().Name + "." + name,
                division,
                msg);
        }

        /// <summary>
        /// 検索スレッドの開始処理
        /// </summary>
        /// <param name="exportfilerequest">エクスポートファイルリクエスト</param>
        /// <returns>true：正常処理</returns>
        public bool start(ClsExportFileRequest exportfilerequest)
        {
            // The request travels as the mail object and is checked and read only when the thread
            // handles the mail.
            sendMail(new ClsExportThreadMail(ClsExportThreadMail.MailIDEnum.eStart, exportfilerequest));

            return true;
        }

        /// <summary>
        /// スレッド停止処理
        /// </summary>
        /// <returns>true:正常処理</returns>
        public bool stop()
        {
            // エクスポート呼び出し側の処理待ちを回避させるために、Stopコール時にEndFlagを立てる
            EndFlag = true;

            // EndFlag is set before the mail is queued, so it is true even if the thread is no
            // longer running and the mail is dropped.
            sendMail(new ClsExportThreadMail(ClsExportThreadMail.MailIDEnum.eStop, null));

            return true;
        }

        /// <summary>
        /// 上書き通知に対する、レスポンス処理
        /// </summary>
        /// <param name="confirmwait">上書き選択</param>
        /// <returns>true：正常処理</returns>
        public bool requestConfirmWait(ClsExportConfirmWaitRequest confirmwait)
        {
            // The answer takes effect only if the thread is still in eExportingConfirmWait when
            // the mail is handled.
            sendMail(new ClsExportThreadMail(ClsExportThreadMail.MailIDEnum.eConfirmRequest, confirmwait));

            return true;
        }
    }
}
