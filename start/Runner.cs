// The start's input lines (wait, until, touch, swipe, click, popup, type, link, tree, quit): what a person
// does on the device, one line at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Runner
{
	const int UNTIL_FRAMES = 60 * 30;

	readonly List<string> m_lines = new List<string>();

	/// <summary>True once an `until` ran out of time.</summary>
	public bool Failed { get; private set; }

	public Runner()
	{
		Host.Printed += m_lines.Add;
	}

	/// <summary>Runs one input line; false when the run should end.</summary>
	public bool Run(string line)
	{
		line = line.Trim();
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb) {
		case "": case "#": break;
		case "quit": return false;
		case "wait":
			for (int n = int.Parse(arg); n > 0; n--) Host.Frame();
			break;
		case "until": Until(arg); break;
		case "touch":
			string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x = float.Parse(xy[0], CultureInfo.InvariantCulture), y = float.Parse(xy[1], CultureInfo.InvariantCulture);
			Host.Touch(x, y);
			NGUIHost.Touch(x, y);
			break;
		case "swipe":
			float[] p = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			Host.Swipe(p[0], p[1], p[2], p[3]);
			break;
		case "click": Click(arg.Replace("\\n", "\n")); break;
		case "popup": Device.PressPopup(int.Parse(arg)); break;
		case "type": Device.Type(arg); break;
		case "link": if (!Device.TapLink(arg)) WebViewObject.TapLink(arg); break;
		case "tree": Tree(); break;
		default: Host.Print("[start] unknown line: " + line); break;
		}
		return true;
	}

	/// <summary>Runs frames until a line printed since the last `until` contains the text.</summary>
	void Until(string text)
	{
		for (int frame = 0; ; frame++) {
			int found = m_lines.FindIndex(l => l.Contains(text));
			if (found >= 0) {
				m_lines.RemoveRange(0, found + 1);
				return;
			}
			if (frame == UNTIL_FRAMES) {
				Host.Print("[start] until: \"" + text + "\" not seen after 60 s");
				Failed = true;
				return;
			}
			Host.Frame();
		}
	}

	/// <summary>A tap on the active button named so (or whose path ends so, or that calls the method so named), as the UI library sends it;
	/// NAME#N taps the N-th such button (1 first), e.g. a list's third row.</summary>
	void Click(string name)
	{
		int nth = 1, hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
		else nth = 1;
		GameObject button = Host.Objects.Where(o => o.activeInHierarchy && Named(o, name)
			&& o.GetComponent<BoxCollider>() != null && o.GetComponent<BoxCollider>().enabled).Skip(nth - 1).FirstOrDefault();
		if (button == null) {
			Host.ClickGui(name);
			return;
		}
		NGUIHost.Click(button);
	}

	static bool Named(GameObject obj, string name)
	{
		UIButtonMessage message = obj.GetComponent<UIButtonMessage>();
		UISlider slider = obj.GetComponent<UISlider>();
		return obj.name == name || name.Contains('/') && Path(obj).EndsWith("/" + name)
			|| message != null && message.functionName == name || slider != null && slider.functionName == name;
	}

	static string Path(GameObject obj)
	{
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
		return path;
	}

	/// <summary>Prints the active objects with their label text and sprite names (an alpha below 1, moving in the last frame).</summary>
	void Tree()
	{
		foreach (GameObject obj in Host.Objects.Where(o => o.activeInHierarchy)) {
			string line = Path(obj);
			TextMesh text = obj.GetComponent<TextMesh>();
			if (text != null) line += " \"" + text.text + "\"";
			UISprite sprite = obj.GetComponent<UISprite>();
			if (sprite != null) line += " [" + sprite.spriteName + (sprite.enabled ? "" : " off")
				+ (sprite.color.a < 1 ? " alpha " + sprite.color.a.ToString("0.##", CultureInfo.InvariantCulture) : "") + (Host.Moving(obj.transform) ? " moving" : "") + "]";
			UIButtonMessage message = obj.GetComponent<UIButtonMessage>();
			if (message != null) line += " {" + message.functionName + "}";
			Host.Print(line);
		}
	}
}
