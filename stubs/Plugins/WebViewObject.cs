// Stand-in for the native web view plugin (WebViewObject): nothing is shown. LoadURL fetches the
// page by HTTP (or file://) and prints `[web] URL` and one `[web] link HREF` line per link on it;
// a server named in Host.Servers is asked at the address on this machine that stands for it.
// The host taps a link with TapLink; like the device's web view it hands the URL to the game's
// callback (on the next frame) and opens it itself only when it carries skipbro=0. A load calls back
// "onPageStarted" and, when it ends, "onPageFinished"; a failed one "ReceivedError" before its end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	static readonly HttpClient s_http = new HttpClient() { Timeout = TimeSpan.FromSeconds(10) };
	static readonly List<WebViewObject> s_views = new List<WebViewObject>();

	Action<string> m_callback;
	readonly List<string> m_pending = new List<string>();
	bool m_visible;
	string m_url;

	public void Init(Action<string> cb)
	{
		m_callback = cb;
		s_views.Add(this);
	}

	public void LoadURL(string url)
	{
		Load(url, null, null);
	}

	// Loads url sending the given request headers.
	public void LoadURLrq(string url, string[] keys, string[] vals, int num)
	{
		Load(url, keys, vals);
	}

	public void SetMargins(int left, int top, int right, int bottom) { }

	public void SetVisibility(bool visible)
	{
		m_visible = visible;
	}

	public void sendStr(int code) { }

	// Host side: taps the link url (absolute or relative to the page) on the visible web view shown
	// last; false when none is shown.
	public static bool TapLink(string url)
	{
		for (int i = s_views.Count - 1; i >= 0; --i)
		{
			WebViewObject view = s_views[i];
			if (view == null || !view.m_visible) continue;
			url = view.Resolve(url);
			view.m_pending.Add(url);
			if (url.StartsWith("http") && url.IndexOf("skipbro=0") >= 0) view.LoadURL(url);
			return true;
		}
		return false;
	}

	void Update()
	{
		while (m_pending.Count > 0)
		{
			string msg = m_pending[0];
			m_pending.RemoveAt(0);
			if (m_callback != null) m_callback(msg);
		}
	}

	void OnDestroy()
	{
		s_views.Remove(this);
	}

	void Load(string url, string[] keys, string[] vals)
	{
		// An empty URL leaves the view blank, as on the device.
		if (string.IsNullOrEmpty(url)) return;
		m_url = url;
		Host.Print("[web] " + url);
		m_pending.Add("onPageStarted");
		string html;
		try
		{
			if (url.StartsWith("file://"))
			{
				html = File.ReadAllText(Uri.UnescapeDataString(url.Substring("file://".Length)));
			}
			else
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, Host.Redirect(url));
				for (int i = 0; keys != null && i < keys.Length && i < vals.Length; ++i)
				{
					request.Headers.TryAddWithoutValidation(keys[i], vals[i]);
				}
				HttpResponseMessage response = s_http.Send(request);
				response.EnsureSuccessStatusCode();
				html = response.Content.ReadAsStringAsync().Result;
			}
		}
		catch (Exception e)
		{
			Host.Print("[web] error " + e.Message);
			m_pending.Add("ReceivedError");
			m_pending.Add("onPageFinished");
			return;
		}
		foreach (Match m in Regex.Matches(html, "<a\\s[^>]*?href\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase))
		{
			Host.Print("[web] link " + Resolve(WebUtility.HtmlDecode(m.Groups[1].Value)));
		}
		m_pending.Add("onPageFinished");
	}

	// A link without a scheme is taken relative to the page, as a browser does.
	string Resolve(string href)
	{
		if (Regex.IsMatch(href, "^[A-Za-z][A-Za-z0-9+.-]*:")) return href;
		Uri page;
		if (!Uri.TryCreate(m_url, UriKind.Absolute, out page)) return href;
		return new Uri(page, href).AbsoluteUri;
	}
}
