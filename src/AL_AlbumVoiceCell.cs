/*
 * Draws one row of the voice album, with play and stop buttons, a ribbon, two text lines and a new
 * icon, and tracks whether the row is unlocked and playing. Awake builds every child and leaves
 * the row in the not-playing look. opened then switches between a locked look, with hidden buttons
 * and disabled colliders, and an unlocked look. playing only takes effect while opened is true; it
 * swaps the visible button and its collider, the background and the ribbon. Clicks on the row,
 * play or stop change playing and then call the matching delegate, all gated by one static wait
 * shared by every cell.
 */
using UnityEngine;
using System;






public class AL_AlbumVoiceCell : AL_UIObject
{
    private Transform               m_trans;
    
	private UISprite				m_spriteBG;
	private UISprite				m_spriteRibonn;
	private UISprite				m_spritePlayButton;
	private UISprite				m_spriteStopButton;
	private UISprite				m_spriteNewIcon;

	private AL_TextView				m_episodesText;
	private AL_TextView				m_titleText;

	// /KareRoom/kareRoom_albumから流用
	private UIAtlas.Sprite			m_bg_n_sprite;
	private UIAtlas.Sprite			m_bg_p_sprite;
	private UIAtlas.Sprite			m_bg_l_sprite;

	private UIAtlas.Sprite			m_ribbon_n_sprite;
	private UIAtlas.Sprite			m_ribbon_p_sprite;

	private UIAtlas					m_base_Atlas;
	private UIAtlas					m_ribon_Atlas;

	/// <summary>
	/// Gates the playing setter; stays false until opened is set.
	/// </summary>
	private bool					m_opened;
	/// <summary>
	/// Shared by all cells, so one accepted click blocks clicks on every row. Each accepted click
	/// sets it to 6, and only decKeyWait lowers it, one step per call and never below 0. This class
	/// never calls decKeyWait itself, so six calls from the owner are needed before the next click
	/// counts.
	/// </summary>
	private static int s_keyWait;
	public  static void decKeyWait(){
		if(s_keyWait > 0){
			s_keyWait--;
		}
	}
	private static void setKeyWait(){
		s_keyWait = 6;
	}

	private GameObject				m_buttonObj;


	public delegate	void			pressedFunc( AL_AlbumVoiceCell obj );
	public pressedFunc				OnPressed;
	public pressedFunc				OnPlayButtonPressed;
	public pressedFunc				OnStopButtonPressed;

