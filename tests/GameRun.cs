// Runs the game as the player does: the start's scenes on the engine stand-in, the server stand-in on free ports, the same typed commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameRun : IDisposable
{
	public const string Title = "GameRoot/UI Root (2D)/m_TitlePrefab(Clone)";

	public GameServer.Server Server;
	public StringWriter Output = new StringWriter();
	Commands m_Commands;
	string m_Prefs = Path.GetTempFileName();

	public GameRun() : this(null)
	{
	}

	public GameRun(string account)
	{
		Server = new GameServer.Server(GameServer.Tables.FindResources(Directory.GetCurrentDirectory()));
		Server.Start(0, 0);
		Settings settings = Settings.Parse(new string[]{ "--login", "127.0.0.1:" + Server.LoginPort, "--prefs", m_Prefs });
		settings.m_AccountUid = account;
		Program.Launch(settings);
		m_Commands = new Commands(Output);
		Do("wait 1");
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

	public void WaitInGame()
	{
		Assert.True(Until(delegate() { return GameMng.m_bInGame; }, 20), Output.ToString());
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Server.Stop();
		File.Delete(m_Prefs);
	}
}
