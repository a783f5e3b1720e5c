// Plain stand-in for the game's server: the character room. ENTER_CHARACTER_ROOM meets the character
// and answers their album records and a resource record per package (the client fetches only those
// it lacks, through Scene_StartRoomCheckRevision); GET_QUEST_STATUS answers a quest of
// data/quests.json as the player stands in it; the room's pages (web/character_detail: the stories,
// web/character_rendezvous: the dates, web/quest_detail: one date) are made for the character and
// quest asked for, from the player's progress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
	public static class CharacterRoom
	{
		// ENTER_CHARACTER_ROOM (game_key, character_key).
		public static string Enter(Call call)
		{
			LoveCommands.Meet(call.Player, call.Server.Content, call["game_key"], call["character_key"]);
			var objects = AlbumRecords(call, call["game_key"], call["character_key"]);
			objects.Add(LoveCommands.StatusRecord(call.Player, call.Server.Content, call["game_key"], call["character_key"]));
			objects.Add(LoveCommands.RoomRecord(call.Server.Content, call["game_key"], call["character_key"]));
			objects.AddRange(ResourceRecords(call));
			return Commands.Reply(call, objects: objects);
		}

		// The keys in a character's album lists (album_<kind>_list/<game>/<character>/*/header.json
		// spaces), kind still or voice.
		public static IEnumerable<(string Kind, string Key)> AlbumKeys(Content content, string game, string chara)
		{
			foreach (string kind in new[] { "still", "voice" })
			{
				string dir = Path.Combine(content.Dir, "album_" + kind + "_list", game ?? "", chara ?? "");
				if (!Directory.Exists(dir)) continue;
				foreach (string file in Directory.GetFiles(dir, "header.json", SearchOption.AllDirectories))
				{
					var header = (Dictionary<string, object>)Json.Read(File.ReadAllText(file));
					foreach (Dictionary<string, object> space in (List<object>)header["spaces"])
					{
						yield return (kind, (string)space["album_" + kind + "_key"]);
					}
				}
			}
		}

		// character.album_still / character.album_voice {game_key, character_key, key, status}: status 1
		// when the player has it.
		public static Dictionary<string, object> AlbumRecord(Player p, string game, string chara, string kind, string key)
		{
			return Player.Record("character.album_" + kind, "game_key", game, "character_key", chara, "album_" + kind + "_key", key,
				"status", p.AlbumFlags.Contains(game + "/" + chara + "/" + key) ? 1 : 0);
		}

		// One album record per key in the character's album lists.
		public static List<object> AlbumRecords(Call call, string game, string chara)
		{
			return AlbumKeys(call.Server.Content, game, chara).Select(a => (object)AlbumRecord(call.Player, game, chara, a.Kind, a.Key)).ToList();
		}

		// A resource record per package whose revision is above `after` (the content is read again
		// first); the player is then told of the content's refresh_count.
		public static List<object> ResourceRecords(Call call, int after = 0)
		{
			Content content = call.Server.Content;
			content.Scan();
			var list = new List<object>();
			foreach (Package package in content.Packages.Values)
			{
				if (package.Revision <= after) continue;
				list.Add(Player.Record("resource",
					"resource_key", package.Key,
					"resource_type", package.Type,
					"mode", 0,
					"sub_revision", package.Revision,
					"url", call.Server.Url + "pak/" + package.Key + ".pak",
					"resource_size", package.Pak.Length));
			}
			call.Player.RefreshCount = content.Refresh;
			return list;
		}

		// data/quests.json: quest key -> {game_key, character_key, title, target_key, limit_hours, love}.
		public static Dictionary<string, object> Quests(Content content)
		{
			return (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(content.Dir, "quests.json")));
		}

		// When the quest ends for the player (null without limit_hours: limit_hours from when the
		// player started it, from now while not started) and its button: 0 start, 1 start greyed while
		// the love with the character is below the quest's "love", 2 resume, 3 resume greyed once the
		// time is up.
		static (DateTime? Ends, int Button) QuestState(Player p, string key, Dictionary<string, object> quest)
		{
			bool started = p.QuestStarts.TryGetValue(key, out DateTime start);
			DateTime? ends = quest.TryGetValue("limit_hours", out object hours) ? (started ? start : DateTime.Now).AddHours((int)hours) : null;
			if (started)
			{
				return (ends, ends < DateTime.Now ? 3 : 2);
			}
			p.Love.TryGetValue(quest["game_key"] + "/" + quest["character_key"], out int love);
			return (ends, quest.TryGetValue("love", out object need) && love < (int)need ? 1 : 0);
		}

		// GET_QUEST_STATUS (game_key, character_key, quest_key): result {limit_date (yyyyMMddHHmmss,
		// local time; absent without a limit), button_type, button_command (plays the quest's key:
		// PLAY_SCENARIO starts it)}.
		public static string QuestStatus(Call call)
		{
			string key = call["quest_key"] ?? string.Empty;
			Quests(call.Server.Content).TryGetValue(key, out object found);
			if (found == null)
			{
				call.Server.Log("[server] unknown quest_key: " + key);
				return Commands.Reply(call);
			}
			var (ends, button) = QuestState(call.Player, key, (Dictionary<string, object>)found);
			var result = new Dictionary<string, object> { ["button_type"] = button, ["button_command"] = "playScenario(" + key + ")" };
			if (ends != null)
			{
				result["limit_date"] = ends.Value.ToString("yyyyMMddHHmmss");
			}
			return Commands.Reply(call, result);
		}

		static Dictionary<string, object> Chara(Call call)
		{
			return call.Server.Content.Header("character", call["game_key"] ?? "", call["character_key"] ?? "");
		}

		static string StoryTitle(Call call, string target)
		{
			call.Server.Content.Targets.TryGetValue(target, out object t);
			var story = (Dictionary<string, object>)t;
			string scenario = (string)story["scenario_key"];
			string title = (string)call.Server.Content.Header("scenario", (string)story["game_key"], scenario).GetValueOrDefault("title");
			return title + (call.Player.Finished.Contains(story["game_key"] + "/" + scenario) ? " (read)" : " (new)");
		}

		// Page web/character_detail?game_key=&character_key=: the character's stories, read or new, and
		// their love.
		public static string StoryPage(Call call)
		{
			string game = call["game_key"], chara = call["character_key"];
			var lines = call.Server.Content.Stories(game, chara).Select(s => (StoryTitle(call, s.Target), "playScenario(" + s.Target + ")")).ToList();
			lines.Add(("Love", "sceneChange(character_love_detail." + game + "." + chara + ")"));
			return Shop.Page(Chara(call).GetValueOrDefault("full_name") + " - Story", lines);
		}

		// A quest's state in words.
		static string QuestText(Call call, string key, Dictionary<string, object> quest)
		{
			var (ends, button) = QuestState(call.Player, key, quest);
			switch (button)
			{
				case 1: return "opens at love " + quest["love"];
				case 2: return ends == null ? "started" : "until " + ends.Value.ToString("yyyy/MM/dd HH:mm");
				case 3: return "the time is up";
				default: return ends == null ? "no time limit" : quest["limit_hours"] + " hours from the start";
			}
		}

		// Page web/character_rendezvous?game_key=&character_key=: the character's dates as the player
		// stands in each, and the present list.
		public static string DatePage(Call call)
		{
			string game = call["game_key"], chara = call["character_key"];
			var lines = Quests(call.Server.Content).Select(q => (Key: q.Key, Quest: (Dictionary<string, object>)q.Value))
				.Where(q => (string)q.Quest["game_key"] == game && (string)q.Quest["character_key"] == chara)
				.Select(q => (q.Quest["title"] + " (" + QuestText(call, q.Key, q.Quest) + ")", "sceneChange(quest." + game + "." + chara + "." + q.Key + ")")).ToList();
			lines.Add(("Presents", "sceneChange(character_present." + game + "." + chara + ")"));
			return Shop.Page(Chara(call).GetValueOrDefault("full_name") + " - Dates", lines);
		}

		// Page web/quest_detail?game_key=&character_key=&quest_key=: the date's story and time.
		public static string QuestPage(Call call)
		{
			string key = call["quest_key"] ?? string.Empty;
			Quests(call.Server.Content).TryGetValue(key, out object found);
			if (!(found is Dictionary<string, object> quest))
			{
				return Shop.Page("No such date", new (string, string)[0]);
			}
			return Shop.Page((string)quest["title"], new[] {
				("Story: " + StoryTitle(call, (string)quest["target_key"]), null),
				("Time: " + QuestText(call, key, quest), null),
				("All dates", "sceneChange(character_rendezvous." + quest["game_key"] + "." + quest["character_key"] + ")") });
		}
	}
}
