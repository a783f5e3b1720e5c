/*
 * Drives the debug menu and the test room, then starts each test scene by its class name, checking
 * the printed log and the server's records. Each test has its own GameRun; most of them start from
 * GameRun.NewPlayer, so a registered player exists on the in-process server. The scene table test
 * reuses one run for every scene and looks only at the lines printed since that scene was loaded.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The debug menu, the test room and the other test scenes started by their class names.</summary>
public class DebugTests
{
	[Fact]
	public void DebugMenuOpensTheTestRoomGoesBackAndStartsAStory()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Load("Scene_Root");
			// The menu is visited three times: at the start and after each return through ROOT;
			// the WORK button then leaves for the story.
			game.Play("wait 10", "click START ROOM", "until [scene] Scene_StartRoomTest", "wait 10", "click ROOT", "until [scene] Scene_Root",
				"wait 10", "click BACK", "until [scene] Scene_StartRoomTest", "wait 10", "click ROOT", "until [scene] Scene_Root",
				"wait 10", "click WORK", "until [scene] Scene_AdventureMain");
			// The play request carries the scenario call URL-escaped, so "(" is matched as %28.
			Assert.Contains(game.ServerLines, l => l.Contains("methods/play_scenario") && l.Contains("playADV%28SCN_HARU_01"));
			// One address line per visit gives exactly three, and the address is the in-process
			// server's URL.
			Assert.Equal(3, game.Lines.Count(l => l == "[gui] text  api " + game.Server.Url));	// the menu's address line, on each of its three visits
		}
	}

	[Fact]
	public void ServerChoiceIsNamedInTheMenuAndTheGameGoesOnAgainstThisMachine()
	{
		using (GameRun game = new GameRun(null)) {
			game.Load("Scene_StartRoomTest");
			// The reset button picks the GAM_PP test server setting, and the run then registers
			// from the start scene onward.
			game.Play("wait 10", "click reset\\nGAM_PP(test)", "wait 10", "click ROOT", "until [scene] Scene_Root", "wait 10",
				"click START ROOM", "until [scene] Scene_StartRoomTest", "wait 10", "click START", "until [scene] Scene_StartRoomMain",
				"wait 30", "click checkboxMain(Clone)", "click buttonMain(Clone)", "until [scene] Scene_StartRoomMovie");
			// The menu names the chosen setting's TEST_URL, while the regist line below shows that
			// the registration still reached the in-process server.
			Assert.Contains("[gui] text  api " + new AL_webapi_URLSetting_GAM_PP().API.TEST_URL, game.Lines);
			Assert.Contains(game.ServerLines, l => l.StartsWith("[server] regist "));
		}
	}

	[Fact]
	public void TestRoomSetsTheWalletAddsMailsAndOpensTheDevPage()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			// NewPlayer registers exactly one player, so Single holds; the mail count is taken
			// before MAIL ADD 10 to compare against.
			GameServer.Player player = game.Server.Players.Values.Single();
			int mails = player.Mails.Count;
			game.Load("Scene_StartRoomTest");
			// Each test room button is followed by an until on a piece of its printed answer, so
			// that the next click waits for the request to finish.
			game.Play("wait 10", "click UUID", "wait 2", "click api\\ntest", "wait 2", "click popup", "until [popup] notice / buy_item購入しました。", "popup 0",
				"click wallet_get", "until \"jewel\":999", "click MAIL\\nADD 10", "wait 30",
				"click item_get_all", "until \"ITA_PP_SHOES_001\",\"count\":1", "click album_get_all", "until \"VOC_REN_Q01\",\"status\":1",
				"click chara_love_99999", "until \"love\":99999", "click skip_story_30", "until \"CHR_PP_HARU\",\"status\":1",
				"click main", "wait 2", "click MY PAGE dev", "until [scene] Scene_WebViewRoom", "until web/dev_index");
			Assert.Equal(999, player.Wallet["jewel"]);
			Assert.Equal(mails + 10, player.Mails.Count);
			// The UUID button stores the device's Android id under "uuid".
			Assert.Equal(AL_OsUtility.Instance.getAndroidService().getAndroidID(), AL_SaveLoadManager.load_string("uuid"));
			// item_get_all gives one of every item that has a folder in the server's content.
			Assert.All(Directory.GetDirectories(Path.Combine(game.Server.Content.Dir, "item")), dir => Assert.Equal(1, player.Items[Path.GetFileName(dir)].Count));
			Assert.Equal(1, (int)AL_ObjectLoad.player_item("ITA_PP_SHOES_001")["count"]);
			Assert.Contains("GAM_PP/CHR_PP_REN/VOC_REN_Q01", player.AlbumFlags);
			Assert.Equal(99999, (int)AL_FileManager.Load_json_Selecter("character.status/GAM_PP/CHR_PP_HARU/header.json")["love"]);
			Assert.True(player.Finished.SetEquals(new[] { "GAM_PP/SCN_REN_01", "GAM_PP/SCN_HARU_01" }));
		}
	}

	[Fact]
	public void EachTestSceneStartsByItsClassNameAndShowsItsContent()
	{
		// Each entry is the scene's class name, a text its lines must contain (null skips that
		// check), and an input line run between the waits.
		var scenes = new (string Scene, string Shown, string Tap)[] {
			("AL_RoomManager_StartRoomTestError", "TESTTES \"ERR_1\"", ""),
			("Test_AL_RoomManager_Text", null, "click press"),
			("AL_RoomManager_Gacha", "[movie] MovieSamples/gacya.OGG", ""),
			("AL_RoomManager_Adventure_Scenario", "ctrlObject/spriteAnimeObj [sprite:", ""),
			("SampleWebView", "label \"onPageFinished\"", ""),	// the failed loads still end
			("Test_AL_RoomManager_Live2D", null, ""),
			("ButtonTest", null, ""),
		};
		using (GameRun game = GameRun.NewPlayer()) {
			foreach (var (scene, shown, tap) in scenes) {
				// Marks where this scene's lines begin, so the asserts ignore output from the
				// scenes before it.
				int from = game.Lines.Count;
				game.Load(scene, "AL_RoomManager_StartRoomTestError=ERR_1");
				// The tree line prints the active objects, which is where most of the expected
				// texts appear.
				game.Play("until [scene] " + scene, "wait 30", tap, "wait 30", "tree");
				var lines = game.Lines.Skip(from).ToList();
				Assert.DoesNotContain(lines, l => l.StartsWith("[exception]"));
				if (shown != null) Assert.Contains(lines, l => l.Contains(shown));
			}
			Assert.Equal("Three.", StoryTests.Drawn(game, "ScenarioTextView"));	// the text scene's tap went on to its next line
		}
	}
}
