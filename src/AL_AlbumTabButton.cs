/*
 * Draws one album tab: a button sprite with normal, selected and pressed looks, a count over a
 * maximum shown as two three-digit numbers, and a hidden new icon. Awake creates the atlas.
 * createTabButton then fills that atlas for the given type and builds every child object, so it
 * must run before Start and before any setter here is used. Clicks reach OnClick, which hands the
 * tab to OnPressed, while press and release only change the look of an unselected tab. The select
 * property is where the lasting look is set.
 */
using UnityEngine;






public class AL_AlbumTabButton : MonoBehaviour
{
    private Transform               m_trans;
	private UIAtlas					m_atlas;

	private UISprite				m_spriteButton;
	private UISprite				m_spriteNewIcon;
	
	private AL_Number				m_numberBunshi;		// 분자
	private AL_Number				m_numberBunbo;		// 분모

	public delegate	void			pressedFunc( AL_AlbumTabButton obj );
	public pressedFunc				OnPressed;
	
	/// <summary>
	/// Kept in step with the sprite by the select setter; OnPress and OnRelease read it but never
	/// change it.
	/// </summary>
	private bool					m_select			= false;
	/// <summary>
	/// Index 0 is normal, 1 selected and 2 pressed, all filled by createTabButton.
	/// </summary>
	private string[]				m_spriteNames		 = new string [ 3 ];

	void	Awake()
	{
		// 자신.
        m_trans = this.gameObject.transform;

		// Atlas 준비.
		GameObject			atlasObj = new GameObject( "atlasObj");
		atlasObj.hideFlags	= HideFlags.HideAndDontSave;
		atlasObj.transform.parent = m_trans;
		atlasObj.transform.localPosition = Vector3.zero;
		atlasObj.transform.localScale = Vector3.one;
		
		m_atlas	= atlasObj.AddComponent< UIAtlas >();
		m_atlas.spriteMaterial				= new Material( Shader.Find( "AL_Base" ) );
	}

	void	Start()
	{
		m_spriteButton.MakePixelPerfect();
	}

	void	Update()
	{
	}

