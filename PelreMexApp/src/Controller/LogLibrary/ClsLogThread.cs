/*
 * Writes three kinds of dated text log (error, operation and process) on a background worker, so
 * that callers only queue work and never touch the disk. The public Write methods check the
 * per-type level in mLogFile, wrap the text with a caller-side timestamp in a ClsLogThreadMail and
 * queue it on mMbx. run blocks on that mailbox, and AnalyzeMail hands each mail to ReceiveWriteLog
 * or ReceiveWriteLogError, which choose the file name, append one line and may purge old files
 * through DeleteFileProc. The expected call order is GetInstance, Open, starting the thread
 * through the base class, writing, Stop, and then Close after the thread has ended. Mails sent
 * while no thread is alive are not queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;

namespace PelreMex.App.Controller.LogLibrary
{
    using PelreMex.App.Controller.ThreadLibrary;

    /// <summary>
    /// ログスレッド機能クラス
    /// </summary>
    /// <example>
    /// mLogInstance = new ClsLogThread();
    /// mLogInstance.Open(this);
    /// 
    /// </example>
    public class ClsLogThread : ClsThread
    {
        /// <summary>
        /// ログ出力種別
        /// </summary>
        public enum LogKindEnum { eLogSend, eLogRecv, eLogMessage };

        /// <summary>
        /// ログ区分
        /// </summary>
        public enum LogDivisionEnum { eDivisionError, eDivisionInfomation };

        /// <summary>
        /// ログ種別指定
        /// </summary>
        public enum LogTypeEnum { eErrorLog, eOperationLog, eProcessLog };

        /// <summary>
        /// ログレベル(1:エラー 2:イベント 3:メールトレース)
        /// </summary>
        public enum LogLevelEnum { Warning = 1, Info_1, Info_2, Info_3 };

        /// <summary>
        /// ログ種別構造体
        /// </summary>
        public struct LogFileStruct
        {
            /// <summary>
            /// ログファイル名
            /// </summary>
            public string mFileName;

            /// <summary>
            /// ログ種別
            /// </summary>
            public string mName;

            /// <summary>
            /// ログNo
            /// </summary>
            public uint mLogId;

            /// <summary>
            /// ログ出力レベル
            /// </summary>
            public int mLevel;

            /// <summary>
            /// 書き込み時刻
            /// </summary>
            public DateTime mWriteDate;

            /// <summary>
            /// シリアル番号
            /// </summary>
            public int mSerialNo;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="filename">ログファイル名</param>
            /// <param name="name">ログ種別名</param>
            /// <param name="logid">ログID</param>
            /// <param name="level">ログ出力レベル</param>
            /// <param name="serial">ログシリアル番号</param>
            public LogFileStruct(string filename, string name, uint logid, int level, int serial)
            {
                mFileName = filename;
                mName = name;
                mLogId = logid;
                mLevel = level;
                // The default DateTime means "nothing written yet". Its yyyyMMdd text never
                // matches a real write date, so the first write of a type takes the new-day path
                // in ReceiveWriteLog.
                mWriteDate = new DateTime();
                mSerialNo = serial;
            }
        }

        /// <summary>
        /// ログ出力スレッドのインスタンス
        /// </summary>
        static ClsLogThread instance;


        #region メンバ変数

        /// <summary>
        /// MailBoxオブジェクト
        /// </summary>
        ClsMailBox mMbx = null;

        /// <summary>
        /// ログ出力パス名
        /// </summary>
        string mPath = "";

        /// <summary>
        /// ログファイル作成サイズ
        /// </summary>
        int mProcessLogSize = 10485760;

        /// <summary>
        /// ログ保存期間
        /// </summary>
        uint mSaveDay = 0;

        /// <summary>
        /// ログレベル
        /// </summary>
        int mLogLevel = 0;

        #region ログ種別情報
        /// <summary>
        /// ログ種別文字列定義(エラーログ)
        /// </summary>
        string FILE_ERROR = "Error";

        /// <summary>
        /// ログ種別の最大値
        /// </summary>
        int LOG_TYPE_MAX = 3;

        /// <summary>
        /// ログ種別文字列定義(操作ログ)
        /// </summary>
        string FILE_OPERATION_LOG = "Monitor";

        /// <summary>
        /// ログ種別文字列定義(プロセスログ)
        /// </summary>
        string FILE_PROCESS_LOG = "Process";

        /// <summary>
        /// ログファイル定義(拡張子)
        /// </summary>
        string FILE_EXT = ".log";

        #endregion

        #region ログ出力情報

        /// <summary>
        /// ログ種別文字列定義(Ｅｒｒｏｒ区分)
        /// </summary>
        string LOG_ERROR = "Error";

        /// <summary>
        /// ログNo(Ｅｒｒｏｒ区分)
        /// </summary>
        uint LOG_ID_ERROR = 0x00000001;

        /// <summary>
        /// ログ種別文字列定義(操作ログ区分)
        /// </summary>
        string LOG_OPERATION_LOG = "Monitor";

        /// <summary>
        /// ログNo(操作ログ区分)
        /// </summary>
        uint LOG_ID_OPERATION_LOG = 0x00000002;

        /// <summary>
        /// ログ種別文字列定義(プロセスログ区分)
        /// </summary>
        string LOG_PROCESS_LOG = "Process";

        /// <summary>
        /// ログNo(プロセスログ区分)
        /// </summary>
        uint LOG_ID_PROCESS_LOG = 0x00000003;

        /// <summary>
        /// 各ログ情報
        /// </summary>
        LogFileStruct[] mLogFile;

        /// <summary>
        /// Holds one flag per log type, indexed like mLogFile. Each flag is true from Open until
        /// the first same-day write of that type triggers a purge. It is cleared only when SaveDay
        /// &gt; 0.
        /// </summary>
        bool[] mDeleteFirstFlag;

        /// <summary>
        /// 各ログ出力パス名
        /// </summary>
        public string Path
        {
            // Used as a plain string prefix, because every file path is built as Path + fileName
            // with no separator added. The value therefore needs its trailing separator.
            get { return mPath; }
            set { mPath = value; }
        }

        /// <summary>
        /// ログファイル作成サイズ
        /// </summary>
        public int ProcessLogSize
        {
            // The size threshold is in bytes; the default 10485760 is 10 × 1024 × 1024. Only
            // process logs move to a new serial when a file reaches it.
            get { return mProcessLogSize; }
            set { mProcessLogSize = value; }
        }

        /// <summary>
        /// ログ保存期間
        /// </summary>
        public uint SaveDay
        {
            // Retention in days. A value of 0 turns purging off, because both the first-write flag
            // and the final DeleteFileProc call require SaveDay > 0.
            get { return mSaveDay; }
            set { mSaveDay = value; }
        }

        /// <summary>
        /// ログレベル
        /// </summary>
        public int LogLevel
        {
            get { return mLogLevel; }
            set
            {
                // mLogFile is created in Open, so this setter depends on Open having run first.
                // Open itself resets all three levels to 1, so LogLevel has to be set again after
                // every Open.
                mLogLevel = value;

                //ログレベルの設定
                mLogFile[0].mLevel = mLogLevel;
                mLogFile[1].mLevel = mLogLevel;
                mLogFile[2].mLevel = mLogLevel;

                // A level of 0 keeps every type silent, because each Write method compares mLevel
                // against a threshold of at least 1. Any positive level also makes sure the log
                // folder exists before the first write.
                if (mLogLevel > 0)
                {
                    Directory.CreateDirectory(Path);
                }

            }
        }

        #endregion

        #endregion


        #region コンストラクタ

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static ClsLogThread()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsLogThread()
        {
            // Leaves the arrays empty. Open builds them, so the Write methods and the LogLevel
            // setter rely on Open having been called.
            mLogFile = null; //ログファイル情報

            mPath = ""; //システム定義(Path)

            mProcessLogSize = 10485760; //システム定義(ProcessLogSize)

            mSaveDay = 0;//システム定義(SaveDay)

            mLogLevel = 0;

            //ログ最初のオープン判定用(Active時のデータ削除で利用)
            mDeleteFirstFlag = null;

        }

        #endregion

        /// <summary>
        /// イベント通知メソッド
        /// </summary>
        /// <see cref="PelreMex.App.Controller.ThreadLibrary.ClsThread.postEvent" />
        /// <param name="id">イベントID</param>
        /// <param name="objArray">通知するデータ</param>
        protected override void postEvent(int id, object[] objArray)
        {

        }

        /// <summary>
        /// スレッドを起動するための初期化等を行う。
        /// </summary>
        /// <param name="targetForm">下位からのイベントを表示する画面オブジェクト</param>
        /// <returns>true:成功、false:失敗</returns>
        public override bool Open(Window targetForm)
        {
            bool ret; //実行結果
            // One timestamp names all three initial files, so they carry the same date even if
            // Open runs across midnight.
            DateTime now = System.DateTime.Now.ToLocalTime(); //現在時刻

            // base.Open fails while a worker thread is alive. In that case the mailbox is not
            // replaced, but the flag and log arrays below are rebuilt anyway.
            ret = base.Open(targetForm);
            if (ret)
            {
                mMbx = new ClsMailBox();
            }

            //ログ最初のオープン判定用
            mDeleteFirstFlag = new bool[LOG_TYPE_MAX];
            for (int i = 0; i < mDeleteFirstFlag.Length; i++)
            {
                // Starts true for every type so that the first same-day write after this Open asks
                // for a purge of old files.
                mDeleteFirstFlag[i] = true;
            }

            //各ログ情報の初期化
            mLogFile = new LogFileStruct[LOG_TYPE_MAX];

            // Indexes 0, 1 and 2 follow LogTypeEnum order (eErrorLog, eOperationLog, eProcessLog),
            // because the handlers index mLogFile with (int)obj.Type. Every type starts at serial
            // 1 and level 1.
            mLogFile[0].mFileName = GetFileName(LogTypeEnum.eErrorLog, now, 1);
            mLogFile[0].mName = LOG_ERROR;
            mLogFile[0].mLogId = LOG_ID_ERROR;
            mLogFile[0].mLevel = 1;
            mLogFile[0].mSerialNo = 1;

            mLogFile[1].mFileName = GetFileName(LogTypeEnum.eOperationLog, now, 1);
            mLogFile[1].mName = LOG_OPERATION_LOG;
            mLogFile[1].mLogId = LOG_ID_OPERATION_LOG;
            mLogFile[1].mLevel = 1;
            mLogFile[1].mSerialNo = 1;

            mLogFile[2].mFileName = GetFileName(LogTypeEnum.eProcessLog, now, 1);
            mLogFile[2].mName = LOG_PROCESS_LOG;
            mLogFile[2].mLogId = LOG_ID_PROCESS_LOG;
            mLogFile[2].mLevel = 1;
            mLogFile[2].mSerialNo = 1;

            // The folder is only created when the base open worked and logging is on. A later
            // LogLevel change to a positive value creates it as well.
            if (ret && mLogLevel > 0)
            {
                Directory.CreateDirectory(Path);
            }
            return ret;
        }

        /// <summary>
        /// スレッドの終了処理を行う。
        /// </summary>
        /// <returns>true:成功、false:失敗</returns>
        public override bool Close()
        {
            // base.Close refuses while the thread is alive, and then the mailbox is kept. The
            // thread has to be stopped and allowed to end before Close releases mMbx.
            bool ret = base.Close(); //実行結果

            if (ret && mMbx != null)
            {
                mMbx.Dispose();
                mMbx = null;
            }
            return ret;
        }

        #region 内部処理メソッド

        #region プロセスログ用コンパレータクラス

        /// <summary>
        /// プロセスログのデータの並び順変更をする比較クラス
        /// </summary>
        private class FileComparer : IComparer
        {
            /// <summary>
            /// Stringクラスの比較メソッドを使用する為、変換後に比較をする
            /// </summary>
            /// <param name="data1">FileInfo型のデータ</param>
            /// <param name="data2">FileInfo型のデータ</param>
            /// <returns>比較結果 -1:data1 が data2 より小さい 0:data1 と data2 が等しい 1:data1 が data2 より大きい</returns>
            public int Compare(object data1, object data2)
            {
                FileInfo f1 = (FileInfo)data1; //一つ目のデータ
                FileInfo f2 = (FileInfo)data2; //二つ目のデータ
                // Names of one type share a fixed prefix followed by yyyyMMdd, so case-insensitive
                // ordinal order is date order. Within one date, process files order by serial
                // text, so _10 sorts before _2.
                return StringComparer.OrdinalIgnoreCase.Compare(f1.Name, f2.Name);
            }
        }
        #endregion

        /// <summary>
        /// スレッド処理中継
        /// </summary>
        /// <see cref="PelreMex.App.Controller.ThreadLibrary.ClsThread.run" />
        /// <returns>true:ループ継続、false:ループ終了</returns>
        protected override bool run()
        {
            // The receive waits with no timeout. The value returned here decides whether
            // ClsThread's loop calls run again, and only an eThreadStop mail makes it false.
            bool ret = true;

            //Mailを待つ
            ClsLogThreadMail mail = (ClsLogThreadMail)mMbx.receive(ClsThread.INFINITE);
            //TIMEOUTは発生しない
            if (mail != null)
            {
                ret = AnalyzeMail(mail);
                // The mail is disposed after handling whatever the handler returned.
                mail.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// 各スレッド処理中継
        /// </summary>
        /// <param name="mail">メールBOXの内容</param>
        /// <returns>処理結果</returns>
        bool AnalyzeMail(ClsLogThreadMail mail)
        {
            bool ret = true;

            //吸収しない場合の処理は上位の制御プロセスで行うこと。
            switch (mail.Id)
            {
                // The stop mail returns false and ends the worker. Mails with other ids, such as
                // eStart from Start, match no case and leave ret true, so they are simply
                // consumed.
                case ClsLogThreadMail.MailIDEnum.eThreadStop:
                    ret = ReceiveThreadStop(mail);
                    break;

                case ClsLogThreadMail.MailIDEnum.eWriteLog:
                    ret = ReceiveWriteLog(mail);
                    break;

                case ClsLogThreadMail.MailIDEnum.eWriteLogError:
                    ret = ReceiveWriteLogError(mail);

                    break;
            }
            return ret;
        }

        /// <summary>
        /// スレッド終了通知受信
        /// </summary>
        /// <param name="mail">メールオブジェクト</param>
        /// <returns>処理結果</returns>
        bool ReceiveThreadStop(ClsLogThreadMail mail)
        {
            // Returning false ends the thread loop, so any mails still queued behind this one are
            // never handled.
            return false;
        }

        /// <summary>
        /// ログファイルログ出力要求受信
        /// </summary>
        /// <param name="mail">メールオブジェクト</param>
        /// <returns>処理結果</returns>
        bool ReceiveWriteLog(ClsLogThreadMail mail)
        {
            ClsLogThreadMail.WriteLogStruct obj; //比較処理用
            string fileName = ""; //比較用格納
            bool deleteflg = false; //削除フラグ
            StreamWriter stWrite; //ファイル書き出し用

            // The cast sits outside the try blocks, so an eWriteLog mail must carry a
            // WriteLogStruct.
            obj = (ClsLogThreadMail.WriteLogStruct)mail.Obj;
            string stage = "?";

            //書き込む日付が違う時は、ファイル名および、シリアル番号は初期化する
            try
            {
                // Only the day is compared. Right after Open, mWriteDate holds the default
                // DateTime, so the first write of each type takes the else branch: the serial goes
                // back to 1 and a purge is requested.
                if (mLogFile[(int)obj.Type].mWriteDate.ToString("yyyyMMdd").Equals(obj.Date.ToString("yyyyMMdd")))
                {
                    fileName = GetFileName(obj.Type, obj.Date, mLogFile[(int)obj.Type].mSerialNo);

                    //AークティブモードでのEXEの最初のログ書き込み時にログ削除処理を行う。
                    if (mDeleteFirstFlag[((int)obj.Type)] && SaveDay > 0)
                    {
                        // This branch is reached only on later writes of the same day. With
                        // SaveDay 0 the flag is never cleared, and no purge runs.
                        deleteflg = true;
                        mDeleteFirstFlag[((int)obj.Type)] = false;
                    }
                }
                else
                {
                    //シリアル番号を初期化
                    mLogFile[(int)obj.Type].mSerialNo = 1;
                    //削除処理をしてもらうためのフラグ変更
                    deleteflg = true;
                    // On a new day the name restarts at serial 1, that is Process plus the date
                    // plus _1.log for process logs. The rollover loop below moves past it if that
                    // file is already full.
                    fileName = GetFileName(obj.Type, obj.Date, mLogFile[(int)obj.Type].mSerialNo);
                    mLogFile[(int)obj.Type].mFileName = fileName;
                }

                //サイズを超えている場合は、シリアル番号をインクリメントをする
                while (true)
                {
                    // Starting from the current serial, the loop moves on while the file is at or
                    // above ProcessLogSize. For example, if Process20240101_1 is full it tries _2,
                    // and so on. Error and operation logs have no serial in their name, so they
                    // keep their one file for the day whatever its size.
                    FileInfo f = new FileInfo(Path + fileName);
                    //存在しない場合は処理終了
                    if (f.Exists == false)
                    {
                        // A missing file needs no check, because the append writer below creates
                        // it. The serial stays as it is.
                        break;
                    }
                    //サイズを超えていない場合は処理終了
                    else if (f.Length < ProcessLogSize || obj.Type != LogTypeEnum.eProcessLog)
                    {
                        // Keeps the name actually used, which may carry a higher serial than the
                        // stored name.
                        mLogFile[(int)obj.Type].mFileName = fileName;
                        break;
                    }
                    //超えている場合は、サイズが超えていないファイルが見つかるまでループ
                    else
                    {
                        // A length equal to the limit counts as full. With the default limit, a
                        // file of exactly 10485760 bytes moves serial 1 to 2, and the raised
                        // serial stays for the rest of that day.
                        mLogFile[(int)obj.Type].mSerialNo++;
                        fileName = GetFileName(obj.Type, obj.Date, mLogFile[(int)obj.Type].mSerialNo);
                    }
                }

                // Stored after the name is chosen, so that the next mail's day comparison sees
                // this write's date.
                mLogFile[(int)obj.Type].mWriteDate = obj.Date;

                switch (obj.Division)
                {
                    case ClsLogThread.LogDivisionEnum.eDivisionError:
                        stage = "E";
                        break;
                    case ClsLogThread.LogDivisionEnum.eDivisionInfomation:
                        stage = "I";
                        break;
                    default:
                        stage = "?";
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(String.Format("{0}", ex.Message));

                DebugTrace(MethodInfo.GetCurrentMethod().Name, "Get failed write file");
                // A failure while choosing the file drops this one entry. It still returns true so
                // the worker keeps running.
                return true;
            }

            //ファイル書込み
            try
            {
                //新ログファイル
                stWrite = new StreamWriter(Path + fileName, true, Encoding.UTF8);

                // Each line has the timestamp with milliseconds, the E/I tag, then where:message.
                // The file is opened in append mode with UTF-8 and closed after every line.
                stWrite.WriteLine(String.Format("{0} {1} {2}:{3}", obj.Date.ToString("yyyy/MM/dd HH:mm:ss.fff"), stage, obj.Where, obj.Message));
                stWrite.Close();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(String.Format("{0}", ex.Message));

                // Write failures are only traced, and the purge below still runs.
                DebugTrace(MethodInfo.GetCurrentMethod().Name, "Failed write file");
            }

            // Purging covers only the log type of this mail.
            if (deleteflg && SaveDay > 0)
            {
                DeleteFileProc(obj.Type);
            }
            // Always true, so a failing write never ends the logger loop.
            return true;
        }

        /// <summary>
        /// ログファイルログ出力(エラーログ用)要求受信
        /// </summary>
        /// <param name="mail">メールオブジェクト</param>
        /// <returns></returns>
        bool ReceiveWriteLogError(ClsLogThreadMail mail)
        {
            ClsLogThreadMail.WriteLogErrorStruct obj; //比較処理用
            string fileName = ""; //比較用格納
            bool deleteflg = false; //削除フラグ
            StreamWriter stWrite; //ファイル書き出し用


            // As in ReceiveWriteLog, the cast is outside the try blocks, so eWriteLogError mails
            // must carry a WriteLogErrorStruct.
            obj = (ClsLogThreadMail.WriteLogErrorStruct)mail.Obj;

            //書き込む日付が違う時は、ファイル名および、シリアル番号は初期化する
            //エラー時には、シリアル番号は使用しない
            try
            {
                // For the error type GetFileName ignores the serial, so this name changes only
                // when the date changes.
                fileName = GetFileName(obj.Type, obj.Date, mLogFile[(int)obj.Type].mSerialNo);

                //日付等が違う場合
                if (fileName.Equals(mLogFile[(int)obj.Type].mFileName) == false)
                {
                    // A name that differs from the stored one means a new day, since the stored
                    // name came from Open or from an earlier error. That difference asks for a
                    // purge.
                    mLogFile[(int)obj.Type].mFileName = fileName;
                    deleteflg = true;
                }
                // The first error written after start purges old logs too, as ReceiveWriteLog does.
                if (mDeleteFirstFlag[((int)obj.Type)] && SaveDay > 0)
                {
                    deleteflg = true;
                    mDeleteFirstFlag[((int)obj.Type)] = false;
                }
                //書込み日付の変更(比較用)
                mLogFile[(int)obj.Type].mWriteDate = obj.Date;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(String.Format("{0}", ex.Message));
                DebugTrace(MethodInfo.GetCurrentMethod().Name, "Get failed write file");
                // Skips only this entry and keeps the worker running.
                return true;
            }

            //ファイル書込み
            try
            {
                //新ログファイル
                stWrite = new StreamWriter(Path + fileName, true, Encoding.UTF8);

                // Error lines carry the timestamp, then source:line:message, with no E/I tag.
                stWrite.WriteLine(String.Format("{0} {1}:{2}:{3}", obj.Date.ToString("yyyy/MM/dd HH:mm:ss.fff"), obj.Source, obj.Line, obj.Message));
                stWrite.Close();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(String.Format("{0}", ex.Message));
                DebugTrace(MethodInfo.GetCurrentMethod().Name, "Failed write file");
            }

            if (deleteflg && SaveDay > 0)
            {
                DeleteFileProc(obj.Type);
            }
            return true;
        }

        /// <summary>
        /// メール送信
        /// </summary>
        /// <param name="id">メールID</param>
        /// <param name="obj">送信データ</param>
        /// <returns>true:成功、false:失敗</returns>
        bool SendMail(ClsLogThreadMail.MailIDEnum id, object obj)
        {
            bool ret = false;
            // isRunning checks the worker thread. When none is alive, no mail is built and false
            // comes back, while the public Write methods still report true.
            if (isRunning())
            {
                ret = mMbx.send(new ClsLogThreadMail(id, obj));
            }
            return ret;
        }

        /// <summary>
        /// ログファイル名作成
        /// </summary>
        /// <param name="logtype">ログ種別</param>
        /// <param name="now">現在時刻</param>
        /// <param name="serial">ログ用シリアル番号</param>
        /// <returns>ファイル名</returns>
        string GetFileName(LogTypeEnum logtype, DateTime now, int serial)
        {
            // Example: for the process type with serial 3 the name is Process, the eight-digit
            // date of now, then _3.log. Error and Monitor names carry no serial, and any other
            // type gives just the date plus .log.
            string ret = ""; //情報格納用文字列
            switch (logtype)
            {
                case LogTypeEnum.eErrorLog:
                    ret = FILE_ERROR + now.ToString("yyyyMMdd") + FILE_EXT;
                    break;

                case LogTypeEnum.eOperationLog:
                    ret = FILE_OPERATION_LOG + now.ToString("yyyyMMdd") + FILE_EXT;
                    break;

                case LogTypeEnum.eProcessLog:
                    ret = FILE_PROCESS_LOG + now.ToString("yyyyMMdd") + String.Format("_{0}", serial) + FILE_EXT;
                    break;
                default:
                    ret = now.ToString("yyyyMMdd") + FILE_EXT;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// ログファイル削除
        /// </summary>
        /// <param name="logtype">存在する全ログファイルを減らせる用要求</param>
        /// <returns>処理結果（現在、戻りは無条件でtrue）</returns>
        bool DeleteFileProc(LogTypeEnum logtype)
        {
            string filename = ""; //ファイル名
            string path = ""; //ファイルパス
            int logLength = 0; //システムのログ名長さ

            // This is wall-clock time including the hour, so a file's age counts from midnight of
            // its date up to now.
            DateTime nowTime = System.DateTime.Now.ToLocalTime(); //現在時刻の格納値

            path = Path; //パス名の取得

            //ログの種類
            switch (logtype)
            {
                case LogTypeEnum.eErrorLog:
                    filename = FILE_ERROR + "*" + FILE_EXT;
                    // logLength is where the eight date digits start in a file name: 5 after
                    // Error, 7 after Monitor or Process.
                    logLength = FILE_ERROR.Length;
                    break;

                case LogTypeEnum.eOperationLog:
                    filename = FILE_OPERATION_LOG + "*" + FILE_EXT;
                    logLength = FILE_OPERATION_LOG.Length;
                    break;

                case LogTypeEnum.eProcessLog:
                    filename = FILE_PROCESS_LOG + "*" + FILE_EXT;
                    logLength = FILE_PROCESS_LOG.Length;
                    break;
                default:
                    //上記で入らない場合は全部削除する
                    filename = "*" + FILE_EXT;
                    break;
            }

            //ファイル削除処理
            try
            {
                //ファイル削除処理
                //指定ログファイルのファイル情報を取得
                DirectoryInfo di = new DirectoryInfo(path);

                if (di.Exists)
                {
                    // Only files matching the prefix pattern are read. A missing folder skips the
                    // whole purge without error.
                    FileInfo[] files = di.GetFiles(filename);

                    if (files.Length > 0)
                    {
                        //ファイル名を日付順に並び変える
                        FileComparer fileComparer = new FileComparer();
                        // The sort puts files in date order. Each file is judged on its own date,
                        // so the order does not change which files are deleted.
                        Array.Sort(files, fileComparer);

                        foreach (System.IO.FileInfo f in files)
                        {
                            DateTime saveLogTime;
                            // A name with fewer than eight characters after the prefix throws
                            // here. The catch below then ends the scan for all remaining files.
                            DateTime.TryParseExact(f.Name.Substring(logLength, 8), "yyyyMMdd", CultureInfo.InvariantCulture
                                    , DateTimeStyles.None, out saveLogTime);

                            // TryParseExact leaves the default DateTime when it fails, and its
                            // ToBinary is 0. Files without a readable date are therefore kept.
                            if (saveLogTime.ToBinary().Equals(0) == false)
                            {
                                //過去日付をSaveDayで指定日数分過ぎたものは削除する
                                TimeSpan difTime = nowTime - saveLogTime;
                                // Example with SaveDay 7: at 10:00, a file dated seven days back
                                // is 7 + 10/24 ≈ 7.42 days old, so it is deleted. A file dated six
                                // days back is about 6.42 days old and is kept.
                                if (difTime.TotalDays > SaveDay)
                                {
                                    File.Delete(f.FullName);
                                    DebugTrace(MethodInfo.GetCurrentMethod().Name
                                            , "Delete log file:" + f.FullName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(String.Format("{0}", ex.Message));

                DebugTrace(MethodInfo.GetCurrentMethod().Name, "Delete failed file");
            }

            // Returns true regardless of failures, which are only traced.
            return true;
        }

        /// <summary>
        /// デバッグメッセージトレース
        /// </summary>
        /// <param name="name">名称</param>
        /// <param name="message">トレース内容</param>
        void DebugTrace(string name, string message)
        {
        }
        #endregion

        #region ログ処理

        /// <summary>
        /// ファイル情報のインスタンス取得
        /// </summary>
        /// <returns>ClsLogThreadのインスタンス</returns>
        public static ClsLogThread GetInstance()
        {
            // Creates one shared instance on the first call. The caller still has to Open it and
            // start its thread before anything is logged.
            if (instance == null)
            {
                instance = new ClsLogThread();

            }
            return instance;
        }

        /// <summary>
        /// ログ出力スレッドの開始
        /// </summary>
        /// <returns>処理結果</returns>
        public bool Start()
        {
            // SendMail needs a running thread, so this cannot start the worker. The eStart mail
            // has no handler and is just consumed. The result is always true.
            SendMail(ClsLogThreadMail.MailIDEnum.eStart, null);
            return true;
        }

        /// <summary>
        /// ログ出力スレッドの終了
        /// </summary>
        /// <returns>処理結果</returns>
        public bool Stop()
        {
            // eThreadStop queues behind any pending log mails, so those are written before the
            // loop ends. Returns true even if nothing was queued.
            SendMail(ClsLogThreadMail.MailIDEnum.eThreadStop, null);
            return true;
        }

        /// <summary>
        /// ログを書き込む(エラーログ用)
        /// </summary>
        /// <param name="file">ファイル名</param>
        /// <param name="line">行番号</param>
        /// <param name="lasterror">エラー番号</param>
        /// <param name="message">ログに出力する文</param>
        public bool WriteLogError(string file, int line, int lasterror, string message)
        {
            // Uses the level at index 0, which the LogLevel setter also changes, so LogLevel 0
            // silences error logging too.
            bool ret = false;
            //エラーレベルに変更はないため、errorログは判定なし)
            if (mLogFile[0].mLevel >= 1)
            {
                // The time is taken here on the caller's thread, so the entry records the moment
                // of the call even if the worker writes it later.
                SendMail(ClsLogThreadMail.MailIDEnum.eWriteLogError, (new ClsLogThreadMail.WriteLogErrorStruct(mLogFile[0].mLogId, System.DateTime.Now.ToLocalTime(), file, line, lasterror, message)));
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// ログを書き込む(操作ログ用)
        /// </summary>
        /// <param name="where">ログの情報提供箇所</param>
        /// <param name="division">ログ情報の区分は正常、異常(ERROR)</param>
        /// <param name="message">ログに出力する文</param>
        public bool WriteLogOperation(string where, LogDivisionEnum division, string message)
        {
            bool ret = false; //実行結果

            //中断/監視ログのログ取得レベルチェック
            if (mLogFile[1].mLevel >= 1)
            {
                // Operation entries pass with any level of 1 or more.
                ret = WriteLog(LogTypeEnum.eOperationLog, where, division, message);
            }

            return ret;
        }

        /// <summary>
        /// ログを書き込む(プロセスログ用)
        /// </summary>
        /// <param name="where">ログの情報提供箇所</param>
        /// <param name="division">ログ情報の区分は正常、異常(ERROR)</param>
        /// <param name="message">ログに出力する文</param>
        public bool WriteLogProcess(int level, string where, LogDivisionEnum division, string message)
        {
            // Example: with LogLevel 2, calls with level 1 (Warning) or 2 are written and level 3
            // is dropped. With LogLevel 0, no call of level 1 or above passes.
            bool ret = false; //実行結果

            //処理ログのログ取得レベルチェック
            if (mLogFile[2].mLevel >= level)
            {
                ret = WriteLog(LogTypeEnum.eProcessLog, where, division, message);
            }
            return ret;
        }

        /// <summary>
        /// ログを書き込む
        /// </summary>
        /// <param name="logtype">ログ種別</param>
        /// <param name="where">ログの情報提供箇所</param>
        /// <param name="division">ログ情報の区分は正常、異常(ERROR)</param>
        /// <param name="message">ログに出力する文</param>
        public bool WriteLog(LogTypeEnum logtype, string where, LogDivisionEnum division, string message)
        {
            
            // There is no level check here, so a direct call bypasses the thresholds. The log id
            // comes from mLogFile for the given type, and the result is true even when nothing was
            // queued.
            SendMail(ClsLogThreadMail.MailIDEnum.eWriteLog, (new ClsLogThreadMail.WriteLogStruct(mLogFile[(int)logtype].mLogId, logtype, System.DateTime.Now.ToLocalTime(), where, division, message)));

            return true;
        }
        #endregion
    }
}
