/*
 * Contract for a socket client: Connect to a host address and port, Send byte arrays and Close,
 * with outcomes reported through the OnConnect, OnReceive, OnSend, OnClose and OnError events
 * instead of return values.
 */
using System.Net.Sockets;

namespace TServer
{
    public interface IAsyncSocketClient
    {
        event AsyncSocketConnectEventHandler OnConnect;
        event AsyncSocketReceiveEventHandler OnReceive;
        event AsyncSocketSendEventHandler OnSend;
        event AsyncSocketCloseEventHandler OnClose;        
        event AsyncSocketErrorEventHandler OnError;

        Socket ClientSocket
        {
            get;
        }
        string ClientId
        {
            get;
        }
        bool IsConnected
        {
            get;
        }

        void Connect(string hostIpAddress, int port);
        void Send(byte[] sendByte);
        void Close();
    }
}
