/*
 * Drives the shop through its web links and detail scenes, checking the wallet on the server and
 * the numbers drawn on the currency bar. InShop makes a new player and enters the shop through its
 * tab so that the back buttons work. The two store tests set or leave Device.StoreAnswer, which
 * decides whether the simulated store reports a purchase.
 */
using System.Linq;
using Xunit;

/// <summary>The shop, the jewel purchase through the store, the item get screen.</summary>
public class ShopTests
{
	/// <summary>
	/// The link for the pack detail, with its price of 15 jewels.
	/// </summary>
	const string Pack = "link nativeCommand:?shopDetailCall(ITU_PP_PACK_001,SET_PP_PACK_001,JEWEL,15,Shop)";

	/// <summary>A new player in the shop, entered through its tab so the shop's back buttons work.</summary>
	static GameRun InShop()
	{
		GameRun game = GameRun.NewPlayer();
		game.Load("Scene_ShopRoomTop");
		game.Play("wait 30", "click onSHOPPressed", "until [scene] Scene_ShopRoomTop", "wait 30");
		return game;
	}

	/// <summary>The number a currency bar shows now (its digit sprites run from the last digit).</summary>
	static string Bar(GameRun game, string number)
	{
		// Only the tree lines printed by this call are read, not older trees.
		int from = game.Lines.Count;
		game.Play("tree");
		const string digit = "AL_NumberSpriteInfo_CurrencyBar";
		// The digit sprites come last digit first, so they are reversed, and a comma sprite name
		// turns back into ",".
		return string.Concat(game.Lines.Skip(from).Where(l => l.Contains("/" + number + "/anchor/obj [" + digit))
			.Select(l => l.Substring(l.IndexOf(digit) + digit.Length).TrimEnd(']')).Reverse()).Replace("_comma", ",");
	}

	[Fact]
	public void BuyingSpendsTheWalletWhichReloadsAndTryOnAsksForTheImage()
	{
		using (GameRun game = InShop()) {
			GameServer.Player player = game.Server.Players.Values.Single();
			game.Play("click button:2/button/button", "until category=COIN",
				"link nativeCommand:?buyCheck(SET_PP_COIN_500,500%20Money,EXCHANGE,10,0)", "until [popup] buy / 500 Money", "popup 0",
				"until [popup] notice / 500 Money x1 bought.", "popup 0", "wait 10");
			// The new player starts with 50 jewels; the coin set costs 10, leaving 40 on the bar.
			Assert.Equal("40", Bar(game, "number_Jewel"));
			game.Play("click button:4/button/button", "until category=HAIR",
				"link nativeCommand:?shopDetailCall(ITA_PP_HAIR_002,SET_PP_HAIR_002,COIN,300,Shop)", "until [scene] Scene_ShopRoomAvatarDetail",
				"wait 30", "click OnTryClick", "until [wait] off", "wait 30", "click onCloseButtonDown", "wait 10",
				"click OnBuyClick", "until [popup] buy / Long Waves", "popup 0", "until [wait] off");
			// The try-on click must fetch the avatar image of the hair from the server.
			Assert.Contains("[server] GET avatar/try/ITA_PP_HAIR_002/avator_image", game.ServerLines);
			Assert.Equal(1, player.Items["ITA_PP_HAIR_002"].Count);
		}
	}

	[Fact]
	public void ShortOfJewelsBuysNothingAndOffersTheJewelShop()
	{
		using (GameRun game = InShop()) {
			// 10 jewels is less than the pack's price of 15.
			game.Server.Players.Values.Single().Wallet["jewel"] = 10;
			game.Play("click button:5/button/button", "wait 10", Pack, "until [scene] Scene_ShopRoomItemDetail", "wait 30",
				"click OnBuyClick", "until [popup] buy", "popup 0", "until [popup] confirm / Not enough jewels.", "popup 0",
				"until [scene] Scene_ShopRoomTop", "until shop_jewel");
		}
	}

	[Fact]
	public void JewelPurchaseTheStoreDidNotMakeGivesNoJewels()
	{
		using (GameRun game = InShop()) {
			// With StoreAnswer left null the store reports "not bought", and the game shows the
			// cancel notice.
			game.Play("link nativeCommand:?buyAddon(net.pp.jewel_s,JSET_PP_S)", "until [store] buy net.pp.jewel_s: not bought",
				"until [popup] notice / The purchase was cancelled.", "popup 0", "wait 10");
			GameServer.Player player = game.Server.Players.Values.Single();
			Assert.Equal(50, player.Wallet["jewel"]);
			// The wallet keeps its 50 jewels and no add-on purchase is left pending on the server.
			Assert.Null(player.PendingAddon);
		}
	}

	[Fact]
	public void JewelPurchaseTheStoreMadeSendsTheReceiptAndGivesTheJewels()
	{
		using (GameRun game = InShop()) {
			// StoreAnswer is static, so it is reset in finally and later tests still see a store
			// that buys nothing.
			UnityEngine.Device.StoreAnswer = "receipt&signature";
			try {
				game.Play("link nativeCommand:?buyAddon(net.pp.jewel_s,JSET_PP_S)", "until [store] buy net.pp.jewel_s: bought",
					"until [popup] notice / Jewel x10 bought.", "popup 0", "wait 10");
			} finally {
				UnityEngine.Device.StoreAnswer = null;
			}
			Assert.Contains(game.ServerLines, l => l.Contains("methods/buy_set"));
			Assert.Equal("60", Bar(game, "number_Jewel"));	// 50 and the set's 10
			Assert.Contains("[store] finish net.pp.jewel_s", game.Lines);
		}
	}

	[Fact]
	public void PackShowsTheItemsGotWithTheClosetFullNoticeAndOkGoesBackToTheShop()
	{
		using (GameRun game = InShop()) {
			game.Play("click button:5/button/button", "wait 10", Pack, "until [scene] Scene_ShopRoomItemDetail", "wait 30",
				"click OnBuyClick", "until [popup] buy", "popup 0", "until [scene] Scene_ItemGet", "wait 60");
			// The get screen lists the pack's four items in order.
			Assert.Equal("Long Waves|Spring Cardigan|Loafers|Butter Cookies", game.Shown("itemPanel/itemName"));
			// The closet full caution is shown along with the items.
			Assert.Contains(game.Lines, l => l.EndsWith("ctrlObject/caution/cautionTextObj [caution_text]"));
			game.Play("click OnOKButtonPressed", "until [scene] Scene_ShopRoomTop");
		}
	}
}