	void	Awake()
	{
        m_trans = this.gameObject.transform;

		UIAtlas.Sprite play_n_sprite;
		UIAtlas.Sprite play_p_sprite;
		UIAtlas.Sprite play_s_sprite;
		UIAtlas.Sprite play_t_sprite;
		UIAtlas.Sprite new_a_sprite;
		
		// With no atlas yet, loads the texture and registers every sprite; otherwise the same
		// names are looked up in the existing atlas.
		if ( m_base_Atlas == null )
		{
			Texture kareRoomAtlasTexture	= Resources.Load( "KareRoom/kareRoom_album" ) as Texture;
			
			GameObject objKareRoomAtlas		= AL_RoomManager.createAtlas( kareRoomAtlasTexture );
			objKareRoomAtlas.transform.parent = m_trans;
			objKareRoomAtlas.hideFlags		= HideFlags.HideAndDontSave;
			
			UIAtlas kareRoomAtlas			= objKareRoomAtlas.GetComponent< UIAtlas >();
			m_bg_n_sprite					= kareRoomAtlas.addSprite( "cell_bg",        new Rect(   0f, 347f, 720f, 118f ) );
			m_bg_p_sprite					= kareRoomAtlas.addSprite( "cell_bg_playing",new Rect(   0f, 585f, 720f, 118f ) );
			m_bg_l_sprite					= kareRoomAtlas.addSprite( "cell_bg_lock",   new Rect(   0f, 466f, 720f, 118f ) );
			
			play_n_sprite					= kareRoomAtlas.addSprite( "play_normal",	 new Rect( 817f,  68f,  92f,  80f ) );
			play_p_sprite					= kareRoomAtlas.addSprite( "play_pressed",	 new Rect( 817f, 148f,  92f,  80f ) );
			play_s_sprite					= kareRoomAtlas.addSprite( "stop_normal",	 new Rect( 725f,  68f,  92f,  80f ) );
			play_t_sprite					= kareRoomAtlas.addSprite( "stop_pressed",	 new Rect( 725f, 148f,  92f,  80f ) );
			new_a_sprite					= kareRoomAtlas.addSprite( "newIcon",		 new Rect( 933f, 959f,  90f,  61f ) );
			
			m_base_Atlas					= kareRoomAtlas;
		}
		else
		{
			m_bg_n_sprite					= m_base_Atlas.GetSprite( "cell_bg" );
			m_bg_p_sprite					= m_base_Atlas.GetSprite( "cell_bg_playing" );
			m_bg_l_sprite					= m_base_Atlas.GetSprite( "cell_bg_lock" );

			play_n_sprite					= m_base_Atlas.GetSprite( "play_normal" );
			play_p_sprite					= m_base_Atlas.GetSprite( "play_pressed" );
			play_s_sprite					= m_base_Atlas.GetSprite( "stop_normal" );
			play_t_sprite					= m_base_Atlas.GetSprite( "stop_pressed" );
			new_a_sprite					= m_base_Atlas.GetSprite( "newIcon" );
		}
	
		// -- Object.
		GameObject objCellBG				= new GameObject( "cellBG" );
		objCellBG.transform.parent			= m_trans;
		objCellBG.transform.localPosition = Vector3.zero;
		objCellBG.transform.localScale		= Vector3.one;

		m_spriteBG							= objCellBG.AddComponent< UISprite >();
		m_spriteBG.pivot					= UIWidget.Pivot.TopLeft;
		m_spriteBG.atlas					= m_base_Atlas;
		m_spriteBG.spriteName				= m_bg_n_sprite.name;

		// Clicks on the background reach OnClick. The returned object carries the BoxCollider that
		// opened turns on and off.
		m_buttonObj							= AL_RoomManager.addButtonComponentInChild( objCellBG, this.gameObject, "OnClick" );


		// The ribbon gets a second atlas over the same texture, holding its two 174 by 32 sprites.
		if ( m_ribon_Atlas == null )
		{
			Texture kareRoomAtlasTexture	= Resources.Load( "KareRoom/kareRoom_album" ) as Texture;
			
			GameObject objKareRoomAtlas		= AL_RoomManager.createAtlas( kareRoomAtlasTexture );
			// This atlas is parented to the cell, like the base atlas.
			objKareRoomAtlas.transform.parent = m_trans;
			objKareRoomAtlas.hideFlags		= HideFlags.HideAndDontSave;
			
			UIAtlas kareRoomAtlas			= objKareRoomAtlas.GetComponent< UIAtlas >();
			m_ribbon_n_sprite				= kareRoomAtlas.addSprite( "ribbon_normal",  new Rect( 724f,   0f, 174f,  32f ) );
			m_ribbon_p_sprite				= kareRoomAtlas.addSprite( "ribbon_active",  new Rect( 724f,  34f, 174f,  32f ) );

			m_ribon_Atlas					= kareRoomAtlas;
		}
		else
		{
			m_ribbon_n_sprite				= m_ribon_Atlas.GetSprite( "ribbon_normal" );
			m_ribbon_p_sprite				= m_ribon_Atlas.GetSprite( "ribbon_active" );
		}
		
		// -- Object.
		GameObject objRibonn					= new GameObject( "ribonnObj" );
		objRibonn.transform.parent			= m_trans;
		objRibonn.transform.localPosition = new Vector3( 0f, -10f, -10f );
		objRibonn.transform.localScale		= Vector3.one;
		
		m_spriteRibonn						= objRibonn.AddComponent< UISprite >();
		m_spriteRibonn.pivot				= UIWidget.Pivot.TopLeft;
		m_spriteRibonn.atlas				= m_ribon_Atlas;
		m_spriteRibonn.spriteName			= m_ribbon_n_sprite.name;
		
		// -- Object.
		GameObject objPlayButton			= new GameObject( "playButtonObj" );
		objPlayButton.transform.parent		= m_trans;
		// Play and stop sit at the same spot (612, -20). Their depths of 5 and 6, together with
		// the enabled flags and colliders, decide which one is seen and hit.
		objPlayButton.transform.localPosition = new Vector3( 612f, -20f, -15f );
		objPlayButton.transform.localScale	= Vector3.one;
		
		m_spritePlayButton					= objPlayButton.AddComponent< UISprite >();
		m_spritePlayButton.pivot			= UIWidget.Pivot.TopLeft;
		m_spritePlayButton.atlas			= m_base_Atlas;
		m_spritePlayButton.spriteName		= play_n_sprite.name;
		m_spritePlayButton.depth = 5;

		// Registers the normal and pressed sprite names so the image button can swap them, and
		// sends clicks to OnPlayClick.
		AL_RoomManager.addImageButtonComponentInChild( m_spritePlayButton, this.gameObject, "OnPlayClick", play_n_sprite.name, play_p_sprite.name );


		
		// -- Object.
		GameObject objStopButton			= new GameObject( "stopButtonObj" );
		objStopButton.transform.parent		= m_trans;
		objStopButton.transform.localPosition = new Vector3( 612f, -20f, -15f );
		objStopButton.transform.localScale	= Vector3.one;
		
		m_spriteStopButton					= objStopButton.AddComponent< UISprite >();
		m_spriteStopButton.pivot			= UIWidget.Pivot.TopLeft;
		m_spriteStopButton.atlas			= m_base_Atlas;
		m_spriteStopButton.spriteName		= play_s_sprite.name;
		m_spriteStopButton.depth = 6;

		AL_RoomManager.addImageButtonComponentInChild( m_spriteStopButton, this.gameObject, "OnStopClick", play_s_sprite.name, play_t_sprite.name );


		// While m_opened is still false this does nothing, so the stop sprite is hidden here to
		// match the not-playing state before opened is set.
		playing	= false;
		m_spriteStopButton.enabled	= false;

		// -- Object.
		GameObject objNewIcon				= new GameObject( "newIconObj" );
		objNewIcon.transform.parent			= m_trans;
		// Sits at x 170 with depth 7 and stays hidden until newIcon is set.
		objNewIcon.transform.localPosition = new Vector3( 170, 0f, 0f );
		objNewIcon.transform.localScale	= Vector3.one;

		m_spriteNewIcon						= objNewIcon.AddComponent< UISprite >();
		m_spriteNewIcon.pivot				= UIWidget.Pivot.TopLeft;
		m_spriteNewIcon.atlas				= m_base_Atlas;
		m_spriteNewIcon.spriteName			= new_a_sprite.name;

		m_spriteNewIcon.enabled				= false;
		m_spriteNewIcon.depth = 7;



        // -- Text.
		GameObject objEpisodesText				= new GameObject( "episodesTextObj" );
		objEpisodesText.transform.parent		= m_trans;
		objEpisodesText.transform.localPosition = new Vector3( 15f, -13f, -20f );
		objEpisodesText.transform.localScale	= Vector3.one;

		m_episodesText							= objEpisodesText.AddComponent< AL_TextView >();
		m_episodesText.defaultFontSize				= 22;
		m_episodesText.defaultColor					= new Color( 1f, 1f, 1f );
		m_episodesText.cacheText					= true;

		GameObject objTitleText					= new GameObject( "titleTextObj" );
		objTitleText.transform.parent			= m_trans;
		objTitleText.transform.localPosition = new Vector3( 23f, -63f, -20f );
		objTitleText.transform.localScale	= Vector3.one;
		
		m_titleText							= objTitleText.AddComponent< AL_TextView >();
		m_titleText.defaultFontSize			= 30;
		m_titleText.defaultColor			= new Color( 0.4f, 0.4f, 0.4f );
		m_titleText.omissionCount			= 16;
		m_titleText.cacheText				= true;


		// アトラスを更新した後に呼ぶことで、アトラスの大きさに合わせるようになる。
		m_spriteBG.MakePixelPerfect();
		m_spriteRibonn.MakePixelPerfect();
		m_spritePlayButton.MakePixelPerfect();
		m_spriteStopButton.MakePixelPerfect();
		m_spriteNewIcon.MakePixelPerfect();



	}

