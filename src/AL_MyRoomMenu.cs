/*
 * Builds a slide-down side menu with four entries (closet, item, mail, collection) and a tab that
 * opens and closes it. Awake creates a clipped UIPanel, one shared atlas with no texture yet, and
 * the entries under a common root. Start positions them, registers the atlas regions and starts
 * closed. Button releases reach private handlers through UIButtonMessage, and those handlers
 * invoke the public callbacks. A tab press flips the open flag and starts an eased slide of the
 * root that Update advances each frame; setTextureFromPath supplies the atlas texture.
 */
using UnityEngine;

public class AL_MyRoomMenu: MonoBehaviour
{
	// delegate定義
	public delegate void pressedFunc();
	public pressedFunc	onButtonClosetPressed;
	public pressedFunc	onButtonItemPressed;
	public pressedFunc	onButtonMailPressed;
	public pressedFunc	onButtonCollectionPressed;
	public pressedFunc	onButtonMenuTabPressed;

	private Transform		m_trans				= null;
	private GameObject		m_atlasObj			= null;
	private UIAtlas			m_atlas				= null;
	
	private GameObject		m_menu_Root				= null;
	
	private GameObject		m_menu_ClosetObj		= null;
	private GameObject		m_menu_ItemObj			= null;
	private GameObject		m_menu_mailObj			= null;
	private GameObject		m_menu_CollectionObj	= null;
	private GameObject		m_menu_TabObj			= null;
	
	private UISprite		m_menu_ClosetSprite		= null;
	private UISprite		m_menu_ItemSprite		= null;
	private UISprite		m_menu_mailSprite		= null;
	private UISprite		m_menu_CollectionSprite	= null;

	// メニューの座標
	private Vector3			m_closePos	= Vector3.zero;
	/// <summary>
	/// Root y for each state. Closing raises the root by 560, the tab's local offset, so the tab
	/// lands at the top of the clip area.
	/// </summary>
	private Vector3			m_openPos	= Vector3.zero;

	// メニューの開閉処理
	private bool			m_open_flg	= true;
	/// <summary>
	/// Non-null while a slide runs. Update clears it at the end, and onMenuTabPressed ignores
	/// toggles until then.
	/// </summary>
	private AL_Line			m_line		= null;
	/// <summary>
	/// Slide duration in seconds, compared against summed Time.deltaTime.
	/// </summary>
	private float			m_animeTime	= 0.5f;
	private float			m_nowTime	= 0;



