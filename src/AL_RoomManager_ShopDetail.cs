/*
 * Base class for shop item detail screens. Awake reads the title, item key, price type, set ID and
 * sale price. In debug mode it reads the inspector test values instead. It loads the owned count,
 * then builds the screen root, background, a header whose left button goes back, and the currency
 * bar. Subclasses build their detail view in Start before calling base.Start. A purchase runs from
 * createBuyCheckPopup through OnPopupButtonPressed (index 0) to buyItem and the web API, then to
 * Complete. On success Complete refreshes badges, the wallet and updateStatus. For avatar images,
 * Complete only sets a flag; Update polls AL_Download and calls OnAvatarImageGetEnd once it is
 * finished.
 */
using UnityEngine;
using System.Collections;

public abstract class AL_RoomManager_ShopDetail : AL_RoomManager,AL_webapi_UserDataDelegate
{
    /// <summary>
    /// Used only for the debug test value; its ToString result is compared with "JEWEL" in
    /// makeBuyText.
    /// </summary>
    public enum TYPE
    {
        JEWEL = 0,
        COIN,
    }

    /// <summary>
    /// Created with the object; Awake builds its root before anything is parented to it.
    /// </summary>
    private AL_MultipleScreensManager m_mulitiScreenManager = new AL_MultipleScreensManager();

    private AL_MenuHeader m_menuHeaderComp;
    private AL_CurrencyBar m_currencyBarComp;

    private string m_title;
    private string m_itemKey;
    private string m_shop_type;
    private string m_setID;


    private int m_saleCount;
    private int m_haveCount;

    private AL_Popup m_popupComp;


    protected AL_MultipleScreensManager multiScreenManager{ get { return m_mulitiScreenManager; } }
    protected AL_MenuHeader menuHeader { get { return m_menuHeaderComp; } }
    protected AL_CurrencyBar currencyBar { get { return m_currencyBarComp; } }

    protected string title { get { return m_title; } }
    protected string itemKey { set { m_itemKey = value; } get { return m_itemKey; } }
    protected string shop_type { get { return m_shop_type; } }
    protected string setID { get { return m_setID; } }
    protected int saleCount { get { return m_saleCount; } set { m_saleCount = value; } }
    protected int haveCount { get { return m_haveCount; } }

    /// <summary>
    /// Supplied by the subclass from its view and sent by buyItem.
    /// </summary>
    protected abstract int buyCount { get; }
    
    protected AL_RoomManager_ShopDetail()
    {

    }

    protected virtual void Awake()
    {
        AL_MyRoomResource.clearCache();

        // The debug path skips scene data, so title and setID stay null and haveCount stays 0.
        if (m_debugFlg)
        {
            itemKey = m_testItemKey;
            m_shop_type = m_test_type.ToString();
            saleCount = m_test_saleCount;
        }
        else
        {
            // The calling scene passes these values under fixed keys; a missing value is logged
            // and Awake goes on.
            m_title = (string)AL_SceneManager.Instance.getNextSceneData("KEY_SHOPROOM_DETAILCALL_TITLE");
            m_itemKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_SHOPROOM_DETAILCALL_ITEM_KEY");
            m_shop_type = (string)AL_SceneManager.Instance.getNextSceneData("KEY_SHOPROOM_DETAILCALL_TYPE");
            m_setID = (string)AL_SceneManager.Instance.getNextSceneData("KEY_SHOPROOM_DETAILCALL_SET_ID");
            
            if (m_itemKey == null)
            {
                AL_FileManager.SaveTextDebug("ITEM_KEY not found.");
                GlobalDebugLog.Instance.error("ITEM_KEY not found.", true);
            }

            // haveCount stays 0 when the player owns none of the item.
            Hashtable item = AL_ObjectLoad.player_item(m_itemKey);

            if (null != item)
            {
                m_haveCount = (int)item["count"];
            }

            if (m_shop_type == null)
            {
                AL_FileManager.SaveTextDebug("TYPE not found");
                GlobalDebugLog.Instance.error("TYPE not found", true);
            }

            if (m_setID == null)
            {
                AL_FileManager.SaveTextDebug("SET_ID not found.");
                GlobalDebugLog.Instance.error("SET_ID not found.", true);
            }

            object c;

            if ((c = AL_SceneManager.Instance.getNextSceneData("KEY_SHOPROOM_DETAILCALL_COUNT")) == null)
            {
                AL_FileManager.SaveTextDebug("COUNT not found.");
                GlobalDebugLog.Instance.error("COUNT not found.", true);
            }

            // The count must arrive as a boxed int for the cast below.
            if (c.GetType() != typeof(int))
            {
                AL_FileManager.SaveTextDebug("COUNT int cast invalid.");
                GlobalDebugLog.Instance.error("COUNT int cast invalid.", true);
            }

            m_saleCount = (int)c;
        }

        // マルチスクリーンマネージャー
        AL_MultipleScreensManager.createRoot(m_mulitiScreenManager);

        // 背景生成
        GameObject bgObj = createBG();

        // The background is parented first, before the header and currency bar.
        m_mulitiScreenManager.setParent(bgObj);

        // メニューヘッダー
        m_menuHeaderComp = new GameObject("menuHeader").AddComponent<AL_MenuHeader>();
        m_menuHeaderComp.transform.localPosition = new Vector3(0.0f, 0.0f, -20.0f);
        // An empty title is shown when none was passed.
        m_menuHeaderComp.title = (m_title != null) ? m_title : string.Empty;
        m_menuHeaderComp.enableLeftButton = true;
        m_menuHeaderComp.onLeftButtonPressed = new AL_MenuHeader.pressedFunc(backbuttonPressed);
        m_mulitiScreenManager.setParent(m_menuHeaderComp.gameObject);
        
        // 通貨バー
        m_currencyBarComp = new GameObject("currencyBar").AddComponent<AL_CurrencyBar>();
        // Placed directly below the header, using the header's height.
        m_currencyBarComp.transform.localPosition = new Vector3(0.0f, -(menuHeader.height), -20.0f);
        m_mulitiScreenManager.setParent(m_currencyBarComp.gameObject);
    }

