/*
 * Checks the ranking screen against a rank server: listing players best first, answering a quick
 * second look from a cache, and showing the -1 error hint when the server refuses, is missing or
 * fails. Start takes an optional server address in place of the default one.
 */
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

public class RankTests : GameTest
{
	[Fact]
	public void RankingListsThePlayersTheServerHoldsBestFirstWithNumbers()
	{
		var save = NewSave();
		// The highest possible damage puts this player in first place.
		save.HighDmg = int.MaxValue;
		save.PlayerName = "Champion";
		Start(save);
		Run("click Rank");
		WaitFor(() => Shown("UI_Rank/Scroll/Grid"));
		Assert.Equal(("1", "Champion", S(158).Replace("%a", "1")), (Text("Grid/Item/No"), Text("Grid/Item/Name"), Text("Grid/Item/Level")));
		// Opening the ranking also obtains a UID for the player.
		Assert.NotEqual(0, Save.UID);
	}

	[Fact]
	public void ASecondLookWithin30SecondsIsAnsweredFromTheCache()
	{
		var own = new RankServer(FreePort());
		own.Start();
		Start(NewSave(), own.BaseAddress);
		Run("click Rank");
		WaitFor(() => Shown("UI_Rank/Scroll/Grid"));
		// Stopping the server means a later answer can only come from the cache.
		own.Stop();
		Run("click UI_Rank/Close", "click Rank", "wait 0.5");
		Assert.True(Shown("UI_Rank/Scroll/Grid"));
		Assert.Empty(SideHints());
	}

	[Fact]
	public void AMinusOneAnswerOrNoServerShowsTheErrorHintAndTheGameGoesOn()
	{
		var save = NewSave();
		// The '#' in the name is expected to make the server answer -1.
		save.PlayerName = "Bad#Name";
		Start(save);
		Run("click Rank");
		WaitFor(() => SideHints().Contains("Error code -1"));
		host.Quit();
		// Nothing listens on a fresh free port, so the request fails.
		Start(NewSave(), "http://127.0.0.1:" + FreePort());
		Run("wait 0.5", "click Rank");
		WaitFor(() => SideHints().Contains("Error code -1"));
		// A failed request leaves the UID at 0, and the other screens still open afterwards.
		Assert.Equal(0, Save.UID);
		Run("click UI_Rank/Close", "click Add");
		Assert.True(Shown("UI_Account"));
		host.Quit();
		// A listener that answers every request with HTTP 500.
		var failing = new HttpListener();
		string url = "http://127.0.0.1:" + FreePort() + "/";
		failing.Prefixes.Add(url);
		failing.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				var c = await failing.GetContextAsync();
				c.Response.StatusCode = 500;
				c.Response.Close(Encoding.UTF8.GetBytes("Server error"), false);
			}
		});
		Start(NewSave(), url);
		Run("click Rank");
		WaitFor(() => SideHints().Contains("Error code -1"));
		Assert.False(Shown("UI_Rank/Loading"));
		Run("click UI_Rank/Close", "click Rank");
		// A failure is not cached, so opening again makes a new request and a second hint.
		WaitFor(() => SideHints().Count == 2);
		failing.Close();
	}
}
