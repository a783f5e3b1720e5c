/*
 * Builds a strip of four album tabs with a 6-pixel bar above and below them, and reports when the
 * selected tab changes. Awake first creates one atlas for the two bars. It then adds one
 * AL_AlbumTabButton per BUTTON_TYPE, gives each the shared number sprite infos and the same
 * texture, and points every button's OnPressed back at tabButtonPressed. A button's index in
 * m_buttonTabs is its enum value, and activeTab relies on that in both directions. Owners move the
 * strip through position and depth, which Update copies to the transform every frame.
 */
using UnityEngine;






public class AL_AlbumSwichingTab : MonoBehaviour
{
	/// <summary>
	/// Values 0 to 3 double as indexes into m_buttonTabs, so this order must match the order the
	/// buttons are stored in Awake.
	/// </summary>
	public enum BUTTON_TYPE
	{
		EVENT_STILL_STORY,
		EVENT_STILL_QUEST_GACHA,
		EVENT_VOICE_STORY,
		EVENT_VOICE_QUEST_GACHA,
	};

    private Transform				m_trans;
	private UIAtlas					m_atlas;

	private UISprite				m_spriteHeader;
	private UISprite				m_spriteFooter;

	public delegate	void			tabButtonFunc( BUTTON_TYPE type );
	/// <summary>
	/// Raised only from tabButtonPressed, with the newly selected type; setting activeTab does not
	/// raise it.
	/// </summary>
	public tabButtonFunc			OnTabButtonChanged;		

	/// <summary>
	/// Holds x and y from position and z from depth. Update writes it to localPosition every frame,
	/// so direct changes to the transform's position are overwritten.
	/// </summary>
	private Vector3					m_position			 = Vector3.zero;
	/// <summary>
	/// Four slots, one per BUTTON_TYPE value, all filled in Awake.
	/// </summary>
	private AL_AlbumTabButton[]		m_buttonTabs		 = new AL_AlbumTabButton[ 4 ];

	/// <summary>
	/// Both infos are handed to every tab button, so all four number displays share the same digit
	/// sprites.
	/// </summary>
	private AL_NumberSpriteInfo_Normal		m_numberInfoNormal	= new AL_NumberSpriteInfo_Normal();
	private AL_NumberSpriteInfo_Select		m_numberInfoSelect	= new AL_NumberSpriteInfo_Select();

	/// <summary>
	/// Names the ten digit sprites by appending the digit to a fixed prefix, so digit 7 becomes
	/// AL_NumberSpriteInfo_Normal7. It also sets the comma's position and size to zero.
	/// </summary>
	class AL_NumberSpriteInfo_Normal : AL_NumberSpriteInfo
	{
		protected override void init()
		{
			for ( int i = 0; i < 10; ++i )
			{
				setNumberSpriteName( i, "AL_NumberSpriteInfo_Normal" + i.ToString() );
			}
			setCommaSpriteName( "AL_NumberSpriteInfo_Normal_comma" );

			m_startNumberPos.Set( 900f, 0f );
			m_numberSize.Set( 12f, 15f );
			m_startCommaPos.Set( 0f, 0f );
			m_commaSize.Set( 0f, 0f );
		}
	}

	/// <summary>
	/// Same as the normal set except for the sprite name prefix and a start y of 16 instead of 0.
	/// </summary>
	class AL_NumberSpriteInfo_Select : AL_NumberSpriteInfo
	{
		protected override void init()
		{
			for ( int i = 0; i < 10; ++i )
			{
				setNumberSpriteName( i, "AL_NumberSpriteInfo_Select" + i.ToString() );
			}
			setCommaSpriteName( "AL_NumberSpriteInfo_Select_comma" );

			m_startNumberPos.Set( 900f, 16f );
			m_numberSize.Set( 12f, 15f );
			m_startCommaPos.Set( 0f, 0f );
			m_commaSize.Set( 0f, 0f );
		}
	}

