// Stand-in for UnityEngine's TouchScreenKeyboard: opening it prints `[keyboard] ...`; it stays
// open until the host types (Device.Type), which sets text and done and closes it.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard current;

		public string text { get; private set; }
		public bool active { get; private set; }
		public bool done { get; private set; }

		public static bool visible { get { return current != null; } }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			if (current != null) current.active = false;
			current = new TouchScreenKeyboard { text = text, active = true };
			Host.Print("[keyboard] " + keyboardType + " \"" + text + "\"");
			return current;
		}

		internal static void Type(string text)
		{
			if (current == null) { Host.Print("[keyboard] no keyboard open"); return; }
			current.text = text;
			current.done = true;
			current.active = false;
			current = null;
		}
	}
}
