/*
 * Builds a clickable category tile in code: a background that swaps between normal and pressed
 * sprites, a category name sprite, an icon, an item name text view, a badge and a hidden new
 * marker. Awake registers all regions on one atlas over the closet top texture, including a normal
 * and a pressed name sprite for each of eleven categories, and wires up the button. OnPress and
 * OnRelease flip m_pressed. The category setter and both press handlers only raise
 * m_updateCategory, and Update applies the matching name sprite once per change. setIcon swaps the
 * icon atlas's texture and region, and falls back to the saved closet texture and m_nonSetRect
 * when given null.
 */
using UnityEngine;


public class AL_AvatorCategoryPanel : AL_UIObject {
	
	public delegate void pressedFunc( AL_UIObject uiObj );
	
	/// <summary>
	/// Invoked by OnClick with this panel; while it is null, clicks do nothing.
	/// </summary>
	public pressedFunc OnPressed = null;

	private Transform m_trans;
	private UISprite m_spriteBG;
	private UISprite m_spriteCategoryName;
	private UISprite m_spriteIcon;
	private UISprite m_spriteNewIcon;
	private AL_TextView	m_itemName;
	
	//バッジ用
	private AL_Badge m_badge;

	private GameObject	m_buttonObj;


	// ------------------

	
	private Rect m_nonSetRect;
	private AL_AvatarItem.CATEGORY m_category;
	
	private string m_bgSpriteName;
	

	/// <summary>
	/// Chooses between the pressed and normal name sprite, i.e. the names ending ":True" and
	/// ":False".
	/// </summary>
	private bool m_pressed = false;

	// ------------------
	private Texture m_texture;
	/// <summary>
	/// Starts true, so the first Update assigns a name sprite for m_category's default value.
	/// </summary>
	private bool	m_updateCategory = true;

