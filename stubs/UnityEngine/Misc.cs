// Stand-in for the rest of UnityEngine the game calls: Debug, PlayerPrefs (a file in Host.DataFolder),
// Application, Screen, Input (touches from Host.Touch), IMGUI (GUI.Button answers Host.ClickGui),
// and plain rendering, audio and collider components that keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// This is always true here. Unity gives true only in the editor and development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Warnings and errors print exactly like plain logs, with no level mark, unlike Unity,
		/// which tags them as warnings and errors.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loaded;
		static string FilePath { get { return Path.Combine(Host.DataFolder, "PlayerPrefs.txt"); } }

		internal static void Clear() { values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loaded == Host.DataFolder) return values;
				values = new Dictionary<string, object>();
				loaded = Host.DataFolder;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						string v = Uri.UnescapeDataString(p[2]);
						values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}

		/// <summary>
		/// Every set rewrites the whole file at once, while Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, object value) { if (value == null) Values.Remove(key); else Values[key] = value; Save(); }	// a null string clears the key
		static T Get<T>(string key, T defaultValue) { object v; return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void Save()
		{
			Directory.CreateDirectory(Host.DataFolder);
			File.WriteAllLines(FilePath, Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get { return Host.DataFolder; } }
		public static string streamingAssetsPath { get { return Host.StreamingAssetsFolder; } }
		/// <summary>
		/// This is the same folder as persistentDataPath, whereas Unity's dataPath and
		/// persistentDataPath are different places.
		/// </summary>
		public static string dataPath { get { return Host.DataFolder; } }
		/// <summary>
		/// The value is only stored. Frames run when Host.Frame is called, not at this rate.
		/// </summary>
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// The URL is printed and nothing is opened, unlike Unity, which hands it to the system.
		/// </summary>
		public static void OpenURL(string url) { Host.Print("[url] " + url); }
		// Not called by src/ itself: the scene manager the game lacks loads scenes through it.
		public static void LoadLevel(string name) { if (Host.inFrame) Host.pendingScene = name; else Host.LoadScene(name); }
	}

	public enum ScreenOrientation { Portrait = 1, Landscape = 3, AutoRotation = 5 }

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 720 by 1280 and does not swap when orientation is set. Unity's size
		/// follows the real screen and its rotation.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// Touches come from Host.Touch: down on the next frame, up on the frame after; Host.Swipe: down,
	// moved, up on three frames.
	public static class Input
	{
		internal static Vector2? pending;
		static Vector2? down;
		static Touch[] current = new Touch[0];
		static readonly Queue<Touch> swipe = new Queue<Touch>();

		internal static void Clear() { pending = down = null; current = new Touch[0]; swipe.Clear(); }
		internal static void Swipe(Vector2 from, Vector2 to)
		{
			swipe.Enqueue(new Touch { position = from, phase = TouchPhase.Began });
			swipe.Enqueue(new Touch { position = to, phase = TouchPhase.Moved });
			swipe.Enqueue(new Touch { position = to, phase = TouchPhase.Ended });
		}
		internal static void Advance()
		{
			if (swipe.Count > 0) current = new[] { swipe.Dequeue() };
			else if (down != null) { current = new[] { new Touch { position = down.Value, phase = TouchPhase.Ended } }; down = null; }
			else if (pending != null) { current = new[] { new Touch { position = pending.Value, phase = TouchPhase.Began } }; down = pending; pending = null; }
			else current = new Touch[0];
		}

		/// <summary>
		/// This is stored only. Advance never makes more than one touch in a frame, so touchCount
		/// is 0 or 1.
		/// </summary>
		public static bool multiTouchEnabled { get; set; } = true;
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
		/// <summary>
		/// No keys exist in this stub, so anyKey is always false and inputString is always empty.
		/// </summary>
		public static bool anyKey { get { return false; } }
		public static string inputString { get { return ""; } }
	}

	public static class GUI
	{
		internal static string click;
		internal static bool inGui;
		public static bool enabled { get; set; } = true;
		public static GUISkin skin { get; set; }
		public static bool Button(Rect position, string text)
		{
			// Unlike Unity's, no rectangle or pointer is checked. The button returns true once,
			// inside OnGUI, when its label equals the text given to Host.ClickGui, and the click
			// is then consumed.
			if (!inGui || click == null || text != click) return false;
			click = null;
			return true;
		}
		internal static readonly HashSet<string> s_shown = new HashSet<string>();
		// Text on screen is printed once each time a scene shows it (`[gui] text ...`), so a person can read it.
		internal static string Show(string text)
		{
			if (!string.IsNullOrEmpty(text) && s_shown.Add(text)) Host.Print("[gui] text " + text);
			return text;
		}
		/// <summary>
		/// The text comes back unchanged because nothing can edit it here, while Unity's TextArea
		/// returns what the user typed.
		/// </summary>
		public static string TextArea(Rect position, string text) { return Show(text); }
		public static void UnfocusWindow() { }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		/// <summary>
		/// These layout calls do nothing, and the option helpers return empty options.
		/// </summary>
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
		public static string TextArea(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.Show(text); }
		// Like Unity's, text longer than maxLength comes back cut to it (the name fields cap names so).
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text; }
	}

	public class GUIStyleState { public Color textColor { get; set; } }
	public class GUIStyle
	{
		public GUIStyleState normal { get; } = new GUIStyleState();
		public int fontSize { get; set; }
	}
	public sealed class GUISkin : Object { }

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader, never null, while Unity's Find returns null for a shader it
		/// does not have.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Only the shader and textures are copied. The color stays at its default, while Unity's
		/// copy constructor copies every property.
		/// </summary>
		public Material(Material source) { shader = source.shader; foreach (var kv in source.textures) textures[kv.Key] = kv.Value; }
		public Shader shader { get; set; }
		public Color color { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
		/// <summary>
		/// Both setters ignore their values, unlike Unity, which stores them on the material.
		/// </summary>
		public void SetFloat(string propertyName, float value) { }
		public void SetVector(string propertyName, Vector4 vector) { }
	}

	public enum RenderTextureFormat { ARGB32 = 0 }
	public enum RenderTextureReadWrite { Default = 0, sRGB = 2 }

	public class RenderTexture : Texture
	{
		/// <summary>
		/// Depth and format are ignored, and Create always reports success.
		/// </summary>
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { w = width; h = height; }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }
		public bool Create() { return true; }
		public void Release() { }
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public Vector2[] uv { get; set; }
		public int[] triangles { get; set; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public sealed class MeshFilter : Component
	{
		Mesh meshValue;
		public Mesh sharedMesh { set { meshValue = value; } }
		/// <summary>
		/// This returns the same object set through sharedMesh, with no copy, whereas Unity's mesh
		/// getter gives the renderer its own copy of a shared mesh.
		/// </summary>
		public Mesh mesh { get { return meshValue ?? (meshValue = new Mesh()); } }
	}

	public class Renderer : Component
	{
		Material materialValue;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return materialValue; } set { materialValue = value; } }
		/// <summary>
		/// This is the same field as sharedMaterial, so changes reach every holder of that
		/// material, while Unity's material getter makes a per-renderer copy.
		/// </summary>
		public Material material { get { return materialValue; } set { materialValue = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
	public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

	public enum CameraClearFlags { Color = 2, SolidColor = 2, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public RenderTexture targetTexture { get; set; }
		public float depth { get; set; }
		public float near { get; set; } = 0.3f;
		public float far { get; set; } = 1000;
		public Color backgroundColor { get; set; }
		public float orthographicSize { get; set; } = 5;
		public CameraClearFlags clearFlags { get; set; }
		public bool orthographic { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
	}

	public enum AudioType { MPEG = 13 }

	public sealed class AudioSource : Behaviour
	{
		/// <summary>
		/// This is always false, even after Play, since no sound is played here.
		/// </summary>
		public bool isPlaying { get { return false; } }
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		bool m_played;	// nothing is heard: a stop of a played source is printed
		public void Play() { m_played = true; }
		public void Play(ulong delay) { m_played = true; }
		public void PlayOneShot(AudioClip clip) { m_played = true; }
		public void Stop() { if (m_played) Host.Print("[sound] " + gameObject.name + " stops"); m_played = false; }
	}

	/// <summary>
	/// Both enums have no named values here, unlike Unity's, which list anchors and styles.
	/// </summary>
	public enum TextAnchor { }
	public enum FontStyle { }

	public struct CharacterInfo
	{
		public int index;
		public float width;
	}

	public sealed class Font : Object
	{
		public delegate void FontTextureRebuildCallback();
		public FontTextureRebuildCallback textureRebuildCallback { get; set; }
		public Material material { get; }
		/// <summary>
		/// characterInfo is always empty, and RequestCharactersInTexture fills nothing.
		/// </summary>
		public CharacterInfo[] characterInfo { get { return new CharacterInfo[0]; } }
		public void RequestCharactersInTexture(string characters, int size) { }
		// Plain metrics: half the size for ASCII, the full size otherwise.
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			info = new CharacterInfo { index = ch, width = ch < 128 ? size / 2 : size };
			return true;
		}
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Font font { get; set; } = new Font();
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1;
		public TextAnchor anchor { get; set; }
		public FontStyle fontStyle { get; }
		public bool richText { get; set; } = true;
	}

	public static class LayerMask
	{
		// The project's layers: built-in Default and UI, and the two user layers the game names for
		// its off-screen cameras (AL_MultipleScreensManager); AL_LayerManager hands out 11-31 itself.
		public static int NameToLayer(string layerName)
		{
			switch (layerName) { case "Default": return 0; case "UI": return 5; case "Render0": return 8; case "Render1": return 9; default: return -1; }
		}
	}

	public sealed class AssetBundle : Object { }
	public sealed class AssetBundleCreateRequest { }

	public sealed class SerializeField : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
