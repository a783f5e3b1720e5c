using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A scenario played from its script, and the story menu (auto, log, settings, help, skip, stop and resume).</summary>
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
				"wait 60", "click leftbutton/button", "until [scene] Scene_AdventureMain", "wait 90", Touch, "wait 60");
			Assert.Equal("I watch him walk away toward the gate.", game.Shown("MainTextView"));	// the check that goes on costs no tap

			game.Play(Menu, "wait 30", "click contentObj:3/background/button", "until [scene] Scene_WebViewRoom", "until web/help_faq",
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

			game.Play("click 1,Can I stay?,", "wait 60", Menu, "wait 30", "click contentObj:0/background/button", "until [scene] Scene_KareRoomMain");
			Assert.False(AdventureSaveLoadManager.checkSavedata("CHR_PP_REN", "SCN_REN_01"));
		}
	}

	/// <summary>Taps (first the given tap; a tap on text still being drawn only finishes it) until the script runs the command.</summary>
	static void TapTo(GameRun game, string command, string first = Touch)
	{
		string line = "{COMMAND_TYPE} : {" + command + "}";
		int from = game.Lines.Count;
		for (int frame = 0; frame < 150 && game.Lines.IndexOf(line, from) < 0; frame++) game.Play(frame % 30 > 0 ? "#" : frame > 0 ? Touch : first, "wait 1");
		Assert.Contains(line, game.Lines.Skip(from));
	}

	/// <summary>A `tree` line of the sprite object with these marks after its sprite name ("" none, " moving", " alpha 0").</summary>
	static System.Predicate<string> Sprite(string obj, string marks)
	{
		return l => Regex.IsMatch(l, "/" + Regex.Escape(obj) + @" \[[^ \]]*" + marks + @"\]$");
	}

	/// <summary>The `tree` of each of the frames to come.</summary>
	static List<string> Watch(GameRun game, int frames)
	{
		List<string> trees = new List<string>();
		for (int i = 0; i < frames; i++) {
			game.Play("wait 1");
			trees.AddRange(game.Tree());
		}
		return trees;
	}

	/// <summary>The commands the prologues do not use, in Ren's and Haru's stories: each one's effect shows in
	/// what the start prints or in its tree, and each story goes on to its end.</summary>
	[Fact]
	public void RenAndHaruStoriesPlayEveryOtherCommandOfTheScriptLanguage()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			int from = game.Lines.Count;
			game.Load("CharacterSelectRoom");
			game.Play("until [scene] CharacterSelectRoom", "wait 60", "click button_mess6", "until [scene] Scene_KareRoomMain", "wait 60",
				"link nativeCommand:?playScenario(work.GAM_PP.SCN_REN_01)", "until {COMMAND_TYPE} : {LIVE2D}", "wait 30");
			List<string> tree = game.Tree();
			Assert.Contains(tree, l => l.EndsWith("/Live2DModelObject"));	// LIVE2D
			Assert.Contains(tree, l => l.EndsWith("AL_AudioSource__bgm__BGM_PP_ROOFTOP"));	// BGM
			TapTo(game, "SELECT_START");
			TapTo(game, "NUMBER", "click 1,Can I stay?,");
			game.Play("until {COMMAND_TYPE} : {VOICE}", "wait 5");
			Assert.Contains(game.Tree(), l => l.EndsWith("AL_AudioSource__VOICE_REN_01"));	// VOICE
			TapTo(game, "GO_TO");
			game.Play("until {COMMAND_TYPE} : {STILL}", "wait 10");
			tree = game.Tree();
			Assert.Contains(tree, l => l.Contains("/root/still ["));	// STILL
			Assert.Contains(tree, l => l.EndsWith("AL_AudioSource__SE_PP_BELL"));	// SE
			TapTo(game, "SE_STOP");
			game.Play("wait 10");
			Assert.Contains("[sound] AudioSource__bell stops", game.Lines);	// SE_STOP
			Assert.DoesNotContain(game.Tree(), l => l.Contains("/root/still "));	// STILL_DELETE
			TapTo(game, "IMAGE");
			game.Play("wait 10");
			tree = game.Tree();
			Assert.Contains(tree, l => l.Contains("/root/plane ["));	// IMAGE
			Assert.Contains(tree, l => l.Contains("/root/sparkle [sprite:"));	// EFFECT
			TapTo(game, "QUAKE");
			game.Play("wait 10");
			tree = game.Tree();
			Assert.Contains(tree, Sprite("root/bg", " moving"));	// QUAKE
			Assert.DoesNotContain(tree, l => l.Contains("/root/plane ") || l.Contains("/root/sparkle "));	// IMAGE_DELETE, EFFECT_DELETE
			TapTo(game, "QUAKE_STOP");
			game.Play("wait 5");
			Assert.Contains(game.Tree(), Sprite("root/bg", ""));	// QUAKE_STOP
			TapTo(game, "MOVIE");
			game.Play("until [movie] data/movietexture/MOV_PP_GET/movie.ogg", "wait 15");	// MOVIE: the animation plays, then the story goes on
			Assert.Contains(game.Tree(), l => l.Contains("/ctrlObject/New Game Object [AutoCreateSprite"));
			game.Play("wait 90");
			Assert.Equal("A cookie, still warm.", game.Shown("MainTextView"));
			TapTo(game, "LIVE2D_DELETE");
			game.Play("wait 40");
			Assert.DoesNotContain(game.Tree(), l => l.EndsWith("/Live2DModelObject"));	// LIVE2D_DELETE
			Assert.Contains("[sound] AudioSource__bgm stops", game.Lines);	// BGM_STOP
			TapTo(game, "END");
			game.Play("until [scene] Scene_KareRoomMain", "wait 60", "link nativeCommand:?playScenario(work.GAM_PP.SCN_HARU_01)", "until {COMMAND_TYPE} : {CHARA}");
			TapTo(game, "SELECT_START");
			TapTo(game, "NUMBER", "click 1,Let us walk.,");
			game.Play("until [vibrate]");	// VIBRATION
			TapTo(game, "CHECK_NUM_NUM");
			game.Play("until {COMMAND_TYPE} : {FADE_OUT}");	// CHECK_NUM_NUM jumps over the taxi
			tree = Watch(game, 45);
			Assert.Contains(tree, Sprite("FADE_ACTIVE", ""));	// FADE_OUT
			tree = game.Tree();
			Assert.Contains(tree, Sprite("FADE_ACTIVE", " alpha 0"));	// FADE_IN
			Assert.DoesNotContain(tree, l => l.Contains("/root/haru ") || l.Contains("/root/bg "));	// CHARA_DELETE, BG_DELETE
			TapTo(game, "TRANSITION");
			tree = Watch(game, 10);
			Assert.Contains(tree, Sprite("screen1", " moving"));	// TRANSITION: the back screen slides in, the rest stays
			Assert.DoesNotContain(tree, Sprite("TextWindow", " moving"));
			Assert.Contains(Watch(game, 35), Sprite("TextWindow", " moving"));	// QUAKE of all the screen
			TapTo(game, "WINDOW_VIEW");
			tree = Watch(game, 60);
			Assert.Contains(tree, Sprite("TextWindow", " alpha 0"));	// WINDOW_VIEW
			Assert.Equal(2, game.Lines.Skip(from).Count(l => l == "[vibrate]"));	// VIBRATION after a wait
			Assert.Contains(game.Tree(), Sprite("TextWindow", ""));
			TapTo(game, "BLACK_OUT");
			tree = Watch(game, 30);
			Assert.Contains(tree, Sprite("FADE_NON_ACTIVE", ""));	// BLACK_OUT
			Assert.Contains(tree, Sprite("screen0", " moving"));	// TRANSITION_RULE
			Assert.DoesNotContain(game.Tree(), l => l.Contains("/root/haru "));	// ALL_DELETE
			TapTo(game, "END");
			game.Play("until [scene] Scene_KareRoomMain");
			Assert.DoesNotContain(game.Lines.Skip(from), l => l.StartsWith("[exception]"));
		}
	}
}
