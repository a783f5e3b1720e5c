/*
 * Lists the player's owned items in a scrolling table with two sort tabs and opens the detail
 * scene for a tapped item. Awake gathers item records from three item-type groups into one list,
 * sorts it by date and enables the header and image caches of the item-list reader. Start builds
 * the header, a summary banner, the tabs and a table view whose frame and content heights come
 * from the list size. The table then fills its cells through the AL_TableViewDelegate methods.
 * OnDestroy clears and disables those caches, marks each listed item as not new, and saves the
 * flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AL_RoomManager_ItemTop : AL_RoomManager, AL_TableViewDelegate {
    
    private AL_MyRoomSystem m_myRoomSystem = null;
	private AL_ItemListTab m_itemListTab = null;
    
	private GameObject m_tableObj = null;
	
	/// <summary>
	/// Flat list of item records, each read for item_key and count; a table row index is used
	/// directly as an index into this list.
	/// </summary>
	private List<Hashtable> m_itemList = new List<Hashtable>();
	
	private Hashtable m_itemHeaderJsonTable = new Hashtable();
	private Hashtable m_itemImageJsonTable = new Hashtable();
	
	/// <summary>
	/// Row height of 190 plus 4, used both for the cell size and for the total content height.
	/// </summary>
	private int m_cellHeight = 190+4;
	//---
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	private class ImageInfo{
		public Texture texture = null;
		public Rect outer = new Rect();
	}
	//---
	private void Awake(){
		// Groups are read in this order; a group whose type JSON is null is skipped.
		AL_PlayerItemGroup.TYPE[] sort = new AL_PlayerItemGroup.TYPE[]{
			AL_PlayerItemGroup.TYPE.EVENT,
			AL_PlayerItemGroup.TYPE.PRESENT,
			AL_PlayerItemGroup.TYPE.USABLE,
		};
		
		m_itemList.Clear();
		
		for(int i=0; i<sort.Length; i++){
			Hashtable typejson = AL_ObjectLoad.player_item_typejson(string.Format("{0}",sort[i]));
			
			if(typejson == null){
				continue;
			}
			
			// Each type group holds several sub-tables, and each one is expanded by makeItemList
			// and appended to the list.
			foreach(string jsonKey in typejson.Keys){
				Hashtable typeJson = (typejson[jsonKey] as Hashtable);
				
				List<Hashtable> list = AL_PlayerItemJsonListReader.makeItemList(typeJson);
				
				m_itemList.AddRange(list);
			}
		}
		
		// The initial order matches tab 0.
		m_itemList.Sort(AL_ItemSort.incDate);
		
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
        m_myRoomSystem = AL_MyRoomSystem.initSystem(m_multiScreenManager);
		
		// The caches stay on for the life of this scene and are cleared and switched off in
		// OnDestroy.
		AL_PlayerItemJsonListReader.enableItemHeaderJsonCache = true;
		AL_PlayerItemJsonListReader.enableItemImageJsonCache = true;
	}
	//---
	// Use this for initialization
	void Start (){
		m_myRoomSystem.menuHeader.title = "アイテム";
		m_myRoomSystem.menuHeader.enableLeftButton = true;
		m_myRoomSystem.menuHeader.onLeftButtonPressed
			= backbuttonPressed;
		
		m_myRoomSystem.setBG();
		
		{
			GameObject nowPageText = AL_RoomManager.loadSimpleSprite(Resources.Load("MyRoom/myRoom_item_summary") as Texture, new Rect(0, 0, 720, 92));
			AL_UISprite nowPageSprite = nowPageText.GetComponent<AL_UISprite>();
			nowPageSprite.setPos(0, -138);
			nowPageSprite.setPosZ(-50);
			m_multiScreenManager.setParent(nowPageText);
		}
		{
			GameObject tabObj = new GameObject("itemListTab");
			
			tabObj.transform.localPosition = new Vector3(193,-153,-100);
			tabObj.transform.localScale = Vector3.one;
		
			m_itemListTab = tabObj.AddComponent<AL_ItemListTab>();
			m_itemListTab.OnTabChanged = OnTabChanged;
			
			m_multiScreenManager.setParent(tabObj);
		}
		{
			m_tableObj = new GameObject("tableObj");
			m_multiScreenManager.setParent(m_tableObj);
			
			m_tableObj.transform.localScale = new Vector3(1,1,1);
			
			AL_TableView tableView = m_tableObj.AddComponent<AL_TableView>();
			tableView._delegate = this;
			
			AL_ScrollView scrollview = m_tableObj.GetComponent<AL_ScrollView>();
			
			AL_CurrencyBar currencyBar = m_myRoomSystem.currencyBar;
			
			AL_6Tab _6Tab = m_myRoomSystem._6Tab;
			
			// The table starts below the menu header, mini header and tab: 73 + 77 + 80 = 230
			// units down.
			scrollview.position = 
				new Vector2(0, -(73/*menuheader*/ + 77/*miniheader*/ + 80 /*tab*/));
			
			// The double minus turns the negative y into a subtraction. For example, a screen
			// height of 1280 and a 6Tab height of 100 give 1280 − 230 − 100 = 950.
			int frameHeight = (int)(AL_Screen.vScreenHeight 
			        - -scrollview.position.y
			        - (_6Tab.height));
			
			// On a 4S display, the extra 4S height is also taken off the frame.
			if(AL_Screen.Is4SDisplay){
				frameHeight = (int)(AL_Screen.vScreenHeight 
			        - AL_Screen.extra4SHeight
					- -scrollview.position.y
			        - (_6Tab.height));
			}
			
			int totalItemHeight = m_cellHeight * m_itemList.Count;
			// A short list shrinks the frame to its rows. For example, 3 items give 3 × 194 = 582,
			// which is used in place of a larger frame height.
			if(frameHeight > totalItemHeight){
				frameHeight = totalItemHeight;
			}
			
			scrollview.frameSize  = new Vector2(AL_Screen.vScreenWidth, frameHeight);
			
			scrollview.contentsSize = new Vector2(AL_Screen.vScreenWidth, totalItemHeight);
			
			// The table is a single column that scrolls vertically.
			scrollview.maxPerLine = 1;
			scrollview.direction = AL_ScrollView.ScrollDirection.Y;
			scrollview.gridArrangement = UIGrid.Arrangement.Horizontal;
		}
		
		AL_SceneManager.Instance.Invoke("open", 0.1f);
	}
	// Update is called once per frame
	void Update (){
	}
	//---
	void OnDestroy(){
		AL_PlayerItemJsonListReader.clearCache();
		AL_PlayerItemJsonListReader.enableItemHeaderJsonCache = false;
		AL_PlayerItemJsonListReader.enableItemImageJsonCache = false;
		
		// Null entries are skipped; each remaining item key is marked as not new, and the flags
		// are saved once after the loop.
		foreach(Hashtable item in m_itemList){
			if(item == null){continue;}
				
			AL_ItemFlagData.setNewItemFlag((string)item["item_key"], false);
		}
		AL_ItemFlagData.save();
	}
	
	//---
	private void backbuttonPressed(){
		// MyRoomMain's Awake reads this flag and opens its pull-down menu on return.
		AL_SceneManager.Instance.setSceneData("KEY_MYROOM_PULLDOWN_MENU_OPEN_FLG", true);
		AL_SceneManager.Instance.nextScene("Scene_MyRoomMain");
	}
	private void OnTabChanged(int index){
		AL_SoundManager.Instance.playOK();
		// The index argument is ignored, and selectTab is used instead. Tab 0 sorts by date and
		// tab 1 by love points; any other value keeps the current order, but the table is still
		// refreshed.
		switch(m_itemListTab.selectTab){
		case 0:
			m_itemList.Sort(AL_ItemSort.incDate);
			break;
			
		case 1:
			m_itemList.Sort(AL_ItemSort.lovePoint);
			break;
		}
		
		AL_TableView tableView = m_tableObj.GetComponent<AL_TableView>();
		tableView.refreshView();
	}
	
	//---
	public int tableViewMaxItemCount(AL_TableView tableView){
		return m_itemList.Count;
	}
	
	public Vector2 tableViewCellSize(AL_TableView tableView){
		return new Vector2(720, m_cellHeight);
	}
	public int tableViewContentsBufferCount(AL_TableView tableView){
		return 3;
	}
	
	/// <summary>
	/// Cell objects are reused. The info panel is created only the first time a cell object lacks
	/// one and is refilled on every later load.
	/// </summary>
	public void tableViewCellLoad(AL_TableView tableView, int index, GameObject obj){
	    
		Hashtable selectedKeys = m_itemList[index];
		
		string item_key = (string)selectedKeys["item_key"];
		
		Hashtable headerJson = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key);
		
		//[ S ]イメージを取得、基準点調整
		AL_ImageJson imageJson = AL_PlayerItemJsonListReader.getItemImageJson(item_key, AL_ImageJson.TYPE.S);
		
		AL_ItemInfoPanel infopanel = obj.GetComponentInChildren<AL_ItemInfoPanel>();
		if(infopanel == null){
		    GameObject itemInfoObj = new GameObject("itemPanel");
			
			itemInfoObj.transform.parent = obj.transform;
			itemInfoObj.transform.localPosition = new Vector3(0, 0, 0);
			itemInfoObj.transform.localScale = new Vector3(1, 1, 1);
			
			infopanel = itemInfoObj.AddComponent<AL_ItemInfoPanel>();
			infopanel.OnPressed = OnSelectItem;
			
			AL_ScrollView scrollview = tableView.GetComponent<AL_ScrollView>();
			// The new panel's button is registered with the scroll view once, when the panel is
			// created.
			scrollview.setScrollActiveButton(infopanel.buttonObject);
		}
		
		if(headerJson != null){
			infopanel.itemName = (string)headerJson["title"];
			infopanel.typeText = (string)headerJson["type_text"];
			infopanel.salePrice = (int)headerJson["sale_price"];
		}else{
			// Without header data, the cell shows an empty name and type and a price of 0 rather
			// than values left over from another row.
			infopanel.itemName = string.Empty;
			infopanel.typeText = string.Empty;
			infopanel.salePrice = 0;
		}
		
		infopanel.haveCount = (int)selectedKeys["count"];
		infopanel.newItem = AL_ItemFlagData.isNewItem(item_key);
		
		if(imageJson != null){
			infopanel.setThumbnailInfo(imageJson.texture, imageJson.outer);
		}else{
			// Without an image, the thumbnail gets a null texture and a 1×1 rect instead of
			// another row's image.
			infopanel.setThumbnailInfo(null, new Rect(0,0,1,1));
		}
		
		// id holds the list index for this row, so OnSelectItem can find the record; it is reset
		// on each load because cells move between rows.
		infopanel.id = index;
		infopanel.enabled = true;
	}
	public void tableViewCellErased(AL_TableView tableView, int index, GameObject obj){
	    AL_ItemInfoPanel panel = obj.GetComponentInChildren<AL_ItemInfoPanel>();
		// Erased cells keep their panel, but it is disabled until the next tableViewCellLoad
		// enables it again.
		if(panel != null){
			panel.enabled = false;
		}
	}
	
	private void OnSelectItem(AL_ItemInfoPanel obj){
		AL_SoundManager.Instance.playOK();
		Hashtable keys = m_itemList[obj.id];
		
		// Only the item_key is handed over; the detail scene looks up the full record by that key.
		AL_SceneManager.Instance.setSceneData("KEY_MYROOM_ITEMDETAIL_ITEMKEY", keys["item_key"]);
		AL_SceneManager.Instance.nextScene("Scene_MyRoomItemDetail");
	}
	
	//---
	public Vector2 tableViewLineSize(AL_TableView tableView, int index){
		return new Vector2(720, m_cellHeight);
	}
	//---
}
