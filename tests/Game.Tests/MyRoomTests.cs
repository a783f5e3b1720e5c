/*
 * Drives my room and its closet, item, collection and mail screens, and checks the server's player
 * records and the printed object tree. InMyRoom makes a new player and enters the room through its
 * tab, which gives the room's back buttons a history. The date sort test needs no game run and
 * calls the sort comparer directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>My room, the closet, the items, the collection, the mail box.</summary>
public class MyRoomTests
{
	/// <summary>
	/// The room menu button; the entries under it are picked as contentObj:N.
	/// </summary>
	const string Menu = "click menuSprite/button";

	/// <summary>A new player in my room, entered as from the tab so the room's back buttons work.</summary>
	static GameRun InMyRoom()
	{
		GameRun game = GameRun.NewPlayer();
		game.Load("Scene_MyRoomMain");
		// The room is loaded and then entered again from its own tab, the same way as Config in
		// ConfigTests.
		game.Play("wait 30", "click onMYROOMPressed", "until [scene] Scene_MyRoomMain", "wait 30");
		return game;
	}

	[Fact]
	public void RoomShowsTheStatusSumsOfTheWornItems()
	{
		using (GameRun game = InMyRoom()) {
			const string digit = "/anchor/obj [AL_NumberSpriteInfo_StatusBar";
			// The status bar digits are read in tree order and joined, giving one digit per
			// status.
			Assert.Equal("1201", string.Concat(game.Tree().Where(l => l.Contains(digit)).Select(l => l.Substring(l.IndexOf(digit) + digit.Length).TrimEnd(']'))));
			// beauty, cute, sexy, clean: the hair's 1,1,0,0 and the blazer's 0,1,0,1
		}
	}

	[Fact]
	public void ClosetRemovesAndWearsThroughTheServerAndSellsForCoins()
	{
		using (GameRun game = InMyRoom()) {
			GameServer.Player player = game.Server.Players.Values.Single();
			// Category button 3 leads to the tops, whose worn item sits in equip slot 2.
			game.Play(Menu, "wait 20", "click contentObj:0/background/button", "until [scene] Scene_MyRoomClosetTop", "wait 30",
				"click bgObj/button#3", "until [scene] Scene_MyRoomClosetCategory", "wait 30",
				"click avatarInfoObj/background/button", "until [scene] Scene_MyRoomClosetDetail", "wait 30",
				"click OnRemoveClick", "until [wait] off", "wait 30");
			// Remove goes through the server, so the slot is gone from the player's equips.
			Assert.False(player.Equips.ContainsKey(2));
			game.Play("click OnWearClick", "until [wait] off", "wait 30");
			Assert.Equal("ITA_PP_TOPS_001", player.Equips[2]);
			game.Play("click OnRemoveClick", "until [wait] off", "wait 30", "click OnSaleClick", "until [popup] sale", "popup 0",
				"until [scene] Scene_MyRoomClosetCategory");
			// The sale of the removed top adds coins; 1010 is the wallet after the sale.
			Assert.Equal(1010, player.Wallet["coin"]);
		}
	}

	[Fact]
	public void HairCannotBeTakenOff()
	{
		using (GameRun game = InMyRoom()) {
			game.Play(Menu, "wait 20", "click contentObj:0/background/button", "until [scene] Scene_MyRoomClosetTop", "wait 30",
				"click bgObj/button#1", "until [scene] Scene_MyRoomClosetCategory", "wait 30",
				"click avatarInfoObj/background/button", "until [scene] Scene_MyRoomClosetDetail", "wait 30",
				"click OnRemoveClick", "wait 30");
			// The remove click sends no equip request, and the hair stays in slot 0.
			Assert.DoesNotContain(game.ServerLines, l => l.Contains("equip_avator_item"));
			Assert.Equal("ITA_PP_HAIR_001", game.Server.Players.Values.Single().Equips[0]);
		}
	}

	[Fact]
	public void UsingTheTicketSendsUseItemAndAddsATicket()
	{
		using (GameRun game = InMyRoom()) {
			GameServer.Player player = game.Server.Players.Values.Single();
			game.Play(Menu, "wait 20", "click contentObj:1/background/button", "until [scene] Scene_MyRoomItemTop", "wait 40",
				"click itemPanel/bgObj/button", "until [scene] Scene_MyRoomItemDetail", "wait 30",
				"click OnUseClick", "until [popup] use / Story Ticket", "popup 0", "until [scene] Scene_MyRoomItemTop");
			// The use popup is accepted, the ticket item drops to 0 and the ticket wallet reads 4.
			Assert.Equal(0, player.Items["ITU_PP_TICKET_001"].Count);
			Assert.Equal(4, player.Wallet["ticket"]);
		}
	}

	[Fact]
	public void ItemsSortNewestFirstOrByLovePoints()
	{
		using (GameRun game = InMyRoom()) {
			game.Play(Menu, "wait 20", "click contentObj:1/background/button", "until [scene] Scene_MyRoomItemTop", "wait 40");
			// Shown joins the item name labels with "|"; the first order is newest first.
			Assert.Equal("Story Ticket|Butter Cookies|Sunflower", game.Shown("itemPanel/itemName"));
			// The sort tab switches to love points, which reverses the order of these three items.
			game.Play("click tab:/button", "wait 20");
			Assert.Equal("Sunflower|Butter Cookies|Story Ticket", game.Shown("itemPanel/itemName"));
		}
	}

	[Fact]
	public void DateSortKeepsNewestFirstAcrossYears()
	{
		var items = new List<Hashtable> { new Hashtable { { "inc_date", "20240301120000" } }, new Hashtable { { "inc_date", "20261201120000" } } };
		items.Sort(AL_ItemSort.incDate);
		// The comparer puts the later inc_date first even when the two differ in year.
		Assert.Equal("20261201120000", items[0]["inc_date"]);
	}

	[Fact]
	public void CollectionMarksNotFoundItemsAndOpensAFoundOne()
	{
		using (GameRun game = InMyRoom()) {
			game.Play(Menu, "wait 20", "click contentObj:3/background/button", "until [scene] Scene_MyRoomCollectionTop", "wait 40", "tree");
			List<string> marks = game.Lines.Where(l => l.Contains("avatar/tableView/scrollViewPanel/grid/item/obj/thumbnail/notAcquire")).ToList();
			// The first collection thumbnail is found (mark off) and the second is not.
			Assert.Equal(new[] { "[notAcquire off]", "[notAcquire]" }, marks.Select(l => l.Substring(l.LastIndexOf('['))));
			game.Play("click thumbnail/bgObj/button", "until [scene] Scene_MyRoomCollectionDetail");
		}
	}

	[Fact]
	public void MailOpensThenDeletedLeavesTheBox()
	{
		using (GameRun game = GameRun.NewPlayer()) {
			GameServer.Player player = game.Server.Players.Values.Single();
			game.Load("Scene_WebViewRoom");
			game.Play("wait 60", "link nativeCommand:?sceneChange(vmail_box)", "until [scene] Scene_MyRoomMailTop", "wait 40",
				"link nativeCommand:?mailCall(1)", "until [scene] Scene_WebViewRoom", "wait 40");
			// Opening mail 1 from the box marks it as opened on the server.
			Assert.True(player.Mails.Single(m => m.Id == 1).Opened);
			game.Play("click onRightPressed", "until [popup] maildelete", "popup 0", "until [scene] Scene_MyRoomMailTop", "wait 40");
			Assert.DoesNotContain(player.Mails, m => m.Id == 1);
			// After the delete, only lines from the last box visit are read, and they list mail 2
			// alone.
			Assert.Equal(new[] { "[web] link nativeCommand:?mailCall(2)" },
				game.Lines.Skip(game.Lines.LastIndexOf("[scene] Scene_MyRoomMailTop")).Where(l => l.Contains("mailCall(")));
		}
	}
}
