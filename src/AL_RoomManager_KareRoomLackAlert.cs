/*
 * Shows a purchase prompt for a currency that has run short, either tickets or coins. Start reads
 * the alert type from scene data and uses it to pick the header title, the atlas regions for the
 * header and text images, and the category sent to the web page. Everything it builds is parented
 * through the multi-screen manager whose root Awake creates. URLs the embedded web view passes to
 * url() are decoded and run as commands. The buy button runs a fixed shop command, and the back
 * button clears the stored type before returning to the previous scene.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_KareRoomLackAlert : AL_RoomManager, AL_WebViewDelegate
{
    private AL_MenuHeader m_menuHeaderComp;         // メニューヘッダ.
    private AL_SceneManager.eLACK_ALERT_TYPE m_type;
    
    //webview関係
    private AL_Webview m_webview;

    /// <summary>
    /// Receives a URL from the web view, logs it and unescapes it; the command is set on the shared
    /// command object first and only then executed.
    /// </summary>
    public void url(string url)
    {
        AL_FileManager.SaveTextDebug("### - " + url);
        
        // URLデコード.
        url = WWW.UnEscapeURL(url);
        
        AL_webapi_Command.Instance.setCommand(url);
        AL_webapi_Command.Instance.CommandAction();
    }
    
    public void close()
    {
    }
    
    // マルチ画面対応クラス.
    private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
    
    /// <summary>
    /// Z positions used below: background 1000, decorative sprites 900 and the buy button 800.
    /// </summary>
    public enum OBJ_Z
    {
        BUTTON = 800,
        OBJ = 900,
        BG = 1000,
    }
    
    /// <summary>
    /// Unity runs Awake before Start, so this root exists before Start parents objects to it.
    /// </summary>
    private void Awake ()
    {
        AL_MultipleScreensManager.createRoot(m_multiScreenManager);
    }
    
    // Use this for initialization
    void Start ()
    {
        // The type is read as a number stored under the quest-detail key; a value of -1 falls back
        // to COIN.
        m_type = (AL_SceneManager.eLACK_ALERT_TYPE)(int)AL_SceneManager.Instance.getNextSceneDataNum("KEY_KARE_ROOM_QUEST_DETAIL_GAME_KEY");
        if((int)m_type == -1){ m_type = AL_SceneManager.eLACK_ALERT_TYPE.COIN; }

        // ヘッダ作成.
        GameObject menuHeaderObj = new GameObject("menuHeader");
        m_menuHeaderComp = menuHeaderObj.AddComponent< AL_MenuHeader >();
        m_menuHeaderComp.enableLeftButton = true;
        string headerTitle = "チケット購入";
		// COIN replaces the ticket title with its own.
		if(m_type == AL_SceneManager.eLACK_ALERT_TYPE.COIN){ headerTitle = "マニー"+"購入"; }
        m_menuHeaderComp.title = headerTitle;
        menuHeaderObj.transform.localScale = new Vector3(1,1,1);
        menuHeaderObj.transform.localPosition = new Vector3(0,0,-100);
        m_menuHeaderComp.onLeftButtonPressed = this.pressedHeaderBackButton;
        m_multiScreenManager.setParent(menuHeaderObj);
        
        // 通貨バー表示.
        GameObject currencyBarRoot = new GameObject("currencyBarRoot");
        AL_CurrencyBar currencyBar = currencyBarRoot.AddComponent< AL_CurrencyBar >();
        currencyBarRoot.transform.localScale = new Vector3(1,1,1);
        currencyBarRoot.transform.localPosition = new Vector3(0,-92,-100);
        currencyBar.jewelNumber = 1000;
        currencyBar.ticketNumber = 10;
        currencyBar.coinNumber = 100;
        m_multiScreenManager.setParent(currencyBarRoot);
        
        // 背景表示.
        GameObject bgTex = AL_RoomManager.loadSimpleSprite("Common/commonBG", new Rect(0,0,720,1280) );
        m_multiScreenManager.setParent(bgTex);
        bgTex.GetComponent< AL_UISprite >().setPosZ( (int)OBJ_Z.BG );
        bgTex.name = "BG";
        
        // 飾り用テクスチャ
        GameObject atlasObject = createAtlas("KareRoom/Texture/lackAlert");
        UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
        //headerFrill.
        Rect headerRect = new Rect(0,0,720,94);
        // COIN takes the header strip at y 95 in the atlas, just below the 94-pixel strip at y 0
        // used otherwise.
        if(m_type == AL_SceneManager.eLACK_ALERT_TYPE.COIN){ headerRect = new Rect(0,95,720,94); }
        GameObject headerObject = AL_RoomManager.loadSimpleSprite(atlas,headerRect, "headerFrill");
        m_multiScreenManager.setParent(headerObject);
        headerObject.GetComponent< AL_UISprite >().setPos(0,-138, (int)OBJ_Z.OBJ);
        headerObject.name = "headerFrill";
        
        //footerFrill.
        GameObject footerObject = AL_RoomManager.loadSimpleSprite(atlas,new Rect(0,190,720,48),"footerFrill");
        m_multiScreenManager.setParent(footerObject);
        // Bottom elements add AL_Screen.extra4SHeight to their y so they shift with the screen's
        // extra height.
        footerObject.GetComponent< AL_UISprite >().setPos(0,-894 + AL_Screen.extra4SHeight, (int)OBJ_Z.OBJ);
        footerObject.name = "footerFrill";
        
        //character.
        GameObject charObject = AL_RoomManager.loadSimpleSprite(atlas, new Rect(0,561,720,386), "character");
        m_multiScreenManager.setParent(charObject);
        charObject.GetComponent< AL_UISprite >().setPos(0,-894 + AL_Screen.extra4SHeight, (int)OBJ_Z.OBJ);
        charObject.name = "footerFrill";
        
        // 追加チケット表示.
        Rect textRect = new Rect(0, 239, 426, 202);
        // COIN takes the text image from x 453 instead of x 0.
        if(m_type == AL_SceneManager.eLACK_ALERT_TYPE.COIN){ textRect = new Rect(453, 239, 426, 202); }
        GameObject textObject = AL_RoomManager.loadSimpleSprite(atlas,textRect, "textImage");
        m_multiScreenManager.setParent(textObject);
        textObject.GetComponent< AL_UISprite >().setPos(270,-1053 + AL_Screen.extra4SHeight, (int)OBJ_Z.OBJ);
        textObject.name = "textImage";

        // 購入ボタン.
        GameObject buyButtonObject = createButton(atlas.texture,new Rect(0, 478,330, 82), new Rect(331, 478,330, 82),gameObject,"onBuyButtonDown");
        // The button just created uses two 330x82 atlas regions at x 0 and x 331 and names
        // onBuyButtonDown as a string, so renaming that method means changing the string too.
        buyButtonObject.transform.localPosition = new Vector3(197, -945 + AL_Screen.extra4SHeight, (int)OBJ_Z.BUTTON);
        m_multiScreenManager.setParent(buyButtonObject);
        
        //webview表示
        Rect rect = new Rect(0, m_menuHeaderComp.height + 46 + headerRect.height, 720, 662-AL_Screen.extra4SHeight);
        // The rect above puts the web view below the menu header, a 46-pixel gap and the header
        // strip: with a header height of 92 its top is 92 + 46 + 94 = 232, and its height is 662
        // minus extra4SHeight.
        Hashtable data = new Hashtable();
        string cat="TICKET";
        // The category passed to MakeURL is TICKET unless the type is COIN.
        if(m_type == AL_SceneManager.eLACK_ALERT_TYPE.COIN){ cat = "COIN"; }
        data.Add("category",cat);
        string url = AL_Webview.MakeURL("web/shortage_currency",data);
        m_webview = new AL_Webview();
        m_webview.Create(url,rect,m_multiScreenManager.screenScale,true);
		m_webview._delegate = this;

        AL_SceneManager.Instance.open();
    }
    
    /// <summary>
    /// ヘッダバックボタン押下.
    /// </summary>
    private void pressedHeaderBackButton()
    {
        // データ削除.
        AL_SceneManager.Instance.clearSceneData("KEY_KARE_ROOM_QUEST_DETAIL_GAME_KEY");
        
        // 画面遷移.
        AL_SceneManager.Instance.backScene();
    }
    
    // 購入ボタン押下.
    private void onBuyButtonDown()
    {
        AL_SoundManager.Instance.playOK();
        // An empty web-view room type is stored before the shop command runs.
        AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", string.Empty);
        
		// ショップページへ移動.
        AL_webapi_Command.Instance.setCommand("webScene(RICH,ショップ,web/shop_jewel,NONE)");
        AL_webapi_Command.Instance.CommandAction();
    }
    
    // Update is called once per frame
    void Update ()
    {
    }
}
