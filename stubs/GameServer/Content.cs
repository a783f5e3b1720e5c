// Plain stand-in for the game's server: its content under data/. Every folder that holds files is
// one package (resource_key = the folder path with dots, e.g. scenario/GAM_PP/SCN_PROG_A ->
// scenario.GAM_PP.SCN_PROG_A), served as a .pak; the files at the top of data/ are the server's own.
// A package's revision (sub_revision) follows its folder: the newest time of its files, and once the
// server runs, a folder whose files change is given a revision above every one before (Scan).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServer
{
	public class Package
	{
		public string Key;
		public string Type;
		public byte[] Pak;
		public int Revision;
	}

	public class Content
	{
		public readonly SortedDictionary<string, Package> Packages = new SortedDictionary<string, Package>(StringComparer.Ordinal);
		// The newest revision of all: the refresh_count of a player told of every package.
		public int Refresh;
		// target_key -> {game_key, scenario_key, character_key, progress_bit, first_finish_command}
		public readonly Dictionary<string, object> Targets;
		public readonly Dictionary<string, object> NewPlayer;
		// game_key -> character keys, from game_detail/<game>/header.json
		public readonly Dictionary<string, List<string>> Games = new Dictionary<string, List<string>>();

		public readonly string Dir;
		// vmail key -> {title, from, text}, from vmails.json
		public readonly Dictionary<string, object> Vmails;

		public Content(string dataDir)
		{
			Dir = dataDir;
			Targets = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(dataDir, "targets.json")));
			NewPlayer = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(dataDir, "new_player.json")));
			Vmails = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(dataDir, "vmails.json")));
			Scan();
			foreach (string dir in Directory.GetDirectories(Path.Combine(dataDir, "game_detail")))
			{
				var header = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(dir, "header.json")));
				Games[Path.GetFileName(dir)] = ((List<object>)header["characters"])
					.Select(c => (string)((Dictionary<string, object>)c)["character_key"]).ToList();
			}
		}

		// Reads the folders again: a changed or new folder gets a new revision, a folder gone is dropped.
		public void Scan()
		{
			bool first = Packages.Count == 0;
			var seen = new HashSet<string>();
			foreach (string dir in Directory.GetDirectories(Dir, "*", SearchOption.AllDirectories))
			{
				string[] files = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray();
				if (files.Length == 0) continue;
				string rel = Path.GetRelativePath(Dir, dir).Replace('\\', '/');
				if (rel == "web") continue;	// the web pages (Server: GET web/<name>), no package
				string key = rel.Replace('/', '.');
				byte[] pak = Pak.Build(files);
				seen.Add(key);
				if (Packages.TryGetValue(key, out Package old) && old.Pak.AsSpan().SequenceEqual(pak)) continue;
				int time = (int)files.Max(f => new DateTimeOffset(File.GetLastWriteTimeUtc(f)).ToUnixTimeSeconds());
				Packages[key] = new Package { Key = key, Type = rel.Split('/')[0], Pak = pak, Revision = first ? time : Math.Max(time, Refresh + 1) };
			}
			foreach (string key in Packages.Keys.Where(k => !seen.Contains(k)).ToList()) Packages.Remove(key);
			Refresh = Math.Max(Refresh, Packages.Values.Max(p => p.Revision));
		}

		// data/<path>/header.json (item/<key>, scenario/<game>/<key>, character/<game>/<key>), empty when there is none.
		public Dictionary<string, object> Header(params string[] path)
		{
			string file = Path.Combine(Dir, Path.Combine(path), "header.json");
			return File.Exists(file) ? (Dictionary<string, object>)Json.Read(File.ReadAllText(file)) : new Dictionary<string, object>();
		}

		// An item header's sale_price, 0 when there is none.
		public int SalePrice(string key)
		{
			return Header("item", key).TryGetValue("sale_price", out object price) ? (int)price : 0;
		}

		public IEnumerable<string> ItemKeys()
		{
			return Directory.GetDirectories(Path.Combine(Dir, "item")).Select(Path.GetFileName).OrderBy(k => k, StringComparer.Ordinal);
		}

		// An item's player_item_type from its header: item_type 1 an avatar item (avator_type in the
		// order of AL_PossessionItemType.TYPE), 2 a present, 3 a usable item; null for no such item.
		static readonly string[] AvatarTypes = { "HAIR", "FACE", "TOPS", "ONEP", "BOTTOMS", "SHOES", "ACCE1", "ACCE2", "ACCE3", "ROOM", "ORNA" };

		public string ItemType(string key)
		{
			var header = Header("item", key);
			header.TryGetValue("item_type", out object type);
			switch (type)
			{
				case 1: return AvatarTypes[(int)header["avator_type"]];
				case 2: return "PRESENT";
				case 3: return "USABLE";
				default: return null;
			}
		}

		// A character's stories in targets.json order, one target per scenario: the targets that name
		// the character, but the album's replays (albumStillScenario.*, the key the album builds).
		public List<(string Target, string Scenario)> Stories(string game, string chara)
		{
			return Targets.Where(t => !t.Key.StartsWith("albumStillScenario."))
				.Select(t => (Key: t.Key, Value: (Dictionary<string, object>)t.Value))
				.Where(t => (string)t.Value["game_key"] == game && (string)t.Value["character_key"] == chara)
				.GroupBy(t => (string)t.Value["scenario_key"]).Select(g => (g.Last().Key, g.Key)).ToList();
		}
	}

	// .pak as AL_DownloadPack.UnPak reads it: int32 entry count; per entry the UTF-8 name padded with
	// NULs to the next 4-byte boundary (at least one NUL), int32 absolute offset, int32 size; then the
	// data. All integers little-endian.
	public static class Pak
	{
		public static byte[] Build(string[] files)
		{
			var names = files.Select(f => Encoding.UTF8.GetBytes(Path.GetFileName(f))).ToArray();
			var datas = files.Select(File.ReadAllBytes).ToArray();
			int offset = 4 + names.Sum(n => n.Length / 4 * 4 + 4 + 8);
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			w.Write(files.Length);
			for (int i = 0; i < files.Length; i++)
			{
				w.Write(names[i]);
				w.Write(new byte[names[i].Length / 4 * 4 + 4 - names[i].Length]);
				w.Write(offset);
				w.Write(datas[i].Length);
				offset += datas[i].Length;
			}
			foreach (var d in datas) w.Write(d);
			return ms.ToArray();
		}
	}
}
