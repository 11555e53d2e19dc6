/*
 * A thread mail that carries an id and an optional payload. When the base class disposes managed
 * resources, the payload is disposed if it implements IDisposable, so the mail owns the object it
 * carries.
 */
using System;

namespace PelreMex.App.Controller.ThreadLibrary
{
    internal class ClsFileSaveThreadMail : ClsThreadMail
    {
        public enum MailIDEnum
        {
            eStart,
            eStop,
            eRequest
        }

        public MailIDEnum Id { get; set; }

        public Object Obj { get; set; }

        protected override void disposeManageResource()
        {
            if (Obj != null)
            {
                if (Obj is IDisposable)
                {
                    IDisposable target = (IDisposable)Obj;
                    target.Dispose();
                }
            }
        }

        public ClsFileSaveThreadMail(MailIDEnum id, Object obj)
        {
            Id = id;
            Obj = obj;
        }
    }
}
