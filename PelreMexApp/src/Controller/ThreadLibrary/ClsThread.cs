using System;
using System.Threading;
using System.Windows;

namespace PelreMex.App.Controller.ThreadLibrary
{
    using PelreMex.App.Model.Data;

    /// <summary>
    /// スレッドを実現する抽象クラス
    /// </summary>
    public abstract class ClsThread
    {
        /// <summary>
        /// タイムアウト指定
        /// </summary>
        public const int INFINITE = -1;


        /// <summary>
        /// スレッドオブジェクト
        /// </summary>
        Thread mThread;

        /// <summary>
        /// スレッドの走行制御フラグ
        /// </summary>
        int mTermFlg; //非0ならばスレッド停止

        /// <summary>
        /// 表示ウィンドウオブジェクト
        /// </summary>
        protected Window mTargetForm;

        /// <summary>
        /// スレッドメインルーチン
        /// </summary>
        /// <returns>true:ループ継続、false:ループ終了</returns>
        protected abstract bool run();

        /// <summary>
        /// イベント通知メソッド
        /// </summary>
        /// <param name="id">イベントID</param>
        /// <param name="objarray">通知するデータ</param>
        protected abstract void postEvent(int id, object[] objarray);

        /// <summary>
        /// スレッド名
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        string mName = String.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ClsThread()
        {
            mTargetForm = null;
            mThread = null;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~ClsThread()
        {
        }

        /// <summary>
        /// スレッド本体
        /// </summary>
        void threadBody()
        {
            do
            {
                // Exchange reads the stop flag and clears it in one step, so one stop request ends
                // the loop once and leaves the flag at 0.
                if (Interlocked.Exchange(ref mTermFlg, 0) != 0)
                {
                    return;
                }
            } while (run());
        }

        /// <summary>
        /// イベント通知メソッドを呼び出す。
        /// </summary>
        /// <param name="id">イベントＩＤ</param>
        /// <param name="objarray">通知するデータ</param>
        protected void fireEvent(int id, object[] objarray)
        {
            if (mTargetForm != null)
            {
                // Errors from the dispatcher call are swallowed so a closed window does not break
                // the worker thread.
                try
                {
                    //画面プロセスからコール
                    if (mTargetForm.Dispatcher.CheckAccess())
                    {
                        postEvent(id, objarray);
                    }
                    //この処理はスレッドからコール
                    else
                    {
                        // From a worker thread, postEvent is queued on the window's dispatcher so
                        // it runs on the UI thread; BeginInvoke does not wait for it.
                        mTargetForm.Dispatcher.BeginInvoke((FireEventDelegate)postEvent, new object[] { id, objarray });
                    }
                }
                catch (Exception)
                {
                    //try catch delegate if form have been closed
                }
            }
        }

        /// <summary>
        /// スレッドの動作状態を返す。
        /// </summary>
        /// <returns>true:動作中、false:動作中でない</returns>
        public bool isRunning()
        {
            bool ret = false;

            if (mThread != null)
            {
                // A thread that was created but has finished reports not running, so it may be
                // opened or started again.
                ret = mThread.IsAlive;
            }
            return ret;
        }

        /// <summary>
        /// スレッドを起動するための初期化等を行う。
        /// </summary>
        /// <param name="targetform">下位からのイベントを表示する画面オブジェクト</param>
        /// <returns>true:成功、false:失敗</returns>
        public virtual bool Open(Window targetform)
        {
            bool ret = false;

            // A window cannot be swapped while the thread runs; Open returns false in that case.
            if (isRunning() == false)
            {
                mTargetForm = targetform;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// スレッドの動作状態を返す。
        /// </summary>
        /// <returns>true:成功、false:失敗</returns>
        public virtual bool Close()
        {
            bool ret = false;

            // Close only succeeds once the thread has ended; otherwise nothing is cleared and
            // false is returned.
            if (isRunning() == false)
            {
                mTargetForm = null;
                mThread = null;
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// スレッドを起動する。
        /// </summary>
        /// <returns>true:成功、false:失敗</returns>
        public bool startThread()
        {
            bool ret = false;

            if (isRunning() == false)
            {
                // Clears any stop request left over from earlier, so the new thread does not quit
                // at once.
                Interlocked.Exchange(ref mTermFlg, 0);
                mThread = new Thread(new ThreadStart(threadBody));
                mThread.Start();
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// スレッドを停止する
        /// </summary>
        /// <param name="timeout">タイムアウト値。-1のときは無期限。</param>
        /// <returns>true:成功、false:失敗</returns>
        public bool stopThread(int timeout)
        {
            bool ret = false;

            if (isRunning() == true)
            {
                // Sets the stop flag, which the thread checks only between run() calls; a run()
                // blocked waiting is not woken by this.
                Interlocked.Increment(ref mTermFlg);
                // A timeout of 0 does not wait and reports success straight after setting the flag;
                // INFINITE (-1) waits until the thread has ended.
                if (timeout > 0 || timeout == INFINITE)
                {
                    ret = mThread.Join(timeout);
                }
                else
                {
                    ret = true;
                }
            }
            else
            {
                ret = true;
            }
            return ret;

        }

        /// <summary>
        /// スレッドを強制停止する
        /// </summary>
        public void abortThread()
        {
            if (isRunning() == true)
            {
                // Thread.Abort raises ThreadAbortException inside the thread, wherever it is at
                // that moment.
                mThread.Abort();
                mThread = null;
            }
        }

        /// <summary>
        /// スレッドの終了を待つ
        /// </summary>
        /// <param name="timeout">タイムアウト値。-1のときは無期限</param>
        /// <returns>true:正常終了、false:待機時間タイムアウト</returns>
        public bool joinThread(int timeout)
        {
            bool ret = false;

            if (isRunning() == true)
            {
                // With a timeout of 0 nothing is waited for and false is returned while the thread
                // is still running; INFINITE (-1) waits until it has ended.
                if (timeout > 0 || timeout == INFINITE)
                {
                    ret = mThread.Join(timeout);
                }
            }
            else
            {
                ret = true;
            }
            return ret;

        }
        /// <summary>
	    /// イベント通知メソッドのデリゲート
	    /// </summary>
	    /// <param name="id">イベントＩＤ</param>
	    /// <param name="objarray">通知するデータ</param>
	    private delegate void FireEventDelegate(int id, object[] objarray);

	}
}