	/// <summary>
	/// Returns false without creating any object if the type matches none of the four cases or any
	/// sprite comes back null. Normal sprites lie on the row at y 7 and selected ones on the row at
	/// y 92, 181 apart in x (0, 181, 362, 543). Pressed sprites lie in one column at x 740, 85
	/// apart in y (387, 472, 557, 642).
	/// </summary>
	public bool	createTabButton( AL_AlbumSwichingTab.BUTTON_TYPE type, AL_NumberSpriteInfo normal_info, AL_NumberSpriteInfo select_info, Texture texture )
	{
		UIAtlas.Sprite buttonN_sprite = null;
		UIAtlas.Sprite buttonA_sprite = null;
		UIAtlas.Sprite buttonP_sprite = null;
		switch ( type )
		{
		case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_STORY:
			buttonN_sprite = m_atlas.addSprite( "e_still_story_normal",		  new Rect( 0f,	  7f, 180f, 84f ) );
			buttonA_sprite = m_atlas.addSprite( "e_still_story_select",		  new Rect( 0f,	 92f, 180f, 84f ) );
			buttonP_sprite = m_atlas.addSprite( "e_still_story_pressed",	  new Rect( 740f, 387f, 180f, 84f ) );
			break;
		case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_STILL_QUEST_GACHA:
			buttonN_sprite = m_atlas.addSprite( "e_still_questgacha_normal",  new Rect( 181f,   7f, 180f, 84f ) );
			buttonA_sprite = m_atlas.addSprite( "e_still_questgacha_select",  new Rect( 181f,  92f, 180f, 84f ) );
			buttonP_sprite = m_atlas.addSprite( "e_still_questgacha_pressed", new Rect( 740f, 472f, 180f, 84f ) );
			break;
		case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_STORY:
			buttonN_sprite = m_atlas.addSprite( "e_voice_story_normal",		  new Rect( 362f,   7f, 180f, 84f ) );
			buttonA_sprite = m_atlas.addSprite( "e_voice_story_select",		  new Rect( 362f,  92f, 180f, 84f ) );
			buttonP_sprite = m_atlas.addSprite( "e_voice_story_pressed",	  new Rect( 740f, 557f, 180f, 84f ) );
			break;
		case AL_AlbumSwichingTab.BUTTON_TYPE.EVENT_VOICE_QUEST_GACHA:
			buttonN_sprite = m_atlas.addSprite( "e_voice_questgacha_normal",  new Rect( 543f,   7f, 180f, 84f ) );
			buttonA_sprite = m_atlas.addSprite( "e_voice_questgacha_select",  new Rect( 543f,  92f, 180f, 84f ) );
			buttonP_sprite = m_atlas.addSprite( "e_voice_questgacha_pressed", new Rect( 740f, 642f, 180f, 84f ) );
			break;
		}

		if ( buttonN_sprite == null || buttonA_sprite == null || buttonP_sprite == null )
		{
			return false;
		}

		// The texture is set only once the sprites are known to exist; the number displays below
		// load from this same texture.
		m_atlas.spriteMaterial.mainTexture	= texture;

		
		// Button.
		GameObject			objButton = new GameObject( "BUTTON:"+type.ToString() );
		objButton.transform.parent		= m_trans;
		objButton.transform.localPosition = Vector3.zero;
		objButton.transform.localScale	= Vector3.one;
		
		m_spriteButton					= objButton.AddComponent< UISprite >();
		m_spriteButton.pivot			= UIWidget.Pivot.TopLeft;
		m_spriteButton.atlas			= m_atlas;
		m_spriteButton.spriteName		= buttonN_sprite.name;

		// The returned child holds the collider, and OnClick is sent to this object. The press and
		// release messages below are added to that same child.
		GameObject objCollider	= AL_RoomManager.addButtonComponentInChild( objButton, this.gameObject, "OnClick" );

		// Press
		UIButtonMessage buttonMessage		= objCollider.AddComponent< UIButtonMessage >();
		// Press and release only show the pressed look while the tab is held; the selection itself
		// arrives through OnClick and OnPressed.
		buttonMessage.trigger				= UIButtonMessage.Trigger.OnPress;
		buttonMessage.functionName			= "OnPress";
		buttonMessage.target				= this.gameObject;

		// Release
		UIButtonMessage buttonMessage2		= objCollider.AddComponent< UIButtonMessage >();
		buttonMessage2.trigger				= UIButtonMessage.Trigger.OnRelease;
		buttonMessage2.functionName			= "OnRelease";
		buttonMessage2.target				= this.gameObject;
		

		m_spriteNames[ 0 ]					= buttonN_sprite.name;
		m_spriteNames[ 1 ]					= buttonA_sprite.name;
		m_spriteNames[ 2 ]					= buttonP_sprite.name;
		


		// -- Number (분모)
		GameObject objNumberBunbo				= new GameObject( "numberBunbo" );
		objNumberBunbo.transform.parent			= m_trans;
		m_numberBunbo							= objNumberBunbo.AddComponent< AL_Number >();
		m_numberBunbo.init( 3 );

		m_numberBunbo.loadFromNumberSpriteInfo( normal_info, m_atlas.spriteMaterial.mainTexture );
		m_numberBunbo.addSelectNumberSpriteInfo( select_info );
		
		// The denominator starts at x 93 and the numerator is right-pivoted at x 73, so the
		// numerator ends just left of the denominator. Both start at 0.
		m_numberBunbo.position					= new Vector3( 93f, -60f, -5f );
		m_numberBunbo.number					= 0;
		
		// -- Number (분자)
		GameObject objNumberBunshi				= new GameObject( "numberBunshi" );
		objNumberBunshi.transform.parent		= m_trans;
		m_numberBunshi							= objNumberBunshi.AddComponent< AL_Number >();
		m_numberBunshi.init( 3 );
		
		m_numberBunshi.loadFromNumberSpriteInfo( normal_info, m_atlas.spriteMaterial.mainTexture );
		m_numberBunshi.addSelectNumberSpriteInfo( select_info );
		
		m_numberBunshi.position					= new Vector3( 73f, -60f, -5f );
		m_numberBunshi.number					= 0;
		m_numberBunshi.pivot					= AL_Number.Pivot.Right;

		// New Icon.
		GameObject objKareRoomAtlas = AL_RoomManager.createAtlas( texture );
		objKareRoomAtlas.transform.parent = m_trans;
		UIAtlas kareRoomAtlas = objKareRoomAtlas.GetComponent< UIAtlas >();

		UIAtlas.Sprite buttonNew_sprite = kareRoomAtlas.addSprite( "sprite_new_icon",  new Rect( 934f, 963f, 90f, 60f ) );

		GameObject objNewIcon				= new GameObject( "newIcon" );
		objNewIcon.transform.parent			= m_trans;
		// y is 3 + 6 = 9 and z is -10; the icon stays disabled until newIcon is set.
		objNewIcon.transform.localPosition  = new Vector3( 92f, 3f+6f, -10f );
		objNewIcon.transform.localScale		= Vector3.one;

		m_spriteNewIcon						= objNewIcon.AddComponent< UISprite >();
		m_spriteNewIcon.pivot				= UIWidget.Pivot.TopLeft;
		m_spriteNewIcon.atlas				= kareRoomAtlas;
		m_spriteNewIcon.spriteName			= buttonNew_sprite.name;
		m_spriteNewIcon.MakePixelPerfect();
		m_spriteNewIcon.enabled = false;

		return true;
	}

