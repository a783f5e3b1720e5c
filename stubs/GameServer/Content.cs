// Plain stand-in for the game's server: its content under data/. Every folder that holds files is
// one package (resource_key = the folder path with dots, e.g. scenario/GAM_PP/SCN_PROG_A ->
// scenario.GAM_PP.SCN_PROG_A), served as a .pak; the files at the top of data/ are the server's own.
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
	}

	public class Content
	{
		public readonly SortedDictionary<string, Package> Packages = new SortedDictionary<string, Package>(StringComparer.Ordinal);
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
			foreach (string dir in Directory.GetDirectories(dataDir, "*", SearchOption.AllDirectories))
			{
				string[] files = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).ToArray();
				if (files.Length == 0) continue;
				string rel = Path.GetRelativePath(dataDir, dir).Replace('\\', '/');
				if (rel == "web") continue;	// the web pages (Server: GET web/<name>), no package
				var package = new Package { Key = rel.Replace('/', '.'), Type = rel.Split('/')[0], Pak = Pak.Build(files) };
				Packages[package.Key] = package;
			}
			foreach (string dir in Directory.GetDirectories(Path.Combine(dataDir, "game_detail")))
			{
				var header = (Dictionary<string, object>)Json.Read(File.ReadAllText(Path.Combine(dir, "header.json")));
				Games[Path.GetFileName(dir)] = ((List<object>)header["characters"])
					.Select(c => (string)((Dictionary<string, object>)c)["character_key"]).ToList();
			}
		}

		// An item header's sale_price (data/item/<key>/header.json), 0 when there is none.
		public int SalePrice(string key)
		{
			string path = Path.Combine(Dir, "item", key, "header.json");
			if (!File.Exists(path)) return 0;
			var header = (Dictionary<string, object>)Json.Read(File.ReadAllText(path));
			return header.TryGetValue("sale_price", out object price) ? (int)price : 0;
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
