/*
 * Draws a two-tab header, one tab for avatar items and one for presents, over a background strip,
 * and reports which tab the user picks. Awake builds a private atlas with five sprite rects,
 * creates the strip plus an off and an on sprite for each tab at the same spot, wires taps on the
 * off sprites and starts with the avatar tab active. Start loads the texture and sizes every
 * sprite, and setActiveTab swaps which sprite of each pair is shown and records the choice.
 */
using UnityEngine;

public class AL_CollectionTab : MonoBehaviour {

	public enum TAB_TYPE{
		AVATAR_ITEM,		//アバターアイテム
		PRESENT_ITEM,		//プレゼント
	}

	public delegate void pressedFunc();
	public pressedFunc OnAvatarTabSelect = null;
	public pressedFunc OnPresentTabSelect = null;
	
	/// <summary>
	/// OFF and ON are 0 and 1 and serve as indexes into the two sprite arrays.
	/// </summary>
	enum TAB{
		OFF,
		ON
	}

	private Transform m_trans;
	
	//showTexture
	private UIAtlas m_atlas;
	private UISprite m_spriteBaseBG;
	/// <summary>
	/// Index 0 holds a tab's off sprite and index 1 its on sprite.
	/// </summary>
	private UISprite[] m_spriteAvatarItem = new UISprite[2];
	private UISprite[] m_spritePresentItem = new UISprite[2];

	//property
	private TAB_TYPE m_activeTab;

	void Awake(){
		m_trans = this.gameObject.transform;

		UIAtlas.Sprite[] spriteAvatarItem = new UIAtlas.Sprite[2];
		UIAtlas.Sprite[] spritePresentItem = new UIAtlas.Sprite[2];

		//アトラス設定
		{
			GameObject obj = new GameObject("atlasObj");
			obj.transform.parent = m_trans;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = new Vector3(1, 1, 1);
			m_atlas = obj.AddComponent<UIAtlas>();
		}
		// The material has no texture until Start calls setTexture, so during Awake the atlas
		// holds only rects.
		m_atlas.spriteMaterial = new Material (Shader.Find("AL_Base"));

		//baseBG
		{
			UIAtlas.Sprite sprite = new UIAtlas.Sprite();
			sprite.name = "baseBG";
			// The strip is 720 wide, matching the two 360-wide tabs side by side.
			sprite.outer = new Rect(0, 660, 720, 76);
			m_atlas.spriteList.Add(sprite);
		}

		//sprite_avatarItem_normal
		{
			spriteAvatarItem[0] = new UIAtlas.Sprite();
			spriteAvatarItem[0].name = "avatar_item_off";
			spriteAvatarItem[0].outer = new Rect(0, 558, 360, 92);
			m_atlas.spriteList.Add(spriteAvatarItem[0]);
		}

		//sprite_avatarItem_active
		{
			spriteAvatarItem[1] = new UIAtlas.Sprite();
			spriteAvatarItem[1].name = "avatar_item_on";
			spriteAvatarItem[1].outer = new Rect(0, 456, 360, 92);
			m_atlas.spriteList.Add(spriteAvatarItem[1]);
		}

		//sprite_presentItem_normal
		{
			spritePresentItem[0] = new UIAtlas.Sprite();
			spritePresentItem[0].name = "present_item_off";
			spritePresentItem[0].outer = new Rect(360, 456, 360, 92);
			m_atlas.spriteList.Add(spritePresentItem[0]);
		}
		
		//sprite_presentItem_active
		{
			spritePresentItem[1] = new UIAtlas.Sprite();
			spritePresentItem[1].name = "present_item_on";
			spritePresentItem[1].outer = new Rect(360, 558, 360, 92);
			m_atlas.spriteList.Add(spritePresentItem[1]);
		}


		//baseBG
		{
			GameObject bgObj = new GameObject("baseBG");
			bgObj.transform.parent = m_trans;
			// Placed at y -92 so the strip begins right under the 92-pixel-tall tabs.
			bgObj.transform.localPosition = new Vector3(0, -92, 0);
			bgObj.transform.localScale = new Vector3(1, 1, 1);
			m_spriteBaseBG = bgObj.AddComponent<UISprite>();
			m_spriteBaseBG.pivot = UIWidget.Pivot.TopLeft;
			m_spriteBaseBG.atlas = m_atlas;
			m_spriteBaseBG.spriteName = "baseBG";
		}

		//sprite_avatarItem_normal
		{
			Vector3 pos;
			pos.x = 0;
			pos.y = 0;
			pos.z = -1;
			m_spriteAvatarItem[0] = makeTabSprite("sprite_avatarItem_off", m_atlas, spriteAvatarItem[0].name);
			// Depths 1 to 4 order the four tab sprites; each pair shares one position, and only
			// one sprite of a pair is active at a time.
			m_spriteAvatarItem[0].depth = 1;
			m_spriteAvatarItem[0].transform.localPosition = pos;
		}

		//sprite_avatarItem_active
		{
			Vector3 pos;
			pos.x = 0;
			pos.y = 0;
			pos.z = -1;
			m_spriteAvatarItem[1] = makeTabSprite ("sprite_avatarItem_on", m_atlas, spriteAvatarItem[1].name);
			m_spriteAvatarItem[1].depth = 2;
			m_spriteAvatarItem[1].transform.localPosition = pos;
		}
		
		//sprite_presentItem_normal
		{
			Vector3 pos;
			pos.x = 360;
			pos.y = 0;
			pos.z = -1;
			m_spritePresentItem[0] = makeTabSprite ("sprite_presentItem_off", m_atlas, spritePresentItem[0].name);
			m_spritePresentItem[0].depth = 3;
			m_spritePresentItem[0].transform.localPosition = pos;
		}
		
		//sprite_presentItem_active
		{
			Vector3 pos;
			pos.x = 360;
			pos.y = 0;
			pos.z = -1;
			m_spritePresentItem[1] = makeTabSprite ("sprite_presentItem_on", m_atlas, spritePresentItem[1].name);
			m_spritePresentItem[1].depth = 4;
			m_spritePresentItem[1].transform.localPosition = pos;
		}
		
		// Only the off sprites get buttons: the active tab's off sprite is hidden, so the only
		// tappable tab is the inactive one, and tapping it makes it active.
		AL_RoomManager.addButtonComponentInChild (m_spriteAvatarItem[0].gameObject, gameObject, "OnAvatarItemSelect");
		AL_RoomManager.addButtonComponentInChild (m_spritePresentItem[0].gameObject, gameObject, "OnPresentItemSelect");

		// Runs before Start, so the first choice is set before any texture is loaded.
		setActiveTab (TAB_TYPE.AVATAR_ITEM);
	}
	
