/*
 * Builds an item panel entirely in code: a background and an invisible click area, an item icon,
 * hidden equip and new markers, a selection effect and four text views. Awake creates every child
 * object and atlas and registers the sprite regions. Start runs afterwards and assigns and sizes
 * the background and new-marker sprites, so it depends on the atlases Awake filled. Callers fill
 * the panel through write-only properties that clear and redraw a text view, toggle a marker or
 * swap the icon texture. A click reaches OnClick through UIButtonMessage and is passed on to the
 * onPressed delegate with this panel.
 */
using UnityEngine;

public class AL_AvatarInfo : AL_UIObject
{
	/// <summary>
	/// Callback signature; the argument is the panel that was clicked.
	/// </summary>
	public delegate void pressedFunc( AL_UIObject uiObj );

	/// <summary>
	/// Invoked by OnClick with this panel; while it is null, clicks do nothing.
	/// </summary>
	public pressedFunc onPressed = null;

	private Transform	m_trans;

	//ボタン部分
	private	GameObject	m_buttonObj;

	private UISprite m_spriteBg;
	private UISprite m_spriteIcon;
	private UISprite m_spriteEquipIcon;
	private	UISprite	m_spriteNewIcon;
	private UISprite	m_spriteSelectEffect;

	/// <summary>
	/// Atlas over the closet texture that holds the background region; the icon, equip and new
	/// widgets each use their own atlas.
	/// </summary>
	private UIAtlas		m_atlas;

	private AL_TextView	m_itemNameView;
	private AL_TextView m_haveCountView;
	private AL_TextView m_typeView;
	private AL_TextView m_salePriceView;

