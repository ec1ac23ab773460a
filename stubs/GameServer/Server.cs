// Stand-in for the game's login and game servers: sockets, framing, cipher and dispatch by packet NAME.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using TooEncryption;

namespace GameServer
{
	/// <summary>
	/// One client connection, on the login or the game socket. Messages are UTF-8 text, each the
	/// cipher of a MiniJSON object, ended by "\r\n".
	/// </summary>
	public class Session
	{
		public Socket Socket;
		public bool Login;
		public Account Account;
		public bool Closed;

		// the attack (or revenge) under way: the defender, the loot on offer, the helper
		public Account Target;
		public int TargetGold;
		public int TargetFood;
		public int RevengeKey;
		public int Helper;
		public bool SelfAttack;
		public bool ResultSent;
		public long VentureKey;
		public int VentureId;
		public int VentureMode;
		public string[] Bonus = new string[0];
		public int[] BonusCount = new int[0];

		private object m_sendLock = new object();

		public void Send(Hashtable packet)
		{
			string text = SendCipher.EncryptString(MiniJSON.MiniJSON.JsonEncode(packet), Server.CYPERKEY);
			byte[] bytes = Encoding.UTF8.GetBytes(text + "\r\n");
			lock (m_sendLock)
			{
				if (Closed)
				{
					return;
				}
				try
				{
					Socket.Send(bytes);
				}
				catch (Exception)
				{
					Closed = true;
				}
			}
		}

		public void Close()
		{
			lock (m_sendLock)
			{
				if (Closed)
				{
					return;
				}
				Closed = true;
			}
			try
			{
				Socket.Shutdown(SocketShutdown.Both);
			}
			catch (Exception)
			{
			}
			Socket.Close();
		}

		private static Encryption SendCipher = new Encryption();
	}

	/// <summary>
	/// The login server and the game server on 127.0.0.1. Each request is handled under one lock by
	/// the method named after its NAME; accounts live in memory.
	/// </summary>
	public partial class Server
	{
		/// <summary>The key the client encrypts with (SendJSon.CYPERKEY).</summary>
		public const string CYPERKEY = "YOUR_CIPHER_KEY";

		private Tables m_tables;
		private TcpListener m_loginListener;
		private TcpListener m_gameListener;
		private List<Session> m_sessions = new List<Session>();
		private Dictionary<int, Account> m_accounts = new Dictionary<int, Account>();
		private object m_lock = new object();
		private Random m_random = new Random();
		private Encryption m_cipher = new Encryption();
		private bool m_running;
		private int m_nextKey = 1001;
		private int m_nextHandle = 1;
		private int m_nextGift = 1;
		private long m_lastTicks;

		/// <summary>Text of LC_NOTICE at login ("" = none) and of SC_NOTICE after it ("" = none).</summary>
		public string LoginNotice = string.Empty;
		public string GameNotice = string.Empty;
		/// <summary>The client version the login server accepts; null accepts any.</summary>
		public string Version = null;
		/// <summary>The event under way and the last one ended (null = none), told after the home has loaded.</summary>
		public EventInfo Event;
		public EventInfo LastEvent;
		/// <summary>Coupon codes: item id and count.</summary>
		public Dictionary<string, int[]> CouponItems = new Dictionary<string, int[]>();
		/// <summary>Where the server reports what it receives and sends; null for quiet.</summary>
		public TextWriter Log;

		public Server(string resourcesFolder)
		{
			m_tables = new Tables(resourcesFolder);
			MakePlayers();
		}

		public Tables Tables
		{
			get { return m_tables; }
		}

		public int LoginPort
		{
			get { return ((IPEndPoint)m_loginListener.LocalEndpoint).Port; }
		}

		public int GamePort
		{
			get { return ((IPEndPoint)m_gameListener.LocalEndpoint).Port; }
		}

		/// <summary>Held while a request is handled; take it to read or change accounts.</summary>
		public object Lock
		{
			get { return m_lock; }
		}

		public List<Account> Accounts
		{
			get { return new List<Account>(m_accounts.Values); }
		}

		public Account GetAccount(int key)
		{
			Account account;
			return m_accounts.TryGetValue(key, out account) ? account : null;
		}

		public Account FindAccount(string userIdOrNick)
		{
			foreach (Account account in m_accounts.Values)
			{
				if (account.UserId == userIdOrNick || account.Nick == userIdOrNick)
				{
					return account;
				}
			}
			return null;
		}

		/// <summary>Listens on 127.0.0.1; a port of 0 takes a free one.</summary>
		public void Start(int loginPort, int gamePort)
		{
			m_loginListener = new TcpListener(IPAddress.Loopback, loginPort);
			m_gameListener = new TcpListener(IPAddress.Loopback, gamePort);
			m_loginListener.Start();
			m_gameListener.Start();
			m_running = true;
			StartThread(delegate { AcceptLoop(m_loginListener, true); });
			StartThread(delegate { AcceptLoop(m_gameListener, false); });
		}

		public void Stop()
		{
			m_running = false;
			m_loginListener.Stop();
			m_gameListener.Stop();
			List<Session> sessions;
			lock (m_sessions)
			{
				sessions = new List<Session>(m_sessions);
			}
			foreach (Session session in sessions)
			{
				session.Close();
			}
		}

		private static void StartThread(ThreadStart start)
		{
			Thread thread = new Thread(start);
			thread.IsBackground = true;
			thread.Start();
		}

