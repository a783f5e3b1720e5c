// Plain stand-in for the game's server: what each request path answers (AL_webapi_url.api_address).
// Replies carry only what the client reads: top-level update_count, result.refresh_count,
// result.main_revision, result.command (a link command, percent-encoded), objects[] records.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public static class Commands
	{
		public const int MainRevision = 1;
		public const int SubRevision = 1;

		// path -> handler; add a line here for each new command.
		public static readonly Dictionary<string, Func<Call, string>> Table = new Dictionary<string, Func<Call, string>>
		{
			["regist"] = Regist,
			["methods/buy_check"] = BuyCheck,
			["methods/init_game"] = InitGame,
			["methods/play_scenario"] = PlayScenario,
			["methods/finish_scenario"] = FinishScenario,
		};

		// The generic reply; extra goes into result, objects (if any) into objects[].
		public static string Reply(Call call, Dictionary<string, object> extra = null, List<object> objects = null, string command = null)
		{
			Player p = call.Player;
			p.UpdateCount++;
			var result = new Dictionary<string, object> { ["refresh_count"] = p.RefreshCount, ["main_revision"] = MainRevision };
			if (extra != null)
			{
				foreach (var kv in extra) result[kv.Key] = kv.Value;
			}
			if (command != null)
			{
				result["command"] = Uri.EscapeDataString(command);
			}
			var reply = new Dictionary<string, object> { ["update_count"] = p.UpdateCount, ["result"] = result };
			if (objects != null && objects.Count > 0)
			{
				reply["objects"] = objects;
			}
			return Json.Write(reply);
		}

		// REGIST: a new player each time; the client saves player_id as its pid.
		static string Regist(Call call)
		{
			Player p = call.Server.NewPlayer();
			return Json.Write(new Dictionary<string, object> { ["player_id"] = p.Id, ["update_count"] = p.UpdateCount });
		}

		// STATUS_CHECK: no purchase left unfinished.
		static string BuyCheck(Call call)
		{
			return Reply(call, new Dictionary<string, object> { ["result_code"] = 0 });
		}

		// INIT_GAME: the player's records and one resource record per package.
		static string InitGame(Call call)
		{
			var objects = call.Player.Records(call.Server.Content);
			foreach (Package package in call.Server.Content.Packages.Values)
			{
				objects.Add(Player.Record("resource",
					"resource_key", package.Key,
					"resource_type", package.Type,
					"mode", 0,
					"sub_revision", SubRevision,
					"url", call.Server.Url + "pak/" + package.Key + ".pak",
					"resource_size", package.Pak.Length));
			}
			return Reply(call, objects: objects);
		}

		static Dictionary<string, object> Target(Call call)
		{
			string key = call["target_key"] ?? string.Empty;
			call.Server.Content.Targets.TryGetValue(key, out object target);
			if (target == null)
			{
				call.Server.Log("[server] unknown target_key: " + key);
			}
			return (Dictionary<string, object>)target;
		}

		// PLAY_SCENARIO: playADV(SCENARIO_KEY,GAME_KEY,CHARACTER_KEY,TARGET_KEY) for the target.
		static string PlayScenario(Call call)
		{
			var t = Target(call);
			if (t == null)
			{
				return Reply(call);
			}
			string command = "playADV(" + t["scenario_key"] + "," + t["game_key"] + "," + ((string)t["character_key"] ?? "null") + "," + call["target_key"] + ")";
			return Reply(call, command: command);
		}

		// FINISH_SCENARIO: a prologue sets its progress_status bit; the first time it does, the
		// reply carries the next step's command (prologue A -> tutorial, prologue B -> my page).
		// Without a command the client goes back to the previous scene.
		static string FinishScenario(Call call)
		{
			var t = Target(call);
			int bit = t != null && t.TryGetValue("progress_bit", out object b) ? (int)b : 0;
			if (bit == 0 || (call.Player.ProgressStatus & bit) != 0)
			{
				return Reply(call);
			}
			call.Player.ProgressStatus |= bit;
			t.TryGetValue("first_finish_command", out object command);
			return Reply(call, objects: new List<object> { call.Player.PlayStatusRecord() }, command: (string)command);
		}
	}
}
