// Plain stand-in for the game's server: the commands a scenario script sends while it plays
// (AL_AdventureObjectManager.commandPass / commandAlbumFlag / commandSendMail). Each keeps what it
// was told and answers the record the client saves; none answers a command, so the story goes on.
using System.Collections.Generic;

namespace GameServer
{
	public static class ScenarioCommands
	{
		// SET_SCENARIO_PASS: game_key, scenario_key, pass_key, pass_type, values.
		public static string SetScenarioPass(Call call)
		{
			string game = call["game_key"], scenario = call["scenario_key"], pass = call["pass_key"];
			call.Player.ScenarioPasses[game + "/" + scenario + "/" + pass] = call["values"];
			call.Server.Log("[server] scenario pass " + pass + " (" + call["pass_type"] + ") = " + call["values"]);
			return Commands.Reply(call, objects: new List<object> { Player.Record("scenario.pass",
				"game_key", game, "scenario_key", scenario, "pass_key", pass, "pass_type", call["pass_type"], "values", call["values"]) });
		}

		// SET_ALBUM_STILL_FLAG / SET_ALBUM_VOICE_FLAG: game_key, character_key, album_<kind>_key.
		public static string SetAlbumStillFlag(Call call) { return SetAlbumFlag(call, "still"); }
		public static string SetAlbumVoiceFlag(Call call) { return SetAlbumFlag(call, "voice"); }

		static string SetAlbumFlag(Call call, string kind)
		{
			string game = call["game_key"], chara = call["character_key"], key = call["album_" + kind + "_key"];
			call.Player.AlbumFlags.Add(game + "/" + chara + "/" + key);
			call.Server.Log("[server] album " + kind + " " + key + " opened");
			return Commands.Reply(call, objects: new List<object> { Player.Record("character.album_" + kind,
				"game_key", game, "character_key", chara, "album_" + kind + "_key", key, "status", 1) });
		}

		// SEND_VMAIL: vmail_key; the mail lands in the player's mail box.
		public static string SendVmail(Call call)
		{
			string key = call["vmail_key"];
			if (call.Server.Content.Vmails.ContainsKey(key))
			{
				call.Player.AddMail(key);
			}
			call.Server.Log("[server] vmail " + key + " sent");
			return Commands.Reply(call);
		}
	}
}
