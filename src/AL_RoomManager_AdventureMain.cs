/*
 * Runs the story scene. _Start reads the hand-off keys from the scene manager, loads the scenario
 * header and script, and builds the object manager, log, text window, pull-down menu and scenario
 * components; it then either restores a save or issues the first command. Each frame, Update
 * drives the window animation, touches, auto mode and skip mode, and each of these advances the
 * story through getCommand. getCommand takes a command block from the scenario, shows its text and
 * queues its commands, which nextCommand feeds one at a time to the object manager. Delegate
 * callbacks such as nextCommand, endProcess, startButtonMode and the start/end pairs set the mode
 * flags that getCommand checks before it advances. When no block is left, a finish-scenario API
 * call is made, and Complete deletes the save data and leaves the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Core;

using UnityEngine;

public class AL_RoomManager_AdventureMain : AL_RoomManager, AL_ScenarioTextViewDelegate, AL_AdventureObjectManagerDelegate, AL_AdventureLogManagerDelegate, AL_PullDownMenuDelegate, AL_webapi_UserDataDelegate
{
	/// <summary>
	/// m_adventureType becomes STILL only when the previous scene was the album full-screen scene;
	/// otherwise it keeps the default, NORMAL.
	/// </summary>
	private enum ADV_TYPE
	{
		NORMAL,
		STILL,
	}

	/// <summary>
	/// Seconds that auto mode waits, once the text view reports TEXT_DRAW_END or WAIT, before
	/// Update calls getCommand. A playing voice holds it past this time.
	/// </summary>
	public const float AUTO_WAIT_TIME = 2.0f;

	//	プルダウン系
	private const int MENU_OPEN_X		= 545;
	private const int MENU_BUTTON_SIZE	= 56;
	/// <summary>
	/// The order must match the index passed to pullDownMenuOnButtonPressed, which casts the int
	/// straight to this enum; index 1 is LOG, for example. Reordering changes which action a button
	/// triggers.
	/// </summary>
	private enum MENU_BUTTON_TYPE
	{
		AUTO = 0,
		LOG,
		SETTING,
		HELP,
		STOP,
	};


	/// <summary>
	/// Built in _Start as GAME_KEY + CHARACTER_KEY + SCENARIO_KEY with no separator ("g1", "c2",
	/// "s3" give "g1c2s3"). It locates the select-history file and the variable file.
	/// </summary>
	private string m_saveKey		= string.Empty;				//	シナリオ用Save検索データのキー
	private string GAME_KEY			= string.Empty;				//	ゲームキー
	private string CHARACTER_KEY	= string.Empty;				//	キャラキー
	private string SCENARIO_KEY		= string.Empty;				//	シナリオキー

	/// <summary>
	/// Load substitutes this for an empty key, so data the menu saved under it can be found again.
	/// </summary>
	private const string DEFAULT_CHARACTER_KEY	= "CHARACTER_KEY_NONE";				//	スキップ時、途中終了時キャラキーが無い場合、この値をSaveKeyに使用する
	private string TARGET_KEY		= string.Empty;				//	シナリオにかかわるキー


	//-----------
	//	シナリオ制御
	//-----------
	private AL_AdventureObjectManager	m_objectManager;			//	オブジェクトマネージャー
	private AL_Scenario					m_scenarioCompo;			//	シナリオ（スクリプト）
	private AL_ScenarioTextView			m_scenarioTextViewCompo;	//	テキスト表示
	private AL_TextView					m_nameTextViewCompo;		//	キャラクター名テキスト表示
	private AdventureSaveLoadManager	m_saveLoadManager;			//	セーブ＆ロード管理

	//-----------
	//	シナリオを流し込み
	//-----------
	private List<AL_SFR_S_Command>		m_nowCommandList			= new List<AL_SFR_S_Command>();	//	現在の進行用コマンド

	/// <summary>
	/// Set the first time the command queue runs empty, so the open coroutine runs only once per
	/// scene.
	/// </summary>
	private bool	m_sceneOpenFlg									= false;					//	真実の口用遷移
	/// <summary>
	/// Set when _nextCommand starts the text drawing and cleared by the draw-ended callback. While
	/// it or m_processFlg is true, getCommand finishes drawing instead of advancing.
	/// </summary>
	private bool	m_textDrawFlg									= false;					//	テキスト表示中
	/// <summary>
	/// Set when getCommand takes a block. Cleared by endProcess or at the end of drawAll.
	/// </summary>
	private bool	m_processFlg									= false;					//	シナリオ進行中

	/// <summary>
	/// Set by startButtonMode, and by Load when saved buttons are restored; cleared in
	/// onSelectButtonDown. While true, getCommand does nothing and a touch does not cancel auto
	/// mode.
	/// </summary>
	private bool 	m_buttonMode									= false;					//	ボタン作成中
	private bool	m_transitionMode								= false;					//	遷移演出中
	private bool 	m_moviePlayMode									= false;					//	ムービー再生中
	
	private bool m_menuOpenFlg										= false;					//	下部設定
	private bool m_logMode											= false;					//	ログ作成中

	private bool	m_autoMode										= false;					//	オートモード
	/// <summary>
	/// Grows by deltaTime in Update and is reset to 0 by every getCommand call.
	/// </summary>
	private float	m_autoWaitTime									= 0.0f;						//	オートモードの次送り用時間

	private bool 	m_voiceMode										= false;					//	ボイス再生中
	
	private bool	m_apiMode										= false;					//	API処理中
	private bool	m_skipMode										= false;					//	スキップモード
	/// <summary>
	/// Flipped every frame in skip mode, so getCommand runs on every second frame.
	/// </summary>
	private bool	m_skipFlg										= false;					//	スキップ処理用

	private UnityEngine.GameObject m_parentObj;													//	親画面

	//-----------
	//	ウィンドウ制御
	//-----------
	private GameObject			m_textWindowBase;												//	テキストウィンドウ
	private AL_AdventureObj		m_textWindowComp	= null;
	private AL_AdventureObj		m_nameWindowComp	= null;
	private AL_AdventureObj		m_nextCursorComp	= null;
	private AL_AdventureObj		m_autoComp			= null;
	private AL_AdventureTextWindowLoader	m_textWindowCompo = null;
	private bool				m_drawNameFlg		= false;
	/// <summary>
	/// State of the show/hide animation of the text window. nowHidden holds the state from before
	/// an animation, and moveTextWindowEnd flips it when the animation ends.
	/// </summary>
	private WindowDrawProcess	m_winProcess;
	
	//-----------
	//	メニュー制御
	//-----------
	private AL_PullDownMenu		m_pullDownComp		= null;										//	下部設定画面
	
	
	//-----------
	//	ログ
	//-----------
	private AL_AdventureLogManager	m_logManegerCompo;												//	ログ管理

	private ADV_TYPE		m_adventureType;

	/// <summary>
	/// Save, Load and the getters Load uses all go through this instance.
	/// </summary>
	private AdventureSaveLoadManager	m_adventureSaveLoadManager 	= new AdventureSaveLoadManager();
	private bool					errorFlg;						//	エラー発生
	/// <summary>
	/// Set only at the end of _Start; until then Update returns at once, so per-frame code never
	/// touches components that are still missing.
	/// </summary>
	private bool 					m_initFlg;						//	初期化用

	private bool m_firstCommandFlg;

	/// <summary>
	/// When true, getCommand returns right after resetting the auto timer.
	/// </summary>
	private bool m_debugLogMode;
	/// <summary>
	/// Copied from block.needSaving in getCommand. The save runs once the block's queued commands
	/// are used up (in _nextCommand or at the end of drawAll) and the flag is then cleared.
	/// </summary>
	private bool m_saveFlg;

	/// <summary>
	/// Drops the references held by this component; the GameObjects created in _Start are not
	/// destroyed here.
	/// </summary>
	private void OnDestroy()
	{
		m_nowCommandList		= null;
		m_objectManager			= null;
		m_scenarioCompo			= null;
		m_scenarioTextViewCompo	= null;
		m_nameTextViewCompo		= null;
		m_saveLoadManager		= null;
		m_parentObj				= null;
		m_textWindowBase		= null;
		m_textWindowComp		= null;
		m_nameWindowComp		= null;
		m_nextCursorComp		= null;
		m_autoComp				= null;
		m_textWindowCompo		= null;
		m_pullDownComp			= null;
		m_logManegerCompo		= null;
		m_nowCommandList		= null;
	}

	/// <summary>
	/// For gameKey "g" and scenarioKey "s", the local path is "g/s/header.json", resolved under the
	/// scenario package.
	/// </summary>
	private string 	createScenarioPath( string gameKey, string scenarioKey )
	{
		string localPath = gameKey + "/" + scenarioKey + "/header.json";
		return AL_AdventureResourceLoadManager.createPath (AL_Global.PackageType.scenario, localPath);
	}

	/// <summary>
	/// For scriptKey "k", the local path is "k/script.txt", resolved under the scenario_script
	/// package.
	/// </summary>
	private string createScriptPath( string scriptKey )
	{
		string localPath = scriptKey + "/script.txt";
		return AL_AdventureResourceLoadManager.createPath (AL_Global.PackageType.scenario_script, localPath);
	}


	// ===========================================================
	//	初期化処理
	// ===========================================================

	private void Start() 
	{
		//	COROUTINEスタート
		StartCoroutine ("_Start");
		// _Start builds the scene over several frames while the sleep coroutine runs alongside it.
		StartCoroutine ("_SetSleepModeType" );
	}

	/// <summary>
	/// Set by every call to setSkipMode or setAutoMode, so the delayed reset below does not
	/// override a sleep setting that auto or skip mode has already chosen.
	/// </summary>
	bool m_sleepModeChangeFlg = false;
	/// <summary>
	/// After 10 seconds, restores normal system sleep, but only if neither auto nor skip mode has
	/// been toggled meanwhile.
	/// </summary>
	IEnumerator _SetSleepModeType()
	{
		yield return new WaitForSeconds (10.0f);
		if (m_sleepModeChangeFlg == false) {
			AL_Screen.setSystemSleep();
		}
	}


	/// <summary>
	/// Yields one frame between steps to spread the work. The order matters: the text view and the
	/// scenario must exist before Load or getCommand runs, and the caches are cleared before unused
	/// assets are unloaded and collected.
	/// </summary>
	private IEnumerator _Start()
	{
		AL_CommonResource.clearCache();
		AL_MyRoomResource.clearCache();

		yield return 0;

		AL_AdventureResourceLoadManager.releaseCache();

		yield return 0;

		//	Resourceのキャッシュ回収
		Resources.UnloadUnusedAssets ();
		GC.Collect();

		yield return 0;

		GlobalDebugLog.Instance.log("--- AdventureMain Start ---");
		
		Application.targetFrameRate = 30;		//	フレームレート設定
		
		// ------------
		// 引き継ぎデータ
		// ------------
		string nowUI = "ADV_UI_001";
		
		// Only the album full-screen scene changes the adventure type; every other previous scene
		// leaves it NORMAL.
		string prevScene = AL_SceneManager.Instance.getPrevSceneName ();
		
		switch( prevScene )
		{
		case "Scene_KareRoomAlbumEventFullScreen":	m_adventureType = ADV_TYPE.STILL;		break;
		}
		
		// Each hand-off value is read and then cleared, so a later entry into this scene does not
		// reuse it. When LocalFlg is true, the header is skipped and the script is loaded from
		// "script.txt".
		object localFlgObj = AL_SceneManager.Instance.getNextSceneData("LocalFlg");
		bool localFlg = false;
		if ( localFlgObj != null ){	localFlg = (bool)localFlgObj;	}
		AL_SceneManager.Instance.clearSceneData("LocalFlg");
		
		// A missing entry gives null. The later null-or-empty checks on CHARACTER_KEY handle that,
		// and the concatenation for m_saveKey treats null as empty.
		this.GAME_KEY		= (string)AL_SceneManager.Instance.getNextSceneData("GAME_KEY");			//	引き継ぎデータ
		this.CHARACTER_KEY	= (string)AL_SceneManager.Instance.getNextSceneData("CHARACTER_KEY");		//	引き継ぎデータ
		this.SCENARIO_KEY	= (string)AL_SceneManager.Instance.getNextSceneData("SCENARIO_KEY");		//	引き継ぎデータ
		this.TARGET_KEY		= (string)AL_SceneManager.Instance.getNextSceneData("TARGET_KEY");			//	引き継ぎデータ

		AL_SceneManager.Instance.clearSceneData("GAME_KEY");
		AL_SceneManager.Instance.clearSceneData("CHARACTER_KEY");
		AL_SceneManager.Instance.clearSceneData("SCENARIO_KEY");
		AL_SceneManager.Instance.clearSceneData("TARGET_KEY");

		//	セーブ用
		this.m_saveKey		= this.GAME_KEY + this.CHARACTER_KEY + this.SCENARIO_KEY;



		// -------------
		//	シナリオ開始
		// -------------
		string scenarioPath		= this.createScenarioPath (this.GAME_KEY, this.SCENARIO_KEY);
		string scriptPath		= string.Empty;
		
		if( localFlg != true )
		{
			// If the header cannot be read, errorFlg keeps Update idle and the scene goes back to
			// the character room at once.
			Hashtable json			= AL_AdventureResourceLoadManager.loadHashtable( scenarioPath );
			if( json == null )
			{
				errorFlg			= true;
				adventureEnd();
				yield break;		
			}
			// start_script_key names the script folder that createScriptPath turns into a path.
			string scriptkey				= (string)json["start_script_key"];
			GlobalDebugLog.Instance.log("scriptkey : " + scriptkey, true);
			scriptPath						= this.createScriptPath (scriptkey);
			GlobalDebugLog.Instance.log("scriptPath : " + scriptPath);
		}

		//	カメラの用意
		GameObject camera						= GameObject.Find("UI Root (2D)/Camera");
		
		//	オブジェクトマネージャー
		m_objectManager							= new GameObject ("AdventureObjectManager").AddComponent<AL_AdventureObjectManager>();
		m_objectManager.init (camera, nowUI);
		m_objectManager.GameKey					= this.GAME_KEY;
		m_objectManager.CharacterKey			= this.CHARACTER_KEY;
		m_objectManager.ScenarioKey				= this.SCENARIO_KEY;
		m_parentObj								= GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/screen_parent");			//	親用のObj
		m_objectManager.ParentObj				= m_parentObj;
		// Buttons made by the object manager report to this component's GameObject, and other
		// events reach it through the Delegate interface.
		m_objectManager.ButtonCallbackObj		= this.gameObject;												//	ボタンのコールバック用オブジェクト
		m_objectManager.Delegate				= this;																//	ボタンのコールバック用オブジェクト

		//	セーブロードオブジェクト作成
		GameObject saveLoadObj					= new GameObject ("SaveLoadManager");
		m_saveLoadManager						= saveLoadObj.AddComponent<AdventureSaveLoadManager>();
		Memory.show = false;

		yield return 0;
		
		//	ログ作成
		GameObject logManager					= new GameObject ("LogManager");
		m_logManegerCompo						= logManager.AddComponent<AL_AdventureLogManager>();
		m_logManegerCompo.Delegate				= this;

		yield return 0;

		// The log view is built now but stays hidden until the LOG menu button shows it; m_logMode
		// stays false until then.
		GameObject logObj						= m_logManegerCompo.create ( nowUI );
		m_objectManager.setParent ( logObj );

		yield return 0;

		m_logMode								= false;
		m_logManegerCompo.setHidden ( true );

		//	テキストウィンドウ作成
		GameObject textWindowManager			= new GameObject ("TextWindowManager");
		m_textWindowCompo						= textWindowManager.AddComponent<AL_AdventureTextWindowLoader>();
		m_textWindowCompo.create ( nowUI );
		m_textWindowBase						= m_textWindowCompo.TextWindowBase;
		m_objectManager.setParent ( m_textWindowBase );

		yield return 0;

		//	テキストウィンドウ
		GameObject textWindow					= m_textWindowCompo.TextWindow;
		textWindow.name							= "TextWindow";
		m_textWindowComp						= textWindow.GetComponent<AL_AdventureObj>();
		m_textWindowComp.setAlpha ( 1.0f );

		// The window starts shown, with no animation running.
		this.m_winProcess.nowHidden		= false;
		this.m_winProcess.nowProcess	= false;
		m_objectManager.setTextView( textWindow );

		yield return 0;

		//　テキスト表示
		float speed					= 0.5f;
		
		// While TEXT_FIRST_FLG reads 0 (also GetInt's result for a missing key), the stored
		// TEXT_SPEED is ignored and 0.5 is used.
		int speedInit 				= UnityEngine.PlayerPrefs.GetInt("TEXT_FIRST_FLG");
		
		if ( speedInit != 0 )
		{
			speed 	= UnityEngine.PlayerPrefs.GetFloat("TEXT_SPEED");	
		}
		//	テキスト作成
		GameObject scenarioTextView			= m_textWindowCompo.ScenarioTextView;
		m_scenarioTextViewCompo				= scenarioTextView.GetComponent<AL_ScenarioTextView>();
		m_scenarioTextViewCompo._delegate	= this;
		// The speed is scaled to 0–255 and floored: 0.5 gives 127, and 1.0 gives 255.
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().defaultSpeed	= Mathf.FloorToInt ( 255 * speed );
		yield return 0;

		GameObject nameWindow				= m_textWindowCompo.NameWindow;
		m_nameWindowComp					= nameWindow.GetComponent<AL_AdventureObj>();
		m_nameWindowComp.setAlpha ( 1.0f );
		GameObject nameTextView				= m_textWindowCompo.NameTextView;
		nameTextView.name					= "NameText";
		m_nameTextViewCompo					= nameTextView.GetComponent<AL_TextView>();

		yield return 0;

		//　矢印用カーソル
		GameObject cursor = m_textWindowCompo.NextAnime;
		m_nextCursorComp				= cursor.GetComponent<AL_AdventureObj>();
		m_nextCursorComp.init();
		
		AL_UISpriteAnime cursorAnime	= cursor.GetComponent<AL_UISpriteAnime>();
		cursorAnime.play();
		// The cursor and auto icons animate all the time; they are hidden by scaling them to
		// almost zero, not by stopping the animation.
		textCursorHidden( true );
		
		GameObject auto 				= m_textWindowCompo.AutoAnime;
		m_autoComp		= auto.GetComponent<AL_AdventureObj>();
		m_autoComp.init();
		AL_UISpriteAnime autoAnime		= auto.GetComponent<AL_UISpriteAnime>();
		autoAnime.play();
		autoAnimeHidden( true );
		
		yield return 0;
		

		//	下部設定
		AL_AdventureMenuLoader.BUTTON hiddenButton = AL_AdventureMenuLoader.BUTTON.SKIP;
		// Exactly one menu button is hidden: SKIP when a character key exists, STOP when it does
		// not. Without a key, the STOP index of the button handler starts skip mode.
		if( this.CHARACTER_KEY == null || this.CHARACTER_KEY.Length == 0 )	{	hiddenButton = AL_AdventureMenuLoader.BUTTON.STOP;	}		//	キャラキーがない場合はスキップ不可	

		GameObject menuLoder					= new GameObject ("MenuLoder");
		AL_AdventureMenuLoader menuLoderCompo	= menuLoder.AddComponent<AL_AdventureMenuLoader>();
		GameObject menuObj = menuLoderCompo.create( nowUI, hiddenButton );
		this.m_pullDownComp						= menuObj.GetComponent<AL_PullDownMenu>();
		this.m_pullDownComp._delegate			= this;
		m_objectManager.setParent ( menuObj );

		yield return 0;
		
		//	シナリオ作成
		GameObject scenario						= new GameObject ("ScenarioObj");
		m_scenarioCompo							= scenario.AddComponent<AL_Scenario>();
		// On the local path this stays false, so the failure branch below aborts only when the
		// script came from the package.
		bool loadOKFlg							= false;
		if( localFlg == true )
		{
			m_scenarioCompo.load ("script.txt");
		}
		else
		{
			loadOKFlg								= m_scenarioCompo.loadScenario (scriptPath);
		}

		//	スクリプトのロードが失敗した時
		if( loadOKFlg == false )
		{
			Debug.Log ("Script load error");
			if( localFlg != true )
			{
				errorFlg			= true;
				adventureEnd();
				yield break;
			}
		}
		else
		{
			Debug.Log ("Script load OK");
		}

		//	シナリオの引継ぎ
		object flgObj							= AL_SceneManager.Instance.getNextSceneData("LoadFlg");
		bool loadFlg							= false;
		
		AL_SceneManager.Instance.clearSceneData("LoadFlg");
		
		//	フラグがない時は新規
		if( flgObj == null ){	}
		else
		{
			loadFlg							= (bool)flgObj;
			
			if( loadFlg == true )
			{
				Load ( this.CHARACTER_KEY, this.SCENARIO_KEY );
			}
		}

		// Runs for new and restored sessions alike, before the first command is taken.
		m_objectManager.reSetObjects();
		
		if( loadFlg == true )	{}
		else
		{
			getCommand();
		}

		//	初期化済み
		m_initFlg = true;
	}

	/// <summary>
	/// Waits one frame, then lets the scene manager open the screen. _nextCommand starts it once,
	/// when the first queue runs empty.
	/// </summary>
	private IEnumerator open()
	{
		yield return 0;
		//	次の画面用に開く処理
		AL_SceneManager.Instance.open();
	}

	// ===========================================================
	//	メイン処理
	// ===========================================================

	//	初期化処理されていないか、エラーが発生
	private void Update()
	{
		// Keeps Update idle until _Start has finished, and for good after a load error.
		if( this.m_initFlg == false )		return;
		if( this.errorFlg == true )			return;

		//	オブジェクトアップデート
		m_objectManager.update ();
		
		//	ウィンドウ移動
		this.moveTextWindow ();

		//	フェード中は反応しない

		if( AL_SceneManager.FadeActiveFlg == true )		return;

		//	次の処理に行く（タッチ判定）
		foreach( Vector2 vec in AL_Touch.getTouchesEnded() )
		{
			// Only the first ended touch of a frame is handled, because of the break below.
			bool menuHitFlg = false;
			//	メニュー用の判定

			if( vec.x > MENU_OPEN_X && vec.x < MENU_OPEN_X + this.m_pullDownComp.size.x )
			{
				setAutoMode( false );
				if( vec.y <= 0 && vec.y > -(this.m_pullDownComp.size.y) )	{	menuHitFlg = true;	}
			}

			if( menuHitFlg == false )
			{
				//	オートモード
				if( this.m_autoMode == true && this.m_buttonMode == false )
				{
					//	キャンセル
					setAutoMode(false);
					autoAnimeHidden ( true );
				}
				else			//	通常モード
				{
						getCommand();
				}
			}
			// Every handled touch ends skip mode, menu hits included.
			setSkipMode( false );		//	スキップキャンセル
			break;
		}
		
		//	データの中身がオートの際だけカーソルアニメを動かす（その他は普通にカーソルを表示する。
		autoAnimeHidden ( !this.m_autoMode );
		
		
		// Auto mode counts time only after the block's commands have finished and the text has
		// finished or is waiting. At 30 fps, about 60 frames after that, getCommand fires, unless
		// a voice is still playing.
		if( this.m_autoMode == true && this.m_processFlg == false )
		{
			if( this.m_scenarioTextViewCompo.status == AL_ScenarioTextView.STATUS.TEXT_DRAW_END || this.m_scenarioTextViewCompo.status == AL_ScenarioTextView.STATUS.WAIT )
			{
				this.m_autoWaitTime				+= Time.deltaTime;

				if( this.m_autoWaitTime >= AL_RoomManager_AdventureMain.AUTO_WAIT_TIME && this.m_voiceMode == false )
				{
					//	コマンド発行
					this.getCommand();
				}
			}
		}

		// In skip mode, getCommand runs on every second frame. Each call either advances or, while
		// drawing, completes the draw through drawAll.
		if( m_skipMode == true )
		{
			//	ウィンドウ移動中に強制的にシナリオを進める。
			if( m_skipFlg == true )
			{
				getCommand();
			}

			//	スキップ処理用
			m_skipFlg = !m_skipFlg;
		}
	}

	//	コマンド取得
	public void getCommand()
	{
		// Resets the auto timer, then stops in one of three ways: if any blocking mode is on
		// (button, transition, movie, menu, log, API, drawAll or a web request), it returns; if
		// text or commands are still running, it completes them; otherwise it stops voice and
		// mouth motion and takes the next block. A null block ends the scenario.
		UnityEngine.Debug.Log("|||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||||getCommand!!");
		
		m_autoWaitTime = 0.0f;
		
		//	デバッグ中のログが止まっている。
		if( m_debugLogMode == true )	{	return;	}
		
		//	いろんな処理中で、かつ進行は止まっている。
		if( m_buttonMode == true || m_transitionMode == true || m_moviePlayMode == true || m_menuOpenFlg == true || m_logMode == true || m_apiMode || m_drawAllFlg || AL_webapi.Instance.checkMove() )
		{
			// A tap while the menu is open closes the menu instead of advancing.
			UnityEngine.Debug.Log( "buttonMode : " + m_buttonMode + "  transitionMode : " + m_transitionMode + "  moviePlayMode : " + m_moviePlayMode + "  menuOpen : " + m_menuOpenFlg + "  logMode : " + m_logMode  +"  AL_webapiMove : " + AL_webapi.Instance.checkMove() + "  drawAll : " + m_drawAllFlg + "  API : " + m_apiMode );
			if( this.m_menuOpenFlg == true )
			{
				//	メニューが広がっていたら閉じる
				m_pullDownComp.closeMenu();
			}
			
			return;
		}
		
		//	描画中は、全て表示終了させる
		if( this.m_textDrawFlg == true || this.m_processFlg == true )
		{
			// A tap during drawing completes the current block at once. m_drawAllFlg, which the
			// check above tests, keeps a second drawAll from starting.
			StartCoroutine( "drawAll" );
			return;
		}
		
		//	ボイスの停止を行う
		if( this.m_voiceMode == true )
		{
			AL_SoundManager.Instance.stopVoice ();
			this.m_voiceMode = false;
		}

		AL_SoundManager.Instance.stopVoice ();
		this.m_voiceMode = false;

		//	キャラクターの口パクを終了させる
		List<GameObject> live2dList = m_objectManager.getLive2DList ();

		foreach( GameObject live2d in live2dList )
		{
			// An NowActionIndex other than −1 means an action is still set, so the character goes
			// back to idle and the index is cleared.
			live2d.GetComponent<AL_AdventureLive2D>().Live2dCompo.stopMouthMotion();

			//	会話終了時、Live2Dのアクション番号が残っている場合、待機状態に戻す
			if( live2d.GetComponent<AL_AdventureLive2D>().Live2dCompo.NowActionIndex != -1 )
			{
				live2d.GetComponent<AL_AdventureLive2D>().Live2dCompo.playIdleMotion();
				live2d.GetComponent<AL_AdventureLive2D>().Live2dCompo.NowActionIndex = -1;
			}
		}

		//	ここまで来たら新のコマンドを描画する
		AL_CommandBlock block		= m_scenarioCompo.getCommand ();

		//	コマンドの取得に失敗していたら次の処理が無いものとする。
		if (block == null) {
				// When the script has no more blocks, the finish API is called. It sets m_apiMode,
				// which blocks further getCommand calls.
				callAPI_finishScenario ();
				return;
		}
		// Set before the commands start, so taps made while they run go to drawAll instead of
		// skipping the block.
		this.m_processFlg			= true;

		if( block.needSaving == true )
		{
			this.m_saveFlg		= true;
		}
		else
		{
			this.m_saveFlg		= false;
		}

		// The text command is set first, because setCharacterName reads the name that this block
		// carries.
		m_scenarioTextViewCompo.setTextCommand( block );

		this.setCharacterName ();

		// Replaces the queue with this block's commands. nextCommand hands over the first one a
		// frame later.
		m_nowCommandList.Clear ();
		m_nowCommandList.AddRange( block.getCommandArray() );
		nextCommand ();
	}

	private void setCharacterName()
	{
		// An empty name shrinks the name window to almost zero width instead of deactivating it;
		// the name text is cleared in both cases.
		if ( m_scenarioTextViewCompo.charaName.Length != 0 )
		{
			this.m_nameWindowComp.setScaleX ( 1.0f );
			this.m_nameTextViewCompo.removeText();
			this.m_nameTextViewCompo.drawChara ( m_scenarioTextViewCompo.charaName );
		}
		else
		{
			this.m_nameWindowComp.setScaleX ( 0.00001f );
			this.m_nameTextViewCompo.removeText();
			this.m_nameTextViewCompo.drawChara (string.Empty);
		}
	}

	/// <summary>
	/// True while drawAll runs. During that time getCommand refuses to advance and nextCommand
	/// ignores requests, so only drawAll's loop uses up the queue.
	/// </summary>
	private bool m_drawAllFlg = false;
	//	全描画
	private IEnumerator drawAll()
	{
		// Completes a block at once. It ends any window animation, waits for pending object
		// creation, then applies each remaining queued command in turn, waiting for creation, web
		// requests, API and movie after each. It then finishes the text, saves if flagged, and
		// clears the flags.
		this.m_drawAllFlg = true;
		UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!! Main Draw ALL!!!!!!!!!!!!!!!!!!!!!");

		//	ボタン表示の待ち時間削除
		if( this.m_winProcess.nowProcess == true )
		{
			this.moveTextWindowEnd();
		}

		while( m_objectManager.CreateWaitFlg )
		{
			yield return 0;
		}

		m_objectManager.drawAll ();

		yield return 0;

		//	食ってなかった必要オブジェクトの描画

		if( m_nowCommandList.Count != 0 )
		{
			// The list is read by index without removing items. If a command empties the list
			// (jumpCommandNumbar clears it), the loop stops.
			int cnt					= m_nowCommandList.Count;
			for( int i = 0; i < cnt; ++i )
			{
				if( m_nowCommandList.Count == 0 )	break;
				AL_SFR_S_Command com	= m_nowCommandList[i];
				Hashtable data			= com.process;
					
				m_objectManager.setCommand( data );
				//	ボタン表示の待ち時間削除
				if( this.m_winProcess.nowProcess == true )
				{
					this.moveTextWindowEnd();
				}

				while( m_objectManager.CreateWaitFlg )
				{
					yield return 0;
				}

				while( AL_webapi.Instance.checkMove() || ( m_apiMode || m_moviePlayMode ) )
				{
					yield return 0;
				}

				m_objectManager.drawAll();

				yield return 0;
			}
		}

		// After the loop, every queued command counts as used up.
		m_nowCommandList.Clear ();

		//	テキストの描画
		if( m_scenarioTextViewCompo.status == AL_ScenarioTextView.STATUS.TEXT_DRAW || m_scenarioTextViewCompo.status == AL_ScenarioTextView.STATUS.TEXT_DRAW_WAIT )
		{
			// Only text that is still drawing, or waiting to draw, is completed.
			m_scenarioTextViewCompo.drawAll();
		}

		if( m_saveFlg == true )
		{
			this.Save();
			this.m_saveFlg = false;
		}

		this.m_drawAllFlg = false;
		// Clearing processFlg lets the next tap advance to a new block.
		this.m_processFlg = false;
	}

	// ===========================================================
	//	次処理
	// ===========================================================

	//	演出終了。
	public void endProcess()
	{
		// Clearing m_processFlg makes the next getCommand advance instead of running drawAll.
		UnityEngine.Debug.Log("****************************** Main Process End!!!");
		m_processFlg = false;
	}

	/// <summary>
	/// Runs the next command one frame later through a coroutine, so it does not run inside the
	/// caller. Requests made during drawAll are dropped.
	/// </summary>
	public void nextCommand()
	{
		//	全描画中は次処理を吸収する
		if( this.m_drawAllFlg == true )		return;

		StartCoroutine("nextCommandIEnumerator");
	}
	private IEnumerator nextCommandIEnumerator()
	{
		yield return 0;
		UnityEngine.Debug.Log("call IEnumerator nextCommand");
		_nextCommand ();
	}

	//	次のコマンドへの準備
	public void _nextCommand()
	{
		// Takes commands in first-in, first-out order. With three queued commands, three calls
		// hand them to the object manager, and the next call finds the list empty. It then saves
		// if flagged, starts text that was waiting, opens the scene once, and ends the process.
		UnityEngine.Debug.Log("nextCommand!! @ " + m_nowCommandList.Count);
		
		//	コマンドがある場合
		if( m_nowCommandList.Count != 0 )
		{
			Hashtable data				= m_nowCommandList[0].process;

			UnityEngine.Debug.Log( "***** NEW COMMAND *****" );
			foreach( string key in data.Keys )
			{
				UnityEngine.Debug.Log( "{" + key + "} : {" + data[key] + "}");
				UnityEngine.Debug.Log( "     " );
			}

			m_nowCommandList.RemoveAt( 0 );

			m_objectManager.setCommand( data );
		}
		//	なくなった場合
		else
		{
			if( m_saveFlg == true )
			{
				this.Save();
				this.m_saveFlg = false;
			}
			UnityEngine.Debug.Log("----- NO COMMAND -----" + m_scenarioTextViewCompo.status);
			// Block text waits in TEXT_DRAW_WAIT until the block's commands are done; the
			// next-cursor is hidden while it draws.
			if( m_scenarioTextViewCompo.status == AL_ScenarioTextView.STATUS.TEXT_DRAW_WAIT )
			{
				this.textCursorHidden ( true );
				m_scenarioTextViewCompo.drawStart ();
				m_textDrawFlg = true;
			}

			if( this.m_sceneOpenFlg == false )
			{
				this.m_sceneOpenFlg = true;
				StartCoroutine ("open");
			}
			
			endProcess();
		}
	}

	// ===========================================================
	//	各種設定処理
	// ===========================================================

	//	表示中のキャラクターの口パク
	public void scenarioTextViewOnTextDrawStart( List<string> IdentifierList )
	{
		// Starts the mouth motion of each speaker named by the text view.
		foreach( string identifier in IdentifierList )
		{
			m_objectManager.characterMouthAction( true, identifier );
		}
	}

	//	表示終了現在表示中のキャラクターの口パクを消す
	public void scenarioTextViewOnTextDrawEnded( List<string> IdentifierList )
	{
		foreach( string identifier in IdentifierList )
		{
			m_objectManager.characterMouthAction( false, identifier );
		}

		// The text is finished, so the next-cursor shows and touches no longer redirect to drawAll
		// for the text.
		m_textDrawFlg = false;
		textCursorHidden( false );

		//	会話終了時処理中だったらコールバックが来ないので、ここで行う
		if ( this.m_processFlg == false )
		{
			this.endProcess();
		}
	}

	//	表示開始。現在表示しているキャラクターの口パクを開始する
	public void scenarioTextViewOnSilentStart( List<string> IdentifierList )
	{
		foreach( string identifier in IdentifierList )
		{
			// Silent parts of the text close the speakers' mouths; the silent-end callback below
			// opens them again.
			m_objectManager.characterMouthAction( false, identifier );
		}
	}

	//	表示終了。現在表示しているキャラクターの口パクを停止する
	public void scenarioTextViewOnSilentEnd( List<string> IdentifierList )
	{
		foreach( string identifier in IdentifierList )
		{
			m_objectManager.characterMouthAction( true, identifier );
		}
	}

	//	コマンド指示
	public void scenarioTextViewOnCommandAction( Hashtable process )
	{
		m_objectManager.setCommand ( process );
	}

	//	キー指定で値を返す
	public int scenarioTextViewOnReceivedKeyVariable( string key )
	{
		return m_objectManager.getVariable( key );
	}

	//	分岐に移動
	public void jumpCommand( string fileName, string eventKey )
	{
		// A null fileName jumps to the label in the current script; otherwise it jumps to the
		// label in the named file. endProcess lets the next getCommand read from the jump target.
		if( fileName != null )
		{
			m_scenarioCompo.labelJump( eventKey, fileName );
		}
		else
		{
			m_scenarioCompo.labelJump( eventKey );
		}
		
		endProcess ();
	}

	//	分岐に移動。
	public void jumpCommandNumbar( string fileName, string eventKey )
	{
		// Drops the rest of the current block's commands before jumping and then issues getCommand
		// itself, so the jump takes effect without a tap.
		m_nowCommandList.Clear ();

		if( fileName != null )
		{
			m_scenarioCompo.labelJump( eventKey, fileName );
		}
		else
		{
			m_scenarioCompo.labelJump( eventKey );
		}
		endProcess ();
		getCommand ();
	}

	//	選択肢用ボタン
	public void onSelectButtonDown(string name)
	{
		AL_SoundManager.Instance.playOK();

		// The string must hold at least three comma-separated parts. For example,
		// "L10,Yes<br>please,sel01" jumps to label L10, shows "Yes\r\nplease" as the chosen text,
		// and records sel01.
		string[] names		= name.Split(',');
		string commandNext		= names [0];
		string selectText		= names [1];
		string selectIdentifier	= names [2];
		
	//	成形
		selectText 			= selectText.Replace("<br>", "\r\n");
	    selectText 			= selectText.Replace("<BR>", "\r\n");
		
		m_scenarioTextViewCompo.setSelectText(selectText);

		// An empty identifier records nothing. Otherwise each identifier is stored once in the
		// select-history file under m_saveKey, and the file is rewritten only when a new
		// identifier is added.
		if( selectIdentifier.CompareTo(string.Empty) != 0 )
		{
			//	選択可ボタン存在保存
			Hashtable hash 		= AL_FileManager.Load_json( AL_AdventureResourceLoadManager.createPathScenarioSelectSavedata( this.m_saveKey ) );

			if( hash != null )
			{
				if( hash.ContainsKey( selectIdentifier ) )
				{
				}
				else
				{
					hash.Add ( selectIdentifier, "true" );
	
					AL_FileManager.Save( AL_AdventureResourceLoadManager.createPathScenarioSelectSavedata( this.m_saveKey ), hash );
				}
			}
			else
			{
				hash = new Hashtable ();
				hash.Add ( selectIdentifier, "true" );
				
				AL_FileManager.Save( AL_AdventureResourceLoadManager.createPathScenarioSelectSavedata( this.m_saveKey ), hash );
			}
		}
		
		// m_buttonMode must be false before getCommand, or getCommand would return at once and the
		// story would not move on.
		jumpCommand (null, commandNext);
		m_objectManager.deleteButton ();		//	NEXT文以降に現れるボタンを消す
		m_buttonMode = false;
		getCommand ();
	}

	//	演出処理
	public void startButtonMode()
	{
		// Showing choice buttons also cancels auto mode, so auto cannot advance past a choice.
		m_buttonMode = true;
		setAutoMode(false);
	}

	//	遷移演出中判定
	public void setTransitionMode( bool flg )
	{
		m_transitionMode = flg;
	}

	//	ムービー再生開始
	public void movieStart()
	{
		m_moviePlayMode = true;
	}

	//	ムービー再生終了
	public void movieEnd()
	{
		m_moviePlayMode = false;
	}

	/// <summary>
	/// Ends the scenario through the finish API, as running out of blocks does.
	/// </summary>
	public void adventureEnded()
	{
		callAPI_finishScenario ();
	}

	//	窓を開く、閉じる処理
	public void setWindowProcessData( bool hidden, AL_SFR_S_Command.WINDOW_MOVE_TYPE type, int time, int wait )
	{
		// If the window is already in the requested state, the method only continues with the next
		// command. time and wait are in milliseconds.
		if( this.m_winProcess.nowHidden == hidden )
		{
			this.nextCommand();
			return;
		}

		if( time > 0 || wait > 0 )
		{
			// For time 500 and wait 200, the animation lasts 0.5 s and nextCommand fires after 0.2
			// s. nextCommandCallFlg then stops moveTextWindowEnd from calling it again.
			this.m_winProcess.allTime		= (float)time / 1000.0f;
			this.m_winProcess.nowTime		= 0.0f;
			this.m_winProcess.wait			= (float)wait / 1000.0f;
			this.m_winProcess.line			= null;
			this.m_winProcess.line			= new AL_Line();

			if( type == AL_SFR_S_Command.WINDOW_MOVE_TYPE.MOVE )
			{
				// MOVE animates y between the shown position (BasePosY) and the hidden one
				// (BaseHiddenPosY) at full alpha. ALPHA animates alpha from 1 to 0 with the window
				// held at the shown position.
				this.m_winProcess.line.init( (float)m_textWindowCompo.BasePosY, (float)m_textWindowCompo.BaseHiddenPosY );
				this.m_textWindowComp.setAlpha ( 1.0f );
			}
			else
			{
				this.m_winProcess.line.init( 1, 0 );
				this.m_textWindowComp.setAlpha ( 0 );
				this.m_textWindowBase.transform.localPosition = new Vector3( m_textWindowBase.transform.localPosition.x, -m_textWindowCompo.BasePosY, m_textWindowBase.transform.localPosition.z );
			}
			

			// nowHidden is not changed here; moveTextWindowEnd flips it when the animation ends.
			this.m_winProcess.type			= type;
			this.m_winProcess.nextCommandCallFlg = false;
			this.m_winProcess.nowProcess	= true;
			return;
		}
		else
		{
			// With no time and no wait, the window changes state at once.
			if( hidden == false )
			{
				this.m_textWindowComp.setAlpha ( 1.0f );
				if( this.m_drawNameFlg == true )
				{
					this.m_nameWindowComp.setAlpha (1.0f);
				}
				this.m_textWindowBase.transform.localPosition = new Vector3( m_textWindowBase.transform.localPosition.x, -m_textWindowCompo.BasePosY, m_textWindowBase.transform.localPosition.z );
			}
			else
			{
				if( type == AL_SFR_S_Command.WINDOW_MOVE_TYPE.ALPHA )
				{
					this.m_textWindowComp.setAlpha ( 0 );
					this.m_nameWindowComp.setAlpha (0.0f);
				}
				else
				{
					this.m_textWindowBase.transform.localPosition = new Vector3( m_textWindowBase.transform.localPosition.x, -m_textWindowCompo.BaseHiddenPosY, m_textWindowBase.transform.localPosition.z );
				}
			}
		}

		this.m_winProcess.nowHidden	= hidden;

		nextCommand ();
	}

	private void moveTextWindow()
	{
		if( this.m_winProcess.nowProcess == true )
		{
			if( this.m_winProcess.wait > 0.0f )
			{
				this.m_winProcess.wait -= Time.deltaTime;

				if( this.m_winProcess.wait <= 0 )
				{
					this.m_winProcess.nextCommandCallFlg = true;
					nextCommand ();
				}
			}

			this.m_winProcess.nowTime += UnityEngine.Time.deltaTime;

			// Progress is the fraction of allTime passed, eased. While the window was hidden it
			// runs backwards, so the same line goes from the hidden end to the shown end.
			float d				= this.m_winProcess.nowTime / this.m_winProcess.allTime;
			d					= AL_Easing.getCubicIn( d, 1 );
			if( this.m_winProcess.nowHidden == true )
			{
				d				= 1.0f - d;
			}
			if( this.m_winProcess.nowTime >= this.m_winProcess.allTime )
			{
				this.moveTextWindowEnd();
			}
			else
			{
				float value		= this.m_winProcess.line.getValue ( d );
				
				if( this.m_winProcess.type == AL_SFR_S_Command.WINDOW_MOVE_TYPE.MOVE )
				{
					this.m_textWindowBase.transform.localPosition = new Vector3( m_textWindowBase.transform.localPosition.x, -value, m_textWindowBase.transform.localPosition.z );
				}
				else
				{
					this.m_textWindowComp.setAlpha ( value );
					if( this.m_drawNameFlg == true )
					{
						this.m_nameWindowComp.setAlpha (value);
					}
				}
			}
		}

		//	ウィンドウに連動するテキスト、カーソルなど
		float alpha = this.m_textWindowComp.getAlpha();

		// Every frame, the text, the name window, the cursor and the auto icon follow the text
		// window's alpha, so an ALPHA hide fades all of them.
		this.m_scenarioTextViewCompo.setBaseAlpha ( alpha );
		this.m_nameWindowComp.setAlpha			( alpha );
		this.m_nameTextViewCompo.setBaseAlpha ( alpha );
		this.m_nextCursorComp.setAlpha			( alpha );
		this.m_autoComp.setAlpha 				( alpha );
	}

	private void moveTextWindowEnd()
	{
		// drawAll uses this to jump to the animation's end state and continue.
		moveTextWindowEnd( true );
	}
	private void moveTextWindowEnd( bool nextFlg )
	{
		// Snaps to the end state worked out from the old nowHidden, then flips it. For example,
		// nowHidden false with MOVE snaps to the hidden position and leaves nowHidden true.
		if( this.m_winProcess.nowHidden == false )
		{
			if( this.m_winProcess.type == AL_SFR_S_Command.WINDOW_MOVE_TYPE.MOVE )
			{
				this.m_textWindowBase.transform.localPosition = new Vector3( m_textWindowBase.transform.localPosition.x, -m_textWindowCompo.BaseHiddenPosY, m_textWindowBase.transform.localPosition.z );
			}
			else
			{
				this.m_textWindowComp.setAlpha ( 0 );
			}
		}
		else
		{
			if( this.m_winProcess.type == AL_SFR_S_Command.WINDOW_MOVE_TYPE.MOVE )
			{
				this.m_textWindowBase.transform.localPosition = new Vector3( m_textWindowBase.transform.localPosition.x, -m_textWindowCompo.BasePosY, m_textWindowBase.transform.localPosition.z );
			}
			else
			{
				this.m_textWindowComp.setAlpha ( 1.0f );
			}
		}
		
		this.m_winProcess.nowProcess				= false;
		this.m_winProcess.nowHidden					= !this.m_winProcess.nowHidden;

		// nextCommand runs only if the wait has not already called it and the caller asked for it;
		// Load passes false.
		if( this.m_winProcess.nextCommandCallFlg == false && nextFlg == true )
		{
			nextCommand();
		}
	}

	// プルダウンメニューのコールバック
	public void pullDownMenuOnBeginOpen(AL_PullDownMenu menu)
	{
		// Opening the menu cancels auto mode. m_menuOpenFlg is set only when the open animation
		// finishes.
		autoAnimeHidden ( true );
		setAutoMode(false);
		AL_SoundManager.Instance.playOK();
		m_objectManager.openMenu();
	}
	public void pullDownMenuOnBeginClose(AL_PullDownMenu menu)
	{
		if( menu.tabPressed )
		{
			AL_SoundManager.Instance.playNG();
		}
	}
	public void pullDownMenuOnOpenFinish(AL_PullDownMenu menu)
	{
		m_menuOpenFlg = true;
	}
	public void pullDownMenuOnCloseFinish(AL_PullDownMenu menu)
	{
		m_menuOpenFlg = false;
		m_objectManager.closeMenu();
	}

	//	プルダウンメニューのボタンがクリックされたら
	public void pullDownMenuOnButtonPressed(AL_PullDownMenu menu,int index)
	{
		// The button index maps straight onto MENU_BUTTON_TYPE.
		MENU_BUTTON_TYPE type = (MENU_BUTTON_TYPE)index;

		switch( type )
		{
		case MENU_BUTTON_TYPE.AUTO:
			{
				AL_SoundManager.Instance.playOK();
				autoAnimeHidden ( false );
				setAutoMode(true);
				this.m_pullDownComp.closeMenu();
			}
			break;

		case MENU_BUTTON_TYPE.LOG:
			{
				AL_SoundManager.Instance.playOK();
				// m_logMode blocks getCommand until onLogClosed clears it.
				this.m_logManegerCompo.setLogData( m_scenarioTextViewCompo.historyList );
				this.m_pullDownComp.closeMenu();
				this.m_logMode		= true;
				this.m_logManegerCompo.setHidden ( false );
			}
			break;

		case MENU_BUTTON_TYPE.SETTING:
			{
				AL_SoundManager.Instance.stopAllSE(); 
				AL_SoundManager.Instance.playOK();

				// Saves before leaving, using DEFAULT_CHARACTER_KEY when there is no character key
				// because Save ignores an empty key. keySet writes the four keys under the names
				// _Start reads.
				if( this.CHARACTER_KEY != null && this.CHARACTER_KEY.Length != 0 )
				{
					this.Save ();
				}
				//	スキップや強制終了でキャラキーがない場合作成エラーを回避する
				else
				{
					this.Save (DEFAULT_CHARACTER_KEY,SCENARIO_KEY);
				}
				this.keySet ();
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_MAIL", AL_SceneManager.eCONFIG_TYPE.CONFIG_ROOM_TYPE_ADV);
				AL_SoundManager.Instance.stopBgmAll(0);
				AL_SceneManager.Instance.nextScene("Scene_ConfigRoomMain", false);
			}
			break;

		case MENU_BUTTON_TYPE.HELP:
			{
				AL_SoundManager.Instance.stopAllSE(); 
				AL_SoundManager.Instance.playOK();

				if( this.CHARACTER_KEY != null && this.CHARACTER_KEY.Length != 0 )
				{
					this.Save ();
				}
				//	スキップや強制終了でキャラキーがない場合作成エラーを回避する
				else
				{
					this.Save (DEFAULT_CHARACTER_KEY,SCENARIO_KEY);
				}

				this.keySet ();
				AL_SoundManager.Instance.stopBgmAll(0);
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_MAIL", AL_SceneManager.eCONFIG_TYPE.CONFIG_ROOM_TYPE_ADV);
				AL_SceneManager.Instance.setSceneData( "KEY_WEBVIEWROOM_OPTION", "SIMPLE" );
				AL_SceneManager.Instance.setSceneData( "KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_HELP" );
				AL_SceneManager.Instance.nextScene("Scene_WebViewRoom", false);
			}
			break;

		case MENU_BUTTON_TYPE.STOP:
			{
				AL_SoundManager.Instance.playOK();

				//	中途終了ポップアップ作成
				if( this.CHARACTER_KEY != null && this.CHARACTER_KEY.Length != 0 )
				{
					// With a character key, STOP asks for confirmation through a popup; without
					// one, the same index starts skip mode.
					AL_Popup popup = new GameObject ("Popup").AddComponent<AL_Popup>();
					popup.createPopup ( AL_Popup.WINDOW_TYPE.NORMAL,
					                   AL_Popup.TITLE_TYPE.storyexit,
					                   615,
					                   "ストーリーを中断し、\r\nキャラクター詳細に戻ります。",
					                   AL_Popup.BUTTON_TYPE.exit,
					                   AL_Popup.BUTTON_TYPE.cancel );
					popup.PopupID = 2;
					popup.OnButtonPressed = this.onStopPopupButtonClicked;
				}
				//	スキップ
				else
				{
					setSkipMode( true );
					this.m_pullDownComp.closeMenu();
				}
			}
			break;
		}
	}
	
	private void onStopPopupButtonClicked(AL_Popup popup, int index)
	{
		// Index 0, the exit button, saves and goes back to the character room; any other index
		// only removes the popup.
		if( index == 0 )
		{
			this.Save ();
			this.adventureEnd();
		}
		else
		{
			//	ポップアップ削除
			UnityEngine.Object.Destroy ( popup.gameObject );
		}
	}

	private void keySet()
	{
			// Stores the four keys under the same names _Start reads back when this scene is
			// entered.
			AL_SceneManager.Instance.setSceneData("GAME_KEY", this.GAME_KEY);
			AL_SceneManager.Instance.setSceneData("CHARACTER_KEY", this.CHARACTER_KEY);
			AL_SceneManager.Instance.setSceneData("SCENARIO_KEY", this.SCENARIO_KEY);
			AL_SceneManager.Instance.setSceneData("TARGET_KEY", this.TARGET_KEY);
	}
	
	//	ログクローズ
	public void onLogClosed()
	{
		m_logMode			= false;
	}
	
	private void setSkipMode(bool flg)
	{
		// The object manager also gets the skip state. The screen is kept awake while skipping,
		// and the sleep flag stops the delayed reset from _SetSleepModeType.
		m_skipMode = flg;
		m_objectManager.SkipFlg = flg;
		if (flg == true) {
			AL_Screen.setNeverSleep ();
		} else {
			AL_Screen.setSystemSleep ();
		}
		m_sleepModeChangeFlg = true;
	}
	
	private void setAutoMode(bool flg)
	{
		// Same sleep handling as skip mode: the screen stays awake while auto mode is on.
		m_autoMode = flg;
		if (flg == true) {
			AL_Screen.setNeverSleep ();
		} else {
			AL_Screen.setSystemSleep ();
		}
		m_sleepModeChangeFlg = true;
	}
	
	//ボイス再生時用
	public void voiceStart(){
		// While a voice plays, auto mode does not advance; getCommand stops the voice on a manual
		// advance.
		m_voiceMode = true;
	}
	public void voiceEnd(){
		m_voiceMode = false;
	}
	public void apiStart(){
		// m_apiMode blocks getCommand, and the drawAll loop waits until apiEnd clears it.
		m_apiMode = true;
	}
	public void apiEnd(){
		m_apiMode = false;
	}
	
	
	// ===========================================================
	//	その他
	// ===========================================================
	
	// ボタンエフェクト: sizeを変更した状態で呼ばない
	private void textCursorHidden(bool flg)
	{
		// A null cursor is only logged; the scale call below still runs.
		if( m_nextCursorComp == null )	{	UnityEngine.Debug.Log("textCursorComp null");	}
		if( flg == true )
		{
			//	消す
			m_nextCursorComp.setScale ( 0.0001f );
		}
		else
		{
			//	戻す
			m_nextCursorComp.setScale ( 1 );
		}
	}
	
	private void autoAnimeHidden(bool flg)
	{
		if( flg == true )
		{
			//	消す
			m_autoComp.setScale ( 0.0001f );
		}
		else
		{
			//	戻す
			m_autoComp.setScale ( 1 );
		}
	}
	
	// ===========================================================
	// ログ関係ここから
	
	private void test()
	{
		// Repeats the LOG button's steps, without the OK sound.
		m_logManegerCompo.setLogData ( m_scenarioTextViewCompo.historyList );
		this.m_pullDownComp.closeMenu();
		this.m_logMode		= true;
		this.m_logManegerCompo.setHidden ( false );
	}
	private void test2()
	{
	}


	private void OnGUI()
	{
		// デバッグビルドだけ
		if( UnityEngine.Debug.isDebugBuild == true )
		{
			//	シナリオを終了させる
			if( GUI.Button ( new Rect(0,Screen.height - Screen.height / 10,Screen.width / 10, Screen.height / 10), "End" ) )
			{
				this.callAPI_finishScenario();
			}

			if( GUI.Button ( new Rect(Screen.width / 10 ,Screen.height - Screen.height / 10,Screen.width / 10, Screen.height / 10), "back" ) )
			{
				int index = m_scenarioCompo.getCommandIndex();
				index -= 2;
				m_scenarioCompo.setCommandIndex( index );
			}
		}
	}
	
	// ===========================================================
	// Save & Load
	
	//	Save
	private void Save()
	{
		Save ( this.CHARACTER_KEY, this.SCENARIO_KEY );
	}

	private void Save( string charaKey, string scenarioKey )
	{
		// Writes nothing without a character key, which is why the menu passes
		// DEFAULT_CHARACTER_KEY. The snapshot holds objects, buttons, BGM, looping SE, screen
		// type, log, scenario and text indexes, and window state.
		if( charaKey == null || charaKey.Length == 0 ){	return;	}

		//	テキストヒストリのセーブ
		m_scenarioTextViewCompo.saveHistry ( charaKey, scenarioKey );
		
		//	キャラクター設定のセーブ
		AdventureSaveData save		= new AdventureSaveData ();
		save.objList				= m_objectManager.getSaveObjList();
		save.buttonList				= m_objectManager.getButtonObjList();
		save.bgmList				= AL_SoundManager.Instance.getNowPlayingBgmFileKeyList();
		save.seList					= AL_SoundManager.Instance.getNowPlayingLoopSeFileKeyList();
		save.ScreenType				= (int)m_objectManager.NowScreenType;
		save.logList				= m_scenarioTextViewCompo.historyList;
		save.scenarioIndex			= m_scenarioCompo.getCommandIndex();
		save.lastTextIndex			= m_scenarioTextViewCompo.lastTextCommandIndex;
		// Stores 0 when the window is hidden and 1 when it is shown; Load reads it with this
		// meaning.
		save.windowHidden			= this.m_winProcess.nowHidden ? 0 : 1;

		m_adventureSaveLoadManager.Save (  charaKey, scenarioKey, save );
		
		//	変数はシナリオ単位で保持したいので分割保存、シナリオデータが更新されるまで生きてます
		Hashtable table				= m_objectManager.getVariable ();
		Hashtable outputTable		= new Hashtable ();
		foreach( string key in table.Keys )
		{
			// Every value is stored as a string, because Load casts each entry back to string for
			// setVariable.
			outputTable.Add( key, table[key].ToString() );
		}

		// The variable file is found through m_saveKey, not through the charaKey argument.
		AL_FileManager.Save( AL_AdventureResourceLoadManager.createPathScenarioVariableSavedata( this.m_saveKey ), outputTable );
		save						= null;
	}
	
	
	//	Load
	private bool Load( string key, string scenarioKey )
	{
		// An empty key becomes DEFAULT_CHARACTER_KEY. If the save belongs to another scenario, the
		// method returns false and the variable file below is not read.
		if( key == null || key.Length == 0 )
		{
			key	= DEFAULT_CHARACTER_KEY;
		}

		m_scenarioTextViewCompo.loadHistry ( key, scenarioKey );

		bool flg					= m_adventureSaveLoadManager.Load ( key, scenarioKey );
		
		if( flg == true )
		{
			string saveKey			= m_adventureSaveLoadManager.getScenarioKey();

			if( saveKey != scenarioKey )
			{
				return false;
			}

			List<Hashtable> objList				= m_adventureSaveLoadManager.getObjArray();
			
			//	文章を復元
			int lastTextIndex					= m_adventureSaveLoadManager.getLastTextIndex();
			// −1 means no text was saved; otherwise that block's text and speaker name are shown
			// again.
			if( lastTextIndex != -1 )
			{
				AL_CommandBlock block			= m_scenarioCompo.getCommand( lastTextIndex );
				if( block != null )
				{
					m_scenarioTextViewCompo.setTextCommand( block, false );
					this.setCharacterName ();
				}
			}

			//	シナリオの位置を合わせる
			int scenarioIndex					= m_adventureSaveLoadManager.getScenarioIndex();
			// The scenario position is restored first, then every saved object command is replayed
			// through the object manager.
			m_scenarioCompo.setCommandIndex( scenarioIndex );

			foreach( Hashtable data in objList )
			{
				m_objectManager.setCommand( data );
			}
			
			//	ボタン、選択のセーブ
			List<Hashtable> buttonList			= m_adventureSaveLoadManager.getButtonArray();

			foreach( Hashtable button in buttonList )
			{
				m_objectManager.setCommand( button );
			}

			// Buttons still waiting for a choice stop the story until one is picked.
			if( buttonList.Count != 0 )
			{
				//	ボタン生成中の場合、シナリオ進行を止める
				this.m_buttonMode = true;
				this.m_objectManager.commandSelectStart();
			}
			
			//	セーブ状態に戻す
			int screenType						= m_adventureSaveLoadManager.getScreenType();
			m_objectManager.screenChange( (AL_AdventureObjectManager.SCREEN_TYPE)screenType );

			//	ウィンドウ側の設定を戻す
			int hidden							= m_adventureSaveLoadManager.getWindowHidden();

			this.m_winProcess.type			= AL_SFR_S_Command.WINDOW_MOVE_TYPE.ALPHA;
			
			//	表示
			if( hidden == 0 )
			{
				this.m_winProcess.nowHidden		= false;
				this.moveTextWindowEnd( false );
			}
			//	非表示
			else
			{
				this.m_winProcess.nowHidden		= true;
				this.moveTextWindowEnd( false );
			}
		}

		//	変数の読み込み
		Hashtable table					= AL_FileManager.Load_json( AL_AdventureResourceLoadManager.createPathScenarioVariableSavedata( this.m_saveKey ) );

		// Variables are read even when no save existed.
		if( table != null )
		{
				foreach( string key2 in table.Keys )
				{
				m_objectManager.setVariable( key2, (string)table[key2]);
				}
			}
		return flg;
	}
	
	// =========
	//	終了処理
	// =========

	private void adventureEnd()
	{
		// Returns to the character room on its scenario tab, passing the game and character keys.
		AL_SoundManager.Instance.stopBgmAll(0);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY", GAME_KEY);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY", CHARACTER_KEY);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", AL_KareRoomTabMenu.TAB_TYPE.SCENARIO);
		AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
	}
	
	private void callAPI_finishScenario()
	{
		// m_apiMode blocks getCommand while the request is out.
		m_apiMode = true;
		
		Hashtable table			= new Hashtable();
		table.Add( AL_webapi_UserData.APIKEY_NAME_GAME_KEY, GAME_KEY );
		table.Add( AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY, CHARACTER_KEY );
		table.Add( AL_webapi_UserData.APIKEY_NAME_TARGET_KEY, TARGET_KEY );

		AL_webapi_UserData.Instance.ApiCall (this, AL_webapi_url.TYPE.FINISH_SCENARIO, table);
	}
	
	/// <summary>
	/// Server reply for the finish-scenario call. Local save data and the variable file are deleted
	/// only when the call succeeds; on a download callback nothing further happens after that.
	/// </summary>
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
		AL_SoundManager.Instance.stopBgmAll(0);
		AL_SoundManager.Instance.deleteBgmAll();
		if( error_code == 0 )
		{
			// The save, its history and the variable file are removed only after the server
			// confirms the finish.
			AdventureSaveLoadManager.deleteSaveData( this.CHARACTER_KEY, this.SCENARIO_KEY );
			AL_FileManager.Delete( AL_AdventureResourceLoadManager.createPathScenarioVariableSavedata( this.m_saveKey ) );
		}

		if( download_flag == true )	{	return;	}
		
		// On success, a pending finish command action plays if there is one; otherwise the
		// previous scene is restored. An error is only logged.
		if( error_code == 0 )
		{
			//	シナリオ終了時のモーション再生
			if( AL_webapi_Command.Instance.CommandActionCheck() != AL_webapi_finishScenario.COMMAND_TYPE.NONE )
			{
				AL_webapi_Command.Instance.CommandAction();
			}
			else
			{
				//	成功し、モーション再生がないならば、前の画面へ戻る
				AL_SceneManager.Instance.backScene ();
			}
		}
		else
		{
			GlobalDebugLog.Instance.error("API finishScenario Error!! : " + error_code);
		}
	}
}
