/*
 * Builds an album tile entirely in code. Awake creates a base frame, a pressed highlight, a still
 * image, a ribbon, a "new" icon and two text views as child objects, each with its own atlas.
 * Press and release messages show and hide the highlight, and a click hands the tile to OnPressed.
 * setStillData fills the texts and either loads a still into the image sprite with its collider
 * on, or hides the image and turns the collider off. Enabling and disabling the component shows or
 * hides every part through the visible setter, which respects what setStillData last decided.
 */
using UnityEngine;

public class AL_AlbumStill : AL_UIObject
{
	/// <summary>
	/// The handler receives the tile itself, so one handler can serve many tiles and read the
	/// pressed tile's scenarioNo.
	/// </summary>
	public delegate 	void 	pressedFunc( AL_AlbumStill obj );
	
	//プロパティ
	private	Transform			m_trans;
	private UISprite			m_spriteStillBase;
	private UISprite			m_spriteStillBaseActive;
	private	UISprite			m_spriteStill;
	private	UISprite			m_spriteRibbon;
	private	UISprite			m_spriteNewIcon;
	private AL_TextView			m_episodesText;
	private AL_TextView			m_titleText;
	
	/// <summary>
	/// Nothing in this class sets or reads scenarioNo; it is carried for whoever handles OnPressed.
	/// </summary>
	public	int					scenarioNo;
	
	public	pressedFunc			OnPressed;
	
	private	GameObject			m_buttonObj;
	
	/// <summary>
	/// Holds whether the last setStillData showed an image, so visible = true from OnEnable does
	/// not show the still on a tile that was set as not opened.
	/// </summary>
	private	bool				m_stillOpened = false;
	