	void Awake(){
		m_trans = gameObject.transform;
		
		//リソースからテクスチャを取得
		Texture texture = Resources.Load("MyRoom/myRoom_closet_avatar") as Texture;

		GameObject atlasObj;
		atlasObj = new GameObject("atlas");
		atlasObj.transform.parent = m_trans;
		atlasObj.transform.localPosition = Vector3.zero;
		atlasObj.transform.localScale = new Vector3(1, 1, 1);
		m_atlas = atlasObj.AddComponent<UIAtlas>();
		// Each atlas gets a new material on the AL_Base shader, so setting its mainTexture affects
		// only that atlas.
		m_atlas.spriteMaterial = new Material ( Shader.Find( "AL_Base" ) );
		m_atlas.spriteMaterial.mainTexture = texture;
		
		//背景
		UIAtlas.Sprite atlasSp;
		atlasSp = new UIAtlas.Sprite();
		atlasSp.name = "bacground";
		// The 720x195 background region at the texture's top-left; Start looks it up by the name
		// "bacground", so both strings must match.
		atlasSp.outer = new Rect( 0, 0, 720, 195 );
		m_atlas.spriteList.Add(atlasSp);
		
		//アイコン
		atlasSp = new UIAtlas.Sprite();
		atlasSp.name = "icon";
		atlasSp.outer = new Rect( 896, 384, 128, 128 );
		m_atlas.spriteList.Add(atlasSp);
		
		GameObject spriteObj;
		spriteObj = new GameObject("background");
		spriteObj.transform.parent = m_trans;
		spriteObj.transform.localPosition = new Vector3( 0, 0, 0 ); 
		spriteObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_spriteBg = spriteObj.AddComponent<UISprite>();
		m_spriteBg.pivot = UIWidget.Pivot.TopLeft;
		m_spriteBg.atlas = m_atlas;
		// Draw order among the widgets: background 1, icon 2, equip marker 3, new marker 4.
		m_spriteBg.depth = 1;

		
		//ボタン作成
		m_buttonObj = new GameObject("button");
		// The button is a child of the background, so it inherits the background's scale once
		// Start sizes that sprite.
		m_buttonObj.transform.parent = spriteObj.transform;
		m_buttonObj.transform.localPosition = Vector3.zero; 
		m_buttonObj.transform.localScale = new Vector3( 1, 1, 1 );
		BoxCollider col = m_buttonObj.AddComponent<BoxCollider>();
		
		// The unit collider centred at (0.5, -0.5) spans x 0..1 and y -1..0, which matches the
		// top-left pivot. Scaled by the 720x195 background, it covers 0..720 by -195..0.
		col.center = new Vector3( 0.5f, -0.5f, 0 );
		col.size = new Vector3( 1, 1, 0 );
		// All three messages target this object, so the methods of the same names below receive
		// them.
		UIButtonMessage msg_click = m_buttonObj.AddComponent<UIButtonMessage>();
		msg_click.functionName = "OnClick";
		msg_click.target = gameObject;
		msg_click.trigger = UIButtonMessage.Trigger.OnClick;
		UIButtonMessage msg_press = m_buttonObj.AddComponent<UIButtonMessage>();
		msg_press.functionName = "OnPress";
		msg_press.target = gameObject;
		msg_press.trigger = UIButtonMessage.Trigger.OnPress;
		UIButtonMessage msg_release = m_buttonObj.AddComponent<UIButtonMessage>();
		msg_release.functionName = "OnRelease";
		msg_release.target = gameObject;
		msg_release.trigger = UIButtonMessage.Trigger.OnRelease;
		
		// アイコン
		GameObject atlasIconObj = AL_RoomManager.createAtlas( (Texture)null );
		atlasIconObj.transform.parent = m_trans;
		atlasIconObj.transform.localPosition = Vector3.zero;
		atlasIconObj.transform.localScale = Vector3.one;
		UIAtlas atlasIcon = atlasIconObj.GetComponent<UIAtlas>();
		atlasIcon.addSprite( "icon", new Rect( 0, 0, 1, 1 ) );
		GameObject iconObj = new GameObject("icon");
		iconObj.transform.parent = m_trans;
		iconObj.transform.localPosition = new Vector3( 44, -33, -1 );
		// The 128x128 scale fixes the icon's on-screen size, whatever region setIconTexture passes
		// in.
		iconObj.transform.localScale = new Vector3( 128, 128, 1 );
		m_spriteIcon = iconObj.AddComponent<UISprite>();
		m_spriteIcon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteIcon.atlas = atlasIcon;
		m_spriteIcon.depth = 2;

		//装備中アイコン
		GameObject atlasEquipIconObj = AL_RoomManager.createAtlas( texture );
		atlasEquipIconObj.transform.parent = m_trans;
		atlasEquipIconObj.transform.localPosition = Vector3.zero;
		atlasEquipIconObj.transform.localScale = Vector3.one;
		
		UIAtlas atlasEquipIcon = atlasEquipIconObj.GetComponent<UIAtlas>();
		atlasSp = new UIAtlas.Sprite();
		atlasSp.name = "equip";
		atlasSp.outer = new Rect( 0, 394, 118, 108 );
		atlasEquipIcon.spriteList.Add(atlasSp);
		GameObject equipIconObj = new GameObject("equip");
		equipIconObj.transform.parent = m_trans;
		equipIconObj.transform.localPosition = new Vector3( 0, 0, -30 );
		equipIconObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_spriteEquipIcon = equipIconObj.AddComponent<UISprite>();
		m_spriteEquipIcon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteEquipIcon.atlas = atlasEquipIcon;
		m_spriteEquipIcon.depth = 3;
		m_spriteEquipIcon.spriteName = atlasSp.name;
		// Called after spriteName is set, so the marker is sized to its 118x108 region. The marker
		// then stays hidden until equip is set to true.
		m_spriteEquipIcon.MakePixelPerfect();
		m_spriteEquipIcon.enabled = false;

		//ニューアイコン
		atlasObj = new GameObject("newIconAtlas");
		atlasObj.transform.parent = m_trans;
		atlasObj.transform.localPosition = Vector3.zero;
		atlasObj.transform.localScale = new Vector3(1, 1, 1);
		UIAtlas newIconAtlas = atlasObj.AddComponent<UIAtlas>();
		newIconAtlas.spriteMaterial = new Material ( Shader.Find( "AL_Base" ) );
		newIconAtlas.spriteMaterial.mainTexture = texture;

		//アイコン
		UIAtlas.Sprite newIconAtlasSp = new UIAtlas.Sprite();
		newIconAtlasSp.name = "new";
		newIconAtlasSp.outer = new Rect( 796, 451, 90, 61 );
		newIconAtlas.spriteList.Add(newIconAtlasSp);

		GameObject newIconObj = new GameObject("new");
		newIconObj.transform.parent = m_trans;
		newIconObj.transform.localPosition = new Vector3( 108, -7, -5 ); 
		newIconObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_spriteNewIcon = newIconObj.AddComponent<UISprite>();
		m_spriteNewIcon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteNewIcon.atlas = newIconAtlas;
		m_spriteNewIcon.depth = 4;
		// Hidden until newItem is set to true; Start still assigns and sizes its sprite.
		m_spriteNewIcon.enabled = false;

		//選択時の背景
		GameObject selectEffect = new GameObject("selectEffect");
		selectEffect.transform.parent = m_trans;
		selectEffect.transform.localPosition = new Vector3( 0, 0, -40 ); 
		selectEffect.transform.localScale = new Vector3( 1, 1, 1 );
		// The effect is given the background sprite and sits at z -40, in front of the other
		// children.
		AL_SelectEffect selectEffectScript = selectEffect.AddComponent<AL_SelectEffect>();
		selectEffectScript.init(m_spriteBg);


		//アイテム名
		m_itemNameView = createTextView( m_trans, "itemName", new Vector2( 201, -22 ), 0, 0, 0 );
		m_itemNameView.defaultFontSize = 27;
		m_itemNameView.defaultFontStuffRateX = 0.9f;

		//所持個数
		m_haveCountView = createTextView( m_trans, "haveCount", new Vector2( 334, -102 ), 153, 153, 153 );
		m_haveCountView.defaultFontSize = 25;

		//タイプ分類
		m_typeView = createTextView( m_trans, "type", new Vector2( 205, -59 ), 153, 153, 153 );
		m_typeView.defaultFontSize = 25;

		//金額
		m_salePriceView = createTextView( m_trans, "salePrice", new Vector2( 334, -144 ), 153, 153, 153 );
		m_salePriceView.defaultFontSize = 25;

	}

