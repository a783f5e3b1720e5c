// Stand-ins for the game's Android plugins (Java classes named in src/), each a small C# class
// that prints what the phone would show and calls the game back by object name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	abstract class JavaPlugin
	{
		public static JavaPlugin Create(string className)
		{
			switch (className) {
			case "net.al.unityPlugin.Popup": return new PopupPlugin();
			case "net.al.unityPlugin.SceneChange": return new SceneChangePlugin();
			case "net.al.unityPlugin.BlackFade": return new BlackFadePlugin();
			case "net.al.unityPlugin.FadeWait": return new FadeWaitPlugin();
			case "net.add.mf.MainActivity": return new StorePlugin();
			case "com.service.AndroidServicePlugin": return new ServicePlugin();
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public abstract object Call(string method, object[] args);
	}

	/// <summary>Native popup: shown until a button is pressed (Device.PressPopup), which sends
	/// onButtonDown("n") to the receiver named in init.</summary>
	class PopupPlugin : JavaPlugin
	{
		static readonly List<PopupPlugin> s_open = new List<PopupPlugin>();
		string m_receiver, m_url;
		string[] m_buttons;

		public override object Call(string method, object[] args)
		{
			switch (method) {
			case "init": m_receiver = (string)args[0]; break;
			case "createPopup": case "createErrorPopup": case "createWebPopup":
				// The ten fields as AL_Popup joins them (6 title, 7-8 buttons, 9 text, which may hold commas).
				string[] f = ((string)args[0]).Split(new[] { ',' }, 10);
				m_buttons = new[] { f[7].Replace("btn_popup_", ""), f[8].Replace("btn_popup_", "") };
				m_url = method == "createWebPopup" ? f[9] : null;
				string list = "";
				for (int i = 0; i < 2; i++) if (m_buttons[i] != "") list += (list == "" ? "" : " ") + i + ":" + m_buttons[i];
				Host.Print("[popup] " + f[6].Replace("title_popup_", "") + " / " + f[9].Replace("\n", " ") + " / " + list);
				s_open.Remove(this);
				s_open.Add(this);
				if (m_url != null) ShowPage();
				break;
			case "reloadWebURL": ShowPage(); break;
			case "destroy": s_open.Remove(this); break;
			}
			return null;
		}

		// The page in a web popup: `[web] URL` and a `[web] link HREF` line per link, as the web view
		// stand-in prints them; a failed load sends onReceivedError("ReceivedError").
		void ShowPage()
		{
			Host.Print("[web] " + m_url);
			WWW page = new WWW(m_url);
			if (page.error != null) {
				Host.Print("[web] error " + page.error);
				Device.Later(1, m_receiver, "onReceivedError", "ReceivedError");
				return;
			}
			foreach (Match m in Regex.Matches(page.text, "<a\\s[^>]*?href\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase)) {
				string href = WebUtility.HtmlDecode(m.Groups[1].Value);
				Uri abs;
				if (!Regex.IsMatch(href, "^[A-Za-z][A-Za-z0-9+.-]*:") && Uri.TryCreate(new Uri(m_url), href, out abs)) href = abs.AbsoluteUri;
				Host.Print("[web] link " + href);
			}
		}

		public static void Press(int n)
		{
			if (s_open.Count == 0) { Host.Print("[popup] no popup open"); return; }
			PopupPlugin p = s_open[s_open.Count - 1];
			if (n < 0 || n > 1 || p.m_buttons[n] == "") { Host.Print("[popup] no button " + n); return; }
			if (!Device.Send(p.m_receiver, "onButtonDown", n.ToString())) s_open.Remove(p);
		}

		public static bool TapLink(string url)
		{
			if (s_open.Count == 0 || s_open[s_open.Count - 1].m_url == null) return false;
			Device.Send(s_open[s_open.Count - 1].m_receiver, "onUrlTap", url);
			return true;
		}
	}

	/// <summary>Fade plugin: a fade lasts its time in frames (30 a second), then the end method
	/// given in setCallBack is sent to the named object.</summary>
	class SceneChangePlugin : JavaPlugin
	{
		string m_target, m_openEnd, m_closeEnd;

		public override object Call(string method, object[] args)
		{
			switch (method) {
			case "setCallBack": m_target = (string)args[0]; m_openEnd = (string)args[1]; m_closeEnd = (string)args[2]; break;
			case "fadeIn": case "fadeOut":
				int ms = (int)args[0];
				Host.Print("[fade] " + (method == "fadeIn" ? "in " : "out ") + ms + "ms");
				Device.Later(Math.Max(1, (ms * 30 + 999) / 1000), m_target, method == "fadeIn" ? m_openEnd : m_closeEnd, "");
				break;
			}
			return null;
		}
	}

	/// <summary>Full-screen black overlay: nothing waits on it.</summary>
	class BlackFadePlugin : JavaPlugin
	{
		public override object Call(string method, object[] args)
		{
			if (method == "setVisible") Host.Print("[black] " + ((bool)args[0] ? "on" : "off"));
			return null;
		}
	}

	/// <summary>Wait overlay shown while the game talks to the server: printed when it changes.</summary>
	class FadeWaitPlugin : JavaPlugin
	{
		bool m_shown;

		public override object Call(string method, object[] args)
		{
			bool show = method == "begin";
			if (show != m_shown) Host.Print(show ? "[wait] on" : "[wait] off");
			m_shown = show;
			return null;
		}
	}

	/// <summary>Store: a purchase answers onFailed(key) (nothing bought) unless a test set
	/// Device.StoreAnswer; answers reach the "AL_AddOn" object on the next frame.</summary>
	class StorePlugin : JavaPlugin
	{
		const string Target = "AL_AddOn";
		static string s_bought;

		public override object Call(string method, object[] args)
		{
			string key = args.Length > 0 ? (string)args[0] : null;
			switch (method) {
			case "buy":
				if (Device.StoreAnswer == null) {
					Host.Print("[store] buy " + key + ": not bought");
					Device.Later(1, Target, "onFailed", key);
				} else {
					Host.Print("[store] buy " + key + ": bought");
					s_bought = key;
					Device.Later(1, Target, "onComplete", key + "&" + Device.StoreAnswer);
				}
				break;
			case "check":
				if (s_bought != null && Device.StoreAnswer != null) {
					Host.Print("[store] check: " + s_bought + " bought");
					Device.Later(1, Target, "onComplete", s_bought + "&" + Device.StoreAnswer);
				} else {
					Host.Print("[store] check: nothing bought");
					Device.Later(1, Target, "onFailed", null);
				}
				break;
			case "finish":
				Host.Print("[store] finish " + key);
				if (key == s_bought) s_bought = null;
				Device.Later(1, Target, "onFinish", key);
				break;
			case "finishAllTransaction":
				Host.Print("[store] finish all");
				s_bought = null;
				Device.Later(1, Target, "OnFinishAllTransaction", "");
				break;
			case "checkend": Host.Print("[store] check end"); break;
			}
			return null;
		}
	}

	/// <summary>Device id: made once and kept in the data folder.</summary>
	class ServicePlugin : JavaPlugin
	{
		public override object Call(string method, object[] args)
		{
			return method == "getAndroidID" ? Id : null;
		}

		public static string Id
		{
			get {
				string path = Path.Combine(Host.DataFolder, "device_id.txt");
				if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N").Substring(0, 16));
				return File.ReadAllText(path);
			}
		}
	}
}
