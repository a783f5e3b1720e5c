using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>J6-J7: a scenario played from its script, and the story menu (auto, log, settings, help, skip, stop and resume).</summary>
public class StoryTests
{
	const string Touch = "touch 300 600", Menu = "click menuSprite/button";
	static readonly string[] Ren01 = { "GAME_KEY=GAM_PP", "CHARACTER_KEY=CHR_PP_REN", "SCENARIO_KEY=SCN_REN_01", "TARGET_KEY=work.GAM_PP.SCN_REN_01" };

	/// <summary>The characters a text view draws, as the last `tree` shows them: one label each, bold ones with a "bold" twin.</summary>
	public static string Drawn(GameRun game, string view, bool bold = false)
	{
		Regex label = new Regex(Regex.Escape(view) + "/scaleObj/AL_LabelObject \\d+.(/AL_LabelObject \\d+. bold)? \"(.)\"$");
		return string.Concat(game.Lines.Select(l => label.Match(l)).Where(m => m.Success && m.Groups[1].Success == bold).Select(m => m.Groups[2].Value));
	}

	[Fact]
	public void PrologueDrawsTaggedTextBranchesOnTheChoiceSendsItsCommandsAndGoesToTheTutorial()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Play("wait 60", Touch, "wait 30", "tree");
			Assert.Equal("Today is my first day at Hoshizora Academy.", Drawn(game, "MainTextView"));
			Assert.Equal("Hoshizora Academy", Drawn(game, "MainTextView", true));

			game.Play(Touch, "wait 60", Touch, "wait 60", Touch, "until {SELECT_START}", "wait 30", "click 1,Yes. Which way is the school?,",
				"wait 60", Touch, "wait 30", Touch, "until {VOC_REN_02}", "wait 90", Touch, "wait 60", Touch, "until [scene] Scene_StartRoomTutorial");
			GameServer.Player player = game.Server.Players.Values.Single();
			Assert.Equal("1", player.ScenarioPasses["GAM_PP/SCN_PROG_A/PSS_SCN_PROG_A_ANSWER"]);
			Assert.Subset(player.AlbumFlags, new[] { "GAM_PP/CHR_PP_REN/STL_REN_02", "GAM_PP/CHR_PP_REN/VOC_REN_02" }.ToHashSet());
			Assert.Contains(player.Mails, m => m.Key == "VML_PP_REN_01");
		}
	}

	[Fact]
	public void MenuAutoPlaysLogShowsHistorySettingsAndHelpComeBackAndSkipEnds()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Play("wait 60", Menu, "wait 30", "click contentObj:0/background/button", "until {SELECT_START}", "wait 30",
				Menu, "wait 30", "click contentObj:1/background/button", "wait 30", "tree", "click CloseButton", "wait 30");
			Assert.Contains("Today is my first day at Hoshizora Academy.", Drawn(game, "LogBase/tableObj/scrollViewPanel/grid/item/obj/TextView"));

			game.Play("click 2,No. I am only waiting.,", "wait 60", Menu, "wait 30", "click contentObj:2/background/button", "until [scene] Scene_ConfigRoomMain",
				"wait 60", "click leftbutton/button", "until [scene] Scene_AdventureMain", "wait 90", Touch, "wait 60",
				Menu, "wait 30", "click contentObj:3/background/button", "until [scene] Scene_WebViewRoom", "until web/help_faq",
				"wait 90", "click leftbutton/button", "until [scene] Scene_AdventureMain", "wait 90",
				Menu, "wait 30", "click contentObj:5/background/button", "until [scene] Scene_StartRoomTutorial");
			Assert.Equal("2", game.Server.Players.Values.Single().ScenarioPasses["GAM_PP/SCN_PROG_A/PSS_SCN_PROG_A_ANSWER"]);
		}
	}

	[Fact]
	public void StoppedStoryIsSavedAndResumesAtItsChoiceWithTheButtonsText()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Load("Scene_AdventureMain", Ren01);
			game.Play("wait 120", Touch, "wait 60", Menu, "wait 30", "click contentObj:4/background/button", "until [popup] storyexit", "popup 0",
				"until [scene] Scene_KareRoomMain", "wait 120");
			Assert.True(AdventureSaveLoadManager.checkSavedata("CHR_PP_REN", "SCN_REN_01"));

			game.Play("link nativeCommand:?playScenario(work.GAM_PP.SCN_REN_01)", "until [popup] storylord", "popup 0",
				"until [scene] Scene_AdventureMain", "wait 120", "tree");
			Assert.Equal("Can I stay?", Drawn(game, "ButtonBase/1,Can I stay?,/Text"));

			game.Play("click 1,Can I stay?,", "wait 60", Touch, "wait 60", Touch, "wait 60", Touch, "wait 60", Touch, "until [scene] Scene_KareRoomMain");
			Assert.False(AdventureSaveLoadManager.checkSavedata("CHR_PP_REN", "SCN_REN_01"));
		}
	}
}
