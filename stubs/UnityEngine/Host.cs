// Stand-in host side of the engine: settings, printing, scene and prefab tables and the frame loop
// that the start program and the tests drive (Unity's player does this part on a device).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		public static string ResourcesFolder = "Resources";
		public static string StreamingAssetsFolder = "StreamingAssets";
		public static string DataFolder = "data";
		/// <summary>Server address -> the one on this machine that stands for it: WWW and the web view ask there instead.</summary>
		public static readonly Dictionary<string, string> Servers = new Dictionary<string, string>();
		public static event Action<string> Printed;
		public static int FrameCount { get; private set; }
		public static IEnumerable<GameObject> Objects => GameObject.all.Where(g => !g.destroyed).ToList();

		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		internal static double time { get { return FrameCount / 30.0; } }
		internal static bool inFrame;
		internal static string pendingScene;

		public static void Print(string line)
		{
			Console.WriteLine(line);
			if (Printed != null) Printed(line);
		}

		public static string Redirect(string url)
		{
			foreach (KeyValuePair<string, string> s in Servers) if (url.StartsWith(s.Key)) return s.Value + url.Substring(s.Key.Length);
			return url;
		}

		/// <summary>True when the object or one it hangs under moved in the last frame (a slide, a shake).</summary>
		public static bool Moving(Transform t) { return t != null && (t.movedFrame == FrameCount || Moving(t.parent)); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }
		public static void Touch(float x, float y) { Input.pending = new Vector2(x, y); }
		public static void Swipe(float x1, float y1, float x2, float y2) { Input.Swipe(new Vector2(x1, y1), new Vector2(x2, y2)); }
		public static void ClickGui(string label) { GUI.click = label; }

		public static void Frame()
		{
			inFrame = true;
			try
			{
				FrameCount++;
				Input.Advance();
				Player.RunFrame();
			}
			finally { inFrame = false; }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
		}

		internal static void LoadScene(string name)
		{
			foreach (GameObject g in GameObject.all.ToList())
				if (g.transform.parent == null && !g.keep) Object.Destroy(g);
			Player.FlushDestroy();
			Print("[scene] " + name);
			GUI.s_shown.Clear();
			Action build;
			if (scenes.TryGetValue(name, out build)) Player.Build(() => { build(); return 0; }); else Print("[scene] no scene " + name);
		}

		public static void Reset()
		{
			foreach (GameObject g in GameObject.all.ToList()) Object.Destroy(g);
			Player.FlushDestroy();
			Player.Clear();
			pendingScene = null;
			GUI.click = null;
			Input.Clear();
			Resources.Clear();
			PlayerPrefs.Clear();
			Random.Reseed();
			FrameCount = 0;
		}
	}
}
