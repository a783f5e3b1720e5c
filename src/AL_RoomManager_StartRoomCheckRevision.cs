/*
 * Drives a startup loading screen as a per-frame state machine that checks resource revisions,
 * downloads outdated resources with a progress gauge and a size readout, and then picks the next
 * scene. Awake builds the screen, Start sets the first step, and Update runs Mode every frame to
 * advance the shared step field. The step field also changes from outside that loop: the web API
 * callback Complete(int, …) moves it out of revision_api_wait, and the downloader calls finish to
 * move it out of download_wait. While files download, the downloader calls Advance to stretch the
 * gauge and Complete(AL_DownloadPack) to record each resource's revision. Once downloads are done,
 * command_exe and the next_other step read the resource_list files to choose between restore,
 * character room, prologue or my page.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_StartRoomCheckRevision : AL_RoomManager, AL_DownloadDelegate , AL_webapi_UserDataDelegate {

	/// <summary>
	/// Steps run in declaration order through Mode; states whose case in Mode is empty do nothing
	/// each frame until a callback or finish changes step.
	/// </summary>
	public enum STEP
	{
		init_screen,
		init_screen_wait,
		revision_check,
		revision_api_wait,
		revision_api_end,
		download,
		download_start,
		download_wait,
		download_error_time,
		download_error_other,
		next,
		next2,
		next_wait,
		next_other,
		end,
	};

	public enum MODE
	{
        CHECKR,
		INIT,
		PLAY,
	};

    AL_MultipleScreensManager	m_multiScreenManager = new AL_MultipleScreensManager();
	
	/// <summary>
	/// Total bytes of every resource queued in download_start, summed from each entry's
	/// resource_size.
	/// </summary>
	int							resource_all_size;
	/// <summary>
	/// Total size in megabytes for the on-screen readout: resource_all_size / 1048576 + 1, so
	/// 5,000,000 bytes gives 4 + 1 = 5.
	/// </summary>
	int							resource_all_rsize;

	STEP						step;//最初のステップ
	MODE						mode;//次の画面移行の時のモード
	string[]					file_list;
	string						downfile = string.Empty;
	/// <summary>
	/// Set when download_start queued no task, so the next step proceeds without waiting for
	/// AL_Download to report completion.
	/// </summary>
	bool						nodown;

	//ダウンロード
	GameObject					obj_gage;

    //TIPS
    GameObject[]				objtip				= new GameObject[ 6 ]; // TIPS配置用
	/// <summary>
	/// After init_screen this holds each of the indices 0 to 5 once, in shuffled order, and tells
	/// onButton_change which tip to show on each tap.
	/// </summary>
	int[]						table_tips			= new int[ 6 ]; // 配置位置リスト
	int							topic_count;					// 指定循環ポインタ

	//スクリーン
	Texture						tex_back;
	Texture						tex_main;
	Texture						tex_tips;

	///////////////////////////////////////////////////////////////////////
	/// 終了関係
	///////////////////////////////////////////////////////////////////////
    public void finish( int code )
    {
        // The error state is read before clear() below, since the branch further down depends on
        // it.
        int errorCode = AL_Download.Instance.isError();

		AL_webapi.Instance.resource_revision_saveexe();
        //////////////
        AL_Download.Instance.clear();
        // On success, the pending revision in "mainrevision_tmp" is promoted only when it is
        // positive and greater than the stored one, and the pending value is then reset to 0
        // either way.
        if( errorCode == 0 )
        {
            int reviNew = AL_SaveLoadManager.load_int("mainrevision_tmp");
            if (reviNew > 0)
            {
                int reviOld = AL_SaveLoadManager.load_int("mainrevision");
                if (reviOld < reviNew)
                {
                    AL_SaveLoadManager.save("mainrevision", reviNew);
                }
            }
            AL_SaveLoadManager.save("mainrevision_tmp", 0);

            AL_FileManager.SaveTextDebug("AL_RoomManager_StartRoomCheckRevision Complete: " + step);
            // Only a screen that is waiting on downloads moves on; a finish call in any other step
            // leaves step unchanged.
            switch ( step )
            {
                case STEP.download_wait :
                    step = STEP.next;
                    break;
            }
        }
        else
        {
            AL_FileManager.SaveTextDebug(" finish DL ERR " );
            // After a download error the same scene is reloaded, which runs the revision check
            // again from init_screen.
            AL_SceneManager.Instance.nextScene("Scene_StartRoomCheckRevision");
        }
    }

	// ダウンロード終了通知
	public void Complete( AL_DownloadPack w )
	{
		// Per-file callback: a successful pack's temp JSON carries resource_key and sub_revision,
		// which are recorded so that the same revision is not queued again.
		if ( w != null )
		{				
			// 画像情報が落ちてるはず
			string	json = w.get_Temp();
			if ( json != null )
			{
				if ( w.getSuccess() == true )
				{
					Hashtable table = AL_jsonmap.getData( json );
					string	resource_key = (string)table["resource_key"];
					int		sub_revision = (int)   table["sub_revision"];
					
					AL_webapi.Instance.resource_revision_save( resource_key , sub_revision );
				}
			}
		}
	}

	/// <summary>
	/// ans is the download progress; values of 0 or below are ignored. The gauge is stretched along
	/// x, and its atlas outer rect is cut to 652 * ans pixels wide, so 0.5 shows 326 of the
	/// 652-pixel bar.
	/// </summary>
	public void Advance( float ans )
	{
		if ( obj_gage != null )
		{
			if ( ans > 0 )
			{
				AL_UISprite	sprite = obj_gage.GetComponent<AL_UISprite>() as AL_UISprite;

				/*
				 * 4Sはポジションの移動が必要
				 */
				if ( AL_Screen.Is4SDisplay == true ) {
					sprite.setPos( 34 , -1012 );
				} else {
					sprite.setPos( 34 , -1212 );
				}
				sprite.setPosZ( 20 );

				UIAtlas.Sprite	data = sprite.GetAtlasSprite();					
				sprite.setScale( ans , 1.0f );					
				data.outer = new Rect( 0.0001f , 1405 , 652 * ans , 46 );
	        }
	    }
	}
	/// <summary>
	/// Web API callback for CHECK_REVISION or INIT_GAME; it acts only while step is
	/// revision_api_wait and error_code is 0, so on an error the screen stays in that wait step.
	/// download_flag chooses between going on to download (through revision_api_end) and skipping
	/// straight to next.
	/// </summary>
	public void Complete( int error_code , AL_webapi.Work s , bool download_flag )
	{
		AL_FileManager.SaveTextDebug( "############# Complete " + error_code );

		if ( error_code == 0 )
		{
	        if( download_flag )
			{
				if( step==STEP.revision_api_wait )
				{
					step = STEP.revision_api_end;
				}
			}
			else
			{
				if( step==STEP.revision_api_wait )
				{
					step = STEP.next;
				}
			}
		}
	}

	//////////////////////////////////////////////////////////////////
	// 初期化
	void Start()
	{
		init();			
	}
	void init()
	{    
		step = STEP.init_screen;
	}

	//////////////////////////////////////////////////////////////////
	// 描画
	void Update()
	{
		Mode();
	}
	void OnDestroy( )
	{
		table_tips			= null;
	}

	void DeleteFileList()
	{
		if( file_list != null )
		{
			for (int i=0; i<file_list.Length; i++ )
			{
				if( file_list[i] != null )
				{
					AL_FileManager.DeleteExe( file_list[i] );
				}
			}
		}
	}

	/// <summary>
	/// Awake builds all sprites before Start sets the first step, so the first Mode call already
	/// has the screen and the gauge in place.
	/// </summary>
	void Awake()
	{
		init_screen();
	}

	//モード別処理
	void Mode()
	{
		// Runs once per frame from Update and advances at most one step per call.
		switch ( step )
		{
			case STEP.init_screen :
				init_api();//APIの準備。
				AL_SceneManager.Instance.open();
				// CHECKR is set here, but revision_check sets mode again before it uses it.
				step = STEP.init_screen_wait;
				mode = MODE.CHECKR;
				break;
			case STEP.init_screen_wait :
				//フェードインが終わるまで待つ。
				if( AL_SceneManager.FadeActiveFlg == false )
				{
					step = STEP.revision_check;
				}
				break;
			// The downloader is paused during the check and resumed in download_start. With no
			// saved resource_list files this is a fresh start and INIT_GAME is requested from the
			// server; otherwise the existing lists are downloaded directly.
			case STEP.revision_check :
				AL_Download.Instance.setStop(true);

				file_list = AL_FileManager.GetFiles("resource_list");

				mode = MODE.INIT;
				AL_FileManager.Load_json_Selecter( "player.play_status/header.json" );

				if ( file_list.Length > 0 )
				{
					mode = MODE.PLAY;
				}

				switch( mode )
				{
					case MODE.CHECKR:
						AL_webapi_UserData.Instance.ApiCall( this , AL_webapi_url.TYPE.CHECK_REVISION , null );
						step = STEP.revision_api_wait;
						break;
					case MODE.INIT:
						AL_webapi_UserData.Instance.ApiCall( this , AL_webapi_url.TYPE.INIT_GAME , null );
						step = STEP.revision_api_wait;
						break;
					case MODE.PLAY:
						step = STEP.download;
						break;
				}

				// Cleared here; download_start loads the list again after the server call may have
				// written new list files.
				file_list = null;
				break;

			case STEP.revision_api_wait :
				break;
			case STEP.revision_api_end :
				step = STEP.download;
				break;

			case STEP.download :
				step = STEP.download_start;
				break;

			// Queues every list entry that has all five keys, a positive resource_size and a
			// revision_check result of 0 or 2, and adds each queued size to resource_all_size.
			case STEP.download_start :
				file_list = AL_FileManager.GetFiles("resource_list");

				// Delegate
				AL_Download.Instance.setDownloadDelegate = this;

				// ローカルの更新情報を取得
				AL_webapi.Instance.resource_revision_check_load();
				// ダウンロード準備
				if ( file_list != null )
				{
					if ( file_list.Length > 0 )
					{
						downfile = string.Empty;
						for ( int f=0 ; f<file_list.Length ; f++ )
						{                    
							string	info = AL_FileManager.Load_string_app( file_list[f] );
							// Each list file is JSON whose "list" array holds one table per
							// resource.
							ArrayList	flist = (ArrayList)AL_jsonmap.getData( info )[ "list" ];

							for ( int i=0 ; i<flist.Count ; i++ )
							{
								Hashtable	ht = (Hashtable)flist[ i ];
								string[]	aryKey = new string[]	
								{
									"resource_key"						// 0:サーバ上のキー名
									,"resource_type"					// 1:datatype...
									,"mode"								// 2:ダウンロードの種別 0:都度ダウンロード  1:アップデート 2:データ返却
									,"sub_revision"						// 3:resource毎のrevision番号を返却してくれる
									,"url"								// 4:ダウンロード対象URL
								};
								
								if ( AL_json.ContainsKey( ht , aryKey , false ) )
								{
									string	resource_key	= (string)ht[ aryKey[ 0 ] ]; 
									string	resource_type	= (string)ht[ aryKey[ 1 ] ]; 
									int		mode			= (int)ht[ aryKey[ 2 ] ]; 
									int		sub_revision	= (int)ht[ aryKey[ 3 ] ]; 
									string	url				= (string)ht[ aryKey[ 4 ] ]; 
									int		resource_size	= (int)ht[ "resource_size" ]; 
									if ( 0 < resource_size )
									{
										int	revision_check = AL_webapi.Instance.resource_revision_check( resource_key , sub_revision );
										if ( revision_check == 0 ||
											 revision_check == 2 )
										{
											resource_all_size += resource_size;
											AL_Download.Instance.Download( url , null , resource_key , AL_json.getString( ht ) , resource_size );
										}
									}
								}
							}
						}
						AL_FileManager.SaveTextDebug_normal_DownLoadFile( "------------------------------------" );
						AL_FileManager.SaveTextDebug_normal_DownLoadFile( "all file num : " + AL_Download.Instance.get_TaskNum() );
					}
				}
				// The readout is built from digit sprites: a digit d uses the atlas cell at x =
				// 346 + 60 * d. For 123 MB, bit100 = 1, bit10 = 2 and bit1 = 3, drawn at x 473,
				// 500 and 527, followed by the unit sprite at 553.
				resource_all_rsize = resource_all_size / ( 1024 * 1024 ) + 1;
				{
					// showインフォメーションを追加
					GameObject obj = AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 0 , 1332 , 345 , 72 ) );
					AL_UISprite	sprite = obj.GetComponent<AL_UISprite>() as AL_UISprite;
					
					/*
					 * 4Sはポジションの移動が必要
					 */
					if ( AL_Screen.Is4SDisplay == true ) {									
						sprite.setPos( 74 , -919 );						
					} else {						
						sprite.setPos( 74 , -1119 );						
					}
					sprite.setPosZ( 3 );
					m_multiScreenManager.setParent( obj );
					if ( 100 <= resource_all_rsize )
					{
						int	bit100 = resource_all_rsize / 100;
						if ( 0 < bit100  )
						{
							GameObject	d100 = AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 346 + 60 * bit100 , 1332 , 56 , 64 ) );
							AL_UISprite	s100 = d100.GetComponent<AL_UISprite>() as AL_UISprite;
							
							/*
							 * 4Sはポジションの移動が必要
							 */
							if ( AL_Screen.Is4SDisplay == true ) {									
								s100.setPos( 473 , -922 );						
							} else {						
								s100.setPos( 473 , -1122 );						
							}
							s100.setPosZ( 3 );
							m_multiScreenManager.setParent( d100 );
						}
					}
					if ( 10 <= resource_all_rsize  )
					{
						int	bit10 = ( resource_all_rsize / 10 ) % 10;
						if ( 0 < bit10  )
						{
							GameObject	d10	= AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 346 + 60 * bit10 , 1332 , 56 , 64 ) );
							AL_UISprite	s10	= d10.GetComponent<AL_UISprite>() as AL_UISprite;
							
							/*
							 * 4Sはポジションの移動が必要
							 */
							if ( AL_Screen.Is4SDisplay == true ) {									
								s10.setPos( 500 , -922 );						
							} else {						
								s10.setPos( 500 , -1122 );						
							}
							s10.setPosZ( 3 );
							m_multiScreenManager.setParent( d10 );
						}
					}
					{
						// The ones digit is always drawn, so a total under 10 MB still shows one
						// digit.
						int	bit1 = resource_all_rsize % 10;
						GameObject	d1	= AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 346 + 60 * bit1 , 1332 , 56 , 64 ) );
						AL_UISprite	s1	= d1.GetComponent<AL_UISprite>() as AL_UISprite;

						/*
						 * 4Sはポジションの移動が必要
						 */
						if ( AL_Screen.Is4SDisplay == true ) {									
							s1.setPos( 527 , -922 );						
						} else {						
							s1.setPos( 527 , -1122 );						
						}
						s1.setPosZ( 3 );
						m_multiScreenManager.setParent( d1 );
					}
					{
						GameObject	dm = AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 660 , 1405 , 92 , 62 ) );
						AL_UISprite	sm = dm.GetComponent<AL_UISprite>() as AL_UISprite;

						/*
						 * 4Sはポジションの移動が必要
						 */
						if ( AL_Screen.Is4SDisplay == true ) {									
							sm.setPos( 553 , -922 );						
						} else {						
							sm.setPos( 553 , -1122 );						
						}
						sm.setPosZ( 3 );
						m_multiScreenManager.setParent( dm );
					}
				}

				// Keeps the display awake while the downloads run.
				Screen.sleepTimeout = SleepTimeout.NeverSleep;

				{
					int	taskNum = AL_Download.Instance.get_TaskNum();
					// With nothing queued, nodown lets the next step run at once; otherwise step
					// waits in download_wait until finish moves it to next.
					if ( taskNum <= 0 )
					{
						AL_FileManager.SaveTextDebug("file_list.Length <= 0");
						AL_webapi.Instance.resource_revision_save_start();
						AL_Download.Instance.setStop( false );
						step = STEP.next;
						nodown = true;
					}
					else
					{
						AL_FileManager.SaveTextDebug("STEP.download_wait" + file_list.Length);
						AL_webapi.Instance.resource_revision_save_start();
						AL_Download.Instance.setStop( false );
						step = STEP.download_wait;
					}
				}
				break;
			case STEP.download_wait :
				break;
			case STEP.download_error_time :
				break;
			case STEP.download_error_other :
				break;
			case STEP.next :
				// The file_list loaded in download_start is still held here and is read again by
				// command_exe and next_other.
				if ( AL_Download.Instance.isComplete() || nodown )
				{
					updateCountData();
					nodown = false;
					// 話の最初から始める判定の必要あり。
					if( AL_webapi_Command.Instance.CommandActionCheck() == URL_Scheme.Command_Type.playADV )
					{
						URL_Scheme.Data	data = URL_Scheme.Instance.getData();
						if( AdventureSaveLoadManager.checkSavedata( (string)data.ht["CHARACTER_KEY"] , (string)data.ht["SCENARIO_KEY"] ) == true )
						{
							AL_Popup.WINDOW_TYPE window_type = AL_Popup.WINDOW_TYPE.NORMAL;
							AL_Popup.TITLE_TYPE title_type = AL_Popup.TITLE_TYPE.notice;//NOTICE,WARNING,ERROR
							AL_Popup popup = new GameObject( "Popup" ).AddComponent<AL_Popup>();
							popup.createPopup( window_type, title_type, 615 , "データの更新がある為、再開できません。\n話の最初より開始します。" , AL_Popup.BUTTON_TYPE.OK , AL_Popup.BUTTON_TYPE.none );
							AdventureSaveLoadManager.deleteSaveData( (string)data.ht["CHARACTER_KEY"] , (string)data.ht["SCENARIO_KEY"] );
							popup.OnButtonPressed = OnPopupButtonPressed_storyload;
							step = STEP.next_wait;
						}
						else
						{
							command_exe();
						}
					}
					else
					{
						command_exe();
					}
				}
			break;
			// Reached when no pending command ran. Picks the destination: the debug flag goes to
			// the test room, a missing header.json or a clear bit 0 in progress_status starts the
			// prologue, and otherwise my page opens unless a list file was typed INIT_GAME.
			case STEP.next_other :
				step = STEP.end;
				string	startroomdebug = (string)AL_SceneManager.Instance.getNextSceneData("KEY_START_ROOM_DEBUG");
				// The debug flag is cleared once it is read, so it applies to one pass only.
				AL_SceneManager.Instance.setSceneData("KEY_START_ROOM_DEBUG",string.Empty);
				// DEBUG_START_OFF
				if( startroomdebug == "ON" )
				{
					AL_SceneManager.Instance.nextScene("Scene_StartRoomTest");
				}
				else
				{
					// 本番
					Hashtable ht = AL_FileManager.Load_json_Selecter("player.play_status/header.json" );
					if ( ht == null )
					{
						AL_webapi_Command.Instance.setCommand( "playScenario(prologeScenario.A."+AL_Global.GAME_KEY+")" );// AL_Global.GAME_KEY
						AL_webapi_Command.Instance.CommandAction();
					}
					else
					{
						// player_status defaults to 0 when the key is absent.
						int		player_status	= ht.ContainsKey("player_status") ? (int)ht["player_status"] : 0;
						int		progress_status	= (int)ht["progress_status"];
						bool	bApi = false;
						// 初期化処理が入っているかどうかリストで確認
						for ( int i = 0 ; file_list != null && i < file_list.Length ; i++ )
						{
							string	json = AL_FileManager.Load_string_app(file_list[i]);
							if ( json != null )
							{
								Hashtable ct = AL_jsonmap.getData(json);
								
								string	type = string.Empty;
								if ( ct.ContainsKey("type") ) // 新規インストールの判定
								{
									Hashtable	type1 = (Hashtable)ct["type"];
									type = (string)type1["type"];
								}
								if (type.IndexOf( "INIT_GAME" ) >= 0)
								{
									bApi = true;
									AL_webapi_Command.Instance.setCommand(  "playScenario(prologeScenario.A."+AL_Global.GAME_KEY+")" );// AL_Global.GAME_KEY
									AL_webapi_Command.Instance.CommandAction();
									break;
								}
							}
						}
						// ゲームをはじめた事がなければ
						if ((progress_status & 1) == 0)
						{
							bApi = true;
							AL_webapi_Command.Instance.setCommand( "playScenario(prologeScenario.A."+AL_Global.GAME_KEY+")" );// AL_Global.GAME_KEY
							AL_webapi_Command.Instance.CommandAction();
						}
						else
						{
							if( bApi == false )
							{
								AL_SceneManager.Instance.setSceneData( "KEY_WEBVIEWROOM_TYPE" , "KEY_WEBVIEWROOM_TYPE_MYPAGE" );
								AL_SceneManager.Instance.nextScene( "Scene_WebViewRoom" );
							}
						}
					}
				}
				break;
			case STEP.end :
				break;
		}
	}

	/// <summary>
	/// Handler for the OK button of the save-reset notice: closes the popup, then resumes the flow
	/// that next paused.
	/// </summary>
	void OnPopupButtonPressed_storyload( AL_Popup popup, int index )
	{
		GameObject.Destroy( popup.gameObject );
		command_exe();
	}
	/// <summary>
	/// A list file whose type contains RESTORE_ALL_DATA or ENTER_CHARACTER_ROOM decides the scene
	/// before any queued command runs, and the first such file wins. Otherwise the list files are
	/// deleted and the pending command runs; if it starts nothing, next_other picks the scene.
	/// </summary>
	void command_exe()
	{
		// インストールを調べて、コマンド設定変更
		if( file_list != null )
		{
			for ( int i = 0 ; i < file_list.Length ; i++ )
			{
				string	json = AL_FileManager.Load_string_app(file_list[i]);
				if ( json != null )
				{
					Hashtable	ht = AL_jsonmap.getData(json);
					string	type = string.Empty;
					if ( ht.ContainsKey("type") ) // 新規インストールの判定
					{
						Hashtable	type1 = (Hashtable)ht["type"];
						type = (string)type1["type"];
					}
					if ( type.IndexOf("RESTORE_ALL_DATA") >=0 )
					{
						DeleteFileList();
						// The "restore" flag is saved before moving to the title scene.
						AL_SaveLoadManager.save( "restore" , 1 );
						AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
						step = STEP.end;
						return;
					}
					else
					if ( type.IndexOf("ENTER_CHARACTER_ROOM") >=0 )
					{
						DeleteFileList();
						if ( json != null )
						{
							Hashtable api = (Hashtable)ht["api"];
							// 新規RESTOREに対応する前の暫定処置
							AL_SceneManager.Instance.nextScene("Scene_KareRoomAlbum");
							step = STEP.end;
						}
						return;
					}
				}
			}
		}
		DeleteFileList();
		bool	b = AL_webapi_Command.Instance.CommandAction();
		if( b == true )
		{
			step = STEP.end;
		}
		else
		{
			step = STEP.next_other;
		}
	}
	//////////////////////////////////////////////////////////////////
	// 各シーンで個別に実装して処理を分ける
	// API周り
	void init_api()
	{
	}
	// スクリーン
	void init_screen()
	{
		AL_MultipleScreensManager.createRoot( m_multiScreenManager );
		// Textures are loaded from Resources; tex_main is an atlas holding the background, gauge,
		// digits and labels at the rects used below.
		tex_back = (Texture)Resources.Load( "testBG_1" );

		tex_main = (Texture)Resources.Load( "StartRoom/download" );
		tex_tips = (Texture)Resources.Load( "StartRoom/Tips" );
		Texture	tex_common		= (Texture)Resources.Load( "Common/commonBG" );
	
		// TIPS表示パーツ生成
		for( int i = 0 ; i < 6 ; i++ )
		{
			// The tips texture is a 2-column grid of 510x304 cells, so tip i is taken from x = (i
			// % 2) * 512 and y = (i / 2) * 306; tip 3, for example, comes from (512, 306). Every
			// tip starts hidden.
			objtip[ i ] = AL_RoomManager.loadSimpleSprite( tex_tips , new Rect( ( i % 2 ) * 512 , ( i / 2 ) * 306 , 510 , 304 ) );
			AL_UISprite	sprite = objtip[ i ].GetComponent<AL_UISprite>() as AL_UISprite;

			// 4Sでも共通のTIPS位置を使用するので何もしない
			sprite.setPos( 109 , -168 );
			sprite.setPosZ( 5 );

			sprite.enabled = false;
			m_multiScreenManager.setParent( objtip[ i ] );
		}

		int		point = 0;

		// リストを初期値にセットしとく
		for( int i = 0 ; i < 6 ; i++ )
		{
			table_tips[ i ] = -1;
		}

		// Shuffle: each index i walks forward through the circular table counting only empty slots
		// (j-- repeats the count when a slot is filled) and lands in its rand-th empty slot. With
		// rand = 3 on an empty table, index 0 goes to slot 2 and point moves to 3.
		for( int i = 0 ; i < 6 ; i++ )
		{
			// ランダムのリスト作成
			int		rand = (int)( Random.value * 60.0f / 10.0f );	// 試行回数の平均変えられるけど0～5で

			if( rand >= 6 ) rand = 5;
			// みんな同じ++されるように。
			rand++;

			for( int j = 0 ; j < rand ; j++ )
			{
				if( table_tips[ point ] == -1 )
				{
					if(  j + 1 == rand )
					{
						table_tips[ point ] = i;
					}
				}
				else
				{
					j--;
				}
				point++;
				if( point >= 6 )
				{
					point = 0;
				}
			}
		}

		// 最初に表示するTIPSを表示
		onButton_change();

		// A large button behind the screen calls onButton_change on tap. The inner and outer rects
		// of every sprite in its atlas are zeroed below, so it serves as a tap area without
		// showing the tips texture.
		GameObject	touch = AL_RoomManager.createButton( tex_tips , new Rect( 0 , 0 , 2000 , 1000 ) , new Rect( 0 , 0 , 1000 , 2000 ) , gameObject , "onButton_change" );
		touch.transform.localPosition = new Vector3( 0,0,2000 );

		UIAtlas atlas = touch.GetComponentInChildren<UIAtlas>();
		for( int i = 0; i < atlas.spriteList.Count; i++ )
		{
			UIAtlas.Sprite data = atlas.spriteList[ i ];
				
			data.inner = new Rect( 0, 0, 0 , 0 );
			data.outer = new Rect( 0, 0, 0 , 0 );
		}

		m_multiScreenManager.setParent( touch );
		

		GameObject n7 = AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 0 , 0 , 720 , 1280 ) );
		AL_UISprite a7 = n7.GetComponent<AL_UISprite>() as AL_UISprite;
		a7.setPos( 0 , 0 );
		a7.setPosZ( 30 );
		m_multiScreenManager.setParent( n7 );

		GameObject n1 = AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 0 , 1452 , 652 , 46 ) );
		AL_UISprite a1 = n1.GetComponent<AL_UISprite>() as AL_UISprite;

		/*
		 * 4Sはポジションの移動が必要
		 */
		if ( AL_Screen.Is4SDisplay == true ) {									
			a1.setPos( 34 , -1012 );						
		} else {						
			a1.setPos( 34 , -1212 );						
		}
		a1.setPosZ( 20 );

		m_multiScreenManager.setParent( n1 );

		{
			// The gauge starts at a scale of 0.001 and sits on the 652x46 track sprite created
			// just above; Advance later widens it.
			obj_gage = AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 0 , 1405 , 652 , 46 ) );
			AL_UISprite a3 = obj_gage.GetComponent<AL_UISprite>() as AL_UISprite;

			/*
			 * 4Sはポジションの移動が必要
			 */
			if ( AL_Screen.Is4SDisplay == true ) {									
				a3.setPos( 34 , -1012 );						
			} else {						
				a3.setPos( 34 , -1212 );						
			}
			a3.setPosZ( 20 );
			a3.setScale( 0.001f , 1.0f );

			m_multiScreenManager.setParent( obj_gage );
		}
		GameObject n4 = AL_RoomManager.loadSimpleSprite( tex_main , new Rect( 0 , 2009 , 650 , 24 ) );
		AL_UISprite a4 = n4.GetComponent<AL_UISprite>() as AL_UISprite;

		/*
		 * 4Sはポジションの移動が必要
		 */
		if ( AL_Screen.Is4SDisplay == true ) {									
			a4.setPos( 37 , -988 );						
		} else {						
			a4.setPos( 37 , -1188 );						
		}
		a4.setPosZ( 3 );

		m_multiScreenManager.setParent( n4 );
	}

	// TIPS変更


	public void onButton_change()
	{
		// 前回表示していたTIPSを非表示にする
		for( int i = 0 ; i < 6 ; i++ )
		{
			AL_UISprite	sprite = objtip[ i ].GetComponent<AL_UISprite>() as AL_UISprite;
			sprite.enabled = false;
		}
			
		// 次に表示するTIPSを表示
		{
			AL_UISprite	sprite = objtip[ table_tips[ topic_count ] ].GetComponent<AL_UISprite>() as AL_UISprite;
			sprite.enabled = true;
		}
			
		topic_count++;
		if( topic_count >= 6 )
		{
			topic_count = 0;
		}
	}


	/// <summary>
	/// Copies counts handed over from the previous scene into saved values under "update_count" and
	/// "refresh_count", then clears the hand-over. A missing entry or -1 leaves the saved count as
	/// it was.
	/// </summary>
	private void updateCountData()
	{
		var update = AL_SceneManager.Instance.getNextSceneDataNum("KEY_START_ROOM_CHECK_REVISION");  // 引き継ぎを見る
		if( update != null )
		{
		    int			ans = (int)update;
		    if( ans != -1 )
		    {
				AL_SaveLoadManager.save( "update_count" , ans );
				Debug.Log( "DownloadEnd update_count save  " + ans + "   ********************************" );
				AL_SceneManager.Instance.clearSceneData( "KEY_START_ROOM_CHECK_REVISION" );
				
			}
		}
		var refresh = AL_SceneManager.Instance.getNextSceneDataNum("KEY_START_ROOM_REFRESH_REVISION");  // 引き継ぎを見る
		if( refresh != null )
		{
		    int			ans = (int)refresh;
		    if( ans != -1 )
		    {
				AL_SaveLoadManager.save( "refresh_count" , ans );
				Debug.Log( "DownloadEnd refresh_count save  " + ans + "   ********************************" );
				AL_SceneManager.Instance.clearSceneData( "KEY_START_ROOM_REFRESH_REVISION" );
			}
		}
	}

}
