/*
 * Builds and runs a character album screen with four tabs: story stills, quest/gacha stills, story
 * voices and quest/gacha voices. Awake takes the game and character keys from scene data, and
 * _Start then calls the ENTER_CHARACTER_ROOM web API and waits for Complete. When no download is
 * reported, _Start loads the four header JSON lists and builds the header, tab bar, background,
 * table views, paginations and arrow buttons. The table views call back through the
 * AL_TableViewDelegate methods to size and fill their cells, and tab changes move the inactive
 * views far off-screen. Still keys shown on visited pages, plus voice tabs that were opened, are
 * written as seen through setNewClose in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AL_RoomManager_KareRoomAlbum : AL_RoomManager
	, AL_TableViewDelegate
	, AL_webapi_UserDataDelegate
{
	/// <summary>
	/// Key under which OnStillCellPressed puts the list of still headers into next-scene data
	/// before opening the full-screen scene.
	/// </summary>
	public static readonly string SEND_STILL_HEADER_LIST_KEY_NAME = "AL_RoomManager_KareRoomAlbum_HEADER_LIST" ;
	/// <summary>
	/// Key for the selected position within that header list; the value is the pressed cell id
	/// minus the entries skipped before it.
	/// </summary>
	public static readonly string SEND_STILL_SELCT_INDEX_KEY_NAME = "AL_RoomManager_KareRoomAlbum_SELECT_INDEX" ;  //int

	/// <summary>
	/// Each list type maps to a folder number through listTypeToNo: STORY to 1 and QUEST_GACHA to
	/// 2. The same numbers are passed to setNewClose in OnDestroy.
	/// </summary>
	private enum LIST_TYPE
	{
		STORY = 0,
		QUEST_GACHA = 1,
	}

	/// <summary>
	/// Every top-level object on this screen is parented through this manager; createRoot runs in
	/// Awake, before any setParent call in _Start.
	/// </summary>
	AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	AL_MenuHeader		m_menuHeaderComp		= null;
	AL_AlbumSwichingTab	m_albumSwichingTab		= null;
	AL_TableView		m_albumStillView		= null ;
	AL_TableView		m_albumQuestGachaStillView		= null ;
	AL_TableView		m_albumVoiceTableView	= null ;
	AL_TableView		m_albumQuestGachaVoiceTableView	= null ;
	Hashtable			m_albumStoryStillJson		= null;
	Hashtable			m_albumQuestGachaStillJson		= null;
	Hashtable			m_albumStoryVoiceJson		= null ;
	Hashtable			m_albumQuestGachaVoiceJson	= null ;

	GameObject m_pagiNationBaseObj			= null;

	AL_PageNation		m_albumStoryStillPagination = null;
	AL_PageNation		m_albumQuestGachaPagination = null;

	GameObject			m_leftArrowObj			= null;
	GameObject			m_rightArrowObj			= null;

	/// <summary>
	/// Filled lazily in tableViewCellLoad, so each AL_AlbumStillData is created once and reused
	/// when pooled cells reload.
	/// </summary>
	Hashtable m_stillKeyTable = new Hashtable();  //< album_still_key , AL_AlbumStillData >
	/// <summary>
	/// Also read by playVoice, so a voice can play only after its cell has been loaded and
	/// AL_AlbumVoiceData.create returned non-null for it.
	/// </summary>
	Hashtable m_voiceKeyTable = new Hashtable();  //< album_voice_key , AL_AlbumVoiceData >

	/// <summary>
	/// Keyed by still key alone. Null load results are never stored, so a missing entry is tried
	/// again on the next lookup.
	/// </summary>
	Hashtable m_charaStillJsonCache = new Hashtable();  //< album_still_key , Hashtable >
	Hashtable m_charaVoiceJsonCache = new Hashtable();  //< album_voice_key , Hashtable >

	/// <summary>
	/// Index of the voice row now playing, or -1 for none; tableViewCellLoad compares it with cell
	/// ids so a recycled cell shows the right playing state.
	/// </summary>
	int m_voicePlayingIndex = -1;

	/// <summary>
	/// Height of one still row, set in _Start from the display type; a still page is three rows
	/// tall.
	/// </summary>
	int m_cellSizeY = 0;

	/// <summary>
	/// Y position of an active still view. setActiveTableView reuses it when it moves views back on
	/// screen.
	/// </summary>
	int m_stillViewPosY = 0;

	/// <summary>
	/// Holds the multi-touch setting from before Awake turned it off; OnDestroy restores it.
	/// </summary>
	bool m_multiTouchEnableBackup = false;

	/// <summary>
	/// Both flags are written only by Complete; _Start polls m_apiCompleteFlg and then reads
	/// m_downloadFlg.
	/// </summary>
	bool m_downloadFlg = false;

	bool m_apiCompleteFlg = false;

	/// <summary>
	/// Defaults that Awake replaces whenever the scene data provides a key.
	/// </summary>
	private string m_game_key = AL_Global.GAME_KEY;
	private string m_character_key = "CHR_DK_HIBIKI";

	/// <summary>
	/// Keys of opened stills on the pages shown so far, one set per still tab. The HashSet drops
	/// repeats when a page is revisited.
	/// </summary>
	private HashSet<string>	m_viewAlbumStoryStillKey = new HashSet<string>();
	private HashSet<string>	m_viewAlbumQuestGachaStillKey = new HashSet<string>();

	private bool m_story_still_tab_opened_flg = false;
	private bool m_questGacha_still_tab_opened_flg = false;
	/// <summary>
	/// The two voice flags decide in OnDestroy whether each voice list is marked as seen.
	/// </summary>
	private bool m_story_voice_tab_opened_flg = false;
	private bool m_questGacha_voice_tab_opened_flg = false;
	private AL_ObjectFileData m_newDataInstance = null;
	/// <summary>
	/// Set only at the end of a full _Start, so Update does nothing while the screen is being built
	/// or when the download path skipped building.
	/// </summary>
	private bool m_initFlg = false;

	void Awake ()
	{
		// Multi-touch stays off while this screen exists.
		m_multiTouchEnableBackup = Input.multiTouchEnabled;
		Input.multiTouchEnabled = false;

		AL_MultipleScreensManager.createRoot( m_multiScreenManager );

		// A null result leaves the default key in place; a non-null value must be a string or the
		// cast throws.
		string game_key = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_GAME_KEY");
		
		if(game_key != null){
			m_game_key = game_key;
		}
		
		string character_key = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_CHARACTER_KEY");
		
		if(character_key != null){
			m_character_key = character_key;
		}

		// Captured here so OnDestroy can record the seen states on the same instance.
		m_newDataInstance = AL_BadgeCalcManager.newDataInstance;
	}

	/// <summary>
	/// Runs _Start as a coroutine by name.
	/// </summary>
	void Start() { StartCoroutine( "_Start" ); }

	/// <summary>
	/// Web API callback: it records the download flag and raises the completion flag that releases
	/// the wait loop in _Start.
	/// </summary>
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
		m_downloadFlg = download_flag;
		m_apiCompleteFlg = true;
	}

	/// <summary>
	/// The building order matters. The tab bar must exist before the paginations and tab badges
	/// read tab buttons from it, and all views must exist before setActiveTableView positions them.
	/// </summary>
	IEnumerator _Start()
	{
		{
			GameObject menuHeaderObj = new GameObject( "menuHeader" );
			m_menuHeaderComp = menuHeaderObj.AddComponent<AL_MenuHeader>();
			m_menuHeaderComp.enableLeftButton = true;
			m_menuHeaderComp.title = "アルバム";
			m_menuHeaderComp.onLeftButtonPressed = backbuttonPressed;
			menuHeaderObj.transform.localScale = new Vector3( 1f, 1f, 1f );
			menuHeaderObj.transform.localPosition = new Vector3( 0f, 0f, -100f );
			m_menuHeaderComp.onRightButtonPressed = volumeSettingButtonPressed;
			m_menuHeaderComp.rightButtonType = AL_MenuHeader.BUTTON_TYPE.SET_VOLUME;
			//ヘッダーの親設定
			m_multiScreenManager.setParent( menuHeaderObj );
		}

		// Frees memory, then yields one frame before the API call starts.
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		yield return 0;

		{
			Hashtable data = new Hashtable();
			data.Add( AL_webapi_UserData.APIKEY_NAME_GAME_KEY, m_game_key );
			data.Add( AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY, m_character_key );

			// Control stays in the loop below, one frame per pass, until Complete sets
			// m_apiCompleteFlg.
			AL_webapi_UserData.Instance.ApiCall( this, AL_webapi_url.TYPE.ENTER_CHARACTER_ROOM, data );

			while( !m_apiCompleteFlg )
				yield return 0;

			// When a download is reported, nothing below is built and m_initFlg stays false.
			if( ! m_downloadFlg )
			{
				//各デバイスごとに高さを調整
				if(AL_Screen.Is4SDisplay) {
					m_cellSizeY = 283;
					m_stillViewPosY = -197;
				} else {
					m_cellSizeY = 322;
					m_stillViewPosY = -237;
				}
				// One texture serves the pagination dots and both arrow buttons; the Rects below
				// pick regions of it.
				Texture kareRoom_album_tex = Resources.Load("KareRoom/kareRoom_album") as Texture;

				// 一覧JSON取得
				string path_key = m_game_key + "." + m_character_key;
				// All four lists use the path "game_key.character_key". A list that fails to load
				// stays null and later counts as empty.
				m_albumStoryStillJson = getStillListJson( LIST_TYPE.STORY, path_key );
				m_albumQuestGachaStillJson = getStillListJson( LIST_TYPE.QUEST_GACHA, path_key );
				m_albumStoryVoiceJson = getVoiceListJson( LIST_TYPE.STORY, path_key );
				m_albumQuestGachaVoiceJson = getVoiceListJson( LIST_TYPE.QUEST_GACHA, path_key );

				setBG();

				{
					GameObject swichingTabObj = new GameObject( "swichingTabObj" );
					m_albumSwichingTab = swichingTabObj.AddComponent<AL_AlbumSwichingTab>();
					m_albumSwichingTab.position = new Vector2( 0f, -92f );
					m_albumSwichingTab.depth = -100f;
					m_albumSwichingTab.OnTabButtonChanged = OnTabButtonChanged;

					//タブボタンの親設定
					m_multiScreenManager.setParent( swichingTabObj );

					//遷移前の状態を保持
					var select_tab = AL_SceneManager.Instance.getNextSceneData( "KEY_KARE_ROOM_ALBUM_SELECT_SWITCHING_TAB" ) as AL_AlbumSwichingTab.BUTTON_TYPE?;
					// The `as BUTTON_TYPE?` cast gives null unless the stored value is that enum,
					// so a missing or foreign value leaves the tab bar's default tab.
					if( select_tab != null && select_tab.GetType() == typeof(AL_AlbumSwichingTab.BUTTON_TYPE) )
						m_albumSwichingTab.activeTab = (AL_AlbumSwichingTab.BUTTON_TYPE)select_tab;
				}

				// Still
				for( int i=0; i < 2; i++ )
				{
					GameObject albumStillViewObj = new GameObject( "albumStillViewObj" );
					albumStillViewObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
					albumStillViewObj.transform.localScale = Vector3.one;

					AL_TableView tableView = null;
					switch( i )
					{
						case 0:
							m_albumStillView = albumStillViewObj.AddComponent<AL_TableView>();
							tableView = m_albumStillView;
							tableView.id = (int)AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY;
							break;
						case 1:
							m_albumQuestGachaStillView = albumStillViewObj.AddComponent<AL_TableView>();
							tableView = m_albumQuestGachaStillView;
							tableView.id = (int)AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA;
							break;
					}
					tableView._delegate = this;

					AL_ScrollView scrollView = tableView.GetComponent<AL_ScrollView>();
					scrollView.position = new Vector2( 0f, m_stillViewPosY );
					// Frame and page size both equal one 720-wide, three-row page; with paging
					// enabled, horizontal drags snap a whole page and OnPagingFinish reports the
					// new index.
					scrollView.frameSize = new Vector2( 720f, m_cellSizeY * 3 );
					scrollView.gridArrangement = UIGrid.Arrangement.Vertical;
					scrollView.maxPerLine = 1;
					scrollView.depth = -10f;
					scrollView.direction = AL_ScrollView.ScrollDirection.X;
					scrollView.pageSize = new Vector2( 720f, m_cellSizeY * 3 );
					scrollView.pagingEnabled = true;
					scrollView.OnPageFinish = OnPagingFinish;
					scrollView.dragEffect = UIDraggablePanel.DragEffect.None;
					scrollView.momentumAmount = 0f;

					m_multiScreenManager.setParent( albumStillViewObj );
				}


			// Shared position of both paginations; on the 4S layout the y value is replaced by one
			// measured from the screen height.
			Vector3 paginationPos = new Vector3( 360f, -1229f+AL_Screen.extra4SHeight, -50f );

			if(AL_Screen.Is4SDisplay) {
				paginationPos.y = -(AL_Screen.vScreenHeight - AL_Screen.extra4SHeight - 20f);
			}

			
			// Holds both paginations and both arrows, so setActivePagination can hide all of them
			// with one move.
			m_pagiNationBaseObj = new GameObject( "pagiNationBaseObj" );
			m_pagiNationBaseObj.transform.localPosition = Vector3.zero;
			m_pagiNationBaseObj.transform.localScale = Vector3.one;

			m_multiScreenManager.setParent( m_pagiNationBaseObj );

			// Story still ページネーション
			{
				GameObject pagiNationObj = new GameObject( "pagiNation" );
				pagiNationObj.transform.parent = m_pagiNationBaseObj.transform;
				pagiNationObj.transform.localPosition = paginationPos;
				pagiNationObj.transform.localScale = Vector3.one;

				m_albumStoryStillPagination = pagiNationObj.AddComponent<AL_PageNation>();
				m_albumStoryStillPagination.anchor = AL_PageNation.Anchor.Top;
				int count, maxCount;
				getStillJsonCount( m_albumStoryStillJson, out count, out maxCount );
				AL_AlbumTabButton tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY );
				tabButton.numberMaxCount = maxCount;
				tabButton.numberCount = count;
				// The page count comes from the total number of slots, opened or not; for example,
				// 20 slots give 3 pages.
				m_albumStoryStillPagination.create(
					getPageCount( maxCount ) , kareRoom_album_tex
					, new Rect( 908f , 40f , 12f , 12f )
					, new Rect( 930f , 40f , 12f , 12f )
					, new Vector2( 32f , 0f ) );

			}
			// Quest/Gachaページネーション
			{
				GameObject pagiNationObj = new GameObject( "pagiNation" );
				pagiNationObj.transform.parent = m_pagiNationBaseObj.transform;
				pagiNationObj.transform.localPosition = paginationPos;
				pagiNationObj.transform.localScale = Vector3.one;

				m_albumQuestGachaPagination = pagiNationObj.AddComponent<AL_PageNation>();
				m_albumQuestGachaPagination.anchor = AL_PageNation.Anchor.Top;
				int count, maxCount;
				getStillJsonCount( m_albumQuestGachaStillJson, out count, out maxCount );
				AL_AlbumTabButton tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA );
				tabButton.numberMaxCount = maxCount;
				tabButton.numberCount = count;
				m_albumQuestGachaPagination.create(
					getPageCount( maxCount ) , kareRoom_album_tex
					, new Rect( 908f , 40f , 12f , 12f )
					, new Rect( 930f , 40f , 12f , 12f )
					, new Vector2( 32f , 0f ) );
			}
			// 左ボタン
			m_leftArrowObj = createButton( kareRoom_album_tex
			                              , new Rect( 735.0f, 304.0f, 60.0f, 64.0f )
			                              , new Rect( 735.0f, 304.0f - 65.0f, 60.0f, 64.0f )
			                              , gameObject, "OnLeftArrowPressed" );
			//ボタンの親設定
			m_leftArrowObj.transform.parent = m_pagiNationBaseObj.transform;
			// The arrows sit at x 1 and 662 under the pagination base. Their pressed images are
			// the regions 65 above the normal ones in the album texture.
			m_leftArrowObj.transform.localPosition = new Vector3( 1f, -684f, -20f );
			m_leftArrowObj.transform.localScale = Vector3.one;

			
			// 右ボタン
			m_rightArrowObj = createButton( kareRoom_album_tex
			                               , new Rect( 735.0f+71.0f, 304.0f, 60.0f, 64.0f )
			                               , new Rect( 735.0f+71.0f, 304.0f- 65.0f, 60.0f, 64.0f )
			                               , gameObject, "OnRightArrowPressed" );

			//ボタンの親設定
			m_rightArrowObj.transform.parent = m_pagiNationBaseObj.transform;
			m_rightArrowObj.transform.localPosition = new Vector3( 662f, -684f, -20f );
			m_rightArrowObj.transform.localScale = Vector3.one;

			// Voice
			for( int i=0; i < 2; i++ )
			{
				// Builds the two voice lists, which scroll vertically one row per line.
				GameObject albumVoiceTableViewObj = new GameObject( "albumVoiceTableViewObj" );
				albumVoiceTableViewObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
				albumVoiceTableViewObj.transform.localScale = Vector3.one;

				AL_TableView tableView = null;
				switch( i )
				{
					case 0:
						m_albumVoiceTableView = albumVoiceTableViewObj.AddComponent<AL_TableView>();
						tableView = m_albumVoiceTableView;
						tableView.id = (int)AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_STORY;
						break;
					case 1:
						m_albumQuestGachaVoiceTableView = albumVoiceTableViewObj.AddComponent<AL_TableView>();
						tableView = m_albumQuestGachaVoiceTableView;
						tableView.id = (int)AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA;
						break;
				}
				tableView._delegate = this;

				AL_ScrollView scrollView = tableView.GetComponent<AL_ScrollView>();
				scrollView.position = new Vector2( 0f, -188f );


				// The frame height shrinks by the extra 4S height; tableViewMaxItemCount uses the
				// same value as the minimum content height.
				scrollView.frameSize = new Vector2( 720, 1092- AL_Screen.extra4SHeight  );



				scrollView.gridArrangement = UIGrid.Arrangement.Horizontal;
				scrollView.maxPerLine = 1;
				scrollView.depth = -10f;
				scrollView.direction = AL_ScrollView.ScrollDirection.Y;
				scrollView.momentumAmount = 60.0f;

				m_multiScreenManager.setParent( albumVoiceTableViewObj );
			}

			{
				// Sets the opened and total counts shown on the two voice tab buttons, in the same
				// way as the still tabs above.
				int count, maxCount;
				getVoiceJsonCount( m_albumStoryVoiceJson, out count, out maxCount );
				AL_AlbumTabButton tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_STORY );
				tabButton.numberMaxCount = maxCount;
				tabButton.numberCount = count;

				getVoiceJsonCount( m_albumQuestGachaVoiceJson, out count, out maxCount );
				tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA );
				tabButton.numberMaxCount = maxCount;
				tabButton.numberCount = count;
			}

			{
				AL_AlbumTabButton tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY );
				// A tab button shows the new icon when the badge manager reports at least one new
				// item of that kind for this character.
				tabButton.newIcon = AL_BadgeCalcManager.getNewStoryStillCount(m_character_key) > 0;
				
				tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA );
				tabButton.newIcon = AL_BadgeCalcManager.getNewQuestGachaStillCount(m_character_key) > 0;
				
				tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_STORY );
				tabButton.newIcon = AL_BadgeCalcManager.getNewStoryVoiceCount(m_character_key) > 0;
				
				tabButton = m_albumSwichingTab.getTabButton( AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA );
				tabButton.newIcon = AL_BadgeCalcManager.getNewQuestGachaVoiceCount(m_character_key) > 0;
			}

			// First place the views, then show the matching pagination and arrows, and last record
			// the still keys visible on the starting page.
			setActiveTableView();
			setActivePagination();
			setAddViewAlbumStillKey();

			// Asks the scene manager to run "open" after 0.2 seconds.
			AL_SceneManager.Instance.Invoke( "open", 0.2f );
			m_initFlg = true;
		}
		}
	}

	void Update()
	{
		if( !m_initFlg )
		{
			return;
		}
		
		// Called once per frame only after the build is complete.
		AL_AlbumVoiceCell.decKeyWait();
	}

	void OnDestroy()
	{
		Input.multiTouchEnabled = m_multiTouchEnableBackup;

		{
			// Still keys are marked as "game/character/still_key", with "1" for story and "2" for
			// quest/gacha.
			string game_character_key = m_game_key + "/" + m_character_key;
			foreach( string id in m_viewAlbumStoryStillKey ) {
				string key = game_character_key + "/" + id;
				m_newDataInstance.setNewClose( AL_ObjectFileData.TYPE.character_album_still_newtable, key, m_game_key, "1" );
			}
			foreach( string id in m_viewAlbumQuestGachaStillKey ) {
				string key = game_character_key + "/" + id;
				m_newDataInstance.setNewClose( AL_ObjectFileData.TYPE.character_album_still_newtable, key, m_game_key, "2" );
			}
		}

		if( m_story_voice_tab_opened_flg ) {
			// Voices are marked per list, using the game/character key without an item key, and
			// only for voice tabs that were shown.
			m_newDataInstance.setNewClose( AL_ObjectFileData.TYPE.character_album_voice_newtable, m_game_key + "/" + m_character_key, m_game_key, "1" );
		}
		if( m_questGacha_voice_tab_opened_flg ) {
			m_newDataInstance.setNewClose( AL_ObjectFileData.TYPE.character_album_voice_newtable, m_game_key + "/" + m_character_key, m_game_key, "2" );
		}
		// One save after all marks have been set.
		m_newDataInstance.save();

		AL_BadgeCalcManager.clearCache();
	}

	void backbuttonPressed()
	{
		// Releases DummyAtlas before leaving for the character select scene.
		DummyAtlas.release();

		AL_SceneManager.Instance.nextScene( "CharacterSelectRoom" );
	}

	void volumeSettingButtonPressed()
	{
		AL_SceneManager.Instance.nextScene( "Scene_ConfigRoomVolume" );
	}

	/// <summary>
	/// Loads "album_still_list/&lt;path&gt;/&lt;1 or 2&gt;/header.json", where the path comes from
	/// createPathFromKey.
	/// </summary>
	Hashtable getStillListJson( LIST_TYPE type, string key )
	{
		Hashtable Json = null;
		
		// アルバム一覧を取得
		string path = AL_Package.createPathFromKey( key );
		string fileName = string.Format( "album_still_list/{0}/{1}/header.json", path, listTypeToNo( type ).ToString() );
		Json = AL_FileManager.Load_json( fileName );

		return Json;
	}

	/// <summary>
	/// Same pattern as getStillListJson, but under "album_voice_list".
	/// </summary>
	Hashtable getVoiceListJson( LIST_TYPE type, string key )
	{
		Hashtable Json = null;
		
		// アルバム一覧を取得
		string path = AL_Package.createPathFromKey( key );
		string fileName = string.Format( "album_voice_list/{0}/{1}/header.json", path, listTypeToNo( type ).ToString() );
		Json = AL_FileManager.Load_json( fileName );

		return Json;
	}

	/// <summary>
	/// Returns null for any null argument and does not cache that result; otherwise the first
	/// loaded result per still key is served from m_charaStillJsonCache.
	/// </summary>
	private Hashtable getCharaStillJson( string game_key, string character_key, string still_key ) {
		Hashtable data = null;
		if( game_key == null || character_key == null || still_key == null ) {
			return null;
		}
		if( m_charaStillJsonCache.ContainsKey( still_key ) ) {
			return m_charaStillJsonCache[ still_key ] as Hashtable;
		}
		data = AL_ObjectLoad.character_album_still( game_key, character_key, still_key );
		if( data != null ) {
			m_charaStillJsonCache.Add( still_key, data );
		}
		return data;
	}

	/// <summary>
	/// Same caching as getCharaStillJson, without the null check on the arguments.
	/// </summary>
	private Hashtable getCharaVoiceJson( string game_key, string character_key, string voice_key ) {
		Hashtable data = null;
		if( m_charaVoiceJsonCache.ContainsKey( voice_key ) ) {
			return m_charaVoiceJsonCache[ voice_key ] as Hashtable;
		}
		data = AL_ObjectLoad.character_album_voice( game_key, character_key, voice_key );
		if( data != null ) {
			m_charaVoiceJsonCache.Add( voice_key, data );
		}
		return data;
	}

	/// <summary>
	/// maxCount is the length of "spaces" and count is the number of entries whose still JSON has
	/// status 1; for example, 12 slots with 5 opened give 5 of 12. A null list or a missing
	/// "spaces" gives 0 of 0.
	/// </summary>
	void getStillJsonCount( Hashtable stillListJson, out int count, out int maxCount )
	{
		count = 0;
		maxCount = 0;
		if( stillListJson == null ) {
			return;
		}
		ArrayList ary = stillListJson["spaces"] as ArrayList;
		if( ary != null ) {
			maxCount = ary.Count;
			int cntOpend = 0;
			foreach( Hashtable elem in ary ) {
				string still_key = (string)elem["album_still_key"];
				if( still_key != null ) {
					Hashtable still = getCharaStillJson( m_game_key, m_character_key, still_key );
					// The status check runs only when the key is present, and the cast needs a
					// boxed int.
					if( still != null && still.ContainsKey( "status") && (int)still["status"] == 1 ) {
						cntOpend++;
					}
				}
			}
			count = cntOpend;
		}
	}

	/// <summary>
	/// Voice version of getStillJsonCount, using "album_voice_key" and the voice cache.
	/// </summary>
	void getVoiceJsonCount( Hashtable voiceListJson, out int count, out int maxCount )
	{
		count = 0;
		maxCount = 0;
		if( voiceListJson == null ) {
			return;
		}
		ArrayList ary = voiceListJson["spaces"] as ArrayList;
		if( ary != null ) {
			maxCount = ary.Count;
			int cntOpend = 0;
			foreach( Hashtable elem in ary ) {
				string voice_key = (string)elem["album_voice_key"];
				if( voice_key != null ) {
					Hashtable voice = getCharaVoiceJson( m_game_key, m_character_key, voice_key );
					if( voice != null && voice.ContainsKey( "status") && (int)voice["status"] == 1 ) {
						cntOpend++;
					}
				}
			}
			count = cntOpend;
		}
	}

	/// <summary>
	/// Any value outside the two cases gives 0.
	/// </summary>
	int listTypeToNo( LIST_TYPE type )
	{
		int type_no = 0;
		switch( type )
		{
			case LIST_TYPE.STORY:
				type_no = 1;
				break;
			case LIST_TYPE.QUEST_GACHA:
				type_no = 2;
				break;
		}
		return type_no;
	}

	/// <summary>
	/// Builds a one-sprite atlas from the common background texture as a 720×1280 region. It then
	/// scales a top-left-pivoted sprite to the virtual screen width and height so the background
	/// covers the screen.
	/// </summary>
	public void setBG()
	{
		if( m_multiScreenManager == null )
		{
			return;
		}

		float w = m_multiScreenManager.getVirtualScreenWidth();
		float h = m_multiScreenManager.getVirtualScreenHeight();

		//アトラスを作成して描画
		GameObject atlasObj = new GameObject( "atlas" );
		// The atlas object is hidden in the hierarchy and placed at z 5000.
		atlasObj.hideFlags = HideFlags.HideInHierarchy;
		atlasObj.transform.localPosition = new Vector3( 0f, 0f, 5000f );
		atlasObj.transform.localScale = new Vector3( 1f, 1f, 1f );
		UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
		atlas.spriteMaterial = new Material( Shader.Find( "AL_Base" ) );
		atlas.spriteMaterial.mainTexture = Resources.Load("Common/commonBG") as Texture;

		//bgを作る
		UIAtlas.Sprite sp = new UIAtlas.Sprite();
		sp.name = "background";
		sp.outer = new Rect(0f, 0f, 720f, 1280f);
		atlas.spriteList.Add(sp);

		//bgを作る
		GameObject bgObj = new GameObject( "bg" );
		bgObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		bgObj.transform.localScale = new Vector3(w, h, 1f);

		UISprite bg = bgObj.AddComponent<UISprite>();
		bg.pivot = UIWidget.Pivot.TopLeft;
		bg.atlas = atlas;
		bg.spriteName = "background";

		//背景の親設定
		m_multiScreenManager.setParent( bgObj );
	}

	/// <summary>
	/// Pages the active view back one page; OnPagingFinish then updates the dots and arrows.
	/// </summary>
	void OnLeftArrowPressed() {
		AL_SoundManager.Instance.playOK();
		AL_ScrollView scrollView = getActiveTableView().GetComponent<AL_ScrollView>();
		scrollView.prevPage();
	}
	
	void OnRightArrowPressed() {
		AL_SoundManager.Instance.playOK();
		AL_ScrollView scrollView = getActiveTableView().GetComponent<AL_ScrollView>();
		scrollView.nextPage();
	}


	/// <summary>
	/// Pagination exists only for the still tabs, so on a voice tab nothing is updated.
	/// </summary>
	void OnPagingFinish( int pageIndex )
	{
		AL_PageNation currentPagiNation = getActivePagination();
		if( currentPagiNation != null )
		{
			currentPagiNation.page = pageIndex;
			updateLeftRightArrowButtonStatus( currentPagiNation );
			setAddViewAlbumStillKey();
		}
	}

	//現在アクティブになっているテーブルを取得
	AL_TableView getActiveTableView()
	{
		AL_TableView tableView = null;
		switch( m_albumSwichingTab.activeTab )
		{
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY:
				tableView = m_albumStillView;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA:
				tableView = m_albumQuestGachaStillView;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_STORY:
				tableView = m_albumVoiceTableView;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA:
				tableView = m_albumQuestGachaVoiceTableView;
				break;
		}
		return tableView;
	}

	//有効な画面の初期化
	void setActiveTableView()
	{
		//位置を移動して有効・無効を切り替える
		switch( m_albumSwichingTab.activeTab )
		{
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY:
				m_albumStillView.GetComponent<AL_ScrollView>().position = new Vector2( 0f, m_stillViewPosY );
				m_albumQuestGachaStillView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, m_stillViewPosY );
				m_albumVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, -188f );
				m_albumQuestGachaVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, -188f );
				//TextViewのみ
				AL_TextView[] textViews1 = m_albumStillView.GetComponentsInChildren<AL_TextView>();
				// Text views in the shown still view are flagged to update their render target.
				for(int i = 0 ; textViews1.Length > i ; i++ )
					textViews1[i].m_updateRenderTarget = true;
				m_menuHeaderComp.enableRightButton = false;
				m_story_still_tab_opened_flg = true;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA:
				m_albumStillView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, m_stillViewPosY );
				m_albumQuestGachaStillView.GetComponent<AL_ScrollView>().position = new Vector2( 0f, m_stillViewPosY );
				m_albumVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, -188f );
				m_albumQuestGachaVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, -188f );
				//TextViewのみ
				AL_TextView[] textViews2 = m_albumQuestGachaStillView.GetComponentsInChildren<AL_TextView>();
				for(int i = 0 ; textViews2.Length > i ; i++ )
					textViews2[i].m_updateRenderTarget = true;
				m_menuHeaderComp.enableRightButton = false;
				m_questGacha_still_tab_opened_flg = true;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_STORY:
				m_albumStillView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, m_stillViewPosY );
				m_albumQuestGachaStillView.GetComponent<AL_ScrollView>().position = new Vector2( -100000f, m_stillViewPosY );
				m_albumVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( 0f, -188f );
				m_albumQuestGachaVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, -188f );
				m_menuHeaderComp.enableRightButton = true;
				m_story_voice_tab_opened_flg = true;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA:
				m_albumStillView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, m_stillViewPosY );
				m_albumQuestGachaStillView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, m_stillViewPosY );
				m_albumVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( -100000, -188f );
				m_albumQuestGachaVoiceTableView.GetComponent<AL_ScrollView>().position = new Vector2( 0f, -188f );
				m_menuHeaderComp.enableRightButton = true;
				m_questGacha_voice_tab_opened_flg = true;
				break;
		}
	}

	/// <summary>
	/// On the voice tabs both paginations are disabled and the base object, together with the
	/// arrows, moves to x -10000000.
	/// </summary>
	void setActivePagination()
	{
		AL_TableView tableView = getActiveTableView();
		Vector3 pos = new Vector3( -10000000, 0f, 0f );

		bool storyStillEnabled = false;
		bool questGachaStillEnabled = false;
		AL_PageNation currentPagiNation = null;

		//位置を移動して有効・無効を切り替える
		switch( m_albumSwichingTab.activeTab )
		{
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY:
				storyStillEnabled = true;
				pos = Vector3.zero;
				currentPagiNation = m_albumStoryStillPagination;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA:
				questGachaStillEnabled = true;
				pos = Vector3.zero;
				currentPagiNation = m_albumQuestGachaPagination;
				break;
		}
		m_albumStoryStillPagination.enabled = storyStillEnabled;
		m_albumQuestGachaPagination.enabled = questGachaStillEnabled;
		m_pagiNationBaseObj.transform.localPosition = pos;

		if( currentPagiNation != null )
		{
			updateLeftRightArrowButtonStatus( currentPagiNation );
		}
	}

	/// <summary>
	/// Records opened stills on the current page of the active still tab, which holds nine slots.
	/// Page 2, for example, covers list indices 18 to 26 and stops early at the end of the list.
	/// </summary>
	void setAddViewAlbumStillKey()
	{
		AL_PageNation currentPagiNation = null;
		Hashtable stillListJson = null;
		HashSet<string> currentViewKey = null;
		switch( m_albumSwichingTab.activeTab )
		{
		case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY:
			stillListJson = m_albumStoryStillJson;
			currentPagiNation = m_albumStoryStillPagination;
			currentViewKey = m_viewAlbumStoryStillKey;
			break;
		case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA:
			stillListJson = m_albumQuestGachaStillJson;
			currentPagiNation = m_albumQuestGachaPagination;
			currentViewKey = m_viewAlbumQuestGachaStillKey;
			break;
		}
		if( stillListJson != null && currentPagiNation != null ) {
			ArrayList ary = stillListJson["spaces"] as ArrayList;
			int cnt = currentPagiNation.page * 9;
			for( int i = 0 ; i < 9 ; i++ )
			{
				int tmp_cnt = cnt + i ;
				if( tmp_cnt >= ary.Count )
				{
					break;
				}
				Hashtable elem = ary[ tmp_cnt ] as Hashtable;
				// The game and character keys come from the list JSON here, not from the fields.
				string game_key_ = (string)stillListJson["game_key"];
				string character_key_ = (string)stillListJson["character_key"];
				string still_key = (string)elem["album_still_key"];
				if( still_key != null )
				{
					Hashtable still = getCharaStillJson( game_key_, character_key_, still_key );
					if( still != null && (int)still["status"] == 1 ) {
						currentViewKey.Add(still_key);
					}
				}
			}
		}
	}

	/// <summary>
	/// The left arrow is hidden on page 0 and the right arrow on the last page (count - 1). With a
	/// single page, both are hidden; the sprite and the collider are toggled together so a hidden
	/// arrow cannot be pressed.
	/// </summary>
	void updateLeftRightArrowButtonStatus ( AL_PageNation currentPagiNationComp )
	{
		// 左右ボタン表示制御
		int pageCount = currentPagiNationComp.page;
		if( pageCount != 0 )
		{
			m_leftArrowObj.GetComponentInChildren<UISprite>().enabled = true;
			m_leftArrowObj.GetComponentInChildren<BoxCollider>().enabled = true;
		}
		else
		{
			m_leftArrowObj.GetComponentInChildren<UISprite>().enabled = false;
			m_leftArrowObj.GetComponentInChildren<BoxCollider>().enabled = false;
		}

		if( pageCount != ( currentPagiNationComp.count - 1 ) )
		{
			m_rightArrowObj.GetComponentInChildren<UISprite>().enabled = true;
			m_rightArrowObj.GetComponentInChildren<BoxCollider>().enabled = true;
		}
		else
		{
			m_rightArrowObj.GetComponentInChildren<UISprite>().enabled = false;
			m_rightArrowObj.GetComponentInChildren<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Stores activeTab as it stands when this callback runs, so a later return to this scene
	/// restores it through _Start.
	/// </summary>
	void OnTabButtonChanged( AL_AlbumSwichingTab.BUTTON_TYPE type )
	{
		//遷移前の状態を保持
		AL_SceneManager.Instance.setSceneData( "KEY_KARE_ROOM_ALBUM_SELECT_SWITCHING_TAB", m_albumSwichingTab.activeTab );

		AL_SoundManager.Instance.playOK();

		// The voice stops and the playing flags are cleared on the view that getActiveTableView
		// returns before the views are repositioned.
		AL_SoundManager.Instance.stopVoice();
		m_voicePlayingIndex = -1;

		AL_TableView tableView = getActiveTableView();
		AL_AlbumVoiceCell[] voiceCellArray = tableView.GetComponentsInChildren<AL_AlbumVoiceCell>();
		for( int i = 0 ; voiceCellArray.Length > i ; i++ ) voiceCellArray[i].playing = false;

		setActiveTableView();
		setActivePagination();

		setAddViewAlbumStillKey();
	}

	/// <summary>
	/// Builds a header list that skips entries without a header and counts the skipped ones that
	/// come before the pressed id. For example, with entries 0 to 4 and no header for entry 1,
	/// pressing id 3 gives offset 1 and index 2, which is entry 3 in the compacted list.
	/// </summary>
	void OnStillCellPressed( AL_AlbumStill obj )
	{
		AL_SoundManager.Instance.playOK();

		AL_TableView tableView = getActiveTableView();

		Hashtable Json = getActiveStillListJson( tableView.id );
		string game_key = (string)Json["game_key"];
		string character_key = (string)Json["character_key"];
		int offset = 0;

		List<AL_AlbumStillData.HeaderJson> headerJsonArray = new List<AL_AlbumStillData.HeaderJson>();

		ArrayList stillsJsonArray = Json["spaces"] as ArrayList;
		for(int i = 0 ; stillsJsonArray.Count > i ; i++)
		{
			bool isCountUp = true;
			
			Hashtable elem = stillsJsonArray[i] as Hashtable;
			string still_key = (string)elem["album_still_key"];
			if(still_key != null) {
				AL_AlbumStillData.HeaderJson headerJson = AL_AlbumStillData.getHeaderJson( game_key, character_key, still_key );
				if(headerJson != null)
				{
					headerJsonArray.Add( headerJson );
					isCountUp = false;
				}
			}
			
			
			if( isCountUp && i < obj.id ) {
				offset++;
			}
		}

		//フルスクリーンにデータを送るための前の準備
		{
			string key1 = AL_RoomManager_KareRoomAlbum.SEND_STILL_HEADER_LIST_KEY_NAME;
			string key2 = AL_RoomManager_KareRoomAlbum.SEND_STILL_SELCT_INDEX_KEY_NAME;
			// Next-scene data may already hold these keys from an earlier visit, so each key is
			// added or overwritten.
			Hashtable data = AL_SceneManager.Instance.NextSceneData;
	
			if( ! data.ContainsKey( key1 ) )
			{
				data.Add( key1, headerJsonArray );
			}
			else
			{
				data[ key1 ] = headerJsonArray;
			}
			
			if( ! data.ContainsKey( key2 ) )
			{
				data.Add( key2, obj.id - offset );
			}
			else
			{
				data[ key2 ] = obj.id - offset;
			}
		}

		AL_SceneManager.Instance.nextScene( "Scene_KareRoomAlbumEventFullScreen" );
	}

	/// <summary>
	/// Passed to playVoice as the end-of-playback callback; it clears every visible cell's playing
	/// flag and the playing index.
	/// </summary>
	void voicePlayFinish()
	{
		AL_TableView tableView = getActiveTableView();
		AL_AlbumVoiceCell[] voiceCellArray = tableView.GetComponentsInChildren<AL_AlbumVoiceCell>();
		for( int i = 0 ; voiceCellArray.Length > i ; i++ ) voiceCellArray[i].playing = false;
		m_voicePlayingIndex = -1;
	}

	/// <summary>
	/// Finds the voice key at the given row of the active list. Playback starts only if that key's
	/// data is in m_voiceKeyTable, stopping any current voice first. The return value tells callers
	/// whether to store the index.
	/// </summary>
	bool playVoice( int index )
	{
		bool isPlay = false;
		AL_TableView tableView = getActiveTableView();
		Hashtable Json = getActiveVoiceListJson( tableView.id );
		if( Json != null )
		{
			ArrayList voiceJsonArray = Json["spaces"] as ArrayList;
			Hashtable elem = voiceJsonArray[ index ] as Hashtable;
			string voice_key = (string)elem["album_voice_key"];
			if( m_voiceKeyTable.ContainsKey( voice_key ) )
			{
				AL_AlbumVoiceData data = m_voiceKeyTable[ voice_key ] as AL_AlbumVoiceData;
				AL_SoundManager.Instance.stopVoice();
				AL_SoundManager.Instance.playVoice( data.sound_key, voicePlayFinish );
				isPlay = true;
			}
		}
		return isPlay;
	}

	/// <summary>
	/// Every other cell is set to not playing. The pressed cell's own playing flag then decides
	/// whether to start its voice or to stop playback.
	/// </summary>
	void OnVoiceCellPressed( AL_AlbumVoiceCell obj )
	{
		AL_TableView tableView = getActiveTableView();
		AL_AlbumVoiceCell[] voiceCellArray = tableView.GetComponentsInChildren<AL_AlbumVoiceCell>();
		for( int i = 0 ; voiceCellArray.Length > i ; i++ ) {
			if( voiceCellArray[i] != obj ) {
				voiceCellArray[i].playing = false;
			}
		}

		if( obj.playing ) {
			if( playVoice( obj.id ) ) {
				m_voicePlayingIndex = obj.id;
			}
		} else {
			AL_SoundManager.Instance.stopVoice();
			m_voicePlayingIndex = -1;
		}
	}

	/// <summary>
	/// Unlike a cell press, this always tries to start the voice, and the index is stored only if
	/// playback began.
	/// </summary>
	void OnVoiceCellPlayButtonPressed( AL_AlbumVoiceCell obj )
	{
		AL_TableView tableView = getActiveTableView();
		AL_AlbumVoiceCell[] voiceCellArray = tableView.GetComponentsInChildren<AL_AlbumVoiceCell>();
		for( int i = 0 ; voiceCellArray.Length > i ; i++ ) {
			if( voiceCellArray[i] != obj ) {
				voiceCellArray[i].playing = false;
			}
		}

		if( playVoice( obj.id ) ) {
			m_voicePlayingIndex = obj.id;
		}
	}

	/// <summary>
	/// Stops playback and clears the stored index; the cells' flags are left as they are.
	/// </summary>
	void OnVoiceCellStopButtonPressed( AL_AlbumVoiceCell obj )
	{
		AL_SoundManager.Instance.stopVoice();
		m_voicePlayingIndex = -1;
	}

	#region AL_TableViewDelegate region

	/// <summary>
	/// For stills, each item is a page of nine, so the count becomes a page count and the content
	/// width is APP_BASE_SCREEN_W times that count. For voices, each item is one row.
	/// </summary>
	public int tableViewMaxItemCount( AL_TableView tableView )
	{
		int count = 0;
		
		AL_ScrollView scrollView = tableView.GetComponent<AL_ScrollView>();

		if( tableView == m_albumStillView || tableView == m_albumQuestGachaStillView )
		{
			Hashtable Json = getActiveStillListJson( tableView.id );
			
			if( Json != null )
			{
				ArrayList stillsJsonArray = Json["spaces"] as ArrayList;
				count = stillsJsonArray.Count;
			}
			
			
			count = getPageCount( count );

			scrollView.contentsSize = new Vector2( APP_BASE_SCREEN_W * (long)count, m_cellSizeY * 3 );
		}
		else
		{
			Hashtable Json = getActiveVoiceListJson( tableView.id );
			
			int m_contentsSize_y=0;
			
			if( Json != null )
			{
				ArrayList voicesJsonArray = Json["spaces"] as ArrayList;
				count = voicesJsonArray.Count;

				// Fewer than eight rows use the frame height as the content height so the list
				// fills the frame; otherwise each row adds 118, so 10 rows give 1180. A null list
				// leaves the height at 0.
				if( count<8 ){
					m_contentsSize_y =  1092 - (int)AL_Screen.extra4SHeight  ;
				}else{
					m_contentsSize_y =  (int)(count*118) ;
				}
			}

			scrollView.contentsSize = new Vector2( 720f, m_contentsSize_y );
		}

		return count;
	}

	public Vector2 tableViewCellSize( AL_TableView tableView )
	{
		Vector2 size;
		if( tableView == m_albumStillView || tableView == m_albumQuestGachaStillView )
		{
			size = new Vector2( 720f, m_cellSizeY * 3 );
		}
		else
		{
			size = new Vector2( 720f, 118f );
		}
		return size;
	}

	/// <summary>
	/// Number of extra cells the table keeps beyond the visible ones.
	/// </summary>
	public int tableViewContentsBufferCount( AL_TableView tableView )
	{
		return 2;
	}

	/// <summary>
	/// The obj passed in is a pooled cell. Its child components are built once and refilled on
	/// every load, so each field must be reset here, not only when first built.
	/// </summary>
	public void tableViewCellLoad( AL_TableView tableView, int index, GameObject obj )
	{
		if( tableView == m_albumStillView || tableView == m_albumQuestGachaStillView )
		{
			Hashtable Json = getActiveStillListJson( tableView.id );
			if( Json == null )
			{
				return;
			}
			int list_type = (int)Json["album_list_type"];

			//PlaneObjを生成
			AL_AlbumStillPlane planeAlbumStills = obj.GetComponentInChildren<AL_AlbumStillPlane>();
			if( planeAlbumStills == null ) {

				//コンポーネントを追加
				GameObject planeAlbumStillObj = new GameObject( "planeObj" );
				planeAlbumStillObj.transform.parent = obj.transform;
				planeAlbumStillObj.transform.localPosition = Vector3.zero;
				planeAlbumStillObj.transform.localScale = Vector3.one;
				planeAlbumStills = planeAlbumStillObj.AddComponent<AL_AlbumStillPlane>();

				//ALbumStillレイアウト作成
				for( int i = 0 ; i < 9 ; i++ )
				{
					GameObject albumStillObj = new GameObject( "still:" + i.ToString() );
					albumStillObj.transform.parent = planeAlbumStillObj.transform;
					// The nine stills form a 3×3 grid: x is column × 237 + 5 and y is -row ×
					// m_cellSizeY; for example, slot 5 is at (479, -322) on a normal display.
					int align_x = i % 3;
					int align_y = i / 3;
					albumStillObj.transform.localPosition = new Vector3( (long)( align_x * 237 + 5 ), -align_y * m_cellSizeY, 0 );
					albumStillObj.transform.localScale = Vector3.one;
					AL_AlbumStill albumStillComp = albumStillObj.AddComponent<AL_AlbumStill>();
					albumStillComp.OnPressed = OnStillCellPressed;

					AL_ScrollView scrollView = tableView.GetComponent<AL_ScrollView>();
					scrollView.setScrollActiveButton( albumStillComp.buttonObj );
				}
			}

			AL_AlbumStill[] albumArray = planeAlbumStills.GetComponentsInChildren<AL_AlbumStill>();
			for( int i = 0 ; albumArray.Length > i ; i++ )
			{
				// Slot i of page index maps to list entry index × 9 + i, so page 1, slot 4 shows
				// entry 13. Slots past the end of the list are disabled.
				int tmp_index = index * 9 + i;
				
				ArrayList stillsJsonArray = Json["spaces"] as ArrayList;
				
				if( tmp_index >= stillsJsonArray.Count )
				{
					albumArray[i].enabled = false;	//プールされているので必要ないものは無効に
					continue;
				}
				else
				{
					albumArray[i].enabled = true;
				}
				
				Hashtable elem = stillsJsonArray[ tmp_index ] as Hashtable;
				string game_key_ = (string)Json["game_key"];
				string character_key_ = (string)Json["character_key"];
				string still_key = (string)elem["album_still_key"];
				AL_AlbumStillData data = null;
				if( still_key != null ) {
					if( ! m_stillKeyTable.ContainsKey( still_key ) )
					{
						data = AL_AlbumStillData.create( game_key_, character_key_, still_key, list_type );
						m_stillKeyTable.Add( still_key, data );
					}
					else
					{
						data = m_stillKeyTable[ still_key ] as AL_AlbumStillData;
					}
				}

				Hashtable still = getCharaStillJson( game_key_, character_key_, still_key );
				bool opened = false;
				if( still != null ) {
					// A still counts as opened only when its JSON status is 1.
					opened = (int)still["status"] == 1 ? true : false;
				}

				albumArray[i].setStillData( data, opened );
				albumArray[i].id = tmp_index;
				
			}
		}
		else
		{
			Hashtable Json = getActiveVoiceListJson( tableView.id );
			if( Json == null )
			{
				return;
			}
			int list_type = (int)Json["album_list_type"];
			
			ArrayList voiceJsonArray = Json["spaces"] as ArrayList;
			
			// Rows past the end of the list are left as they were.
			if( index >= voiceJsonArray.Count )
			{
				return;
			}

			Hashtable elem = voiceJsonArray[ index ] as Hashtable;
			string game_key_ = (string)Json["game_key"];
			string character_key_ = (string)Json["character_key"];
			string voice_key = (string)elem["album_voice_key"];
			AL_AlbumVoiceData data = null;
			if( voice_key != null ) {
				if( ! m_voiceKeyTable.ContainsKey( voice_key ) )
				{
					data = AL_AlbumVoiceData.create( game_key_, character_key_, voice_key, list_type );
					if( data != null ) {
						m_voiceKeyTable.Add( voice_key, data );
					}
				}
				else
				{
					data = m_voiceKeyTable[ voice_key ] as AL_AlbumVoiceData;
				}
			}

			AL_AlbumVoiceCell cell = obj.GetComponentInChildren<AL_AlbumVoiceCell>();
			if( cell == null )
			{
				GameObject cellObj = new GameObject( "cell" );
				cellObj.transform.parent = obj.transform;
				cellObj.transform.localPosition = Vector3.zero;
				cellObj.transform.localScale = Vector3.one;
				cell = cellObj.AddComponent<AL_AlbumVoiceCell>();
				cell.OnPressed = OnVoiceCellPressed;
				cell.OnPlayButtonPressed = OnVoiceCellPlayButtonPressed;
				cell.OnStopButtonPressed = OnVoiceCellStopButtonPressed;

				AL_ScrollView scrollView = tableView.GetComponent<AL_ScrollView>();
				scrollView.setScrollActiveButton( cell.buttonObj );
			}

			cell.id = index;
			Hashtable voice = ( voice_key != null ) ? getCharaVoiceJson( game_key_, character_key_, voice_key ) : null;
			bool opened = false;
			bool playing = false;
			// When no voice data could be created, the cell is blanked and shown closed.
			if( data != null ) {
				if( voice != null ) {
					opened = (int)voice["status"] == 1 ? true : false;
				}
				cell.opened = opened;
				cell.newIcon = data.isNew;
				cell.type_text = data.type_text;
				cell.title = data.title;
			} else {
				cell.opened = false;
				cell.newIcon = false;
				cell.type_text = string.Empty;
				cell.title = string.Empty;
			}
			// The playing flag is set only for opened cells and is true only when the row matches
			// m_voicePlayingIndex.
			if( opened ) {
				if( m_voicePlayingIndex != -1 && m_voicePlayingIndex == cell.id ) {
					playing = true;
				} else {
					playing = false;
				}
				cell.playing = playing;
			}
		}
	}

	/// <summary>
	/// Nothing is released when a cell leaves the view; pooled cells keep their children for reuse.
	/// </summary>
	public void tableViewCellErased( AL_TableView tableView, int index, GameObject obj )
	{
	}	

	/// <summary>
	/// Always equal to tableViewCellSize for the same view.
	/// </summary>
	public Vector2 tableViewLineSize( AL_TableView tableView, int index )
	{
		Vector2 size;
		if( tableView == m_albumStillView || tableView == m_albumQuestGachaStillView )
		{
			size = new Vector2( 720f, m_cellSizeY * 3 );
		}
		else
		{
			size = new Vector2( 720f, 118f );
		}
		return size;
	}

	/// <summary>
	/// Maps a view id back to its still list; voice ids give null.
	/// </summary>
	Hashtable getActiveStillListJson( int tableID )
	{
		Hashtable Json = null;
		switch ((AL_AlbumSwichingTab.BUTTON_TYPE)tableID)
		{
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY:
				Json = m_albumStoryStillJson;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA:
				Json = m_albumQuestGachaStillJson;
				break;
		}
		return Json;
	}

	/// <summary>
	/// Maps a view id back to its voice list; still ids give null.
	/// </summary>
	Hashtable getActiveVoiceListJson( int tableID )
	{
		Hashtable Json = null;
		switch ((AL_AlbumSwichingTab.BUTTON_TYPE)tableID)
		{
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_STORY:
				Json = m_albumStoryVoiceJson;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA:
				Json = m_albumQuestGachaVoiceJson;
				break;
		}
		return Json;
	}

	/// <summary>
	/// Returns null on the voice tabs.
	/// </summary>
	AL_PageNation getActivePagination()
	{
		AL_PageNation currentPagiNation = null;
		switch( m_albumSwichingTab.activeTab )
		{
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY:
				currentPagiNation = m_albumStoryStillPagination;
				break;
			case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA:
				currentPagiNation = m_albumQuestGachaPagination;
				break;
		}
		return currentPagiNation;
	}
	
	/// <summary>
	/// Rounds up when dividing by nine: 0 gives 0, 9 gives 1 and 10 gives 2.
	/// </summary>
	int getPageCount( int count )
	{
		return count/9 + ((count%9!=0)?1:0);
	}

	#endregion
}
