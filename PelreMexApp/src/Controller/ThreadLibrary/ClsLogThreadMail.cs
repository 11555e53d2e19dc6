using System;
using PelreMex.App.Controller.LogLibrary;

namespace PelreMex.App.Controller.ThreadLibrary
{
    /// <summary>
    /// ログ用スレッドのメールクラス
    /// </summary>
    class ClsLogThreadMail : ClsThreadMail
    {
        #region データ型

        /// <summary>
        /// メールＩＤの列挙型
        /// </summary>
        public enum MailIDEnum
        {
            /// <summary>
            /// 処理スレッド停止メール
            /// </summary>
            eThreadStop = 0,

            /// <summary>
            /// 処理スレッド稼動開始メール
            /// </summary>
            eStart,

            /// <summary>
            /// ログ書込メール
            /// </summary>
            eWriteLog,

            /// <summary>
            /// エラーログ書込メール
            /// </summary>
            eWriteLogError
        }

        /// <summary>
        /// ログ書込用構造体
        /// </summary>
        public struct WriteLogStruct
        {
            /// <summary>
            /// タスクID
            /// </summary>
            public UInt32 TaskId { get; set; }

            /// <summary>
            /// ログ種別
            /// </summary>
            public ClsLogThread.LogTypeEnum Type { get; set;}

            /// <summary>
            /// 日付
            /// </summary>
            public DateTime Date{ get; set;}

            /// <summary>
            /// 何処から
            /// </summary>
            public string Where { get; set; }

            /// <summary>
            /// ログ区分
            /// </summary>
            public ClsLogThread.LogDivisionEnum Division { get; set; }

            /// <summary>
            /// ログ内容
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="taskid">タスクＩＤ</param>
            /// <param name="logtype">ログ種別</param>
            /// <param name="date">日付</param>
            /// <param name="where">何処で</param>
            /// <param name="division">ログ区分</param>
            /// <param name="message">ログ内容</param>
            public WriteLogStruct(UInt32 taskid, ClsLogThread.LogTypeEnum logtype, DateTime date, string where, ClsLogThread.LogDivisionEnum division, string message)
            {
                this = new WriteLogStruct();
                this.TaskId = taskid;
                this.Type = logtype;
                this.Date = date;
                this.Where = where;
                this.Division = division;
                this.Message = message;
            }
        }

        /// <summary>
        /// エラーログ書込用構造体
        /// </summary>
        public struct WriteLogErrorStruct
        {
            /// <summary>
            /// タスクID
            /// </summary>
            public UInt32 TaskId { get; set; }

            /// <summary>
            /// ログ種別
            /// </summary>
            public ClsLogThread.LogTypeEnum Type { get; set; }

            /// <summary>
            /// 日付
            /// </summary>
            public DateTime Date { get; set; }

            /// <summary>
            /// ファイル名
            /// </summary>
            public string Source { get; set; }

            /// <summary>
            /// 行数
            /// </summary>
            public Int32 Line { get; set; }

            /// <summary>
            /// エラーコード
            /// </summary>
            public Int32 ErrorCode { get; set; }

            /// <summary>
            /// ログ内容
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="taskid">タスクＩＤ</param>
            /// <param name="date">日付</param>
            /// <param name="file">ファイル名</param>
            /// <param name="line">行数</param>
            /// <param name="lasterror">エラーコード</param>
            /// <param name="message">ログ内容</param>
            public WriteLogErrorStruct(UInt32 taskid, DateTime date, string file, Int32 line, Int32 lasterror, string message)
            {
                this = new WriteLogErrorStruct();
                this.TaskId = taskid;
                this.Type = ClsLogThread.LogTypeEnum.eErrorLog;
                this.Date = date;
                this.Source = file;
                this.Line = line;
                this.ErrorCode = lasterror;
                this.Message = message;
            }
        }

        #endregion

        /// <summary>
        /// メールＩＤ
        /// </summary>
        protected MailIDEnum mId;

        /// <summary>
        /// 送受するメールＩＤ
        /// </summary>
        public MailIDEnum Id
        {
            get { return mId; }
            protected set { mId = value; }
        }

        /// <summary>
        /// 送受するオブジェクト
        /// </summary>
        protected object mObj;

        /// <summary>
        /// 送受するオブジェクト
        /// </summary>
        public object Obj
        {
            get { return mObj; }
            protected set { mObj = value; }
        }

        /// <summary>
        /// 管理リソースの解放処理
        /// </summary>
        protected override void disposeManageResource()
        {
            if (Obj != null && Obj is IDisposable)
            {
                IDisposable dobj = (IDisposable)Obj;
                dobj.Dispose();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="id">ＩＤ</param>
        /// <param name="obj">送受するオブジェクト</param>
        public ClsLogThreadMail(MailIDEnum id, object obj)
        {
            this.Id = id;
            this.Obj = obj;
        }
    }
}