	void Awake()
	{
		m_trans		= this.gameObject.transform;
		
		// Panel
		UIPanel	panel	= this.gameObject.AddComponent<UIPanel>();
		panel.clipping	= UIDrawCall.Clipping.SoftClip;
		
		Vector2	clipSize	= new Vector2( 190.0f,688.0f );
		// Clip range is centre plus size: centre (95,-344) with size 190x688 spans x 0..190 and y
		// 0..-688 from this object's origin.
		panel.clipRange			= new Vector4( clipSize.x*0.5f, -clipSize.y*0.5f, clipSize.x, clipSize.y );
		panel.clipSoftness		= new Vector2( 0, 0 );
		
		//---
		
		// atlasを作成
		m_atlasObj						= new GameObject( "atlas" );
		m_atlasObj.transform.parent		= m_trans;
		m_atlas							= m_atlasObj.AddComponent< UIAtlas >();
		// No texture yet; setTextureFromPath assigns it.
		m_atlas.spriteMaterial			= new Material( Shader.Find( "AL_Base" ) );
		
		//---
		
		UISprite		sprite;
		GameObject		bgObj;
		// Badge position within each entry, near its right edge.
		Vector2			menuBadgeOffset	= new Vector2( 160,-3 );

		// MENU親
		m_menu_Root					= new GameObject( "root" );
		m_menu_Root.transform.parent	= m_trans;

		// CLOSET
		m_menu_ClosetObj					= new GameObject( "closet" );
		m_menu_ClosetObj.transform.parent	= m_menu_Root.transform;

		bgObj = new GameObject( "background" );
		bgObj.transform.parent				= m_menu_ClosetObj.transform;
		m_menu_ClosetSprite					= bgObj.AddComponent<UISprite>();
		m_menu_ClosetSprite.pivot			= UIWidget.Pivot.TopLeft;
		m_menu_ClosetSprite.atlas			= m_atlas;
		m_menu_ClosetSprite.depth			= 1;

		addButtonComponent( bgObj, "onMenuClosetPressed" );
		addBadgeComponent( m_menu_ClosetObj, menuBadgeOffset );


		// ITEM
		m_menu_ItemObj = new GameObject( "item" );
		m_menu_ItemObj.transform.parent		= m_menu_Root.transform;

		bgObj = new GameObject( "background" );
		bgObj.transform.parent				= m_menu_ItemObj.transform;
		m_menu_ItemSprite					= bgObj.AddComponent<UISprite>();
		m_menu_ItemSprite.pivot				= UIWidget.Pivot.TopLeft;
		m_menu_ItemSprite.atlas				= m_atlas;
		m_menu_ItemSprite.depth				= 2;

		addButtonComponent( bgObj, "onMenuItemPressed" );	
		addBadgeComponent( m_menu_ItemObj, menuBadgeOffset );


		// MAIL
		m_menu_mailObj = new GameObject( "mail" );
		m_menu_mailObj.transform.parent		= m_menu_Root.transform;

		bgObj = new GameObject( "background" );
		bgObj.transform.parent				= m_menu_mailObj.transform;
		m_menu_mailSprite					= bgObj.AddComponent<UISprite>();
		m_menu_mailSprite.pivot				= UIWidget.Pivot.TopLeft;
		m_menu_mailSprite.atlas				= m_atlas;
		m_menu_mailSprite.depth				= 3;

		addButtonComponent( bgObj, "onMenuMailPressed" );
		addBadgeComponent( m_menu_mailObj, menuBadgeOffset );


		// COLLECTION
		m_menu_CollectionObj = new GameObject( "collection" );
		m_menu_CollectionObj.transform.parent		= m_menu_Root.transform;

		bgObj = new GameObject( "background" );
		bgObj.transform.parent						= m_menu_CollectionObj.transform;
		m_menu_CollectionSprite						= bgObj.AddComponent<UISprite>();
		m_menu_CollectionSprite.pivot				= UIWidget.Pivot.TopLeft;
		m_menu_CollectionSprite.atlas				= m_atlas;
		m_menu_CollectionSprite.depth				= 4;

		addButtonComponent( bgObj, "onMenuCollectionPressed" );
		addBadgeComponent( m_menu_CollectionObj, menuBadgeOffset );


		// メニューのタブ
		m_menu_TabObj = new GameObject( "menuTab" );
		m_menu_TabObj.transform.parent		= m_menu_Root.transform;
		sprite								= m_menu_TabObj.AddComponent<UISprite>();
		sprite.pivot						= UIWidget.Pivot.TopLeft;
		sprite.atlas						= m_atlas;
		sprite.depth						= 5;
		addButtonComponent( m_menu_TabObj, "onMenuTabPressed" );	
	}

	void Start() {
		//----------------------------------------------
		// メニューの座標設定
		//----------------------------------------------
		
		m_openPos	= Vector3.zero;
		// Closed, with the root at 560: closet sits at 560, item at 420, mail at 280 and
		// collection at 140. All are above the clip top at 0 and hidden, while the tab at -560
		// lands at 0. Open, with the root at 0, the tab spans -560..-672, still inside the 688
		// clip height.
		m_closePos.Set( 0, 560, 0 );
		
		Vector3	itemScale	= new Vector3( 1,1,1 );
		
		m_menu_ClosetObj.transform.localPosition	= Vector3.zero;
		m_menu_ClosetObj.transform.localScale		= itemScale;

		// Entries are 140 apart, the height of their atlas regions.
		m_menu_ItemObj.transform.localPosition	= new Vector3( 0,-140,0 );
		m_menu_ItemObj.transform.localScale			= itemScale;

		m_menu_mailObj.transform.localPosition		= new Vector3( 0,-280,0 );
		m_menu_mailObj.transform.localScale			= itemScale;

		m_menu_CollectionObj.transform.localPosition	= new Vector3( 0,-420,0 );
		m_menu_CollectionObj.transform.localScale		= itemScale;
		
		m_menu_TabObj.transform.localPosition	= new Vector3( 0,-560,0 );
		// The tab is not made pixel perfect; this scale matches its 186x112 regions.
		m_menu_TabObj.transform.localScale		= new Vector3( 186, 112, 1 );
		
		makeMenuSprite();
		
		// Starts closed, without animation.
		setCloseMenu();
	}

