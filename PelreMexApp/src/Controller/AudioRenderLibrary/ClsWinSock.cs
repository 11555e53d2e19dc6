using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace PelreMex.App.Controller.AudioRenderLibrary
{
    /// <summary>
    /// Win32 WinSock2 API と Win32 Event APIアクセスクラス
    ///     WinSock2 API を IPv4/TCP や IPv4/UDP で使うための基本的なラッパー
    ///     パフォーマンスのために、ParameterはDataTypeをIntPtrにするか、byte[]の場合はブリッティングとPinningを行なう
    ///     マルチキャストとブロードキャストはサポートしない
    /// </summary>
    ///
    internal class ClsWinSock
    {
        /// <summary>
        /// 無限大の定義
        /// </summary>
        /// 
        public const uint INFINITE = 0xFFFFFFFF;

        /// <summary>
        /// いろんな用途で使う定数
        /// </summary>
        /// 
        public const ulong INADDR_ANY = 0;

        /// <summary>
        /// Values for the shutdown how argument: stop receiving, stop sending, or both.
        /// </summary>
        public const int SD_RECEIVE = 0;
        public const int SD_SEND = 1;
        public const int SD_BOTH = 2;

        /// <summary>
        ///  アドレスと各フィールド間でのデータ変換
        /// </summary>
        /// 
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct in_addr
        {
            /// <summary>
            /// The four-byte address, in network byte order.
            /// </summary>
            public uint S_addr;
        }

        /// <summary>
        /// Pack = 1 keeps the layout at 2 + 2 + 4 + 8 = 16 bytes, the size Winsock expects for an
        /// IPv4 address; pass that size as the length argument.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct sockaddr_in
        {
            public Int16 sin_family;
            /// <summary>
            /// Port and address must be in network byte order; convert the port with htons first,
            /// e.g. port 80 becomes 0x5000 on a little-endian machine.
            /// </summary>
            public Int16 sin_port;
            public Int32 sin_addr;
            /// <summary>
            /// Eight bytes of padding that fill the struct out to 16 bytes; keep them zero.
            /// </summary>
            public Int64 sin_zero;
        }

        /// <summary>
        /// TCP/IP Module定義
        /// </summary>
        /// 
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ip_mreq
        {
            /// <summary>
            /// Both members use the four-byte in_addr, so the struct is eight bytes.
            /// </summary>
            public in_addr imr_multiaddr;
            public in_addr imr_interface;
        }

        /// <summary>
        /// NetworkEvents定義
        /// </summary>
        /// 
        [Flags]
        public enum AsyncEventBits : int
        {
            /// <summary>
            /// Bit values of the FD_ event mask used by WSAEventSelect and WSAEnumNetworkEvents.
            /// </summary>
            FdNone = 0x00,          // No events
            FdRead = 0x01,          // Want to read
            FdWrite = 0x02,         // Want to write
            FdOob = 0x04,           // Want out-of-band read
            FdAccept = 0x08,        // Want to accept
            FdConnect = 0x10,       // Want to connect
            FdClose = 0x20,         // Want to close
            FdQos = 0x40,           // Want to send/recv QOS structures
            FdGroupQos = 0x80,      // Want to send/recv QOS for group
            FdRoutingInterfaceChange = 0x100,
            FdAddressListChange = 0x200,
            /// <summary>
            /// 0x3FF is the OR of all ten bits above.
            /// </summary>
            FdAllEvents = 0x3FF,   // All the events	
        }


        /// <summary>
        /// Bit positions, not masks: each entry is the log2 of the matching AsyncEventBits value
        /// and indexes NetworkEvents.ErrorCodes.
        /// </summary>
        [Flags]
        public enum AsyncEventBitsPos : int
        {
            FdReadBit = 0,  // Want to read
            FdWriteBit = 1,  // Want to write
            FdOobBit = 2,  // Want out-of-band read
            FdAcceptBit = 3,  // Want to accept
            FdConnectBit = 4,  // Want to connect
            FdCloseBit = 5,  // Want to close
            FdQosBit = 6,  // Want to send/recv QOS structures
            FdGroupQosBit = 7,  // Want to send/recv QOS for group
            FdRoutingInterfaceChangeBit = 8,
            FdAddressListChangeBit = 9,
            /// <summary>
            /// The count of events, which also sets the length of the ErrorCodes array.
            /// </summary>
            FdMaxEvents = 10,  // All the events
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct NetworkEvents
        {
            /// <summary>
            /// Must hold exactly FdMaxEvents (10) entries before marshalling, because the array is
            /// marshalled by value with a fixed size.
            /// </summary>
            public AsyncEventBits Events;       // Input: Bit mask that holds the events that are going to be enumerated
                                                // Output: Bit mask that is filled with what events happened.

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)AsyncEventBitsPos.FdMaxEvents)]
            public int[] ErrorCodes;                 // Output: Any errors that happened, indexed by the FD_???_BIT constants
        }

        /// <summary>
        /// カーネルレイヤの32-Bitマルチメディアタイマー用の現在のシステム時間をミリ秒で返却
        /// </summary>
        ///
        [DllImport("Kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern UInt32 GetTickCount();

        /// <summary>
        /// イベントオブジェクトの作成
        /// </summary>
        /// <returns>イベントオブジェクトのハンドラ</returns>
        /// 
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr CreateEvent(
          IntPtr lpEventAttributes,
          [In] [MarshalAs(UnmanagedType.Bool)] bool bManualReset,
          [In] [MarshalAs(UnmanagedType.Bool)] bool bInitialState,
          [In] [MarshalAs(UnmanagedType.LPStr)] string lpName
        );

        /// <summary>
        /// イベントオブジェクトのクローズ
        /// </summary>
        /// <param name="hObject">イベントオブジェクトのハンドラ</param>
        /// <returns>成功時:true 失敗:false 詳細はGetLastErrorで</returns>
        /// 
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Boolean CloseHandle(
          [In] IntPtr hObject
        );

        /// <summary>
        /// イベントオブジェクトをセット
        /// </summary>
        /// 
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Boolean SetEvent(
          [In] IntPtr hEvent
        );

        /// <summary>
        /// 複数オブジェクトハンドラの複数イベントを待機
        /// </summary>
        /// 
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern UInt32 WaitForMultipleObjects(
          [In] UInt32 nCount, [In] IntPtr[] lpHandles, [In] bool bWaitAll, [In] UInt32 dwMilliseconds); 
        
        /// <summary>
        /// IPアドレス等の解決で下記APIが使われる
        /// </summary>
        /// 

        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr WSASocket(
          [In] AddressFamily addressFamily,
          [In] SocketType socketType,
          [In] ProtocolType protocolType,
          [In] IntPtr protocolInfo,
          [In] UInt32 group,
          [In] Int32 flags
        );

        /// <summary>
        /// inet_addrの場合のみ引数としてドット形式を文字列として渡しINT値が返却される
        /// それ以外はUINTでネットワークバイトオーダー
        /// LinuxのEndianFormatとは異なるので注意
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int inet_addr(
          [In] string cp
        );

        /// <summary>
        /// inet_ntoaはuintでintotooctet書式の文字列で返却される
        /// The text lies in a buffer that Winsock owns, so it is returned as a pointer for
        /// Marshal.PtrToStringAnsi and never freed here.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr inet_ntoa(
          [In] UInt32 ip
        );

        /// <summary>
        /// Byte-order conversions from Winsock; on little-endian Windows they reverse the bytes,
        /// e.g. htonl(0x0A000001) gives 0x0100000A.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern UInt32 htonl(
          [In] UInt32 ip
        );

        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern UInt32 ntohl(
          [In] UInt32 ip
        );

        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern UInt16 htons(
          [In] UInt16 ip
        );
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern UInt16 ntohs(
          [In] UInt16 ip
        );
        /// <summary>
        /// 下記は送受信側共に使う
        /// </summary>
        /// 
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 connect(
          [In] IntPtr socketHandle,
          [In] ref sockaddr_in socketAddress,
          [In] Int32 socketAddressSize
        );

        /// <summary>
        /// 下記は送受信側共に使う
        /// </summary>
        /// 
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 send(
          [In] IntPtr socketHandle,
          [In] byte[] pinnedBuffer,
          [In] Int32 len,
          [In] SocketFlags socketFlags
        );

        /// <summary>
        /// 下記は送受信側共に使う
        /// </summary>
        /// 
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 sendto(
          [In] IntPtr socketHandle,
          [In] byte[] pinnedBuffer,
          [In] Int32 len,
          [In] SocketFlags socketFlags,
          [In] ref sockaddr_in socketAddress,
          [In] Int32 socketAddressSize
        );

        /// <summary>
        /// The buffer is passed as a raw pointer, so the caller must keep it pinned and at least
        /// len bytes long until the call returns.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 recv(
          [In] IntPtr socketHandle,
          [In] IntPtr pinnedBuffer,
          [In] Int32 len,
          [In] SocketFlags socketFlags
        );

        /// <summary>
        /// socketFromlen goes in as the size of socketFrom (16) and comes back as the length
        /// actually filled in.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 recvfrom(
          [In] IntPtr socketHandle,
          [In] IntPtr pinnedBuffer,
          [In] Int32 len,
          [In] SocketFlags socketFlags,
          [In, Out] ref sockaddr_in socketFrom,
          [In, Out] ref Int32 socketFromlen
        );

        /// <summary>
        /// Closes the socket handle; further calls on it are invalid after this.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 closesocket(
          [In] IntPtr socketHandle
        );
        /// <summary>
        /// Returns a new socket handle for the accepted connection; the peer address and its length
        /// are written back through the ref arguments.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr accept(
          [In] IntPtr socketHandle,
          [In, Out] ref sockaddr_in socketAddress,
          [In, Out] ref Int32 socketAddressSize
        );

        /// <summary>
        /// Backlog is the maximum number of pending connections kept waiting before accept.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 listen(
          [In] IntPtr socketHandle,
          [In] Int32 backlog
        );

        /// <summary>
        /// The address must be built like the one for connect, with port and address in network
        /// byte order.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 bind(
          [In] IntPtr socketHandle,
          [In] ref sockaddr_in socketAddress,
          [In] Int32 socketAddressSize
        );

        /// <summary>
        /// Read this straight after a failed call, before another Winsock call on the thread can
        /// overwrite it.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern UInt32 WSAGetLastError();

        /// <summary>
        /// 下記の関数は現在使わない MicrosoftのサイトからSocketの生成、接続、受信の方法を調査の時にサンプルで使用
        /// 今後、pingの実装の時に使う可能性あり
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern SocketError WSAEnumNetworkEvents([In] IntPtr socketHandle, [In] IntPtr Event, [In, Out] ref NetworkEvents networkEvents);

        /// <summary>
        /// Links the socket to an event object, which is signalled when any of the masked network
        /// events occur.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 WSAEventSelect([In] IntPtr socketHandle, [In] IntPtr Event, [In] AsyncEventBits NetworkEvents);
        /// <summary>
        /// optionValue points to unmanaged memory of optionLength bytes that holds the option
        /// value.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 setsockopt(
          [In] IntPtr socketHandle,
          [In] SocketOptionLevel optionLevel,
          [In] SocketOptionName optionName,
          [In] IntPtr optionValue,
          [In] Int32 optionLength
        );
        /// <summary>
        /// Use SD_RECEIVE, SD_SEND or SD_BOTH for how.
        /// </summary>
        [DllImport("ws2_32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern Int32 shutdown(
          [In] IntPtr socketHandle,
          [In] Int32 how
        );
    }
}
