/*
 * Wraps a native web view behind an AL_WebViewMove component that it creates on a new GameObject,
 * forwarding visibility, URL, size, delegate and JavaScript callbacks to it. Create must run
 * before setVisibility, setURL, getURL or setSize, which use the component without a null check.
 * The delegate property and the callbacks tolerate its absence. MakeURL builds page addresses: it
 * resolves relative paths against the current web base URL, and it adds the common parameters to
 * those and to links on the game's own hosts.
 */
using UnityEngine;
using System;
using System.Collections;


public class AL_Webview {


	private void Start () 
    {
	}

    private bool s4_flag;

    void setS4flag(bool ans)
    {
        if (webViewMove != null)
        {
            webViewMove.setS4flag(ans);
        }
    }

    void CallFromJS(string str)
    {
        UnityEngine.Debug.Log("UnityTag!!!!!");


        if ( webViewMove != null)
        {
            webViewMove.callDelegete(str);
        }
    }

    /// <summary>
    /// Reads and writes go straight to the component; before Create, gets return null and sets are
    /// dropped.
    /// </summary>
    public AL_WebViewDelegate _delegate
    {
        get { 
            if (webViewMove != null)
            {
                return webViewMove.getDelegate(); 
            }
            return null;
            }
        set {
            if (webViewMove != null)
            {
                webViewMove.setDelegate( value ); 
            }
            }
    }

    public void setVisibility(bool ans)
    {
        webViewMove.setVisibility(ans);
    }

    public void setURL(string url)
    {
        webViewMove.setURL(url);
    }

    public string getURL(string url)
    {
        return webViewMove.last_url;
    }

    public void setSize(Rect rect, float scale)
    {
        webViewMove.setSize(rect, scale);
    }


    public UnityEngine.GameObject Create(string url, Rect rect, float scale)
	{
        return Create(url, rect, scale, false);
    }

    AL_WebViewMove webViewMove;
    GameObject obj_web;

    public UnityEngine.GameObject Create(string url, Rect rect, float scale, bool s4 )
    {
        GameObject move_obj = new GameObject();
        // The reference is kept so that every forwarding method and destroy act on this same
        // component.
        webViewMove = move_obj.AddComponent<AL_WebViewMove>();

        webViewMove.name = "webview_move";

        GameObject obj = webViewMove.Create(url,rect, scale, s4);
        // Links the component back to this wrapper after its own Create has run.
        webViewMove.setWebView(this);

        return obj;
	}

    public void destroy()
    {
        // Destroying the whole GameObject removes the component with it; clearing the field makes
        // a second call do nothing.
        if (webViewMove != null)
        {
            GameObject.Destroy(webViewMove.gameObject);
            webViewMove = null;
        }
        if (obj_web != null)
        {
            GameObject.Destroy(obj_web.gameObject);
            obj_web = null;
        }
    }

    ~AL_Webview()
    {
        destroy();
    }


    public string Url;


    public static string MakeURL(string path, Hashtable ht = null)
    {
        string url = string.Empty;

        //先頭がhttpから始まっていればそのまま使用
        if (path.StartsWith("http"))
        {
            url = path;
        }
        else
        {
            url = AL_webapi_url.url_web + path;
        }

        //共通スキームの合成（ゲームのサーバー宛てのみ）
        if (!path.StartsWith("http") || isGameServerHost(url))
        {
            Hashtable table = AL_webapi.Instance.commmon();
            if (url.IndexOf("?") >= 0)
            {
                url = url + "&";
            }
            else
            {
                url = url + "?";
            }

            foreach (DictionaryEntry item in table)
            {
                url += item.Key.ToString() + "=" + item.Value.ToString() + "&";
            }
            // Drops the trailing '&' left by the loop. For example, the base plus "news" with one
            // common pair k=v gives base + "news?k=v&skipbro=0"; Hashtable iteration order is
            // undefined, so the pair order may vary.
            url = url.Substring(0, url.Length - 1);

            url = url + "&skipbro=0";
        }
        else
        {
            // Links to other hosts get only skipbro=0, never the common parameters.
            url = url + ((url.IndexOf("?") >= 0) ? "&" : "?") + "skipbro=0";
        }

        //外部付加
        if (ht != null)
        {
            // Extra pairs always follow an '&' because a query exists by now; keys and values are
            // appended as their ToString() text.
            url += "&";
            foreach (DictionaryEntry item in ht)
            {
                url += item.Key.ToString() + "=" + item.Value.ToString() + "&";
            }
            url = url.Substring(0, url.Length - 1);
        }

        return url;
    }

    private static bool isGameServerHost(string url)
    {
        Uri target;
        // Text that does not parse as an absolute URI counts as a foreign host.
        if (!Uri.TryCreate(url, UriKind.Absolute, out target))
        {
            return false;
        }
        foreach (string baseUrl in new string[] { AL_webapi_url.url_web, AL_webapi_url.url_api })
        {
            Uri own;
            if (Uri.TryCreate(baseUrl, UriKind.Absolute, out own) && string.Equals(target.Host, own.Host, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

};
