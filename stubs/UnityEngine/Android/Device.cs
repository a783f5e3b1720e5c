// Host-side part of the device stand-in: what a person (the start's `popup`, `type`, `link`
// lines) or a test does on the phone, and the queue that delivers plugin callbacks to the game
// on later frames, as Unity's UnitySendMessage does.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Device
	{
		/// <summary>What the store answers to a purchase: null (the default) means nothing was
		/// bought; a test may set "receipt&amp;signature" to make the store report a purchase.</summary>
		public static string StoreAnswer = null;

		/// <summary>Presses button n (0 = first) of the frontmost native popup.</summary>
		public static void PressPopup(int n) { PopupPlugin.Press(n); }

		/// <summary>Types text into the open on-screen keyboard, which closes.</summary>
		public static void Type(string text) { TouchScreenKeyboard.Type(text); }

		/// <summary>Taps a link in the frontmost popup's web page; false when no web popup is open.</summary>
		public static bool TapLink(string url) { return PopupPlugin.TapLink(url); }

		class Message { public int frame; public string target, method, arg; }

		class Runner : MonoBehaviour
		{
			public readonly List<Message> queue = new List<Message>();

			void Update()
			{
				foreach (Message m in queue.ToArray()) {
					if (m.frame > Host.FrameCount) continue;
					queue.Remove(m);
					Send(m.target, m.method, m.arg);
				}
			}
		}

		static Runner runner;

		/// <summary>Sends method(arg) to the object named target once `frames` frames have run.</summary>
		internal static void Later(int frames, string target, string method, string arg)
		{
			if (runner == null) {
				runner = new GameObject("Device").AddComponent<Runner>();
				Object.DontDestroyOnLoad(runner.gameObject);
			}
			runner.queue.Add(new Message { frame = Host.FrameCount + frames, target = target, method = method, arg = arg });
		}

		/// <summary>Sends method(arg) to the object named target now, as UnitySendMessage does.</summary>
		internal static bool Send(string target, string method, string arg)
		{
			GameObject obj = GameObject.Find(target);
			if (obj == null) {
				Host.Print("[device] no object " + target + " for " + method);
				return false;
			}
			obj.SendMessage(method, arg);
			return true;
		}
	}
}
