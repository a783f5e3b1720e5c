/*
 * Shows the player's owned avatar items of one category as a one-column list. Awake reads the
 * category index handed over by the previous scene and the key of the item equipped in that
 * category. Start loads the owned group for the category, turns it into m_avatarList and builds
 * the table, whose delegate methods fill each row from that list. Choosing a row passes its entry
 * to the detail scene, and on destroy the new flag is cleared for every listed item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AL_RoomManager_ClosetCategory : AL_RoomManager, AL_TableViewDelegate
{
	//! マルチスクリーン管理クラス
	AL_MultipleScreensManager		m_multiScreenManager = new AL_MultipleScreensManager();
	/** マイルームのシーン管理システム */
	AL_MyRoomSystem					m_myRoomSystem;

	// テーブル
	GameObject						m_tableObj;
	AL_TableView					m_tableView;

	// データ
	AL_PossessionItemType.TYPE		m_selectType;
	/// <summary>
	/// Compared with each row's item_key to mark the equipped row; it stays null when nothing is
	/// equipped.
	/// </summary>
	string							m_equip_item_key;
	List< Hashtable >				m_avatarList = new List< Hashtable >();

	//! 起動時処理
	void Awake(){
		//マルチスクリーン管理クラス生成、ルート生成
		AL_MultipleScreensManager.createRoot( m_multiScreenManager );

		//マイルームのシーン管理システム 初期化
		m_myRoomSystem = AL_MyRoomSystem.initSystem( m_multiScreenManager );

		// 背景生成
		m_myRoomSystem.setBG();

		object selidx = AL_SceneManager.Instance.getNextSceneData ("KEY_MYROOM_CLOSET_EQUIP_INDEX");
		// Without the index, m_selectType keeps its default value and that category is loaded.
		if( selidx != null )
        {
        	m_selectType = (AL_PossessionItemType.TYPE)((int)selidx);
        }
		
		Hashtable equip_item = AL_PlayerEquipItem.load( ( int )m_selectType );
        if( null != equip_item )
        {
        	m_equip_item_key = (string)equip_item[ "item_key" ];
        }

	}

	// Use this for initialization
	void Start () {

		//所持データ
		Hashtable possessionList = AL_PlayerItemGroup.load ( AL_PlayerItemGroup.TYPE.AVATAR );

		// Groups are keyed by the category's enum name. A missing group becomes an empty
		// Hashtable, so the list ends up empty instead of null.
		Hashtable group_items = possessionList[ m_selectType.ToString() ] as Hashtable;//表示対象を呼び出して
		if( group_items == null ){
			group_items = new Hashtable();
		}

		m_avatarList = AL_PlayerItemJsonListReader.makeItemList( group_items );


		//ヘッダー設定
		m_myRoomSystem.menuHeader.title				= "クローゼット";
		m_myRoomSystem.menuHeader.enableLeftButton	= true;
		m_myRoomSystem.menuHeader.onLeftButtonPressed = backbuttonPressed;


		m_tableObj = new GameObject( "tableObj" );
		m_multiScreenManager.setParent( m_tableObj );

		m_tableObj.transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f );
		m_tableView= m_tableObj.AddComponent< AL_TableView > ();
		m_tableView._delegate = this;

		AL_ScrollView scrollView = m_tableView.GetComponent < AL_ScrollView >();
		AL_CurrencyBar currencyBar = m_myRoomSystem.currencyBar;
		scrollView.position = new Vector2( 0.0f , currencyBar.transform.localPosition.y - currencyBar.barSize.y );
		// Screen height less the 4S extra, the table's offset and the tab bar height. Subtracting
		// -position.y adds position.y, which shrinks the height when the table sits below zero.
		int height = ( int )( AL_Screen.vScreenHeight - AL_Screen.extra4SHeight - -scrollView.position.y - m_myRoomSystem._6Tab.height );
		scrollView.frameSize = new Vector2( AL_Screen.vScreenWidth , height );

		int lineCount = group_items.Count;
		int contentsHeight;
		// Under 5 rows the content matches the frame. Otherwise it is 195 per row, the same as the
		// cell height; for example, 8 items give 1560.
		if( lineCount < 5 ){
			contentsHeight = height;
		}
		else{
			contentsHeight = 195 * lineCount;
		}
		scrollView.contentsSize = new Vector2( AL_Screen.vScreenWidth , contentsHeight );

		scrollView.maxPerLine = 1;
		scrollView.direction = AL_ScrollView.ScrollDirection.Y;
		scrollView.gridArrangement = UIGrid.Arrangement.Horizontal;

		AL_SceneManager.Instance.Invoke( "open" , 0.3f );
	}

	// Update is called once per frame
	void Update (){
	}


	//! 解放処理
	void OnDestroy(){
		//新着フラグ消去
		foreach( Hashtable avatar in m_avatarList )
		{
			// Each listed item's new flag is cleared, and the flags are saved once after the loop.
			string itemKey = (string)avatar["item_key"];
			AL_ItemFlagData.setNewItemFlag(itemKey, false);
		}
		AL_ItemFlagData.save();
	}

	//! バックボタン処理
	void backbuttonPressed( ){
		AL_SceneManager.Instance.nextScene( "Scene_MyRoomClosetTop" );
	}

	/// <summary>
	/// 最大表示アバター数を返します
	/// </summary>
	/// <returns>最大個数</returns>
	/// <param name="tableView"></param>
	public int tableViewMaxItemCount( AL_TableView tableView ){
		return m_avatarList.Count;
	}

	/// <summary>
	/// 表示するセルのサイズを返します
	/// </summary>
	/// <param name="tableView"></param>
	public Vector2 tableViewCellSize( AL_TableView tableView ){
		return new Vector2 ( 720.0f , 195.0f );
	}

	/// <summary>
	/// 先読み用のデータ量
	/// </summary>
	/// <returns>表示数に対してどの程度のデータを先読みするか</returns>
	/// <param name="tableView"></param>
	public int tableViewContentsBufferCount( AL_TableView tableView ){
		return 10;																	// MEMO：10
	}

	/// <summary>
	/// セルを返します
	/// </summary>
	/// <returns>セルのオブジェクト</returns>
	/// <param name="tableView"></param>
	/// <param name="index"></param>
	public void tableViewCellLoad( AL_TableView tableView, int index, GameObject obj ){
		Hashtable itemData = null;
		Hashtable itemHeaderJson = null;
		AL_ImageJson  itemImageJson = null;

		if( m_avatarList != null )
		{
			itemData = m_avatarList[ index ];
		}

		string  equipItemKey = null;
		if( itemData != null )
		{
			equipItemKey = (string)itemData[ "item_key" ];
			itemHeaderJson = AL_PlayerItemJsonListReader.getItemHeaderJson( equipItemKey );
			itemImageJson  = AL_PlayerItemJsonListReader.getItemImageJson( equipItemKey , AL_ImageJson.TYPE.S );
		}

		// Reused cells keep their AL_AvatarInfo, which is created and wired to OnSelectItem only
		// on a cell's first load.
		AL_AvatarInfo avatarInfo = obj.GetComponentInChildren< AL_AvatarInfo >();
		if( avatarInfo == null )
		{
			avatarInfo = new GameObject( "avatarInfoObj" ) {
				transform = {
					parent = obj.transform,
					localPosition = new Vector3( 0.0f , 0.0f , 0.0f ),
					localScale = new Vector3( 1.0f , 1.0f , 1.0f )
				}
			}.AddComponent < AL_AvatarInfo >();
			avatarInfo.onPressed = OnSelectItem;
			AL_ScrollView scrollView = tableView.GetComponent < AL_ScrollView >();
			scrollView.setScrollActiveButton( avatarInfo.buttonObject );
		}
		// A row is filled only when both the header and the small image are found. Otherwise every
		// field is blanked, so a reused cell shows no old data.
		if( itemHeaderJson != null && itemImageJson != null )
		{
			avatarInfo.itemName		= (string)itemHeaderJson[ "title" ];
			avatarInfo.haveCount	= (int)itemData[ "count" ];
			avatarInfo.type			= (string)itemHeaderJson[ "type_text" ];
			avatarInfo.salePrice	= (int)itemHeaderJson[ "sale_price" ];
			avatarInfo.equip 		= ( m_equip_item_key == equipItemKey ) ? true :false;
			avatarInfo.newItem		= AL_ItemFlagData.isNewItem(equipItemKey);
			avatarInfo.setIconTexture( itemImageJson.texture , itemImageJson.outer );
		}
		else
		{
			avatarInfo.itemName		= string.Empty;
			avatarInfo.haveCount	= 0;
			avatarInfo.type			= string.Empty;
			avatarInfo.salePrice	= 0;
			avatarInfo.equip		= false;
			avatarInfo.newItem		= false;
			avatarInfo.setIconTexture( null , new Rect(0.0f,0.0f,1.0f,1.0f) );
		}

		// The row index is stored so OnSelectItem can look the entry up in m_avatarList.
		avatarInfo.id = index;
	}

	/// <summary>
	/// セルが消されたときに呼ばれるメソッド
	/// </summary>
	public void tableViewCellErased( AL_TableView tableView, int index, GameObject obj ){
	}

	//! アイテム選択
	void OnSelectItem( AL_UIObject obj ){

		AL_SoundManager.Instance.playOK();

		// obj.id is the row index set in tableViewCellLoad; a null entry is only logged before it
		// is passed on.
		var avatarItemInfo = m_avatarList[ obj.id ];
		if( null == avatarItemInfo ){
			Debug.LogError( "select item null!!!!" );
		}
		AL_SceneManager.Instance.setSceneData( "KEY_MYROOM_CLOSET_SELECT_ITEM" , avatarItemInfo );
        AL_SceneManager.Instance.nextScene( "Scene_MyRoomClosetDetail" );
	}

	#region TableViewDelegate methods
	
	/// <summary>
	/// 1行のサイズを返します
	/// </summary>
	/// <param name="tableView"></param>
	/// <param name="index"></param>
	public Vector2 tableViewLineSize ( AL_TableView tableView, int index ){
		return new Vector2 ( 720.0f , 195.0f );
	}

	#endregion
}
