/*
 * Builds a header panel with a background, a play button and a row made of type text followed by
 * title text, kept centred horizontally. Setting title or typeText redraws that text hidden and
 * raises a flag. Update waits until both text views report ready, lays the two texts side by side,
 * centres the row and then shows it. A play button click is forwarded to OnPlayButtonPressed, and
 * the alpha setter fades the panel together with its text and button.
 */
using UnityEngine;

public class AL_AlbumStillInfo : MonoBehaviour
{
	public delegate 	void 		pressedFunc();
	
	//プロパティ
	private	Transform				m_trans;
	private	UISprite				m_spriteBG;
	private	UISprite				m_spritePlayButton;
	private	UISprite				m_spriteDai;	// だい何話
	private	UISprite				m_spriteWa;		// わえがき
	
	private	Transform				m_textAnchor;
	
	private AL_TextView				m_typeText;
	private AL_TextView				m_titleText;
	/// <summary>
	/// Set by the title and typeText setters and cleared by Update once the row has been laid out.
	/// Either setter alone triggers a new layout.
	/// </summary>
	private bool					m_updateText;
	
	private	AL_Number				m_episodeNumber;
	private	AL_NumberSpriteInfo_EpisodesNumber m_numberInfo = new AL_NumberSpriteInfo_EpisodesNumber();
	
	public	pressedFunc				OnPlayButtonPressed;
	
	void Awake()
	{
		m_trans = gameObject.transform;
		
		Texture atlasTexture = Resources.Load( "KareRoom/kareRoom_album_event_fullscreen" ) as Texture;
		
		
		// 背景
		GameObject atlasObj = AL_RoomManager.createAtlas( atlasTexture );
		// The atlas object is hidden from the hierarchy window only; it still exists as a child
		// and feeds the background sprite.
		atlasObj.transform.parent = m_trans;
		atlasObj.hideFlags = HideFlags.HideInHierarchy;
		UIAtlas atlas = atlasObj.GetComponent< UIAtlas >();
		atlas.addSprite( "bg", new Rect( 0f, 182f, 720f, 178f ) );
		
		
		
		// だい話
		UIAtlas.Sprite dai = atlas.addSprite( "dai", new Rect( 582f, 0f, 34f, 34f ) );
		// わえがき
		UIAtlas.Sprite wa = atlas.addSprite( "wa", new Rect( 616f, 0f, 34f, 34f ) );
		
		
		
		// 背景
		GameObject bgObj = new GameObject( "bgObj" );
		// The background is placed at the panel origin with a top-left pivot; the other parts are
		// positioned relative to it.
		bgObj.transform.parent = m_trans;
		bgObj.transform.localPosition = new Vector3( 0f, 0f, 0f );
		bgObj.transform.localScale = Vector3.one;
		m_spriteBG = bgObj.AddComponent< UISprite >();
		m_spriteBG.pivot = UIWidget.Pivot.TopLeft;
		m_spriteBG.atlas = atlas;
		m_spriteBG.spriteName = "bg";
		
		// Clicks on the background are routed to a method named OnBgClick on this object.
		AL_RoomManager.addButtonComponentInChild( bgObj, gameObject, "OnBgClick" );
		
		
		GameObject atlasObj2 = AL_RoomManager.createAtlas( atlasTexture );
		atlasObj2.transform.parent = m_trans;
		atlasObj2.hideFlags = HideFlags.HideInHierarchy;
		UIAtlas atlas2 = atlasObj2.GetComponent< UIAtlas >();
		UIAtlas.Sprite playNormal = atlas2.addSprite( "scene_play_normal", new Rect( 240f, 0f, 330f, 82f ) );
		UIAtlas.Sprite playPressed = atlas2.addSprite( "scene_play_pressed", new Rect( 240f, 100f, 330f, 82f ) );

		GameObject playButtonObj = new GameObject( "playButtonObj" );
		playButtonObj.transform.parent = m_trans;
		playButtonObj.transform.localPosition = new Vector3( 197f, -77, -10f );
		playButtonObj.transform.localScale = Vector3.one;
		m_spritePlayButton = playButtonObj.AddComponent< UISprite >();
		m_spritePlayButton.pivot = UIWidget.Pivot.TopLeft;
		m_spritePlayButton.atlas = atlas2;
		m_spritePlayButton.spriteName = playNormal.name;
		
		// The image button switches between the normal and pressed sprites and sends OnPlayClick
		// here.
		AL_RoomManager.addImageButtonComponentInChild( m_spritePlayButton, gameObject, "OnPlayClick", playNormal.name, playPressed.name );
		
		Transform textOffset = new GameObject( "textOffset" ).transform;
		textOffset.parent = m_trans;
		// textOffset sits at half the virtual screen width, so it marks the centre line.
		// m_textAnchor inside it is moved left during layout to centre the row.
		textOffset.transform.localPosition = new Vector3( AL_Screen.vScreenWidth * 0.5f, -26f, -5f );
		m_textAnchor = new GameObject( "textAnchor" ).transform;
		m_textAnchor.transform.parent = textOffset;
		m_textAnchor.transform.localPosition = Vector3.zero;
		m_textAnchor.transform.localScale = Vector3.one;
		
		GameObject typeTextObj = new GameObject( "typeTextObj" );
		typeTextObj.transform.parent = m_textAnchor;
		typeTextObj.transform.localPosition = new Vector3( 0f, 0f, -5f );
		typeTextObj.transform.localScale = Vector3.one;
		m_typeText = typeTextObj.AddComponent< AL_TextView >();
		m_typeText.defaultFontSize = 32;
		m_typeText.defaultColor = new Color( 0.4f, 0.4f, 0.4f );
		// The type text stays hidden until Update has measured and placed it, so it never appears
		// unaligned.
		m_typeText.visible = false;
		
		GameObject titleTextObj = new GameObject( "titleTextObj" );
		titleTextObj.transform.parent = m_trans;
		titleTextObj.transform.parent = m_textAnchor;
		titleTextObj.transform.localPosition = new Vector3( 0f, 0f, -5f );
		titleTextObj.transform.localScale = Vector3.one;
		m_titleText = titleTextObj.AddComponent< AL_TextView >();
		m_titleText.defaultFontSize = 32;
		m_titleText.defaultColor = new Color( 0.4f, 0.4f, 0.4f );
		// Like the type text, the title stays hidden until the layout in Update has run.
		m_titleText.visible = false;
	}
	
