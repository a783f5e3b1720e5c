/*
 * Builds a scrollable list of the player's present items. Awake registers the screen root and
 * turns on item header and image JSON caching, and OnDestroy turns it off again. Start loads the
 * PRESENT items, builds the header, summary banner, sort tabs and background, restores the tab
 * chosen before the detail screen was opened, and sorts before creating the table view with this
 * class as its delegate. The table view then reads counts, sizes and cell contents through the
 * delegate methods, which index m_itemList, so the list must be sorted before each refreshView.
 * Selecting a cell stores the item and the current tab in scene data and opens the detail scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AL_RoomManager_KareRoomPresent : AL_RoomManager , AL_TableViewDelegate
{
	private AL_TableView m_tableViewComp;

	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	private AL_ItemListTab m_itemListTab;
	private AL_MenuHeader m_menuHeaderComp;
	
	private List<Hashtable> m_itemList = new List<Hashtable>();
	
	/// <summary>
	/// Height of one row, used for the cell size, the line size and the total content height, and
	/// also as the X position of the tab strip.
	/// </summary>
	const float m_lineHeight = 194;
	
	Hashtable m_itemHeaderJsonTable = new Hashtable();

	Hashtable m_itemImageJsonTable = new Hashtable();


	void Awake()
	{
		AL_MultipleScreensManager.createRoot( m_multiScreenManager );

		AL_PlayerItemJsonListReader.enableItemHeaderJsonCache = true;
		AL_PlayerItemJsonListReader.enableItemImageJsonCache = true;

	}

	// Use this for initialization
	void Start () 
	{
		Texture texWork;
		GameObject tableObj;
	
		// One texture supplies both the banner region (0,0,720,130) and the tab images in the rows
		// at y 522 and 584.
		texWork = Resources.Load("KareRoom/kareRoom_item_summary") as Texture;

		///////////////////////////////// データ作成
		
		// present
		m_itemList = loadPresentItemList();

		///////////////////////////////// ヘッダー作成

		GameObject menuHeaderObject = new GameObject( "menuHeader" );

		// AL_RoonHeader見て作ってくれてもいい
		m_menuHeaderComp = menuHeaderObject.AddComponent<AL_MenuHeader>();
		m_menuHeaderComp.enableLeftButton = false;

		menuHeaderObject.transform.localScale = new Vector3(1,1,1);
		menuHeaderObject.transform.localPosition = new Vector3(0,0,-100);

		m_menuHeaderComp.title = "プレゼント";

		m_menuHeaderComp.enableLeftButton = true;
		// Back clears the scene history and goes straight to the main room.
		m_menuHeaderComp.onLeftButtonPressed = backbuttonPressed;

		m_multiScreenManager.setParent( menuHeaderObject );

		///////////////////////////////// 背景
		GameObject loadedSprite;

		// スプライト
		loadedSprite = AL_RoomManager.loadSimpleSprite( texWork, new Rect(0,0,720,130));

		/// 設置
		AL_UISprite alUISpriteComp = loadedSprite.GetComponent<AL_UISprite>();
		// The banner sits right under the header, and its height later decides where the scroll
		// frame starts.
		alUISpriteComp.setPos( 0, -m_menuHeaderComp.height);
		alUISpriteComp.setPosZ( -50 );
		
		m_multiScreenManager.setParent( loadedSprite );
		setBG();


		/////////////////////////////////// リスト表示部分

		GameObject itemListTabCell;
		itemListTabCell = new GameObject("itemListTab");
		itemListTabCell.transform.localPosition = new Vector3(m_lineHeight , -54 - m_menuHeaderComp.height, -100);
		itemListTabCell.transform.localScale = Vector3.one;

		m_itemListTab = itemListTabCell.AddComponent<AL_ItemListTab>();
		m_itemListTab.OnTabChanged = OnTabChanged;
		
		m_itemListTab.setTexture( texWork );

		float tabWidth = 166;

		// Each tab takes two rects from the texture, and tab 1 uses the two rows in the opposite
		// order from tab 0.
		m_itemListTab.setTabRect(0, new Rect(0 , 522, tabWidth,62), new Rect(0 , 584, tabWidth, 62));
		m_itemListTab.setTabRect(1, new Rect(tabWidth , 584, tabWidth,62), new Rect(tabWidth ,522, tabWidth,62));

		m_multiScreenManager.setParent( itemListTabCell );

		// OnSelectItem saves this tab index before opening the detail scene; reading and then
		// clearing it restores the sort order once on return but not on later visits.
		object nextSceneData = (object)AL_SceneManager.Instance.getNextSceneData( "KEY_KARE_ROOM_PRESENT_SELECT_TAB" );

		if (nextSceneData != null)
		{
			m_itemListTab.selectTab = (int)nextSceneData;
		}

		AL_SceneManager.Instance.clearSceneData( "KEY_KARE_ROOM_PRESENT_SELECT_TAB" );

		// Runs after selectTab is restored and before the table exists, so the first cells load in
		// the chosen order.
		itemSort();

		// テーブルを動的にリスト作成する場合

		tableObj = new GameObject("tableObj");

		m_multiScreenManager.setParent( tableObj );

		tableObj.transform.localScale = new Vector3(1,1,1);

		m_tableViewComp = tableObj.AddComponent<AL_TableView>();
		m_tableViewComp._delegate = this;
		
		AL_ScrollView scrollView = m_tableViewComp.GetComponent<AL_ScrollView>() as AL_ScrollView;

		float framePositionY = -(m_menuHeaderComp.height + alUISpriteComp.getSize().y);

		// Frame height is 1280 minus the header and banner heights and the extra height; for
		// example, with a 92-unit header, a 130-unit banner and no extra height, it is 1058.
		scrollView.frameSize = new Vector2( 720, 1280 - ( m_menuHeaderComp.height + alUISpriteComp.getSize().y ) - AL_Screen.extra4SHeight );
		scrollView.position = new Vector2( 0, framePositionY );

		// With 3 items the content is 582 tall, which is below a 1058 frame, so it is raised to
		// the frame height; with 10 items it stays at 1940.
		float contentsSizeY = m_lineHeight * m_itemList.Count;

		if ( contentsSizeY < scrollView.frameSize.y )
			contentsSizeY = scrollView.frameSize.y;

		scrollView.contentsSize = new Vector2( 720, contentsSizeY );
		scrollView.maxPerLine = 1;
		scrollView.direction = AL_ScrollView.ScrollDirection.Y;

		scrollView.gridArrangement = UIGrid.Arrangement.Horizontal;
	
		AL_SceneManager.Instance.Invoke("open", 0.2f);

	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnDestroy()
	{
		// Caching is switched on only while this screen exists.
		AL_PlayerItemJsonListReader.enableItemHeaderJsonCache = false;
		AL_PlayerItemJsonListReader.enableItemImageJsonCache = false;
	}


	/// <summary>
	/// Builds a full-screen background from a one-sprite 720×1280 atlas over Common/commonBG,
	/// scaled to the virtual screen size and placed at z 5000, behind the header (-100) and banner
	/// (-50). Does nothing if the screen manager is null.
	/// </summary>
	public void setBG()
	{
		if (m_multiScreenManager == null)
		{
			return;
		}

		float virtualScreenWidth = m_multiScreenManager.getVirtualScreenWidth();
		float virtualScreenHeight = m_multiScreenManager.getVirtualScreenHeight();

		GameObject goAtlas = new GameObject("atlas");

		goAtlas.hideFlags = HideFlags.DontSave;

		goAtlas.transform.localPosition = new Vector3(0, 0, 0);
		goAtlas.transform.localScale = new Vector3(1, 1, 1);

		// アトラス
		UIAtlas atlas = goAtlas.AddComponent<UIAtlas>();

		atlas.spriteMaterial = new Material( Shader.Find( "AL_Base" ) );
		atlas.spriteMaterial.mainTexture = Resources.Load("Common/commonBG") as Texture;


		// スプライト登録
		UIAtlas.Sprite sp = new UIAtlas.Sprite();

		sp.name = "background";

		sp.outer = new Rect(0, 0, 720, 1280);

		atlas.spriteList.Add(sp);

		// BG生成
		GameObject go = new GameObject("bg");

		go.transform.localPosition = new Vector3(0, 0, 5000);
		go.transform.localScale = new Vector3(virtualScreenWidth, virtualScreenHeight, 1);

		UISprite us = go.AddComponent<UISprite>();

		us.pivot = UIWidget.Pivot.TopLeft;

		us.atlas = atlas;
		us.spriteName = "background";


		m_multiScreenManager.setParent(go);
	}


	void backbuttonPressed()
	{
		AL_SceneManager.Instance.clearSceneList();
		AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
	}


	/// <summary>
	/// Merges the item lists of every sub-table under the PRESENT type JSON in the Hashtable's key
	/// order, which is unspecified, so itemSort fixes the order afterwards. Returns an empty list
	/// when no JSON loads.
	/// </summary>
	List<Hashtable> loadPresentItemList()
	{
		List<Hashtable> itemList = new List<Hashtable>();

		// json一覧から全てのプレイヤーアイテム（全分類）をロードする
		Hashtable json = AL_ObjectLoad.player_item_typejson(string.Format("{0}", AL_PlayerItemGroup.TYPE.PRESENT));

		if (json != null)
		{
			foreach (string jkey in json.Keys)
			{
				Hashtable typejson = json[jkey] as Hashtable;

				List<Hashtable> loadedList = AL_PlayerItemJsonListReader.makeItemList( typejson );
				
				itemList.AddRange( loadedList );
			}
		}

		return itemList;	
	}

	/// <summary>
	/// Sorts in place: tab 0 by incDate, tab 1 by lovePoint; any other index leaves the order
	/// unchanged.
	/// </summary>
	void itemSort()
	{
		switch (m_itemListTab.selectTab)
		{
			case 0: // 時間
				m_itemList.Sort( AL_ItemSort.incDate );
				break;
			case 1: // 愛情度
				m_itemList.Sort( AL_ItemSort.lovePoint );
				break;
		}
	}


	void OnTabChanged(int index)
	{
		AL_SoundManager.Instance.playOK();

		itemSort();
		
		// The item count is unchanged by sorting, so only the cells need reloading, not
		// contentsSize.
		m_tableViewComp.refreshView();
	}



	// ここからTableView用のイベント

	// テーブルが持っている総件数を聞いてくる
	public int tableViewMaxItemCount(AL_TableView tableView)
	{
		// 個数
		return m_itemList.Count;
	}

	// 丸々表示枠のサイズを与える
	public Vector2 tableViewCellSize(AL_TableView tableView)
	{
		return new Vector2(720, m_lineHeight);
	}

	// 前後に何セル用意するか
	public int tableViewContentsBufferCount(AL_TableView tableView)
	{
		// Number of extra cells kept ready before and after the visible ones.
		return 5;
	}

	// 要求されたCellのロードを行う Buttonはメニューのテーブルビューを参考に
	public void tableViewCellLoad(AL_TableView tableView, int index, GameObject obj)
	{

		// Cell objects can be reused for other indexes, so every field below is rewritten on each
		// load.
		Hashtable itemHash = m_itemList[index] as Hashtable;

		string itemKey = (string)itemHash["item_key"];

		Hashtable headerJson = AL_PlayerItemJsonListReader.getItemHeaderJson(itemKey);


		AL_ImageJson imageJson = AL_PlayerItemJsonListReader.getItemImageJson(itemKey, AL_ImageJson.TYPE.S);

		AL_PresentItemInfoPanel panel = obj.GetComponentInChildren<AL_PresentItemInfoPanel>() as AL_PresentItemInfoPanel;

		// The panel is created only the first time a cell object is loaded, so the press handler
		// and scroll-button registration happen once per object.
		if (panel == null)
		{

			GameObject itemPanelObject = new GameObject("itemPanel");
			itemPanelObject.transform.parent = obj.transform;
			itemPanelObject.transform.localPosition = new Vector3(0,0,0);
			itemPanelObject.transform.localScale = new Vector3(1,1,1);

			panel = itemPanelObject.AddComponent<AL_PresentItemInfoPanel>();
			panel.OnPressed = OnSelectItem;

			AL_ScrollView scrollView = tableView.GetComponent<AL_ScrollView>() as AL_ScrollView;
			scrollView.setScrollActiveButton(panel.buttonObject);
		}

		// When no header JSON exists, name, type and price are left as they were.
		if (headerJson != null)
		{
			panel.itemName = (string)headerJson["title"];
			panel.typeText = (string)headerJson["type_text"];
			panel.salePrice = (int)headerJson["sale_price"];
		}

		panel.haveCount = (int)itemHash["count"];

		if (imageJson != null)
		{
			panel.setThumbnailInfo(imageJson.texture, imageJson.outer);
		}
		else
		{
			// Without an image, the thumbnail is cleared with a null texture and a unit rect.
			panel.setThumbnailInfo(null, new Rect(0,0,1,1));
		}

		// Lets OnSelectItem map the pressed panel back to m_itemList, which holds only while the
		// list order matches the last refresh.
		panel.id = index;
	}


	// 使っていないOBJを捨てる
	public void tableViewCellErased(AL_TableView tableView, int index, GameObject obj)
	{
	}
	
	
	/// <summary>
	/// Stores the pressed item under the key that the detail screen's Awake reads, updating it when
	/// present because Hashtable.Add throws on a duplicate key, and saves the tab so Start can
	/// restore it.
	/// </summary>
	void OnSelectItem(AL_ItemInfoPanel obj)
	{
		Hashtable item = m_itemList[obj.id];

		Hashtable hash = AL_SceneManager.Instance.NextSceneData;

		string key = "Scene_KareRoomPresent" + "_item";

		if (hash.ContainsKey(key))
		{
			hash[key] = item;
		}
		else
		{
			hash.Add(key, item);
		}

		AL_SoundManager.Instance.playOK();

		AL_SceneManager.Instance.setSceneData( "KEY_KARE_ROOM_PRESENT_SELECT_TAB" , m_itemListTab.selectTab );

		AL_SceneManager.Instance.nextScene("Scene_KareRoomPresentDetail");
	}
	
	public Vector2 tableViewLineSize(AL_TableView tableView, int index)
	{
		return new Vector2(720, m_lineHeight);
	}
}