	void Start(){
		setTexture ("MyRoom/myRoom_collection_list");
	}
	
	void Update(){
	
	}

	//指定されたテクスチャを適用する
	private void setTexture(string path){
		// The sprites are sized only after the texture is assigned, each to its rect in the atlas.
		m_atlas.spriteMaterial.mainTexture = Resources.Load (path)as Texture;

		m_spriteBaseBG.MakePixelPerfect();
		m_spriteAvatarItem[0].MakePixelPerfect();
		m_spriteAvatarItem[1].MakePixelPerfect();
		m_spritePresentItem[0].MakePixelPerfect();
		m_spritePresentItem[1].MakePixelPerfect();

	}

	/// <summary>
	/// Each tab sprite starts at the local origin with a TopLeft pivot; callers move it afterwards.
	/// </summary>
	private UISprite makeTabSprite(string objName, UIAtlas atlas, string spriteName){
		GameObject obj = new GameObject(objName);
		obj.transform.parent = m_trans;
		obj.transform.localPosition = new Vector3(0, 0, 0);
		obj.transform.localScale = new Vector3(1, 1, 1);
		UISprite sprite = obj.AddComponent<UISprite>();
		sprite.pivot = UIWidget.Pivot.TopLeft;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;

		return sprite;
	}

	//タブの表示を切り替える
	public void setActiveTab(TAB_TYPE type){

		// The chosen tab shows its on sprite and the other tab its off sprite; the value is stored
		// even when it matches the current tab.
		switch(type){
		case TAB_TYPE.AVATAR_ITEM:
			m_spriteAvatarItem[(int)TAB.OFF].gameObject.SetActive(false);
			m_spriteAvatarItem[(int)TAB.ON].gameObject.SetActive(true);
			m_spritePresentItem[(int)TAB.OFF].gameObject.SetActive(true);
			m_spritePresentItem[(int)TAB.ON].gameObject.SetActive(false);
			break;
		case TAB_TYPE.PRESENT_ITEM:
			m_spriteAvatarItem[(int)TAB.OFF].gameObject.SetActive(true);
			m_spriteAvatarItem[(int)TAB.ON].gameObject.SetActive(false);
			m_spritePresentItem[(int)TAB.OFF].gameObject.SetActive(false);
			m_spritePresentItem[(int)TAB.ON].gameObject.SetActive(true);
			break;
		}

		m_activeTab = type;
	}

	//アバターアイテムが選択された
	private void OnAvatarItemSelect(){
		// This handler is named by string in Awake, so that string must follow any rename; the
		// display switches first, then the callback fires if one is set.
		setActiveTab(TAB_TYPE.AVATAR_ITEM);

		if(OnAvatarTabSelect != null){
			OnAvatarTabSelect();
		}
	}

	//プレゼントが選択された
	private void OnPresentItemSelect(){
		setActiveTab(TAB_TYPE.PRESENT_ITEM);

		if(OnPresentTabSelect != null){
			OnPresentTabSelect();
		}
	}

	//現在アクティブになっているタブの種類
	public TAB_TYPE activeTab{
		get{
			return m_activeTab;
		}
	}

	//コレクションタブ全体の高さ
	public float height
	{
		// Tab row plus strip: 92 + 76 = 168 with the rect set in Awake.
		get{
			return 92 + m_spriteBaseBG.GetAtlasSprite().outer.height;
		}
	}

	/// <summary>
	/// Height of the tab row alone, for layouts where the strip is hidden through baseBgEnable.
	/// </summary>
	public float bgDisableHeight
	{
		get{
			return 92;
		}
	}

	//ベースのBGの表示切り替え
	public bool baseBgEnable{
		// Only turns drawing of the strip on or off; height still counts the strip.
		set{
			m_spriteBaseBG.enabled = value;
		}
	}
}
