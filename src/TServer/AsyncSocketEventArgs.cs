/*
 * Argument types for the asynchronous socket's events: accept, connection, send and error carry no
 * data, while receive holds one packet's bytes.
 */
using System;

namespace TServer
{
	public class AsyncSocketAcceptEventArgs : EventArgs
	{
	}

	public class AsyncSocketConnectionEventArgs : EventArgs
	{
	}

	public class AsyncSocketSendEventArgs : EventArgs
	{
	}

	public class AsyncSocketErrorEventArgs : EventArgs
	{
	}

	/// <summary>
	/// One whole packet: the bytes before its end-of-packet marker.
	/// </summary>
	public class AsyncSocketReceiveEventArgs : EventArgs
	{
		private byte[] m_receiveByte;

		public AsyncSocketReceiveEventArgs(byte[] receiveByte)
		{
			// The array is stored as given, not copied.
			m_receiveByte = receiveByte;
		}

		public byte[] ReceiveByte
		{
			get { return m_receiveByte; }
		}
	}
}
