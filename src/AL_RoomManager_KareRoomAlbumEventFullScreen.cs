using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// イベントフルスクリーンスチル用クラス.
/// </summary>
public class AL_RoomManager_KareRoomAlbumEventFullScreen : AL_RoomManager , AL_TableViewDelegate , AL_webapi_UserDataDelegate
{
    private enum PopupID
    {
        SAVE_STILL,
        PLAY_SCENARIO,
    }
    
    private AL_MenuHeader m_menuHeaderComp;         // メニューヘッダ.
    private AL_AlbumStillInfo m_albumStillInfo;     // アルバムスチルの情報.
    
    private AL_TableView m_stillView;               // バナー画像表示用TableView.
    private List<AL_AlbumStillData.HeaderJson> m_headerJson_List = new List<AL_AlbumStillData.HeaderJson>();    // ヘッダJson.
    private Hashtable m_stillCacheData = new Hashtable();
    
    private float m_animeTime = 0.5f;        // メニューの表示非表示アニメーション時間.
    private bool m_hideFlag;                // 非表示フラグ.
    private bool m_animeFlag;               // アニメーション開始フラグ.
    private float m_nowAnimeTime;           // アニメーション中の経過時間.
    
    private GameObject m_touchColliderObj;
    private GameObject m_leftArrowBaseObj;
    private GameObject m_leftArrowButtonObj;
    private GameObject m_rightArrowBaseObj;
    private GameObject m_rightArrowButtonObj;
    private GameObject m_stillCtrlObj;
    private UISprite m_spriteImageStill;
    
    private int m_selectIndex;                          // 選択しているスチルのインデックス.
    private AL_Popup m_popupComp;
    
    private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
    
    private Vector2 m_Anchor;
    private Vector2 m_centerPos;
    private bool m_touch;
    public TextMesh m_touchText;
    public TextMesh m_distText;
    private bool m_savingStill;
    
	private bool m_initFlg;									// 初期化済みチェック
    
    // Use this for initialization
    private void Awake ()
    {
        AL_MultipleScreensManager.createRoot(m_multiScreenManager);
        
        // データ取得.
        Hashtable nextSceneData = AL_SceneManager.Instance.NextSceneData;
        
        // ヘッダリスト.
        if(nextSceneData.ContainsKey(AL_RoomManager_KareRoomAlbum.SEND_STILL_HEADER_LIST_KEY_NAME))
        {
            m_headerJson_List = nextSceneData[AL_RoomManager_KareRoomAlbum.SEND_STILL_HEADER_LIST_KEY_NAME] as List<AL_AlbumStillData.HeaderJson>;
            nextSceneData.Remove(AL_RoomManager_KareRoomAlbum.SEND_STILL_HEADER_LIST_KEY_NAME);
        }
        else
        {
            // データが無いのはバグなので、アサートする.
            AL_Assertion.Assert("");
        }
        
        // 選択しているスチルのインデックス.
        if(nextSceneData.ContainsKey(AL_RoomManager_KareRoomAlbum.SEND_STILL_SELCT_INDEX_KEY_NAME))
        {
            m_selectIndex = (int)nextSceneData[AL_RoomManager_KareRoomAlbum.SEND_STILL_SELCT_INDEX_KEY_NAME];
            nextSceneData.Remove(AL_RoomManager_KareRoomAlbum.SEND_STILL_SELCT_INDEX_KEY_NAME);
        }
        else
        {
            m_selectIndex = -1;
        }
    }
    
    void Start ()
    {
        StartCoroutine("_Start");
    }
    