    protected virtual void Start()
    {
        // Calls the scene manager's open method after 0.1 s; subclasses call this after building
        // their views.
        AL_SceneManager.Instance.Invoke("open", 0.1f);
    }

    protected virtual void Update()
    {
        multiScreenManager.update();

        // Set by Complete for avatar images and polled each frame; once the download finishes, the
        // flag and type reset so the handler runs once per request.
        if (m_downloadCheck)
        {
            if (AL_Download.Instance.isComplete())
            {
                AL_webapi_url.TYPE type = m_downloadCheckType;

                switch (type)
                {
                    case AL_webapi_url.TYPE.GET_AVATOR_IMAGE:

                        OnAvatarImageGetEnd();
                        break;
                }

                m_downloadCheckType = AL_webapi_url.TYPE.NO;
                m_downloadCheck = false;
            }
        }

    }

    private void backbuttonPressed()
    {
        AL_SceneManager.Instance.backScene();
    }


    protected void createBuyCheckPopup(Hashtable itemHeader, int buyCount)
    {
        // Only one popup at a time; pressing buy again while it is open does nothing.
        if (null == m_popupComp)
        {
            m_popupComp = new GameObject("popup").AddComponent<AL_Popup>();

            string buyText = makeBuyText(itemHeader, buyCount);


            m_popupComp.OnButtonPressed = new AL_Popup.pressFunc(OnPopupButtonPressed);
            // Index 0 of the pressed button leads to buyItem in OnPopupButtonPressed.
            m_popupComp.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.buy, 615, buyText, AL_Popup.BUTTON_TYPE.buy, AL_Popup.BUTTON_TYPE.cancel);

        }
    }

    /// <summary>
    /// 詳細情報をビューにセットする
    /// </summary>
    protected void setDetailInfo(AL_DetailView detailView, Hashtable itemHeader, AL_ImageJson imageJson, bool avatar)
    {
        if (itemHeader != null)
        {
            detailView.itemName = (string)itemHeader["title"];
            detailView.type = (string)itemHeader["type_text"];

            detailView.salePrice = saleCount;

            detailView.priceType = shop_type;
            detailView.haveCount = haveCount;

            string detailText = AL_DetailText.getAutoEnterCode((string)itemHeader["detail_text"], 19);

            if (avatar)
            {
                // For avatars, the first four entries of avator_values are cast to int and passed
                // on, so the list needs at least four entries.
                ArrayList avatar_values = itemHeader["avator_values"] as ArrayList;

                if(avatar_values != null)
                {
                    detailText = AL_DetailText.avatarDetailText(detailText, new int[] {
                        (int)avatar_values[0],
                        (int)avatar_values[1],
                        (int)avatar_values[2],
                        (int)avatar_values[3]
                    });
                }
            }

            detailView.detailText = detailText;
        }

        if (imageJson != null)
        {
            
            detailView.setIconTexture(imageJson.texture);
            
        }
    }

    protected void buyItem()
    {
        Hashtable requestData = new Hashtable();

        // Sends the set ID from scene data and the count from the subclass's view.
        requestData.Add(AL_webapi_UserData.APIKEY_NAME_SHOP_SET_KEY, setID);
        requestData.Add(AL_webapi_UserData.APIKEY_NAME_COUNT_KEY, buyCount);

        AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.BUY_SHOP_SET, requestData);
    }



    protected string makeBuyText(Hashtable itemHeader, int buyCount)
    {
        string buyText;

        // The price-type string is compared with "JEWEL"; any other value, null included, uses the
        // coin wording. E.g. a sale price of 50 and a buy count of 3 show a total of 150.
        if (shop_type == "JEWEL")
        {
            buyText = string.Format("{0}を{1}個\n宝石{2}個で購入しますか？", (string)itemHeader["title"], buyCount, saleCount * buyCount);
        }
        else
        {
            buyText = string.Format("{0}を{1}個\n{2}{3}枚で購入しますか？", (string)itemHeader["title"], buyCount, "マニー", saleCount * buyCount);
        }

        return buyText;
    }

    private void OnPopupButtonPressed(AL_Popup popup, int index)
    {
        // Any button closes the popup; clearing the field first lets a later buy press create a
        // new one.
        if (m_popupComp == popup)
        {
            m_popupComp = null;
        }

        Destroy(popup.gameObject);

        if (0 == index)
        {
            buyItem();
        }
    }

    #region Download

    private bool m_downloadCheck = false;
    private AL_webapi_url.TYPE m_downloadCheckType;

    /// <summary>
    /// ダウンロード完了
    /// </summary>
    /// <param name="error_code">エラーコード</param>
    /// <param name="s">レスポンスデータ</param>
    /// <param name="download_flag">ダウンロードフラグ</param>
    public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
    {
        Hashtable json = AL_jsonmap.getData(s.text);

        // Stays 0 when the response has no result_code, which BUY_SHOP_SET treats as success.
        int jsonResultCode = 0;
        string command = null;

        if(null != json)
        {
            Hashtable json_result = (Hashtable) json["result"];

            if(null != json_result)
            {
                if(json_result.ContainsKey("result_code"))
                {
                    jsonResultCode = (int)json_result["result_code"];
                }
                if(json_result.ContainsKey("command"))
                {
                   command = (string)json_result["command"];
                }
            }
        }

        // A nonzero error_code skips both cases, but the command check below still runs.
        if (error_code == 0)
        {
            
            AL_webapi_url.TYPE type = s.type;
            switch (type)
            {

                case AL_webapi_url.TYPE.BUY_SHOP_SET:

                    if(jsonResultCode == 0)
                    {
                        AL_BadgeCalcManager.refreshData();
                        m_currencyBarComp.playerWallet.reloadWallet();
                        updateStatus();
                    }

                    break;
                case AL_webapi_url.TYPE.GET_AVATOR_IMAGE:

                    // Handled later by Update once AL_Download reports completion.
                    m_downloadCheck = true;
                    m_downloadCheckType = AL_webapi_url.TYPE.GET_AVATOR_IMAGE;
                    break;
            }
        }
        
        // Server commands are checked after every response, whatever the error code.
        if (AL_webapi_Command.Instance.CommandActionCheck() != 0)
        {
            AL_webapi_Command.Instance.CommandAction();
        }
    }

    protected virtual void OnAvatarImageGetEnd()
    {

    }

    /// <summary>
    /// 画面情報更新
    /// </summary>
    protected virtual void updateStatus()
    {
        // Reloads the owned count after a purchase; subclasses redraw their views after calling
        // this.
        Hashtable item = AL_ObjectLoad.player_item(m_itemKey);

        if (null != item)
        {
            m_haveCount = (int)item["count"];
        }
    }
    #endregion

    // Debug

    public bool m_debugFlg = false;
    /// <summary>
    /// Inspector test values, read only when m_debugFlg is set.
    /// </summary>
    public string m_testItemKey;
    public int m_test_saleCount;
    public TYPE m_test_type;

    /// <summary>
    /// 背景生成
    /// </summary>
    private GameObject createBG()
    {
        Texture bgTexture = (Texture)Resources.Load("Common/commonBG");

        // The background texture comes from Resources and is loaded as a 720×1280 sprite.
        GameObject obj = AL_RoomManager.loadSimpleSprite(bgTexture, new Rect(0, 0, 720, 1280));

        return obj;
    }
}
