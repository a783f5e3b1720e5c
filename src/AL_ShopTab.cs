/*
 * Horizontal scrolling strip of six shop tab buttons over a background sprite. Awake builds the
 * atlas, background and buttons and selects the first. A button press moves the selection to its
 * type and then reports the type through OnTabButtonChanged.
 */
using UnityEngine;

public class AL_ShopTab : MonoBehaviour
{
	// delegate
	public delegate void changedFunc( AL_ShopTabButton.TYPE type );
	public changedFunc	OnTabButtonChanged;

	private Transform			m_trans			= null;
	private UISprite			m_spriteBG		= null;
	private AL_ScrollView		m_scrollViewComp	= null;
	private AL_ShopTabButton[]	m_buttonComps		= null;


	void Awake()
	{
		m_trans	= this.gameObject.transform;

		// テクスチャ
		Texture	texture	= Resources.Load( "shopRoom/shopRoom_shoptab" ) as Texture;


		GameObject	atlasObj	= AL_RoomManager.createAtlas( texture );
		atlasObj.hideFlags	= HideFlags.HideInHierarchy;
		atlasObj.transform.parent	= m_trans;
		UIAtlas	atlas		= atlasObj.GetComponent<UIAtlas>();

		UIAtlas.Sprite	spr;


		// 背景
		spr					= atlas.addSprite( "avatar_tab_bg", new Rect( 0,372,720,86 ) );

		GameObject backObj	= new GameObject( "spriteBgObj" );
		backObj.transform.parent			= m_trans;
		backObj.transform.localPosition	= new Vector3( 0,-82,30 );
		m_spriteBG					= backObj.AddComponent<UISprite>();
		m_spriteBG.pivot			= UIWidget.Pivot.TopLeft;
		m_spriteBG.atlas			= atlas;
		m_spriteBG.spriteName		= spr.name;
		m_spriteBG.MakePixelPerfect();


		m_scrollViewComp			= new GameObject( "scrollView" ).AddComponent< AL_ScrollView >();
		m_scrollViewComp.transform.parent	= m_trans;
		m_scrollViewComp.direction	= AL_ScrollView.ScrollDirection.X;
		m_scrollViewComp.dragEffect	= UIDraggablePanel.DragEffect.None;

		AL_ShopTabButton.TYPE[]	buttonNameArray	= new AL_ShopTabButton.TYPE[] {
			AL_ShopTabButton.TYPE.JEWEL,
			AL_ShopTabButton.TYPE.TICKET,
			AL_ShopTabButton.TYPE.COIN,
			AL_ShopTabButton.TYPE.CLOSET,
			AL_ShopTabButton.TYPE.AVATAR,
			AL_ShopTabButton.TYPE.ITEM,};

		m_buttonComps					= new AL_ShopTabButton[buttonNameArray.Length];

		for( int i=0; i<buttonNameArray.Length; ++i )
		{
			m_buttonComps[i]			= new GameObject( "button:" + i ).AddComponent< AL_ShopTabButton >();
			m_buttonComps[i].type		= buttonNameArray[i];
			m_buttonComps[i].OnPressed	= OnButtonClick;

			m_scrollViewComp.addObject( m_buttonComps[i].gameObject );
			
			// Buttons are 120 apart, at x 0 to 600. Position is assigned after addObject, so it is
			// relative to the parent the object has at that point.
			m_buttonComps[i].transform.localPosition	= new Vector3( 0 + i*120, 0, -1 );
			m_buttonComps[i].transform.localScale		= Vector3.one;
		}
	

		//----------------------------------------------
	
		selectIndex	= 0;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	//------------------
	//---event handler--
	//------------------

	private void OnButtonClick( AL_ShopTabButton button )
	{
		// Selection changes before the callback, so handlers reading selectType see the new tab.
		selectType	= button.type;	
		
		if( OnTabButtonChanged != null ){
			OnTabButtonChanged( button.type );
		}
	}

	//------------------
	//---public func----
	//------------------

	public int height {
		// Fixed value, not derived from the sprites.
		get { return 92; }
	}

	public int selectIndex
	{
		set
		{
			// Selects only the button at that index; an index outside 0..5 deselects all.
			int	index	= value;
			for( int i=0; i<m_buttonComps.Length; ++i )
			{
				if( i == index )
				{
					m_buttonComps[i].select	= true;
				}
				else
				{
					m_buttonComps[i].select	= false;
				}
			}
		}
	}

	public AL_ShopTabButton.TYPE selectType
	{
		get
		{
			// Returns the first selected button's type, or JEWEL when none is selected.
			for( int i=0; i<m_buttonComps.Length; ++i )
			{
				if( m_buttonComps[i].select ){
					return m_buttonComps[i].type;
				}
			}
			return AL_ShopTabButton.TYPE.JEWEL;
		}
		
		set
		{
			// Selects each button of that type and deselects the rest.
			AL_ShopTabButton.TYPE	type	= value;
			for( int i=0; i<m_buttonComps.Length; ++i )
			{
				if( m_buttonComps[i].type == type )
				{
					m_buttonComps[i].select	= true;
				}
				else
				{
					m_buttonComps[i].select	= false;
				}
			}
		}
	}
}
