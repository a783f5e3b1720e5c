/*
 * Runs the animated hand-off between a fixed set of screens: sideways or vertical slides, a
 * shader-driven universal transition, and an alpha cross fade. A start call (setAnime,
 * startUniversalTransition or crossFade) records the running kind in m_transitionType, and the
 * caller then calls update each frame with the sprites, GameObjects and the active (Ac) and
 * non-active (NonAc) indices. Slides are stepped through AL_MultipleScreenTransitionMoveAction on
 * the per-screen AL_MultipleScreenTransitionObj entries in Anime, and the resulting positions are
 * copied to the GameObjects. When a transition completes, the type goes back to NO and the
 * matching delegate callback fires.
 */
using UnityEngine;

public class AL_MultipleScreenTransition
{
	/// <summary>
	/// Progress of the universal transition from 0 to 1; m_utAnimeStepRate is how much it grows per
	/// second.
	/// </summary>
	float m_utAnimeRate;
	float m_utAnimeStepRate;
	
	/// <summary>
	/// Optional listener; it is null-checked before each of its three end callbacks.
	/// </summary>
	AL_MultipleScreenTransitionDelegate m_delegete;
	
	
	/// <summary>
	/// Cross-fade progress from 0 to 1 and its growth per second; the alpha is the non-active
	/// sprite's opacity.
	/// </summary>
	float m_crossFadeAlphaStepRate;
	float m_crossFadeAlpha;
	
	
	/// <summary>
	/// Fixed at construction, and every loop over Anime uses it, so gobj arrays passed to
	/// update_Anime must have at least this many entries.
	/// </summary>
	int m_screenNum;
	
	public enum TYPE_ANIME
	{
		NO,
		OUT_UP,
		OUT_DOWN,
		OUT_RIGHT,
		OUT_LEFT,
		
		IN_UP,
		IN_DOWN,
		IN_RIGHT,
		IN_LEFT,
		
	}

	/// <summary>
	/// Transition currently running; NO means idle, and startUniversalTransition and crossFade do
	/// nothing unless it is NO.
	/// </summary>
	TYPE_ANIMEACTION m_transitionType;
    public enum TYPE_ANIMEACTION
    {
        NO,
        OUT_LEFT_AND_IN_RIGHT,
		OUT_RIGHT_AND_IN_LEFT,
		OUT_UP_AND_IN_DOWN,
		OUT_DOWN_AND_IN_UP,
		
		IN_LEFT,
		IN_RIGHT,
		IN_UP,
		IN_DOWN,
		
		TRANSITION,
		CROSS_FADE
	}
	AL_MultipleScreenTransitionMoveAction MoveAction = new AL_MultipleScreenTransitionMoveAction();
	
	public AL_MultipleScreenTransitionObj[] Anime;

    public AL_MultipleScreenTransition(int num)
    {
        m_screenNum = num;
        // One AL_MultipleScreenTransitionObj per screen, each holding its own index in no so a
        // finished slide-in can report which screen arrived.
        Anime = new AL_MultipleScreenTransitionObj[m_screenNum];
        for (int i = 0; i < m_screenNum; i++)
        {
            Anime[i] = new AL_MultipleScreenTransitionObj(i);
        }
    }
	


	public AL_MultipleScreenTransitionDelegate _delegate
	{
		set { m_delegete = value; }
		get { return m_delegete; }
	}
	
