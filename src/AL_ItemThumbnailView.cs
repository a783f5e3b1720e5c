/*
 * Builds an item thumbnail cell out of layered NGUI sprites and reports clicks through onPressed.
 * Awake loads one collection texture and gives the background, not-acquired, unowned and pressed
 * overlays each their own UIAtlas over a 160x160 region of it. The thumbnail sprite itself is
 * built on the first Update. setThumbnail only stores and flags the thumbnail texture and rect;
 * Update copies them into the sprite once it exists and hides it while the not-acquired overlay
 * shows. Press and release messages from the button object toggle the pressed overlay.
 */
using UnityEngine;

public class AL_ItemThumbnailView : AL_UIObject, AL_I_ItemState
{
	// コールバック関数の型定義
	public delegate void pressedFunc( AL_ItemThumbnailView view );
	
	// コールバック関数
	public pressedFunc onPressed;

	/// <summary>
	/// STEP_0 builds the thumbnail sprite on the next Update and moves to STEP_1, which does
	/// nothing.
	/// </summary>
	private enum STATUS
	{
		STEP_0,
		STEP_1,
	};

	private Transform	m_trans		= null;

	private UIAtlas		m_atlas		= null;
	private UISprite	m_spriteBG	= null;
	private UISprite	m_spriteThumbnail	= null;
	private UISprite	m_spriteUnowed		= null;
	private UISprite	m_spriteNotAcquire	= null;
	private UISprite	m_spritePressed		= null;

	private GameObject	m_buttonObj			= null;

	private STATUS		m_status			= STATUS.STEP_0;

	/// <summary>
	/// Region of the thumbnail atlas; copied onto the sprite by Update, not when assigned.
	/// </summary>
	private Rect		m_outer	= new Rect( 0.0f,0.0f,1.0f,1.0f );
	private Texture		m_thumbnail			= null;
	/// <summary>
	/// Set by setThumbnail and notAcquired and cleared only once Update finds m_spriteThumbnail. A
	/// texture given before the first Update is therefore still applied, on the same frame the
	/// sprite is built.
	/// </summary>
	private bool		m_updateThumbnail	= false;

