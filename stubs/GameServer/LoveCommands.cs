// Plain stand-in for the game's server: a character's love (character.status, character.room) and
// the commands that read or change it: PRESENT_ITEM and GET_LOVE_DETAIL_INFO. What each character
// has is in data/characters.json (server-only), what a present is worth in its item header
// (additional_love_point, target_game_key, target_character_key); whether the player has met the
// character, and the love, is the player's.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
	public static class LoveCommands
	{
		// data/characters.json: "<game>/<character>" -> {room_background_key, capsule_item_key,
		// capsule_item_love_point, shop_present_set_key}
		static Dictionary<string, object> Character(Content content, string game, string chara)
		{
			var all = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(content.Dir, "characters.json")));
			all.TryGetValue(game + "/" + chara, out object found);
			return (Dictionary<string, object>)found ?? new Dictionary<string, object>();
		}

		static Dictionary<string, object> ItemHeader(Content content, string key)
		{
			return content.Header("item", key ?? "");
		}

		static int Int(Dictionary<string, object> d, string key)
		{
			return d.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		// character.status {game_key, character_key, status (0: not met yet, the select ring shows the
		// first-time buttons), love}
		public static Dictionary<string, object> StatusRecord(Player p, Content content, string game, string chara)
		{
			p.Love.TryGetValue(game + "/" + chara, out int love);
			return Player.Record("character.status", "game_key", game, "character_key", chara,
				"status", p.Met.Contains(game + "/" + chara) ? 1 : 0, "love", love);
		}

		// The player meets the character (a story with them played, their room entered): the
		// character.status record the first time, else none.
		public static List<object> Meet(Player p, Content content, string game, string chara)
		{
			return chara != null && p.Met.Add(game + "/" + chara) ? new List<object> { StatusRecord(p, content, game, chara) } : new List<object>();
		}

		// character.room {game_key, character_key, room_background_key}
		public static Dictionary<string, object> RoomRecord(Content content, string game, string chara)
		{
			Character(content, game, chara).TryGetValue("room_background_key", out object bg);
			return Player.Record("character.room", "game_key", game, "character_key", chara, "room_background_key", bg);
		}

		// A present fits when its header names the game and names no character or this one.
		static bool Fits(Dictionary<string, object> header, string game, string chara)
		{
			header.TryGetValue("target_game_key", out object g);
			header.TryGetValue("target_character_key", out object c);
			return (string)g == game && (c == null || (string)c == chara);
		}

		// PRESENT_ITEM (game_key, character_key, item_key, count): the item's count goes down, the
		// love goes up by additional_love_point each. When the player has not that many of the item or
		// it does not fit the character, the client's data is behind the server's: error 94000, whose
		// popup says so and loads the player's data again (AL_webapi_UserData.error_code).
		public static string PresentItem(Call call)
		{
			Player p = call.Player;
			string game = call["game_key"], chara = call["character_key"];
			int.TryParse(call["count"], out int count);
			p.Items.TryGetValue(call["item_key"] ?? "", out Item item);
			var header = item == null ? null : ItemHeader(call.Server.Content, item.Key);
			if (item == null || count <= 0 || count > item.Count || !Fits(header, game, chara))
			{
				return Commands.Error(94000);
			}
			item.Count -= count;
			p.Love.TryGetValue(game + "/" + chara, out int love);
			p.Love[game + "/" + chara] = love + Int(header, "additional_love_point") * count;
			string text = header["title"] + " x" + count + " given. Love +" + Int(header, "additional_love_point") * count;
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 0 },
				new List<object> { p.ItemRecord(item), StatusRecord(p, call.Server.Content, game, chara) },
				"popUpCommand(OK,NOTICE," + text + ",null)");
		}

		// GET_LOVE_DETAIL_INFO (game_key, character_key): the capsule's prize, and the present to give
		// next: one the player keeps (keep_present_item_*) or else the one the shop sells
		// (shop_present_item_*).
		public static string DetailInfo(Call call)
		{
			Content content = call.Server.Content;
			string game = call["game_key"], chara = call["character_key"];
			var c = Character(content, game, chara);
			var result = new Dictionary<string, object>
			{
				["capsule_item_key"] = c.TryGetValue("capsule_item_key", out object capsule) ? capsule : null,
				["capsule_item_love_point"] = Int(c, "capsule_item_love_point"),
			};
			Item keep = call.Player.Items.Values.FirstOrDefault(i => i.Count > 0 && i.Type == "PRESENT" && Fits(ItemHeader(content, i.Key), game, chara));
			if (keep != null)
			{
				result["keep_present_item_key"] = keep.Key;
				result["keep_present_item_love_point"] = Int(ItemHeader(content, keep.Key), "additional_love_point");
			}
			else
			{
				var shop = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(content.Dir, "shop.json")));
				c.TryGetValue("shop_present_set_key", out object setKey);
				var set = ((List<object>)shop["sets"]).Cast<Dictionary<string, object>>().First(s => (string)s["shop_set_key"] == (string)setKey);
				result["shop_present_item_key"] = set["item_key"];
				result["shop_present_item_payment"] = set["price"];
				result["shop_present_item_shop_set_id"] = setKey;
				result["shop_present_item_love_point"] = Int(ItemHeader(content, (string)set["item_key"]), "additional_love_point");
			}
			return Commands.Reply(call, result);
		}
	}
}
