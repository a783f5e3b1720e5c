/*
 * Adds a "use" button to the detail view. It registers the button's normal and pressed sprites on
 * the inherited atlas, places the button, and on click plays the OK sound and then calls
 * OnUsePressed. The remaining overrides give this view's background height and button and line
 * positions.
 */
using UnityEngine;

public class AL_ItemDetailView : AL_DetailView
{
	private UISprite	m_spriteUseButton;
	
	public AL_DetailView.pressedFunc OnUsePressed;
	
	protected override void Awake()
	{
		// base.Awake must run first, because atlas and m_trans used below come from the base view.
		base.Awake();
		
		// 画像登録
		UIAtlas.Sprite use_n_sprite = new UIAtlas.Sprite();
		use_n_sprite.name = "use_normal";
		use_n_sprite.outer = new Rect(0f,893f,330f,82f);
		// Sprites are appended straight to the atlas list. The pressed rect sits 331 pixels to the
		// right of the normal rect, with the same 330x82 size.
		atlas.spriteList.Add(use_n_sprite);
		
		UIAtlas.Sprite use_p_sprite = new UIAtlas.Sprite();
		use_p_sprite.name = "use_pressed";
		use_p_sprite.outer = new Rect(331f,893f,330f,82f);
		atlas.spriteList.Add(use_p_sprite);
		
		GameObject useObj = new GameObject( "useButton" );
		useObj.transform.parent = m_trans;
		useObj.transform.localPosition = new Vector3( 197f, -565f, -5f );
		useObj.transform.localScale = new Vector3( 1f, 1f, 1f );
		m_spriteUseButton = useObj.AddComponent< UISprite >();
		m_spriteUseButton.pivot = UIWidget.Pivot.TopLeft;
		m_spriteUseButton.atlas = atlas;
		m_spriteUseButton.spriteName = use_n_sprite.name;
		m_spriteUseButton.depth = 8;
		
		AL_RoomManager.addImageButtonComponentInChild( m_spriteUseButton, gameObject, "OnUseClick", use_n_sprite.name, use_p_sprite.name );
	}
	
	void Start()
	{
		m_spriteUseButton.MakePixelPerfect();
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	public override int bgHeight
	{
		get
		{
			return 824;	//context(43)+image(603)+header(78)+control(100)
		}
	}
	
	private void OnUseClick()
	{
		AL_SoundManager.Instance.playOK();
		
		if( OnUsePressed != null )
			OnUsePressed();
	}
	
	public bool useButtonEnable
	{
		// Turns off both the sprite and its collider, so a hidden button cannot be pressed.
		set	{	m_spriteUseButton.enabled = value;
				m_spriteUseButton.GetComponentInChildren<BoxCollider>().enabled = value;
		}
	}
	
	protected override Vector2 IncDecButtonPosition
	{
		// The increment/decrement and sale buttons share the row at y -708, below the dashed line
		// at -668.
		get	{ return new Vector2( 48f, -708f ); }
	}
	
	protected override Vector2 saleButtonPosition
	{
		get	{ return new Vector2( 346f, -708f ); }
	}
	
	public override float dashLineBottomY
	{
		get
		{
			return -668f;
		}
	}
}
