/*
 * Builds the closet top screen: a status bar with four avatar values, a worn-count header, a
 * scrolling list of eleven category rows, and the avatar image. Start fills m_categoyData with one
 * entry per row, pairing an avatar category with a possession item type, and loads the equipped
 * items into m_equipItemList. The table view calls back through AL_TableViewDelegate for the row
 * count, sizes and cell contents. tableViewCellLoad fills each cell from both tables by row index.
 * Pressing a row passes its possession type on as scene data and opens the category scene, and the
 * back button returns to the main room scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AL_RoomManager_ClosetTop : AL_RoomManager, AL_TableViewDelegate
{
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	private AL_MyRoomSystem m_myRoomSystem;

	private UnityEngine.GameObject m_avatarObj;

	private AL_AvatorStatusBar m_statusBarComp;

	private AL_AvatarWearHeader m_avatarWearHeader;

	private AL_TableView m_tableView;

	private Hashtable m_avatarTable;

	/// <summary>
	/// Maps each row index to a table holding that row's avatar category and possession item type
	/// under string keys.
	/// </summary>
	private Hashtable m_categoyData = new Hashtable();

	/// <summary>
	/// Read by row index in tableViewCellLoad, so it needs an entry for each of the 11 rows.
	/// </summary>
	private List<Hashtable> m_equipItemList = new List<Hashtable>();

	private void Awake()
	{
		AL_PlayerEquipItem.enableCache = true;
		CommonBGAtlas.removeAtlas();
	}

	/// <summary>
	/// Called once per row index from Start.
	/// </summary>
	private void addCategoryData(int index, AL_AvatarItem.CATEGORY category, AL_PossessionItemType.TYPE itemType)
	{
		Hashtable hashtable;
		if (this.m_categoyData.ContainsKey(index))
		{
			hashtable = (this.m_categoyData[index] as Hashtable);
		}
		else
		{
			hashtable = new Hashtable();
		}
		hashtable.Add("AL_AvatarItem.CATEGORY", category);
		hashtable.Add("AL_PossessionItemType.TYPE", itemType);
		this.m_categoyData.Add(index, hashtable);
	}

	private void Start()
	{
		// Header and image caches are enabled for the list cells; backbuttonPressed turns the
		// image cache off again.
		AL_PlayerItemJsonListReader.enableItemHeaderJsonCache = true;
		AL_PlayerItemJsonListReader.enableItemImageJsonCache = true;
		AL_MultipleScreensManager.createRoot(this.m_multiScreenManager);
		this.m_myRoomSystem = AL_MyRoomSystem.initSystem(this.m_multiScreenManager);
		// Loaded before the table view exists, so it is ready when the first cells load.
		this.m_equipItemList = AL_PlayerEquipItem.getEquipItemList();
		// Rows 0 to 10 follow this order, and tableViewMaxItemCount returns 11 to match.
		this.addCategoryData(0, AL_AvatarItem.CATEGORY.HEIRDO, AL_PossessionItemType.TYPE.HAIR);
		this.addCategoryData(1, AL_AvatarItem.CATEGORY.FACE, AL_PossessionItemType.TYPE.FACE);
		this.addCategoryData(2, AL_AvatarItem.CATEGORY.TOPS, AL_PossessionItemType.TYPE.TOPS);
		this.addCategoryData(3, AL_AvatarItem.CATEGORY.ONEPIECE, AL_PossessionItemType.TYPE.ONEP);
		this.addCategoryData(4, AL_AvatarItem.CATEGORY.BOTTOMS, AL_PossessionItemType.TYPE.BOTTOMS);
		this.addCategoryData(5, AL_AvatarItem.CATEGORY.SHOES, AL_PossessionItemType.TYPE.SHOES);
		this.addCategoryData(6, AL_AvatarItem.CATEGORY.HAIR_ACCESSORY, AL_PossessionItemType.TYPE.ACCE1);
		this.addCategoryData(7, AL_AvatarItem.CATEGORY.ACCESSORIES, AL_PossessionItemType.TYPE.ACCE2);
		this.addCategoryData(8, AL_AvatarItem.CATEGORY.ACCESSORY, AL_PossessionItemType.TYPE.ACCE3);
		this.addCategoryData(9, AL_AvatarItem.CATEGORY.BG, AL_PossessionItemType.TYPE.ROOM);
		this.addCategoryData(10, AL_AvatarItem.CATEGORY.INTERIOR, AL_PossessionItemType.TYPE.ORNA);
		this.m_myRoomSystem.menuHeader.title = "クローゼット";
		this.m_myRoomSystem.menuHeader.enableLeftButton = true;
		this.m_myRoomSystem.menuHeader.onLeftButtonPressed = new AL_MenuHeader.pressedFunc(this.backbuttonPressed);
		GameObject gameObject = new GameObject("statusBar");
		this.m_statusBarComp = gameObject.AddComponent<AL_AvatorStatusBar>();
		this.m_statusBarComp.transform.localPosition = new UnityEngine.Vector3(0f, -146f, 0f);
		this.m_statusBarComp.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		this.m_multiScreenManager.setParent(this.m_statusBarComp.gameObject);
		// The four values are read in the order beauty, cute, sexy, clean.
		int[] avatarStatus = AL_PlayerEquipItem.getAvatarStatus();
		this.m_statusBarComp.beautyValue = avatarStatus[0];
		this.m_statusBarComp.cuteValue = avatarStatus[1];
		this.m_statusBarComp.sexyValue = avatarStatus[2];
		this.m_statusBarComp.cleanValue = avatarStatus[3];
		GameObject wearHeaderObj = new GameObject("avatarWearHeader");
		this.m_multiScreenManager.setParent(wearHeaderObj);
		wearHeaderObj.transform.localPosition = new UnityEngine.Vector3(418f, -138f, -100f);
		wearHeaderObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		this.m_avatarWearHeader = wearHeaderObj.AddComponent<AL_AvatarWearHeader>();
		// numberBunshi gets the player's avatar count and numberBunbo the closet size.
		this.m_avatarWearHeader.numberBunshi = this.m_myRoomSystem.playerWallet.avatarCount;
		this.m_avatarWearHeader.numberBunbo = this.m_myRoomSystem.playerWallet.closet_size;
		// The list sits at the header's position plus (8, -98), so (418, -138) gives (426, -236);
		// the Vector2 drops the header's z.
		UnityEngine.Vector2 vector = wearHeaderObj.transform.localPosition + new UnityEngine.Vector3(8f, -98f);
		GameObject listBgObj = new GameObject("listBgObj");
		this.m_multiScreenManager.setParent(listBgObj);
		listBgObj.transform.localPosition = new UnityEngine.Vector3(vector.x, vector.y, 100f);
		listBgObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		// A one-sprite atlas is built at runtime over the loaded texture, so the background shows
		// the texture's region at (0, 0) sized 294 by 932.
		GameObject atlasObj = new GameObject("atlasObj");
		UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
		atlasObj.transform.parent = listBgObj.transform;
		atlasObj.transform.localPosition = UnityEngine.Vector3.zero;
		atlasObj.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		atlas.spriteMaterial = new UnityEngine.Material(UnityEngine.Shader.Find("AL_Base"));
		atlas.spriteMaterial.mainTexture = UnityEngine.Resources.Load("MyRoom/myRoom_closet_top") as UnityEngine.Texture;
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "background";
		sprite.outer = new UnityEngine.Rect(0f, 0f, 294f, 932f);
		atlas.spriteList.Add(sprite);
		UISprite backgroundSprite = listBgObj.AddComponent<UISprite>();
		// With a top-left pivot, the background's corner sits on the list position, and
		// MakePixelPerfect sizes the background from the sprite rectangle.
		backgroundSprite.pivot = UIWidget.Pivot.TopLeft;
		backgroundSprite.atlas = atlas;
		backgroundSprite.name = "background";
		backgroundSprite.MakePixelPerfect();
		GameObject tableViewObj = new GameObject("tableView");
		this.m_multiScreenManager.setParent(tableViewObj);
		this.m_tableView = tableViewObj.AddComponent<AL_TableView>();
		this.m_tableView._delegate = this;
		// The scroll view sits 1.5 to the right of the background, at (427.5, -236) for the
		// numbers above.
		AL_ScrollView component = this.m_tableView.GetComponent<AL_ScrollView>();
		component.position = new UnityEngine.Vector2(vector.x + 1.5f, vector.y);
		// The visible height is the 932 background height minus AL_Screen.extra4SHeight, floored
		// to a whole number.
		int num = Mathf.FloorToInt(932f - AL_Screen.extra4SHeight);
		component.frameSize = new UnityEngine.Vector2(294f, (float)num);
		// The content height is a fixed value and is not derived from the row count or the 340 row
		// height.
		component.contentsSize = new UnityEngine.Vector2(294f, 3764f);
		component.maxPerLine = 1;
		component.direction = AL_ScrollView.ScrollDirection.Y;
		component.gridArrangement = UIGrid.Arrangement.Horizontal;
		this.m_avatarObj = new GameObject("m_avatarObj");
		this.m_multiScreenManager.setParent(this.m_avatarObj);
		AL_CurrencyBar currencyBar = this.m_myRoomSystem.currencyBar;
		// The x is the gap between screen width and list x, halved and negated, so a width of 640
		// gives (640 - 427.5) * -0.5 = -106.25; the y is the currency bar's y minus its height.
		this.m_myRoomSystem.setAvatarImage(this.m_avatarObj, new UnityEngine.Vector2(((float)AL_Screen.vScreenWidth - component.position.x) * -0.5f, currencyBar.transform.localPosition.y - currencyBar.barSize.y));
		// Unity's Invoke calls the scene manager's open method by name after 0.1 seconds.
		AL_SceneManager.Instance.Invoke("open", 0.1f);
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
	}

	private void backbuttonPressed()
	{
		// Only the image cache is turned off; the header cache stays enabled.
		AL_PlayerItemJsonListReader.enableItemImageJsonCache = false;
		// Goes to the main room scene by name rather than through backScene, and sets a flag under
		// the pulldown menu key for that scene.
		AL_SceneManager.Instance.setSceneData("KEY_MYROOM_PULLDOWN_MENU_OPEN_FLG", true);
		AL_SceneManager.Instance.nextScene("Scene_MyRoomMain");
	}

	/// <summary>
	/// Send, Advance, Result and CompletePre do nothing in this class.
	/// </summary>
	public void Send()
	{
	}

	public void Advance(float ans)
	{
	}

	public void Result(int result_code, AL_webapi.Work s)
	{
	}

	public void CompletePre(int error_code, AL_webapi.Work s)
	{
	}

	public int tableViewMaxItemCount(AL_TableView tableView)
	{
		// Must match the 11 rows added to m_categoyData and the entries in m_equipItemList.
		return 11;
	}

	public UnityEngine.Vector2 tableViewCellSize(AL_TableView tableView)
	{
		return new UnityEngine.Vector2(282f, 340f);
	}

	public int tableViewContentsBufferCount(AL_TableView tableView)
	{
		// tableViewCellLoad may receive a cell that already holds a panel, so it reuses the panel
		// when one is found and resets every field.
		return 8;
	}

	public void tableViewCellLoad(AL_TableView tableView, int index, GameObject obj)
	{
		// An existing panel is kept, so creation, the press callback and scroll registration
		// happen once per cell object.
		AL_AvatorCategoryPanel panel = obj.GetComponentInChildren<AL_AvatorCategoryPanel>();
		if (panel == null)
		{
			GameObject gameObject = new GameObject("panel");
			panel = gameObject.AddComponent<AL_AvatorCategoryPanel>();
			gameObject.transform.parent = obj.transform;
			gameObject.transform.localPosition = new UnityEngine.Vector3(2f, -24f, 0f);
			gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			panel.OnPressed = new AL_AvatorCategoryPanel.pressedFunc(this.OnPanelPressed);
			AL_ScrollView component = tableView.GetComponent<AL_ScrollView>();
			// The panel's button is registered with the scroll view of the table that owns the
			// cell.
			component.setScrollActiveButton(panel.buttonObject);
		}
		// The id is what OnPanelPressed uses to find the row's category data.
		panel.id = index;
		Hashtable hashtable = null;
		if (this.m_categoyData.ContainsKey(index))
		{
			hashtable = (this.m_categoyData[index] as Hashtable);
		}
		if (hashtable != null)
		{
			panel.category = (AL_AvatarItem.CATEGORY)((int)hashtable["AL_AvatarItem.CATEGORY"]);
		}
		Hashtable equipItem = this.m_equipItemList[index];
		Hashtable headerJson = equipItem["headerJson"] as Hashtable;
		AL_ImageJson imageJson = equipItem["imageJson"] as AL_ImageJson;
		if (headerJson != null)
		{
			panel.itemName = (string)headerJson["title"];
		}
		else
		{
			// Name and icon are cleared when the slot is empty, so a reused cell shows nothing
			// from its previous row.
			panel.itemName = string.Empty;
		}
		if (imageJson != null)
		{
			panel.setIcon(imageJson.texture, imageJson.outer);
		}
		else
		{
			panel.setIcon(null, new UnityEngine.Rect(0f, 0f, 0f, 0f));
		}
		// The new badge shows when the row index has at least one new avatar part.
		panel.newIconEnable = (AL_BadgeCalcManager.getNewAvatarPartsCount(index) > 0);
	}

	public void tableViewCellErased(AL_TableView tableView, int index, UnityEngine.GameObject obj)
	{
	}

	private void OnPanelPressed(AL_UIObject obj)
	{
		AL_SoundManager.Instance.playOK();
		Hashtable hashtable = this.m_categoyData[obj.id] as Hashtable;
		// HAIR is the fallback when the row has no category entry.
		AL_PossessionItemType.TYPE value = AL_PossessionItemType.TYPE.HAIR;
		if (hashtable != null)
		{
			value = (AL_PossessionItemType.TYPE)((int)hashtable["AL_PossessionItemType.TYPE"]);
		}
		// The possession type is stored under the same key that AL_RoomManager_ClosetDetail reads
		// as its slot index.
		AL_SceneManager.Instance.setSceneData("KEY_MYROOM_CLOSET_EQUIP_INDEX", value);
		AL_SceneManager.Instance.nextScene("Scene_MyRoomClosetCategory");
	}

	public UnityEngine.Vector2 tableViewLineSize(AL_TableView tableView, int index)
	{
		// Matches tableViewCellSize, so every row is 340 high.
		return new UnityEngine.Vector2(282f, 340f);
	}
}
