/*
 * Drives the tutorial pages, the name entry and the name change from the settings, and checks the
 * buttons, the popups and the server's request lines. The name entry tests start either from a new
 * player or from the name scene alone, and look at the player records of the in-process server.
 */
using Xunit;

/// <summary>The tutorial, name entry, the player name change.</summary>
public class StartRoomTests
{
	[Fact]
	public void TutorialPagesByNextOrSwipeAndEndOnlyOnTheLastPageGoesToNameEntry()
	{
		using (GameRun game = new GameRun("Scene_StartRoomTutorial")) {
			// On the first page endButton is missing; next and the swipes move the pages back and
			// forth until the last page, where endButton leads on.
			game.Play("wait 30", "click endButton", "until [gui] no button endButton",
				"click nextButton", "wait 10", "swipe 600 640 200 640", "wait 10", "swipe 200 640 600 640", "wait 10",
				"click nextButton", "wait 10", "click nextButton", "wait 10", "click endButton", "until [scene] Scene_StartRoomName");
			// nextButton is never reported missing while the pages are turned.
			Assert.DoesNotContain("[gui] no button nextButton", game.Lines);
		}
	}

	[Fact]
	public void NameEntrySendsInitPlayerPlaysPrologueBAndTitlesMyRoom()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Load("Scene_StartRoomName");
			// The first button fills in a name and the second sends it; the namecheck popup is
			// accepted.
			game.Play("wait 30", "click onButton_henkou", "click onButton_name", "until [popup] namecheck", "popup 0",
				"until [scene] Scene_AdventureMain");
			GameServer.Player player = Assert.Single(game.Server.Players.Values);
			// The popup shows the name the server holds, second name first.
			Assert.Contains(game.Lines, l => l.StartsWith("[popup] namecheck / " + player.SecondName + " " + player.FirstName + " "));
			Assert.Contains(game.ServerLines, l => l.Contains("methods/init_player"));
			Assert.Contains(game.Lines, l => l.Contains("playADV%28SCN_PROG_B"));
			game.Load("Scene_MyRoomMain");
			game.Play("wait 30");
			// The room title is the same name with the room suffix.
			Assert.Equal(player.SecondName + " " + player.FirstName + "の部屋", game.Shown("menuHeader/anchor/title"));
		}
	}

	[Fact]
	public void EmptyOrHalfWidthNameKeepsTheButtonOff()
	{
		using (GameRun game = new GameRun("Scene_StartRoomName")) {
			// An empty name and a half-width name both leave the send button unable to be clicked.
			game.Play("wait 30", "click NamePlayer1", "type", "wait 2", "click onButton_name", "until [gui] no button onButton_name",
				"click NamePlayer1", "type abc", "wait 2", "click onButton_name", "until [gui] no button onButton_name");
			// No init_player request was sent.
			Assert.DoesNotContain(game.ServerLines, l => l.Contains("methods/init_player"));
		}
	}

	[Fact]
	public void NameChangeFromSettingsSendsSetPlayerNameAndGoesBack()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			game.Load("Scene_MyRoomMain");
			// Two full-width name parts are typed and sent, and the popup is accepted before going
			// back to the settings.
			game.Play("wait 60", "click onCONFIGPressed", "until [scene] Scene_ConfigRoomMain", "wait 30",
				"click buttonPlayerName", "until [scene] Scene_StartRoomName", "wait 30",
				"click NamePlayer1", "type 鈴木", "wait 2", "click NamePlayer2", "type 一郎", "wait 2", "click onButton_name", "wait 2", "popup 0",
				"until [scene] Scene_ConfigRoomMain");
			GameServer.Player player = Assert.Single(game.Server.Players.Values);
			// The server holds the typed parts, second name first.
			Assert.Equal("鈴木 一郎", player.SecondName + " " + player.FirstName);
			Assert.Contains(game.ServerLines, l => l.Contains("methods/set_player_name"));
		}
	}
}
