/*
 * Builds the collection screen: two tabbed grid tables (avatar items and present items), each fed
 * per category by lists that makeTable builds from collection header JSON and the player's item
 * records. Awake reads the tab and category remembered from the previous scene. Start builds the
 * tab bar, both tables, the scrolling avatar category strip with its arrows and the present
 * category view, then shows the remembered tab and category. The class is the delegate of both
 * tables, so each callback picks its data through the table's id or through the active tab. Tab
 * and category buttons swap which table and list are shown. Pressing a thumbnail saves the current
 * tab, category and item key as scene data for Awake to read on return, then moves to the detail
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//! マイルームのマネージャ クローゼットTOPクラス
public class AL_RoomManage_CollectionTop : AL_RoomManager, AL_TableViewDelegate
{
	AL_MultipleScreensManager		m_multiScreenManager = new AL_MultipleScreensManager();
	AL_MyRoomSystem					m_myRoomSystem;

	AL_TableView					m_avatarTableView;
	AL_TableView					m_presentTableView;
	GameObject                      m_avatarTableParent;
	GameObject                      m_presentTableParent;
	AL_ScrollView					m_avatarCategoryView;
	AL_ScrollView					m_presentCategoryView;
	List<AL_AvatarCategoryButton>	m_avatarButtonList = new List<AL_AvatarCategoryButton>();
	List<AL_AvatarCategoryButton>	m_presentButtonList = new List<AL_AvatarCategoryButton>();

	AL_CollectionTab				m_collectionTab;

	AL_AvatarCategoryArrow			m_avatarArrows;

	/// <summary>
	/// Maps each category TYPE to its List of AL_CollectionItemInfo; Start fills it once per
	/// category through makeTable.
	/// </summary>
	Hashtable						m_infoTable = new Hashtable();
	/// <summary>
	/// Categories whose lists the avatar and present tables show; getCollectionList reads them to
	/// pick a list.
	/// </summary>
	AL_Collection.TYPE				m_avatarActiveCategory;
	AL_Collection.TYPE				m_presentActiveCategory;

	/// <summary>
	/// Tab and category restored from scene data in Awake and applied at the end of Start.
	/// </summary>
	AL_CollectionTab.TAB_TYPE		m_init_selectTab;
	AL_Collection.TYPE				m_init_selcetType;

	/// <summary>
	/// Frame heights computed in Start; tableViewMaxItemCount goes back to them once a list has
	/// enough rows to scroll.
	/// </summary>
	float							m_avatarDefaultFrameSizeY;
	float							m_presentDefaultFrameSizeY;

	//! 起動時処理
	void Awake()
	{
		//使用シーン用表示オブジェクトの生成
		AL_MultipleScreensManager.createRoot( m_multiScreenManager );
		//シーン管理システム
		m_myRoomSystem = AL_MyRoomSystem.initSystem( m_multiScreenManager );

		// Turns on both item JSON caches; backbuttonPressed turns only the player item cache back
		// off.
		AL_PlayerItemJsonListReader.enablePlayerItemJsonCache = true;
		AL_PlayerItemJsonListReader.enableItemImageJsonCache = true;

		//前回選択していたタブとカテゴリを取得
		var object_select_tab_type = AL_SceneManager.Instance.getNextSceneData( "KEY_MYROOM_COLLECTION_SELECT_TAB_TYPE" );
		// Without stored data the avatar tab is the default. The stored value is unboxed to int
		// before the enum cast.
		if( object_select_tab_type != null ){
			m_init_selectTab = (AL_CollectionTab.TAB_TYPE)((int)object_select_tab_type);
		}
		else
		{
			m_init_selectTab = AL_CollectionTab.TAB_TYPE.AVATAR_ITEM;
		}
		// The category name is only read for the avatar tab; the present tab has a single
		// category.
		if( m_init_selectTab == AL_CollectionTab.TAB_TYPE.AVATAR_ITEM )
		{
			string category_name = (string)AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_COLLECTION_CATEGORY_NAME");
			// The name is the enum name written by onThumbnailPressed. A missing name falls back
			// to HAIR, and a name matching no case leaves m_init_selcetType unchanged.
			switch( category_name )
			{
				case "HAIR"   	:
				case null		: 	m_init_selcetType = AL_Collection.TYPE.HAIR;    break;
				case "FACE"   	: 	m_init_selcetType = AL_Collection.TYPE.FACE;    break;
				case "TOPS"   	: 	m_init_selcetType = AL_Collection.TYPE.TOPS;    break;
				case "ONEP"    : 	m_init_selcetType = AL_Collection.TYPE.ONEP;    break;
				case "BOTTOMS"	: 	m_init_selcetType = AL_Collection.TYPE.BOTTOMS; break;
				case "SHOES"  	: 	m_init_selcetType = AL_Collection.TYPE.SHOES;   break;
				case "ACCE1"  	: 	m_init_selcetType = AL_Collection.TYPE.ACCE1;   break;
				case "ACCE2"  	: 	m_init_selcetType = AL_Collection.TYPE.ACCE2;   break;
				case "ACCE3"  	: 	m_init_selcetType = AL_Collection.TYPE.ACCE3;   break;
				case "ROOM"    :	m_init_selcetType = AL_Collection.TYPE.ROOM;    break;
				case "ORNA"    :	m_init_selcetType = AL_Collection.TYPE.ORNA;	break;
			}
		}
	}

	// Use this for initialization
	void Start()
	{
		//ヘッダー設定
		m_myRoomSystem.menuHeader.title				= "コレクション";
		m_myRoomSystem.menuHeader.enableLeftButton	=  true;
		m_myRoomSystem.menuHeader.onLeftButtonPressed = backbuttonPressed;

		m_myRoomSystem.setBG();

		Vector2 tabPos;
		tabPos.x = 0.0f;
		tabPos.y = -138.0f;

		GameObject tabObj = new GameObject( "collectionTab" );
		tabObj.transform.localPosition = new Vector3( tabPos.x, tabPos.y, 0.0f );
		tabObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_multiScreenManager.setParent( tabObj );

		m_collectionTab = tabObj.AddComponent < AL_CollectionTab >();
		m_collectionTab.OnAvatarTabSelect = onAvatarTabSelect;
		m_collectionTab.OnPresentTabSelect = onPresentTabSelect;

		// Builds the two tables in turn: pass 0 makes the avatar table and pass 1 the present
		// table. Each table's id is its tab type, which the delegate methods cast back to choose a
		// list.
		for( int tableType=0; tableType<2; tableType++ )
		{
			GameObject tableObj = new GameObject( "tableView" );
			Transform parentTransform = null;
			AL_ScrollView scrollView = null;
			float calcFrameSizeY;
			switch( tableType )
			{
				case 0:
					m_avatarTableParent = new GameObject( "avatar" );
					m_avatarTableParent.transform.localPosition = Vector3.zero;
					m_avatarTableParent.transform.localScale = Vector3.one;
					m_multiScreenManager.setParent( m_avatarTableParent );
					parentTransform = m_avatarTableParent.transform;

					m_avatarTableView = tableObj.AddComponent < AL_TableView >();
					m_avatarTableView._delegate = this;
					m_avatarTableView.id = ( int )AL_CollectionTab.TAB_TYPE.AVATAR_ITEM;
					scrollView = m_avatarTableView.GetComponent < AL_ScrollView >();
					scrollView.position = new Vector2( 16.0f, tabPos.y - m_collectionTab.height );		// UI下地 64 + タブ 74

					// The frame runs from the table's top toward the screen bottom, less fixed
					// margins and the extra 4S height. It is stored as that tab's default frame
					// height.
					calcFrameSizeY = AL_Screen.vScreenHeight - 112 - Mathf.Abs( scrollView.position.y ) - AL_Screen.extra4SHeight;
					scrollView.frameSize = new Vector2( 720.0f, calcFrameSizeY );
					m_avatarDefaultFrameSizeY = calcFrameSizeY;
					break;
				case 1:
					m_presentTableParent = new GameObject( "present" );
					m_presentTableParent.transform.localPosition = Vector3.zero;
					m_presentTableParent.transform.localScale = Vector3.one;
					m_multiScreenManager.setParent( m_presentTableParent );
					parentTransform = m_presentTableParent.transform;

					m_presentTableView = tableObj.AddComponent < AL_TableView >();
					m_presentTableView._delegate = this;
					m_presentTableView.id = ( int )AL_CollectionTab.TAB_TYPE.PRESENT_ITEM;
					scrollView = m_presentTableView.GetComponent < AL_ScrollView >();
					// The present table starts at the tab's bgDisableHeight instead of its height,
					// matching onPresentTabSelect turning baseBgEnable off.
					scrollView.position = new Vector2( 16.0f, tabPos.y - m_collectionTab.bgDisableHeight );		// UI下地 64 + タブ 52

					calcFrameSizeY = AL_Screen.vScreenHeight - 112 - Mathf.Abs( scrollView.position.y ) - AL_Screen.extra4SHeight;
					scrollView.frameSize = new Vector2( 720.0f, calcFrameSizeY );
					m_presentDefaultFrameSizeY = calcFrameSizeY;
					break;
			}
			// The table object is reparented under its tab's parent, so moving that parent shows
			// or hides the whole table.
			tableObj.transform.parent = parentTransform;
			tableObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			tableObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			scrollView.gridArrangement	= UIGrid.Arrangement.Horizontal;
			// Four cells per row; tableViewMaxItemCount uses the same 4 to count rows.
			scrollView.maxPerLine		= 4;
			scrollView.depth			= -10.0f;		//バーとベースより後ろに表示順調整
			scrollView.direction		= AL_ScrollView.ScrollDirection.Y;
		}

		//カテゴリ ビューの追加
		AL_Collection.TYPE[] avatarTypeList = {
			AL_Collection.TYPE.HAIR,
			AL_Collection.TYPE.FACE,
			AL_Collection.TYPE.TOPS,
			AL_Collection.TYPE.ONEP,
			AL_Collection.TYPE.BOTTOMS,
			AL_Collection.TYPE.SHOES,
			AL_Collection.TYPE.ACCE1,
			AL_Collection.TYPE.ACCE2,
			AL_Collection.TYPE.ACCE3,
			AL_Collection.TYPE.ROOM,
			AL_Collection.TYPE.ORNA	
		};


		//アバターカテゴリビューの作成
		GameObject viewObj = new GameObject( "avatarCategoryView" );
		viewObj.transform.localPosition = new Vector3( 0.0f, 0.0f, -10.0f );
		viewObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_multiScreenManager.setParent( viewObj );

		m_avatarCategoryView = viewObj.AddComponent < AL_ScrollView >();
		m_avatarCategoryView.dragEffect		= UIDraggablePanel.DragEffect.None;
		// Each category takes 160 of content width, so 11 avatar categories give 1760 against a
		// 720 frame; that difference bounds the offset clamp later in Start.
		m_avatarCategoryView.contentsSize	= new Vector2( ( ( 160 * avatarTypeList.Length ) ), 66.0f );
		m_avatarCategoryView.frameSize		= new Vector2( 720.0f, 66.0f );
		m_avatarCategoryView.gridArrangement	= UIGrid.Arrangement.Vertical;
		m_avatarCategoryView.maxPerLine		= 1;
		m_avatarCategoryView.position		= new Vector2( 0.0f, -92.0f + tabPos.y );
		m_avatarCategoryView.gridSize		= new Vector2( 160.0f, 66.0f );


		// The arrows follow the avatar category strip and are enabled only while the avatar tab is
		// shown.
		m_avatarArrows = new GameObject( "arrows" ).AddComponent < AL_AvatarCategoryArrow >();
		m_avatarArrows.transform.localPosition	= new Vector3( 0.0f, -92.0f + tabPos.y, -100.0f );
		m_avatarArrows.transform.localScale		= Vector3.one;
		m_avatarArrows.targetScrollView			= m_avatarCategoryView;
		m_multiScreenManager.setParent( m_avatarArrows.gameObject );


		for( int i=0; i<avatarTypeList.Length; i++ )
		{
			AL_Collection.TYPE type = avatarTypeList[ i ];

			GameObject buttonObj = new GameObject();
			buttonObj.transform.localPosition = new Vector3( 0.0f, 0.0f, -50.0f );
			buttonObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			AL_AvatarCategoryButton button = buttonObj.AddComponent < AL_AvatarCategoryButton >();
			button.category = type;
			button.OnPressed = onAvatarButtonPressed;

			m_avatarCategoryView.setScrollActiveButton( button.buttonObj );
			m_avatarCategoryView.addObject( buttonObj );

			m_avatarButtonList.Add( button );

			// The first category starts selected; if the avatar tab opens, Start then reapplies
			// the selection from m_init_selcetType.
			if( i == 0 )
			{
				button.select = true;
				m_avatarActiveCategory = button.category;
			}

			// Each category's list is built exactly once, because a second makeTable for the same
			// type would throw in Hashtable.Add.
			makeTable( type );
		}

		//----------------------

		AL_Collection.TYPE[] presentTypeList = {
			AL_Collection.TYPE.ITEM
		};

		//ギフトビューの作成
		GameObject giftViewObj = new GameObject( "presentCategoryView" );
		giftViewObj.transform.localPosition = new Vector3( 0.0f, 0.0f, -10.0f );
		giftViewObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_multiScreenManager.setParent( giftViewObj );

		m_presentCategoryView = giftViewObj.AddComponent < AL_ScrollView >();
		m_presentCategoryView.dragEffect		= UIDraggablePanel.DragEffect.None;
		m_presentCategoryView.contentsSize		= new Vector2( ( ( 160.0f * presentTypeList.Length ) ), 66.0f );
		m_presentCategoryView.frameSize			= new Vector2( 720.0f, 66.0f );
		m_presentCategoryView.gridArrangement	= UIGrid.Arrangement.Vertical;
		m_presentCategoryView.maxPerLine		= 1;
		m_presentCategoryView.position			= new Vector2( 0.0f, -92.0f + tabPos.y );
		m_presentCategoryView.gridSize			= new Vector2( 160.0f, 66.0f );

		// The present tab has the single category ITEM, which becomes the active one. No buttons
		// are made for it, so m_presentButtonList stays empty.
		for( int i=0 ; i< presentTypeList.Length ; i++ )
		{
			AL_Collection.TYPE type = presentTypeList[ i ];

			if( i == 0 )
			{
				m_presentActiveCategory = type;
			}

			makeTable( type );
		}

		// The remembered tab is applied only after both tables and all lists exist, because the
		// branch below reads the active tab and moves the table parents.
		m_collectionTab.setActiveTab( m_init_selectTab );
		if( m_collectionTab.activeTab == AL_CollectionTab.TAB_TYPE.AVATAR_ITEM )
		{
			m_avatarCategoryView.gameObject.SetActive ( true );
	        m_presentCategoryView.gameObject.SetActive ( false );

	        m_avatarArrows.enabled = true;

			m_collectionTab.baseBgEnable = true;

			//引数で指定したカテゴリにビューを表示
			m_avatarActiveCategory = m_init_selcetType;
			// The unused tab's table is hidden by moving its parent to x = -100000 instead of
			// deactivating it; the tab handlers move the parents the same way.
			m_presentTableParent.transform.localPosition = new Vector3 ( -100000.0f ,0.0f, 0.0f);
			for( int i=0; i < avatarTypeList.Length ; i++ ){
				if( avatarTypeList[ i ] == m_init_selcetType )
				{
					foreach( AL_AvatarCategoryButton button in m_avatarButtonList )
					{
						if( button.category == m_init_selcetType ){
							button.select = true;
						}
						else{
							button.select = false;
						}
					}

					// Scrolls the strip by pages of four categories, 640 each, clamped to the
					// content end. ACCE2 at index 7 gives 7/4 = 1, so -640, within the -1040 limit
					// (1760 - 720). ORNA at index 10 gives -1280, which is clamped to -1040.
					Vector2 contentsOffset = new Vector2( ( i / 4 ) * -640f , 0.0f );

					contentsOffset.x = Mathf.Max( contentsOffset.x , -( m_avatarCategoryView.contentsSize.x - m_avatarCategoryView.frameSize.x ) );
					m_avatarCategoryView.contentsOffset = contentsOffset;
					break;
				}
			}
		}
		else
		{
			m_avatarCategoryView.gameObject.SetActive ( false );
	        m_presentCategoryView.gameObject.SetActive ( true );

	        m_avatarArrows.enabled = false;		// 初期状態は表示されない

	        m_avatarTableParent.transform.localPosition = new Vector3 ( -100000.0f , 0.0f, 0.0f);
			m_collectionTab.baseBgEnable = false;
		}

		// Opening is scheduled 0.1 seconds later through the scene manager's Invoke of open.
		AL_SceneManager.Instance.Invoke( "open" , 0.1f );
	}

	// Update is called once per frame
	void Update()
	{

	}

	//! 解放処理
	void OnDestroy()
	{
		// Releases the category atlas when this scene object is destroyed.
		AL_AvatarCategoryAtlas.release();
	}

	//! テーブル作成
	void makeTable( AL_Collection.TYPE type )
	{
		// Builds the cell list for one category from collection/<TYPE>/header.json. A missing
		// header still stores an empty list, so lookups for that type find a list.
		List< AL_CollectionItemInfo > tableList = new List< AL_CollectionItemInfo >();

		string header_path = string.Format( "collection/{0}/header.json" , type.ToString() );
		Hashtable header_json = AL_FileManager.Load_json( header_path );
		if( header_json != null )
		{
			ArrayList itemList = header_json[ "spaces" ] as ArrayList;
			foreach( Hashtable groupItem in itemList )
			{
				// Entries without an item_key become locked cells that onThumbnailPressed ignores.
				string item_key =  ( string )groupItem[ "item_key" ];

				AL_CollectionItemInfo itemInfo = new AL_CollectionItemInfo( item_key );
				if( item_key != null )
				{
					Hashtable playerItemJson = AL_PlayerItemJsonListReader.getPlayerItemJson( item_key );
					if( playerItemJson != null )
					{
						// know 0 marks the item not acquired, know 1 marks it acquired but
						// unowned, and any other value clears both flags; with no player record
						// both flags are set.
						int know = (int)playerItemJson[ "know" ];
						itemInfo.notAcquired = ( know == 0 ) ? true : false;
						itemInfo.unowned = ( know == 1 ) ? true : false;
					}
					else{
						itemInfo.notAcquired = true;
						itemInfo.unowned = true;
					}

				}
				else
				{
					itemInfo.notAcquired = true;
					itemInfo.unowned = true;
				}

				tableList.Add( itemInfo );
			}
		}

		m_infoTable.Add ( type , tableList );
	}

	//! アクティブなテーブルビューを返す
	AL_TableView getActiveTableView()
	{
		AL_TableView tableView = null;
		// Any tab other than AVATAR_ITEM maps to the present table.
		if( m_collectionTab.activeTab == AL_CollectionTab.TAB_TYPE.AVATAR_ITEM )
		{
			tableView = m_avatarTableView;
		}
		else
		{
			tableView = m_presentTableView;
		}
		return tableView;
	}

	//! アクティブなリストを返す
	List< AL_CollectionItemInfo > getActiveList(  )
	{
		AL_CollectionTab.TAB_TYPE type = m_collectionTab.activeTab;

		return getCollectionList( type );
	}
	List< AL_CollectionItemInfo > getCollectionList(  AL_CollectionTab.TAB_TYPE type  )
	{
		List< AL_CollectionItemInfo > itemInfoList = null;
		if( type == AL_CollectionTab.TAB_TYPE.AVATAR_ITEM )
		{
			// The avatar list follows the selected category; the present side uses
			// m_presentActiveCategory, set to ITEM in Start. A missing key gives null through the
			// as cast.
			itemInfoList = m_infoTable[ m_avatarActiveCategory ] as List< AL_CollectionItemInfo >;
		}
		else
		{
			itemInfoList = m_infoTable[ m_presentActiveCategory ] as List< AL_CollectionItemInfo >;
		}
		return itemInfoList;
	}
	float getDefaultFrameSizeY( AL_CollectionTab.TAB_TYPE type )
	{
		float frameSizeY;
		if( type == AL_CollectionTab.TAB_TYPE.AVATAR_ITEM )
		{
			frameSizeY = m_avatarDefaultFrameSizeY;
		}
		else
		{
			frameSizeY = m_presentDefaultFrameSizeY;
		}
		return frameSizeY;
	}

	//! バックボタン処理
	void backbuttonPressed()
	{
		// Asks the main room scene to open its pull-down menu before switching to it.
		AL_SceneManager.Instance.setSceneData("KEY_MYROOM_PULLDOWN_MENU_OPEN_FLG", true);
		AL_SceneManager.Instance.nextScene( "Scene_MyRoomMain" );
		AL_PlayerItemJsonListReader.enablePlayerItemJsonCache = false;
	}

	//! タブボタン処理
	void onAvatarTabSelect()
	{
		AL_SoundManager.Instance.playOK();

		// Shows the avatar strip and arrows, brings the avatar table back to the origin and pushes
		// the present table off to the side. Both tables are then refreshed so their counts and
		// frames follow the newly active tab.
		m_avatarCategoryView.gameObject.SetActive( true );
        m_presentCategoryView.gameObject.SetActive( false );
        m_avatarArrows.enabled = true;

		m_avatarTableParent.transform.localPosition = Vector3.zero;
		m_presentTableParent.transform.localPosition = new Vector3 ( -100000.0f , 0.0f, 0.0f);

		m_avatarTableView.refreshView();
		m_presentTableView.refreshView();

		m_collectionTab.baseBgEnable = true;
	}
	void onPresentTabSelect()
	{
		AL_SoundManager.Instance.playOK();

		// Mirror of onAvatarTabSelect for the present tab; the arrows are turned off and the base
		// background is disabled.
		m_avatarCategoryView.gameObject.SetActive( false );
        m_presentCategoryView.gameObject.SetActive( true );
        m_avatarArrows.enabled = false;

		m_presentTableParent.transform.localPosition = Vector3.zero;
		m_avatarTableParent.transform.localPosition = new Vector3 ( -100000.0f , 0.0f, 0.0f);

		m_avatarTableView.refreshView();
		m_presentTableView.refreshView();

		m_collectionTab.baseBgEnable = false;
	}

	void onAvatarButtonPressed( AL_AvatarCategoryButton button )
	{
		// Pressing the already active category does nothing, not even the sound.
		if( m_avatarActiveCategory == button.category )return;

		AL_SoundManager.Instance.playOK();

		foreach( AL_AvatarCategoryButton tmp_button in m_avatarButtonList )
		{
			tmp_button.select = false;
		}
		m_avatarActiveCategory = button.category;
		// The table is refreshed after m_avatarActiveCategory changes, because the delegate
		// methods read that field to pick the list.
		m_avatarTableView.refreshView();

		m_avatarTableView.GetComponent < AL_ScrollView >().forceRepositionSetting();
	}

	void onPresentButtonPressed( AL_AvatarCategoryButton button )
	{
		if( m_presentActiveCategory == button.category )return;

		AL_SoundManager.Instance.playOK();

		foreach( AL_AvatarCategoryButton tmp_button in m_presentButtonList )
		{
			tmp_button.select = false;
		}

		m_presentActiveCategory = button.category;
		m_avatarTableView.refreshView();
	}

	//! サムネイル処理
	void onThumbnailPressed( AL_ItemThumbnailView view )
	{
		List< AL_CollectionItemInfo > activeList = getActiveList();
		// view.id is the cell index set in tableViewCellLoad, so it indexes the same active list.
		AL_CollectionItemInfo itemInfo = activeList[ view.id ];

		if( itemInfo.item_key == null )
		{
			return;
		}

		AL_SoundManager.Instance.playOK();

		if( m_collectionTab.activeTab == AL_CollectionTab.TAB_TYPE.AVATAR_ITEM )
		{
			// Stores the enum name of the first selected button. If none is selected it stays
			// null, which Awake reads back as HAIR.
			string selectcategory = null;
			foreach( AL_AvatarCategoryButton button in m_avatarButtonList )
			{
				if( button.select )
				{
					selectcategory = string.Format( "{0}" ,  button.category );
					break;
				}
			}
			AL_SceneManager.Instance.setSceneData( "KEY_MYROOM_COLLECTION_CATEGORY_NAME" , selectcategory );
		}

		// Awake reads these keys when the scene is entered again, restoring the tab and category.
		AL_SceneManager.Instance.setSceneData( "KEY_MYROOM_COLLECTION_SELECT_TAB_TYPE" , m_collectionTab.activeTab );
		AL_SceneManager.Instance.setSceneData( "KEY_MYROOM_ITEMDETAIL_ITEMKEY" , itemInfo.item_key );
		AL_SceneManager.Instance.nextScene( "Scene_MyRoomCollectionDetail" );
	}


	#region TableViewDelegateMethods

	//このメソッドが呼ばれるたびに個数、サイズ、更新されるのでUpdate内で個数、サイズを
	//常に更新する必要性は全くないのでメソッドを使ってください。
	//デリゲートのメソッドでtableViewIndexで何用のテーブルか判別して値を返してください。
	public int tableViewMaxItemCount( AL_TableView tableView )
	{
		// Besides counting, this sizes the scroll content and frame. Rows are items / 4 rounded
		// up, each 180 high, plus 20 once rows reach scrollLine. Example: 9 items give 2 rows plus
		// 1, so 3 rows and 540; with scrollLine 5 the frame shrinks to 540. 20 items give 5 rows,
		// content 920 and the stored default frame.
		int itemCount = 0;

		//ラベルテキストとサムネをオブジェクトに持って
		List< AL_CollectionItemInfo > activeList = getCollectionList( ( AL_CollectionTab.TAB_TYPE )tableView.id );
		itemCount =  activeList.Count;

		AL_ScrollView scrollView = tableView.GetComponent < AL_ScrollView >();
		int lineCount = activeList.Count / 4;	// MEMO：4に直書き
		if( activeList.Count % 4 != 0 )lineCount += 1;

		int contentsSizeY = ( 180 * lineCount );	// MEMO：180に直書き

		// 端数分をスクロールする
		int scrollLine;
		if( AL_Screen.Is4SDisplay )
		{
			scrollLine = 4;
		}
		else
		{
			scrollLine = 5;
		}

		if( lineCount >= scrollLine )
			contentsSizeY += 20;	// MEMO：20に直書き

		scrollView.contentsSize = new Vector2( 720.0f , contentsSizeY );	// MEMO：720に直書き

		if( lineCount < scrollLine )
		{
			scrollView.frameSize = new Vector2( 720.0f , ( 180 * lineCount ));
		}
		else
		{
			scrollView.frameSize = new Vector2( 720.0f , getDefaultFrameSizeY( ( AL_CollectionTab.TAB_TYPE )tableView.id ));
		}

		return itemCount;
	}

	//! テーブルビューの1セルのサイズを返すメソッド
	public Vector2 tableViewCellSize( AL_TableView tableView )
	{
		return new Vector2 ( 176.0f , 180.0f );		// MEMO：176, 180 に直書き
	}

	//! テーブルビューのバッファー数を返すメソッド
	public int tableViewContentsBufferCount( AL_TableView tableView )
	{
		return 8;	// MEMO：８に直書き
	}

	//! テーブルビューのセルを作成するメソッド
	public void tableViewCellLoad( AL_TableView tableView, int index, GameObject obj )
	{
		// Both tables share this delegate, but getActiveList returns only the active tab's list,
		// so loads for the hidden table are skipped instead of being filled from the wrong list.
		if( tableView == getActiveTableView() )	//ビュー内にあるテーブルビュー競合回避
		{
			List< AL_CollectionItemInfo > activeList = getActiveList();
			AL_CollectionItemInfo itemInfo = activeList[ index ];

			AL_ItemThumbnailView thumbnail;
			// Cell objects are reused: the thumbnail is created only the first time, and later
			// loads just refresh its data.
			thumbnail = obj.GetComponentInChildren < AL_ItemThumbnailView >();
			if( thumbnail == null )
			{
				thumbnail = new GameObject( "thumbnail" ) {
					transform = {
						parent = obj.transform,
						localPosition = new Vector3( 0.0f , -20.0f , -1.0f ),		// MEMO：カメラ距離 7.9, 20, 1 に直書き
						localScale = new Vector3( 1.0f , 1.0f , 1.0f )
					}
				}.AddComponent < AL_ItemThumbnailView >();
				thumbnail.onPressed = onThumbnailPressed;
				AL_ScrollView scrollView = tableView.GetComponent < AL_ScrollView >();
				scrollView.setScrollActiveButton( thumbnail.buttonObj );
			}

			//アンロックされていない
			thumbnail.notAcquired = itemInfo.notAcquired;
			thumbnail.unowned = itemInfo.unowned;

			//サムネイル画像取得  ロック状態等 影響するのはこちら
			AL_ImageJson itemImageJson = null;
			// Items that are not acquired never load an image. A failing lookup is caught and
			// treated as no image, which shows an empty thumbnail with a full unit rect.
			if( itemInfo.notAcquired != true )
			{
				try{
					itemImageJson = AL_PlayerItemJsonListReader.getItemImageJson( itemInfo.item_key , AL_ImageJson.TYPE.S );
				}
				catch
				{
					itemImageJson = null;
				}
			}

			if( itemImageJson != null )
			{
				thumbnail.setThumbnail( itemImageJson.texture , itemImageJson.outer );
			}
			else
			{
				thumbnail.setThumbnail( null , new Rect( 0 , 0 , 1 , 1 ) );
			}


			// The index is stored so onThumbnailPressed can find the item again.
			thumbnail.id = index;
		}
	}

	//! テーブルビューのセルがビューから消滅するときのメソッド
	public void tableViewCellErased( AL_TableView tableView, int index, GameObject obj )
	{
	}

	//! テーブルビューの1行のサイズを返すメソッド
	public Vector2 tableViewLineSize ( AL_TableView tableView, int index )
	{
		return new Vector2 ( 704, 180.0f );		// MEMO：704, 180 に直書き
	}
	#endregion
}
