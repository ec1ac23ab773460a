/*
 * Unity component that owns two async socket clients, one for the login server and one for the
 * game server, each built with the UTF-8 bytes of CRLF and wired to this object's handlers.
 * Connect, close and error callbacks set flags (bTryConnectMaster, bTryConnect,
 * GameMng.m_bConnectFail) that other code reads. Both clients push received bytes into the shared
 * QPacket queue under a lock on the queue, so Awake must have created it before any data arrives.
 * Error handlers disconnect and close sockets, and a game-server error closes both connections.
 */
using System.Net.Sockets;
using System.Collections;
using System.Text;
using TServer;
using UnityEngine;

public class TOOSocket : MonoBehaviour {
	public Queue QPacket;
	public string m_sLoginIp		= string.Empty;
	public string m_sGameIp			= string.Empty;
	public int m_nLoginPort;
	public int m_nPort;
	private IAsyncSocketClient	LogInSock;

	public IAsyncSocketClient LogInSocket
	{
		get {return LogInSock;}
	}

	private IAsyncSocketClient	Gamesock;
	public IAsyncSocketClient Sock
	{
		get {return Gamesock;}
	}

	private static TOOSocket instance;
	private bool bTryConnectMaster;
	private bool bTryConnect;

	/// <summary>
	/// Caches the first TOOSocket found in the scene; logs an error and returns null when there is
	/// none.
	/// </summary>
	public static TOOSocket GetInstance()
	{
		if(!instance)
		{
			instance = FindObjectOfType(typeof(TOOSocket)) as TOOSocket;
			if (!instance)
			{
				Debug.LogError ("There needs to be one active ObjectMng script on a GameObject in your scene.");
				return null;
			}
		}
		return instance;
	}

	/// <summary>
	/// Reports only whether GetInstance has already cached an instance; it does not search the
	/// scene.
	/// </summary>
	public static bool IsVailed()
	{
		if(instance != null)
			return true;
		else
			return false;
	}

	public bool IsConnectMaster()
	{
		return bTryConnectMaster;
	}
	public bool BTryConnect
	{
		get {return bTryConnect;}
		set {bTryConnect = value;}
	}
	/// <summary>
	/// Stores the address, then builds a new login client and subscribes every handler before
	/// Connect, so events raised by the connection reach them.
	/// </summary>
	public void ConnectLoginServer(string _IP, int _Port)
	{
		m_sLoginIp = _IP;
		m_nLoginPort = _Port;
		
		Debug.Log("Login_Connect");
		
		LogInSock = new AdvancedAsyncSocketClient (Encoding.UTF8.GetBytes ("\r\n"));
		LogInSock.OnConnect += new AsyncSocketConnectEventHandler (this.OnConnectMaster);
		LogInSock.OnSend += new AsyncSocketSendEventHandler (this.OnSend);
		LogInSock.OnClose += new AsyncSocketCloseEventHandler(this.OnCloseMaster);
		LogInSock.OnError += new AsyncSocketErrorEventHandler(this.OnErrorMaster);
		LogInSock.OnReceive += new AsyncSocketReceiveEventHandler(this.OnReceive);
		
		LogInSock.Connect(_IP,_Port);
	}

		
	public void ConnectGameServer(string _IP, int _Port)
	{
		Gamesock = new AdvancedAsyncSocketClient (Encoding.UTF8.GetBytes ("\r\n"));
		Gamesock.OnConnect += new AsyncSocketConnectEventHandler (this.OnConnectGame);
		Gamesock.OnSend += new AsyncSocketSendEventHandler (this.OnSend);
		Gamesock.OnClose += new AsyncSocketCloseEventHandler(this.OnCloseGame);
		Gamesock.OnError += new AsyncSocketErrorEventHandler(this.OnErrorGame);
		Gamesock.OnReceive += new AsyncSocketReceiveEventHandler(this.OnReceive);
		
		m_sGameIp = _IP;
		m_nPort = _Port;

		// Also copies the address into GameMng's static fields, so that code can read it without
		// this component.
		GameMng.m_sGameIp = _IP;
		GameMng.m_nPort = _Port;
		Gamesock.Connect(_IP,_Port);

		string str;
		str = StringMng.GetInstance().SumString("ConnectGameServer = IP ", _IP, ", PORT = ",_Port);
		Util.CustomLog(str);
	}

	/// <summary>
	/// False when no game client exists or its socket is null; otherwise the socket's own Connected
	/// state.
	/// </summary>
	public bool IsConnected()
	{
		if(Sock  == null)
			return false;

		if( Sock.ClientSocket == null)
			return false;

		return Sock.ClientSocket.Connected;
	}

	public void OnConnectMaster(object sender ,AsyncSocketConnectionEventArgs e)
	{		
		Debug.Log("OnConnectMaster");
		bTryConnectMaster = true;
	}
	
	public void OnCloseMaster(object sender, AsyncSocketConnectionEventArgs e)
	{
		Debug.Log("OnCloseMaster");
		bTryConnectMaster = false;
	}
	
	public void OnConnectGame(object sender ,AsyncSocketConnectionEventArgs e)
	{
		Debug.Log("OnConnectGame");
		bTryConnect = true;
		GameMng.m_bConnectFail = false;
	}
	
	public void OnCloseGame(object sender, AsyncSocketConnectionEventArgs e)
	{
		Debug.Log("OnCloseGame");
		GameMng.m_bConnectFail = true;
	}
	
	public void OnSend(object sender, AsyncSocketSendEventArgs e)
	{
		
	}
	
	/// <summary>
	/// Both clients share this handler, so login and game packets end up in one queue in arrival
	/// order.
	/// </summary>
	public void OnReceive(object sender, AsyncSocketReceiveEventArgs e)
	{
		lock (QPacket)
		{
			QPacket.Enqueue(e.ReceiveByte);
		}
	}
	
	/// <summary>
	/// A game error tears down the login connection first, then the game one; Disconnect(true)
	/// keeps each socket reusable before Close.
	/// </summary>
	public void OnErrorGame(object sender, AsyncSocketErrorEventArgs e)
	{
		Debug.Log("OnErrorGame");
		GameMng.m_bConnectFail = true;

		if(LogInSocket != null)
		{
			if(LogInSocket.ClientSocket != null && LogInSock.IsConnected)
			{
				LogInSocket.ClientSocket.Disconnect(true);
			}
			LogInSocket.Close();
		}
		if(Sock != null)
		{
			if(Sock.ClientSocket != null && Sock.IsConnected)
			{
				Sock.ClientSocket.Disconnect(true);
			}
			Sock.Close();
		}
	}
	
	public void OnErrorMaster(object sender, AsyncSocketErrorEventArgs e)
	{
		Debug.Log("OnErrorMaster");
		bTryConnectMaster = false;
		
		if(LogInSocket != null)
		{
			if(LogInSocket.ClientSocket != null && LogInSocket.IsConnected)
			{
				LogInSocket.ClientSocket.Disconnect(true);
			}
			LogInSocket.Close();
		}		
	}

	void Awake()
	{
		QPacket = new Queue();
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Acts on the scene instance and does nothing unless the game socket exists and reports
	/// connected.
	/// </summary>
	public static void CloseClientSocket()
	{
		if(GetInstance().Sock != null)
		{
			if(GetInstance().Sock.ClientSocket != null)
			{
				if(GetInstance().Sock.IsConnected)
				{
					GetInstance().Sock.ClientSocket.Shutdown(SocketShutdown.Both);
					GetInstance().Sock.ClientSocket.Close();
				}
			}		
		}
	}
}
