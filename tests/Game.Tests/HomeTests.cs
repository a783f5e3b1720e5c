/*
 * Drives the my page web view, its tab bar and its links, checking the printed log and the
 * server's request lines. Most tests start from MyPage, which makes a new player, loads the my
 * page and closes its daily information popup. The content test changes a file in the server's
 * content folder during the run and removes it afterwards.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The my page, the bottom tab bar, the web view room pages.</summary>
public class HomeTests
{
	/// <summary>A new player on the my page with the daily information closed.</summary>
	static GameRun MyPage()
	{
		GameRun game = GameRun.NewPlayer();
		game.Load("Scene_WebViewRoom", "KEY_WEBVIEWROOM_TYPE=KEY_WEBVIEWROOM_TYPE_MYPAGE");
		// The information popup shows on the first my page visit of the day and must be closed
		// before clicks can reach the page.
		game.Play("until [popup] info", "wait 15", "popup 0", "wait 5");
		return game;
	}

	[Fact]
	public void MyPageChecksRevisionShowsPageAndInformationAndItsLinksRun()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Load("Scene_WebViewRoom", "KEY_WEBVIEWROOM_TYPE=KEY_WEBVIEWROOM_TYPE_MYPAGE");
			// The information popup's page address is built from the in-process server's URL.
			game.Play("until /web/mypage", "until [popup] info / " + game.Server.Url + "web/information", "wait 15", "popup 0", "wait 5",
				"link nativeCommand:?sceneChange(myroom)", "until [scene] Scene_MyRoomMain");
			Assert.Contains(game.ServerLines, l => l.Contains("methods/check_revision"));
		}
	}

	[Fact]
	public void AContentFileChangedWhileThePlayerIsAwayIsDownloadedAloneOnTheWayBackToTheMyPage()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			// Skipping a prologue: open the menu, skip to the choice, then go on; it is run once
			// for each of the two prologue parts.
			string[] skip = { "wait 60", "click menuSprite/button", "wait 30", "click contentObj:5/background/button" };
			game.Play(skip);	// prologue A played to its end: skipped to the choice, then on
			game.Play("wait 60", "click 1,Yes. Which way is the school?,");
			game.Play(skip);
			game.Play("until [scene] Scene_StartRoomTutorial");
			game.Load("Scene_WebViewRoom", "KEY_WEBVIEWROOM_TYPE=KEY_WEBVIEWROOM_TYPE_MYPAGE");
			game.Play("until [popup] info", "wait 15", "popup 0", "wait 5");
			// The new file goes into the server's content folder, inside the scenario folder that
			// the game already downloaded.
			string added = Path.Combine(game.Server.Content.Dir, "scenario_script", "SCR_HARU_01", "note.txt");
			try {
				File.WriteAllText(added, "a new line");
				// Counting from here leaves out the downloads made during registration.
				int from = game.ServerLines.Count;
				game.Play("link nativeCommand:?sceneChange(mypage)", "until [scene] Scene_StartRoomCheckRevision", "until /web/mypage");
				// Only the pak of the changed folder is fetched again, not the whole content.
				Assert.Equal(new[] { "[server] GET pak/scenario_script.SCR_HARU_01.pak" }, game.ServerLines.Skip(from).Where(l => l.Contains("GET pak/")));
				Assert.True(AL_FileManager.Exists("scenario_script/SCR_HARU_01/note.txt"));
			} finally {
				// The file is removed even when an assert fails, so later runs see the content as
				// it was.
				File.Delete(added);
			}
		}
	}

	[Fact]
	public void InformationPopupShowsOnlyOnTheFirstVisitOfTheDay()
	{
		using (GameRun game = MyPage()) {
			game.Play("click onCONFIGPressed", "until [scene] Scene_ConfigRoomMain", "wait 30", "click onMYPAGEPressed", "until /web/mypage", "wait 30");
			// Leaving for the settings and coming back must not bring the popup a second time.
			Assert.Single(game.Lines.FindAll(l => l.StartsWith("[popup] info")));
		}
	}

	[Fact]
	public void TabsLeadToTheirScreensLightTheShownOneAndCountNewItems()
	{
		using (GameRun game = MyPage()) {
			AL_ItemFlagData.loadFromStringData(null);	// as on a fresh install: no item seen yet (the flags outlive a GameRun)
			game.Play("click onGACHAPressed", "until /web/capsule_top", "wait 15", "tree");
			// The tree is printed after the gacha tab is shown; the badge line is the first one
			// after the last tab1 line.
			int tab1 = game.Lines.FindLastIndex(l => l.EndsWith("6Tab/root/tab1 [tab1_off]"));
			string badge = game.Lines[game.Lines.FindIndex(tab1, l => l.Contains("[AL_NumberSpriteInfo_Badge"))];
			Assert.Contains("6Tab/root/tab3 [tab3_on]", game.Lines.FindLast(l => l.Contains("6Tab/root/tab3 ")));
			// The badge counts every item of the single player, since no item has been seen yet.
			Assert.EndsWith("[AL_NumberSpriteInfo_Badge" + Assert.Single(game.Server.Players.Values).Items.Count + "]", badge);
			game.Play("click onMYPAGEPressed", "until /web/mypage", "wait 30",
				"click onCONFIGPressed", "until [scene] Scene_ConfigRoomMain", "wait 30",
				"click onMYROOMPressed", "until [scene] Scene_MyRoomMain", "wait 30",
				"click onCHARACTERPressed", "until [scene] CharacterSelectRoom", "wait 30",
				"click onSHOPPressed", "until [scene] Scene_ShopRoomTop");
		}
	}

	[Fact]
	public void EachWebViewTypeShowsItsPageAndALinkRunsItsCommand()
	{
		using (GameRun game = MyPage()) {
			// The capsule rate link opens a popup; the shop's left button opens the shop page,
			// whose link reopens the capsule page for that key.
			game.Play("click onGACHAPressed", "until /web/capsule_top", "wait 15",
				"link nativeCommand:?popUpCall(capsule_rate.CAP_PP_001)", "until [popup] itempercent", "popup 0", "wait 5",
				"click onSHOPPressed", "until [scene] Scene_ShopRoomTop", "wait 20", "click onLeftPressed", "until /web/shop_top", "wait 15",
				"link nativeCommand:?sceneChange(capsule.CAP_PP_001)", "until /web/capsule_top?skipbro=0&capsule_key=CAP_PP_001");
		}
	}
}