	/// <summary>
	/// Order matters here. The atlas must exist before the header and footer sprites use it, and
	/// all four buttons must exist before activeTab is set at the end, because its setter touches
	/// every slot.
	/// </summary>
	void	Awake()
	{
        m_trans = this.gameObject.transform;
		m_trans.localPosition = Vector3.zero;
		m_trans.localScale	= Vector3.one;


		// Atlas.
		GameObject			atlasObj = new GameObject( "atlasObj");
		// Keeps the helper atlas object out of the hierarchy and out of saved scenes.
		atlasObj.hideFlags	= HideFlags.HideAndDontSave;
		atlasObj.transform.parent = m_trans;
		atlasObj.transform.localPosition = Vector3.zero;
		atlasObj.transform.localScale = Vector3.one;

		m_atlas	= atlasObj.AddComponent< UIAtlas >();
		m_atlas.spriteMaterial				= new Material( Shader.Find( "AL_Base" ) );

		// Header and footer both use this one 720 by 6 rectangle; the texture is assigned after
		// the rectangle is registered.
		m_atlas.addSprite( "buttonHeader_Footer", new Rect( 0f, 0f, 720f, 6f ) );
		m_atlas.spriteMaterial.mainTexture	= Resources.Load( "KareRoom/kareRoom_album" ) as Texture;

		// Header.
		GameObject			objHeader = new GameObject( "headerObj");
		objHeader.transform.parent		= m_trans;
		objHeader.transform.localPosition = new Vector3( 0f, 0f, 0f );
		objHeader.transform.localScale	= Vector3.one;

		m_spriteHeader					= objHeader.AddComponent< UISprite >();
		m_spriteHeader.pivot			= UIWidget.Pivot.TopLeft;
		m_spriteHeader.atlas			= m_atlas;
		m_spriteHeader.spriteName		= "buttonHeader_Footer";

		// Footer.
		GameObject			objFooter = new GameObject( "footerObj" );
		objFooter.transform.parent		= m_trans;
		// The footer sits below the 6-pixel header and the 84-pixel tab row: y = -(6 + 84) = -90.
		objFooter.transform.localPosition = new Vector3( 0f, -(6f + 84f), 0f );
		objFooter.transform.localScale	= Vector3.one;

		m_spriteFooter					= objFooter.AddComponent< UISprite >();
		m_spriteFooter.pivot			= UIWidget.Pivot.TopLeft;
		m_spriteFooter.atlas			= m_atlas;
		m_spriteFooter.spriteName		= "buttonHeader_Footer";



		// Each tab is 180 wide, so the four tabs sit at x 0, 180, 360 and 540 and together span
		// 720, the bar width. They start at y -6, just under the header.
		float buttonInterval = 180f;


		GameObject objEventStillStory = new GameObject( "e_still_story" );
		objEventStillStory.transform.parent = m_trans;
		objEventStillStory.transform.localPosition = new Vector3( buttonInterval * 0f, -6f, 0f );
		objEventStillStory.transform.localScale	= Vector3.one;

		// On an active object, AddComponent runs the button's Awake at once, and that Awake
		// creates the atlas createTabButton adds its sprites to.
		m_buttonTabs[ 0 ]				= objEventStillStory.AddComponent< AL_AlbumTabButton >();
		m_buttonTabs[ 0 ].createTabButton( BUTTON_TYPE.EVENT_STILL_STORY, m_numberInfoNormal, m_numberInfoSelect, m_atlas.spriteMaterial.mainTexture );
		m_buttonTabs[ 0 ].OnPressed		= tabButtonPressed;
		
		GameObject objEventStillStoryEx = new GameObject( "e_still_questgacha" );
		objEventStillStoryEx.transform.parent = m_trans;
		objEventStillStoryEx.transform.localPosition = new Vector3( buttonInterval * 1f, -6f, 0f );
		objEventStillStoryEx.transform.localScale	= Vector3.one;
		
		m_buttonTabs[ 1 ]				= objEventStillStoryEx.AddComponent< AL_AlbumTabButton >();
		m_buttonTabs[ 1 ].createTabButton( BUTTON_TYPE.EVENT_STILL_QUEST_GACHA, m_numberInfoNormal, m_numberInfoSelect, m_atlas.spriteMaterial.mainTexture );
		m_buttonTabs[ 1 ].OnPressed		= tabButtonPressed;

		GameObject objEventVoiceStory = new GameObject( "e_voice_story" );
		objEventVoiceStory.transform.parent = m_trans;
		objEventVoiceStory.transform.localPosition = new Vector3( buttonInterval * 2f, -6f, 0f );
		objEventVoiceStory.transform.localScale	= Vector3.one;
		
		m_buttonTabs[ 2 ]				= objEventVoiceStory.AddComponent< AL_AlbumTabButton >();
		m_buttonTabs[ 2 ].createTabButton( BUTTON_TYPE.EVENT_VOICE_STORY, m_numberInfoNormal, m_numberInfoSelect, m_atlas.spriteMaterial.mainTexture );
		m_buttonTabs[ 2 ].OnPressed		= tabButtonPressed;

		GameObject objEventVoiceStoryEx = new GameObject( "e_voice_questgacha" );
		objEventVoiceStoryEx.transform.parent = m_trans;
		objEventVoiceStoryEx.transform.localPosition = new Vector3( buttonInterval * 3f, -6f, 0f );
		objEventVoiceStoryEx.transform.localScale	= Vector3.one;
		
		m_buttonTabs[ 3 ]				= objEventVoiceStoryEx.AddComponent< AL_AlbumTabButton >();
		m_buttonTabs[ 3 ].createTabButton( BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA, m_numberInfoNormal, m_numberInfoSelect, m_atlas.spriteMaterial.mainTexture );
		m_buttonTabs[ 3 ].OnPressed		= tabButtonPressed;


		// Starts with the first tab selected, without raising OnTabButtonChanged.
		activeTab	= BUTTON_TYPE.EVENT_STILL_STORY;
	}

