// Stand-in for UnityEngine's Resources and the assets it loads: files under Host.ResourcesFolder by
// path with or without extension, case-insensitive (.json/.txt/.bytes -> TextAsset, .png/.jpg ->
// Texture2D with the image's size, audio -> AudioClip), and prefabs that the host registers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static string indexed;
		static Dictionary<string, List<string>> files;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExt = { ".json", ".txt", ".bytes" }, imageExt = { ".png", ".jpg" }, audioExt = { ".mp3", ".ogg" };

		internal static void Clear() { cache.Clear(); indexed = null; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			path = path.Replace('\\', '/').Trim('/');
			Func<GameObject> build;
			if (Host.prefabs.TryGetValue(path, out build) && systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				Object p;
				if (!cache.TryGetValue("prefab:" + path, out p) || p == null) cache["prefab:" + path] = p = new GameObject(Path.GetFileName(path), true) { build = build };
				return p;
			}
			if (indexed != Host.ResourcesFolder) Index();
			string key = path.ToLowerInvariant();
			List<string> found;
			// A path that keeps its file extension also matches here, while Unity's Resources.Load
			// takes the path without one and finds nothing otherwise.
			if (!files.TryGetValue(key, out found) && !files.TryGetValue(StripExt(key), out found)) return null;
			foreach (string file in found)
			{
				Object o;
				if (!cache.TryGetValue(file, out o)) o = LoadFile(file);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) return cache[file] = o;
			}
			return null;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which unloads assets no longer referenced and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static string StripExt(string p) { string e = Path.GetExtension(p); return e.Length > 0 ? p.Substring(0, p.Length - e.Length) : p; }

		static void Index()
		{
			files = new Dictionary<string, List<string>>();
			indexed = Host.ResourcesFolder;
			if (!Directory.Exists(indexed)) return;
			foreach (string f in Directory.EnumerateFiles(indexed, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string rel = Path.GetRelativePath(indexed, f).Replace('\\', '/').ToLowerInvariant();
				foreach (string k in new[] { rel, StripExt(rel) })
				{
					if (!files.ContainsKey(k)) files[k] = new List<string>();
					files[k].Add(f);
				}
			}
		}

		static Object LoadFile(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
			byte[] bytes = File.ReadAllBytes(file);
			if (textExt.Contains(ext)) return new TextAsset { name = name, bytes = bytes };
			if (imageExt.Contains(ext)) { var t = new Texture2D(1, 1) { name = name }; t.LoadImage(bytes); return t; }
			if (audioExt.Contains(ext)) return new AudioClip { name = name };
			return null;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	public class AudioClip : Object
	{
		public AudioClip() { name = ""; }	// a clip made at run time (WWW) has an empty name, never null
		public bool isReadyToPlay { get { return true; } }
		/// <summary>
		/// Always 0 in this stub, unlike Unity, which gives the clip's length in seconds.
		/// </summary>
		public float length { get { return 0; } }
	}

	public enum FilterMode { Point = 0, Bilinear = 1 }
	public enum TextureFormat { ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
		public FilterMode filterMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { w = width; h = height; }
		/// <summary>
		/// The format and mipmap arguments are ignored here, so EncodeToPNG writes four 8-bit
		/// channels for every texture, unlike Unity, where the format decides the channels stored.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		Color[] Pixels { get { return pixels ?? (pixels = new Color[w * h]); } }
		public void Apply() { }
		public Color GetPixel(int x, int y) { return Pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) Pixels[y * w + x] = color; }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		// Reads the size from a PNG header; the pixels are not decoded (nothing is drawn).
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is read here: JPG data returns false and leaves the size unchanged,
			// unlike Unity, which decodes both.
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P') return false;
			w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			pixels = null;
			return true;
		}

		// A PNG of the texture's size with the pixels set through SetPixel(s) (blank otherwise).
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					Color c = pixels == null ? Color.clear : pixels[y * w + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Clamp((int)(f * 255 + 0.5f), 0, 255));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length));
			s.Write(td);
			s.Write(BigEndian((int)~crc));
		}

		internal override Object Clone() { var t = (Texture2D)base.Clone(); t.pixels = (Color[])pixels?.Clone(); return t; }
	}
}
