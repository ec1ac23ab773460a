// Runs the game as the player does: the start's scenes on the engine stand-in, the server stand-in on free ports, the same typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
	public const string Title = "GameRoot/UI Root (2D)/m_TitlePrefab(Clone)";

	public GameServer.Server Server;
	public StringWriter Output = new StringWriter();
	TextWriter m_Console = Console.Out;
	Commands m_Commands;
	string m_Prefs = Path.GetTempFileName();

	/// <summary>
	/// The start with these settings besides the server's (--account UID, --link UID, --facebook ID:NAME, ...).
	/// </summary>
	public GameRun(params string[] more) : this(true, more)
	{
	}

	/// <summary>
	/// Starts the game; with skipLogos a tap on each logo as soon as it takes one, and the title is waited for.
	/// </summary>
	public GameRun(bool skipLogos, params string[] more)
	{
		TextWriter output = TextWriter.Synchronized(Output);
		Console.SetOut(output);
		Console.SetError(output);
		string resources = ResourcesPath();
		Server = new GameServer.Server(resources);
		Server.Log = output;
		Server.Start(0, 0);
		ResetStatics(typeof(GameMng).Assembly);
		ResetStatics(typeof(UILabel).Assembly);
		string[] args = new string[]{ "--login", "127.0.0.1:" + Server.LoginPort, "--prefs", m_Prefs, "--resources", resources };
		Program.Launch(Settings.Parse(args.Concat(more).ToArray()));
		m_Commands = new Commands(output);
		if (skipLogos)
		{
			TapLogo("spritePLogo", "OnClickMelterix");
			TapLogo("spriteLogo1", "OnClickEvbevo");
			Assert.True(Until(delegate() { return Find("LogoRoot") == null && Find(Title) != null; }, 10), Output.ToString());
		}
	}

	/// <summary>
	/// A tap on the logo once it shows (alpha 0.8), which skips it.
	/// </summary>
	public void TapLogo(string sprite, string function)
	{
		UISprite logo = Find("LogoRoot/" + sprite).GetComponent<UISprite>();
		Until(delegate() { return logo.gameObject.activeSelf && logo.alpha >= 0.8f; }, 5);
		Do("click LogoRoot/" + sprite + " " + function + " LogoRoot");
	}

	/// <summary>
	/// The repository's Resources folder, wherever the tests were built.
	/// </summary>
	static string ResourcesPath([CallerFilePath] string source = "")
	{
		return Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(source)), "Resources");
	}

	/// <summary>
	/// The game's statics as a new process has them, since every test starts the game again in this one.
	/// </summary>
	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition)
				continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			}
			if (type.TypeInitializer == null)
				continue;
			// Reflection does not run a type initializer twice; a call in IL does.
			DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((System.Action)rerun.CreateDelegate(typeof(System.Action)))();
		}
	}

	public void Do(params string[] lines)
	{
		foreach (string line in lines)
			m_Commands.Execute(line);
	}

	public bool Until(Func<bool> condition, double seconds)
	{
		return EngineHost.RunUntil(condition, seconds);
	}

	public GameObject Find(string path)
	{
		return EngineHost.FindPath(path);
	}

	public string Label(string path)
	{
		return Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Touches the title, names the new account and says yes, then waits until the tower has loaded.
	/// </summary>
	public void LogInNew(string nick)
	{
		Do("click \"" + Title + "/Button\" OnTouchLogIn \"" + Title + "\"");
		Assert.True(Until(delegate() { return Find(Title + "/m_CreateGO/CreateAccount/NameInput/AccountLabel") != null; }, 10), Output.ToString());
		Do("type \"" + Title + "/m_CreateGO/CreateAccount/NameInput/AccountLabel\" " + nick,
			"click \"" + Title + "/m_CreateGO/CreateAccount/Button\" OnSubmit \"" + Title + "\"",
			"click \"GameRoot/UI Root (2D)/m_MessageBoxYesNoPrefab(Clone)/Panel/Button_YES\" OnYes");
		WaitInGame();
	}

	/// <summary>
	/// Signs in to an account that has played through the tutorial and seen the intro, and waits for the tower.
	/// </summary>
	public GameServer.Account LogIn(string nick)
	{
		return LogIn(nick, null);
	}

	/// <summary>
	/// The same, with the account set up first (heroes, items, resources) as setup says.
	/// </summary>
	public GameServer.Account LogIn(string nick, Action<GameServer.Account> setup)
	{
		GameServer.Account account;
		lock (Server.Lock)
		{
			account = Server.NewAccount(nick, "uid-" + nick, false);
			account.Tutorial = NewTutorialMng.m_nEndStep;
			if (setup != null)
				setup(account);
		}
		EngineHost.AccountUid = account.UserId;
		PlayerPrefs.SetInt("TOO_INTRO", 1);
		Do("click \"" + Title + "/Button\" OnTouchLogIn \"" + Title + "\"");
		WaitInGame();
		Do("wait 1.5");
		return account;
	}

	public void WaitInGame()
	{
		Assert.True(Until(delegate() { return GameMng.m_bInGame; }, 20), Output.ToString());
	}

	public void Dispose()
	{
		EngineHost.Reset();
		EngineHost.AccountUid = null;
		Server.Stop();
		File.Delete(m_Prefs);
		Console.SetOut(m_Console);
	}
}
