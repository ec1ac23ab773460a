/*
 * Reassembles marker-delimited packets from a TCP stream and writes packets with the marker added.
 * Connect starts an asynchronous connect, and OnConnectDone stores the socket, raises OnConnect
 * and starts a receive loop. Each OnReceiveDone appends the bytes it got to m_received, cuts out
 * every complete packet and then arms the next receive. Send writes payload plus marker in one
 * synchronous call under m_sendLock. Receive, send and Close failures go through CloseSocket,
 * where clearing m_socket lets OnClose fire only once per connected socket. Every handler runs
 * through Raise.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

namespace TServer
{
	/// <summary>
	/// TCP client whose packets end with a marker: Send appends it, and OnReceive fires once per
	/// packet with the bytes before it. The events fire on the socket's threads. ClientSocket is
	/// null until a connection is made; once it is closed it stays the closed socket, so a caller
	/// that shuts it down and then closes it finds it both times.
	/// </summary>
	public class AdvancedAsyncSocketClient : IAsyncSocketClient
	{
		public event AsyncSocketConnectEventHandler OnConnect;
		public event AsyncSocketReceiveEventHandler OnReceive;
		public event AsyncSocketSendEventHandler OnSend;
		public event AsyncSocketCloseEventHandler OnClose;
		public event AsyncSocketErrorEventHandler OnError;

		private const int BUFFER_SIZE = 8192;

		private byte[] m_endPacket;
		private Socket m_socket;
		private Socket m_clientSocket;
		private string m_clientId = Guid.NewGuid().ToString();
		/// <summary>
		/// Only one receive is outstanding at a time, because the next BeginReceive is armed only
		/// after this buffer has been copied out, so the shared buffer is never overwritten
		/// mid-copy.
		/// </summary>
		private byte[] m_buffer = new byte[BUFFER_SIZE];
		/// <summary>
		/// Bytes not yet followed by a marker wait here across reads; e.g. with marker "\r\n",
		/// holding "ab\r\ncd" yields packet "ab", removes 4 bytes and keeps "cd" for the next read.
		/// </summary>
		private List<byte> m_received = new List<byte>();
		/// <summary>
		/// Keeps whole packets from two sending threads from interleaving on the stream, and guards
		/// the check-and-clear of m_socket in CloseSocket.
		/// </summary>
		private object m_sendLock = new object();

		public AdvancedAsyncSocketClient(byte[] endPacket)
		{
			m_endPacket = endPacket;
		}

		public Socket ClientSocket
		{
			get { return m_clientSocket; }
		}

		public string ClientId
		{
			get { return m_clientId; }
		}

		public bool IsConnected
		{
			get
			{
				// Read once into a local, since another thread may clear m_socket between the null
				// check and the Connected read.
				Socket socket = m_socket;
				return socket != null && socket.Connected;
			}
		}

		public void Connect(string hostIpAddress, int port)
		{
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			try
			{
				socket.BeginConnect(hostIpAddress, port, new AsyncCallback(OnConnectDone), socket);
			}
			catch (Exception)
			{
				socket.Close();
				RaiseError();
			}
		}

		private void OnConnectDone(IAsyncResult ar)
		{
			Socket socket = (Socket)ar.AsyncState;
			try
			{
				socket.EndConnect(ar);
			}
			catch (Exception)
			{
				socket.Close();
				RaiseError();
				return;
			}
			// m_socket is set only after EndConnect succeeds; until then Send raises OnError
			// instead of writing.
			m_socket = socket;
			m_clientSocket = socket;
			if (OnConnect != null)
			{
				Raise(delegate { OnConnect(this, new AsyncSocketConnectionEventArgs()); });
			}
			BeginReceive(socket);
		}

		private void BeginReceive(Socket socket)
		{
			try
			{
				socket.BeginReceive(m_buffer, 0, m_buffer.Length, SocketFlags.None, new AsyncCallback(OnReceiveDone), socket);
			}
			catch (Exception)
			{
				CloseSocket(socket);
			}
		}

		private void OnReceiveDone(IAsyncResult ar)
		{
			Socket socket = (Socket)ar.AsyncState;
			int size;
			try
			{
				size = socket.EndReceive(ar);
			}
			catch (Exception)
			{
				// A failed EndReceive is handled like the peer closing, which ends the receive
				// loop.
				size = 0;
			}
			if (size <= 0)
			{
				CloseSocket(socket);
				return;
			}
			for (int i = 0; i < size; i++)
			{
				m_received.Add(m_buffer[i]);
			}
			int end = FindEndPacket();
			while (end >= 0)
			{
				// Each pass builds its own array, so every OnReceive call gets a distinct packet.
				byte[] packet = m_received.GetRange(0, end).ToArray();
				m_received.RemoveRange(0, end + m_endPacket.Length);
				if (OnReceive != null)
				{
					Raise(delegate { OnReceive(this, new AsyncSocketReceiveEventArgs(packet)); });
				}
				end = FindEndPacket();
			}
			BeginReceive(socket);
		}

		private int FindEndPacket()
		{
			// The loop stops where the marker no longer fits, and the first match is returned, so
			// packets come out in stream order.
			for (int i = 0; i + m_endPacket.Length <= m_received.Count; i++)
			{
				int j = 0;
				while (j < m_endPacket.Length && m_received[i + j] == m_endPacket[j])
				{
					j++;
				}
				if (j == m_endPacket.Length)
				{
					return i;
				}
			}
			return -1;
		}

		public void Send(byte[] sendByte)
		{
			Socket socket = m_socket;
			if (socket == null)
			{
				RaiseError();
				return;
			}
			byte[] packet = new byte[sendByte.Length + m_endPacket.Length];
			Buffer.BlockCopy(sendByte, 0, packet, 0, sendByte.Length);
			Buffer.BlockCopy(m_endPacket, 0, packet, sendByte.Length, m_endPacket.Length);
			try
			{
				lock (m_sendLock)
				{
					socket.Send(packet);
				}
			}
			catch (Exception)
			{
				CloseSocket(socket);
				RaiseError();
				return;
			}
			if (OnSend != null)
			{
				Raise(delegate { OnSend(this, new AsyncSocketSendEventArgs()); });
			}
		}

		public void Close()
		{
			Socket socket = m_socket;
			if (socket != null)
			{
				CloseSocket(socket);
			}
		}

		/// <summary>
		/// Closes the socket once, whoever gets here first, and then tells OnClose.
		/// </summary>
		private void CloseSocket(Socket socket)
		{
			lock (m_sendLock)
			{
				// Only the first caller for this socket gets past here; later calls, or calls for
				// a socket no longer current, return without raising OnClose.
				if (m_socket != socket)
				{
					return;
				}
				m_socket = null;
			}
			try
			{
				if (socket.Connected)
				{
					socket.Shutdown(SocketShutdown.Both);
				}
			}
			catch (Exception)
			{
			}
			socket.Close();
			if (OnClose != null)
			{
				Raise(delegate { OnClose(this, new AsyncSocketConnectionEventArgs()); });
			}
		}

		private void RaiseError()
		{
			if (OnError != null)
			{
				Raise(delegate { OnError(this, new AsyncSocketErrorEventArgs()); });
			}
		}

		/// <summary>
		/// An exception in a handler is logged; it must not end the socket's thread.
		/// </summary>
		private void Raise(System.Action call)
		{
			try
			{
				call();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError(e.ToString());
			}
		}
	}
}
