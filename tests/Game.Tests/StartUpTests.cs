/*
 * Checks boot, terms and registration, the opening movie, the title tap, the resource download and
 * revision bookkeeping, each by a GameRun script and its printed and server log lines. A relaunch
 * resets objects but keeps saved files, which lets the tests tell a first boot from a later one.
 */
using System.IO;
using Xunit;

/// <summary>Boot, terms and registration, the opening movie, the title, the resource download.</summary>
public class StartUpTests
{
	/// <summary>
	/// The terms checkbox and the agree button.
	/// </summary>
	const string Tick = "click checkboxMain(Clone)", Agree = "click buttonMain(Clone)";

	[Fact]
	public void BootGoesToTermsWithoutPlayerAndToMovieWithOne()
	{
		using (GameRun game = new GameRun()) {
			// A fresh data folder has no saved player, so boot goes to the terms scene.
			game.Play("wait 70", "until [scene] Scene_StartRoomMain", "wait 30", Tick, Agree, "until [scene] Scene_StartRoomMovie");
			game.Relaunch();
			// After registration the saved player survives the relaunch, so a touch goes to the
			// movie instead of the terms.
			game.Play("touch 360 640", "until [scene] Scene_StartRoomMovie");
		}
	}

	[Fact]
	public void AgreeRegistersOnlyOnceTheBoxIsTicked()
	{
		using (GameRun game = new GameRun("Scene_StartRoomMain")) {
			// Agree without the tick must register nobody and stay on the terms.
			game.Play("wait 30", Agree, "wait 30");
			Assert.Empty(game.Server.Players);
			Assert.DoesNotContain("[scene] Scene_StartRoomMovie", game.Lines);
			game.Play(Tick, Agree, "until [scene] Scene_StartRoomMovie");
			Assert.Single(game.Server.Players);
			// Registration saves the player id, which is nonzero once stored.
			Assert.NotEqual(0, AL_SaveLoadManager.load_int("pid"));
		}
	}

	[Fact]
	public void MoviePlaysThenTitle()
	{
		using (GameRun game = new GameRun("Scene_StartRoomMovie")) {
			game.Play("until [movie] OP.mp4", "until [scene] Scene_StartRoomTitle");
		}
	}

	[Fact]
	public void TitleTapChecksPurchasesThenDownloads()
	{
		using (GameRun game = new GameRun("Scene_StartRoomMain")) {
			game.Play("wait 30", Tick, Agree, "until [scene] Scene_StartRoomTitle", "wait 30", "touch 360 640",
				"until statusCheckEnded result_code=0", "until [scene] Scene_StartRoomCheckRevision");
		}
	}

	[Fact]
	public void DownloadUnpacksEveryPackageOnceThenPlaysThePrologue()
	{
		using (GameRun game = new GameRun("Scene_StartRoomMain")) {
			game.Play("wait 30", Tick, Agree, "until [scene] Scene_StartRoomTitle", "wait 30", "touch 360 640",
				"until [scene] Scene_AdventureMain");
			Assert.True(AL_FileManager.Exists("scenario_script/SCR_PROG_A/script.txt"));
			// The saved revisions hold each package's name and the revision the server gave it.
			Assert.Contains("\"scenario_script.SCR_PROG_A\":" + game.Server.Content.Packages["scenario_script.SCR_PROG_A"].Revision, AL_SaveLoadManager.load_string("api_revision"));
			Assert.Contains(game.Lines, l => l.Contains("playADV%28SCN_PROG_A"));

			int gets = game.ServerLines.FindAll(l => l.Contains("GET pak/")).Count;
			Assert.True(gets > 0);
			game.Relaunch();
			game.Play("touch 360 640", "until [scene] Scene_StartRoomTitle", "wait 30", "touch 360 640",
				"until [scene] Scene_AdventureMain");
			// The saved revisions match the server's after the relaunch, so no package is fetched
			// again.
			Assert.Equal(gets, game.ServerLines.FindAll(l => l.Contains("GET pak/")).Count);
		}
	}

	[Fact]
	public void DownloadFailureShowsRetryWhichWorksOnceTheServerIsBack()
	{
		using (GameRun game = new GameRun("Scene_StartRoomMain")) {
			game.Play("wait 30", Tick, Agree, "until [scene] Scene_StartRoomTitle", "wait 30", "touch 360 640",
				"until [scene] Scene_StartRoomCheckRevision");
			int port = game.Server.Port;
			game.Server.Stop();
			game.Play("until [popup]");
			// The game keeps the URL it was set up with, so the server is restarted on the same
			// port.
			game.Server = GameServer.Server.Start(port);
			game.Play("popup 0", "until [scene] Scene_AdventureMain");
		}
	}

	[Fact]
	public void RevisionIsNewSameOrUnknown()
	{
		using (GameRun game = new GameRun(null)) {
			AL_SaveLoadManager.save("api_revision", "{\"image.BG\":3}");
			AL_webapi api = AL_webapi.Instance;
			api.resource_revision_check_load();
			// Per the saved value of 3, a server revision of 4 gives 0, the same revision gives 1,
			// and an unknown package gives 2.
			Assert.Equal(0, api.resource_revision_check("image.BG", 4));
			Assert.Equal(1, api.resource_revision_check("image.BG", 3));
			Assert.Equal(2, api.resource_revision_check("image.OTHER", 1));
		}
	}

	[Fact]
	public void SavedApiResultKeepsAnArrayOfBooleans()
	{
		Assert.Contains("\"flags\":[true,false]", AL_json.getString(AL_jsonmap.getData("{\"flags\":[true,false]}")));
	}
}
