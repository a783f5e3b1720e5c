// Plain stand-in for the game's server: one player's state, kept in memory, and the objects[]
// records the client saves from it (AL_webapi_UserData.type_object).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Item
	{
		public string Key;
		public string Type;	// player_item_type: HAIR, TOPS, ..., PRESENT, USABLE (AL_PossessionItemType)
		public int Count;
		public int Know = 1;	// know sent while none is owned (1 found once); owned items send 2 (AL_RoomManage_CollectionTop: 0 not found, 1 not owned)
		public string IncDate;
	}

	public class Mail
	{
		public int Id;	// vmail_id
		public string Key;	// vmail key (data/vmails.json)
		public bool Opened;
	}

	public class Player
	{
		public int Id;
		public int UpdateCount;
		public int RefreshCount;	// the content's refresh_count the player was last told of (Commands.CheckRevision)
		public int PlayerStatus;	// 1 sends the title to the takeover screen
		public int ProgressStatus;	// 0x01 prologue A done, 0x08 prologue B done
		public string FirstName;
		public string SecondName;
		public Dictionary<string, int> Wallet;
		public SortedDictionary<string, Item> Items = new SortedDictionary<string, Item>(StringComparer.Ordinal);
		public SortedDictionary<int, string> Equips = new SortedDictionary<int, string>();
		public HashSet<string> AlbumFlags = new HashSet<string>();	// game/character/album key
		public Dictionary<string, string> ScenarioPasses = new Dictionary<string, string>();	// game/scenario/pass key -> values
		public List<Mail> Mails = new List<Mail>();
		public int LastMailId;
		public Dictionary<string, int> Love = new Dictionary<string, int>();	// game/character -> love
		public HashSet<string> Met = new HashSet<string>();	// game/character: met in a story played or in their room
		public HashSet<string> Finished = new HashSet<string>();	// game/scenario: stories played to the end
		public Dictionary<string, DateTime> QuestStarts = new Dictionary<string, DateTime>();	// quest key -> when the player started it
		public string TakeoverKey;
		public string TakeoverData;	// the device's flags sent with create_takeover_key (AL_FlagDataTakeOver)
		public string PendingAddon;	// the store purchase begun (BUY_START) and not yet ended

		public Player(int id, Dictionary<string, object> template)
		{
			Id = id;
			Wallet = ((Dictionary<string, object>)template["wallet"]).ToDictionary(kv => kv.Key, kv => (int)kv.Value);
			string now = Now();
			foreach (Dictionary<string, object> i in (List<object>)template["items"])
			{
				var item = new Item { Key = (string)i["item_key"], Type = (string)i["player_item_type"], Count = (int)i["count"], IncDate = i.TryGetValue("inc_date", out object d) ? (string)d : now };
				Items[item.Key] = item;
			}
			foreach (Dictionary<string, object> e in (List<object>)template["equips"])
			{
				Equips[(int)e["equip_index"]] = (string)e["item_key"];
			}
			foreach (string key in (List<object>)template["album"])
			{
				AlbumFlags.Add(key);
			}
			foreach (string key in (List<object>)template["mails"])
			{
				AddMail(key);
			}
		}

		public void AddMail(string key)
		{
			Mails.Add(new Mail { Id = ++LastMailId, Key = key });
		}

		// The avatar image a reply's result.url names; quality 1 is saved as avator_1 (high), 0 as avator_0.
		public string AvatarUrl(Server server, int quality)
		{
			return server.Url + "avatar/" + Id + "/" + quality + "/avator_image";
		}

		public static string Now()
		{
			return DateTime.UtcNow.ToString("yyyyMMddHHmmss");
		}

		public static Dictionary<string, object> Record(string type, params object[] keyValues)
		{
			var r = new Dictionary<string, object> { ["type"] = type };
			for (int i = 0; i < keyValues.Length; i += 2) r[(string)keyValues[i]] = keyValues[i + 1];
			return r;
		}

		public Dictionary<string, object> PlayStatusRecord()
		{
			return Record("player.play_status", "player_status", PlayerStatus, "progress_status", ProgressStatus);
		}

		public Dictionary<string, object> WalletRecord()
		{
			var r = Record("player.wallet");
			foreach (var kv in Wallet) r[kv.Key] = kv.Value;
			r["work_point_date"] = Now();
			return r;
		}

		public Dictionary<string, object> ItemRecord(Item i)
		{
			return Record("player.item", "player_item_type", i.Type, "item_key", i.Key, "count", i.Count, "know", i.Count > 0 ? 2 : i.Know, "inc_date", i.IncDate);
		}

		// Everything the client keeps about the player (INIT_GAME and the like).
		public List<object> Records(Content content)
		{
			var list = new List<object> { PlayStatusRecord() };
			if (FirstName != null)
			{
				list.Add(Record("player.name", "first_name", FirstName, "second_name", SecondName));
			}
			list.Add(WalletRecord());
			list.AddRange(Items.Values.Select(ItemRecord));
			list.AddRange(Equips.Select(e => Record("player.equip_item", "equip_index", e.Key, "item_key", e.Value)));
			foreach (var game in content.Games)
			{
				list.Add(Record("game.status", "game_key", game.Key));
				foreach (string chara in game.Value)
				{
					list.Add(LoveCommands.StatusRecord(this, content, game.Key, chara));
					list.Add(LoveCommands.RoomRecord(content, game.Key, chara));
				}
			}
			return list;
		}
	}
}
