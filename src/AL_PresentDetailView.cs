/*
 * A detail view for presenting an item. It adds a present button with normal, pressed and disabled
 * sprites, builds no sale button, and supplies its own sprite rects for the plus and minus
 * buttons, thumbnail and header. Counts use the blue number sprites. presentButtonEnable switches
 * the button's disabled state through the UIImageButton found under it.
 */
using UnityEngine;


public class AL_PresentDetailView : AL_DetailView
{
	private UISprite			m_spritePresentButton;
	private UIImageButton		m_presentImageButton;
	
	public AL_DetailView.pressedFunc OnPresentPressed;
	
	protected override void Awake()
	{
		base.Awake();
		
		// 画像登録
		UIAtlas.Sprite present_n_sprite = new UIAtlas.Sprite();
		present_n_sprite.name = "present_normal";
		present_n_sprite.outer = new Rect(289f,229f,330f,82f);
		// The three present sprites share x 289 and the size 330x82 and are stacked vertically, 82
		// pixels apart.
		atlas.spriteList.Add(present_n_sprite);
		
		UIAtlas.Sprite present_p_sprite = new UIAtlas.Sprite();
		present_p_sprite.name = "present_pressed";
		present_p_sprite.outer = new Rect(289f,311f,330f,82f);
		atlas.spriteList.Add(present_p_sprite);
		
		UIAtlas.Sprite d_sprite = new UIAtlas.Sprite();
		d_sprite.name = "present_disable";
		d_sprite.outer = new Rect(289f,393f,330f,82f);
		atlas.spriteList.Add(d_sprite);
			
		//赠送道具按钮
		GameObject presentObj = new GameObject( "presentButton" );
		// The button sits at x 346 on the same row (y -700) as the increment/decrement buttons.
		presentObj.transform.parent = m_trans;
		presentObj.transform.localPosition = new Vector3( 346f, -700f, -5f );
		presentObj.transform.localScale = new Vector3( 1f, 1f, 1f );
		m_spritePresentButton = presentObj.AddComponent< UISprite >();
		m_spritePresentButton.pivot = UIWidget.Pivot.TopLeft;
		m_spritePresentButton.atlas = atlas;
		m_spritePresentButton.spriteName = present_n_sprite.name;
		m_spritePresentButton.depth = 8;
		
		// Besides the normal and pressed sprites, the disabled sprite is passed last, giving the
		// button an image for the disabled state that presentButtonEnable sets.
		AL_RoomManager.addImageButtonComponentInChild( m_spritePresentButton, gameObject, "OnPresentClick", present_n_sprite.name, null, present_p_sprite.name, d_sprite.name );
		
		// Cached so presentButtonEnable need not search for it. It can still be null, which the
		// setter checks.
		m_presentImageButton = m_spritePresentButton.GetComponentInChildren< UIImageButton >();
	}
	
	void Start()
	{
		m_spritePresentButton.MakePixelPerfect();
	}
	
	/// <summary>
	/// Counts in this view are drawn with the blue number sprite set.
	/// </summary>
	protected override AL_NumberSpriteInfo getNumberInfo()
	{
		return new AL_NumberSpriteInfo_CountBlue();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	public override int bgHeight
	{
		get
		{
			return 813;
		}
	}
	
	public override float dashLineBottomY
	{
		get
		{
			return -655f;
		}
	}
	
	/// <summary>
	/// The empty override means no sale button is created; the sprites passed in go unused.
	/// </summary>
	protected override void setSaleButtonObject( UIAtlas.Sprite sale_n_sprite, UIAtlas.Sprite sale_p_sprite, UIAtlas.Sprite disable_sprite )
	{
	}
	
	protected override Vector2 IncDecButtonPosition
	{
		get	{ return new Vector2( 48f, -700f ); }
	}
	
	// 増減ボタンのスプライト登録
	protected override UIAtlas.Sprite addMinusNormalButtonSprite()
	{
		// These overrides only build sprite definitions, each a name with a rect in this view's
		// atlas. They do not add them to the atlas themselves.
		UIAtlas.Sprite m_n_sprite = new UIAtlas.Sprite();
		m_n_sprite.name = "minus_normal";
		m_n_sprite.outer = new Rect(720f,51f,68f,68f);
		return m_n_sprite;
	}
	
	protected override UIAtlas.Sprite addMinusPressedButtonSprite()
	{
		UIAtlas.Sprite m_p_sprite = new UIAtlas.Sprite();
		m_p_sprite.name = "minus_pressed";
		m_p_sprite.outer = new Rect(720f,120f,68f,68f);
		return m_p_sprite;
	}
	
	protected override UIAtlas.Sprite addPlusNormalButtonSprite()
	{
		UIAtlas.Sprite p_n_sprite = new UIAtlas.Sprite();
		p_n_sprite.name = "plus_normal";
		p_n_sprite.outer = new Rect(788f,51f,68f,68f);
		return p_n_sprite;
	}
	
	protected override UIAtlas.Sprite addPlusPressedButtonSprite()
	{
		UIAtlas.Sprite p_p_sprite = new UIAtlas.Sprite();
		p_p_sprite.name = "plus_pressed";
		p_p_sprite.outer = new Rect(788f,120f,68f,68f);
		return p_p_sprite;
	}
	
	protected override UIAtlas.Sprite addThumbnailBaseSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "thumbnail_base";
		sprite.outer = new Rect(0f,135f,288f,288f);
		return sprite;
	}
	
	protected override UIAtlas.Sprite addHeaderTextBaseSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "headerText_base";
		sprite.outer = new Rect(289f,135f,343f,46f);
		return sprite;
	}
	
	protected override UIAtlas.Sprite addHeaderHaveCountTextSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "haveCountText";
		sprite.outer = new Rect(720f,26f,80f,24f);
		return sprite;
	}
	
	protected override UIAtlas.Sprite addHeaderSaleTextSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "salePriceText";
		sprite.outer = new Rect(883f,26f,76f,24f);
		return sprite;
	}
	
	protected override Vector3 SalePriceTextPosition()
	{
		return new Vector3( 367f, -277f, -8f );
	}
	
	private void OnPresentClick()
	{
		AL_SoundManager.Instance.playOK();
		
		if( OnPresentPressed != null )
			OnPresentPressed();
	}
	
	/// <summary>
	/// Passing true clears the disabled flag and false sets it. If no image button was found,
	/// nothing happens.
	/// </summary>
	public bool presentButtonEnable
    {
        set {
			if( m_presentImageButton != null)
			{
				m_presentImageButton.disable = !( value );
			}
        }
    }
}