	void Awake()
	{
		m_trans		= this.gameObject.transform;

		//----

		GameObject	atlasObj;
		UIAtlas.Sprite	spr;
		UIAtlas.Sprite	bgSpr;

		// テクスチャ
		Texture	texture	= Resources.Load( "MyRoom/myRoom_collection_list" ) as Texture;

		// background atlas
		{
			atlasObj	= new GameObject( "atlasObj" );
			atlasObj.transform.parent			= m_trans;
			atlasObj.transform.localPosition	= Vector3.zero;
			atlasObj.transform.localScale		= new Vector3( 1, 1, 1 );

			// The field keeps the background atlas; the other overlays build local atlases on
			// hidden child objects.
			m_atlas		= atlasObj.AddComponent< UIAtlas >();
			m_atlas.spriteMaterial				= new Material( Shader.Find( "AL_Base" ) );
			m_atlas.spriteMaterial.mainTexture	= texture;

			bgSpr		= new UIAtlas.Sprite();
			// The instance id makes the background sprite name differ from view to view.
			bgSpr.name	= "background_" + this.GetInstanceID();
			bgSpr.outer	= new Rect( 0.0f,746.0f,160.0f,160.0f );
			m_atlas.spriteList.Add( bgSpr );
		}

		// notAcquire
		{
			GameObject	obj	= new GameObject( "notAcquire" );
			obj.transform.parent		= m_trans;
			// Z offsets stack the layers: background at 1, thumbnail at -10, unowned and pressed
			// at -20, not-acquired at -30.
			obj.transform.localPosition	= new Vector3( 0, 0, -30 );
			obj.transform.localScale	= new Vector3( 1, 1, 1 );
			m_spriteNotAcquire			= obj.AddComponent<UISprite>();
			m_spriteNotAcquire.pivot	= UIWidget.Pivot.TopLeft;

			atlasObj	= new GameObject( "atlasObj" );
			atlasObj.hideFlags	= HideFlags.HideInHierarchy;
			atlasObj.transform.parent			= m_trans;
			atlasObj.transform.localPosition	= Vector3.zero;
			atlasObj.transform.localScale		= new Vector3( 1, 1, 1 );

			UIAtlas	atlas	= atlasObj.AddComponent< UIAtlas >();
			atlas.spriteMaterial				= new Material( Shader.Find( "AL_Base" ) );
			atlas.spriteMaterial.mainTexture	= texture;

			spr			= new UIAtlas.Sprite();
			spr.name	= "notAcquire";
			spr.outer	= new Rect( 340.0f,746.0f,160.0f,160.0f );
			atlas.spriteList.Add( spr );

			m_spriteNotAcquire.atlas		= atlas;
			m_spriteNotAcquire.spriteName	= spr.name;
			m_spriteNotAcquire.enabled		= false;
			m_spriteNotAcquire.depth		= 1;
		}

		// background
		{
			GameObject	obj	= new GameObject( "bgObj" );
			obj.transform.parent		= m_trans;
			obj.transform.localPosition	= new Vector3( 0, 0, 1 );
			obj.transform.localScale	= new Vector3( 1, 1, 1 );
			m_spriteBG				= obj.AddComponent<UISprite>();
			m_spriteBG.pivot		= UIWidget.Pivot.TopLeft;
			m_spriteBG.atlas		= m_atlas;
			m_spriteBG.spriteName	= bgSpr.name;
			m_spriteBG.depth		= 1;

			// The helper wires the click message. The two UIButtonMessage components below add
			// press and release messages on the same button object, and those drive the pressed
			// overlay.
			m_buttonObj	= AL_RoomManager.addButtonComponentInChild( obj, this.gameObject, "OnClick" );

			// ボタンのイベント
			UIButtonMessage comp	= m_buttonObj.AddComponent< UIButtonMessage >();	
			comp.functionName		= "OnPress";
			comp.target				= this.gameObject;
			comp.trigger			= UIButtonMessage.Trigger.OnPress;

			UIButtonMessage comp2	= m_buttonObj.AddComponent< UIButtonMessage >();	
			comp2.functionName		= "OnRelease";
			comp2.target			= this.gameObject;
			comp2.trigger			= UIButtonMessage.Trigger.OnRelease;
		}

		// unowned
		{
			GameObject	obj	= new GameObject( "unowned" );
			obj.transform.parent		= m_trans;
			obj.transform.localPosition	= new Vector3( 0, 0, -20 );
			obj.transform.localScale	= new Vector3( 1, 1, 1 );

			atlasObj	= new GameObject( "atlasObj" );
			atlasObj.hideFlags	= HideFlags.HideInHierarchy;
			atlasObj.transform.parent			= m_trans;
			atlasObj.transform.localPosition	= Vector3.zero;
			atlasObj.transform.localScale		= new Vector3( 1, 1, 1 );

			UIAtlas	atlas	= atlasObj.AddComponent< UIAtlas >();
			atlas.spriteMaterial				= new Material( Shader.Find( "AL_Base" ) );
			atlas.spriteMaterial.mainTexture	= texture;

			spr			= new UIAtlas.Sprite();
			spr.name	= "unowned";
			spr.outer	= new Rect( 170.0f,746.0f,160.0f,160.0f );
			atlas.spriteList.Add( spr );

			m_spriteUnowed				= obj.AddComponent<UISprite>();
			m_spriteUnowed.pivot		= UIWidget.Pivot.TopLeft;
			m_spriteUnowed.atlas		= atlas;
			m_spriteUnowed.spriteName	= "unowned";
			m_spriteUnowed.enabled		= true;
			m_spriteUnowed.depth		= 3;
		}

		// press
		{
			GameObject	obj	= new GameObject( "pressEffect" );
			obj.transform.parent		= m_trans;
			obj.transform.localPosition	= new Vector3( 0, 0, -20 );
			obj.transform.localScale	= new Vector3( 1, 1, 1 );
			m_spritePressed				= obj.AddComponent<UISprite>();
			m_spritePressed.pivot		= UIWidget.Pivot.TopLeft;

			atlasObj	= new GameObject( "atlasObj" );
			atlasObj.hideFlags	= HideFlags.HideInHierarchy;
			atlasObj.transform.parent			= m_trans;
			atlasObj.transform.localPosition	= Vector3.zero;
			atlasObj.transform.localScale		= new Vector3( 1, 1, 1 );

			UIAtlas	atlas	= atlasObj.AddComponent< UIAtlas >();
			atlas.spriteMaterial				= new Material( Shader.Find( "AL_Base" ) );
			atlas.spriteMaterial.mainTexture	= texture;

			spr			= new UIAtlas.Sprite();
			spr.name	= "pressed";
			spr.outer	= new Rect( 510.0f,746.0f,160.0f,160.0f );
			atlas.spriteList.Add( spr );

			m_spritePressed.atlas		= atlas;
			m_spritePressed.spriteName	= spr.name;
			m_spritePressed.enabled		= false;
			m_spritePressed.depth		= 1;
		}
	}

	void Start() {
		// Sizes each overlay to its atlas region. The thumbnail is not included because it gets an
		// explicit 128x128 scale.
		m_spriteBG.MakePixelPerfect();
		m_spriteUnowed.MakePixelPerfect();
		m_spriteNotAcquire.MakePixelPerfect();
		m_spritePressed.MakePixelPerfect();
	}
		