	/// <summary>
	/// Times are milliseconds. Paired types slide Ac out and NonAc in over the same time, and
	/// setScreenSize must already have run because start and end points come from the stored screen
	/// size.
	/// </summary>
	public void setAnime(TYPE_ANIMEACTION type,int time,int level,int Ac,int NonAc)
	{
		switch( type )
		{
		case( TYPE_ANIMEACTION.OUT_LEFT_AND_IN_RIGHT ):
			MoveAction.set_Anime_Out( Anime[Ac],TYPE_ANIME.OUT_LEFT, time, level);
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_RIGHT, time, level);
			break;
		case( TYPE_ANIMEACTION.OUT_RIGHT_AND_IN_LEFT):
			MoveAction.set_Anime_Out(Anime[Ac],TYPE_ANIME.OUT_RIGHT, time, level);
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_LEFT, time, level);
			break;
		case( TYPE_ANIMEACTION.OUT_UP_AND_IN_DOWN):
			MoveAction.set_Anime_Out(Anime[Ac],TYPE_ANIME.OUT_UP, time, level);
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_DOWN, time, level);
			break;
		case( TYPE_ANIMEACTION.OUT_DOWN_AND_IN_UP):
			MoveAction.set_Anime_Out(Anime[Ac],TYPE_ANIME.OUT_DOWN, time, level);
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_UP, time, level);
			break;
			
		// In-only types animate only NonAc and put Ac's start point back at the default (0,0,100).
		case( TYPE_ANIMEACTION.IN_RIGHT):
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_RIGHT, time, level);
			Anime[Ac].setDefaultPostion();
			break;
		case( TYPE_ANIMEACTION.IN_LEFT):
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_LEFT, time, level);
			Anime[Ac].setDefaultPostion();
			break;
		case( TYPE_ANIMEACTION.IN_UP):
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_UP, time, level);
			Anime[Ac].setDefaultPostion();
			break;
		case( TYPE_ANIMEACTION.IN_DOWN):
			MoveAction.set_Anime_In(Anime[NonAc],TYPE_ANIME.IN_DOWN, time, level);
			Anime[Ac].setDefaultPostion();
			break;
		}
		m_transitionType = type;
	}
	
	/// <summary>
	/// Changes only the type; start point, end point and progress stay as they were.
	/// </summary>
	public void setAnime( int no,TYPE_ANIME type)
	{
		Anime[ no ].type = type;
	}
	
	
	
	/// <summary>
	/// Meant to run once per frame; for TRANSITION, CROSS_FADE and slides it advances the current
	/// transition by Time.deltaTime.
	/// </summary>
	public void update(UISprite[] uisprite,GameObject[] gobj, Material[] material,int Ac,int NonAc)
	{
		switch( m_transitionType )
		{
		case( TYPE_ANIMEACTION.NO ):
			break;
		case( TYPE_ANIMEACTION.TRANSITION ):
			universalTransitionAnime(uisprite, gobj, material, Ac,NonAc);
			break;


		case( TYPE_ANIMEACTION.OUT_LEFT_AND_IN_RIGHT ):
		case( TYPE_ANIMEACTION.OUT_RIGHT_AND_IN_LEFT):
		case( TYPE_ANIMEACTION.OUT_UP_AND_IN_DOWN):
		case( TYPE_ANIMEACTION.OUT_DOWN_AND_IN_UP):
			
		case( TYPE_ANIMEACTION.IN_RIGHT):
		case( TYPE_ANIMEACTION.IN_LEFT):
		case( TYPE_ANIMEACTION.IN_UP):
		case( TYPE_ANIMEACTION.IN_DOWN):
			update_Anime(gobj);
			break;
		case( TYPE_ANIMEACTION.CROSS_FADE ):
			updateCrossFade(uisprite[Ac], uisprite[NonAc]);
			break;
		}
	}
	
	/// <summary>
	/// Returns the index of a screen whose slide-in completed this frame, or -1. Out slides only
	/// clear their own type; completion of the transition is signalled solely by the slide-in,
	/// since setAnime always starts one.
	/// </summary>
	public int update_Anime(GameObject[] gobj)
	{
		int out_popupNo = -1;
		int popupNo =-1;
		for( int i=0; i<m_screenNum; i++)
		{
			switch( Anime[i].type )
			{
			case( TYPE_ANIME.NO):
				break;
				
				
				
			case( TYPE_ANIME.OUT_UP):
			case( TYPE_ANIME.OUT_DOWN):
			case( TYPE_ANIME.OUT_RIGHT):
			case( TYPE_ANIME.OUT_LEFT):
				MoveAction.move_Anime_Out(Anime[i]);
				break;
				
			case( TYPE_ANIME.IN_UP):
			case( TYPE_ANIME.IN_DOWN):
			case( TYPE_ANIME.IN_RIGHT):
			case( TYPE_ANIME.IN_LEFT):
				out_popupNo = MoveAction.move_Anime_In(Anime[i]);
				break;
			}
			if (out_popupNo >= 0 )
			{
				popupNo = out_popupNo;
			}
			// Every screen's GameObject is repositioned each frame, including idle ones, whose
			// nowPosition stays wherever its last interpolation left it.
			MoveAction.setlocalPosition( gobj[i],Anime[i]);
		}
		// The transition type is cleared when a slide-in ends, whether or not a delegate is set.
		if( popupNo >= 0 ) {
			m_transitionType = TYPE_ANIMEACTION.NO;
			if( m_delegete != null ) {
				m_delegete.generalTransitionEnded(popupNo);
			}
		}
		return popupNo;
	}
	
	public bool getAnimeMoveCheck()
	{
		// True while any slide, universal transition or cross fade is still running.
		return  (m_transitionType != TYPE_ANIMEACTION.NO)?true:false;
	}
	
	
	UniversalTransitionMaterial m_utMaterial;
	
	
	/// <summary>
	/// Must run before startUniversalTransition or either rule-texture setter, which all use
	/// m_utMaterial.
	/// </summary>
	public void loadScreenMaterial()
	{
        m_utMaterial = new UniversalTransitionMaterial("Material/UniversalTransition_Material");
		
		m_utMaterial.setVague( 20.0f );
		m_utMaterial.setRuleTextureUV( new Rect( 0.0f , 0.0f , 1.0f , 1.0f  ) );
	}

	public UniversalTransitionMaterial utMaterial{
		get { return m_utMaterial; }
	}

	/// <summary>
	/// Swaps the active sprite's atlas material for the transition material and feeds it both
	/// cameras' render textures; activeNo is cast to TARGET to say which one is current.
	/// </summary>
	public void startUniversalTransition( UISprite activeSprite , UISprite nonActiveSprite , Camera camera0 , Camera camera1, int activeNo){
		if (m_transitionType == TYPE_ANIMEACTION.NO )
		{
			activeSprite.atlas.spriteMaterial = m_utMaterial.getMaterial();
			m_utMaterial.setRate( 0.0f );
			m_utMaterial.setTarget((TARGET)activeNo, camera0.targetTexture, camera1.targetTexture );
			m_utAnimeRate = 0.0f;


			m_transitionType = TYPE_ANIMEACTION.TRANSITION;
		}
	}


	
	public void setUniversalTransitionRuleTexture( Texture texture ){
		// A null texture is ignored and the previous rule texture is kept.
		if( texture != null ){
			m_utMaterial.setRuleTexture( texture );
		}
	}
	
	/// <summary>
	/// Converts a pixel rectangle into 0-1 UVs of the rule texture. For a 512x256 texture,
	/// (128,64,256,128) becomes (0.25,0.25,0.5,0.5); a zero dimension makes that axis 0.
	/// </summary>
	public void setUniversalTransitionRuleTextureUV( Rect rect ){
		Vector2 ruleTexSize = utMaterial.ruleTextureSize;
		Rect uvRect = new Rect();
		Vector2 multVec;
		if( ruleTexSize.x != 0.0f ){
			multVec.x = 1.0f / ruleTexSize.x;
		}else{
			multVec.x = 0.0f;
		}
		if( ruleTexSize.y != 0.0f ){
			multVec.y = 1.0f / ruleTexSize.y;
		}else{
			multVec.y = 0.0f;
		}
		uvRect.x = rect.x * multVec.x;
		uvRect.y = rect.y * multVec.y;
		uvRect.width = rect.width * multVec.x;
		uvRect.height = rect.height * multVec.y;
		utMaterial.setRuleTextureUV( uvRect );
	}

	
	public void setScreenSize( Vector2 screensize )
	{
		for( int i=0; i<m_screenNum; i++ )
		{
			MoveAction.setScreenSize( Anime[i],screensize);
		}
	}
	
	
	public void setUniversalTransitionAnimeTime( int time ){
		// Takes milliseconds and stores progress per second: 500 ms gives 2.0, so at about 60 fps
		// the rate grows by about 0.033 a frame.
		m_utAnimeStepRate = 1.0f / ( (float)time / 1000.0f );
	}
    /// <summary>
    /// Returns true on the frame the transition completes.
    /// </summary>
    private bool universalTransitionAnime(UISprite[] uisprite, GameObject[] gobj, Material[] matrial,int Ac,int NonAc)
    {
        m_utAnimeRate += Time.deltaTime * m_utAnimeStepRate;
        if (m_utAnimeRate >= 1.0f) {
            m_utAnimeRate = 1.0f;
		}

        m_utMaterial.setRate( m_utAnimeRate );
		
		// Exact comparison works because the clamp above assigns exactly 1.0.
		if( m_utAnimeRate == 1.0f )
		{
			// NonAc is parked at the default position and Ac at x = -5000, then all GameObjects
			// are updated.
			MoveAction.set_Anime_UniversalTransition(Anime[NonAc]);
			MoveAction.set_Anime_NonUniversalTransition(Anime[Ac]);
			MoveAction.setlocalPosition(gobj,Anime);
			m_transitionType = TYPE_ANIMEACTION.NO;
			if( m_delegete != null)
			{
				m_delegete.universalTransitionEnded();
			}
			return true;
		}
		return false;
	}
	
	
	/// <summary>
	/// Starts only when idle. The active sprite begins fully opaque and the other fully
	/// transparent, and both are centred at x and y 0 with their z kept.
	/// </summary>
	public void crossFade( UISprite activeSprite , UISprite nonActiveSprite ){
		if (m_transitionType == TYPE_ANIMEACTION.NO ){
			m_crossFadeAlpha = 0.0f;
			m_transitionType = TYPE_ANIMEACTION.CROSS_FADE;
			setSpriteAlpha( activeSprite , 1.0f );
			setSpriteAlpha( nonActiveSprite , 0.0f );
			activeSprite.transform.localPosition = new Vector3( 0.0f , 0.0f , activeSprite.transform.localPosition.z );
			nonActiveSprite.transform.localPosition = new Vector3( 0.0f , 0.0f , nonActiveSprite.transform.localPosition.z );
		}
	}
	
	public void setCrossFadeAnimeTime( int time ){
		// Milliseconds to progress per second, as in setUniversalTransitionAnimeTime: 250 ms gives
		// 4.0.
		m_crossFadeAlphaStepRate = 1.0f / ( time / 1000.0f );
	}
	
	/// <summary>
	/// Alphas always sum to 1 during the fade; at alpha 0.3 the active sprite shows at 0.7.
	/// </summary>
	void updateCrossFade( UISprite activeSprite , UISprite nonActiveSprite ){
		m_crossFadeAlpha += Time.deltaTime * m_crossFadeAlphaStepRate;
		if (m_crossFadeAlpha >= 1.0f) {
			m_crossFadeAlpha = 1.0f;
		}
		setSpriteAlpha( activeSprite , 1.0f - m_crossFadeAlpha );
		setSpriteAlpha( nonActiveSprite , m_crossFadeAlpha );
		if( m_crossFadeAlpha == 1.0f )
		{
			// The faded-out sprite is moved to x = -5000 and both alphas are reset to 1, so it is
			// hidden by position rather than transparency afterwards.
			activeSprite.transform.localPosition = new Vector3( -5000, 0.0f , activeSprite.transform.localPosition.z );
            setSpriteAlpha(activeSprite, 1.0f);
			setSpriteAlpha( nonActiveSprite , 1.0f );
			m_transitionType = TYPE_ANIMEACTION.NO;
			if( m_delegete != null)
			{
				m_delegete.crossFadeEnded();
			}
		}
	}
	
	private void setSpriteAlpha( UISprite sprite , float alpha ){
		sprite.alpha = alpha;
	}

}
