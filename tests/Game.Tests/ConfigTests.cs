/*
 * Drives the settings scenes by feeding GameRun input lines, then checks the printed log, the
 * saved PlayerPrefs and the player records of the in-process server. Each test owns one GameRun in
 * a using block, so its Dispose stops the server and deletes the data folder before the next test
 * starts. Config loads the settings scene and then clicks its own tab, which gives Back a history
 * to return to. Registered runs a first registration, so the takeover tests have a player on the
 * server before they open the settings.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The settings menu, volume, text speed, terms and copyright, data transfer.</summary>
public class ConfigTests
{
	/// <summary>
	/// Back is the left header button, and Menu waits until the main settings scene is reported
	/// again; each sub-screen test ends with Back then Menu so that later clicks land on the menu.
	/// </summary>
	const string Tab = "click onCONFIGPressed", Back = "click onLeftPressed", Menu = "until [scene] Scene_ConfigRoomMain";

	/// <summary>The settings menu, entered through its tab: a loaded scene has no back history.</summary>
	static GameRun Config(GameRun game = null)
	{
		// Registered passes in a run that has already registered; null builds a run whose
		// constructor loads no scene, so the Load below is the first scene.
		game = game ?? new GameRun(null);
		game.Load("Scene_ConfigRoomMain");
		// Clicking the tab from the directly loaded scene enters it again as a tab visit, and only
		// that visit lets Back leave the sub-screens; the waits give the scene's buttons time to
		// appear.
		game.Play("wait 30", Tab, Menu, "wait 30");
		return game;
	}

	[Fact]
	public void MenuButtonsLeadWhereTheySay()
	{
		using (GameRun game = Config()) {
			// Each web button is checked only by the address it requests, then left with Back so
			// that the next button is clicked on the menu; the player name button ends the run
			// because it leaves the settings.
			game.Play("click buttonMail", "until [url] http://",
				"click buttonToiawase", "until web/inquiry_top", "wait 30", Back, Menu, "wait 30",
				"click buttonHelp", "until web/help_faq", "wait 30", Back, Menu, "wait 30",
				"click buttonPlayerName", "until [scene] Scene_StartRoomName");
		}
	}

	[Fact]
	public void MenuFromTheStoryHasOnlyVolumeTextSpeedAndBack()
	{
		using (GameRun game = new GameRun(null)) {
			// The scene data sets the mail web view type to 0, and with it the menu acts as if
			// entered from the story: the name, help and tab buttons must be missing, and Back
			// must lead to the adventure scene.
			game.Load("Scene_ConfigRoomMain", "KEY_WEBVIEWROOM_TYPE_MAIL=0");
			// A single frame after each click is enough for the runner to print its "no button"
			// line, which the three asserts below look for.
			game.Play("wait 30", "click buttonPlayerName", "wait 1", "click buttonHelp", "wait 1", Tab, "wait 1");
			Assert.Contains("[gui] no button buttonPlayerName", game.Lines);
			Assert.Contains("[gui] no button buttonHelp", game.Lines);
			Assert.Contains("[gui] no button onCONFIGPressed", game.Lines);
			game.Play(Back, "until [scene] Scene_AdventureMain");
		}
	}

	[Fact]
	public void VolumesAndVibrationAreSavedOnBack()
	{
		using (GameRun game = Config()) {
			// The touches hit three sliders at different heights; the Switch click sets vibration.
			game.Play("click buttonVolume", "until [scene] Scene_ConfigRoomVolume", "wait 30",
				"touch 283 955", "touch 463 835", "touch 229 715", "click Switch", "wait 10");	// each slider touched at its own point
			// Still 0 after touching, so the sliders alone write nothing to the preferences; only
			// Back saves them.
			Assert.Equal(0f, PlayerPrefs.GetFloat("BGM_VOLUME"));
			game.Play(Back, Menu);
			// The four values read back after Back are the slider points touched above (0.25,
			// 0.75, 0.1) and vibration on as 1.
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("BGM_VOLUME"));
			Assert.Equal(0.75f, PlayerPrefs.GetFloat("VOICE_VOLUME"));
			Assert.Equal(0.1f, PlayerPrefs.GetFloat("SE_VOLUME"));
			Assert.Equal(1, PlayerPrefs.GetInt("VIBE_FLG"));
		}
	}

	[Fact]
	public void TextSpeedIsSavedOnBack()
	{
		using (GameRun game = Config()) {
			game.Play("click buttonTextSpeed", "until [scene] Scene_ConfigRoomTextSpeed", "wait 30",
				"touch 571 956", "wait 10", Back, Menu);
			// One touch on the speed slider, then Back, stores 0.8.
			Assert.Equal(0.8f, PlayerPrefs.GetFloat("TEXT_SPEED"));
		}
	}

	[Fact]
	public void TermsAndCopyrightShowTheBundledPages()
	{
		using (GameRun game = Config()) {
			// Both buttons open the same Kiyaku scene; only the page it loads differs, and each
			// page name is awaited.
			game.Play("click buttonKiyaku", "until [scene] Scene_ConfigRoomKiyaku", "until start/agreement_android.html", "wait 30",
				Back, Menu, "wait 30", "click buttonCopy", "until [scene] Scene_ConfigRoomKiyaku", "until start/copy_.html");
			// No "[web] error" line means both bundled pages loaded in the web view.
			Assert.DoesNotContain(game.Lines, l => l.StartsWith("[web] error"));
		}
	}

	/// <summary>A newly registered player, without resources.</summary>
	static GameRun Registered()
	{
		GameRun game = new GameRun("Scene_StartRoomMain");
		// Registration needs the checkbox ticked before the main button; the run stops at the
		// movie scene, before any resource download.
		game.Play("wait 30", "click checkboxMain(Clone)", "click buttonMain(Clone)", "until [scene] Scene_StartRoomMovie");
		return game;
	}

	[Fact]
	public void TakeoverKeyIsShownAndCancelDropsIt()
	{
		using (GameRun game = Config(Registered())) {
			// The link line stands in for the web page's call to make a takeover key; the key
			// scene must show the server's first key, TK00000001.
			game.Play("click buttonData", "until [web] link", "wait 10",
				"link nativeCommand:?executionAPI(methods/create_takeover_key)", "until [scene] Scene_StartRoomTitle", "wait 30",
				"touch 360 640", "until [scene] Scene_ConfigRoomTakeover", "until [gui] text TK00000001", "wait 30",
				"click onButton_cancel", "until [scene] Scene_StartRoomTitle");
			// The registered player has id 1 on the fresh server; cancelling must leave it with no
			// takeover key.
			Assert.Null(game.Server.Players[1].TakeoverKey);
		}
	}

	[Fact]
	public void TakeoverKeyBringsThePlayerToASecondDevice()
	{
		using (GameRun game = Config(Registered())) {
			game.Play("click buttonData", "until [web] link", "wait 10",
				"link nativeCommand:?executionAPI(methods/create_takeover_key)", "until [scene] Scene_StartRoomTitle");
			// The second device: a new install without the saved player id registers anew, then types the key in.
			File.Delete(Path.Combine(AL_FileManager.getPath(AL_FileManager.TYPE_PATH.PIDDATA), "data", AL_SaveLoadManager.getFileName(1, "A")));
			game.Relaunch();
			game.Play("wait 70", "until [scene] Scene_StartRoomMain", "wait 30", "click checkboxMain(Clone)", "click buttonMain(Clone)",
				"until [scene] Scene_StartRoomMovie");
			// The second registration gets player id 2, which proves that a new player was made.
			Assert.Equal(2, AL_SaveLoadManager.load_int("pid"));
			game.Load("Scene_StartRoomName");
			// An unknown key first brings a notice popup; then the input form link and the typed
			// key must lead to a takeover call with TK00000001.
			game.Play("wait 30", "click onButton_hikitugi", "until [web] link", "wait 10",
				"link nativeCommand:?executionAPI(methods/execute_takeover,takeover_key:TK99999999)", "until [popup] notice / No player has this takeover key.", "popup 0",
				"link nativeCommand:?inputForm(ASCIICapable,0,0,takeover_key,web%2Ftakeover_input%3Ftakeover_key%3D)", "wait 5",
				"type TK00000001", "until [web] link nativeCommand:?executionAPI", "wait 10",
				"link nativeCommand:?executionAPI(methods/execute_takeover,takeover_key:TK00000001)", "until [scene] Scene_StartRoomTitle",
				"wait 30", "touch 360 640", "until [scene] Scene_AdventureMain");
			// After the takeover the saved id is back to 1, and the game starts with init_game for
			// pid 1.
			Assert.Equal(1, AL_SaveLoadManager.load_int("pid"));
			Assert.Contains(game.ServerLines, l => l.StartsWith("[server] methods/init_game pid=1 "));
		}
	}
}