	void	Start()
	{
	}

	void	Update()
	{
	}

	
	private void	OnClick()
	{
		// Ignored while the shared wait runs. Otherwise it restarts the wait, flips playing and
		// reports the row. While opened is false the flip has no effect, because the setter
		// returns early.
		if(s_keyWait > 0){return;}setKeyWait();
		playing = !playing;

		if ( OnPressed != null )
		{
			OnPressed( this );
		}
	}
	
	private void	OnPlayClick()
	{
		if(s_keyWait > 0){return;}setKeyWait();
		// The handler is called after playing is set, so it sees the new state.
		playing	= true;
		
		if ( OnPlayButtonPressed != null )
		{
			OnPlayButtonPressed( this );
		}
	}
	private void	OnStopClick()
	{
		if(s_keyWait > 0){return;}setKeyWait();
		playing	= false;
		
		if ( OnStopButtonPressed != null )
		{
			OnStopButtonPressed( this );
		}
	}
	

	public bool		playing
	{
		// Derived from whether the stop sprite is shown, so it keeps its last value whenever the
		// setter does nothing because opened is false.
		get { return m_spriteStopButton.enabled; }
		set
		{
			if ( m_opened )
			{
				// Playing shows stop with its collider, hides play with its collider, and uses the
				// playing background and active ribbon; not playing reverses all four.
				if ( value )
				{
					m_spritePlayButton.enabled	= false;
					m_spritePlayButton.GetComponentInChildren< BoxCollider >().enabled = false;
					m_spriteStopButton.enabled	= true;
					m_spriteStopButton.GetComponentInChildren< BoxCollider >().enabled = true;
					m_spriteBG.spriteName		= m_bg_p_sprite.name;
					m_spriteRibonn.spriteName	= m_ribbon_p_sprite.name;
				}
				else
				{
					m_spritePlayButton.enabled	= true;
					m_spritePlayButton.GetComponentInChildren< BoxCollider >().enabled = true;
					m_spriteStopButton.enabled	= false;
					m_spriteStopButton.GetComponentInChildren< BoxCollider >().enabled = false;
					m_spriteBG.spriteName		= m_bg_n_sprite.name;
					m_spriteRibonn.spriteName	= m_ribbon_n_sprite.name;
				}
			}
		}
	}