	// Use this for initialization
	void Start () 
	{
		// Runs after Awake, so the "bacground" and "new" regions already exist. MakePixelPerfect
		// then sizes each widget to its region, e.g. the background to 720x195.
		m_spriteBg.spriteName = "bacground";
		m_spriteBg.MakePixelPerfect();

		m_spriteNewIcon.spriteName = "new";
		m_spriteNewIcon.MakePixelPerfect ();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	//テキストビューの作成
	private AL_TextView createTextView( Transform parent, string name, Vector2 offset, int r, int g, int b )
	{
		// Creates a named child text view at the given offset with z -1. The r, g and b values are
		// on a 0–255 scale and are divided by 255. The font size defaults to 30, which callers may
		// override after this returns.
		AL_TextView textView;
		GameObject nameObj = new GameObject( name );
		textView = nameObj.AddComponent<AL_TextView>();
		textView.transform.parent = parent;
		textView.transform.localPosition = new Vector3( offset.x, offset.y, -1 );
		textView.transform.localScale = new Vector3( 1, 1, 1 );
		textView.defaultColor = new Color( r/255.0f, g/255.0f, b/255.0f );
		textView.defaultFontSize = 30;

		return textView;
	}

	public string itemName {
		set
		{
			m_itemNameView.removeText();
			m_itemNameView.drawChara( value );
		}
	}

	public int haveCount {
		set
		{
			m_haveCountView.removeText();
			// Adds the count suffix, e.g. 3 is drawn as "3個".
			m_haveCountView.drawChara( string.Format( "{0}個", value ) );
		}
	}

	public string type {
		set
		{
			m_typeView.removeText();
			m_typeView.drawChara( value );
		}
	}

	public int salePrice {
		set
		{
			m_salePriceView.removeText();
			// A value of -1 draws a fixed label instead of a price. Every other value, including
			// 0, gets the "枚" suffix, e.g. 500 becomes "500枚".
			if( value == -1 )
				m_salePriceView.drawChara( "売却不可" );
			else
				m_salePriceView.drawChara( string.Format( "{0}枚", value ) );
		}
	}

	public bool equip {
		// Reads back the marker's enabled flag, so the getter reflects the last value set (false
		// after Awake).
		get { return m_spriteEquipIcon.enabled; }
		set { m_spriteEquipIcon.enabled = value; }
	}

	public bool newItem {
		set { m_spriteNewIcon.enabled = value; }
	}

	/// <summary>
	/// Reached through the UIButtonMessage registered for OnClick in Awake.
	/// </summary>
	void OnClick()
	{
		if( onPressed != null )
		{
			onPressed( this );
		}
	}

	void OnPress()
	{
	}

	void OnRelease()
	{
	}

	/// <summary>
	/// Exposes the collider object that receives input for this panel.
	/// </summary>
	public GameObject buttonObject {
		get { return m_buttonObj; }
	}

	public void setIconTexture( Texture texture, Rect outer )
	{
		// Takes the atlas sprite the icon widget resolves, sets its region to outer, and gives the
		// icon atlas's material the new texture.
		UIAtlas.Sprite atlasSp = m_spriteIcon.GetAtlasSprite();
		m_spriteIcon.atlas.spriteMaterial.mainTexture = texture;
		atlasSp.outer = outer;
	}
}
