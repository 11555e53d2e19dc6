/*
 * Wraps a non-blocking IPv4 UDP socket that binds to a port, can join a multicast group, sends
 * datagrams, and receives them either by polling or through a self-renewing asynchronous receive
 * loop. connect creates and binds the socket, and it starts the loop only if a RecvNotifyHandler
 * is already subscribed. Each completed receive copies the bytes out, posts the handler to the
 * TargetForm window's dispatcher, and queues the next receive. close and Dispose close the socket,
 * so the next re-arm fails and the loop ends. SocketExceptions in connect, close, send and both
 * receive methods are caught, and their codes are stored in ErrorCode.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Windows;
using System.Threading;

namespace PelreMex.App.Controller.SocketLibrary
{
    /// <summary>
    /// RecvData is a new array sized to the datagram, separate from the shared receive buffer, so a
    /// handler can keep it after returning.
    /// </summary>
    class AsyncUdpSocketEventArgs : EventArgs
    {
        #region Property
        public byte[] RecvData { get; set; }
        public EndPoint RemoteEP { get; set; }
        #endregion

        #region Constructor
        public AsyncUdpSocketEventArgs()
        {
            this.RecvData = null;
            this.RemoteEP = null;
        }
        #endregion
    }

    class ClsAsyncUdpSocket : IDisposable
    {
        #region Constant value
        /// <summary>
        /// Default receive buffer size in bytes. The constructor copies it into MaxDataSize, which
        /// connect reads when it allocates the buffer.
        /// </summary>
        const int MAX_DATASIZE = 512;
        #endregion

        #region Delegates
        public delegate void RecvNotifyHandlerDelegate(object sender, AsyncUdpSocketEventArgs e);
        #endregion

        #region Event
        private RecvNotifyHandlerDelegate mRecvNotifyHandler;
        /// <summary>
        /// Subscribe before calling connect. The asynchronous receive is started only if a handler
        /// is present when connect runs; a later subscription does not start it.
        /// </summary>
        public event RecvNotifyHandlerDelegate RecvNotifyHandler
        {
            add
            {
                RecvNotifyHandlerDelegate handler = mRecvNotifyHandler;
                RecvNotifyHandlerDelegate assumed;

                // Lock-free add: combine value with the last snapshot of the field, then
                // CompareExchange the result in only if the field still holds that snapshot. If
                // another thread changed it in between, the returned value becomes the new
                // snapshot and the loop retries, so no concurrent add or remove is lost.
                do
                {
                    assumed = handler;
                    RecvNotifyHandlerDelegate desired =
                          (RecvNotifyHandlerDelegate)Delegate.Combine(assumed, value);
                    handler = Interlocked.CompareExchange(
                        ref mRecvNotifyHandler, desired, assumed);

                } while (handler != assumed);
            }

            remove
            {
                RecvNotifyHandlerDelegate handler = mRecvNotifyHandler;
                RecvNotifyHandlerDelegate assumed;

                // Mirrors add, using Delegate.Remove under the same compare-and-retry loop.
                // Removing a handler that was never added leaves the list unchanged.
                do
                {
                    assumed = handler;
                    RecvNotifyHandlerDelegate desired =
                          (RecvNotifyHandlerDelegate)Delegate.Remove(assumed, value);
                    handler = Interlocked.CompareExchange(
                        ref mRecvNotifyHandler, desired, assumed);

                } while (handler != assumed);
            }
        }
        #endregion

        #region Member variable
        protected bool mDisposedValue;		// Discard to redundant invocation detection
        protected Socket mSocket;
        /// <summary>
        /// Holds the code of the last caught SocketException. Successful calls never clear it, so
        /// an old code can remain after a later success.
        /// </summary>
        protected int mErrorCode;
        /// <summary>
        /// The shared receive buffer of MaxDataSize bytes. connect allocates it and close sets it
        /// to null; both the asynchronous callback and the out overload of receive read from it.
        /// </summary>
        protected byte[] mRecvBuff;
        /// <summary>
        /// The local bind endpoint. It is also passed by ref as the endpoint argument of every
        /// BeginReceiveFrom, and connect replaces it with the actual bound endpoint when port 0 was
        /// requested.
        /// </summary>
        protected EndPoint mLocalEP;
        protected Window mTargetForm;
        #endregion

        #region Property
        /// <summary>
        /// The window whose Dispatcher runs the receive handler. While it is null, received
        /// datagrams are dropped, but the receive loop keeps running.
        /// </summary>
        public Window TargetForm
        {
            get { return this.mTargetForm; }
            set { mTargetForm = value; }
        }
        public int ErrorCode
        {
            get { return mErrorCode; }
            protected set { mErrorCode = value; }
        }
        /// <summary>
        /// Changing this affects only the next connect, because the buffer is sized from it only
        /// there.
        /// </summary>
        public int MaxDataSize { get; set; }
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
        public ClsAsyncUdpSocket()
        {
            this.MaxDataSize = MAX_DATASIZE;
        }

        //Destructor
        ~ClsAsyncUdpSocket()
        {
            // Set false. 
            this.Dispose(false);
        }
        #endregion

        #region Function
        // Discard the object
        protected void Dispose(bool disposing)
        {
            if (!this.mDisposedValue) // Discard to managed object or resources that use in unmanaged object is invalid.
            {
                // Only an explicit Dispose closes the socket. The finalizer path passes false and
                // runs only disposeUnmanageResource, which is empty here.
                if (disposing)
                {
                    // Discard to managed object or resources that use in unmanaged object.
                    this.disposeManageResource();
                }
                // Discard to unmanaged object of unmanaged object and allocated shared resources.
                this.disposeUnmanageResource();
            }
            // The flag is set on every call, so a second Dispose finds it set and releases
            // nothing.
            this.mDisposedValue = true;
        }

        // Discard to managed object or resources that use in unmanaged object
        protected virtual void disposeManageResource()
        {
            if (this.mSocket != null)
            {
                this.mSocket.Close();
                this.mSocket = null;
            }
        }

        // Discard to unmanaged object that does not refer from other objects managed.
        protected virtual void disposeUnmanageResource() { }

        public bool connect(ref int port, string multicastaddress)
        {
            bool bret = false;

            // Calling connect while a socket exists does nothing and returns false; close must run
            // first to rebind.
            if (this.mSocket == null)
            {
                // Create the Socket for sending data
                this.mSocket = new Socket(AddressFamily.InterNetwork,
                    SocketType.Dgram, ProtocolType.Udp);
                // Non-blocking mode keeps SendTo and ReceiveFrom from stalling the caller. A
                // would-block condition surfaces as a SocketException instead.
                this.mSocket.Blocking = false;
             
                try
                {
                    this.mLocalEP = new IPEndPoint(IPAddress.Any, port);
                    this.mSocket.Bind(this.mLocalEP);
                    // Port 0 lets the system choose a free port. The chosen number is written back
                    // through the ref argument and kept in mLocalEP, so the caller learns which
                    // port to advertise.
                    if (port == 0)
                    {
                        IPEndPoint getEP = (IPEndPoint)this.mSocket.LocalEndPoint;
                        port = getEP.Port;
                        this.mLocalEP = getEP;
                    }
                    // A null or empty address skips the multicast join. The address goes through
                    // IPAddress.Parse, whose format errors are not SocketExceptions and so are not
                    // handled by the catch below.
                    if (!String.IsNullOrEmpty(multicastaddress))
                    {
                        this.mSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse(multicastaddress)));
                    }
                    this.mRecvBuff = new byte[this.MaxDataSize];
                    // With no subscriber at this point, only the polling receive methods can read
                    // from the socket.
                    if(this.mRecvNotifyHandler != null)
                    {
                        this.mSocket.BeginReceiveFrom(this.mRecvBuff, 0, this.mRecvBuff.Length, SocketFlags.None, ref this.mLocalEP, new AsyncCallback(this.ReceiveFromDataCallback), mSocket);
                    }
                    bret = true;
                }
                catch (SocketException se)
                {
                    // A SocketException from bind, join or the first BeginReceiveFrom closes and
                    // discards the new socket, so a later connect starts over with mSocket null.
                    this.mSocket.Close();
                    this.mSocket = null;
                    bret = false;
                    this.ErrorCode = se.ErrorCode;
                }
            }
            return bret;
        }

        void ReceiveFromDataCallback(IAsyncResult ar)
        {
            try
            {
                // A placeholder that EndReceiveFrom overwrites with the sender's address.
                EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);
                // The socket is taken from AsyncState rather than mSocket, so the callback keeps
                // using the socket it was started on even after close sets mSocket to null.
                Socket handle = (Socket)ar.AsyncState;

                int bytesRead = 0;
                try
                {
                    bytesRead = handle.EndReceiveFrom(ar, ref remoteEP);
                }
                catch (SocketException se)
                {
                    // A datagram too long for the buffer, or a reset reported after a send, ends
                    // only this receive: the error is kept and the next receive is queued below.
                    this.ErrorCode = se.ErrorCode;
                }
                RecvNotifyHandlerDelegate handler = this.mRecvNotifyHandler;
                // Nothing is posted for an empty or failed read (bytesRead stays 0), when there is
                // no subscriber, or when there is no target window. The handler was read once into
                // a local, so an unsubscribe between the check and the call cannot null it.
                if ((bytesRead > 0) && (handler != null) && (this.mTargetForm != null))
                {
                    AsyncUdpSocketEventArgs e = new AsyncUdpSocketEventArgs();
                    // The bytes get their own array because the receive queued below reuses
                    // mRecvBuff, possibly before the dispatcher has run the handler.
                    e.RecvData = new byte[bytesRead];
                    Buffer.BlockCopy(this.mRecvBuff, 0, e.RecvData, 0, e.RecvData.Length);
                    e.RemoteEP = remoteEP;
                    // BeginInvoke queues the call on the window's dispatcher thread and returns at
                    // once, so handlers run on that thread without holding up the receive loop.
                    this.mTargetForm.Dispatcher.BeginInvoke(handler, new object[] { this, e });
                }

                // Re-arms the receive on the same socket. If this throws, for example because the
                // socket has been closed or the buffer cleared, the outer catch ends the loop
                // without reporting anything.
                handle.BeginReceiveFrom(this.mRecvBuff, 0, this.mRecvBuff.Length, SocketFlags.None, ref this.mLocalEP, new AsyncCallback(this.ReceiveFromDataCallback), handle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does nothing when there is no socket. Otherwise the finally block clears the buffer and
        /// closes the socket even if Shutdown throws, and a later connect can create a new socket.
        /// </summary>
        public void close()
        {
            if (this.mSocket != null)
            {
                try
                {
                    if (this.mSocket.Connected)
                    {
                        this.mSocket.Shutdown(SocketShutdown.Both);
                    }
                }
                catch(SocketException se)
                {
                    this.ErrorCode = se.ErrorCode;
                }
                finally
                {
                    this.mRecvBuff = null;
                    this.mSocket.Close();
                    this.mSocket = null;
                }
            }
        }

        /// <summary>
        /// Returns true only when the whole buffer has been handed to SendTo. An empty buffer skips
        /// the loop and returns false, as does a missing socket.
        /// </summary>
        public bool send(byte[] buffer, EndPoint remoteEP)
        {
            bool bret = false;

            if (this.mSocket != null)
            {
                try
                {
                    while (buffer.Length > 0)
                    {
                        int iByteSend = this.mSocket.SendTo(buffer, remoteEP);
                        // If SendTo reports fewer bytes than it was given, the rest is copied into
                        // a new array and sent as a further datagram. Example: with 600 bytes and
                        // 400 sent, remainData holds the 200 bytes that began at offset 400.
                        if (iByteSend < buffer.Length)
                        {
                            int iByteSendRemain = buffer.Length - iByteSend;
                            byte[] remainData = new byte[iByteSendRemain];
                            Buffer.BlockCopy(buffer, iByteSend, remainData, 0, iByteSendRemain);
                            buffer = remainData;
                        }
                        else
                        {
                            bret = true;
                            break;
                        }
                    }
                }
                catch (SocketException se)
                {
                    bret = false;
                    this.ErrorCode = se.ErrorCode;
                }
            }
            return bret;
        }

        /// <summary>
        /// Polling receive. Returns -1 when there is no socket or on a SocketException, 0 when
        /// nothing is queued, and otherwise the byte count written into buffer from offset 0, with
        /// remoteEP set to the sender.
        /// </summary>
        public int receive(byte[] buffer, ref EndPoint remoteEP)
        {
            int iByteRecv = -1;

            if (this.mSocket != null)
            {
                try
                {
                    // Checking Available first means the non-blocking ReceiveFrom is called only
                    // when data is waiting, so an empty queue returns 0 instead of raising a
                    // would-block error.
                    if (mSocket.Available > 0)
                    {
                        iByteRecv = this.mSocket.ReceiveFrom(buffer, ref remoteEP);
                    }
                    else
                    {
                        iByteRecv = 0;
                    }
                }
                catch (SocketException se)
                {
                    this.ErrorCode = se.ErrorCode;
                    iByteRecv = -1;
                }
            }
            return iByteRecv;
        }

        /// <summary>
        /// Receives into the shared mRecvBuff, which connect must already have allocated, and
        /// returns a new array holding exactly the bytes read. buffer stays null when the result is
        /// 0 or -1.
        /// </summary>
        public int receive(out byte[] buffer, ref EndPoint remoteEP)
        {
            int iByteRecv = -1;
            buffer = null;

            int iByteTmp = receive(this.mRecvBuff, ref remoteEP);
            if (iByteTmp > 0)
            {
                buffer = new byte[iByteTmp];
                Buffer.BlockCopy(this.mRecvBuff, 0, buffer, 0, iByteTmp);
                iByteRecv = iByteTmp;
            }
            else if (iByteTmp == 0)
            {
                iByteRecv = iByteTmp;
            }

            return iByteRecv;
        }
        #endregion
    }
}
