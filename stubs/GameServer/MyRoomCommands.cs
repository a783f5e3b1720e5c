// Plain stand-in for the game's server: the my-room commands (closet, items, mail box). Each answers
// result_code 0 and the records the client saves again: the changed player.item, player.wallet,
// player.equip_item; an equip also names the new avatar image in result.url.
using System.Collections.Generic;

namespace GameServer
{
	public static class MyRoomCommands
	{
		static int Int(Call call, string key)
		{
			int.TryParse(call[key], out int value);
			return value;
		}

		static Dictionary<string, object> Ok()
		{
			return new Dictionary<string, object> { ["result_code"] = 0 };
		}

		// EQUIP_AVATOR_ITEM: equip_index, item_key ("" takes the slot's item off).
		public static string EquipAvatorItem(Call call)
		{
			Player p = call.Player;
			int index = Int(call, "equip_index");
			string key = call["item_key"] ?? string.Empty;
			if (key.Length == 0) p.Equips.Remove(index);
			else p.Equips[index] = key;
			var result = Ok();
			result["url"] = p.AvatarUrl(call.Server, 1);
			return Commands.Reply(call, result, new List<object> { Player.Record("player.equip_item", "equip_index", index, "item_key", key) });
		}

		// SALE_ITEM: item_key, count; coins += count * the header's sale_price.
		public static string SaleItem(Call call)
		{
			Player p = call.Player;
			if (!p.Items.TryGetValue(call["item_key"] ?? string.Empty, out Item item) || Int(call, "count") <= 0 || Int(call, "count") > item.Count)
			{
				return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 1 });
			}
			int count = Int(call, "count");
			item.Count -= count;
			p.Wallet["coin"] += count * call.Server.Content.SalePrice(item.Key);
			var objects = new List<object> { p.ItemRecord(item), p.WalletRecord() };
			if (item.Count == 0 && p.Equips.ContainsValue(item.Key))
			{
				foreach (var e in new List<KeyValuePair<int, string>>(p.Equips))
				{
					if (e.Value != item.Key) continue;
					p.Equips.Remove(e.Key);
					objects.Add(Player.Record("player.equip_item", "equip_index", e.Key, "item_key", string.Empty));
				}
			}
			return Commands.Reply(call, Ok(), objects);
		}

		// USE_ITEM: item_key; a usable item is used up and gives a ticket.
		public static string UseItem(Call call)
		{
			Player p = call.Player;
			if (!p.Items.TryGetValue(call["item_key"] ?? string.Empty, out Item item) || item.Type != "USABLE" || item.Count <= 0)
			{
				return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 1 });
			}
			item.Count--;
			p.Wallet["ticket"]++;
			return Commands.Reply(call, Ok(), new List<object> { p.ItemRecord(item), p.WalletRecord() });
		}

		// OPEN_VMAIL: vmail_id; the mail is marked read (the client then shows web/vmail_detail).
		public static string OpenVmail(Call call)
		{
			Mail mail = call.Player.Mails.Find(m => m.Id == Int(call, "vmail_id"));
			if (mail != null) mail.Opened = true;
			return Commands.Reply(call, Ok());
		}

		// Page web/vmail_box: the player's mails, each link opens one (mailCall -> OPEN_VMAIL).
		public static string VmailBox(Call call)
		{
			var html = new System.Text.StringBuilder("<html><body><h1>Mail box</h1>\n");
			foreach (Mail mail in call.Player.Mails)
			{
				var v = (Dictionary<string, object>)call.Server.Content.Vmails[mail.Key];
				html.Append("<p id=\"vm" + mail.Id + "\"><a href=\"nativeCommand:?mailCall(" + mail.Id + ")\">" + v["from"] + ": " + v["title"] + (mail.Opened ? "" : " (new)") + "</a></p>\n");
			}
			return html.Append("</body></html>\n").ToString();
		}

		// Page web/vmail_detail?vmail_id=N: one mail (the header's delete button sends DELETE_VMAIL).
		public static string VmailDetail(Call call)
		{
			Mail mail = call.Player.Mails.Find(m => m.Id == Int(call, "vmail_id"));
			if (mail == null)
			{
				return "<html><body><p>This mail was deleted.</p></body></html>\n";
			}
			var v = (Dictionary<string, object>)call.Server.Content.Vmails[mail.Key];
			return "<html><body><h1>" + v["title"] + "</h1><p>From: " + v["from"] + "</p><p>" + v["text"] + "</p>"
				+ "<p><a href=\"nativeCommand:?sceneChange(vmail_box)\">Back to the mail box</a></p></body></html>\n";
		}

		// DELETE_VMAIL: vmail_id.
		public static string DeleteVmail(Call call)
		{
			call.Player.Mails.RemoveAll(m => m.Id == Int(call, "vmail_id"));
			return Commands.Reply(call, Ok());
		}
	}
}
