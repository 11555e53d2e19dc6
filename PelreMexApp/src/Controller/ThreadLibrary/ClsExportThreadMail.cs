/*
 * Wraps one mail operation code and an optional payload object for a thread mail queue. When the
 * mail's managed resources are released, a payload that implements IDisposable is disposed with
 * it, so the mail owns its payload.
 */
using System;

namespace PelreMex.App.Controller.ThreadLibrary
{
    internal class ClsExportThreadMail : ClsThreadMail
    {
        #region "敷居"
        /// <summary>操作ID</summary>
        public MailIDEnum Id { get; set; }

        /// <summary>データ</summary>
        public object Obj { get; set; }
        protected override void disposeManageResource()
        {
            // A payload that is not IDisposable, including null, is left alone.
            if (Obj != null && Obj is IDisposable)
            {
                IDisposable dobj = (IDisposable)Obj;
                dobj.Dispose();
            }
        }
        #endregion

        #region "定義"
        /// <summary>
        /// メール操作
        /// </summary>
        public enum MailIDEnum : int
        {
            eStart = 0,
            eStop = 1,
            eConfirmRequest = 2,
            eTimeout = 3
        }
        #endregion
        #region "コンストラクタ"
        public ClsExportThreadMail(MailIDEnum id, object obj)
        {
            Id = id;
            Obj = obj;
        }
        #endregion
    }
}
