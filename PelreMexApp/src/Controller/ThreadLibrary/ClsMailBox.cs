/*
 * Provides a thread-safe first-in, first-out mailbox. Producers call send, which enqueues under a
 * lock and signals an auto-reset event. A consumer calls receive, which takes the next item at
 * once or waits on that event up to a timeout. One lock object guards both the queue and the
 * disposed flag, so a send after Dispose is refused. Disposing drains the queue, disposes each
 * queued item that implements IDisposable, and closes the event.
 */
using System;
using System.Threading;

namespace PelreMex.App.Controller.ThreadLibrary
{
    /// <summary>
    /// メールボックス機能
    /// </summary>
    /// <remarks></remarks>
    internal class ClsMailBox : IDisposable
    {
        #region "IDisposable Support"
        protected bool mDisposedValue;
        /// <summary>
        /// The value -1 matches the infinite timeout that WaitOne accepts, so receive(INFINITE)
        /// waits until a mail arrives.
        /// </summary>
        public const int INFINITE = -1;// オリジナルの定義
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// オブジェクトの破棄
        /// </summary>
        /// <param name="disposing"></param>
        /// <remarks></remarks>
        protected void Dispose(bool disposing)
        {
            // Taking the same lock as send means no mail can be enqueued while the queue is being
            // drained.
            lock (mLockObj)
            {
                if (!this.mDisposedValue)
                {
                    if (disposing)
                    {
                        disposeManageResource();
                    }
                    disposeUnmanageResource();
                }
                this.mDisposedValue = true;
            }
        }

        /// <summary>
        /// マネージリソース開放処理
        /// </summary>
        /// <remarks></remarks>
        protected virtual void disposeManageResource()
        {
            int cnt = mQueue.Count;
            for (int i = 0; i < cnt; i++)
            {
                object obj = mQueue.Dequeue();
                if (obj != null && obj is IDisposable)
                {
                    IDisposable mail = (IDisposable)obj;
                    mail.Dispose();
                }
            }
            mReceiveEvent.Close();
        }

        /// <summary>
        /// アンマネージリソース開放処理
        /// </summary>
        /// <remarks></remarks>
        protected virtual void disposeUnmanageResource()
        {

        }
        #endregion

        /// <summary>メッセージキューのロック用</summary>
        private object mLockObj = new Object();
        /// <summary>メールを順次格納していくキュー</summary>  
        private System.Collections.Queue mQueue = new System.Collections.Queue();
        /// <summary>非送信中受信待ち合わせイベント</summary>
        private System.Threading.AutoResetEvent mReceiveEvent = new System.Threading.AutoResetEvent(false);

        public ClsMailBox()
        {
        }

        ~ClsMailBox()
        {
            Dispose(false);
        }

        /// <summary>
        /// メールスロットへメッセージを送信
        /// </summary>
        /// <param name="obj">格納するオブジェクト</param>
        /// <returns>True : 成功、False : 失敗</returns>
        /// <remarks></remarks>
        public bool send(object obj)
        {
            bool ret = false;

            lock (mLockObj)
            {
                // After Dispose the mail is not queued and false is returned, so the caller keeps
                // ownership of it.
                if (mDisposedValue == false)
                {
                    this.mQueue.Enqueue(obj);     // 格納
                    // The auto-reset event holds at most one signal, so several sends before a
                    // receive leave a single pending signal; receive therefore decides on the
                    // queue count, not on how often the event was set.
                    this.mReceiveEvent.Set();        // 選択中スレッドへのイベント通知
                    ret = true;
                }
            }
            return (ret);
        }

        /// <summary>
        /// メールスロットからメッセージを受信
        /// </summary>
        /// <param name="timeout">タイムアウト値</param>
        /// <returns>格納しているオブジェクトを戻す、空の場合はNothingを戻す</returns>
        /// <remarks></remarks>
        public object receive(int timeout)
        {
            object obj = null;

            int count;
            lock (mLockObj)
            {
                count = this.mQueue.Count;       // 格納数を取得
            }
            bool flg = false;
            // With items already queued the event is not waited on; with an empty queue and a
            // timeout of 0, receive returns null at once without waiting.
            if (count > 0)
            {
                // 格納している場合
                flg = true;
            }
            else if (timeout != 0)
            {
                // 格納していない場合
                flg = this.mReceiveEvent.WaitOne(timeout);
                // 格納数の取得でフラグが立ってEventがresetされていない場合の対応
                if (flg)
                {
                    // Example: two sends followed by two receives that find items through the
                    // count check leave the event still signaled; the next receive on an empty
                    // queue wakes at once, finds a count of 0 and must wait again for a real mail.
                    lock (mLockObj)
                    {
                        count = this.mQueue.Count;
                    }
                    if (count == 0)
                    {
                        flg = this.mReceiveEvent.WaitOne(timeout);
                    }
                }
            }

            // 指定時間内に受信した場合
            if (flg)
            {
                lock (mLockObj)
                {
                    // Another receiver may have taken the mail since the wait, so the queue is
                    // checked again and null is returned if it is empty.
                    if (mQueue.Count > 0)
                    {
                        // メールを取出して戻す
                        obj = this.mQueue.Dequeue();
                    }
                }
            }

            return (obj);
        }
    }
}
