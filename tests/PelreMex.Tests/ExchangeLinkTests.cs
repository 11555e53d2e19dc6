using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PelreMex.App.Controller.SocketLibrary;
using Xunit;

namespace PelreMex.Tests
{
    // The exchange link as ClsTerminalMonitorThread drives it: CRLF-ended lines read on
    // ClsAsyncSocket's non-blocking socket. The exchange is a loopback socket here. Mono
    // does not report a non-blocking connect as Connected, so the link gets its socket connected.
    public class ExchangeLinkTests : IDisposable
    {
        private static readonly byte[] CrLf = { 0x0d, 0x0a };
        private readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
        private readonly ClsAsyncSocket mLink;
        private readonly Socket mExchange;

        public ExchangeLinkTests()
        {
            mListener.Start();
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.Connect(IPAddress.Loopback, ((IPEndPoint)mListener.LocalEndpoint).Port);
            mLink = new ClsAsyncSocket(socket);
            mExchange = mListener.AcceptSocket();
        }

        public void Dispose()
        {
            mLink.Dispose();
            mExchange.Close();
            mListener.Stop();
        }

        private string ReadLine()
        {
            byte[] line = null;
            SpinWait.SpinUntil(() => mLink.spooling(CrLf, out line) != 0, 5000);
            return line == null ? null : Encoding.ASCII.GetString(line);
        }

        [Fact]
        public void LineSplitOverTwoSegmentsIsReadWhole()
        {
            mExchange.Send(Encoding.ASCII.GetBytes("R_REC_START StnNo=1:2 Fs=16000\r"));
            Thread.Sleep(200);
            byte[] line;
            Assert.Equal(0, mLink.spooling(CrLf, out line));

            mExchange.Send(Encoding.ASCII.GetBytes("\nACTIVE\r\n"));

            Assert.Equal("R_REC_START StnNo=1:2 Fs=16000\r\n", ReadLine());
            Assert.Equal("ACTIVE\r\n", ReadLine());
        }
    }
}