	void	Start()
	{
		// Sizes the header and footer to their 720 by 6 atlas rectangle.
		m_spriteHeader.MakePixelPerfect();
		m_spriteFooter.MakePixelPerfect();
	}

	void	Update()
	{
		m_trans.localPosition = m_position;
	}

	/* public : accessor.
	 */
	public Vector2	position
	{
		// Only x and y are exposed here; z is reached separately through depth.
		get	{ return new Vector2( m_position.x, m_position.y ); }
		set	{ m_position.x = value.x; m_position.y = value.y; }
	}
	public float	depth
	{
		get	{ return m_position.z; }
		set	{ m_position.z = value; }
	}

	/// <summary>
	/// Pressing the tab that is already selected does nothing and raises no event. Otherwise every
	/// other tab is cleared before the pressed one is selected. The event then receives activeTab,
	/// which reads the type back from the select flags; for example, pressing m_buttonTabs[2]
	/// reports EVENT_VOICE_STORY.
	/// </summary>
	private void	tabButtonPressed( AL_AlbumTabButton button )
	{
		if ( button.select )
		{
			return;
		}
		for ( int i = 0; i < m_buttonTabs.Length; ++i )
		{
			if ( m_buttonTabs[i] != button )
			{
				m_buttonTabs[i].select	= false;
			}
		}
		button.select	= true;

		if ( OnTabButtonChanged != null )
		{
			OnTabButtonChanged(activeTab);
		}
	}

	public BUTTON_TYPE	activeTab
	{
		get
		{
			// Falls back to EVENT_STILL_STORY when no tab is selected. If several were selected,
			// the highest index would win, because the loop keeps overwriting type.
			BUTTON_TYPE type = BUTTON_TYPE.EVENT_STILL_STORY;
			for ( int i = 0; i < m_buttonTabs.Length; ++i )
			{
				if ( m_buttonTabs[i].select )
				{
					type = (BUTTON_TYPE)i;
				}
			}
			return type;
		}
		set
		{
			// A value outside 0 to 3 throws from the array index. Unlike tabButtonPressed, this
			// also reselects a tab that is already selected, refreshing its sprites, and it never
			// raises OnTabButtonChanged.
			AL_AlbumTabButton button = m_buttonTabs[(int)value];
			for ( int i = 0; i < m_buttonTabs.Length; ++i )
			{
				if ( m_buttonTabs[i] != button )
				{
					m_buttonTabs[i].select	= false;
				}
			}
			button.select = true;
		}
	}
	
	public AL_AlbumTabButton getTabButton( BUTTON_TYPE type )
	{
		// Lets callers reach a button to set its counts or its new icon; the cast has the same 0
		// to 3 range as activeTab.
		return m_buttonTabs[ (int)type ];
	}

}
