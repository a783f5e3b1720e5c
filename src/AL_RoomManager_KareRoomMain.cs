/*
 * Runs the character room scene. A coroutine builds the header, currency bar, tab menu, status and
 * talk windows, background, pull-down menu, bottom tab bar and two web views, yielding a frame
 * between steps. It then either opens the scene directly or first calls the enter-room web API and
 * opens it in Complete. Once m_initFlg is set, Update drives the Live2D character: it plays the
 * in-room line once, ends actions when motion and voice finish, plays random motions at random
 * frame intervals, and turns face or body touches into voiced lines. playCommunication is the
 * shared path that picks a line from a level-specific JSON and sets the action, motion and voice
 * flags that Update later clears. Tab, menu, talk-window and header callbacks switch roots and web
 * views, queue an action key, or change scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * @brief	カレシコールームのroomManager
 * @file	AL_RoomManager_KareRoomMain.cs
 * @date	2014/01/xx
 */
public class AL_RoomManager_KareRoomMain : AL_RoomManager,
	AL_WebViewDelegate,				// AL_Webviewのデリゲート
	AL_PullDownMenuDelegate,		// pulldownメニュー
	AL_webapi_UserDataDelegate,		// webAPIのレスポンスで使用
	AL_KareRoomStatusWindowDelegate,// ステータスウィンドウ用デリゲート
	AL_KareRoomTabMenuDelegate,		// タブメニューのデリゲート
	AL_KareRoomTalkWindowDelegate	// 会話ウィンドウのデリゲート
{

	//----------------------------------------
	// public 列挙型
	//----------------------------------------
	/**
	 * @brief	曜日
	 */
	[Flags]
		public enum WEEK{
		/// <summary>
		/// Each day is one bit at 1 &lt;&lt; DayOfWeek with Sunday as 0, the same layout as the
		/// nowWeek mask built in playCommunication. For example, MON|WED|FRI gives 2 + 8 + 32 = 42.
		/// </summary>
		SUN		= 1,		// 日曜日
		MON		= 2,		// 月曜日
		TUE		= 4,		// 火曜日
		WED		= 8,		// 水曜日
		THU		= 16,	// 木曜日
		FRI		= 32,	// 金曜日
		SAT		= 64,	// 土曜日
	}

	// pulldownMenuの順番とindexが対応他しているので変更の際は注意してください
	// 当然order変えられたら使えません
	public enum MENU_TYPE{
		/// <summary>
		/// ALBUM = 0, PRESENT = 1 and TALK = 2 are compared with the button index passed to
		/// pullDownMenuOnButtonPressed. ALBUM is also used as the badge slot in createMenu, so the
		/// order must match the three buttons created there.
		/// </summary>
		ALBUM,			// アルバム
		PRESENT,		// プレゼント
		TALK,			// 話す
	}

	/// <summary>
	/// Only BG (1000) and LIVE2D (900) are used in this file; they are passed to setPosZ in _Start
	/// and createLive2D.
	/// </summary>
	public enum OBJ_Z{
		BG				= 1000,		// 背景
		LIVE2D			= 900,		// live2d
		STATUS_WIN		= 850,		// ステータスウィンドウ
		TALK_WIN		= 820,		// 会話ウィンドウ
		BASE			= 800,		// 基準
		TAB_ACTIVE		= 790,		// アクティブ表示のタブ
		TAB_NON_ACTIVE	= 780,		// 非アクティブ表示のタブ
		MENU			= 770,		// メニュー
	}
	//----------------------------------------

	private const int	BASE_CHECK_TIME_MIN	= 600;	// ランダム再生用の基礎CONST値
	private const int	BASE_CHECK_TIME_MAX	= 1800;	// ランダム再生用の基礎CONST値
	/// <summary>
	/// Places the currency bar just below the header and is part of the background's vertical
	/// offset in createBG.
	/// </summary>
	private const int	HEADER_BASE_HEIGHT	= 92;	// ヘッダーの高さ

	// ディレクトリ
	private const string ROOM_COMMUNICATION	= "room_communication/";	// 会話回数
	private const string IN_ROOM			= "/IN_ROOM";				// 会話識別用
	private const string TALK_BASE			= "TALK_";
	private const string TOUCH_BODY			= "/TOUCH_BODY";			// キャラクターに触れた時
	private const string TOUCH_FACE			= "/TOUCH_FACE";			// キャラクターに触れた時
	private const string CHARACTER_STATUS	= "character.status/";		// ステータス用パス
	private const string CHARACTER			= "character/";				// キャラクター基本情報パス

	/// <summary>
	/// In seconds, because Update subtracts Time.deltaTime. While the wait is positive after a
	/// touch interrupts an action, further touches are ignored.
	/// </summary>
	private const float DEFAULT_ACTION_WAIT_TIME = 1f;	// アクション後の待ち時間


	// タブメニュー
	private AL_KareRoomTabMenu		m_tabMenu;
	// ステータス
	private AL_KareRoomStatusWindow	m_statusWin;
	// メニュー
	private AL_PullDownMenu			m_pullDownComp;
	// 下部タブ
	private AL_6Tab					m_6TabComp;
	// 会話ウィンドウ
	private GameObject				m_talkWindow;
	// デート
	private AL_Webview				m_webviewDeto;
	// シナリオ
	private AL_Webview				m_webviewScenario;

	// トークウィンドウが開いているか
	private bool	m_talkWindowOpen    = false;
	// ボイス再生中か
	private bool	m_nowVoicePlaying   = false;
	// アクション中か
	private bool	m_nowActionFlg      = false;
	// 会話を自動で開く
	private bool	m_autoOpenFlg       = false;
	// ランダム会話用のカウンタ
	private int		m_cnt               = 0;

	// multiscreen
	private AL_MultipleScreensManager m_multiScreenManager	= new AL_MultipleScreensManager();

	// シナリオのルートオブジェクト
	private GameObject m_scenarioRoot;
	// デトロのルートオブジェクト
	private GameObject m_detoRoot;
	// 会話のルートオブジェクト
	private GameObject m_communicationRoot;

	// live2dオブジェクト
	private GameObject	m_live2DObject;
	// live2dコンポーネント
	private AL_LAppModelWrapperBase m_live2DCompo;

	// ランダムで再生するリスト
	private List<string> m_randomMotList            = new List<string>();
	// 共通motion
	private string	m_defaultMotKey                 = string.Empty;
	// 共通sound
	private string	m_defaultSoundKey               = string.Empty;
	// 現在再生中motionのindex
	private int	m_nowMotionIndex                    = -1;
	// アクション中のキー
	private string	m_actionKey                     = string.Empty;
	// 会話のお約束チェックフラグ
	private bool	InRoomActEndFlg                 = false;
	// ランダム再生のチェック回数
	private int		m_checkCnt                      = BASE_CHECK_TIME_MIN;

	// ゲームキー
	private string	m_gameKey                       = string.Empty;
	// キャラクターキー
	private string	m_charaKey                      = string.Empty;

	// パスのルート
	private string m_rootPath                       = string.Empty;
	// キャラルート
	private string	m_charaPath                     = string.Empty;

	// ステータスウィンドウ用
	private float d_touchX                       = 0;
	private float d_touchY                       = 0;
	/// <summary>
	/// Update writes these on each handled touch. hit holds the hit-test id or "OFF", and play
	/// holds the touch type played or "none".
	/// </summary>
	private string hit                           = string.Empty;
	private string play                          = string.Empty;

	// リソース投下後の処理でバグるので
	private bool m_openFlg                       = false;
	/// <summary>
	/// m_openFlg keeps the scene open and sleep call to once in _Start. m_initFlg stays false until
	/// setup ends in _Start or in a successful Complete, so Update does nothing before the tab
	/// menu, pull-down menu and talk window exist.
	/// </summary>
	private bool m_initFlg                       = false;

	// アクション後の待ち時間
	private float m_actionWaitTime               = 0f;

	//---------------------------------------------------
	/**
	 * @brief	デストラクタ
	 */
	void OnDestroy(){
		// The web views are plain objects made with new in createWebView, so they are torn down
		// with their own destroy call. The Live2D object is destroyed explicitly.
		m_multiScreenManager		= null;
		m_tabMenu					= null;
		m_statusWin					= null;
		m_pullDownComp				= null;
		m_6TabComp					= null;
		m_randomMotList				= null;
		m_talkWindow				= null;
		// シナリオデトロ
		m_webviewDeto.destroy();
		m_webviewDeto				= null;
		m_webviewScenario.destroy();
		m_webviewScenario			= null;
		// root
		m_scenarioRoot				= null;
		m_detoRoot					= null;
		m_communicationRoot			= null;
		// live2d
		Destroy(m_live2DObject);
		m_live2DObject				= null;
		m_live2DCompo				= null;
	}
	//---------------------------------------------------
	/**
	 * @brief	初期化
	 *			コンポーネントの生成など順番があるもの用
	 */
	void Awake(){
	}
	//---------------------------------------------------
	/**
	 * @brief	開始時
	 */
	void Start(){
		// Running _Start as a coroutine lets setup spread over several frames through its yield
		// return 0 steps.
		StartCoroutine("_Start");
	}
	//---------------------------------------------------
	/**
	 * @brief	ルーム開始時
	 */
	IEnumerator _Start(){
		GameObject cameraObj	= GameObject.Find("UI Root (2D)/Camera");
		// Objects later passed to setParent are attached under the root built here from the 2D UI
		// camera.
		m_multiScreenManager.createRoot(cameraObj);

		// ゲームキー取得
		m_gameKey = AL_Global.GAME_KEY;
		// The key comes from data set by the previous scene. A null result is only logged, and
		// setup carries on.
		m_gameKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_GAME_KEY");

		if(m_gameKey == null){
			GlobalDebugLog.Instance.error("KAREROOM SCENE DATA [GAME_KEY] is null!!", true);
		}

		// キャラクターキー取得
		m_charaKey = "CHR_DK_HIBIKI";
		m_charaKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_CHARACTER_KEY");

		if(m_charaKey == null){
			GlobalDebugLog.Instance.error("KAREROOM SCENE DATA [CHARACTER_KEY] is null!!", true);
		}

		m_rootPath	= string.Empty;
		// "gameKey/charaKey" is the suffix of every JSON path below. m_rootPath is empty, so all
		// paths are relative.
		m_charaPath = m_gameKey + "/" + m_charaKey;

		// キャラクター静的データ読込
		Hashtable characterJson = loadCharacterJson();

		if(characterJson == null){
			GlobalDebugLog.Instance.error("characterJson null!!");
			// だめだめやん
			AL_SceneManager.Instance.nextScene("Scene_Root");
		}

		// レベルアップ用のデータを算出
		ArrayList	lv_array	= (ArrayList)characterJson["love_levels"];
		// lvMax is the number of love thresholds; the level loop below walks them in order.
		int lvMax				= lv_array.Count;
		string characterName	= (string)characterJson["full_name"];

		// ヘッダ生成
		createHeader(characterName);

		// WAIT
		yield return 0;

		// コインバー
		GameObject currencyBarRoot			= new GameObject("currencyBarRoot");
		AL_CurrencyBar currencyBarCompo		= currencyBarRoot.AddComponent<AL_CurrencyBar>();
		currencyBarRoot.transform.localScale= new Vector3(1f, 1f, 1f);
		// Sits directly under the header at y = -92, with z -100.
		currencyBarRoot.transform.localPosition= new Vector3(0f, -HEADER_BASE_HEIGHT, -100f);

		currencyBarCompo.jewelNumber		= 1000;
		currencyBarCompo.ticketNumber		= 10;
		currencyBarCompo.coinNumber			= 100;

		// 自動で処理されるのでわざわざ消すことはしない
		m_multiScreenManager.setParent(currencyBarRoot);

		// WAIT
		yield return 0;

		// タブ生成
		m_tabMenu					= new GameObject().AddComponent<AL_KareRoomTabMenu>();
		m_tabMenu.MultiScreenManager= m_multiScreenManager;
		m_tabMenu.Delegate			= this;
		m_tabMenu.GameKey			= m_gameKey;
		m_tabMenu.CharacterKey		= m_charaKey;
		m_tabMenu.name				= "AL_KareRoomTabMenu";
		m_tabMenu.create();

		// WAIT
		yield return 0;

		// 不要なリソースは除去する
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		// WAIT
		yield return 0;

		// ゲームキー、キャラクターキー、の取得
		// ゲームキー取得
		m_gameKey = AL_Global.GAME_KEY;
		// The keys and m_charaPath are read again from scene data before the status JSON is
		// loaded.
		m_gameKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_GAME_KEY");

		if(m_gameKey == null){
			GlobalDebugLog.Instance.error("KAREROOM SCENE DATA [GAME_KEY] is null!!", true);
		}

		// キャラクターキー取得
		m_charaKey = "CHR_DK_HIBIKI";
		m_charaKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_CHARACTER_KEY");

		if(m_charaKey == null){
			GlobalDebugLog.Instance.error("KAREROOM SCENE DATA [CHARACTER_KEY] is null!!", true);
		}

		m_rootPath	= string.Empty;
		m_charaPath = m_gameKey + "/" + m_charaKey;

		// ステータス情報（lv等）取得
		Hashtable statusJson = loadStatusJson();

		if(statusJson == null){
			GlobalDebugLog.Instance.error("statusJson null!!");
			// だめだめやん
			AL_SceneManager.Instance.nextScene("Scene_Root");
		}

		// つくもLvの取得
		int loveCnt	= (int)statusJson["love"];
		int nowLv	= 0;
		int next	= 0;

		// The loop stops at the first threshold not below the love count. Example with thresholds
		// [10, 30, 60]: love 25 stops at i = 1, so nowLv = 1 and next = 5. Love 30 matches at i =
		// 1, giving nowLv = 2 and next = 30. Love 60 or 70 reaches the last entry, giving nowLv =
		// 3 and next = 0. With an empty list, nowLv stays 0.
		for(int i = 0; i < lvMax; i++){
			int check = (int)lv_array[i];

			if(loveCnt < check){
				nowLv = i;
				next = check - loveCnt;
				break;
			}
			else if(loveCnt == check){
				nowLv = i + 1;

				if(i != (lvMax - 1)){
					next = ((int)lv_array[i + 1] - loveCnt);
				}

				break;
			}
			else{
				if(i == (lvMax - 1)){
					nowLv	= i + 1;
					next	= 0;
				}
			}
		}

		// ランクリストは0からなので+1
		nowLv++;

		// ルート生成
		m_scenarioRoot	= new GameObject("ScenarioRoot");
		m_detoRoot		= new GameObject("DetoRoot");
		m_communicationRoot	= new GameObject("CommuRoot");

		// 一つのAL_MultipleScreensManagerしかない、すべての処理であがるのでAddChildでの処理を無くしました
		m_multiScreenManager.setParent(m_scenarioRoot);
		m_multiScreenManager.setParent(m_detoRoot);
		m_multiScreenManager.setParent(m_communicationRoot);

		// WAIT	・・・・Fps制限対策
		yield return 0;

		// ステータスウィンドウ生成
		m_statusWin = new GameObject().AddComponent<AL_KareRoomStatusWindow>();
		m_statusWin.setParent(m_communicationRoot);
		m_statusWin.create();

		m_statusWin.Delegate	= this;
		m_statusWin.GameKey		= m_gameKey;
		m_statusWin.CharacterKey= m_charaKey;
		m_statusWin.LvNum		= nowLv;
		m_statusWin.NextLvNum	= next;

		// WAIT
		yield return 0;

		// トークウィンドウ生成
		m_talkWindow					= new GameObject("TalkWindowBase");
		m_talkWindow.transform.parent	= m_communicationRoot.transform;
		m_talkWindow.AddComponent<AL_KareRoomTalkWindow>();
		m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().LevelMax	= nowLv;
		m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().NowLv	= nowLv;
		m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().Delegate	= this;

		// WAIT
		yield return 0;

		// 背景生成
		Hashtable json		= loadRoomJson();

		// 部屋の大枠部分
		string bgKey		= (string)json["room_background_key"];

		GameObject bgObj	= createBG(bgKey);
		bgObj.transform.parent	= m_communicationRoot.transform;
		bgObj.name			= "BG_OBJ";
		bgObj.GetComponent<AL_UISprite>().setPosZ((float)OBJ_Z.BG);

		// WAIT
		yield return 0;

		// メニューをここで生成しておく(digeスケジュールへの対応）
		createMenu();

		// WAIT
		yield return 0;

		// KEY_KARE_ROOM_PULLDOWN_MENU_OPEN_FLGに値が入っていたら開いた状態で表示しておく（digeスケジュールへの対応）
		object openflgObj	= AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_PULLDOWN_MENU_OPEN_FLG");

		if(openflgObj == null){
			// NOP
		}
		else{
			bool	flg	= (bool)openflgObj;

			if(flg == true){
				m_pullDownComp.setMenuStatus(true);
			}
		}

		// The flag is cleared after use, so later entries to this scene start with the menu closed
		// unless it is set again.
		AL_SceneManager.Instance.clearSceneData("KEY_KARE_ROOM_PULLDOWN_MENU_OPEN_FLG");

		// タブメニューの下タブメニュー生成する
		create6tab();

		// webview
		createWebView();
		// Both web views start hidden; onTabTap shows the one for the selected tab.
		m_webviewScenario.setVisibility(false);
		m_webviewDeto.setVisibility(false);

		// モードが会話以外ならすぐ開く
		AL_KareRoomTabMenu.TAB_TYPE	tabType	= (AL_KareRoomTabMenu.TAB_TYPE)(int)AL_SceneManager.Instance.getNextSceneDataNum("KEY_KARE_ROOM_MODE");

		// A value of -1 is treated as missing mode data and falls back to SCENARIO.
		if(tabType == (AL_KareRoomTabMenu.TAB_TYPE)(-1)){
			GlobalDebugLog.Instance.error("KAREROOM SCENE DATA [TAB MODE] is null!!", true);
			tabType	= AL_KareRoomTabMenu.TAB_TYPE.SCENARIO;
		}

		// For COMMUNICATION, opening the scene and setting m_initFlg wait for a successful API
		// reply in Complete. The other tabs open right away.
		if(tabType == AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION){
			// webapiをたたく
			callAPI();
		}
		else{
			m_tabMenu.setActiveTab(tabType);

			if(m_openFlg == false){
				AL_SceneManager.Instance.open();

				// スリープ制御
				AL_Screen.setSystemSleep();

				m_openFlg = true;
			}

			// メニュー以外ならinroomは再生しない
			if(tabType != AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION){
				// A true value suppresses the one-time IN_ROOM line in Update. On the API path it
				// stays false, so the line plays on the first initialized frame.
				InRoomActEndFlg = true;
			}
			
			m_initFlg = true;
		}
	}

	//---------------------------------------------------
	/**
	 * @brief	APIをコールする
	 */
	private void callAPI(){
		// パラメータ作成
		Hashtable send_param	= new Hashtable();
		// The reply arrives in Complete through the user data delegate.
		send_param.Add(AL_webapi_UserData.APIKEY_NAME_GAME_KEY,		m_gameKey);
		send_param.Add(AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY,m_charaKey);
		
		// コール
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.ENTER_CHARACTER_ROOM, send_param);
	}
	//---------------------------------------------------
	/**
	 * @brief	webAPI-コールバック
	 */
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag){
		// ダウンロードフラグなしで実行
		if(download_flag == false){
			// Only error code 0 opens the scene. Otherwise m_initFlg stays false and Update keeps
			// returning early.
			if(error_code == 0){
				// 会話タブで開く
				m_tabMenu.setActiveTab(AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION);

				AL_SceneManager.Instance.open();

				// スリープ制御
				AL_Screen.setSystemSleep();

				m_openFlg = true;

				m_initFlg = true;
			}
		}
		// 必要だったけどApi数が減ったのでここはダウンロードフラグ使用しない
		else{
			// With the download flag set, the reply is only logged.
			GlobalDebugLog.Instance.error("Download!!");
		}
	}
	//---------------------------------------------------
	/**
	 * @brief	毎フレーム実行
	 */
	void Update(){
		if(m_initFlg == false){
			return;
		}

		// 初回のみmotionの指定
		if(InRoomActEndFlg == false){
			// The flag is set before the call, so IN_ROOM plays only once even though Update runs
			// every frame.
			InRoomActEndFlg = true;

			// INROOM読込
			playCommunication(IN_ROOM);

		}

		// byousoku 排他処理
		if(m_nowMotionIndex != -1){
			// m_nowMotionIndex holds the index returned by playMotion in playCommunication, and -1
			// means no tracked motion. Once both it and m_nowVoicePlaying (cleared by
			// voiceFinished) are clear, the block below ends the action. If onActionButtonTaped
			// set m_autoOpenFlg, the talk window reopens.
			if(m_live2DCompo.isMotionFinished(m_nowMotionIndex) == true){
				m_nowMotionIndex = -1;
			}
		}

		// 会話済み　＆　モーションが終わったら
		if((m_nowActionFlg == true)	&&
			(m_nowMotionIndex == -1)&&
			(m_nowVoicePlaying == false)){
			// 会話が終わったので会話済み状態を解除
			m_nowActionFlg = false;

			// 自動で開く場合
			if(m_autoOpenFlg == true){
				// 会話を開く
				m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().open();
				// 直後に開くので解除
				m_autoOpenFlg	= false;
				// オープンフラグON
				m_talkWindowOpen= true;
			}
		}

		// ランダム処理
		// アクション中は実行しない
		if(m_nowActionFlg == false){
			// ランダム再生用のカウンタ
			m_cnt++;
			// m_cnt grows only while no action runs. The first random motion comes after 600 idle
			// frames, then after each re-rolled interval. Random motions set no flags and are
			// skipped when the list is empty.
			if(m_cnt >= m_checkCnt){
				// 値初期化
				m_cnt = 0;
				// チェック間隔を変更する
				m_checkCnt = UnityEngine.Random.Range(BASE_CHECK_TIME_MIN, BASE_CHECK_TIME_MAX);

				// ここでランダムモーションならseは再生しない
				if(m_randomMotList.Count != 0){
					// モーションを再生
					m_live2DCompo.playMotion(m_randomMotList[UnityEngine.Random.Range(0, m_randomMotList.Count)]);
				}
			}
		}

		// トーク開いていたらタッチしない
		if(m_talkWindowOpen == true){
			// Touches are handled only when the talk window is closed, the COMMUNICATION tab is
			// shown, Live2D is loaded and the pull-down menu is not open.
			return;
		}

		// タブのステータスが[COMMUNICATION]なら以下処理を実行する
		if(m_tabMenu.getNowTabType() != AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION){
			return;
		}

		// ロード前
		if(m_live2DObject == null){
			return;
		}

		// ロード後
		if(m_pullDownComp.status == AL_PullDownMenu.STATUS.OPEN){
			return;
		}

		// アクション後の待ち時間を減らす
		if(this.m_actionWaitTime > 0)
		{
			// The countdown runs only past the checks above, so it pauses while the talk window is
			// open or another tab is shown.
			this.m_actionWaitTime -= Time.deltaTime;
		}

		// Every path in the loop ends with break, so only the first ended touch in a frame is
		// handled.
		foreach(Vector2 vec in AL_Touch.getTouchesEnded()){
			// 会話中にタッチされたら会話を止める
			if(m_nowActionFlg == true){
				// 会話を停止
				AL_SoundManager.Instance.stopVoice();
				// idolに戻す
				m_live2DCompo.playIdleMotion();
				// 口の動きを停止
				m_live2DCompo.stopMouthMotion();

				// 値をリセット
				m_nowMotionIndex	= -1;
				// m_nowActionFlg stays true here. On the next frame, Update sees the index at -1
				// and the voice flag false, so it ends the action and reopens the talk window if
				// auto-open was set.
				m_nowVoicePlaying	= false;

				// やられ対策*1
				m_actionWaitTime = DEFAULT_ACTION_WAIT_TIME;
				// Touches are blocked for one second after an interruption.
				break;
			}

			if(m_actionWaitTime > 0){
				//待ち時間中はタップしてもダメ
				break;
			}

			// hitTest returns a draw id or null. DRAW_DATA_ID[0] plays the face line and [1] the
			// body line. Any other id is recorded in hit but plays nothing.
			string ret = m_live2DObject.GetComponent<AL_AdventureLive2D>().hitTest(vec);

			// 当りがあったら
			if (ret != null ) {
				hit = ret;
				if (ret.CompareTo(AL_LAppModelWrapperBase.DRAW_DATA_ID[0]) == 0) {
					// 顔を触った場合
					play = TOUCH_FACE;
					playCommunication(TOUCH_FACE);
				} else if (ret.CompareTo(AL_LAppModelWrapperBase.DRAW_DATA_ID[1]) == 0) {
					// 体を触った場合
					play = TOUCH_BODY;
					playCommunication(TOUCH_BODY);
				}
			} else {
				hit = "OFF";
				play = "none";
			}
			break;//最初のタッチのみ処理する
		}
	}

	/**
	 * @brief	ステータスjsonファイルを読み込む
	 */
	private Hashtable loadStatusJson(){
		// Reads "character.status/G/C/header.json". _Start reads its "love" value.
		string dir		= m_rootPath + CHARACTER_STATUS + m_charaPath; // ゲームキー、キャラクターキー

		return loadJsonDownload(dir + "/header.json");
	}
	//---------------------------------------------------
	/**
	 * @brief	キャラクターjsonファイルを読み込む
	 */
	private Hashtable loadCharacterJson(){
		// Reads "character/G/C/header.json", which supplies "love_levels" and "full_name".
		string dir		= m_rootPath + CHARACTER + m_charaPath; // ゲームキー、キャラクターキー

		return loadJsonDownload(dir + "/header.json");
	}
	//---------------------------------------------------
	/**
	 * @brief	部屋のjsonファイル
	 */
	private Hashtable loadRoomJson(){
		string dir		= m_rootPath + "character.room/" + m_charaPath; // ゲームキー、キャラクターキー

		return loadJsonDownload(dir + "/header.json");
	}
	//---------------------------------------------------
	/**
	 * @brief	live2d の生成
	 */
	private void createLive2D(string live2D_JsonKey){
		// Reads "room_live2d/G/C/<key>/header.json". On a null JSON or a failed model load, the
		// method returns and m_live2DCompo stays unset.
		Hashtable json	= loadLive2DJson(m_charaPath + "/" + live2D_JsonKey + "/");

		if(json == null){
			return;
		}

		// 情報取得
		string model		= (string)json["live2d_model_key"];
		m_defaultMotKey		= (string)json["common_motion_key"];
		m_defaultSoundKey	= (string)json["common_sound_key"];

		float LIVE2D_TEXTURE_SIZE = 1024f;
		float LIVE2D_FRAME_SIZE = 2048f;

		// The model is loaded with a 2048 frame size and a 1024 texture size.
		m_live2DObject		= AL_AdventureResourceLoadManager.loadLive2D
			(model, (int)LIVE2D_FRAME_SIZE, (int)LIVE2D_TEXTURE_SIZE);

		// live2dの読み込みに失敗
		if(m_live2DObject == null){
			return;
		}

		// LIVE2D設定
		const float LIVE2D_SIZE = 1.1f;
		m_live2DObject.transform.parent	= m_communicationRoot.transform;
		m_live2DObject.GetComponent<AL_AdventureLive2D>().setScale(LIVE2D_SIZE);
		// Centers the scaled 1024-wide texture. With a virtual width of 720, xpos = 360 - 1024 *
		// 1.1 / 2 = -203.2.
		float xpos = AL_Screen.vScreenWidth / 2 - LIVE2D_TEXTURE_SIZE * LIVE2D_SIZE / 2f;

		// キャラクターの高さです
		const float LIVE2D_YPOS = 290f;
		m_live2DObject.GetComponent<AL_AdventureLive2D>().setPos(xpos, LIVE2D_YPOS);

		m_live2DObject.GetComponent<AL_AdventureLive2D>().setPosZ((float)OBJ_Z.LIVE2D);
		m_live2DObject.GetComponent<AL_AdventureLive2D>().setAnchor(0.5f, 0f);

		// live2dコンポーネント
		GameObject live2dModelWrapper = m_live2DObject.transform.FindChild("Live2DModelObject").gameObject;
		// The playable component sits on the "Live2DModelObject" child. playCommunication and
		// Update call it for motions.
		m_live2DCompo = live2dModelWrapper.GetComponent<AL_LAppModelWrapperBase>();

		// シンプルスプライトに設定
		m_live2DObject.GetComponent<AL_AdventureLive2D>().Live2dCompo	= m_live2DCompo;

		// 待機再生リスト生成
		object num	= json["idol_motion_key"];
		// Each idle key is turned into a motion path by createMotPath. With IdleMotRandomFlg set
		// below, the component picks among these itself.
		if(num != null){
			// 配列型に変換
			ArrayList numArray = (ArrayList)num;
			int numMax = numArray.Count;

			for(int i = 0; i < numMax; i++){
				// 起動時再生リストに追加
				m_live2DCompo.addIdleMotion(createMotPath((string)numArray[i]));
			}
		}

		// ランダム再生リスト生成
		num	= json["random_motion_key"];
		// These paths feed the random playback in Update.
		if(num != null){
			// 配列型に変換
			ArrayList numArray = (ArrayList)num;
			int numMax = numArray.Count;

			for(int i = 0; i < numMax; i++){
				// ランダム再生リストに追加
				m_randomMotList.Add(createMotPath((string)numArray[i]));
			}
		}

		// ランダム再生設定
		m_live2DCompo.IdleMotRandomFlg = true;
	}

	//---------------------------------------------------
	/**
	 * @brief	live2d用json
	 */
	private Hashtable loadLive2DJson(string key){
		string path = m_rootPath + "room_live2d/" + key;

		return loadJsonDownload(path + "header.json"); // ゲームキー、キャラクターキー
	}
	//---------------------------------------------------
	/** make path
	 * @brief	
	 */
	private string createMotPath(string key){
		// For example, "abc" becomes "live2d_motion/abc/motion.mtn", the same shape
		// playCommunication builds for line motions.
		string path	= "live2d_motion/";
		path		+= key;
		path		+= "/motion.mtn";

		return path;
	}
	//---------------------------------------------------
	/**
	 * @brief	背景生成
	 */
	private GameObject createBG(string key){
		GameObject bg	= loadSimpleSpriteDownload(key);

		float width		= bg.GetComponent<AL_UISprite>().getSize().x;

		// Centers the sprite horizontally and places its top below the header, the tab menu and a
		// further 46 units. This is why the tab menu must exist before createBG.
		float x			= (m_multiScreenManager.getVirtualScreenWidth() - width) / 2f;
		float y			= -(m_tabMenu.getHeight() + 46f + HEADER_BASE_HEIGHT);

		bg.GetComponent<AL_UISprite>().setPos(x, y);

		return bg;
	}
	//---------------------------------------------------
	/**
	 * @brief	ヘッダ生成
	 */
	private GameObject createHeader(string characterName){
		GameObject headerRoot = new GameObject("menuHeader");

		// ここで親を明示しておかないと、ヘッダーが常に前面に出てくる様に見えてしまう。
		m_multiScreenManager.setParent(headerRoot);

		AL_MenuHeader headerCompo			= headerRoot.AddComponent<AL_MenuHeader>();

		headerRoot.transform.localScale		= new Vector3(1f, 1f, 1f);
		headerRoot.transform.localPosition	= new Vector3(0f, 0f, 0f);

		headerCompo.enableLeftButton		= true;
		// The left button returns to character selection through pressedHeaderBackButton.
		headerCompo.onLeftButtonPressed		= new AL_MenuHeader.pressedFunc(pressedHeaderBackButton);
		headerCompo.title					= characterName;

		return headerRoot;
	}
	//---------------------------------------------------
	/**
	 * @brief	メニューを作る
	 */
	private void createMenu(){

		GameObject meneRoot			= new GameObject("menu");
		meneRoot.transform.parent	= m_communicationRoot.transform;
		meneRoot.transform.localScale	= new Vector3(1f, 1f, 1f);
		m_pullDownComp				= meneRoot.AddComponent<AL_PullDownMenu>();

		// Creates three buttons, whose positions follow the MENU_TYPE order.
		m_pullDownComp.create(	"KareRoom/Texture/kareRoomUI", 
								3,
								new Vector2(0, 170), 
								new Vector2(186, 140),
								new Vector2(186, 112),
								new Vector2(186, 112)
							);

		m_pullDownComp.position		= new Vector2(522, -230);
		m_pullDownComp.depth		= 12f;

		// アルバムNEWバッジ更新
		int albumBadgeNumber = AL_BadgeCalcManager.getNewAlbumCount(m_charaKey);
		// The album button shows the count of new album items for this character.
		m_pullDownComp.setBadgeNumber		((int)MENU_TYPE.ALBUM, albumBadgeNumber);
		m_pullDownComp.defaultBadgeColor	= AL_Badge.Color.Blue;


		// With this delegate set, the open, close and button callbacks below fire.
		m_pullDownComp._delegate	= this;
	}
	//---------------------------------------------------
	/**
	 * @brief	部屋下のタブ（会話、親密度　ー　トーク　ウィンドウ隣接）
	 */
	private void create6tab(){
		GameObject obj			= new GameObject("6Tab");

		m_6TabComp				= obj.AddComponent<AL_6Tab>();

		// 画面下に出現させなければいけないので(位置調整は見た目の位置)
		obj.transform.localPosition	= new Vector3(0, -(AL_Screen.vScreenHeight - m_6TabComp.height - AL_Screen.extra4SHeight), -900f);
		obj.transform.localScale= new Vector3(1f, 1f, 1f);
		m_multiScreenManager.setParent(obj);
	}
	//---------------------------------------------------
	/**
	 * @brief	ステータスウィンドウ生成
	 */
	private void createStatusWindow(){
		GameObject obj			= new GameObject("StatusWindow");
		// The object is created under the communication root but has no component added here.
		obj.transform.parent	= m_communicationRoot.transform;
	}
	//---------------------------------------------------
	/**
	 * @brief	会話再生
	 */
	private void playCommunication(string typeStr){
		// NowLv was set from the computed love level in _Start and selects the level folder for
		// the line.
		int level					= m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().NowLv;
		string path					= m_rootPath + ROOM_COMMUNICATION + m_charaPath + typeStr + "/" + level + "/header.json";
		Hashtable json				= loadJsonDownload(path); // ゲームキー、キャラクターキー

		// 有効データのチェック
		if(json == null){
			GlobalDebugLog.Instance.error("JsonFile Not Found!!! : " + path);
			return;
		}

		ArrayList comuArray			= (ArrayList)json["communications"];

		// 台詞情報
		int listMax					= comuArray.Count;

		// 抽選対象リスト
		List<int> randomNumList		= new List<int>();
		// An entry becomes a candidate only if it passes the date range, the time-of-day range and
		// the weekday mask.
		for(int i = 0; i < listMax; i++){
			Hashtable hash			= (Hashtable)comuArray[i];

			string start			= (string)hash["begin_date"];
			string end				= (string)hash["end_date"];

			// 日付の範囲外
			if(AL_TimeUtil.RangeCheck(start, end) == false){
				continue;
			}

			string startTime		= (string)hash["begin_time"];
			string endTime			= (string)hash["end_time"];

			// 時間の範囲外
			if(AL_TimeUtil.RangeCheckTime(startTime, endTime) == false){
				continue;
			}

			int weekNum				= (int)hash["week"];
			var time				= DateTime.Now;
			// DayOfWeek runs from Sunday = 0, so Sunday gives 1 and Saturday gives 64. A week
			// value of 62 (Monday to Friday) ANDed with 64 gives 0, so the entry is skipped on
			// Saturday.
			int nowWeek				= 0x01 << (int)time.DayOfWeek;

			// 指定曜日ではない
			if((weekNum & nowWeek) == 0){
				continue;
			}

			// 選抜処理
			randomNumList.Add(i);
		}

		// 乱数チェック 要素が無くても構わない
		int random				= -1;

		// デフォルトのモーションで再生フラグ
		string moPath					= m_defaultMotKey;
		string sPath					= m_defaultSoundKey;

		// One candidate is drawn at random. With none, the common motion and sound keys from
		// createLive2D are used.
		if(randomNumList.Count != 0){
			random						= UnityEngine.Random.Range(0, randomNumList.Count);

			// 確定したIndex
			int rIndex					= randomNumList[random];
			Hashtable hash				= (Hashtable)comuArray[rIndex];

			moPath						= (string)hash["motion_key"];
			sPath						= (string)hash["sound_key"];
		}
		// 抽選対象が無い場合はデフォルト再生を行う

		// live2dが無ければ再生しない
		if(this.m_live2DCompo == null)
		{
			// Without a Live2D component nothing plays, not even the voice, and the action flags
			// keep their values.
			return;
		}

		// モーションと状態変化（play or end）
		m_nowMotionIndex				= m_live2DCompo.playMotion(m_rootPath + "live2d_motion/" + moPath + "/motion.mtn");
		// voiceFinished clears m_nowVoicePlaying when the voice ends. Update ends the action once
		// the motion has finished too.
		AL_SoundManager.Instance.playVoice(sPath, voiceFinished);
		m_nowVoicePlaying				= true;

		// アクション中に変更
		m_nowActionFlg					= true;

	}
	//---------------------------------------------------
	/**
	 * @brief	WEBVIEW生成
	 */
	private void createWebView(){
		// The frame starts 230 units down and is 720 wide, filling the rest of 1280 above the
		// bottom tabs. With a 100-unit tab bar, for example, the height is 950.
		Rect frame	= new Rect(0, 230, 720, 1280 - (230 + m_6TabComp.height));

		// パラメータ作成
		Hashtable data	= new Hashtable();

		data.Add("game_key", 	m_gameKey);
		data.Add("character_key",m_charaKey);

		// URL作成
		string url					= AL_Webview.MakeURL("web/character_rendezvous", data);

		m_webviewDeto				= new AL_Webview();
		m_webviewDeto.Create(url, frame, m_multiScreenManager.screenScale);
		m_webviewDeto._delegate		= this;

		string url2					= AL_Webview.MakeURL("web/character_detail", data);

		m_webviewScenario			= new AL_Webview();
		m_webviewScenario.Create(url2,  frame, m_multiScreenManager.screenScale);
		m_webviewScenario._delegate	= this;
	}
	//---------------------------------------------------
	/**
	 * @brief	会話終了後にＦｌａｇを落とす
	 */
	private void voiceFinished(){
		m_nowVoicePlaying = false;
	}
	//---------------------------------------------------
	/** 	歓談ウィンドウの関数
	 * @brief	アクションボタンが押されたら
	 */
	public void onActionButtonTaped(string indexStr){
		// An index of "2" becomes "/TALK_2". The key is kept until onCloseFinished plays it, and
		// the talk window then reopens automatically.
		m_actionKey = TALK_BASE + indexStr;
		m_actionKey = "/" + m_actionKey;

		// 自動で開く
		m_autoOpenFlg = true;
	}
	//---------------------------------------------------
	/**
	 * @brief	閉じるボタンが押されたら
	 */
	public void onCloseButtonTaped(){
		// With the key cleared, the next onCloseFinished plays nothing.
		m_actionKey = string.Empty;
	}
	//---------------------------------------------------
	/**
	 * @brief	タブメニューのコールバック
	 * @param	delegateで呼んでいるので引数は固定
	 */
	public void onTabTap(AL_KareRoomTabMenu.TAB_TYPE type){

		// The communication root is active only on the COMMUNICATION tab, so Live2D, the menu and
		// the windows hide on other tabs.
		m_communicationRoot.SetActive(type == AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION);

		switch(type){
		case AL_KareRoomTabMenu.TAB_TYPE.SCENARIO:
			m_detoRoot.SetActive(false);
			m_scenarioRoot.SetActive(true);
			m_webviewDeto.setVisibility(false);
			m_webviewScenario.setVisibility(true);

			// 会話の終了処理
			onCloseButtonTaped();
			// Leaving the communication tab drops any queued action and closes the talk window at
			// once.
			m_autoOpenFlg = false;
			m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().closeNotime();
			break;
		case AL_KareRoomTabMenu.TAB_TYPE.DETO:
			m_scenarioRoot.SetActive(false);
			m_webviewScenario.setVisibility(false);
			m_webviewDeto.setVisibility(true);

			m_detoRoot.SetActive(true);

			// 会話の終了処理
			onCloseButtonTaped();
			m_autoOpenFlg = false;
			m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().closeNotime();
			break;
		// Returning to communication hides both web views; the talk window's state is left as it
		// was.
		case AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION:
			m_scenarioRoot.SetActive(false);
			m_detoRoot.SetActive(false);
			m_webviewScenario.setVisibility(false);
			m_webviewDeto.setVisibility(false);
			break;
		}
	}

	//---------------------------------------------------
	/**
	 * @brief	headerのコールバック
	 */
	public void pressedHeaderBackButton(){
		// The character key is handed to the selection scene before it is entered.
		AL_SceneManager.Instance.setSceneData("KEY_CHARACTER_SELECT_ROOM_CHARACTER_KEY", m_charaKey);
		AL_SceneManager.Instance.nextScene("CharacterSelectRoom");
	}

	//---------------------------------------------------
	/**
	 * @brief	ステータスウィンドウコールバック
	 */
	public void tapStatusWindow(){
	}

	//---------------------------------------------------
	/**
	 * @brief	PullDownMenuのコールバック
	 * @param	delegateで呼んでいるので引数は固定
	 */
	public void pullDownMenuOnButtonPressed(AL_PullDownMenu menu, int index){
		AL_SoundManager.Instance.playOK();

		switch(index){
		case (int)MENU_TYPE.TALK:
			// Setting m_talkWindowOpen stops touch handling in Update until onCloseFinished clears
			// it.
			m_talkWindowOpen = true;
			m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().open();
			// pull down の状態を閉じる
			m_pullDownComp.closeMenu();
			break;
		case (int)MENU_TYPE.PRESENT:
			AL_SceneManager.Instance.nextScene("Scene_KareRoomPresent");
			break;
		case (int)MENU_TYPE.ALBUM:
			AL_SceneManager.Instance.nextScene("Scene_KareRoomAlbum");
			break;
		}
	}

	// 会話オープン完了時に呼ばれる
	public void onOpenFinished()
	{
	}

	// 会話クローズ完了時に呼ばれる
	public void onCloseFinished()
	{
		// トークウィンドウオープンフラグ降ろす
		m_talkWindowOpen = false;

		// アクションキーがある場合は会話を始める
		if(m_actionKey.Length != 0){
			// This is where a line queued by onActionButtonTaped starts, once the talk window has
			// fully closed.
			playCommunication(m_actionKey);
		}
	}

	/// <summary>
	/// Opening the menu drops any queued action and turns off auto-open, so the talk window's close
	/// does not start a line.
	/// </summary>
	public void pullDownMenuOnBeginOpen(AL_PullDownMenu menu){
		AL_SoundManager.Instance.playOK();
		m_actionKey = string.Empty;
		m_talkWindow.GetComponent<AL_KareRoomTalkWindow>().close();
		m_autoOpenFlg = false;
	}

	//---------------------------------------------------
	/**
	 * @brief	pulldownメニューが閉じ始める時に呼ばれる
	 */
	public void pullDownMenuOnBeginClose(AL_PullDownMenu menu){
		// タブを押して閉じた場合は、効果音を鳴らす
		if(menu.tabPressed == true)
			AL_SoundManager.Instance.playNG();
	}

	public void pullDownMenuOnOpenFinish(AL_PullDownMenu menu){
	}

	public void pullDownMenuOnCloseFinish(AL_PullDownMenu menu){
	}

	/// <summary>
	/// URL
	/// </summary>
	/// <param name="url">URL</param>
	public void url(string url)
	{
		// The URL reported by a web view is handed to the command handler and run at once.
		AL_webapi_Command.Instance.setCommand(url);
		AL_webapi_Command.Instance.CommandAction();
	}
	//----------

	/// <summary>
	/// 閉じる
	/// </summary>
	public void close()
	{

	}

}