    // 一フレームずらしてスタート処理.
    private IEnumerator _Start()
    {
        // 一回ゴミ箱をする.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        
        yield return 0;
        
        // スチルの表示.
        GameObject stillViewObj = new GameObject("stillViewObj");
        stillViewObj.transform.localPosition = Vector3.zero;
        stillViewObj.transform.localScale    = Vector3.one;
        m_stillView = stillViewObj.AddComponent< AL_TableView >();
        m_stillView._delegate = this;
        m_stillView.refreshContentsOffset = false;
        AL_ScrollView scrollView = m_stillView.GetComponent< AL_ScrollView >();
        scrollView.position = new Vector2(0,0);
        scrollView.frameSize = new Vector2(720,1280);
        scrollView.gridArrangement = UIGrid.Arrangement.Vertical;
        scrollView.contentsSize = new Vector2(APP_BASE_SCREEN_W * m_headerJson_List.Count,1280);
        scrollView.maxPerLine = 1;
        scrollView.depth = -10;
        scrollView.direction = AL_ScrollView.ScrollDirection.X;
        scrollView.pageSize = new Vector2(720,1280);
        scrollView.pagingEnabled = true;
        scrollView.OnPageFinish = this.OnPagingFinish;
        scrollView.OnPageChanged = this.OnPageChanged;
        scrollView.dragEffect = UIDraggablePanel.DragEffect.None;
        scrollView.momentumAmount = 0;
        scrollView.scrollSpeed = 20;
        scrollView.contentsOffset = new Vector2(-720 * m_selectIndex,0);
        scrollView.zoomEnable = true;
        m_multiScreenManager.setParent(stillViewObj);
        scrollView.OnTouch = this.OnTouch;
        
        // ボタンなどのリソースシート.
        Texture buttonTexture = Resources.Load("KareRoom/kareRoom_album_event_fullscreen") as Texture;
        
        GameObject menuHeaderObj = new GameObject("menuHeader");
        m_menuHeaderComp = menuHeaderObj.AddComponent< AL_MenuHeader >();
        m_menuHeaderComp.enableLeftButton = true;
        m_menuHeaderComp.onLeftButtonPressed = this.backbuttonPressed;
        m_menuHeaderComp.title = "アルバム";
        m_menuHeaderComp.enableRightButton = true;
        m_menuHeaderComp.rightButtonType = AL_MenuHeader.BUTTON_TYPE.SAVE;
        m_menuHeaderComp.onRightButtonPressed = this.onSaveButtonPressed;
        menuHeaderObj.transform.localScale = new Vector3(1,1,1);
        menuHeaderObj.transform.localPosition = new Vector3(0,0,-100);
        m_multiScreenManager.setParent(menuHeaderObj);
        
        // スチル情報.
        GameObject stillInfoObj = new GameObject("stillInfoObj");
        stillInfoObj.transform.localPosition = new Vector3(0,-1080f + AL_Screen.extra4SHeight,-100);
        stillInfoObj.transform.localScale    = Vector3.one;
        m_albumStillInfo = stillInfoObj.AddComponent< AL_AlbumStillInfo >();
        m_albumStillInfo.OnPlayButtonPressed = this.OnPlayButtonClick;
        m_multiScreenManager.setParent(stillInfoObj);
        
        // 左右に戻るボタン作成.
        m_leftArrowBaseObj  = new GameObject("left");
        m_rightArrowBaseObj = new GameObject("right");
        m_leftArrowBaseObj.transform.localPosition = Vector3.zero;
        m_leftArrowBaseObj.transform.localScale    = Vector3.one;
        m_rightArrowBaseObj.transform.localPosition = Vector3.zero;
        m_rightArrowBaseObj.transform.localScale    = Vector3.one;
        m_leftArrowButtonObj  = createButton(buttonTexture, new Rect(0, 100,60,64), new Rect(0,0,60,64), gameObject, "OnLeftArrowButtonClick");
        m_leftArrowButtonObj.transform.parent = m_leftArrowBaseObj.transform;
        m_rightArrowButtonObj = createButton(buttonTexture, new Rect(60, 100,60,64), new Rect(60,0,60,64), gameObject, "OnRightArrowButtonClick");
        m_rightArrowButtonObj.transform.parent = m_rightArrowBaseObj.transform;
        
        m_leftArrowButtonObj.transform.localPosition = new Vector3(8, -618,-50);
        m_rightArrowButtonObj.transform.localPosition = new Vector3(656,-618,-50);
        m_multiScreenManager.setParent(m_leftArrowBaseObj);
        m_multiScreenManager.setParent(m_rightArrowBaseObj);
        
        // テスト用.
        if(m_touchText != null)
        {
            m_multiScreenManager.setParent(m_touchText.gameObject);
        }
        if(m_distText != null)
        {
            m_multiScreenManager.setParent(m_distText.gameObject);
        }
        
        updateLeftRightButtonState();
        updateStillInfo();
        AL_SceneManager.Instance.Invoke("open", 0.2f);
        m_initFlg = true;
    }
    
