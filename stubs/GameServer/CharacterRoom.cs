// Plain stand-in for the game's server: the character room's commands. ENTER_CHARACTER_ROOM
// answers the character's album records and a resource record per package (the client fetches
// only those it lacks, through Scene_StartRoomCheckRevision); GET_QUEST_STATUS answers a quest
// from data/quests.json.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
	public static class CharacterRoom
	{
		// ENTER_CHARACTER_ROOM (game_key, character_key).
		public static string Enter(Call call)
		{
			var objects = AlbumRecords(call, call["game_key"], call["character_key"]);
			objects.Add(LoveCommands.StatusRecord(call.Player, call.Server.Content, call["game_key"], call["character_key"]));
			objects.Add(LoveCommands.RoomRecord(call.Server.Content, call["game_key"], call["character_key"]));
			objects.AddRange(ResourceRecords(call));
			return Commands.Reply(call, objects: objects);
		}

		// character.album_still / character.album_voice {game_key, character_key, key, status}: one
		// per key in the character's album lists; status 1 when the player has it.
		public static List<object> AlbumRecords(Call call, string game, string chara)
		{
			var list = new List<object>();
			foreach (string kind in new[] { "still", "voice" })
			{
				string dir = Path.Combine(call.Server.Content.Dir, "album_" + kind + "_list", game ?? "", chara ?? "");
				if (!Directory.Exists(dir)) continue;
				foreach (string file in Directory.GetFiles(dir, "header.json", SearchOption.AllDirectories))
				{
					var header = (Dictionary<string, object>)Json.Read(File.ReadAllText(file));
					foreach (Dictionary<string, object> space in (List<object>)header["spaces"])
					{
						string key = (string)space["album_" + kind + "_key"];
						int status = call.Player.AlbumFlags.Contains(game + "/" + chara + "/" + key) ? 1 : 0;
						list.Add(Player.Record("character.album_" + kind, "game_key", game, "character_key", chara, "album_" + kind + "_key", key, "status", status));
					}
				}
			}
			return list;
		}

		public static List<object> ResourceRecords(Call call)
		{
			var list = new List<object>();
			foreach (Package package in call.Server.Content.Packages.Values)
			{
				list.Add(Player.Record("resource",
					"resource_key", package.Key,
					"resource_type", package.Type,
					"mode", 0,
					"sub_revision", Commands.SubRevision,
					"url", call.Server.Url + "pak/" + package.Key + ".pak",
					"resource_size", package.Pak.Length));
			}
			return list;
		}

		// GET_QUEST_STATUS (game_key, character_key, quest_key): result {limit_date (yyyyMMddHHmmss,
		// local time, limit_hours from now; absent without limit_hours), button_type (0 start,
		// 1 start greyed, 2 resume, 3 resume greyed), button_command}.
		public static string QuestStatus(Call call)
		{
			var quests = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(call.Server.Content.Dir, "quests.json")));
			quests.TryGetValue(call["quest_key"] ?? string.Empty, out object found);
			var quest = (Dictionary<string, object>)found;
			if (quest == null)
			{
				call.Server.Log("[server] unknown quest_key: " + call["quest_key"]);
				return Commands.Reply(call);
			}
			var result = new Dictionary<string, object> { ["button_type"] = quest["button_type"], ["button_command"] = quest["button_command"] };
			if (quest.TryGetValue("limit_hours", out object hours))
			{
				result["limit_date"] = DateTime.Now.AddHours((int)hours).ToString("yyyyMMddHHmmss");
			}
			return Commands.Reply(call, result);
		}
	}
}
