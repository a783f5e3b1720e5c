/*
 * Drives the game from the character select screen through profile, character room, presents, love
 * detail, quests, album and animation scenes, using GameRun scripts of input lines and then
 * checking printed lines, the object tree, the server's log lines and the server's saved player.
 * Each test builds its own GameRun inside a using block, so disposing it resets the host, stops
 * the server and deletes the data folder. The helpers read state that the scripts leave behind:
 * Offered reads the live objects, Links reads the web lines printed for a page, and Player reads
 * the single registered player.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Character select, profile, character room, presents, love detail, lack alert, quest detail,
/// album, album still, animation.</summary>
public class CharacterTests
{
	/// <summary>
	/// Item keys as the server keeps them in a player's Items, used to check counts after giving or
	/// buying.
	/// </summary>
	const string Cookie = "ITP_PP_COOKIE_001", Flower = "ITP_PP_FLOWER_001";
	/// <summary>Where the game saves a still (AL_ImageWrite).</summary>
	const string StillFolder = "/mnt/sdcard/DCIM/KOIPRI";

	/// <summary>A new player on the character select screen, Ren in front.</summary>
	static GameRun AtSelect()
	{
		// NewPlayer ends in the prologue's adventure scene, so the select room has to be loaded on
		// top of it.
		GameRun game = GameRun.NewPlayer();
		game.Load("CharacterSelectRoom");
		// The wait of 60 frames lets the select ring come to rest before a test reads or clicks
		// its buttons.
		game.Play("until [scene] CharacterSelectRoom", "wait 60");
		return game;
	}

	static GameServer.Player Player(GameRun game)
	{
		// Single throws unless exactly one player is registered, so a second registration in a
		// test fails here.
		return game.Server.Players.Values.Single();
	}

	/// <summary>Whether the select ring shows the button that calls the function (it moves the others off screen).</summary>
	static bool Offered(string function)
	{
		// The null-conditional skips objects without a UIButtonMessage, because their null
		// function name never equals the one asked for; the x bound excludes buttons the ring has
		// parked off screen.
		return Host.Objects.Any(o => o.activeInHierarchy && o.GetComponent<UIButtonMessage>()?.functionName == function && o.transform.localPosition.x > -5000);
	}

	/// <summary>The links of the last page loaded from the web path.</summary>
	static List<string> Links(GameRun game, string page)
	{
		// If no page line matches, from is -1, so Skip(0) starts at the first line and links from
		// earlier pages can be included.
		int from = game.Lines.FindLastIndex(l => l.StartsWith("[web] ") && l.Contains(page));
		// Collection stops at the next page load, which prints its own `[web] http...` line; error
		// and other interleaved lines are dropped by the link filter.
		return game.Lines.Skip(from + 1).TakeWhile(l => !l.StartsWith("[web] http")).Where(l => l.StartsWith("[web] link ")).ToList();
	}

	[Fact]
	public void ArrowAndSwipeTurnTheRingAndPrologueButtonPlaysPrologueB()
	{
		using (GameRun game = AtSelect()) {
			// The first half uses the arrow button and the second half a rightward swipe; after
			// each turn, a profile opened from the ring must show a different name, and back
			// returns to select.
			game.Play("click button_mess4", "wait 30", "click button_mess2", "until full_name=Haru Mizuno", "wait 30", "click onLeftPressed",
				"until [scene] CharacterSelectRoom", "wait 60", "swipe 100 600 400 600", "wait 30", "click button_mess2", "until full_name=Ren Aoyagi",
				"wait 30", "click onLeftPressed", "until [scene] CharacterSelectRoom", "wait 60", "click button_mess1", "until [scene] Scene_AdventureMain");
			// The server logs each call with its method path and arguments, so the prologue's
			// scenario id shows up in the play_scenario line.
			Assert.Contains(game.ServerLines, l => l.Contains("methods/play_scenario") && l.Contains("SCN_PROG_B"));
		}
	}

	[Fact]
	public void HaruIsMetInHerStoryAndHerRoomsPagesAreHers()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess4", "wait 30");
			// Before her story is played, the ring offers the story button rather than the room
			// button.
			Assert.True(Offered("button_mess8") && !Offered("button_mess5"));
			game.Play("click button_mess8", "until [scene] Scene_KareRoomMain", "until web/character_rendezvous?", "until web/character_detail?", "wait 30");
			// The detail page's links are checked exactly and in order: one plays her first story,
			// the other opens her love detail.
			Assert.Equal(new[] { "[web] link nativeCommand:?playScenario(work.GAM_PP.SCN_HARU_01)",
				"[web] link nativeCommand:?sceneChange(character_love_detail.GAM_PP.CHR_PP_HARU)" }, Links(game, "web/character_detail?"));
			Assert.All(Links(game, "web/character_rendezvous?"), l => Assert.Contains(".CHR_PP_HARU", l));
			game.Play("link nativeCommand:?playScenario(work.GAM_PP.SCN_HARU_01)", "until [scene] Scene_AdventureMain");
			// Reloading the select room after her scenario has started must swap the story button
			// for the room button.
			game.Load("CharacterSelectRoom");
			game.Play("until [scene] CharacterSelectRoom", "wait 60", "click button_mess4", "wait 30");
			Assert.True(Offered("button_mess5") && !Offered("button_mess8"));
		}
	}

	[Fact]
	public void ProfileShowsNameAndImageAndBackReturnsToSelect()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess2", "until [scene] CharacterProfileRoom", "wait 30");
			Assert.Equal("Ren Aoyagi", game.Shown("/title"));
			Assert.Contains(game.Tree(), l => l.EndsWith("/grid/item/bg [AutoCreateSprite]"));
			game.Play("click onLeftPressed", "until [scene] CharacterSelectRoom");
		}
	}

	[Fact]
	public void CharacterRoomSwitchesStoryAndDateTabsAndEntersOnCommunication()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess5", "until [scene] Scene_KareRoomMain", "until web/character_rendezvous?", "until web/character_detail?", "wait 60");
			Assert.Contains(game.Tree(), l => l.EndsWith("/ctrlObject/ScenarioRoot"));
			game.Play("click DetoTap", "wait 10");
			Assert.Contains(game.Tree(), l => l.EndsWith("/ctrlObject/DetoRoot"));
			// The character room link reloads the same scene and then waits for the server call to
			// finish before the status window is checked.
			game.Play("link nativeCommand:?sceneChange(character_room.GAM_PP.CHR_PP_REN)", "until [scene] Scene_KareRoomMain", "until [wait] off", "wait 30");
			Assert.Contains(game.ServerLines, l => l.Contains("methods/enter_character_room"));
			Assert.Contains(game.Tree(), l => l.EndsWith("/ctrlObject/CommuRoot/StatusWindowBase"));
		}
	}

	[Fact]
	public void PresentListSortsByDateOrLoveAndGivingCountsDown()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess5", "until [scene] Scene_KareRoomMain", "wait 60",
				"link nativeCommand:?sceneChange(character_present.GAM_PP.CHR_PP_REN)", "until [scene] Scene_KareRoomPresent", "wait 60");
			// Labels are joined with "|" by Shown, so this is two item names in date order; the
			// tab switches to love order and reverses them.
			Assert.Equal("Butter Cookies|Sunflower", game.Shown("/itemName"));
			game.Play("click itemListTab/tab:/button", "wait 10");
			Assert.Equal("Sunflower|Butter Cookies", game.Shown("/itemName"));
			// The second matching button opens the cookie; popup 0 presses the first popup button,
			// once to confirm the gift and once to close the notice.
			game.Play("click bgObj/button#2", "until [scene] Scene_KareRoomPresentDetail", "wait 60", "click OnPresentClick",
				"until [popup] present / Ren Aoyagiに Butter Cookiesを1個", "popup 0", "until [popup] notice", "popup 0");
			// A new player has two cookies (two gifts in the love detail test leave none), so one
			// gift leaves one.
			Assert.Equal(1, Player(game).Items[Cookie].Count);
		}
	}

	[Fact]
	public void PresentForAnotherCharacterCannotBeGiven()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess5", "until [scene] Scene_KareRoomMain", "wait 60",
				"link nativeCommand:?sceneChange(character_present.GAM_PP.CHR_PP_REN)", "until [scene] Scene_KareRoomPresent", "wait 60",
				"click bgObj/button#2", "until [scene] Scene_KareRoomPresentDetail", "wait 60");
			// The button shows its disabled sprite, and clicking it must make no server call and
			// leave the flower count unchanged.
			Assert.Contains(game.Tree(), l => l.EndsWith("/presentButton [present_disable]"));
			game.Play("click OnPresentClick", "wait 30");
			Assert.DoesNotContain(game.ServerLines, l => l.Contains("methods/present_item"));
			Assert.Equal(1, Player(game).Items[Flower].Count);
		}
	}

	[Fact]
	public void LoveDetailShowsTheLevelAndItsPresentRaisesIt()
	{
		using (GameRun game = AtSelect()) {
			// The wait of 40 frames after the server wait ends lets the status number sprites
			// settle before the tree is read.
			game.Play("click 0", "until [scene] Scene_KareRoomStatusDetail", "until [wait] off", "wait 40");
			// The level digit object shows sprite info 1 here and info 2 after one present.
			Assert.Contains(game.Tree(), l => l.EndsWith("/statusNum/anchor/obj [KareDataStatusNumInfo1]"));
			game.Play("click buttonPrePush", "until [popup] present", "popup 0", "until [popup] notice", "popup 0", "until [wait] off", "wait 10");
			Assert.Contains(game.Tree(), l => l.EndsWith("/statusNum/anchor/obj [KareDataStatusNumInfo2]"));
			// Love is keyed by game and character, joined with "/".
			Assert.Equal(10, Player(game).Love["GAM_PP/CHR_PP_REN"]);
			game.Play("click buttonGatyaPush", "until [scene] Scene_WebViewRoom", "until web/capsule_top");
		}
	}

	[Fact]
	public void LoveDetailOffersToBuyThePresentOnceNoneIsKept()
	{
		// One full gift round: confirm, close the notice and wait for the server call to finish.
		string[] give = { "click buttonPrePush", "until [popup] present", "popup 0", "until [popup] notice", "popup 0", "until [wait] off", "wait 10" };
		using (GameRun game = AtSelect()) {
			game.Play("click 0", "until [scene] Scene_KareRoomStatusDetail", "until [wait] off", "wait 40");
			// Two gifts use up both starting cookies, which replaces the give button with a buy
			// button.
			game.Play(give);
			game.Play(give);
			game.Play("click buttonBuyPush", "until [popup] buy / Butter Cookiesを1個", "popup 0", "until [popup] notice / Butter Cookies x1 bought.", "popup 0",
				"until [wait] off", "wait 10");
			// Coin after one cookie is bought.
			Assert.Equal(950, Player(game).Wallet["coin"]);
			Assert.Equal(1, Player(game).Items[Cookie].Count);
			// Once a cookie is kept again, the give button is back on the love level base.
			Assert.Contains(game.Tree(), l => l.EndsWith("LV_BASE/button_pre {buttonPrePush}"));
		}
	}

	[Fact]
	public void LackAlertShowsCoinOrTicketPageAndBuyGoesToJewelShop()
	{
		// The lack alert scene is loaded with no scene data, so its web page comes up on the coin
		// category first.
		using (GameRun game = GameRun.NewPlayer()) {
			game.Load("Scene_KareRoomLackAlert");
			game.Play("until web/shortage_currency?skipbro=0&category=COIN", "wait 30",
				"link nativeCommand:?sceneChange(shortage_currency.TICKET)", "until web/shortage_currency?skipbro=0&category=TICKET", "wait 30",
				"click onBuyButtonDown", "until [scene] Scene_WebViewRoom", "until web/shop_jewel");
		}
	}

	[Fact]
	public void QuestDetailShowsTimeLeftAndStartPlaysItsScenario()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess6", "until [scene] Scene_KareRoomMain", "wait 60",
				"link nativeCommand:?sceneChange(quest.GAM_PP.CHR_PP_REN.QST_PP_REN_01)", "until [scene] Scene_KareRoomQuestDetail", "until web/quest_detail", "wait 30");
			// Before starting, the time left reads 2 on the time number object.
			Assert.Contains(game.Tree(), l => l.EndsWith("/timeNum/anchor/obj [TimeNumInfo2]"));
			game.Play("click buttonMain(Clone)", "until [scene] Scene_AdventureMain");
			Assert.Contains(game.ServerLines, l => l.Contains("methods/play_scenario") && l.Contains("SCN_REN_01"));
		}
	}

	[Fact]
	public void StartedQuestCountsFromItsStartAndOnceTheTimeIsUpItsResumeIsOff()
	{
		string[] quest = { "click button_mess6", "until [scene] Scene_KareRoomMain", "wait 60",
			"link nativeCommand:?sceneChange(quest.GAM_PP.CHR_PP_REN.QST_PP_REN_01)", "until [scene] Scene_KareRoomQuestDetail", "until web/quest_detail", "wait 30" };
		using (GameRun game = AtSelect()) {
			game.Play(quest);
			game.Play("click buttonMain(Clone)", "until [scene] Scene_AdventureMain", "wait 30");
			// QuestStarts is the server's record of when the quest began, so moving it back makes
			// the time appear used up without waiting.
			Player(game).QuestStarts["QST_PP_REN_01"] = Player(game).QuestStarts["QST_PP_REN_01"].AddHours(-61);	// the player started it 61 hours ago
			game.Load("CharacterSelectRoom");
			game.Play("until [scene] CharacterSelectRoom", "wait 60");
			game.Play(quest);
			// With the time up, the time left reads 0.
			Assert.Contains(game.Tree(), l => l.EndsWith("/timeNum/anchor/obj [TimeNumInfo0]"));
			int plays = game.ServerLines.Count(l => l.Contains("methods/play_scenario"));
			game.Play("click buttonMain(Clone)", "wait 30");
			// An equal count of play_scenario calls means the greyed start sent nothing to the
			// server.
			Assert.Equal(plays, game.ServerLines.Count(l => l.Contains("methods/play_scenario")));
		}
	}

	[Fact]
	public void QuestWithoutLimitShowsNoTimeAndItsGreyedStartDoesNothing()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess6", "until [scene] Scene_KareRoomMain", "wait 60",
				"link nativeCommand:?sceneChange(quest.GAM_PP.CHR_PP_REN.QST_PP_REN_OPEN)", "until [scene] Scene_KareRoomQuestDetail", "wait 30");
			// A quest with no time limit has no time bar in the tree.
			Assert.DoesNotContain(game.Tree(), l => l.EndsWith("/TimeBar [time]"));
			game.Play("click buttonMain(Clone)", "wait 30");
			Assert.DoesNotContain(game.ServerLines, l => l.Contains("methods/play_scenario") && l.Contains("SCN_REN_01"));
		}
	}

	[Fact]
	public void AlbumShowsCountsAndNewThenPlaysAVoiceAndOpensAStill()
	{
		// Each entry ends a tree line: the voice story tab shows numbers 1 and 2 and its new icon,
		// while the quest gacha still tab's new icon is off.
		string[] tabs = { "e_voice_story/numberBunshi/anchor/obj [AL_NumberSpriteInfo_Normal1]", "e_voice_story/numberBunbo/anchor/obj [AL_NumberSpriteInfo_Normal2]",
			"e_voice_story/newIcon [sprite_new_icon]", "e_still_questgacha/newIcon [sprite_new_icon off]" };
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess7", "until [scene] Scene_KareRoomAlbum", "until [wait] off", "wait 60");
			List<string> tree = game.Tree();
			Assert.All(tabs, tab => Assert.Contains(tree, l => l.EndsWith(tab)));
			game.Play("click BUTTON:EVENT_VOICE_STORY/button", "wait 30", "click cellBG/button", "wait 3");
			// The voice's audio source object appears within 3 frames of tapping the first,
			// unlocked cell.
			Assert.Contains(game.Tree(), l => l.EndsWith("AL_AudioSource__VOICE_REN_01"));
			game.Play("click BUTTON:EVENT_STILL_STORY/button", "wait 30", "click still:0/stillBase/button", "until [scene] Scene_KareRoomAlbumEventFullScreen");
		}
	}

	[Fact]
	public void LockedVoiceDoesNotPlay()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess7", "until [scene] Scene_KareRoomAlbum", "until [wait] off", "wait 60",
				"click BUTTON:EVENT_VOICE_STORY/button", "wait 30", "click cellBG/button#2", "wait 3");
			// The second cell is locked, so no audio source for its voice is made.
			Assert.DoesNotContain(game.Tree(), l => l.EndsWith("AL_AudioSource__VOICE_REN_02"));
		}
	}

	[Fact]
	public void AlbumStillPagesSavesAndReplaysItsScenario()
	{
		using (GameRun game = AtSelect()) {
			game.Play("click button_mess7", "until [scene] Scene_KareRoomAlbum", "until [wait] off", "wait 60", "click still:0/stillBase/button",
				"until [scene] Scene_KareRoomAlbumEventFullScreen", "wait 60", "click right/buttonMain(Clone)", "wait 60");
			// Going one page right shows the second still's title.
			Assert.Equal("After class", game.Shown("/titleTextObj"));

			// The save folder can already hold files, so only files that are new after the save
			// are counted; GetFiles is guarded because it throws on a missing folder.
			string[] before = Directory.Exists(StillFolder) ? Directory.GetFiles(StillFolder) : new string[0];
			game.Play("click left/buttonMain(Clone)", "wait 60", "click rightbutton/button", "until [popup] stillsave", "popup 0", "wait 30");
			string[] saved = Directory.GetFiles(StillFolder).Except(before).ToArray();
			// The new files are deleted before the assert, so a failing count still leaves the
			// folder as it was.
			foreach (string file in saved) File.Delete(file);
			Assert.Single(saved);

			game.Play("click playButtonObj/button", "until [popup] confirm", "popup 0", "until [scene] Scene_AdventureMain");
			// The replay sends the album still scenario command with game, character and still
			// ids.
			Assert.Contains(game.ServerLines, l => l.Contains("methods/play_scenario") && l.Contains("albumStillScenario.GAM_PP.CHR_PP_REN.STL_REN_01"));
		}
	}

	[Fact]
	public void AnimationPlaysItsMovieAndItemThenRunsTheNextCommand()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Load("Scene_KareRoomLackAlert");
			// A serial animation plays the movie and item, then runs its first command, the change
			// to the my page scene.
			game.Play("until [scene] Scene_KareRoomLackAlert", "wait 30",
				"link nativeCommand:?playSerialAnimation(sceneChange(mypage),{{ITP_PP_COOKIE_001,2,null,ANM_PP_GET}})",
				"until [scene] Scene_AnimeRoom", "until [movie] data/movietexture/MOV_PP_GET/movie.ogg", "wait 15");
			Assert.Contains(game.Tree(), l => l.Contains("/ctrlObject/New Game Object [AutoCreateSprite"));
			// While the animation plays, the next command must not have run yet.
			Assert.DoesNotContain("[scene] Scene_WebViewRoom", game.Lines);
			game.Play("until [scene] Scene_WebViewRoom", "until web/mypage");
			game.Load("Scene_KareRoomLackAlert");
			// The compound form shows two items over one movie before the scene change.
			game.Play("until [scene] Scene_KareRoomLackAlert", "wait 30",
				"link nativeCommand:?playCompoundAnimation(ANM_PP_GET,sceneChange(mypage),{{ITP_PP_COOKIE_001,2,null},{ITP_PP_FLOWER_001,1,null}})",
				"until [scene] Scene_AnimeRoom", "until [movie]", "wait 45");
			// the second item shows over the same movie, which the first item's end must not stop (shrink)
			Assert.True(Host.Objects.Single(o => o.name == "plane").transform.localScale.x > 0.01f);
			// The compound animation also finishes with the scene change to the web view.
			game.Play("until [scene] Scene_WebViewRoom");
		}
	}
}
