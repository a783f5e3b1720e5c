// Plain stand-in for the game's server: the debug commands of the test room's "api test" panel
// (AL_RoomManager_StartRoomTest.gui_1). Each does to the player what its fields say, a key field
// "all" meaning every key of that kind in the content, and answers the records that changed.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class DebugCommands
	{
		// DUMMY_DEBUG_ADD_VMAIL: count mails, taking the vmail keys in turn (shown by web/vmail_box).
		public static string AddVmail(Call call)
		{
			int.TryParse(call["count"], out int count);
			List<string> keys = call.Server.Content.Vmails.Keys.ToList();
			for (int i = 0; i < count; i++) call.Player.AddMail(keys[i % keys.Count]);
			return Commands.Reply(call);
		}

		// executionAPI(methods/debug_set_player_data,work_point:N,jewel_count:N,coin_count:N,ticket_count:N,...): the wallet is set so.
		public static string SetPlayerData(Call call)
		{
			Player p = call.Player;
			foreach (string[] pair in new[] { new[] { "work_point", "work_point" }, new[] { "jewel_count", "jewel" }, new[] { "coin_count", "coin" }, new[] { "ticket_count", "ticket" } })
			{
				if (int.TryParse(call[pair[0]], out int value)) p.Wallet[pair[1]] = value;
			}
			return Commands.Reply(call, objects: new List<object> { p.WalletRecord() });
		}

		// A key field names this key: it is the key, or "all".
		static bool Names(Call call, string field, string key)
		{
			return call[field] == "all" || call[field] == key;
		}

		// The characters of game_key that character_key names.
		static IEnumerable<string> Characters(Call call)
		{
			call.Server.Content.Games.TryGetValue(call["game_key"] ?? string.Empty, out List<string> charas);
			return (charas ?? new List<string>()).Where(c => Names(call, "character_key", c));
		}

		// executionAPI(methods/debug_set_item,item_key:KEY,count:N,know:N): each item named (in
		// data/item) gets the count and the know given.
		public static string SetItem(Call call)
		{
			Player p = call.Player;
			var objects = new List<object>();
			foreach (string key in call.Server.Content.ItemKeys().Where(k => Names(call, "item_key", k)))
			{
				if (!p.Items.TryGetValue(key, out Item item))
				{
					item = p.Items[key] = new Item { Key = key, Type = call.Server.Content.ItemType(key), Know = 0, IncDate = Player.Now() };
				}
				if (int.TryParse(call["count"], out int count)) item.Count = count;
				if (int.TryParse(call["know"], out int know)) item.Know = know;
				objects.Add(p.ItemRecord(item));
			}
			return Commands.Reply(call, objects: objects);
		}

		// executionAPI(methods/debug_set_album,game_key:G,character_key:C,album_key:K,album_type:still|voice,open_status:0|1):
		// each album key named is opened (1) or closed (0).
		public static string SetAlbum(Call call)
		{
			Player p = call.Player;
			string game = call["game_key"];
			var objects = new List<object>();
			foreach (string chara in Characters(call))
			{
				foreach (var album in CharacterRoom.AlbumKeys(call.Server.Content, game, chara).Where(a => Names(call, "album_type", a.Kind) && Names(call, "album_key", a.Key)))
				{
					if (call["open_status"] == "1") p.AlbumFlags.Add(game + "/" + chara + "/" + album.Key);
					else p.AlbumFlags.Remove(game + "/" + chara + "/" + album.Key);
					objects.Add(CharacterRoom.AlbumRecord(p, game, chara, album.Kind, album.Key));
				}
			}
			return Commands.Reply(call, objects: objects);
		}

		// executionAPI(methods/debug_set_character,game_key:G,character_key:C,love:N): the love with
		// each character named is set so.
		public static string SetCharacter(Call call)
		{
			Player p = call.Player;
			var objects = new List<object>();
			foreach (string chara in Characters(call))
			{
				if (int.TryParse(call["love"], out int love)) p.Love[call["game_key"] + "/" + chara] = love;
				objects.Add(LoveCommands.StatusRecord(p, call.Server.Content, call["game_key"], chara));
			}
			return Commands.Reply(call, objects: objects);
		}

		// executionAPI(methods/debug_skip_story,game_key:G,character_key:C,count:N): the next N
		// stories not read of each character named are read, as if played to the end (the story page
		// shows them read); a character whose story is so read is met.
		public static string SkipStory(Call call)
		{
			Player p = call.Player;
			string game = call["game_key"];
			int.TryParse(call["count"], out int count);
			var objects = new List<object>();
			foreach (string chara in Characters(call))
			{
				var skipped = call.Server.Content.Stories(game, chara).Where(s => !p.Finished.Contains(game + "/" + s.Scenario)).Take(count).ToList();
				skipped.ForEach(s => p.Finished.Add(game + "/" + s.Scenario));
				if (skipped.Count > 0) objects.AddRange(LoveCommands.Meet(p, call.Server.Content, game, chara));
			}
			return Commands.Reply(call, objects: objects);
		}
	}
}
