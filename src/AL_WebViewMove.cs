/*
 * Wraps a native web view: Create builds a WebViewObject, registers a callback that filters
 * messages coming from the page, fits the view to a 720x1280 design canvas, and loads the first
 * URL. Every load goes through call_webview, which records last_url for the retry popup and, when
 * the URL has a query, moves matching query parameters into request headers through
 * changeHttpHeader. Native command messages are converted from IDN form and passed to the delegate
 * set with setDelegate, while qualifying http links are loaded in place. Update polls
 * AL_webapi_Command for queued URLs each frame and forwards single typed characters to the web
 * view as code points.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class AL_WebViewMove : MonoBehaviour
{
    private AL_Webview webview;
    private AL_WebViewDelegate m_delegate;
    /// <summary>
    /// Created by Create. setVisibility and setURL check it for null, but call_webview and setSize
    /// do not, so those need Create to have run first.
    /// </summary>
    private WebViewObject webViewObject;

    private void Start()
    {
    }

	/// <summary>
	/// setS4flag must run before setSize because setSize reads s4_flag. The returned GameObject
	/// carries the WebViewObject, and OnDestroy destroys it.
	/// </summary>
	public GameObject Create(string url, Rect rect, float scale, bool s4)
	{
		webViewObject = new GameObject("web").AddComponent<WebViewObject>();



        string Url = url;   // 直接入れたURLをLoadURLしているので、落ちた時は自動でアクセスする必要あり 

        // Captured by the callback and shared by every message this view sends. It is set while a
        // message is being dispatched, and messages arriving in that window are logged and
        // dropped.
        bool lock_flag = false;

        webViewObject.Init((msg) =>
		{
            string message = msg.ToString();

            //通信に失敗しました
            if (message.IndexOf("ReceivedError") == 0)
            {
                // All three error prefixes show the same retry popup. They are checked before
                // lock_flag and the other guards, so errors surface even while another message is
                // being handled.
                AL_Popup popup = new GameObject("Popup_webapi_userdata_nohost").AddComponent<AL_Popup>();
                popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.netfoul, 615, "通信に失敗しました。\n電波の良いところで再度お試しください", AL_Popup.BUTTON_TYPE.retry, AL_Popup.BUTTON_TYPE.none, true);
                popup.OnButtonPressed = OnPopupButtonPressed_nohost;
                return;
            }

            //ネットは不通の時
            if (message.IndexOf("NET:OFF") == 0)
            {
                AL_Popup popup = new GameObject("Popup_webapi_userdata_nohost").AddComponent<AL_Popup>();
                popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.netfoul, 615, "通信に失敗しました。\n電波の良いところで再度お試しください", AL_Popup.BUTTON_TYPE.retry, AL_Popup.BUTTON_TYPE.none, true);
                popup.OnButtonPressed = OnPopupButtonPressed_nohost;
                return;
            }

            //タイムアウトが起こった時
            if (message.IndexOf("TimeOut") == 0)
            {
                AL_Popup popup = new GameObject("Popup_webapi_userdata_nohost").AddComponent<AL_Popup>();
                popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.netfoul, 615, "通信に失敗しました。\n電波の良いところで再度お試しください", AL_Popup.BUTTON_TYPE.retry, AL_Popup.BUTTON_TYPE.none, true);
                popup.OnButtonPressed = OnPopupButtonPressed_nohost;
                return;
            }

            // Messages that arrive while a previous one is being dispatched are discarded.
            if (lock_flag)
            {
                AL_FileManager.SaveTextDebug("webViewObject out : lock_flag");
                return;
            }

            // While a URL scheme command is pending (command_type other than no), page messages
            // are ignored. call_scheme repeats this check.
            URL_Scheme.Data url_scheme_data = URL_Scheme.Instance.getData();
            if (url_scheme_data != null)
            {
                if (url_scheme_data.command_type != URL_Scheme.Command_Type.no)
                {
                    return;
                }
            }

            // These guards drop the message while a fade, web API call, add-on, scene fade or
            // popup is active, so a tap on the page cannot start a second transition.
            if (AL_FadeWait.FadeWaitActiveFlg)
            {
                AL_FileManager.SaveTextDebug("webViewObject out : FadeWaitActiveFlg");
                return;
            }

            if (AL_webapi.Instance.checkMove())
            {
                AL_FileManager.SaveTextDebug("webViewObject out : AL_webapi");
                return;
            }

            if (AL_AddOn.Instance.checkMove())
            {
                AL_FileManager.SaveTextDebug("webViewObject out : AL_AddOn");
                return;
            }

            if (AL_SceneManager.FadeActiveFlg)
            {
                return;
            }

            if (AL_Popup.ActiveFlg)
            {
                AL_FileManager.SaveTextDebug("webViewObject out : AL_Popup");
                return;
            }

            bool popup_flag = false;
            AL_FileManager.SaveTextDebug("\n================");
            AL_FileManager.SaveTextDebug("webViewObject mess ::: " + message);

            // Set before dispatching so that messages raised during playOK, call_scheme or a new
            // load are dropped. Both branches below clear it again.
            lock_flag = true;
            if (message.StartsWith("mailto:"))
            {
                // 「message」には"mailto:" から始まったURLが返ってきます。
                // お問い合わせメールアプリ起動を絡めたURLではアプリははこっちのだけ利用させます

                Application.OpenURL(message);
            }

            // UIWebView側から「native」から始まる文字列が送られてきたら実行します。
            if (message.StartsWith("native"))
            {
                // 以下の文字列で送られてくる場合があるので、判定に織り込んでいます。
                string str1 = "nativeCommand:?";
                string str2 = "nativecommand:?";

                // Both spellings of the prefix are accepted. For example, "nativeCommand:?open=1"
                // leaves "open=1" for call_scheme.
                if (message.IndexOf(str1) == 0)
                {
                    AL_FileManager.SaveTextDebug("nativeCommand " + str1);

                    string str = message.Substring(str1.Length, message.Length - str1.Length);
                    AL_SoundManager.Instance.playOK();

                    call_scheme(str);

                    popup_flag = true;
                }
                else if (message.IndexOf(str2) == 0)
                {
                    AL_FileManager.SaveTextDebug("nativeCommand " + str1);

                    string str = message.Substring(str2.Length, message.Length - str2.Length);
                    AL_SoundManager.Instance.playOK();

                    call_scheme(str);

                    popup_flag = true;
                }

                lock_flag = false;
            }else
            {
                lock_flag = false;

                // Only http messages that do not already contain "skipbro=0" are rebuilt by
                // MakeURL. The result is loaded only if it now contains "skipbro=0" past position
                // 0; any other link is ignored.
                if (message.IndexOf("http") >= 0)
                {
                    if (message.IndexOf("skipbro=0") < 0)
                    {
                        string url_check = AL_Webview.MakeURL(message, null);

                        if (url_check.IndexOf("skipbro=0") > 0)
                        {
                            AL_SoundManager.Instance.playOK();
                            call_webview(url_check);
                        }
                    }
                }
            }
            
            return;
        });
        setS4flag(s4);
        setSize(rect, scale);

        // The first load happens only after the margins are set.
        call_webview(Url);

        return webViewObject.gameObject;
	}

    /// <summary>
    /// Splits Url at '?'. Query parameters whose names appear in AL_webapi_postdata.common_key
    /// become header pairs, and the rest are rebuilt into the returned url in their original order,
    /// the first with "?" and later ones with "&amp;". For example, with uid in common_key,
    /// "p?uid=5&amp;x=1" gives url "p?x=1" and keys ["uid","If-Modified-Since"]. A Url without '?'
    /// comes back unchanged with empty arrays and num 0.
    /// </summary>
    public static void changeHttpHeader(string Url, out string url, out string[] key, out string[] val, out int num)
    {
        string[] str = Url.Split('?');
        if (str.Length <= 1)
        {
            url = Url;
            key = new string[0];
            val = new string[0];
            num = 0;
            return;

        }

        // ヘッダーの書き換え↓
        // 1.パラメータを分解

        string[] paramater = str[1].ToString().Split('&');
        if (paramater.Length == 0)
        {
            url = Url;
            key = new string[0];
            val = new string[0];
            num = 0;
            return;
        }

        // One slot more than the parameter count leaves room for the header appended after the
        // loop.
        string[] key_old = new string[paramater.Length+1];
        string[] val_old = new string[paramater.Length+1];
        int n = 0;

        bool flag = true;

        for (int i = 0; i < paramater.Length; ++i)
        {
            string[] sscheme = paramater[i].ToString().Split('=');
            bool flag_check = false;

            for (int j = 0; j < AL_webapi_postdata.common_key.Length; ++j)
            {
                if (AL_webapi_postdata.common_key[j] == sscheme[0]) //URLにあってPOSTにもあるもの
                {
                    key_old[n] = sscheme[0];
                    val_old[n] = sscheme.Length > 1 ? sscheme[1] : "";
                    flag_check = true;
                    n++;
                    break;
                }
            }
            if (! flag_check)
            {
                if (flag == true)
                {
                    str[0] = str[0]+ "?";
                    flag = false;
                }else
                {
                    str[0] = str[0] + "&";
                }
                str[0] = str[0] + sscheme[0] + (sscheme.Length > 1 ? "=" + sscheme[1] : "");
            }
        }

        // An If-Modified-Since pair is always added last, so num is at least 1 whenever a query is
        // present.
        key_old[n] = "If-Modified-Since";
        val_old[n] = "Fri, 01 May 2014 12:00:00 GMT";

        val_old[n] = "Thu, 17 Oct 2013 12:17:31 GMT";
        n++;

        url = str[0];
        key = new string[n];
        val = new string[n];
        for (int i = 0; i < key.Length; ++i)
        {
            key[i] = key_old[i];
            val[i] = val_old[i];
        }
        num = key.Length;
    }

    void call_webview(string Url)
    {
        call_webview(Url, null);
    }
	/// <summary>
	/// last_url is stored before loading so the retry popup reloads this exact URL. URLs with '?'
	/// after the first character go through changeHttpHeader and LoadURLrq; all others use plain
	/// LoadURL.
	/// </summary>
	void call_webview(string Url, Hashtable ht)
    {
        last_url = Url;
        AL_FileManager.SaveTextDebug("\n================");
        AL_FileManager.SaveTextDebug("Url " + Url);
        AL_FileManager.SaveTextDebug_normal_webview(Url);
        if (Url.IndexOf('?')>0)
        {
            string url;
            string[] key;
            string[] val;
            int num;
            //先端に付けるパラメータを分解 もとに"?"がある場合は結合
            changeHttpHeader(Url, out url, out key, out val, out num);
            AL_FileManager.SaveTextDebug("Url > LoadURLrq " + url);



            if (ht != null)
            {
                foreach (DictionaryEntry item in ht)
                {
                    // Extra pairs are appended with "&" using their ToString form. Update escapes
                    // string values beforehand.
                    url += "&" + item.Key.ToString() + "=" + item.Value.ToString();
                }
            }

            webViewObject.LoadURLrq(url, key, val, num);
        }else
        {
            AL_FileManager.SaveTextDebug("Url > LoadURL " + Url);
            webViewObject.LoadURL(Url);

        }
        // Each load makes the view visible again, overriding an earlier setVisibility(false).
        webViewObject.SetVisibility(true);
    }

    private bool s4_flag;

    public void setS4flag(bool ans)
    {
        s4_flag = ans;
    }

    /// <summary>
    /// Converts a rect given on the 720x1280 design canvas into margins, centering the canvas
    /// horizontally with diff_width. For example, with scale 1, Screen.width 800 and rect
    /// (20,100,680,1000): diff_width is 40, giving left 60, top 100, right 40+20=60 and bottom
    /// 1280-100-1000=180. With s4_flag and Screen.height 1200, the bottom becomes 180-80=100.
    /// </summary>
    public void setSize(Rect rect, float scale)
    {
        float own_width = 720 * scale;
        float own_height = 1280 * scale;
        float setx = rect.x * scale;
        float sety = rect.y * scale;

        float setwidth = rect.width * scale;
        float setheight = rect.height * scale;

        float diff_width = (Screen.width - own_width) / 2;

        setwidth = own_width - setx - setwidth;

        
        if (s4_flag)
        {
            setheight = own_height - sety - setheight;

            setheight = setheight - (own_height -  Screen.height);
        }else
        {
            setheight = own_height - sety - setheight;
        }

        // Margins are truncated to int.
        webViewObject.SetMargins((int)(diff_width + setx), (int)(sety), (int)(diff_width + setwidth), (int)(setheight));

    }

    /// <summary>
    /// The button index is not used; any button retries last_url.
    /// </summary>
    private void OnPopupButtonPressed_nohost(AL_Popup popup, int index)
    {
        call_webview(last_url);
    }


    /// <summary>
    /// IdnMapping.GetUnicode turns ACE ("xn--") labels back into Unicode before the string reaches
    /// the delegate.
    /// </summary>
    void call_scheme(string scheme)
    {
        URL_Scheme.Data url_scheme_data = URL_Scheme.Instance.getData();
        if (url_scheme_data != null)
        {
            if (url_scheme_data.command_type != URL_Scheme.Command_Type.no)
            {
                return;
            }
        }

        IdnMapping mapping = new IdnMapping();
        scheme = mapping.GetUnicode(scheme);

        callDelegete(scheme);
    }

    /// <summary>
    /// Written by every call_webview and read by the retry popup.
    /// </summary>
    public string last_url;

    /// <summary>
    /// Polls a URL queued through AL_webapi_Command. Any query already on it is cut off, since the
    /// parameters come from the hash instead. For example, "page?a=1" becomes "page" before
    /// MakeURL.
    /// </summary>
    private void Update()
    {
        string url_input;
        url_input = AL_webapi_Command.Instance.getURL_input();
        if (url_input.Length > 0)
        {
            //もともとのURLに?がまだ入れっぱなしの場合は一回空にする

            if (url_input.IndexOf("?") > 0)
            {
                string[] part = url_input.Split('?');
                url_input = part[0];
            }



            
            string url = AL_Webview.MakeURL(url_input, null);
            AL_SoundManager.Instance.playOK();

            Hashtable api_table_post_url = AL_webapi_Command.Instance.getURL_hash();

            Hashtable api_table_post = new Hashtable();

            if (api_table_post_url != null)
            {
                foreach (object keyObject in api_table_post_url.Keys)
                {
                    object inobj = api_table_post_url[keyObject];

                    if (inobj.GetType() == typeof(string))
                    {
                        api_table_post.Add(keyObject, WWW.EscapeURL((string)inobj));

                    }else
                    {
                        api_table_post.Add(keyObject, inobj);
                    }
                }
            }


            call_webview(url, api_table_post);

            // The queue is cleared after loading so the same URL is not loaded again on the next
            // frame.
            AL_webapi_Command.Instance.getURL_input_clear();
        }

        // Forwards one typed character as its UTF-16 code unit. Input.inputString is encoded as
        // UTF-16LE.
        if (Input.anyKey)
        {
            //文字列入力取得
            string str = Input.inputString;
            int num = 0;

            //数字に変換
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);

            //2バイト目を16進にし、大文字で出力し、
            //4桁（X4）に満たなかったら空けた部分に0（:0）を入れて連結
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            if (bytes.Length == 2)
            {
                for (int i = 0; i < bytes.Length; i += 2)
                {
                    //文字列結合
                    strBuilder.Append("\\u");
                    strBuilder.Append(string.Format("{0:X2}{1:X2}", bytes[i + 1], bytes[i]));
                    strBuilder.Append(bytes);
                }
                
                //文字列切り抜き
                string value = strBuilder.ToString().Substring(2, 4);

                //16進数から数値に変換
                num = System.Convert.ToInt32(value, 16);

                webViewObject.sendStr(num);
            }
        }

    }

    /// <summary>
    /// Destroys the GameObject made in Create and closes the delegate, then drops the references so
    /// later calls to setVisibility and setURL do nothing.
    /// </summary>
    void OnDestroy()
    {
        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
            webViewObject = null;
        }

        if (m_delegate != null)
        {
            m_delegate.close();
        }

        webview = null;
        m_delegate = null;
    }

    /// <summary>
    /// Does nothing when no delegate has been set.
    /// </summary>
    public void callDelegete(string url)
    {
        Debug.Log("!!!!!!!!!!!!!!!!callDelegete =" + url);
        AL_FileManager.SaveTextDebug("callDelegete url escape set1 => " + url);
        if ( m_delegate != null)
        {
            AL_FileManager.SaveTextDebug("callDelegete url escape set2 => " + url);
            m_delegate.url(url);
        }
    }

    public void setWebView(AL_Webview m)
    {
        webview = m;
    }

    public void setDelegate(AL_WebViewDelegate d)
    {
        AL_FileManager.SaveTextDebug("setDelegate ");
        m_delegate = d;
    }

    public AL_WebViewDelegate getDelegate()
    {
        return m_delegate;
    }

    public void setVisibility(bool ans)
    {
        if (webViewObject != null)
        {
            webViewObject.SetVisibility(ans);
        }
    }

    /// <summary>
    /// The URL is ignored until Create has built the view.
    /// </summary>
    public void setURL(string url)
    {
        if(webViewObject != null)
        {
            call_webview(url);
        }
    }
}