	void Update()
	{
		// メニューの座標更新
		if( m_line != null )
		{
			Vector3		pos	= m_menu_Root.transform.localPosition;

			// t is computed before deltaTime is added, so the first frame of a slide uses t = 0.
			float	t	= m_nowTime/m_animeTime;
			t			= AL_Easing.getCubicOut( t,1 );

			// Floored to whole units.
			pos.y			= Mathf.FloorToInt( m_line.getValue( t ) );

			m_nowTime	+= Time.deltaTime;

			// Past the duration the root snaps to the exact endpoint. When closing, the tab
			// switches to the open sprite only now, whereas opening switched it at the press.
			if( m_nowTime >= m_animeTime )
			{
				if( m_open_flg )
				{
					pos.y	= m_openPos.y;
				}
				else
				{
					setTabSprite( true );
					pos.y	= m_closePos.y;
				}
				
				m_line	= null;
			}
			
			m_menu_Root.transform.localPosition	= pos;
		}
	}

	private void makeMenuSprite()
	{
		UIAtlas.Sprite	spr;
		
		spr	= new UIAtlas.Sprite();
		spr.name		= "menu_closet";
		// Entry regions sit in one row at y 46 (138-92), each 186 wide and 140 tall, at x 0, 186,
		// 372 and 558.
		spr.outer		= new Rect( 0,138-92,186,140 );
		m_atlas.spriteList.Add( spr );
		
		m_menu_ClosetSprite.spriteName	= spr.name;
		m_menu_ClosetSprite.MakePixelPerfect();		
	
	
		spr	= new UIAtlas.Sprite();
		spr.name		= "menu_item";
		spr.outer		= new Rect( 186,138-92,186,140 );
		m_atlas.spriteList.Add( spr );
		
		m_menu_ItemSprite.spriteName	= spr.name;
		m_menu_ItemSprite.MakePixelPerfect();		


		spr	= new UIAtlas.Sprite();
		spr.name		= "menu_mail";
		spr.outer		= new Rect( 372,138-92,186,140 );
		m_atlas.spriteList.Add( spr );

		m_menu_mailSprite.spriteName	= spr.name;
		m_menu_mailSprite.MakePixelPerfect();


		spr	= new UIAtlas.Sprite();
		spr.name		= "menu_collection";
		spr.outer		= new Rect( 558,138-92,186,140 );
		m_atlas.spriteList.Add( spr );
		
		m_menu_CollectionSprite.spriteName	= spr.name;
		m_menu_CollectionSprite.MakePixelPerfect();


		// ボタン用スプライト
		spr	= new UIAtlas.Sprite();
		spr.name		= "menu_close";
		// The two tab regions stack at x 744: menu_close at y 46 and menu_open at y 158.
		spr.outer		= new Rect( 744,46,186,112 );
		m_atlas.spriteList.Add( spr );

		// ボタン用スプライト
		spr	= new UIAtlas.Sprite();
		spr.name		= "menu_open";
		spr.outer		= new Rect( 744,158,186,112 );
		m_atlas.spriteList.Add( spr );

		// Start's setCloseMenu replaces this right afterwards with menu_open.
		m_menu_TabObj.GetComponent<UISprite>().spriteName	= "menu_close";
	}