	void Awake()
	{
		m_trans = gameObject.transform;
		
		// This one texture feeds the frame, highlight, ribbon and new-icon atlases; only the still
		// image uses a different texture.
		Texture atlasTexture = Resources.Load( "KareRoom/kareRoom_album" ) as Texture;
		
		GameObject atlasObj = new GameObject( "atlasObj" );
		atlasObj.transform.parent = m_trans;
		atlasObj.transform.localPosition = Vector3.zero;
		atlasObj.transform.localScale = Vector3.one;
		UIAtlas atlas = atlasObj.AddComponent< UIAtlas >();
		atlas.spriteMaterial = new Material( Shader.Find( "AL_Base" ) );
		atlas.spriteMaterial.mainTexture = atlasTexture;
		// The frame rect is 241x290 at (0,724), and the highlight rect at (249,724) has the same
		// size, so with matching pivots the highlight covers the frame exactly.
		UIAtlas.Sprite stillbase =  atlas.addSprite( "still_base", new Rect( 0f, 724f, 241f, 290f ) );
		
		GameObject stillBaseObj = new GameObject( "stillBase" );
		stillBaseObj.transform.parent = m_trans;
		stillBaseObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		stillBaseObj.transform.localScale = Vector3.one;
		m_spriteStillBase = stillBaseObj.AddComponent< UISprite >();
		m_spriteStillBase.pivot = UIWidget.Pivot.TopLeft;
		m_spriteStillBase.atlas = atlas;
		m_spriteStillBase.spriteName = stillbase.name;
		
		//ボタンクリックイベント
		m_buttonObj = AL_RoomManager.addButtonComponentInChild( stillBaseObj, gameObject, "OnClick" );
		// The click component goes on a child of the frame and sends OnClick here. The returned
		// object carries the BoxCollider that setStillData and the visible setter switch on and
		// off. Press and release each get their own UIButtonMessage, because one component holds a
		// single trigger.
		UIButtonMessage buttonMsg;
		buttonMsg = m_buttonObj.AddComponent<UIButtonMessage>();
		buttonMsg.trigger = UIButtonMessage.Trigger.OnPress;
		buttonMsg.target = gameObject;
		buttonMsg.functionName = "OnPress";
		buttonMsg = m_buttonObj.AddComponent<UIButtonMessage>();
		buttonMsg.trigger = UIButtonMessage.Trigger.OnRelease;
		buttonMsg.target = gameObject;
		buttonMsg.functionName = "OnRelease";
		
		
		GameObject stillbgObj = AL_RoomManager.createAtlas( atlasTexture );
		stillbgObj.transform.parent = m_trans;
		UIAtlas stillbgAtlas = stillbgObj.GetComponent< UIAtlas >();
		// A separate atlas object is built for the highlight, although it draws from the same
		// texture as the frame.
		UIAtlas.Sprite stillbgactive =  stillbgAtlas.addSprite( "still_base_active", new Rect( 249f, 724f, 241f, 290f ) );
		
		GameObject stillBaseActiveObj = new GameObject( "stillBaseActiveObj" );
		stillBaseActiveObj.transform.parent = m_trans;
		// The highlight starts disabled and only OnPress shows it. Its depth of 1 orders it
		// relative to the frame.
		stillBaseActiveObj.transform.localPosition = new Vector3( 0f, 0f, -5f );
		stillBaseActiveObj.transform.localScale = Vector3.one;
		m_spriteStillBaseActive = stillBaseActiveObj.AddComponent< UISprite >();
		m_spriteStillBaseActive.pivot = UIWidget.Pivot.TopLeft;
		m_spriteStillBaseActive.atlas = stillbgAtlas;
		m_spriteStillBaseActive.spriteName = stillbgactive.name;
		m_spriteStillBaseActive.enabled = false;
		m_spriteStillBaseActive.depth = 1;
		
		
		// This atlas starts with no texture; setStillData assigns each still's texture to its
		// material later.
		GameObject stillatlasObj = AL_RoomManager.createAtlas( (Texture)null );
		stillatlasObj.transform.parent = m_trans;
		UIAtlas stillatlas = stillatlasObj.GetComponent< UIAtlas >();
		
		//tp:0 は ダミー
		UIAtlas.Sprite still = stillatlas.addSprite( "still", new Rect( 0, 0, 0, 0 ) );
		
		//still
		GameObject stillObj = new GameObject( "still" );
		// The placeholder sprite's zero rect is replaced by imageInfo.outer before the image is
		// ever enabled.
		stillObj.transform.parent = m_trans;
		stillObj.transform.localPosition = new Vector3( 9, -10f, -3f );
		// The 216x216 scale fixes the on-screen size of the still whatever its source rect is.
		// Start does not call MakePixelPerfect on this sprite, which would replace that scale.
		stillObj.transform.localScale = new Vector3( 216f, 216f, 0f );
		m_spriteStill = stillObj.AddComponent< UISprite >();
		m_spriteStill.pivot = UIWidget.Pivot.TopLeft;
		m_spriteStill.atlas = stillatlas;
		m_spriteStill.spriteName = still.name;
		m_spriteStill.depth = 3;
		
		
		GameObject atlas2Obj = AL_RoomManager.createAtlas( atlasTexture );
		atlas2Obj.transform.parent = m_trans;
		UIAtlas atlas2 = atlas2Obj.GetComponent< UIAtlas >();
		UIAtlas.Sprite ribbon =  atlas2.addSprite( "ribbon", new Rect( 724f, 0f, 174f, 33f ) );
		
		GameObject ribbonObj = new GameObject( "ribbon" );
		ribbonObj.transform.parent = m_trans;
		ribbonObj.transform.localPosition = new Vector3( 3f, -183f, -9f );
		ribbonObj.transform.localScale = Vector3.one;
		m_spriteRibbon = ribbonObj.AddComponent< UISprite >();
		m_spriteRibbon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteRibbon.atlas = atlas2;
		m_spriteRibbon.spriteName = ribbon.name;
		m_spriteRibbon.depth = 9;
		
		GameObject atlas3Obj = AL_RoomManager.createAtlas( atlasTexture );
		atlas3Obj.transform.parent = m_trans;
		UIAtlas atlas3 = atlas3Obj.GetComponent< UIAtlas >();
		UIAtlas.Sprite newIcon =  atlas3.addSprite( "new_icon", new Rect( 934f, 963f, 90f, 61f ) );
		
		GameObject newIconObj = new GameObject( "newIcon" );
		newIconObj.transform.parent = m_trans;
		newIconObj.transform.localPosition = new Vector3( 9f, -10f, -10f );
		newIconObj.transform.localScale = Vector3.one;
		m_spriteNewIcon = newIconObj.AddComponent< UISprite >();
		m_spriteNewIcon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteNewIcon.atlas = atlas3;
		m_spriteNewIcon.spriteName = newIcon.name;
		m_spriteNewIcon.depth = 10;
		// The new icon stays off until setStillData finds an opened still whose data is marked
		// new.
		m_spriteNewIcon.enabled = false;
		
		GameObject episodesTextObj = new GameObject( "episodesText" );
		episodesTextObj.transform.parent = m_trans;
		episodesTextObj.transform.localPosition = new Vector3( 16f, -185f, -10f );
		episodesTextObj.transform.localScale = Vector3.one;
		m_episodesText = episodesTextObj.AddComponent< AL_TextView >();
		m_episodesText.defaultFontSize = 22;
		m_episodesText.defaultColor = new Color( 1.0f, 1.0f, 1.0f );
		
		GameObject titleTextObj = new GameObject( "titleText" );
		titleTextObj.transform.parent = m_trans;
		titleTextObj.transform.localPosition = new Vector3( 35f, -230f, -10f );
		titleTextObj.transform.localScale = Vector3.one;
		m_titleText = titleTextObj.AddComponent< AL_TextView >();
		m_titleText.defaultFontSize = 20;
		m_titleText.defaultColor = new Color( 0.4f , 0.4f , 0.4f );
		m_titleText.m_textLineCount = 7;
		m_titleText.defaultFontStuffRateY = 0.75f;
	}
	