	void Start()
	{
		m_spriteBG.MakePixelPerfect();
		m_spritePlayButton.MakePixelPerfect();
	}
	
	void Update()
	{
		// Layout waits until both views are ready; if one never becomes ready, both texts stay
		// hidden.
		if( m_updateText == true && m_titleText.isReady() == true && m_typeText.isReady() == true )
		{
			float f = 0f;
			f += m_typeText.textWidth;
			// The gap between the two texts is the width of one full-width character at the type
			// font size.
			f += AL_TextView.getCharaWidth( m_typeText.defaultFontSize, "あ" );
			m_titleText.transform.localPosition = new Vector3( f, 0f, 0f );
			f += m_titleText.textWidth;
			
			// Example: type width 100, gap 32 and title width 200 give f = 332. The title sits at
			// x = 132 and the anchor moves to -166, so the row spans -166 to 166 around the centre
			// line.
			m_textAnchor.transform.localPosition = new Vector3( -f * 0.5f, 0f, 0f );
			
			m_titleText.visible = true;
			m_typeText.visible = true;
			m_updateText = false;
		}
	}
	
	void OnPlayClick()
	{
		if( OnPlayButtonPressed != null )
			OnPlayButtonPressed();
	}
	
	public	string	title
	{
		// Redrawing hides the title until the next layout pass has placed it.
		set	{
			m_titleText.removeText();
			m_titleText.drawChara( value );
			m_titleText.visible = false;
			m_updateText = true;
		}
	}
	
	public	string	typeText
	{
		set	{
			m_typeText.removeText();
			m_typeText.drawChara( value );
			m_typeText.visible = false;
			m_updateText = true;
		}
	}
	
	/// <summary>
	/// A UIPanel on this object is optional. The texts and play button are also set directly, so
	/// they follow the value even without a panel.
	/// </summary>
	public	float	alpha
	{
		set	{
			UIPanel panel = GetComponent<UIPanel>();
			if( panel != null )
				panel.alpha = value;
			
			m_typeText.baseAlpha = value;
			m_titleText.baseAlpha = value;
			m_spritePlayButton.alpha = value;
		}
	}

	/// <summary>
	/// Registers digit sprite names 0 to 9 and a comma name. Digits are 24x32 and start at x 650,
	/// and the comma gets a zero size.
	/// </summary>
	private class AL_NumberSpriteInfo_EpisodesNumber : AL_NumberSpriteInfo
	{
		protected override void init()
		{
			for( int i = 0; i < 10; i++ )
			{
				setNumberSpriteName( i, "AL_NumberSpriteInfo_EpisodesNumber" + i );
			}
			setCommaSpriteName( "AL_NumberSpriteInfo_EpisodesNumber_comma" );
			
			m_startNumberPos.Set(	650f,	0.0f );
			m_numberSize.Set(		24f,	32f );
			m_startCommaPos.Set(	0.0f,	0.0f );
			m_commaSize.Set(		0.0f,	0.0f );
		}
	}
}
