// Plain stand-in for the game's server: the shop (data/shop.json). Its web pages (web/shop_jewel,
// web/shop_currency, web/shop_item?category=) list the sets as link commands (Scheme.json: buyAddon,
// buyCheck, shopDetailCall); BUY_SHOP_SET pays and gives a set; the jewel purchase commands
// (buy_check, BUY_START, buy_set, BUY_JEWEL, BUY_CANCEL) keep the player's one unfinished purchase.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace GameServer
{
	public static class Shop
	{
		static Dictionary<string, object> s_data;

		static Dictionary<string, object> Data(Call call)
		{
			if (s_data == null)
			{
				s_data = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(call.Server.Content.Dir, "shop.json")));
			}
			return s_data;
		}

		static IEnumerable<Dictionary<string, object>> List(Call call, string key)
		{
			return ((List<object>)Data(call)[key]).Cast<Dictionary<string, object>>();
		}

		// A page of link commands, as the web view shows them (nativeCommand:?COMMAND); a line without
		// a command is plain text.
		public static string Page(string title, IEnumerable<(string label, string command)> links)
		{
			var sb = new StringBuilder("<html><body><h1>" + WebUtility.HtmlEncode(title) + "</h1>\n");
			foreach (var link in links)
			{
				sb.Append(link.command == null ? "<p>" + WebUtility.HtmlEncode(link.label) + "</p>\n"
					: "<p><a href=\"nativeCommand:?" + WebUtility.HtmlEncode(link.command) + "\">" + WebUtility.HtmlEncode(link.label) + "</a></p>\n");
			}
			return sb.Append("</body></html>\n").ToString();
		}

		// buyAddon(ANDROID_ADDON_ID,JEWEL_SET_ID)
		public static string JewelPage(Call call)
		{
			return Page("shop_jewel", List(call, "jewel_sets").Select(j =>
				((string)j["name"], "buyAddon(" + j["addon_id"] + "," + j["jewel_set_key"] + ")")));
		}

		// buyCheck(SHOP_SET_ID,NAME,SHOP_TYPE,PRICE,COUNT) for the currency sets of ?category=.
		public static string CurrencyPage(Call call)
		{
			return Page("shop_currency " + call["category"], List(call, "sets").Where(s => (string)s["category"] == call["category"]).Select(s =>
				((string)s["name"], "buyCheck(" + s["shop_set_key"] + "," + Uri.EscapeDataString((string)s["name"]) + "," + s["shop_type"] + "," + s["price"] + "," + s["count"] + ")")));
		}

		// shopDetailCall(ITEM_KEY,SET_ID,TYPE,COUNT,TITLE) for the item sets of ?category=; COUNT is the
		// price of one set (AL_RoomManager_ShopDetail.saleCount).
		public static string ItemPage(Call call)
		{
			return Page("shop_item " + call["category"], List(call, "sets").Where(s => (string)s["category"] == call["category"]).Select(s =>
				((string)s["shop_set_key"], "shopDetailCall(" + s["item_key"] + "," + s["shop_set_key"] + "," + s["shop_type"] + "," + s["price"] + "," + Uri.EscapeDataString("Shop") + ")")));
		}

		// BUY_SHOP_SET: pays price x count in jewels (JEWEL, EXCHANGE) or coins, then gives the set and
		// says so. result_code 1 when the wallet is short, and a popup that offers the jewel shop or the
		// money shortage page.
		public static string BuyShopSet(Call call)
		{
			Player p = call.Player;
			var set = List(call, "sets").FirstOrDefault(s => (string)s["shop_set_key"] == call["shop_set_key"]);
			int count = Math.Max(1, int.TryParse(call["count"], out int c) ? c : 1);
			if (set == null)
			{
				call.Server.Log("[server] unknown shop_set_key: " + call["shop_set_key"]);
				return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 1 });
			}
			string money = (string)set["shop_type"] == "COIN" ? "coin" : "jewel";
			int cost = (int)set["price"] * count;
			if (p.Wallet[money] < cost)
			{
				return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 1 },
					command: money == "coin" ? "popupCommand(YES_NO,CONFIRM,Not enough money.,sceneChange(shortage_currency.COIN))"
						: "popupCommand(YES_NO,CONFIRM,Not enough jewels.,sceneChange(shop.JEWEL))");
			}
			p.Wallet[money] -= cost;
			if (set.TryGetValue("wallet", out object add))
			{
				foreach (var kv in (Dictionary<string, object>)add) p.Wallet[kv.Key] += (int)kv.Value * count;
			}
			var objects = new List<object> { p.WalletRecord() };
			var got = new List<string>();
			if (set.TryGetValue("items", out object items))
			{
				foreach (Dictionary<string, object> i in (List<object>)items)
				{
					string key = (string)i["item_key"];
					int n = (int)i["count"] * count;
					if (!p.Items.TryGetValue(key, out Item item))
					{
						item = p.Items[key] = new Item { Key = key, Type = (string)i["player_item_type"], IncDate = Player.Now() };
					}
					item.Count += n;
					objects.Add(p.ItemRecord(item));
					got.Add("{" + key + "," + n + "}");
				}
			}
			// The player is told: a popup (popUpCommand, after which the love detail shows its present
			// again: AL_KareRoomLvData.Complete), or pushItemListCall(TEXT,COMMAND,[ITEM_KEY,COUNT]): OK
			// on the item get screen goes back to the shop.
			string name = set.TryGetValue("name", out object setName) ? (string)setName : (string)call.Server.Content.Header("item", (string)set["item_key"])["title"];
			string command = "popUpCommand(OK,NOTICE," + name + " x" + count + " bought.,null)";
			if (set.TryGetValue("item_get", out object text))
			{
				command = "pushItemListCall(" + text + ",sceneChange(shop." + set["category"] + "),{" + string.Join(",", got) + "})";
			}
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 0 }, objects, command);
		}

		// GET_AVATOR_IMAGE: the try-on image (the avatar wearing item_key); the client keeps it as
		// avator_0/<last URL segment>.dwn and reads avator_0/avator_image.dwn.
		public static string AvatarImage(Call call)
		{
			return Commands.Reply(call, new Dictionary<string, object> { ["url"] = call.Server.Url + "avatar/try/" + call["item_key"] + "/avator_image" });
		}

		// STATUS_CHECK: result_code 1 and its addon_id while a purchase is left unfinished.
		public static string BuyCheck(Call call)
		{
			string pending = call.Player?.PendingAddon;
			if (pending == null)
			{
				return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 0 });
			}
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 1, ["addon_id"] = pending });
		}

		// BUY_START: a known addon_id and jewel_set_key starts the purchase.
		public static string BuyStart(Call call)
		{
			bool known = List(call, "jewel_sets").Any(j => (string)j["addon_id"] == call["addon_id"] && (string)j["jewel_set_key"] == call["jewel_set_key"]);
			if (known)
			{
				call.Player.PendingAddon = call["addon_id"];
			}
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = known ? 0 : 1 });
		}

		// buy_set (SEND_RECEIPT): the store's receipt for the unfinished purchase.
		public static string SendReceipt(Call call)
		{
			bool ok = call.Player.PendingAddon != null && call["addon_id"] == call.Player.PendingAddon && !string.IsNullOrEmpty(call["receipts"]);
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = ok ? 0 : 1 });
		}

		// BUY_JEWEL: gives the jewels of the purchase whose receipt was sent.
		public static string BuyJewel(Call call)
		{
			Player p = call.Player;
			var set = List(call, "jewel_sets").FirstOrDefault(j => (string)j["addon_id"] == p.PendingAddon);
			if (set == null)
			{
				return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 1 });
			}
			p.PendingAddon = null;
			p.Wallet["jewel"] += (int)set["jewel"];
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 0, ["addon_id"] = set["addon_id"] },
				new List<object> { p.WalletRecord() }, "popupCommand(OK,NOTICE," + set["name"] + " bought.,null)");
		}

		// BUY_CANCEL: the purchase ends unbought and the player is told.
		public static string BuyCancel(Call call)
		{
			call.Player.PendingAddon = null;
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 0, ["addon_id"] = call["addon_id"] ?? "" },
				command: "popupCommand(OK,NOTICE,The purchase was cancelled.,null)");
		}
	}
}
