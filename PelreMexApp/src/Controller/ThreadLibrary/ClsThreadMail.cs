using System;
using PelreMex.App.Model;
using System.Windows;
using System.Windows.Threading;

namespace PelreMex.App.Controller.ThreadLibrary
{
    /// <summary>
    /// Base for messages posted to worker threads. Subclasses release what they hold by overriding
    /// the two dispose hooks and never override Dispose itself.
    /// </summary>
    class ClsThreadMail : IDisposable
    {
        #region Member variable
        protected bool mDisposedValue;		// Discard to redundant invocation detection
        #endregion

        #region Dispose
        public void Dispose()
        {
            // Do not change this code.  Put code to discard in disposeManageResource and / or disposeUnmanageResource.
            this.Dispose(true);

            // Supress GC completion
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Constructor/Destructor
        // Constructor
        public ClsThreadMail()
        {
            this.mDisposedValue = false;
        }

        //Destructor
        ~ClsThreadMail()
        {
            // Set false. 
            this.Dispose(false);
        }
        #endregion

        #region Function
        // Discard the object
        protected void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call, or the finalizer after an explicit Dispose, do
            // nothing.
            if (!this.mDisposedValue) // Discard to managed object or resources that use in unmanaged object is invalid.
            {
                // Managed hooks run only on an explicit Dispose, because during finalization the
                // referenced objects may already have been collected.
                if (disposing)
                {
                    // Discard to managed object or resources that use in unmanaged object.
                    this.disposeManageResource();
                }
                // Discard to unmanaged object of unmanaged object and allocated shared resources.
                this.disposeUnmanageResource();
            }
            this.mDisposedValue = true;
        }

        // Discard to managed object or resources that use in unmanaged object
        protected virtual void disposeManageResource() { }

        // Discard to unmanaged object that does not refer from other objects managed.
        protected virtual void disposeUnmanageResource() { }
        #endregion
    }

    /// <summary>
    /// The mail owns Obj: disposing the mail also disposes Obj if it is IDisposable, so a receiver
    /// must not keep Obj after disposing the mail.
    /// </summary>
    class ClsAudioRenderThreadMail : ClsThreadMail
    {
        #region Property
        public enum MailIDEnum
        {
            eStart,
            eStop,
            eTimeout,
        }
        public MailIDEnum Id { get; set; }
        public object Obj { get; set; }
        #endregion

        #region Function
        // Discard to managed object or resources that use in unmanaged object
        protected override void disposeManageResource()
        {
            if (this.Obj != null)
            {
                // Any payload type is accepted, and objects without IDisposable are simply
                // dropped.
                if (this.Obj is IDisposable)
                {
                    IDisposable objDetach = (IDisposable)this.Obj;
                    objDetach.Dispose();
                }
            }
        }
        #endregion

        #region Constructor
        public ClsAudioRenderThreadMail(MailIDEnum id, object obj)
        {
            this.Id = id;
            this.Obj = obj;
        }
        #endregion
    }
}
