// Plain stand-in for the game's server: the player's name (name entry and its reset mode). Both
// keep first_name / second_name and answer the player.name record the client saves
// (player.name/header.json, read back by the name screen, my room and the story text).
using System.Collections.Generic;

namespace GameServer
{
	public static class NameCommands
	{
		// INIT_PLAYER (first registration) and SET_PLAYER_NAME (from the settings menu).
		public static string SetName(Call call)
		{
			Player p = call.Player;
			p.FirstName = call["first_name"] ?? string.Empty;
			p.SecondName = call["second_name"] ?? string.Empty;
			call.Server.Log("[server] player " + p.Id + " name: " + p.SecondName + " " + p.FirstName);
			return Commands.Reply(call, objects: new List<object> { Player.Record("player.name", "first_name", p.FirstName, "second_name", p.SecondName) });
		}
	}
}
