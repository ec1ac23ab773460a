// The start: does Unity's player part for this game on the engine stand-in, then reads the device's input as typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

public class Settings
{
	public string m_LoginIp = "127.0.0.1";
	public int m_LoginPort = 9101;
	public string m_AccountUid = string.Empty;
	public string m_LinkUid = null;
	public string m_Facebook = null;
	public string m_FacebookFriends = null;
	public string m_PrefsFile = "PlayerPrefs.txt";
	public string m_Language = "TW";
	public string m_Resources = null;

	/// <summary>
	/// --login HOST:PORT, --account UID, --link UID, --facebook ID:NAME, --facebook-friends ID:NAME,...,
	/// --prefs FILE, --language LANG, --resources DIR.
	/// </summary>
	public static Settings Parse(string[] args)
	{
		Settings settings = new Settings();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string value = args[i + 1];
			switch (args[i])
			{
			case "--login":
				int colon = value.LastIndexOf(':');
				settings.m_LoginIp = value.Substring(0, colon);
				settings.m_LoginPort = int.Parse(value.Substring(colon + 1));
				break;
			case "--account":
				settings.m_AccountUid = value;
				break;
			case "--link":
				settings.m_LinkUid = value;
				break;
			case "--facebook":
				settings.m_Facebook = value;
				break;
			case "--facebook-friends":
				settings.m_FacebookFriends = value;
				break;
			case "--prefs":
				settings.m_PrefsFile = value;
				break;
			case "--language":
				settings.m_Language = value;
				break;
			case "--resources":
				settings.m_Resources = value;
				break;
			default:
				throw new ArgumentException("unknown setting " + args[i]);
			}
		}
		return settings;
	}
}

public static class Program
{
	/// <summary>
	/// Sets the engine stand-in up as the settings say and loads scene 0, as the player does at launch.
	/// </summary>
	public static void Launch(Settings settings)
	{
		EngineHost.Reset();
		if (settings.m_Resources != null)
			EngineHost.ResourcesPath = settings.m_Resources;
		EngineHost.PlayerPrefsPath = settings.m_PrefsFile;
		EngineHost.AccountUid = settings.m_AccountUid;
		EngineHost.LinkUid = settings.m_LinkUid;
		EngineHost.FacebookUser = settings.m_Facebook;
		EngineHost.FacebookFriends = settings.m_FacebookFriends;
		GameMng.m_sStartLoginIp = settings.m_LoginIp;
		GameMng.m_nStartLoginPort = settings.m_LoginPort;
		Scenes.Register(settings);
		EngineHost.LoadScene(0);
	}

	public static int Main(string[] args)
	{
		Console.SetError(Console.Out);
		Launch(Settings.Parse(args));

		Queue<string> lines = new Queue<string>();
		Thread reader = new Thread(delegate()
		{
			string line;
			while ((line = Console.In.ReadLine()) != null)
				lock (lines) lines.Enqueue(line);
			lock (lines) lines.Enqueue("quit");
		});
		reader.IsBackground = true;
		reader.Start();

		Commands commands = new Commands();
		while (!EngineHost.IsQuitting)
		{
			string next = null;
			lock (lines)
			{
				if (lines.Count > 0)
					next = lines.Dequeue();
			}
			if (next != null)
			{
				if (!commands.Execute(next))
					break;
				continue;
			}
			EngineHost.RunFrames(1.0 / 30.0);
		}
		Console.Out.Flush();
		return 0;
	}
}
