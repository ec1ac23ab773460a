// Jobs A1–A3: the logos, logging in and making an account.
using System.Linq;
using Xunit;

public class LoginTests
{
	[Fact]
	public void LogosHandOverToTheTitle()
	{
		using (GameRun run = new GameRun())
		{
			Assert.Null(run.Find("LogoRoot"));
			Assert.NotNull(run.Find(GameRun.Title));
		}
	}

	[Fact]
	public void GuestMakesAnAccountAndReachesTheTower()
	{
		using (GameRun run = new GameRun())
		{
			run.LogInNew("Tester1");
			GameServer.Account account = run.Server.Accounts.Single(a => a.Nick == "Tester1");
			Assert.True(account.Guest);
			Assert.Equal("Tester1", run.Label("GameRoot/CollectionMng/labelID"));
			Assert.Equal(account.Level.ToString(), run.Label("GameRoot/CollectionMng/lablePlayerLV"));
			Assert.NotNull(run.Find("GameRoot/DragStage/FloorGrid/197"));
		}
	}

	[Fact]
	public void AccountSignsInToItsTower()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.Account account = run.LogIn("Signed1");
			Assert.Equal("Signed1", run.Label("GameRoot/CollectionMng/labelID"));
			Assert.Equal("5,000", run.Label("GameRoot/CollectionMng/lableGold"));
			Assert.Equal(account.Key, GameMng.nPlayerKey);
		}
	}
}
