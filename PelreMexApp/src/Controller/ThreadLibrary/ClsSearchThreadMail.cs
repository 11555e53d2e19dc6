using System;

namespace PelreMex.App.Controller.ThreadLibrary
{
    /// <summary>
    /// 情報処理メールクラス
    /// スレッドメールクラスを継承
    /// </summary>
    class ClsSearchThreadMail : ClsThreadMail
    {
        /// <summary>
        /// メールID
        /// </summary>
        public enum MailIDEnum
        {
            /// <summary>
            /// スレッド開始メール
            /// </summary>
            eStart = 0,

            /// <summary>
            /// スレッド停止メール
            /// </summary>
            eStop = 1,

            /// <summary>
            /// タイムアウトメール
            /// </summary>
            eTimeout = 2
        }
        /// <summary>
        /// メールIDプロパティ
        /// </summary>
        public MailIDEnum Id
        {
            // Identifies the mail kind; the receiving thread decides what Obj holds for each kind.
            get;
            set;
        }

        /// <summary>
        /// オブジェクトプロパティ
        /// </summary>
        public object Obj
        {
            get;
            set;
        }

        /// <summary>
        /// リソースの解放をおこないます。
        /// </summary>
        protected override void disposeManageResource()
        {
            // オブジェクトが削除可能なら、削除
            if (Obj != null)
            {
                // The mail owns its payload: a disposable Obj is disposed together with the mail,
                // so senders must not keep using it afterwards.
                if (Obj is IDisposable == true)
                {
                    IDisposable dobj = (IDisposable)Obj;
                    dobj.Dispose();
                }
            }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="id">メールＩＤ</param>
        /// <param name="obj">オブジェクト</param>
        public ClsSearchThreadMail(MailIDEnum id, object obj)
        {
            // obj may be null, for example for stop or timeout mails.
            Id = id;
            Obj = obj;
        }
    }
}
