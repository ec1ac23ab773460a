/*
 * Serializes outgoing message objects to JSON with MiniJSON, encrypts the text with the shared
 * Cyper object and CYPERKEY, and sends the UTF-8 bytes of the ciphertext on an async socket
 * client. One lazily created singleton holds the cipher and key, so every sender uses the same
 * pair. SendData first checks the client, its socket and its connection, and if any is missing it
 * passes the unencrypted JSON to SceneMng's reconnect prompt instead of sending.
 */
using System;
using Protocol;

using Str_Play_Data;
using PublicEnum;
using System.Net.Sockets;
using TServer;

using TooEncryption;

using System.Text;

using MiniJSON;

//패킷 송신 담당.
internal class SendJSon
{
	private SendJSon()
	{
	}
	
	static SendJSon _inst = null;
	
	public string CYPERKEY = "YOUR_CIPHER_KEY";
	
	public static SendJSon Instance
	{
		get {
			if (_inst == null)
			{
				lock (syncRoot) 
				{
					// Checked again inside the lock, so two threads that pass the first check
					// together still create only one instance.
					if (_inst == null)
					{
						_inst = new SendJSon();
					}
				}
			}
			return _inst;
		}
	}
	
	private static Object syncRoot = new Object( );
	public Encryption Cyper= new Encryption();
	
	
	/// <summary>
	/// Encrypts the given string as it is, with no JSON encoding step.
	/// </summary>
	public void ReSendData(IAsyncSocketClient sender, string msg)
	{
		string EncodeMsg = Cyper.EncryptString(msg,CYPERKEY);	
		
		byte[] a= System.Text.Encoding.UTF8.GetBytes(EncodeMsg);
		
		sender.Send(a);
	}
	
	// client 종료하고 보낼때
	public void WithoutCloseSendData(IAsyncSocketClient sender, object msg)
	{
		string jsondata = MiniJSON.MiniJSON.JsonEncode(msg);
		
		jsondata = Cyper.EncryptString(jsondata,CYPERKEY);
		byte[] a= System.Text.Encoding.UTF8.GetBytes(jsondata);
		
		sender.Send(a);
		
	}
	
	public void SendData(IAsyncSocketClient sender, object msg)
	{
		if(sender == null)
		{
			//아예 붙어 있지 않을때.
			string data = MiniJSON.MiniJSON.JsonEncode(msg);
			SceneMng.GetInstance().ShowReConnect(data);
			
			return;
		}
		
		if(sender.ClientSocket == null)
		{
			//아예 붙어 있지 않을때.
			string data = MiniJSON.MiniJSON.JsonEncode(msg);
			SceneMng.GetInstance().ShowReConnect(data);
			
			return;
		}
		
		if(!sender.IsConnected)
		{
			//아예 붙어 있지 않을때.
			string data = MiniJSON.MiniJSON.JsonEncode(msg);
			SceneMng.GetInstance().ShowReConnect(data);
			
			return;
		}
		
		string jsondata = MiniJSON.MiniJSON.JsonEncode(msg);
		
		jsondata = Cyper.EncryptString(jsondata,CYPERKEY);
		byte[] a= System.Text.Encoding.UTF8.GetBytes(jsondata);
		
		sender.Send(a);
		
	}	
	
}