	public bool		select
	{
		get { return m_select; }
		set
		{
			// Picks sprite index 1 when selected and 0 otherwise, then passes the flag to every
			// AL_Number under this tab, which includes both count displays.
			m_select					= value;
			m_spriteButton.spriteName	= m_spriteNames[ m_select ? 1 : 0 ];
			AL_Number[]	numbers	= m_trans.GetComponentsInChildren< AL_Number >();
			for ( int i = 0; i < numbers.Length; ++i )
			{
				numbers[i].select		= m_select;
			}
		}
	}

	/* private : event.
	 */
	private void	OnClick()
	{
		// Hands this tab to the owner, which decides the selection; nothing happens here if no
		// handler is set.
		if ( OnPressed != null )
		{
			OnPressed( this );
		}
	}

	private void	OnPress()
	{
		// A selected tab keeps its selected look while pressed; only an unselected tab shows the
		// pressed sprite and selected digits.
		if ( !m_select )
		{
			m_spriteButton.spriteName	= m_spriteNames[ 2 ];
			AL_Number[]	numbers	= m_trans.GetComponentsInChildren< AL_Number >();
			for ( int i = 0; i < numbers.Length; ++i )
			{
				numbers[i].select		= true;
			}
		}
	}
	
	void	OnRelease()
	{
		// Restores the normal look only if the tab is still unselected; a tab selected by then
		// keeps its selected look.
		if ( !m_select )
		{
			m_spriteButton.spriteName	= m_spriteNames[ 0 ];
			AL_Number[]	numbers	= m_trans.GetComponentsInChildren< AL_Number >();
			for ( int i = 0; i < numbers.Length; ++i )
			{
				numbers[i].select		= false;
			}
		}
	}

	/* public : accessor.
	 */
	public int		numberCount
	{
		set
		{
			// Sets the numerator. Like numberMaxCount and newIcon, it has no getter and needs
			// createTabButton to have run first.
			m_numberBunshi.number = value;
		}
	}

	public int		numberMaxCount
	{
		set
		{
			// Sets the denominator shown after the count.
			m_numberBunbo.number = value;
		}
	}

	public bool		newIcon
	{
		set
		{
			// Only toggles visibility; the icon's sprite and place are fixed in createTabButton.
			m_spriteNewIcon.enabled	= value;
		}
	}
}