	private void addButtonComponent( GameObject obj, string functionName )
	{
		GameObject		buttonObj	= new GameObject( "button" );
		buttonObj.transform.parent	= obj.transform;
		buttonObj.transform.localPosition	= Vector3.zero;
		buttonObj.transform.localScale		= new Vector3( 1,1,0 );

		BoxCollider		collider	= buttonObj.AddComponent< BoxCollider >();
		collider.isTrigger	= true;
		// A unit box offset by (0.5,-0.5) covers the square right and down from the origin,
		// matching the top-left pivot, so it scales with the parent.
		collider.center		= new Vector3( 0.5f,-0.5f,0 );
		collider.size		= new Vector3( 1.0f,1.0f,1.0f );

		UIButtonMessage comp	= buttonObj.AddComponent< UIButtonMessage >();
		comp.target				= this.gameObject;
		comp.functionName		= functionName;
		// Messages fire on release, not on press.
		comp.trigger			= UIButtonMessage.Trigger.OnRelease;
	}

	private void addBadgeComponent( GameObject obj, Vector2 offset )
	{
		GameObject	badgeObj		= new GameObject( "badge" );
		badgeObj.transform.parent	= obj.transform;
		badgeObj.transform.localPosition	= new Vector3( offset.x,offset.y,-1 );
		badgeObj.transform.localScale		= new Vector3( 1,1,1 );

		AL_Badge comp					= badgeObj.AddComponent< AL_Badge >();
		comp.badgeColor					= AL_Badge.Color.Red;
		// Every badge starts red with number 999.
		comp.number						= 999;
	}

	public void setTextureFromPath( string path )
	{
		// If the resource is missing, the current texture stays.
		Object	texture	= Resources.Load( path );
		if( texture != null )
		{
			m_atlas.spriteMaterial.mainTexture	= texture as Texture;
		}
	}
	
	void setOpenMenu()
	{
		// Snaps open without animation, cancelling any running slide.
		m_line	= null;
		
		m_menu_Root.transform.localPosition	= m_openPos;
		
		m_open_flg	= true;
		
		setTabSprite(false);
	}
	
	void setCloseMenu()
	{
		// Snaps closed without animation, cancelling any running slide.
		m_line	= null;
	
		m_menu_Root.transform.localPosition	= m_closePos;
		
		m_open_flg	= false;
		
		setTabSprite(true);
	}
	
	/// <summary>
	/// true selects the sprite offering to open, which is shown while the menu is closed.
	/// </summary>
	void setTabSprite( bool open )
	{
		if( open )
		{
			m_menu_TabObj.GetComponent<UISprite>().spriteName	= "menu_open";
		}
		else
		{
			m_menu_TabObj.GetComponent<UISprite>().spriteName	= "menu_close";
		}
	}
	
	//----------------------------------------------
	// Event Handler
	//----------------------------------------------
	
	void onMenuClosetPressed()
	{
		if( onButtonClosetPressed != null ){
			onButtonClosetPressed();
		}
	}

	void onMenuItemPressed()
	{
		if( onButtonItemPressed != null ){
			onButtonItemPressed();
		}
	}

	void onMenuMailPressed()
	{
		if( onButtonMailPressed != null ){
			onButtonMailPressed();
		}
	}

	void onMenuCollectionPressed()
	{
		if( onButtonCollectionPressed != null ){
			onButtonCollectionPressed();
		}
	}

	void onMenuTabPressed()
	{
		// The callback fires even during a slide; only the toggle below is skipped then.
		if( onButtonMenuTabPressed != null ){
			onButtonMenuTabPressed();
		}

		if( m_line != null ){
			return;
		}

		// Flip first, then slide from the old state's y to the new one; opening swaps the tab
		// sprite immediately.
		m_open_flg	= !m_open_flg;
		
		m_line	= new AL_Line();
		if( m_open_flg )
		{
			setTabSprite( false );
			m_line.init( m_closePos.y, m_openPos.y );
		}
		else
		{
			m_line.init( m_openPos.y, m_closePos.y );
		}
		
		m_nowTime	= 0.0f;
	}

}