    // Update is called once per frame
    private void Update ()
    {
        if(!m_initFlg)
        {
            return;
        }
        
        // メニュー表示・非表示の処理.
        if(m_animeFlag)
        {
            float alpha;
            
            float t = m_nowAnimeTime / m_animeTime;
            t = AL_Easing.getCubicOut( t, 1 );
            if(m_hideFlag)
            {
                alpha = 1.0f + ( -1.0f * t );
            }
            else
            {
                alpha = 0.0f + ( 1.0f * t );
            }
            
            m_nowAnimeTime += Time.deltaTime;
            if(m_nowAnimeTime >= m_animeTime)
            {
                m_animeFlag = false;
            }
            
            m_menuHeaderComp.alpha = alpha;
            m_albumStillInfo.alpha = alpha;
            m_leftArrowButtonObj.GetComponentInChildren< UISprite >().alpha = alpha;
            m_rightArrowButtonObj.GetComponentInChildren< UISprite >().alpha = alpha;
            
            // 非表示したらボタンを押せなくする.
            m_leftArrowButtonObj.GetComponentInChildren< BoxCollider >().enabled = !m_hideFlag;
            m_rightArrowButtonObj.GetComponentInChildren< BoxCollider >().enabled = !m_hideFlag;
        }
    }
    
    /// <summary>
    /// バックボタンが押された.
    /// </summary>
    private void backbuttonPressed()
    {
        AL_SceneManager.Instance.backScene();
    }
    