	void Update()
	{
		switch( m_status )
		{
		case STATUS.STEP_0:
			{
				// サムネイルの作成
				var thumbnailObj	= new GameObject( "thumbnail" );
				thumbnailObj.transform.parent				= m_trans;
				// Offset 14 units right and down from the cell's top-left corner.
				thumbnailObj.transform.localPosition	= new Vector3( 14,-14,-10 );
				thumbnailObj.transform.localScale		= new Vector3( 128,128,1 );

				GameObject	atlasObj	= new GameObject( "atlasObj" );
				atlasObj.hideFlags	= HideFlags.HideInHierarchy;
				atlasObj.transform.parent				= m_trans;
				atlasObj.transform.localPosition	= Vector3.zero;
				atlasObj.transform.localScale		= new Vector3( 1,1,1 );
				
				// This local shadows the field, so outside this block m_atlas still refers to the
				// background atlas.
				UIAtlas	m_atlas		= atlasObj.AddComponent< UIAtlas >();
				m_atlas.spriteMaterial				= new Material( Shader.Find( "AL_Base" ) );
				// Starts without a texture; setThumbnail supplies one through the update below.
				m_atlas.spriteMaterial.mainTexture	= null;
				
				UIAtlas.Sprite	spr = new UIAtlas.Sprite();
				spr.name		= "thumbnail";
				spr.outer		= new Rect( 0,0,1,1 );
				m_atlas.spriteList.Add( spr );

				m_spriteThumbnail	= thumbnailObj.AddComponent<UISprite>();
				m_spriteThumbnail.pivot			= UIWidget.Pivot.TopLeft;
				
				m_spriteThumbnail.atlas			= m_atlas;
				m_spriteThumbnail.spriteName	= spr.name;
				m_spriteThumbnail.depth			= 2;

				m_status	= STATUS.STEP_1;
			}
			break;

		case STATUS.STEP_1:
			break;
		}

		// サムネイルの更新
		if( m_updateThumbnail
		&&  m_spriteThumbnail != null )
		{
			// Writes into the thumbnail's own atlas material and sprite, leaving the background
			// atlas untouched.
			m_spriteThumbnail.atlas.spriteMaterial.mainTexture	= m_thumbnail;
			m_spriteThumbnail.GetAtlasSprite().outer			= m_outer;

			m_updateThumbnail	= false;

			// 未所持の時は表示しない
			if( m_spriteNotAcquire.enabled )
			{
				m_spriteThumbnail.enabled	= false;
			}
			else
			{
				m_spriteThumbnail.enabled	= true;
			}
		}
	}

	//==============================================
	// Event Handler
	//==============================================
	
	void OnClick()
	{
		if( onPressed != null ){
			onPressed( this );
		}
	}

	void OnPress()
	{
		m_spritePressed.enabled		= true;
	}

	void OnRelease()
	{
		m_spritePressed.enabled	= false;
	}

	//==============================================
	// public functions
	//==============================================

	public GameObject buttonObj
	{
		get{ return m_buttonObj; }
	}

	public bool notAcquired{
		set{
			// True shows only the not-acquired overlay: background and unowned are hidden and the
			// button collider is disabled so clicks stop. False restores background and unowned.
			// Either way, the next Update re-evaluates whether the thumbnail is shown.
			bool	flg		= value;
			m_spriteNotAcquire.enabled	= flg;
			// ボタンの押下状態も管理
			m_buttonObj.GetComponent<BoxCollider>().enabled	= !flg;
			
			if( flg )
			{
				m_spriteUnowed.enabled	= false;
				m_spriteBG.enabled		= false;
			}
			else
			{
				m_spriteUnowed.enabled	= true;
				m_spriteBG.enabled		= true;
			}

			// 今見えているものをと入れ替える
			m_updateThumbnail	= true;
		}
	}

	/// <summary>
	/// Takes effect only while not-acquired is off, so set notAcquired first. Setting notAcquired
	/// to false afterwards re-enables the unowned overlay even after unowned was set to false.
	/// </summary>
	public bool unowned{
		set{
			bool	flg		= value;

			// notAcquireが無効の時のみ
			if( !m_spriteNotAcquire.enabled )
			{
				m_spriteUnowed.enabled	= flg;
			}
			else
			{
				m_spriteUnowed.enabled	= false;
			}
		}
	}

	/// <summary>
	/// Unregisters each UISprite under this transform from its UIPanel and clears its panel
	/// reference; sprites without a panel are skipped.
	/// </summary>
	public void refresh()
	{
		UISprite[] sprites = m_trans.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sprites.Length; ++i)
		{
			if (sprites[i].panel != null)
			{
				sprites[i].panel.RemoveWidget(sprites[i]);
				sprites[i].panel = null;
			}
		}
	}

	/// <summary>
	/// Only stores the values; they reach the sprite on the next Update.
	/// </summary>
	public void setThumbnail( Texture texture, Rect outer )
	{
		m_thumbnail	= texture;
		m_outer		= outer;
		m_updateThumbnail	= true;
	}
}
