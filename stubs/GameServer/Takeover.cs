// Plain stand-in for the game's server: data transfer. The old device makes a takeover key
// (create_takeover_key: the player's status becomes 1, so the title shows the takeover screen), or
// drops it (cancel_takeover); the new device types it in on web/takeover_input and runs
// execute_takeover, which answers the player's id and records; get_all_player_data sends the records.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace GameServer
{
	public static class Takeover
	{
		// web/takeover_top: the link that makes a key.
		public static string TopPage(Call call)
		{
			return "<html><body><h1>takeover_top</h1>\n<p><a href=\"nativeCommand:?executionAPI(methods/create_takeover_key)\">create</a></p>\n</body></html>\n";
		}

		// web/takeover_input[?takeover_key=KEY]: the input form (inputForm(ACTION,NUM1,NUM2,TYPE,URL)),
		// and once a key is typed the link that runs it.
		public static string InputPage(Call call)
		{
			string key = call["takeover_key"] ?? string.Empty;
			string page = "<html><body><h1>takeover_input " + WebUtility.HtmlEncode(key) + "</h1>\n"
				+ "<p><a href=\"nativeCommand:?inputForm(ASCIICapable,0,0,takeover_key," + Uri.EscapeDataString("web/takeover_input?takeover_key=" + key) + ")\">input</a></p>\n";
			if (key.Length > 0)
			{
				page += "<p><a href=\"nativeCommand:?executionAPI(methods/execute_takeover,takeover_key:" + WebUtility.HtmlEncode(key) + ")\">execute</a></p>\n";
			}
			return page + "</body></html>\n";
		}

		// create_takeover_key: result takeover_key, result_code 0 (the client saves the key).
		public static string Create(Call call)
		{
			Player p = call.Player;
			if (p.TakeoverKey == null)
			{
				p.TakeoverKey = "TK" + p.Id.ToString("D8");
			}
			p.TakeoverData = call["takeover_data"];
			p.PlayerStatus = 1;
			return Commands.Reply(call, new Dictionary<string, object> { ["takeover_key"] = p.TakeoverKey, ["result_code"] = 0 },
				new List<object> { p.PlayStatusRecord() }, "sceneChange(title)");
		}

		// cancel_takeover: the key is dropped and the player plays on here.
		public static string Cancel(Call call)
		{
			Player p = call.Player;
			p.TakeoverKey = null;
			p.PlayerStatus = 0;
			return Commands.Reply(call, new Dictionary<string, object> { ["result_code"] = 0 },
				new List<object> { p.PlayStatusRecord() }, "sceneChange(title)");
		}

		// execute_takeover: success 1 and result_code 8001 with the key's player_id, takeover_data and
		// records, then the title; the key is used up. An unknown key: success 0, and a popup says so.
		public static string Execute(Call call)
		{
			string key = call["takeover_key"];
			Player owner;
			lock (call.Server.Players)
			{
				owner = call.Server.Players.Values.FirstOrDefault(p => key != null && p.TakeoverKey == key);
			}
			if (owner == null)
			{
				return Commands.Reply(call, new Dictionary<string, object> { ["success"] = 0, ["result_code"] = 8002, ["player_id"] = 0 },
					command: "popUpCommand(OK,NOTICE,No player has this takeover key.,null)");
			}
			owner.TakeoverKey = null;
			owner.PlayerStatus = 0;
			var result = new Dictionary<string, object> { ["success"] = 1, ["result_code"] = 8001, ["player_id"] = owner.Id };
			if (!string.IsNullOrEmpty(owner.TakeoverData))
			{
				result["takeover_data"] = owner.TakeoverData;
			}
			return Commands.Reply(call, result, owner.Records(call.Server.Content), "sceneChange(title)");
		}

		// get_all_player_data: every record of the player (now the sender's pid), then the title.
		public static string AllPlayerData(Call call)
		{
			return Commands.Reply(call, objects: call.Player.Records(call.Server.Content), command: "sceneChange(title)");
		}
	}
}