	void Awake(){
		
		m_trans = gameObject.transform;
		
		m_bgSpriteName = "background_" + GetInstanceID();

		//リソースからテクスチャを取得
		Texture texture = Resources.Load("MyRoom/myRoom_closet_top") as Texture;
		
		GameObject procObj;
		procObj = new GameObject("atlasObj");
		procObj.transform.parent = m_trans;
		procObj.transform.localPosition = Vector3.zero;
		procObj.transform.localScale = new Vector3(1, 1, 1);
		UIAtlas atlas = procObj.AddComponent<UIAtlas>();
		atlas.spriteMaterial = new Material ( Shader.Find( "AL_Base" ) );
		
		atlas.spriteMaterial.mainTexture = texture;
		UIAtlas.Sprite atlasSp;
		UIAtlas.Sprite bgAtlasSp_normal, bgAtlasSp_pres;
		
		//アイテム背景
		atlasSp = new UIAtlas.Sprite();
		
		// The normal and pressed backgrounds are both 291x322 and share x 304, differing only in
		// y.
		bgAtlasSp_normal = atlas.addSprite( "bg_normal", new Rect( 304, 452, 291, 322 ) );
		bgAtlasSp_pres = atlas.addSprite( "bg_pressed", new Rect( 304, 120, 291, 322 ) );

		//カテゴリ名
		//一応定数表記で作成
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.HEIRDO);		//かぶりもの
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.FACE);		//顔
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.TOPS);		//トップス
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.ONEPIECE);		//ワンピース
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.BOTTOMS);		//ボトムス
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.SHOES);		//靴
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.HAIR_ACCESSORY);		//髪飾り
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.ACCESSORIES);		//アクセサリー
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.ACCESSORY);		//アクセ
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.BG);		//背景
		addCategorySprite(atlas, AL_AvatarItem.CATEGORY.INTERIOR);		//家具

		//アイコン
		addIconSprite(atlas);
		

		// create the sprite.
		GameObject spriteObj;
		spriteObj = new GameObject("bgObj");
		spriteObj.transform.parent = m_trans;
		spriteObj.transform.localPosition = Vector3.zero;
		spriteObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_spriteBG = spriteObj.AddComponent<UISprite>();
		m_spriteBG.pivot = UIWidget.Pivot.TopLeft;
		
		
		m_spriteBG.atlas = atlas;
		// Depth -1 puts the background behind the category name (1) and the icon (2).
		m_spriteBG.spriteName = bgAtlasSp_normal.name;
		m_spriteBG.depth = -1;

		//アトラスのオブジェクトをボタンに入れ込む
		m_buttonObj = AL_RoomManager.addImageButtonComponentInChild( m_spriteBG, gameObject,
		                                                            "OnClick",
		                                                            bgAtlasSp_normal.name,
		                                                            bgAtlasSp_pres.name );


		//押しているときのために判定追加
		UIButtonMessage msg_press = m_buttonObj.AddComponent<UIButtonMessage>();
		// These press and release messages on the returned button let OnPress and OnRelease track
		// the pressed state for the category name.
		msg_press.functionName = "OnPress";
		msg_press.target = gameObject;
		msg_press.trigger = UIButtonMessage.Trigger.OnPress;
		UIButtonMessage msg_release = m_buttonObj.AddComponent<UIButtonMessage>();
		msg_release.functionName = "OnRelease";
		msg_release.target = gameObject;
		msg_release.trigger = UIButtonMessage.Trigger.OnRelease;
		
		
		
		//カテゴリ名
		{
			GameObject spriteCategoryNameObj = new GameObject("categoryName");
			spriteCategoryNameObj.transform.parent = m_trans;
			spriteCategoryNameObj.transform.localPosition = new Vector3(48.5f, 5, -2);
			// The fixed 189x60 scale sizes the name sprite independently of the 190x60 regions.
			spriteCategoryNameObj.transform.localScale = new Vector3(189, 60, 1);
			m_spriteCategoryName = spriteCategoryNameObj.AddComponent<UISprite>();
			m_spriteCategoryName.pivot = UIWidget.Pivot.TopLeft;
			m_spriteCategoryName.atlas = atlas;
			m_spriteCategoryName.depth = 1;
		}
		
		//アイコン
		GameObject atlasIconObj = AL_RoomManager.createAtlas( (Texture)null );
		atlasIconObj.transform.parent = m_trans;
		atlasIconObj.transform.localPosition = Vector3.zero;
		atlasIconObj.transform.localScale = Vector3.one;
		UIAtlas atlasIcon = atlasIconObj.GetComponent<UIAtlas>();
		// A separate atlas with no texture and a unit-sized rect; setIcon later supplies the
		// texture and region.
		UIAtlas.Sprite atlasIconSprite = atlasIcon.addSprite( "icon", new Rect( 0, 0, 1, 1 ) );
		GameObject spriteIconObj = new GameObject("iconObj");
		spriteIconObj.transform.parent = m_trans;
		spriteIconObj.transform.localPosition = new Vector3( 80, -75, -20 );
		// The 128x128 scale fixes the icon's on-screen size, whatever region setIcon passes in.
		spriteIconObj.transform.localScale = new Vector3( 128, 128, 1 );
		m_spriteIcon = spriteIconObj.AddComponent<UISprite>();
		m_spriteIcon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteIcon.atlas = atlasIcon;
		m_spriteIcon.depth = 2;
		m_spriteIcon.spriteName = atlasIconSprite.name;
		
		//アイテム名
		GameObject itemNameObj = new GameObject("itemName");
		itemNameObj.transform.parent = m_trans;
		itemNameObj.transform.localPosition = new Vector3( 50, -227, -10 );
		itemNameObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_itemName = itemNameObj.AddComponent<AL_TextView>();
		m_itemName.defaultFontSize = 23;
		m_itemName.baseColor = new Color(0.4f, 0.4f, 0.4f);
		// Text in grey 0.4 at font size 23, with a line count of 7.
		m_itemName.m_textLineCount = 7;
		
		//バッジ
		GameObject badgeObj = new GameObject("badgeObj");
		badgeObj.transform.parent = m_trans;
		badgeObj.transform.localPosition = new Vector3( 221, 0, -11 ); 
		badgeObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_badge = badgeObj.AddComponent<AL_Badge>();
		// A red badge that starts at 0; badgeNumber reads and writes it.
		m_badge.badgeColor = AL_Badge.Color.Red;
		m_badge.number = 0;
		
		//ニューアイコン------------
		GameObject atlasNewIconObj = AL_RoomManager.createAtlas( texture );
		atlasNewIconObj.transform.parent = m_trans;
		
		UIAtlas atlasNewIcon = atlasNewIconObj.GetComponent<UIAtlas>();
		UIAtlas.Sprite newIconAtlasSp;
		// The new marker's region is 90x61 at (934,1990) on the closet top texture.
		newIconAtlasSp = atlasNewIcon.addSprite( "newIcon", new Rect( 934, 1990, 90, 61 ) );

		GameObject newIconObj = new GameObject("newIconObj");
		m_spriteNewIcon = newIconObj.AddComponent<UISprite>();
		m_spriteNewIcon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteNewIcon.atlas = atlasNewIcon;
		
		//setting position
		m_spriteNewIcon.transform.parent = m_trans;
		m_spriteNewIcon.transform.localPosition = new Vector3( 204, 4, -5 );
		m_spriteNewIcon.transform.localScale = Vector3.one;

		m_spriteNewIcon.MakePixelPerfect ();
		// Hidden until newIconEnable is set to true.
		m_spriteNewIcon.enabled = false;
		//-------------------------


		// 表示用のRectを保存  (設定するときのRectが変わっても表示されるように)
		m_nonSetRect = new Rect( 304, 784, 128, 128 );


		//デフォルトでテクスチャを保存する (すり替えのため )
		m_texture = texture;
		
	}
	
	// Use this for initialization
	void Start () {
		m_spriteBG.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {

		// Name sprite changes are batched: however many flag raises happen within a frame, the
		// sprite is reassigned once here.
		if (m_updateCategory)
		{
			m_spriteCategoryName.spriteName = categoryTypeToSpriteName( m_category, m_pressed );
			m_updateCategory = false;
		}
	}
	
	//ボタン用オブジェクトの追加
	private GameObject addButtonComponent( GameObject obj, string functionName ) {
		
		// Creates a child with a trigger BoxCollider whose unit size and (0.5, -0.5) center cover
		// a top-left-pivoted parent's area, and sends functionName to this object on click.
		GameObject buttonObj = new GameObject("button");
		buttonObj.transform.parent = obj.transform;
		buttonObj.transform.localPosition = Vector3.zero;
		buttonObj.transform.localScale = new Vector3( 1, 1, 0 );
		BoxCollider col = buttonObj.AddComponent<BoxCollider>();
		col.isTrigger = true;
		
		col.center = new Vector3( 0.5f, -0.5f, 0 );
		col.size = new Vector3( 1, 1, 1 );
		UIButtonMessage msg = buttonObj.AddComponent<UIButtonMessage>();
		msg.target = gameObject;
		msg.functionName = functionName;
		msg.trigger = UIButtonMessage.Trigger.OnClick;
		
		return buttonObj;
	}
	

	
	


	// カテゴリのボタン同様のアトラスに登録
	private void addCategorySprite( UIAtlas atlas, AL_AvatarItem.CATEGORY type )
	{	
		// Categories sit in a column of 190x60 rows starting at (815,25) with a pitch of 61. For
		// TOPS, row 2 gives y = 25 + 61*2 = 147, so the normal region is (815,147,190,60).
		Rect btRect = new Rect(0, 0, 0, 0);
		Rect initRect = new Rect(0, 0, 0, 0);		
		Vector2 initPos;
		initPos.x = 815;
		initPos.y = 25;

		Vector2 size;
		size.x = 190;
		size.y = 60;
		
		switch(type)
		{
			case AL_AvatarItem.CATEGORY.HEIRDO:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 0, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.FACE:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 1, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.TOPS:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 2, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.ONEPIECE:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 3, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.BOTTOMS:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 4, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.SHOES:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 5, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.HAIR_ACCESSORY:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 6, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.ACCESSORIES:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 7, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.ACCESSORY:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 8, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.BG:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 9, size.x, size.y);
				break;
			case AL_AvatarItem.CATEGORY.INTERIOR:
				initRect = new Rect(initPos.x, initPos.y + (size.y + 1) * 10, size.x, size.y);
				break;
		}

		// The pressed region is 200 pixels to the left; for TOPS that is (615,147,190,60).
		btRect = initRect;
		btRect.x -= 200;
		// A category without a case keeps the zero rect, so no sprite is registered for it.
		if(initRect.width != 0 && initRect.height != 0)
		{
			atlas.addSprite( categoryTypeToSpriteName(type, false), initRect);
			atlas.addSprite( categoryTypeToSpriteName(type, true), btRect);
		}
	}

	
	// アイコンテクスチャ用の登録場所
	private void addIconSprite( UIAtlas atlas )
	{
		// A 128x128 "icon" region on the main atlas; the icon widget reads its own separate atlas
		// instead.
		UIAtlas.Sprite atlasSp = new UIAtlas.Sprite();
		atlasSp.name = "icon";
		atlasSp.outer = new Rect( 896, 0, 128, 128 );

		atlas.spriteList.Add(atlasSp);
	}
	

	// カテゴリ名をスプライト名に変換
	private string categoryTypeToSpriteName( AL_AvatarItem.CATEGORY type, bool pressed )
	{
		// Produces names such as "category_TOPS:False"; bool.ToString gives "True" or "False".
		return "category_" + type.ToString() + ":" + pressed.ToString();
	}



	void OnClick()
	{
		// Reached through the OnClick message set up by addImageButtonComponentInChild.
		if( OnPressed != null )
		{
			OnPressed( this );
		}
	}
	
	void OnPress()
	{
		// Only marks the name sprite for refresh; Update applies the change.
		m_pressed = true;
		m_updateCategory = true;
	}
	
	void OnRelease()
	{
		m_pressed = false;
		m_updateCategory = true;
	}


	// --------------------
	public AL_AvatarItem.CATEGORY category
	{
		set
		{
			// The new category shows only after the next Update.
			m_category = value;
			m_updateCategory = true;
		}
	}

	public string itemName
	{
		set
		{
			m_itemName.removeText();
			m_itemName.drawChara( value );
		}
	}



	public int badgeNumber
	{
		get { return m_badge.number; }
		set { m_badge.number = value; }
	}
	
	public GameObject buttonObject
	{
		get { return m_buttonObj; }
	}



	public bool newIconEnable
    {
        set { m_spriteNewIcon.enabled = value; }
	}


	public void setIcon( Texture texture, Rect outer )
	{
		// Changes the region of the sprite the icon widget resolves, then sets the icon atlas's
		// material texture.
		UIAtlas.Sprite atlasSp = m_spriteIcon.GetAtlasSprite();
		
		if ( texture != null )
		{
			atlasSp.outer = outer;
			m_spriteIcon.atlas.spriteMaterial.mainTexture = texture;
		}
		else
		{
			
			// アイコンの表示をなくす
			// 背景にした場合はこちら (表示する場所を固定化)
			atlasSp.outer = m_nonSetRect;
			
			// 透明のものに書き換える (テクスチャをかぶりものに設定していた場合は上書きするため)
			m_spriteIcon.atlas.spriteMaterial.mainTexture = m_texture;
		}
	}	
}
