// Stand-in for UnityEngine's WWW and WWWForm: the request (HTTP GET, POST of form fields, or a file
// by file:// URL or plain path) is done when the object is made, so it is done by the next frame;
// a server named in Host.Servers is asked at the address on this machine that stands for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		byte[] data = new byte[0];

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			url = Host.Redirect(url);
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					HttpResponseMessage r = form == null ? client.GetAsync(url).Result : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
					data = r.Content.ReadAsByteArrayAsync().Result;
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				else data = File.ReadAllBytes(url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url);
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public string error { get; private set; }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(data); return t; } }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return new AudioClip(); }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
