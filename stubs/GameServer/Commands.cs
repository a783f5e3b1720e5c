// Plain stand-in for the game's server: what each request path answers (AL_webapi_url.api_address).
// Replies carry only what the client reads: top-level update_count, result.refresh_count,
// result.main_revision, result.command (a link command, percent-encoded), objects[] records.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class Commands
	{
		public const int MainRevision = 1;

		// path -> handler; add a line here for each new command.
		public static readonly Dictionary<string, Func<Call, string>> Table = new Dictionary<string, Func<Call, string>>
		{
			["regist"] = Regist,
			["methods/buy_check"] = Shop.BuyCheck,
			["methods/init_game"] = InitGame,
			["methods/check_revision"] = CheckRevision,
			["methods/init_player"] = NameCommands.SetName,
			["methods/set_player_name"] = NameCommands.SetName,
			["methods/play_scenario"] = PlayScenario,
			["methods/finish_scenario"] = FinishScenario,
			["web/takeover_top"] = Takeover.TopPage,
			["web/takeover_input"] = Takeover.InputPage,
			["methods/create_takeover_key"] = Takeover.Create,
			["methods/cancel_takeover"] = Takeover.Cancel,
			["methods/execute_takeover"] = Takeover.Execute,
			["methods/get_all_player_data"] = Takeover.AllPlayerData,
			["methods/set_scenario_pass"] = ScenarioCommands.SetScenarioPass,
			["methods/set_album_still_flag"] = ScenarioCommands.SetAlbumStillFlag,
			["methods/set_album_voice_flag"] = ScenarioCommands.SetAlbumVoiceFlag,
			["methods/send_vmail"] = ScenarioCommands.SendVmail,
			["methods/equip_avator_item"] = MyRoomCommands.EquipAvatorItem,
			["methods/sale_item"] = MyRoomCommands.SaleItem,
			["methods/use_item"] = MyRoomCommands.UseItem,
			["methods/open_vmail"] = MyRoomCommands.OpenVmail,
			["methods/delete_vmail"] = MyRoomCommands.DeleteVmail,
			["web/vmail_box"] = MyRoomCommands.VmailBox,	// pages made per player (Server: a handler here goes before data/web/)
			["web/vmail_detail"] = MyRoomCommands.VmailDetail,
			["methods/present_item"] = LoveCommands.PresentItem,
			["methods/get_love_detail_info"] = LoveCommands.DetailInfo,
			["web/shop_jewel"] = Shop.JewelPage,
			["web/shop_currency"] = Shop.CurrencyPage,
			["web/shop_item"] = Shop.ItemPage,
			["methods/buy_shop_set"] = Shop.BuyShopSet,
			["methods/get_avator_image"] = Shop.AvatarImage,
			["methods/buy_start"] = Shop.BuyStart,
			["methods/buy_set"] = Shop.SendReceipt,
			["methods/buy_jewel"] = Shop.BuyJewel,
			["methods/buy_cancel"] = Shop.BuyCancel,
			["methods/enter_character_room"] = CharacterRoom.Enter,
			["methods/get_quest_status"] = CharacterRoom.QuestStatus,
			["web/character_detail"] = CharacterRoom.StoryPage,
			["web/character_rendezvous"] = CharacterRoom.DatePage,
			["web/quest_detail"] = CharacterRoom.QuestPage,
			["methods/debug_add_vmail"] = DebugCommands.AddVmail,
			["methods/debug_set_player_data"] = DebugCommands.SetPlayerData,
			["methods/debug_set_item"] = DebugCommands.SetItem,
			["methods/debug_set_album"] = DebugCommands.SetAlbum,
			["methods/debug_set_character"] = DebugCommands.SetCharacter,
			["methods/debug_skip_story"] = DebugCommands.SkipStory,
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

		// An error reply: the client shows the popup of Resources/WebApi/apierror.json [code] and does
		// what it says (AL_webapi_UserData.error_code).
		public static string Error(int code)
		{
			return Json.Write(new Dictionary<string, object> { ["error_code"] = code });
		}

		// REGIST: a new player each time; the client saves player_id as its pid.
		static string Regist(Call call)
		{
			Player p = call.Server.NewPlayer();
			return Json.Write(new Dictionary<string, object> { ["player_id"] = p.Id, ["update_count"] = p.UpdateCount });
		}

		// INIT_GAME: the player's records and one resource record per package.
		static string InitGame(Call call)
		{
			var objects = call.Player.Records(call.Server.Content);
			objects.AddRange(CharacterRoom.ResourceRecords(call));
			// result.url: the player's avatar image, saved as avator_1 (my room, character room).
			return Reply(call, new Dictionary<string, object> { ["url"] = call.Player.AvatarUrl(call.Server, 1) }, objects);
		}

		// CHECK_REVISION (refresh_count): a resource record for each package whose revision is above
		// the request's refresh_count (the client fetches those it has not got at that revision), and
		// the content's refresh_count; none while the request's is current.
		static string CheckRevision(Call call)
		{
			int.TryParse(call["refresh_count"], out int refresh);
			return Reply(call, objects: CharacterRoom.ResourceRecords(call, refresh));
		}

		// The target of target_key (targets.json); a quest's key (its start button, CharacterRoom.QuestStatus)
		// stands for the quest's target.
		static Dictionary<string, object> Target(Call call)
		{
			string key = call["target_key"] ?? string.Empty;
			if (CharacterRoom.Quests(call.Server.Content).TryGetValue(key, out object quest))
			{
				key = (string)((Dictionary<string, object>)quest)["target_key"];
			}
			call.Server.Content.Targets.TryGetValue(key, out object target);
			if (target == null)
			{
				call.Server.Log("[server] unknown target_key: " + key);
			}
			return (Dictionary<string, object>)target;
		}

		// PLAY_SCENARIO: playADV(SCENARIO_KEY,GAME_KEY,CHARACTER_KEY,TARGET_KEY) for the target. The
		// player meets its character and those its "meets" names (their character.status records go
		// with the reply); a quest's key starts the quest's time, once.
		static string PlayScenario(Call call)
		{
			var t = Target(call);
			if (t == null)
			{
				return Reply(call);
			}
			var objects = new List<object>();
			var charas = t.TryGetValue("meets", out object meets) ? ((List<object>)meets).Cast<string>().ToList() : new List<string>();
			charas.Add((string)t["character_key"]);
			foreach (string chara in charas)
			{
				objects.AddRange(LoveCommands.Meet(call.Player, call.Server.Content, (string)t["game_key"], chara));
			}
			if (CharacterRoom.Quests(call.Server.Content).ContainsKey(call["target_key"]))
			{
				call.Player.QuestStarts.TryAdd(call["target_key"], DateTime.Now);
			}
			string command = "playADV(" + t["scenario_key"] + "," + t["game_key"] + "," + ((string)t["character_key"] ?? "null") + "," + call["target_key"] + ")";
			return Reply(call, objects: objects, command: command);
		}

		// FINISH_SCENARIO: the story is the player's, read (the character's story page shows it); a
		// prologue sets its progress_status bit, and the first time it does, the reply carries the next
		// step's command (prologue A -> tutorial, prologue B -> my page). Without a command the client
		// goes back to the previous scene.
		static string FinishScenario(Call call)
		{
			var t = Target(call);
			if (t != null)
			{
				call.Player.Finished.Add(t["game_key"] + "/" + t["scenario_key"]);
			}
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