	void Start()
	{
		// Sizes these sprites to their atlas rects. The still sprite is left out so its fixed
		// 216x216 scale stays.
		m_spriteStillBase.MakePixelPerfect();
		m_spriteStillBaseActive.MakePixelPerfect();
		m_spriteRibbon.MakePixelPerfect();
		m_spriteNewIcon.MakePixelPerfect();
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Hiding fades the new icon through alpha rather than enabled, so its enabled flag from
	/// setStillData survives a hide and show. Showing does not turn the collider back on; only
	/// setStillData does that.
	/// </summary>
	private bool visible
	{
		set
		{
			if( value == true )
			{
				m_spriteStillBase.enabled = true;
				// With m_stillOpened false, re-showing the tile keeps the image hidden.
				m_spriteStill.enabled = m_stillOpened;
				m_spriteRibbon.enabled = true;
				m_spriteNewIcon.alpha = 1f;
				m_episodesText.visible = true;
				m_titleText.visible = true;
			}
			else
			{
				m_spriteStillBase.enabled = false;
				m_spriteStill.enabled = false;
				m_spriteRibbon.enabled = false;
				m_spriteNewIcon.alpha = 0f;
				m_episodesText.visible = false;
				m_titleText.visible = false;
				
				// Only the hide path touches the collider, so a hidden tile cannot take clicks.
				m_buttonObj.GetComponent< BoxCollider >().enabled = false;
			}
		}
	}
	
	void OnEnable()
	{
		visible = true;
	}
	
	void OnDisable()
	{
		visible = false;
	}
	
	public GameObject buttonObj
	{
		get { return m_buttonObj; }
	}
	
	/// <summary>
	/// OnPressed may be unassigned, so the null check avoids calling an empty delegate.
	/// </summary>
	void OnClick()
	{
		if( OnPressed != null )
			OnPressed( this );
	}
	
	void OnPress()
	{
		m_spriteStillBaseActive.enabled = true;
	}
	
	void OnRelease()
	{
		m_spriteStillBaseActive.enabled = false;
	}
	
	/// <summary>
	/// When data is null, both texts are cleared and the locked branch runs whatever opened says.
	/// For example, with data present and opened false, the texts are drawn but the image is
	/// hidden, the new icon is off and the collider is disabled, so the tile shows its labels and
	/// cannot be clicked.
	/// </summary>
	public	void	setStillData( AL_AlbumStillData data, bool opened )
	{
		// Each text is cleared before drawing, so a reused tile never keeps the previous still's
		// text.
		m_episodesText.removeText();
		if( data != null )
		{
			m_episodesText.drawChara( data.type_text );
		}
		
		m_titleText.removeText();
		if( data != null )
		{
			m_titleText.drawChara( data.title );
		}
		
		if( data != null && opened == true )
		{
			AL_AlbumStillData.ImageInfo imageInfo = data.imageInfo;
			// The rect and texture change on this tile's own placeholder sprite and atlas, which
			// were created per instance in Awake. The change therefore does not affect other
			// tiles.
			m_spriteStill.GetAtlasSprite().outer = imageInfo.outer;
			m_spriteStill.atlas.spriteMaterial.mainTexture = imageInfo.texture;
			m_buttonObj.GetComponent< BoxCollider >().enabled = true;
			m_spriteNewIcon.enabled = data.isNew;
			m_stillOpened = true;
			
			m_spriteStill.enabled = true;
		}
		else
		{
			// Every part that the opened branch turns on is turned off again here, so switching a
			// tile from opened to locked leaves nothing visible from before.
			m_spriteStill.enabled = false;
			m_buttonObj.GetComponent< BoxCollider >().enabled = false;
			m_spriteNewIcon.enabled = false;
			m_stillOpened = false;
		}
		
		
	}
}
