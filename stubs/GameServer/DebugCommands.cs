// Plain stand-in for the game's server: the debug commands of the test room's "api test" panel
// (AL_RoomManager_StartRoomTest.gui_1). The debug_set_* links other than the wallet get the generic reply.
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
			foreach (var (field, key) in new[] { ("work_point", "work_point"), ("jewel_count", "jewel"), ("coin_count", "coin"), ("ticket_count", "ticket") })
			{
				if (int.TryParse(call[field], out int value)) p.Wallet[key] = value;
			}
			return Commands.Reply(call, objects: new List<object> { p.WalletRecord() });
		}
	}
}
