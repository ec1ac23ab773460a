using System.Net.Sockets;
using System.Collections.Generic;

namespace TServer
{
	/// <summary>
	/// Server contract with two event sets: server-level ones and per-client relays with the Client
	/// prefix.
	/// </summary>
	public interface IAsyncSocketServer
	{
	    event AsyncSocketAcceptEventHandler OnAccept;     
	    event AsyncSocketErrorEventHandler OnError;
	    event AsyncSocketCloseEventHandler OnClose;
	    
	    /// <summary>
	    /// Relay events from accepted clients, so callers need not subscribe to each client.
	    /// </summary>
	    event AsyncSocketReceiveEventHandler OnClientReceive;
	    event AsyncSocketSendEventHandler OnClientSend;
	    event AsyncSocketCloseEventHandler OnClientClose;
	    event AsyncSocketErrorEventHandler OnClientError;
	    
	    Socket ServerSocket
	    {
	    	get;
	    }
	    int BindingPort
	    {
	    	get;
	    }
	    /// <summary>
	    /// Connected clients, as matched by id in GetClient and by reference in SendToOtherClient.
	    /// </summary>
	    List<IAsyncSocketClient> ClientList
	    {
	    	get;
	    }
	    
	    /// <summary>
	    /// Looks up a client by the id that IAsyncSocketClient.ClientId exposes.
	    /// </summary>
	    IAsyncSocketClient GetClient(string id);
	    
	    void Listen();
	    void Close();
	    
	    /// <summary>
	    /// 연결되어 있는 모든 클라이언트에게 메시지를 보냅니다.
	    /// </summary>
	    void SendToAllClient(byte[] sendByte);
	    
	    /// <summary>
	    /// 연결되어 있는 특정 클라이언트에게 메시지를 보냅니다.
	    /// </summary>
	    void SendToSpecificClient(byte[] sendByte, string id);
	    
	    /// <summary>
	    /// 연결되어 있는 모든 클라이언트 중에서 본인을 제외한 다른 클라이언트에게 메시지를 보냅니다.
	    /// </summary>
	    void SendToOtherClient(byte[] sendByte, IAsyncSocketClient self);
 	}
}