    /// <summary>
    /// 保存ボタンが押された.
    /// </summary>
    private void onSaveButtonPressed()
    {
        if(m_savingStill)
        {
            return;
        }
        
        AL_ScrollView scrollView =  m_stillView.GetComponent< AL_ScrollView >();
        scrollView.scrollEnable = false;
        
        if(m_popupComp == null)
        {
            m_popupComp = new GameObject("popup").AddComponent< AL_Popup >();
            m_popupComp.PopupID = (int)PopupID.SAVE_STILL;
            
            string message = "表示中のスチルを\nカメラロールに保存しますか？";
            m_popupComp.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.stillsave,615,message,
                                    AL_Popup.BUTTON_TYPE.yes, AL_Popup.BUTTON_TYPE.no);
            m_popupComp.OnButtonPressed = this.OnPopupButtonPressed;
        }
    }
    
    /// <summary>
    /// 左ボタンが押された.
    /// </summary>
    private void OnLeftArrowButtonClick()
    {
        AL_ScrollView scrollView =  m_stillView.GetComponent< AL_ScrollView >();
        scrollView.prevPage();
        scrollView.resetZoom();
    }
    
    /// <summary>
    /// 右ボタンが押された.
    /// </summary>
    private void OnRightArrowButtonClick()
    {
        AL_ScrollView scrollView =  m_stillView.GetComponent< AL_ScrollView >();
        scrollView.nextPage();
        scrollView.resetZoom();
    }
    
    /// <summary>
    /// 再生ボタンクリック.
    /// </summary>
    private void OnPlayButtonClick()
    {
        if(m_popupComp == null)
        {
            // SE鳴らす
            AL_SoundManager.Instance.playOK();
            
            m_popupComp = new GameObject("popup").AddComponent< AL_Popup >();
            m_popupComp.PopupID = (int)PopupID.PLAY_SCENARIO;
            
            string message = "シーンリプレイを再生しますか？";
            m_popupComp.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.confirm,615,message,
                                    AL_Popup.BUTTON_TYPE.yes, AL_Popup.BUTTON_TYPE.no);
            m_popupComp.OnButtonPressed = this.OnPopupButtonPressed;
        }
        
        AL_ScrollView scrollView =  m_stillView.GetComponent< AL_ScrollView >();
        scrollView.scrollEnable = false;
    }
    
    // ページ切り替わった.
    private void OnPageChanged(int page)
    {
        if(m_selectIndex != page)
        {
            m_selectIndex = page;
            updateLeftRightButtonState();
            updateStillInfo();
        }
    }
    
    // ページングアニメが終わった.
    private void OnPagingFinish(int page)
    {
        if(m_selectIndex != page)
        {
            m_selectIndex = page;
            updateLeftRightButtonState();
            updateStillInfo();
        }
    }
    
    // ポップアップのボタンが押されたとき.
    private void OnPopupButtonPressed( AL_Popup popup, int index /* ボタンインデックス */ )
    {
        PopupID popupID = (PopupID)popup.PopupID;
        
        if(m_popupComp == popup)
        {
            m_popupComp = null;
        }
        Destroy(popup.gameObject);
        
        // yes.
        if( index == 0 )
        {
            switch(popupID)
            {
            case PopupID.SAVE_STILL:
                // カメラロールに保存.
                saveStill();
                break;
                
            case PopupID.PLAY_SCENARIO:
                // シナリオを開始する.
                playScenario();
                break;
            }
        }
        
        AL_ScrollView scrollView =  m_stillView.GetComponent< AL_ScrollView >();
        scrollView.scrollEnable = true;
    }
    
    // スチル情報を更新する.
    private void updateStillInfo()
    {
        if(0 <= m_selectIndex && m_selectIndex < m_headerJson_List.Count)
        {
            AL_AlbumStillData.HeaderJson headerData = m_headerJson_List[m_selectIndex];
            m_albumStillInfo.title = headerData.title;
            m_albumStillInfo.typeText = headerData.type_text;
        }
    }
    
    // 左右の戻るボタンの状態を更新.
    private void updateLeftRightButtonState()
    {
        if(0 >= m_selectIndex)
        {
            // 一番左はでは無効化.
            m_leftArrowBaseObj.transform.localPosition = new Vector3(-10000,0,0);
        }
        else
        {
            m_leftArrowBaseObj.transform.localPosition = Vector3.zero;
        }
        
        if(m_selectIndex == m_headerJson_List.Count - 1)
        {
            // 一番右では無効化.
            m_rightArrowBaseObj.transform.localPosition = new Vector3(-10000,0,0);
        }
        else
        {
            m_rightArrowBaseObj.transform.localPosition = Vector3.zero;
        }
    }
    
    // 画面がタッチされた(ドラッグされていない時に呼ばれる).
    private void OnTouch()
    {
        if(!m_animeFlag)
        {
            m_animeFlag = true;                     // アニメーション開始.
            m_nowAnimeTime = 0.0f;                  // 経過時間リセット.
            m_hideFlag = !m_hideFlag;               // 表示非表示反転.
        }
    }
    
    // スチルを保存する.
    private void saveStill()
    {
        m_savingStill = true;
        
        AL_UIPaging pagingComponent = m_stillView.GetComponentInChildren< AL_UIPaging >();
        AL_AlbumStillData.HeaderJson headerData = m_headerJson_List[pagingComponent.pageIndex];
        AL_ImageStill imageStill = AL_ImageStill.create(headerData.image_key);
        
        StartCoroutine(saveImage( imageStill.stillTexture, imageStill.outer ));
    }
    
    // 画像を保存.
    private IEnumerator saveImage( Texture texture, Rect rect )
    {
        yield return new WaitForEndOfFrame();
        
        // テクスチャをクローン.
        if( texture.GetType() == typeof(Texture2D) )
        {
            Texture2D refTexture = (Texture2D)texture;
            // RGBAで読み取り.
            Color[] colors = refTexture.GetPixels( 0, 0, (int)rect.width, (int)rect.height );
            
            // 切り取り.
            Texture2D tex = new Texture2D( (int)rect.width, (int)rect.height ,TextureFormat.ARGB32 ,false);   
            tex.SetPixels( 0, 0, (int)rect.width, (int)rect.height, colors );  
            tex.Apply();
            
            // png化.
            byte[] data = tex.EncodeToPNG();
            
            // テクスチャ廃棄.
            tex = null;
            
            // スチルの消去を考えると事実上、参照を持つものは残すべきでは無い.
            texture = null;
            
            // 保存プロシージャを起動.
            AL_ImageWrite.savedPhotosAlbum(data);
        }
        
        yield return 0;
        
        // 一回ゴミ箱をする.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        
        yield return 0;
        
        m_savingStill = false;
    }
    
    // シナリオ再生.
    private void playScenario()
    {
        if(m_selectIndex == -1)
        {
            return;
        }
        
        Hashtable nextSceneData = AL_SceneManager.Instance.NextSceneData;
        
        // ヘッダリストを戻すようにする.
        string key = AL_RoomManager_KareRoomAlbum.SEND_STILL_HEADER_LIST_KEY_NAME;
        if(!nextSceneData.ContainsKey(key))
        {
            nextSceneData.Add( key, m_headerJson_List );
        }
        else
        {
            nextSceneData[key] = m_headerJson_List;
        }
        
        // 選択しているスチルのインデックスを戻す.
        key = AL_RoomManager_KareRoomAlbum.SEND_STILL_SELCT_INDEX_KEY_NAME;
        if(!nextSceneData.ContainsKey(key))
        {
            nextSceneData.Add( key, m_selectIndex );
        }
        else
        {
            nextSceneData[key] = m_selectIndex;
        }
        
        // シナリオ再生.
        AL_AlbumStillData.HeaderJson headerData = m_headerJson_List[m_selectIndex];
        string game_key         = headerData.game_key;
        string character_key    = headerData.character_key;
        string album_still_key  = headerData.album_still_key;
        
        string targetKey = string.Format( "albumStillScenario.{0}.{1}.{2}", game_key, character_key, album_still_key );
        
        Hashtable postData = new Hashtable();
        postData.Add( AL_webapi_UserData.APIKEY_NAME_TARGET_KEY, targetKey );
        AL_webapi_UserData.Instance.ApiCall( this, AL_webapi_url.TYPE.PLAY_SCENARIO, postData );
    }
    
    #region AL_TableView-Delegate.
    // 行数を返す.
    public int tableViewMaxItemCount(AL_TableView tableView)
    {
        return m_headerJson_List.Count;
    }
    
    // テーブルのサイズ.
    public Vector2 tableViewCellSize(AL_TableView tableView)
    {
        return new Vector2(720,1280);
    }
    
    // 保持するセルの数を返す.
    public int tableViewContentsBufferCount(AL_TableView tableView)
    {
        // 1画面分のオブジェクトを持つ.
        return 1;
    }
    
    // セルの作成.
    public void tableViewCellLoad(AL_TableView tableView, int index, GameObject obj)
    {
        float virtualScreenWidth = m_multiScreenManager.getVirtualScreenWidth();
        float virtualScreenHeight = m_multiScreenManager.getVirtualScreenHeight();
        
        AL_AlbumStillData.HeaderJson headerData = m_headerJson_List[index];
        AL_ImageStill stillData = (AL_ImageStill)m_stillCacheData[headerData.image_key];
        if(stillData == null)
        {
            stillData = AL_ImageStill.create( headerData.image_key );
        }
        UISprite spriteImageStill = obj.GetComponentInChildren< UISprite >();
        if(stillData==null) return;
        
        
        GameObject atlasObject = createAtlas (stillData.stillTexture);
        atlasObject.transform.parent = obj.transform;
        UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
        atlasObject.name = "new_atlasObject";
        atlas.addSprite("imageStill", stillData.outer);
        GameObject imageStillSpriteObject = new GameObject("new_stillSpriteObj");
        imageStillSpriteObject.transform.parent = obj.transform;
        
        spriteImageStill = imageStillSpriteObject.AddComponent<UISprite>();
        spriteImageStill.pivot = UIWidget.Pivot.Center;
        spriteImageStill.atlas = atlas;
        spriteImageStill.spriteName = "imageStill";
        
        // 古いアトラスとスプライトを掃除します.
        Transform oldAtlas = obj.transform.FindChild("atlasObject");
        if(oldAtlas != null)
        {
            GameObject oldatlasObject = (obj.transform.FindChild ("atlasObject")).gameObject;
            if (oldatlasObject != null) 
            {
                GameObject.Destroy (oldatlasObject);
            }
        }
        Transform oldStill = obj.transform.FindChild("stillSpriteObj");
        if(oldStill != null)
        {
            GameObject oldimageStillSpriteObject = (obj.transform.FindChild ("stillSpriteObj")).gameObject;
            if (oldimageStillSpriteObject != null) 
            {
                GameObject.Destroy(oldimageStillSpriteObject);
            }
        }
        GameObject newa = (obj.transform.FindChild ("new_atlasObject")).gameObject;
        GameObject news = (obj.transform.FindChild ("new_stillSpriteObj")).gameObject;
        newa.name = "atlasObject";
        news.name = "stillSpriteObj";
        
        // スチルのローカルスケール.
        Vector2 stillLocalScale;
        
        // スチルのサイズ.
        Vector2 stillSize = new Vector2(stillData.outer.width, stillData.outer.height);
        
        // スクリーンのアスペクト比.
        float screenAspectRatio = virtualScreenWidth / (virtualScreenHeight - AL_Screen.extra4SHeight);
        
        // スチルのアスペクト比.
        float stillAspectRatio = stillSize.x / stillSize.y;
        
        // 縮尺比.
        float scale = 1.0f;
        
        if(screenAspectRatio < stillAspectRatio)
        {
            // 幅はスクリーンサイズで固定.
            scale = virtualScreenWidth/stillSize.x;
        }
        else if(screenAspectRatio > stillAspectRatio)
        {
            // 縦をスクリーンサイズで固定.
            scale = (virtualScreenHeight - AL_Screen.extra4SHeight)/stillSize.y;
        }
        
        // 縮尺をかけたスチルのサイズ.
        stillLocalScale = new Vector2(stillSize.x * scale, stillSize.y * scale);
        
        // SpriteObjektのローカル座標設定.
        spriteImageStill.transform.localPosition = new Vector3(virtualScreenWidth*0.5f, -(virtualScreenHeight - AL_Screen.extra4SHeight)*0.5f, 500);
        
        // 縮尺設定.
        spriteImageStill.transform.localScale = new Vector3(stillLocalScale.x, stillLocalScale.y, 1);

        stillData = null;
        // 一回ゴミ箱をします
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }
    
    // セルの削除.
    public void tableViewCellErased(AL_TableView tableView, int index, GameObject obj)
    {
    }
    
    // 行の幅.
    public Vector2 tableViewLineSize(AL_TableView tableView, int index)
    {
        // 画面サイズ固定.
        return new Vector2(720, 1280);
    }
    #endregion
    #region AL_webapi.
    
    /// <summary>
    /// WebAPI処理終了時の通知.
    /// </summary>
    /// <param name='error_code'>
    /// 正常に処理が完了した場合は 0 を返す. サーバーからエラーを返された場合はエラーコードを返す.
    /// </param>
    /// <param name='s'>
    /// リクエストした際に使用したデータのインスタンスを参照できる.
    /// エラー時、エラーコードやエラーメッセージを確認できるようにしておくとよい.
    /// </param>
    public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
    {
        // エラーコードが0以外はエラーなので、処理中断.
        if(error_code != 0)
        {
#if UNITY_EDITOR
            Debug.LogError(string.Format("AL_webapi通信エラー {0} : {1}\n", error_code, s.type));
#endif
            
            return;
        }
        
        // エラーでは無い場合.
        switch(s.type)
        {
        case AL_webapi_url.TYPE.PLAY_SCENARIO:
            // コマンドが実行されていたら
            if(!download_flag && AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.no)
            {
                // コマンドがある場合は実行する.
                AL_webapi_Command.Instance.CommandAction();
            }
            else
            {
                // コマンドUrl形式の文字列がAPIから返却が無かった.
                AL_Assertion.Assert("コマンドの返却が無かった");
            }
            break;
        }
    }
    #endregion
}