	public bool		opened
	{
		set
		{
			m_opened	= value;

			// Unlocking restores the normal background, full alpha on both buttons, the row
			// collider and the title, and enables only the play collider. It does not change which
			// button sprite is enabled.
			if ( m_opened )
			{
				m_spriteBG.spriteName			= m_bg_n_sprite.name;

				m_spritePlayButton.GetComponentInChildren< BoxCollider >().enabled = true;
				m_spritePlayButton.alpha		= 1f;

				m_spriteStopButton.GetComponentInChildren< BoxCollider >().enabled = false;
				m_spriteStopButton.alpha		= 1f;
				
				m_buttonObj.GetComponent< BoxCollider >().enabled	= true;
				
				m_titleText.visible				= true;
			}
			else
			{
				// Locking hides both buttons through alpha 0 rather than by disabling them, turns
				// off all three colliders, hides the title and resets the ribbon. The episode text
				// stays visible.
				m_spriteBG.spriteName			= m_bg_l_sprite.name;
				
				m_spritePlayButton.GetComponentInChildren< BoxCollider >().enabled = false;
				m_spritePlayButton.alpha		= 0f;

				m_spriteStopButton.GetComponentInChildren< BoxCollider >().enabled = false;
				m_spriteStopButton.alpha		= 0f;
				
				m_buttonObj.GetComponent< BoxCollider >().enabled	= false;

				m_titleText.visible				= false;

				m_spriteRibonn.spriteName		= m_ribbon_n_sprite.name;
			}
		}
	}

	public GameObject buttonObj
	{
		get { return m_buttonObj; }
	}

	public string	title
	{
		set
		{
			// Clears the previous title first, so null just empties it; a new title is drawn
			// asynchronously.
			m_titleText.removeText();
			if ( value != null )
			{
				m_titleText.drawCharaAsync( value );
			}
		}
	}

	public string	type_text
	{
		set
		{
			// Same clear-then-draw as title, applied to the upper text line.
			m_episodesText.removeText();
			if ( value != null )
			{
				m_episodesText.drawCharaAsync( value );
			}
		}
	}
	
	public bool		newIcon
	{
		set
		{
			// Only visibility changes; Awake leaves the icon hidden.
			m_spriteNewIcon.enabled	= value;
		}
	}
}
