/*
 * Two shop detail views. The avatar view adds try-on and buy buttons, builds no sale or
 * increment/decrement buttons, and always buys one. The item view adds a buy button beside the
 * increment/decrement buttons and buys the current sale count. Both cap the sale count at 99,
 * redraw the owned count with its unit whenever it is set, and use their own sale-price text rect.
 */
using UnityEngine;

public class AL_ShopAvatarDetailView : AL_DetailView
{
	private UISprite	m_spriteTryButton;
	private UISprite	m_spriteBuyButton;
	
	public AL_DetailView.pressedFunc OnTryPressed;
	public AL_DetailView.pressedFunc OnBuyPressed;
	
	protected override void Awake()
	{
		base.Awake();
		
		// Set after base.Awake so it replaces whatever limit the base view set.
		m_maxSaleCount = 99;
		
		// The try-on and buy buttons sit on separate rows, at y -660 and y -802.
		m_spriteTryButton = addTryOnButtton( new Vector3( 194, -660f, -5f ), "OnTryClick" );
		
		m_spriteBuyButton = addBuyButton( new Vector3( 197f, -802f, -5f ), "OnBuyClick" );
	}
	
	void Start()
	{
		m_spriteTryButton.MakePixelPerfect();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	protected override void setSaleButtonObject( UIAtlas.Sprite sale_n_sprite, UIAtlas.Sprite sale_p_sprite, UIAtlas.Sprite disable_sprite )
	{
	}
	
	// 増減ボタンのスプライト登録
	protected override void setIncDecButtonObject( UIAtlas.Sprite minus_n_sprite, UIAtlas.Sprite minus_p_sprite
	                                                 ,UIAtlas.Sprite plus_n_sprite, UIAtlas.Sprite plus_p_sprite )
	{
	}
	
	/// <summary>
	/// Clears the view and then draws the number with its unit appended; for example, 3 draws "3"
	/// followed by haveCountUnit. The stored value is updated after drawing.
	/// </summary>
	public override int haveCount
	{
		get { return m_haveCount; }
		set {
			m_haveCountView.removeText();
			m_haveCountView.drawChara( value.ToString() + haveCountUnit );
			m_haveCount = value;
		}
	}
	
	private void OnTryClick()
	{
		AL_SoundManager.Instance.playOK();
		
		if( OnTryPressed != null )
			OnTryPressed();
	}
	
	private void OnBuyClick()
	{
		AL_SoundManager.Instance.playOK();
		
		if( OnBuyPressed != null )
			OnBuyPressed();
	}
	
	public bool buttonEnable
	{
		set	{	
				// Only the colliders change, so both buttons stay drawn but ignore taps while
				// disabled.
				m_spriteTryButton.GetComponentInChildren<BoxCollider>().enabled = value;
				m_spriteBuyButton.GetComponentInChildren<BoxCollider>().enabled = value;
		}
	}
	
	protected override UIAtlas.Sprite addHeaderSaleTextSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "salePriceText";
		sprite.outer = new Rect(802f,1f,80f,24f);
		return sprite;
	}

	public int buyCount
	{
		// Always 1, since this view has no increment/decrement buttons to change the amount.
		get { return 1; }
	}
}


/*
 * 道具商品説明ビュー
 */
public class AL_ShopItemDetailView : AL_DetailView
{
	private UISprite	m_spriteBuyButton;
	
	public AL_DetailView.pressedFunc OnBuyPressed;
	
	protected override void Awake()
	{
		base.Awake();
		
		// Caps how far the increment/decrement buttons can raise the sale count.
		m_maxSaleCount = 99;
		
		m_spriteBuyButton = addBuyButton( new Vector3( 346f, -655f, -5f ), "OnBuyClick" );
	}
	
	void Start()
	{
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	public override int bgHeight
	{
		get
		{
			return 768;
		}
	}
	
	public override float dashLineBottomY
	{
		get
		{
			return -610;
		}
	}
	
	protected override void setSaleButtonObject( UIAtlas.Sprite sale_n_sprite, UIAtlas.Sprite sale_p_sprite, UIAtlas.Sprite disable_sprite )
	{
	}
	
	public override int haveCount
	{
		get { return m_haveCount; }
		set {
			m_haveCountView.removeText();
			m_haveCountView.drawChara( value.ToString() + haveCountUnit );
			m_haveCount = value;
		}
	}
	
	protected override Vector2 IncDecButtonPosition
	{
		// Matches the buy button row at y -655, with the buttons on the left and buy on the right.
		get	{ return new Vector2( 48f, -655f ); }
	}
	
	private void OnBuyClick()
	{
		AL_SoundManager.Instance.playOK();
		
		if( OnBuyPressed != null )
			OnBuyPressed();
	}
	
	protected override UIAtlas.Sprite addHeaderSaleTextSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "salePriceText";
		sprite.outer = new Rect(802f,1f,80f,24f);
		return sprite;
	}
	
	public int buyCount
	{
		// Returns whatever the increment/decrement buttons have set as the sale count.
		get { return saleCount; }
	}
}
