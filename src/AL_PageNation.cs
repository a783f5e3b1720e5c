/*
 * Draws a row of page indicator sprites from one texture, with one sprite showing the active image
 * and the others the inactive image. Awake builds an anchor child and a hidden atlas. create then
 * adds two sprites to that atlas and places one UISprite per page under the anchor, and the page
 * property changes which one is active. Update moves the anchor after an anchor change so the row
 * lines up with the chosen corner or centre.
 */
using UnityEngine;

public class AL_PageNation : MonoBehaviour
{
	Transform         m_trans;
	/// <summary>
	/// Parent of every page sprite, so moving it shifts the whole row to match the anchor.
	/// </summary>
	Transform         m_anchorTrans;         
	UIAtlas           m_atlas;
	UISprite[]        m_spritePages;
	int               m_page;
	/// <summary>
	/// Row width, offset x times page count. It stays 0 until create runs.
	/// </summary>
	int               m_totalWidth;
	int               m_height;

	//=========================================================================
	/**
	* PageNationのアンカーの種類
	* TopLeft  : ページ番号左上
	* TopRight : ページ番号右上
	* Top:     : ページ番号上 (中央)
	* Left:    : ページ番号左 (中央)
	* Right:   : ページ番号右 (中央)
	* Center:  : ページ番号中央 
	*/
	//=========================================================================
	public enum Anchor
	{
		TopLeft,
		TopRight,
		Top,
		Left,
		Right,
		Center
	};
	
	Anchor m_anchor;         
	Vector2 m_offsetSize = Vector2.zero;


	//=========================================================================
	/**
	* Initialize
	*/
	//=========================================================================
	bool m_updateAnchor = true;


	/// <summary>
	/// Must run before create, because create uses the anchor transform and atlas set up here.
	/// </summary>
	void Awake()
	{
		m_trans = gameObject.transform;

		// アンカー用のオブジェクトを作成
		m_anchorTrans = new GameObject("anchor").transform;
		m_anchorTrans.parent = m_trans;
		m_anchorTrans.transform.localPosition = Vector3.zero;
		m_anchorTrans.transform.localScale    = Vector3.one;
		
		// アトラス生成
		GameObject atlasObj = AL_RoomManager.createAtlas((Texture)null);
		
		atlasObj.transform.parent = m_trans;
		
		atlasObj.hideFlags = HideFlags.HideInHierarchy;
		
		m_atlas = atlasObj.GetComponent<UIAtlas>();
	}

	//=========================================================================
	/**
	* Main
	*/
	//=========================================================================
	void Start()
	{
	}

	void Update()
	{
		// The flag starts true and the anchor setter sets it again, so this runs on the first
		// frame and after each anchor change, using the width and height at that moment.
		if( m_updateAnchor == true )
		{
			Vector2 anchorTrans = Vector2.zero;

			switch( m_anchor )
			{
				case Anchor.TopLeft:  anchorTrans = new Vector2( 0, 0 ); break;
				case Anchor.TopRight: anchorTrans = new Vector2( m_totalWidth, 0 ); break;
				case Anchor.Top:      anchorTrans = new Vector2( m_totalWidth * 0.5f, 0 ); break;
				case Anchor.Left:     anchorTrans = new Vector2( 0, m_height * 0.5f ); break;
				case Anchor.Right:    anchorTrans = new Vector2( m_totalWidth, m_height * 0.5f ); break;
				case Anchor.Center:   anchorTrans = new Vector2( m_totalWidth * 0.5f, m_height * 0.5f ); break;
			}

			// x is negated so the row shifts left of this object's origin. Example: 5 pages 20
			// apart give width 100, so Center with height 16 puts the anchor at (-50, 8).
			m_anchorTrans.transform.localPosition = new Vector3( - anchorTrans.x, anchorTrans.y );

			m_updateAnchor = false;
		}
	}

	void OnEnable()
	{
		// Ties sprite visibility to this component's enabled state. Before create there are no
		// sprites, so nothing changes.
		spriteVisible = true;
	}

	void OnDisable()
	{
		spriteVisible = false;
	}

	//=========================================================================
	//! 見た目の制御
	//=========================================================================
	bool spriteVisible
	{
		set
		{
			if( m_spritePages != null )
			{
				var enable = value;

				for( int i = 0; i < m_spritePages.Length; ++i )
				{
					m_spritePages[i].enabled = enable;
				}
			}

		}
	}

	//=========================================================================
	//! 作成
	//=========================================================================
	public void create( int pageCount, Texture texture, Rect activeUV, Rect nonActiveUV, Vector2 offsetSize )
	{
		m_totalWidth = 0;

		// Both sprites added next are regions of this one texture on the shared atlas material.
		m_atlas.spriteMaterial.mainTexture = texture;
			
		m_atlas.addSprite( "active", activeUV );
		m_atlas.addSprite( "nonActive", nonActiveUV );

		m_spritePages = new UISprite[pageCount];

		m_offsetSize = offsetSize;

		// Row height comes from the active image only, and Update uses it for the vertical anchor.
		m_height = (int)activeUV.height;

		for( int i = 0; i < pageCount; ++i )
		{
			var obj = new GameObject( "sprite page:" + i.ToString() );
			
			obj.transform.parent = m_anchorTrans;
			
			// Page i sits offsetSize times i from the anchor, so a nonzero y steps each page
			// vertically too.
			obj.transform.localPosition = new Vector3( m_offsetSize.x * i , m_offsetSize.y * i, 0 );
			obj.transform.localScale = Vector3.one;
			
			m_spritePages[i] = obj.AddComponent<UISprite>();
			
			m_spritePages[i].pivot = UIWidget.Pivot.TopLeft;
			m_spritePages[i].atlas = m_atlas;
			
			m_spritePages[i].spriteName = "nonActive";
			
			m_spritePages[i].MakePixelPerfect();
		}

		m_totalWidth = (int)(m_offsetSize.x * pageCount);

		// ページ番号反映
		this.page = 0;
	}

	/// <summary>
	/// ページ番号取得＆設定
	/// </summary>
	public int page
	{
		get
		{
			return m_page;
		}
		
		set
		{
			var tempPage = value;
			
			// Out-of-range values are clamped, so with 5 pages, -1 selects page 0 and 99 selects
			// page 4. Exactly one sprite ends up active.
			tempPage = Mathf.Clamp( tempPage, 0, m_spritePages.Length - 1 );

			for( int i = 0; i < m_spritePages.Length; ++i )
			{
				if( i == tempPage )
				{
					m_spritePages[i].spriteName = "active";
				}
				else
				{
					m_spritePages[i].spriteName = "nonActive";
				}
			}
			
			m_page = tempPage;
		}
	}

	/// <summary>
	/// ページの数取得
	/// </summary>
	public int count
	{
		get
		{
			// Returns 0 before create has built the sprites.
			return m_spritePages != null ? m_spritePages.Length : 0;
		}
	}

	/// <summary>
	/// アンカーセット＆ゲット
	/// </summary>
	public Anchor anchor
	{
		get
		{
			return m_anchor;
		}

		set
		{
			m_anchor = value;

			// アンカーから座標計算
			m_updateAnchor = true;
		}
	}
}