		private void AcceptLoop(TcpListener listener, bool login)
		{
			while (m_running)
			{
				Socket socket;
				try
				{
					socket = listener.AcceptSocket();
				}
				catch (Exception)
				{
					return;
				}
				Session session = new Session();
				session.Socket = socket;
				session.Login = login;
				lock (m_sessions)
				{
					m_sessions.Add(session);
				}
				if (login)
				{
					Send(session, "LC_CONNECT");
				}
				else
				{
					Send(session, "SC_CONNECT", "SERVERID", 1);
				}
				StartThread(delegate { ReadLoop(session); });
			}
		}

		private void ReadLoop(Session session)
		{
			byte[] buffer = new byte[8192];
			List<byte> pending = new List<byte>();
			while (true)
			{
				int size;
				try
				{
					size = session.Socket.Receive(buffer);
				}
				catch (Exception)
				{
					size = 0;
				}
				if (size <= 0)
				{
					break;
				}
				for (int i = 0; i < size; i++)
				{
					pending.Add(buffer[i]);
				}
				int end = FindEnd(pending);
				while (end >= 0)
				{
					string text = Encoding.UTF8.GetString(pending.GetRange(0, end).ToArray());
					pending.RemoveRange(0, end + 2);
					Receive(session, text);
					end = FindEnd(pending);
				}
			}
			session.Close();
			lock (m_sessions)
			{
				m_sessions.Remove(session);
			}
		}

		private static int FindEnd(List<byte> bytes)
		{
			for (int i = 0; i + 1 < bytes.Count; i++)
			{
				if (bytes[i] == '\r' && bytes[i + 1] == '\n')
				{
					return i;
				}
			}
			return -1;
		}

		private void Receive(Session session, string text)
		{
			Hashtable packet;
			try
			{
				packet = MiniJSON.MiniJSON.JsonDecode(m_cipher.Decrypt(text, CYPERKEY)) as Hashtable;
			}
			catch (Exception)
			{
				packet = null;
			}
			if (packet == null || packet["NAME"] == null)
			{
				Report("?? undecodable message");
				return;
			}
			string name = packet["NAME"].ToString();
			Report((session.Login ? "login <- " : "game <- ") + name);
			MethodInfo handler = typeof(Server).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Session), typeof(Hashtable) }, null);
			if (handler == null)
			{
				Report("   (no handler for " + name + ")");
				return;
			}
			if (!session.Login && session.Account == null && Array.IndexOf(OPENING, name) < 0)
			{
				Report("   (" + name + " before login: ignored)");
				return;
			}
			lock (m_lock)
			{
				try
				{
					if (session.Account != null)
					{
						session.Account.Regenerate();
					}
					handler.Invoke(this, new object[] { session, packet });
				}
				catch (TargetInvocationException e)
				{
					Report("   " + name + " failed: " + e.InnerException);
				}
			}
		}

		/// <summary>The game-socket requests that may come before the account is known.</summary>
		private static readonly string[] OPENING = new string[] { "CS_Welvevio_LOGIN", "CS_RELOGIN", "CS_CH_LOGIN", "CS_MAKE_ID", "CS_DEFENDING", "CS_HERATBEAT", "CS_CLOSECLIENT" };

		private void Report(string line)
		{
			TextWriter log = Log;
			if (log != null)
			{
				lock (log)
				{
					log.WriteLine(line);
				}
			}
		}

		// ---- replies ----

		/// <summary>
		/// A packet from NAME and key/value pairs, every scalar as a string: bools as "True"/"False",
		/// numbers in the invariant culture; lists as they are.
		/// </summary>
		public static Hashtable Packet(string name, params object[] pairs)
		{
			Hashtable packet = Fields(pairs);
			packet["NAME"] = name;
			return packet;
		}

		public static Hashtable Fields(params object[] pairs)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				table[pairs[i]] = Value(pairs[i + 1]);
			}
			return table;
		}

		private static object Value(object value)
		{
			if (value == null || value is string || value is ArrayList || value is Hashtable)
			{
				return value;
			}
			if (value is bool)
			{
				return (bool)value ? "True" : "False";
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private void Send(Session session, string name, params object[] pairs)
		{
			Report((session.Login ? "login -> " : "game -> ") + name);
			session.Send(Packet(name, pairs));
		}

		/// <summary>Sends to the account's game session, if it is online.</summary>
		private void Push(Account account, string name, params object[] pairs)
		{
			Session session = GameSession(account);
			if (session != null)
			{
				Send(session, name, pairs);
			}
		}

		private Session GameSession(Account account)
		{
			lock (m_sessions)
			{
				foreach (Session session in m_sessions)
				{
					if (!session.Login && !session.Closed && session.Account == account)
					{
						return session;
					}
				}
			}
			return null;
		}

		// ---- request fields ----

		private static string S(Hashtable packet, string key)
		{
			object value = packet[key];
			return value == null ? string.Empty : value.ToString();
		}

		private static int I(Hashtable packet, string key)
		{
			double value;
			double.TryParse(S(packet, key).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return (int)value;
		}

		private static long L(Hashtable packet, string key)
		{
			long value;
			long.TryParse(S(packet, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		private static bool B(Hashtable packet, string key)
		{
			return string.Equals(S(packet, key), "True", StringComparison.OrdinalIgnoreCase);
		}

		private static ArrayList A(Hashtable packet, string key)
		{
			ArrayList list = packet[key] as ArrayList;
			return list == null ? new ArrayList() : list;
		}

		// ---- ids ----

		private int NewHandle()
		{
			return m_nextHandle++;
		}

		/// <summary>A unique, rising tick count, for bag keys and times.</summary>
		private long NewTicks()
		{
			long ticks = DateTime.Now.Ticks;
			if (ticks <= m_lastTicks)
			{
				ticks = m_lastTicks + 1;
			}
			m_lastTicks = ticks;
			return ticks;
		}

		private int Roll(int count)
		{
			return count <= 0 ? 0 : m_random.Next(count);
		}
	}
}
