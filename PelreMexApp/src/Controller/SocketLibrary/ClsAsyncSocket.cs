/*
 * Wraps a non-blocking TCP socket for a caller that polls it. connect opens a client connection
 * with a short wait, or adopts a socket that has already been accepted, and polling then
 * classifies the connection as closed, connecting, ready or in error. send loops until a whole
 * buffer is taken, and receive returns 0 at once when nothing is waiting. The two spooling methods
 * build on receive to collect either a fixed number of bytes or one line that ends in a given code
 * across several calls; both keep their partial data in mSpool and mSpoolSize, which close clears.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.IO;
using System.Threading;

namespace PelreMex.App.Controller.SocketLibrary
{
    /// <summary>
    /// 非同期ソケットクラス 
    /// </summary>
    class ClsAsyncSocket : IDisposable
    {
        /// <summary>
        /// Polling結果列挙体
        /// </summary>
        public enum PollingResultEnum
        {
            eClosed,        //クローズ状態
            eConnecting,    //未接続中
            eReady,         //通信可能
            eError          //エラー
        }

        /// <summary>
        /// Dispose(bool) runs the release hooks only while this is false, so a second Dispose does
        /// nothing.
        /// </summary>
        protected bool mDisposedValue = false;      //!< IDispose呼出しフラグ

        /// <summary>
        /// Set when connect succeeds or adopts a socket; polling uses it to report eConnecting
        /// instead of eClosed until a first eConnecting has been seen.
        /// </summary>
        protected bool mConnectReqFlg = false;      //!< 接続要求中フラグ
        /// <summary>
        /// Set by polling once an eConnecting result has been seen for the current request; it is
        /// cleared together with mConnectReqFlg.
        /// </summary>
        protected bool mConnectingFlg = false;      //!< 非同期接続処理中フラグ

        protected Socket mSocket = null;            //!< 通信ソケット オブジェクトハンドル
        /// <summary>
        /// This class writes it only on failures in connect, close, send and receive, so it may
        /// refer to an earlier call.
        /// </summary>
        protected int mErrorCode = 0;               //!< エラーコード
        /// <summary>
        /// Buffer for the fixed-size spooling mode. It is null when no spool is active, and is
        /// handed to the caller and reset once full. Line mode keeps an unended line in it.
        /// </summary>
        protected byte[] mSpool = null;             //!< スプールバッファ
        /// <summary>
        /// Bytes held in mSpool: the filled count in fixed mode, or the length of the unended line
        /// in line mode.
        /// </summary>
        protected int mSpoolSize = 0;               //!< スプールサイズ

        /// <summary>
        /// エラーコード変数にアクセスする為のプロパティ
        /// </summary>
        public int ErrorCode
        {
            get { return mErrorCode; }              //取得処理
            protected set { mErrorCode = value; }    //設定処理
        }

        /// <summary>
        /// 接続時のタイムアウト時間を変更する為のプロパティ
        /// </summary>
        public int ConnectTimeOut { get; set; }

        protected int DEF_CONNECTTIMEOUT = 30;                  //!< 接続時のタイムアウト時間のデフォルト値
        /// <summary>
        /// ConnectTimeOut is divided by this to get the number of 10 ms waits in connect, e.g. 30 /
        /// 10 = 3 waits, about 30 ms.
        /// </summary>
        protected int DEF_CONNECTTIMEOUT_UNIT = 10;             //!< 接続時のタイムアウト単位時間

        /// <summary>
        /// コンストラクタ処理
        /// </summary>
        public ClsAsyncSocket()
            : base()
        {
            ConnectTimeOut = DEF_CONNECTTIMEOUT;
        }

        /// <summary>
        /// コンストラクタ処理(サーバー用)
        /// </summary>
        public ClsAsyncSocket(Socket acceptsock)
        {
            // Adopts an accepted socket and makes it non-blocking; this constructor leaves
            // ConnectTimeOut at 0 and sets no request flags, whereas connect(Socket) does set
            // them.
            mSocket = acceptsock;
            mSocket.Blocking = false;
        }

        /// <summary>
        /// デストラクタ処理
        /// </summary>
        ~ClsAsyncSocket()
        {
            // Dispose(false) skips disposeManageResource, so the finalizer does not close the
            // socket.
            Dispose(false);
        }

        /// <summary>
        /// IDisposableインターフェイスメンバ関数
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposableインターフェイス処理の実体
        /// </summary>
        /// <remarks>
        /// 派生クラスで呼ばれる
        /// </remarks>
        /// <param name="disposing">True:User call to this method,False:Garbage Collection</param>
        protected void Dispose(bool disposing)
        {
            if (!mDisposedValue)
            {
                if (disposing)
                {
                    //マネージ リソースの解放
                    disposeManageResource();
                }
                //アンマネージ リソースの解放
                disposeUnmanageResource();
            }
            mDisposedValue = true;
        }

        /// <summary>
        /// マネージ リソースを明示的に解放する時に使用するメソッド
        /// </summary>
        /// <remarks>
        /// 派生クラスでオーバーライドされる
        /// </remarks>
        protected virtual void disposeManageResource()
        {
            // The socket may already be null after close or after a failed connect.
            if (mSocket != null)
            {
                mSocket.Close();
                mSocket = null;
            }
        }

        /// <summary>
        /// アンマネージ リソースを明示的に解放する時に使用するメソッド
        /// </summary>
        /// <remarks>
        /// 派生クラスでオーバーライドされる
        /// </remarks>
        protected virtual void disposeUnmanageResource()
        {
        }

        /// <summary>
        /// 接続関数
        /// </summary>
        /// <param name="hostname">接続先ホスト名</param>
        /// <param name="port">接続先ポート番号</param>
        /// <returns>True:成功,false:失敗</returns>
        public bool connect(string hostname, int port)
        {
            bool rc = false;

            // While a socket exists, connect does nothing and returns false, so close must be
            // called before reconnecting.
            if (mSocket == null)
            {
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);     //通信ソケット オブジェクトハンドルの作成
                mSocket.Blocking = false;                                                                   //ノンブロッキング モード
                try
                {
                    // A connect that completes at once counts as success, like the asynchronous
                    // success path.
                    mSocket.Connect(hostname, port);                                                        //ソケット接続処理
                    mConnectReqFlg = true;
                    rc = true;
                }
                catch (SocketException ex)
                {
                    try
                    {
                        // WouldBlock means the connection is still in progress, so Connected is
                        // checked every 10 ms for ConnectTimeOut / DEF_CONNECTTIMEOUT_UNIT rounds.
                        // With the default 30 that is 3 rounds, about 30 ms, and a ConnectTimeOut
                        // under 10 gives 0 rounds and a single check. If the socket is still not
                        // connected it is closed and false is returned, without setting ErrorCode.
                        if (ex.ErrorCode == (int)SocketError.WouldBlock)
                        {
                            //リモートホストへの非同期接続処理中
                            int loopcount = this.ConnectTimeOut / DEF_CONNECTTIMEOUT_UNIT;
                            while ((mSocket != null) && (!mSocket.Connected) && (loopcount > 0))
                            {
                                loopcount--;
                                System.Threading.Thread.Sleep(10);
                            }
                            if ((mSocket != null) && (mSocket.Connected))
                            {
                                //非同期接続処理成功
                                mConnectReqFlg = true;
                                mConnectingFlg = false;
                                rc = true;
                            }
                            else
                            {
                                //非同期接続処理失敗
                                if (mSocket != null)
                                {
                                    mSocket.Close();
                                    mSocket = null;
                                }
                                mConnectReqFlg = false;
                                mConnectingFlg = false;
                                rc = false;
                            }
                            
                        }
                        else
                        {
                            // Any other socket error closes the socket, clears both flags and
                            // keeps the exception's error code.
                            mSocket.Close();
                            mSocket = null;
                            mConnectReqFlg = false;
                            mConnectingFlg = false;
                            rc = false;

                            ErrorCode = ex.ErrorCode;
                        }
                    }
                    catch (Exception)
                    {
                        //非同期接続処理失敗
                        if (mSocket != null)
                        {
                            // An exception raised while recovering also closes the socket;
                            // ErrorCode takes the code of the original connect exception.
                            mSocket.Close();
                            mSocket = null;
                        }
                        mConnectReqFlg = false;
                        mConnectingFlg = false;
                        rc = false;

                        ErrorCode = ex.ErrorCode;
                    }
                }
            }

            return (rc);
        }

        /// <summary>
        /// 接続関数(AcceptSocket時)
        /// </summary>
        /// <param name="socket">Acceptしたソケット</param>
        /// <returns>True:成功,false:失敗</returns>
        public bool connect(Socket socket)
        {
            bool rc = false;

            // An existing socket is kept and false is returned. The adopted socket's blocking mode
            // is left as it is, and polling counts it as a pending request.
            if (mSocket == null)
            {
                //通信ソケットハンドルにセットする
                mSocket = socket;

                //リモートホストへの非同期接続処理完了として扱う
                mConnectReqFlg = true;
                mConnectingFlg = false;
                rc = true;
            }

            return (rc);
        }

        /// <summary>
        /// クローズ関数
        /// </summary>
        public void close()
        {
            // A SocketException from Shutdown only records ErrorCode; the finally block still
            // clears the spool state, closes the socket and clears both flags.
            if (mSocket != null)
            {
                try
                {
                    //リモートホストに対して未送信データを送信し接続を切る。
                    if (mSocket.Connected)
                    {
                        mSocket.Shutdown(SocketShutdown.Both);
                    }
                }
                catch (SocketException ex)
                {
                    ErrorCode = ex.ErrorCode;
                }
                finally
                {
                    //受信スプール状態クリア
                    mSpool = null;                              //!< スプールバッファ
                    mSpoolSize = 0;                             //!< スプールサイズ

                    if (mSocket != null)
                    {
                        mSocket.Close();                      //通信ソケット オブジェクトハンドルのクローズ
                        mSocket = null;
                    }
                    mConnectReqFlg = false;
                    mConnectingFlg = false;
                }
            }
        }

        /// <summary>
        /// ポーリング処理
        /// </summary>
        public PollingResultEnum polling()
        {
            PollingResultEnum rc = PollingResultEnum.eError;
            bool checkread = false;
            bool checkwrite = false;
            bool checkerror = false;
            bool disconnect = false;

            //ソケットの状態を調べる際は1マイクロ秒(0.000001秒)でチェック
            if (mSocket != null)
            {
                try
                {
                    //FIN受信によるソケットの切断チェック
                    disconnect = ((!mSocket.Poll(1, SelectMode.SelectRead)) || (mSocket.Available != 0)) ? false : true;

                    checkread = mSocket.Poll(0, SelectMode.SelectRead);
                    checkwrite = mSocket.Poll(0, SelectMode.SelectWrite);
                    checkerror = mSocket.Poll(0, SelectMode.SelectError);
                }
                catch (SocketException)
                {
                    //CloseWaitの処理
                    disconnect = true;
                }
                // This check is made even after a poll exception. E.g. readable with 5 bytes
                // Available and no error gives eReady, readable with 0 bytes gives eClosed, and a
                // socket that is neither readable nor writable and has no error gives eConnecting.
                // Every result other than eConnecting clears the request flags.
                if (mSocket.Connected)
                {
                    //RecevingもしくはSendingに対してのチェック
                    if ((checkread || checkwrite) && (!checkerror) && (!disconnect))
                    {
                        rc = PollingResultEnum.eReady;

                        mConnectReqFlg = false;
                        mConnectingFlg = false;
                    }
                    else
                    {
                        if (disconnect)
                        {
                            rc = PollingResultEnum.eClosed;
                            mConnectReqFlg = false;
                            mConnectingFlg = false;
                        }
                        else if (!checkerror)
                        {
                            rc = PollingResultEnum.eConnecting;
                        }
                        else
                        {
                            rc = PollingResultEnum.eError;
                            mConnectReqFlg = false;
                            mConnectingFlg = false;
                        }
                    }
                }
                else
                {
                    //確立されていないソケットにPolling処理を行い例外の発生を最低限に抑える。
                    if (checkerror)
                    {
                        // Without a connection only the error poll is acted on, and it gives
                        // eError and clears the flags.
                        rc = PollingResultEnum.eError;
                        mConnectReqFlg = false;
                        mConnectingFlg = false;
                    }
                }

            }
            else
            {
                rc = PollingResultEnum.eClosed;
            }

            //非同期接続要求中
            if (mConnectReqFlg && (!mConnectingFlg))
            {
                // While a request is pending and not yet seen as connecting, eClosed is reported
                // as eConnecting; the first eConnecting sets mConnectingFlg, so later polls report
                // their result unchanged.
                if (rc == PollingResultEnum.eClosed)
                {
                    rc = PollingResultEnum.eConnecting;
                }
                else if (rc == PollingResultEnum.eConnecting)
                {
                    //非同期接続中に更新
                    mConnectingFlg = true;
                }
            }

            return (rc);
        }

        /// <summary>
        /// 送信関数
        /// </summary>
        /// <param name="buffer">送信バッファ</param>
        /// <returns>True:成功,false:失敗</returns>
        public bool send(byte[] buffer)
        {
            bool rc = false;
            int sendsize = 0;

            // With no socket, or a socket that is not connected, nothing is sent and false is
            // returned.
            if (mSocket != null)
            {
                //接続確認
                if (mSocket.Connected)
                {
                    try
                    {
                        // Keeps sending until the whole buffer is accepted. Each partial send
                        // copies the unsent tail into a new array. For example, 100 bytes with 60
                        // sent leaves a 40-byte buffer for the next pass. While the send buffer is
                        // full, nothing is taken and the rest is sent again after 10 ms.
                        while (buffer.Length > 0)
                        {
                            try
                            {
                                sendsize = mSocket.Send(buffer);
                            }
                            catch (SocketException ex) when (ex.SocketErrorCode == SocketError.WouldBlock)
                            {
                                System.Threading.Thread.Sleep(10);
                                continue;
                            }
                            if (sendsize < buffer.Length)
                            {
                                //一部送信した場合送信バッファのサイズ分、送信バッファを変更して、送信を行う
                                int tmpbufferlen = buffer.Length - sendsize;
                                byte[] tmpbuffer = new byte[tmpbufferlen];
                                Buffer.BlockCopy(buffer, sendsize, tmpbuffer, 0, tmpbufferlen);
                                buffer = tmpbuffer;
                            }
                            else
                            {
                                //全て送信出来た
                                rc = true;
                                break;
                            }
                        }
                    }
                    catch (SocketException ex)
                    {
                        // Any other socket error ends the loop and returns false; bytes already
                        // sent stay sent.
                        rc = false;
                        ErrorCode = ex.ErrorCode;
                    }
                }
            }

            return (rc);
        }

        /// <summary>
        /// 受信関数
        /// </summary>
        /// <param name="buffer">受信バッファ</param>
        /// <returns>1以上:受信完了,0:未受信中,-1:エラー発生</returns>
        public int receive(byte[] buffer)
        {
            int rc = -1;                                      // 戻り値初期化

            if (mSocket != null)
            {
                if (mSocket.Connected)
                {
                    try
                    {
                        // Receive is called only when Available is positive, so a call with
                        // nothing waiting returns 0 at once; it reads at most buffer.Length bytes
                        // and leaves the rest for the next call, and -1 means no connection or a
                        // socket error.
                        if (mSocket.Available > 0)
                        {
                            rc = mSocket.Receive(buffer);      // 受信データ有
                        }
                        else
                        {
                            rc = 0;                             // 受信データ無
                        }
                    }
                    catch (SocketException ex)
                    {
                        ErrorCode = ex.ErrorCode;
                        rc = -1;                              // エラー
                    }
                }
            }

            return (rc);
        }

        /// <summary>
        /// スプーリング処理
        /// </summary>
        /// <param name="spoolsize">スプールサイズ(初回）</param>
        /// <param name="buffer">受信バッファ</param>
        /// <returns>+:受信したデータ数,0:未受信中,-1:エラー発生</returns>
        public int spooling(int spoolsize, out byte[] buffer)
        {
            int len = -1;

            buffer = null;

            // A positive spoolsize starts a new spool and discards any unfinished one; later calls
            // pass 0 to keep filling it. With no spool and a spoolsize of 0, -1 is returned and
            // buffer stays null.
            if (spoolsize > 0)
            {
                mSpool = new byte[spoolsize];
                mSpoolSize = 0;
            }

            if (mSpool != null)
            {
                //受信動作
                //受信バッファの常時確認
                byte[] buff;
                // Reading at most the remaining room keeps the spool from overflowing and leaves
                // later bytes in the socket, e.g. a 100-byte spool holding 60 reads up to 40.
                int remainlen = mSpool.Length - mSpoolSize;
                buff = new byte[remainlen];

                // A receive error returns -1 but keeps the partial spool for later calls.
                int receivelen = receive(buff);
                if (receivelen > 0)
                {
                    //受信領域確保
                    Buffer.BlockCopy(buff, 0, mSpool, mSpoolSize, receivelen);
                    mSpoolSize += receivelen;

                    //スプールバッファのサイズ確認
                    if (mSpoolSize >= mSpool.Length)
                    {
                        //受信完
                        //受信バッファのサイズとスプールバッファのサイズが同サイズになった場合の動作
                        //呼出し先へ受信データを渡す為、一時的に受信完やバッファ変数に記録する
                        //次回に受信したデータの領域を確保するためにスプールバッファを破棄し、再保持できるようにする。
                        buffer = mSpool;
                        mSpool = null;
                        mSpoolSize = 0;
                    }
                    // The return value is this call's byte count, not the total, and buffer is set
                    // only on the call that fills the spool. E.g. with a 100-byte spool, a call
                    // taking 60 returns 60 with buffer null, and the next taking 40 returns 40
                    // with the full 100-byte buffer.
                    len = receivelen;
                }
                else if (receivelen == 0)
                {
                    //受信中
                    len = receivelen;
                }
                else
                {
                    //受信エラー
                    len = receivelen;

                }
            }

            return (len);
        }

        /// <summary>
        /// スプーリング処理(ラインモード)
        /// </summary>
        /// <param name="endCode">行終端コード</param>
        /// <param name="buffer">受信バッファ</param>
        /// <returns>+:受信したデータ数,0:未受信中,-1:エラー発生</returns>
        public int spooling(byte[] endCode, out byte[] buffer)
        {
            //okだけ受信したい場合はラインモードにして終端記号を"\n"にして実現する。
            int len = -1;

            // endBuffer is a sliding window of the last endCode.Length bytes received, compared
            // with endCode after each byte.
            byte[] endBuffer = new byte[endCode.Length];
            byte[] receivedData;
            bool endData = false;
            int receivelen = 1;
            MemoryStream s = null;

            // One byte is read per receive, so nothing after the end code is taken from the socket
            // and the next line stays there for the next call.
            receivedData = new byte[1];

            //受信領域作成
            s = new MemoryStream();
            // The bytes of a line not yet ended when a call returned 0 are kept in mSpool, and the
            // next call goes on from them, window included.
            if (mSpool != null)
            {
                s.Write(mSpool, 0, mSpoolSize);
                // The window is rebuilt from the tail of the carried bytes, right-aligned, so an
                // end code split across calls is still found. E.g. with end code CR LF and "ok" CR
                // carried, the window becomes "k" CR, and an LF on the next call completes the
                // match.
                int keep = Math.Min(endBuffer.Length, mSpoolSize);
                Buffer.BlockCopy(mSpool, mSpoolSize - keep, endBuffer, endBuffer.Length - keep, keep);
            }
            else
            {
                mSpoolSize = 0;
            }

            buffer = null;

            //受信データの確保
            if (receivedData != null)
            {
                do
                {
                    //1byteずつ確認
                    receivelen = receive(receivedData);
                    // A result of 0 (nothing waiting) or -1 (error) ends the loop before any byte
                    // is stored.
                    if (receivelen <= 0)
                        break;
                    s.Write(receivedData, 0, receivelen);
                    mSpoolSize += receivelen;

                    //終端記号確認
                    for (int i = 1; i < endBuffer.Length; i++)
                    {
                        endBuffer[i - 1] = endBuffer[i];
                    }
                    endBuffer[endBuffer.Length - 1] = receivedData[0];
                    endData = true;
                    for (int loopCnt = 0; loopCnt < endBuffer.Length; loopCnt++)
                    {
                        if (endCode[loopCnt] != endBuffer[loopCnt])
                        {
                            endData = false;
                            break;
                        }
                    }
                } while (!endData);     //終端コードが見つかるか、エラーが発生したら終了

                // The returned line includes the end code, and len also counts carried bytes. E.g.
                // with end code LF and bytes o, k, LF, buffer holds those 3 bytes and 3 is
                // returned.
                if (endData)
                {
                    s.Seek(0, SeekOrigin.Begin);
                    buffer = s.ToArray();

                    len = mSpoolSize;
                    mSpool = null;
                    mSpoolSize = 0;
                }
                else if (receivelen == 0)
                {
                    //未受信中
                    len = receivelen;
                    // Nothing is waiting, so the partial line goes to mSpool with mSpoolSize
                    // already counting it, and 0 is returned.
                    mSpool = s.ToArray();
                }
                else
                {
                    //受信エラー
                    len = -1;
                    // A receive error drops the partial line and returns -1.
                    mSpool = null;
                }
            }

            //メモリストリーム開放
            if(s != null)
            {
                s.Dispose();
                s = null;
            }
            return (len);
        }
    }
}
