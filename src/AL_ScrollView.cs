/*
 * Builds a self-contained scroll view at Awake: a clipped panel holding a grid for items,
 * horizontal and vertical scroll bars under their own panel, a tinted background sprite sized to
 * the frame, and a trigger collider that receives drags, pinches, clicks and double taps. Its
 * properties pass settings on to those child components. Update applies position and scale each
 * frame, runs deferred render-texture creation and repositioning, reports offset changes to the
 * delegate, steps the zoom animation and counts down to resolve a tap. Zoom acts only on the item
 * centred on the current page, so it needs paging enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class AL_ScrollView : MonoBehaviour
{
	/// <summary>
	/// スクロール方向
	/// </summary>
	public enum ScrollDirection
	{
		X,
		Y,
		XY
	}

	/// <summary>
	/// ページ変更イベントのデリゲート型
	/// </summary>
	public delegate void pageFunc( int page );

	/// <summary>
	/// タッチイベントのデリゲート型
	/// </summary>
	public delegate void pressedFunc();

	/// <summary>
	/// タッチイベントの通知を受け取ります
	/// </summary>
	public pressedFunc OnTouch = null;

	/// <summary>
	/// ページングが完了した際の通知を受け取ります
	/// </summary>
	public pageFunc OnPageFinish = null;

	/// <summary>
	/// ページングを実行した際の通知を受け取ります
	/// </summary>
	public pageFunc OnPageChanged = null;

	/// <summary>
	/// Cached in Awake; Update writes this object's position and scale through it every frame.
	/// </summary>
	private Transform m_trans = null;

	/// <summary>
	/// Unscaled position; Update multiplies it by m_screenScale and floors it to whole units, e.g.
	/// (10.6, -3.2) at scale 1 becomes (10, -4).
	/// </summary>
	private Vector2 m_position;
	private GameObject m_scrollViewPanel = null;
	private float m_depth = 0.0f;
	private UIPanel m_panel = null;
	private AL_UIDraggablePanel m_dragPanel = null;
	private AL_UIPaging m_pagingComp = null;
	private UIGrid m_grid = null;
	private AL_UIGridReusable m_gridReusable = null;
	private UIDragPanelContents m_dragPanelContents = null;
	private BoxCollider m_collider = null;
	private AL_ScrollBar m_horizonalBar = null;
	private AL_ScrollBar m_verticalBar = null;
	private UISprite m_backgroundSprite = null;
	private AL_ScrollViewDelegate m_delegate;
	/// <summary>
	/// Last offset reported to the delegate; Update compares the live offset with it so
	/// scrollViewDidScroll fires only on change.
	/// </summary>
	private Vector2 m_nowScrollOffset = Vector2.zero;
	private AL_Layer m_renderLayer = null;
	private bool m_createRenderTextureFlg = false;
	private GameObject m_renderSpriteObj = null;
	private float m_screenScale = 1.0f;
	/// <summary>
	/// Makes the scroll bar sizes be set only on the first frameSize assignment.
	/// </summary>
	private bool m_initScrollBar = true;
	private bool m_updateZoomTransAnm = false;
	private int m_id = 0;
	private float m_maximumZoomScale = 2.0f; // 最大ズーム率
	/// <summary>
	/// Scale that updateZoomTransAnm eases toward; either 1 or m_maximumZoomScale.
	/// </summary>
	private float m_targetZoomScale = 1.0f;
	private bool m_clickFlg = false;
	private bool m_doubleTapFlg = false;
	/// <summary>
	/// Frames left before touchCheck runs; values above zero count down, while 0 and -1 mean no
	/// check is pending.
	/// </summary>
	private int m_touchCheckCount = 0;
	private bool m_repositionSetting = false;
	public Vector3 m_worldScale;
	/// <summary>
	/// Finger distance at pinch start; 0 means no pinch is in progress.
	/// </summary>
	private float m_initDist = 0.0f;
	/// <summary>
	/// Zoom pivot in frame coordinates, shared by pinch, pan, double tap and the zoom animation.
	/// </summary>
	private Vector2 m_centerPos;
	/// <summary>
	/// Scale of the zoomed object when the current pinch began.
	/// </summary>
	private float defaultScale = 0.0f;

	private void OnDestroy()
	{
		m_scrollViewPanel = null;
		m_panel = null;
		m_dragPanel = null;
		m_pagingComp = null;
		m_grid = null;
		m_gridReusable = null;
		m_dragPanelContents = null;
		m_collider = null;
		m_horizonalBar = null;
		m_verticalBar = null;
		m_backgroundSprite = null;
		m_delegate = null;
		m_renderLayer = null;
		m_renderSpriteObj = null;
	}

	/// <summary>
	/// The order matters: the drag panel and grid must exist before the gridArrangement, direction
	/// and dragEffect setters at the end, since those write into them.
	/// </summary>
	private void Awake()
	{
		m_trans = gameObject.transform;

		m_scrollViewPanel = new GameObject( "scrollViewPanel" );
		m_scrollViewPanel.transform.parent = m_trans;
		m_scrollViewPanel.transform.localPosition = Vector3.zero;
		m_scrollViewPanel.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_panel = m_scrollViewPanel.AddComponent<UIPanel>();
		m_dragPanel = m_scrollViewPanel.AddComponent<AL_UIDraggablePanel>();
		// onScrollEnded has an empty body, so drag-finished events have no effect.
		m_dragPanel.onDragFinished = this.onScrollEnded;

		// The bars sit under their own panel, a sibling of the clipped scrollViewPanel rather than
		// a child of it.
		GameObject scrollBarObj = new GameObject( "scrollBar" );
		scrollBarObj.transform.parent = m_trans;
		UIPanel scrollBarPanel = scrollBarObj.AddComponent<UIPanel>();
		scrollBarObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		scrollBarObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		GameObject hScrollBarObj = new GameObject( "scrollBar H" );
		hScrollBarObj.transform.parent = scrollBarObj.transform;
		hScrollBarObj.transform.localPosition = new Vector3( 0.0f, 10.0f, 0.0f );
		hScrollBarObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_horizonalBar = hScrollBarObj.AddComponent<AL_ScrollBar>();
		m_horizonalBar.direction = UIScrollBar.Direction.Horizontal;

		GameObject vScrollBarObj = new GameObject( "scrollBar V" );
		vScrollBarObj.transform.parent = scrollBarObj.transform;
		vScrollBarObj.transform.localPosition = new Vector3( -10.0f, 0.0f, 0.0f );
		vScrollBarObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		m_verticalBar = vScrollBarObj.AddComponent<AL_ScrollBar>();
		m_verticalBar.direction = UIScrollBar.Direction.Vertical;

		m_dragPanel.horizontalScrollBar = m_horizonalBar.GetComponent<UIScrollBar>();
		m_dragPanel.verticalScrollBar = m_verticalBar.GetComponent<UIScrollBar>();

		GameObject colliderObj = new GameObject( "collider" );

		GameObject backgroundObj = new GameObject( "background" );
		backgroundObj.transform.parent = m_trans;
		backgroundObj.transform.localPosition = Vector3.zero;
		backgroundObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		// Builds a one-sprite atlas at runtime from a 1x1 white texture, so the sprite shows its
		// tint colour and takes its size from localScale, which frameSize sets.
		GameObject backgroundSpriteObj = new GameObject( "bgobj" );
		backgroundSpriteObj.transform.parent = backgroundObj.transform;
		backgroundSpriteObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		m_backgroundSprite = backgroundSpriteObj.AddComponent<UISprite>();
		m_backgroundSprite.pivot = UIWidget.Pivot.TopLeft;
		{
			GameObject atlasObj = new GameObject( "atlas" );
			atlasObj.transform.parent = backgroundSpriteObj.transform;
			m_backgroundSprite.atlas = atlasObj.AddComponent<UIAtlas>();
			m_backgroundSprite.atlas.spriteMaterial =
						new Material( Shader.Find( "AL_Base" ) );
			
			UIAtlas.Sprite sprite = new UIAtlas.Sprite();
			sprite.name = "background";
			sprite.outer = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
			m_backgroundSprite.atlas.spriteList.Add( sprite );
			m_backgroundSprite.name = sprite.name;

			Texture2D texture = new Texture2D( 1, 1, TextureFormat.RGB24, false );
			texture.SetPixel( 0, 0, Color.white );
			texture.Apply();
			m_backgroundSprite.atlas.spriteMaterial.mainTexture = texture;
		}
		// Starts fully transparent; backgroundColor makes it visible.
		m_backgroundSprite.color = Color.clear;

		// Local z becomes the root's world z plus one, placing the background behind the content.
		backgroundSpriteObj.transform.localPosition =
			new Vector3( 0.0f, 0.0f, gameObject.transform.position.z + 1.0f );

		// The collider sits under the background sprite, so it takes on the frame-size scale; its
		// unit box centred at (0.5, -0.5) covers the top-left-pivoted sprite and therefore the
		// whole frame.
		colliderObj.transform.parent = backgroundSpriteObj.transform;
		colliderObj.transform.localPosition = Vector3.zero;
		colliderObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		m_renderSpriteObj = new GameObject( "spriteObj" );
		m_renderSpriteObj.transform.parent = m_trans;
		// Sits at z -20, in front of the content, to show the render texture.
		m_renderSpriteObj.transform.localPosition = new Vector3( 0.0f, 0.0f, -20.0f );
		m_renderSpriteObj.transform.localScale = Vector3.one;

		m_collider = colliderObj.AddComponent<BoxCollider>();
		m_dragPanelContents = colliderObj.AddComponent<UIDragPanelContents>();
		m_dragPanelContents.draggablePanel = m_dragPanel;
		// Pinch and zoom-drag input from the collider are routed to this view's zoom handlers.
		m_dragPanelContents.OnPinchInOut = this.OnPinchInOut;
		m_dragPanelContents.OnZoom = this.OnZoom;
		m_collider.size = new Vector3( 1.0f, 1.0f, 0.0f );
		m_collider.center = new Vector3( 0.5f, -0.5f, 0.0f );
		m_collider.isTrigger = true;

		{
			// Two message components on the collider object call OnDoubleTap and OnClick on this
			// object by name.
			UIButtonMessage btnMsg = m_collider.gameObject.AddComponent<UIButtonMessage>();
			btnMsg.trigger = UIButtonMessage.Trigger.OnDoubleClick;
			btnMsg.target = gameObject;
			btnMsg.functionName = "OnDoubleTap";
		}

		{
			UIButtonMessage btnMsg = m_collider.gameObject.AddComponent<UIButtonMessage>();
			btnMsg.trigger = UIButtonMessage.Trigger.OnClick;
			btnMsg.target = gameObject;
			btnMsg.functionName = "OnClick";
		}

		GameObject gridObj = new GameObject( "grid" );
		gridObj.transform.parent = m_scrollViewPanel.transform;
		gridObj.transform.localPosition = Vector3.zero;
		gridObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		// The grid, reusable grid and paging components share one object and all start disabled;
		// gridSize and pagingEnabled later choose which of the grid and paging is active.
		m_grid = gridObj.AddComponent<UIGrid>();
		m_grid.enabled = false;
		m_gridReusable = gridObj.AddComponent<AL_UIGridReusable>();
		m_gridReusable.enabled = false;
		m_gridReusable.dragPanel = m_dragPanel;
		m_pagingComp = gridObj.AddComponent<AL_UIPaging>();
		m_pagingComp.enabled = false;
		m_pagingComp.onFinished = this.onFinish;
		m_pagingComp.OnPageChanged = this.onPageChanged;

		m_panel.clipping = UIDrawCall.Clipping.SoftClip;
		// Zero softness gives the clip region hard edges.
		m_panel.clipSoftness = Vector2.zero;
		m_dragPanel.momentumAmount = 100.0f;
		gridArrangement = UIGrid.Arrangement.Horizontal;
		direction = ScrollDirection.X;
		dragEffect = UIDraggablePanel.DragEffect.None;
	}

	private void Start()
	{

	}

	/// <summary>
	/// Per-frame loop: layout, deferred jobs, offset notification, zoom animation, then the tap
	/// countdown.
	/// </summary>
	private void Update()
	{
		m_trans.localPosition = new Vector3( (float)Mathf.FloorToInt( m_position.x * m_screenScale ), 
											 (float)Mathf.FloorToInt( m_position.y * m_screenScale ),
											 m_depth );
		m_trans.localScale = new Vector3( m_screenScale, m_screenScale, m_screenScale );

		// Texture creation waits for this frame so it uses the frameSize in effect at that time.
		if ( m_createRenderTextureFlg ){
			makeRenderTexture( frameSize );
			m_createRenderTextureFlg = false;
		}

		if ( m_repositionSetting ){
			repositionSetting();
			m_repositionSetting = false;
		}

		{
			// Keeps the scrolled panel at z 0.
			Vector3 pos = m_scrollViewPanel.transform.localPosition;
			pos.z = 0.0f;
			m_scrollViewPanel.transform.localPosition = pos;
		}

		if ( m_delegate != null ){
			Vector2 offset = contentsOffset;
			if ( offset.x != m_nowScrollOffset.x || offset.y != m_nowScrollOffset.y ){
				m_delegate.scrollViewDidScroll( this );
				m_nowScrollOffset = contentsOffset;
			}
		}

		if ( m_updateZoomTransAnm == true ) updateZoomTransAnm();

		// OnClick and OnDoubleTap set 8, so a tap resolves eight frames later; that gap lets a
		// double tap cancel a pending single touch. After the check the count is set to -1.
		if ( m_touchCheckCount > 0 ){
			--m_touchCheckCount;
			if ( m_touchCheckCount == 0 ){
				touchCheck();
				m_touchCheckCount = -1;
			}
		}
	}

	/// <summary>
	/// ディレゲートの登録/取得
	/// </summary>
	public AL_ScrollViewDelegate _delegate{
		get { return m_delegate; }
		set { m_delegate = value; }
	}

	/// <summary>
	/// スクロールビュー番号
	/// </summary>
	public int id{
		get { return m_id; }
		set { m_id = value; }
	}

	/// <summary>
	/// RenderTextureの生成
	/// </summary>
	public void createRenderTexture()
	{
		if ( m_renderLayer != null ){
			Destroy( m_renderLayer.gameObject );
			m_renderLayer = null;
		}

		m_renderLayer = AL_LayerManager.create( "ScrollViewLayer:" + GetInstanceID() );
		if ( m_renderLayer != null ){
			m_createRenderTextureFlg = true;
		}
	}

	public void forceRepositionSetting()
	{
		m_repositionSetting = true;
	}

	/// <summary>
	/// Rounds each dimension up to a power of two strictly above the frame size: 300x200 gives
	/// 512x256, and 256 gives 512 because the loop uses &lt;=.
	/// </summary>
	private void makeRenderTexture( Vector2 size )
	{
		Vector2 texSize = Vector2.one;
		while ( texSize.x <= size.x ) texSize.x = (int)texSize.x * 2;

		while ( texSize.y <= size.y ) texSize.y = (int)texSize.y * 2;

		m_renderLayer.renderTarget =
			new RenderTexture( (int)texSize.x, (int)texSize.y, 0, RenderTextureFormat.ARGB32 );
		m_renderLayer.renderTarget.Create();

		// For a texture height of 256, viewScale is 1/128. The camera is centred on the texture
		// rectangle at (x/2, -y/2).
		float viewScale = 1.0f / ( texSize.y * 0.5f );
		float scale = texSize.y / ( AL_Screen.vScreenHeight - AL_Screen.extra4SHeight );

		m_renderLayer.clearFlags = CameraClearFlags.Color;
		m_renderLayer.backgroundColor = Color.clear;
		Camera cam = m_renderLayer.GetComponentInChildren<Camera>();
		cam.orthographicSize = scale;
		cam.transform.localPosition = new Vector3( texSize.x * 0.5f, -texSize.y * 0.5f, 0.0f );
		cam.transform.parent.transform.localScale = new Vector3( viewScale, viewScale, viewScale );
	
		m_renderLayer.transform.localScale = new Vector3( scale, scale, scale );

		{
			GameObject atlasObj = new GameObject( "atlasObj" );
			atlasObj.hideFlags = HideFlags.HideInHierarchy;
			atlasObj.transform.parent = m_renderSpriteObj.transform;
			atlasObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			atlasObj.transform.localScale = Vector3.one;
			UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
			// The sprite rectangle uses the frame size, not the padded texture size, so only the
			// frame-sized corner of the texture is shown, and MakePixelPerfect sizes the sprite to
			// match.
			atlas.addSprite( "render", new Rect( 0.0f, 0.0f, size.x, size.y ) );
			atlas.spriteMaterial = new Material( Shader.Find( "AL_Base" ) );
			atlas.spriteMaterial.mainTexture = m_renderLayer.renderTarget;

			UISprite sprite = m_renderSpriteObj.AddComponent<UISprite>();
			sprite.pivot = UIWidget.Pivot.TopLeft;
			sprite.atlas = atlas;
			sprite.spriteName = "render";
			sprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// RenderTextureのレイヤ
	/// </summary>
	public int renderLayer{
		// Returns 0 when no render layer exists.
		get { return ( m_renderLayer != null ) ? m_renderLayer.gameObject.layer : 0; }
	}

	/// <summary>
	/// 表示位置
	/// </summary>
	public Vector2 position{
		get{ return m_position; }
		set{ m_position = value; }
	}

	/// <summary>
	/// 表示の深度
	/// </summary>
	public float depth{
		get{ return m_depth; }
		set{ m_depth = value; }
	}

	/// <summary>
	/// ページングスイッチ利用時のページサイズ.
	/// </summary>
	public Vector2 pageSize{
		// frameSize fills this with the frame size unless the paging component reports that a size
		// was already set.
		get{ return m_pagingComp.pageSize; }
		set{ m_pagingComp.pageSize = value; }
	}

	/// <summary>
	/// ページング調整を利用するか
	/// </summary>
	public bool pagingEnabled{
		// Paging and the plain grid never run together. Turning paging off re-enables the grid
		// only when both cell dimensions are nonzero.
		get{ return m_pagingComp.enabled; }
		set{
			m_pagingComp.enabled = value;
			if ( m_pagingComp.enabled == false ){
				m_grid.enabled = ( m_grid.cellWidth != 0.0f && m_grid.cellHeight != 0.0f );
			} else {
				m_grid.enabled = false;
			}
		}
	}

	/// <summary>
	/// スクロールの使用を可能にしたり禁止にしたりするためのスイッチ
	/// </summary>
	public bool scrollEnable{
		// Write-only; it turns off both the panel's dragging and the collider's drag input.
		set{
			m_dragPanel.enabled = value;
			m_dragPanelContents.enabled = value;
		}
	}

	/// <summary>
	/// スクロールの方向
	/// </summary>
	public ScrollDirection direction{
		// Derives the direction from the drag scale: (1,1) is XY, (1,0) is X, (0,1) is Y, and any
		// other combination falls back to X.
		get{
			ScrollDirection direction = ScrollDirection.X;
			if ( m_dragPanel.scale.x == 1.0f && m_dragPanel.scale.y == 1.0f ){
				direction = ScrollDirection.XY;

			} else if ( m_dragPanel.scale.x == 1.0f ){
				direction = ScrollDirection.X;

			} else if ( m_dragPanel.scale.y == 1.0f ){
				direction = ScrollDirection.Y;

			}
			return direction;
		}
		set{
			switch ( value ){
				case ScrollDirection.X:
					m_dragPanel.scale.x = 1.0f;
					m_dragPanel.scale.y = 0.0f;
					break;
				case ScrollDirection.Y:
					m_dragPanel.scale.x = 0.0f;
					m_dragPanel.scale.y = 1.0f;
					break;
				case ScrollDirection.XY:
					m_dragPanel.scale.x = 1.0f;
					m_dragPanel.scale.y = 1.0f;
					break;
			}
		}
	}

	/// <summary>
	/// content面の表示位置
	/// </summary>
	public Vector2 contentsOffset{
		// Reads the local position of the scrolled panel, which carries the drag panel component.
		get{
			Vector3 offset = m_dragPanel.transform.localPosition;
			return new Vector2( offset.x, offset.y );
		}
		set{
			Vector2 contentsOffset = value;
			// The very large strength makes the spring reach the target almost at once. Recording
			// the target as the reported offset keeps the move from being reported as a scroll
			// once it arrives.
			SpringPanel.Begin( m_dragPanel.gameObject, new Vector3( contentsOffset.x, contentsOffset.y, 0.0f ), 100000000.0f );
			
			m_nowScrollOffset = contentsOffset;
		}
	}

	/// <summary>
	/// content面のサイズ
	/// </summary>
	public Vector2 contentsSize{
		get{ return m_dragPanel.contentsSize; }
		set{
			m_dragPanel.contentsSize = value;
		}
	}

	/// <summary>
	/// フレーム部分のサイズ
	/// </summary>
	public Vector2 frameSize{
		// The clip range holds the centre in x,y and the size in z,w; returns zero when there is
		// no panel.
		get{
			if ( m_panel != null ){
				return new Vector2( m_panel.clipRange.z, m_panel.clipRange.w );
			}
			return Vector2.zero;
		}
		set{
			if ( m_panel != null ){
				Vector4 range = m_panel.clipRange;
				range.z = value.x;
				range.w = value.y;
				// The centre is placed at (w/2, -h/2) so the clip area runs right and down from
				// the origin, matching the top-left pivot; a 320x480 frame gives a centre of (160,
				// -240).
				range.x = range.z * 0.5f;
				range.y = -range.w * 0.5f;
				m_panel.clipRange = range;
				m_backgroundSprite.transform.localScale = new Vector3( range.z, range.w, 0.0f );
				if ( m_pagingComp.isSetSize == false ){
					m_pagingComp.pageSize = new Vector2( range.z, range.w );
				}
				if ( m_initScrollBar == true ){
					m_verticalBar.setBarSize( range.w );
					m_horizonalBar.setBarSize( range.z );
					m_initScrollBar = false;
				}
			}
		}
	}

	/// <summary>
	/// ポジション等比調整
	/// </summary>
	private void repositionSetting()
	{
		m_nowScrollOffset = Vector2.zero;
		Vector3 pos = m_dragPanel.transform.localPosition;
		m_dragPanel.MoveRelative( new Vector3( -pos.x, -pos.y, -pos.z ) );
		m_dragPanel.repositionClipping = true;
	}
	private void OnFinishZeroPos()
	{
		m_dragPanel.repositionClipping = true;
	}

	/// <summary>
	/// 並び方の設定
	/// </summary>
	public UIGrid.Arrangement gridArrangement{
		get{ return ( m_grid != null ) ? m_grid.arrangement : UIGrid.Arrangement.Horizontal; }
		// Ignored until both the grid and the drag panel exist; Awake creates both before it sets
		// this.
		set{
			if ( m_grid != null && m_dragPanel != null ){
				m_grid.arrangement = value;
			}
		}
	}

	/// <summary>
	/// 配置のアイテムの間隔
	/// </summary>
	public Vector2 gridSize{
		get{ return new Vector2( m_grid.cellWidth, m_grid.cellHeight ); }
		// The grid is enabled only when paging is off and both cells are nonzero; (100, 0) leaves
		// it disabled.
		set{
			Vector2 cellSize = value;
			m_grid.cellWidth = cellSize.x;
			m_grid.cellHeight = cellSize.y;
			if ( m_pagingComp.enabled == false ){
				m_grid.enabled = ( m_grid.cellWidth != 0.0f && m_grid.cellHeight != 0.0f );
			}
		}
	}

	public int maxPerLine{
		get{ return m_grid.maxPerLine; }
		set{ m_grid.maxPerLine = value; }
	}

	/// <summary>
	/// スクロール速度
	/// </summary>
	public float scrollSpeed{
		// Write-only; sets the drag panel's m_strength directly.
		set{ m_dragPanel.m_strength = value; }
	}

	/// <summary>
	/// 背景色
	/// </summary>
	public UnityEngine.Color backgroundColor{
		get { return m_backgroundSprite.color; }
		set { m_backgroundSprite.color = value; }
	}

	/// <summary>
	/// RenderTexture表示面の深度
	/// </summary>
	public float renderTextureDepth{
		get { return m_renderSpriteObj.transform.localPosition.z; }
		set {
			Transform spriteTrans = m_renderSpriteObj.transform;
			spriteTrans.localPosition = new Vector3( spriteTrans.localPosition.x, 
			                                         spriteTrans.localPosition.y, value );
		}
	}

	/// <summary>
	/// Returns the object's hash code as a string, or null for a null object.
	/// </summary>
	private static string objectToKey( GameObject obj )
	{
		return ( ( obj != null ) ? string.Format( "{0}", obj.GetHashCode() ) : null );
	}

	/// <summary>
	/// An unparented object is wrapped in a new "item" container under the grid, keeping its local
	/// position and resetting its scale. An already-parented object has its current parent moved
	/// under the grid instead, so that parent becomes the item. Null logs a warning and returns
	/// null.
	/// </summary>
	public GameObject addObject( GameObject obj )
	{
		if ( obj == null ){
			Debug.LogWarning( "AL_ScrollView addObject failed. NULL is object." );
			return null;
		}

		GameObject itemObj;

		if ( obj.transform.parent == null ){
			itemObj = new GameObject( "item" );
			itemObj.transform.parent = m_grid.gameObject.transform;
			itemObj.transform.localPosition = Vector3.zero;
			itemObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			Vector3 pos = obj.transform.localPosition;
			obj.transform.parent = itemObj.transform;
			obj.transform.localPosition = pos;
			obj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		} else {
			itemObj = obj.transform.parent.gameObject;
			itemObj.transform.parent = m_grid.gameObject.transform;
		}

		// The first widget in the object's hierarchy is detached from its current panel.
		UIWidget widget = obj.GetComponentInChildren<UIWidget>();
		if ( widget != null && widget.panel != null ){
			widget.panel.RemoveWidget( widget );
			widget.panel = null;
		}

		return itemObj;
	}

	/// <summary>
	/// Only unparents the object passed in; an item container created by addObject stays under the
	/// grid unless that container is passed.
	/// </summary>
	public void removeObject( GameObject obj )
	{
		obj.transform.parent = null;
	}

	public AL_ScrollBar HScrollBar{
		get { return m_horizonalBar; }
	}

	public AL_ScrollBar VScrollBar{
		get { return m_verticalBar; }
	}

	public void onScrollEnded()
	{
	}

	/// <summary>
	/// スクロール状態
	/// </summary>
	public UIDraggablePanel.DragEffect dragEffect{
		set{ m_dragPanel.dragEffect = value; }
	}

	/// <summary>
	/// スクロール速度
	/// </summary>
	public float momentumAmount{
		set{ m_dragPanel.momentumAmount = value; }
	}

	/// <summary>
	/// ページをnext移動する
	/// このAPIが上手く動くのはページングスイッチをONにしないと動かない
	/// </summary>
	public void nextPage()
	{
		// Delegates to the paging component; it works only when paging is enabled.
		m_pagingComp.nextPage();
	}

	/// <summary>
	/// ページをprev移動する
	/// このAPIが上手く動くのはページングスイッチをONにしないと動かない
	/// </summary>
	public void prevPage()
	{
		m_pagingComp.prevPage();
	}

	/// <summary>
	/// スクロールビューを管理ボタンを設定する
	/// </summary>
	public void setScrollActiveButton( GameObject buttonObj )
	{
		if ( buttonObj == null || buttonObj.GetComponent<UIDragPanelContents>() != null ){
			return;
		}
		UIDragPanelContents contentsClass = buttonObj.AddComponent<UIDragPanelContents>();
		contentsClass.draggablePanel = m_dragPanel;
	}

	private void onPageChanged( int page )
	{
		if ( OnPageChanged != null ){
			OnPageChanged( page );
		}
	}

	/// <summary>
	/// Ignored while paging is off; otherwise reports the paging component's current page index.
	/// </summary>
	private void onFinish()
	{
		if ( m_pagingComp.enabled == false ){
			return;
		}

		if ( OnPageFinish != null ){
			OnPageFinish( m_pagingComp.pageIndex );
		}
	}

	/// <summary>
	/// 現在のページで中央にいるオブジェクト
	/// </summary>
	private GameObject currentZoomObject{
		// With paging on, finds the table item whose position plus the panel offset lies in [0,
		// 0.01) along the scroll axis, meaning it sits exactly at the page origin. The Y test also
		// covers XY. Returns that item's first child, or null when paging is off or no item is
		// settled on a page; e.g. the panel at x -640 and an item at 640 give 0, so that item is
		// chosen.
		get{
			GameObject currentObject = null;
			if ( pagingEnabled == true ){
				AL_TableItem[] tableItemArray = m_gridReusable.GetComponentsInChildren<AL_TableItem>();
				Vector3 panelPos = m_scrollViewPanel.transform.localPosition;

				if ( direction == ScrollDirection.X ){
					for ( int i = 0; i < tableItemArray.Length; ++i ){
						Vector3 pos = panelPos + tableItemArray[ i ].transform.localPosition;
						if ( pos.x >= 0.0f && pos.x < 0.01f ){
							currentObject = tableItemArray[ i ].transform.GetChild( 0 ).gameObject;
							break;
						}
					}
				} else {
					for ( int i = 0; i < tableItemArray.Length; ++i ){
						Vector3 pos = panelPos + tableItemArray[ i ].transform.localPosition;
						if ( pos.y >= 0.0f && pos.y < 0.01f ){
							currentObject = tableItemArray[ i ].transform.GetChild( 0 ).gameObject;
							break;
						}
					}
				}
			}
			return currentObject;
		}
	}

	/// <summary>
	/// 拡大縮小の有効フラグ
	/// </summary>
	public bool zoomEnable{
		set{ m_dragPanelContents.zoomEnable = value; }
	}

	/// <summary>
	/// 拡大率のリセット
	/// </summary>
	public void resetZoom()
	{
		// Clears the pinch state and returns the centred object to unit scale at the origin.
		GameObject gameObject = currentZoomObject;
		if ( gameObject != null ){
			m_initDist = 0.0f;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// ピンチイベント
	/// </summary>
	private bool OnPinchInOut( bool press )
	{
		// On the first pressed call it records the distance and midpoint of the first two touches
		// and the object's scale. Later calls set the scale to start scale + (distance
		// change)/1000, never below 0.8, so 1 + (700-200)/1000 gives 1.5. The offset -(s-1)*centre
		// keeps the pinch midpoint fixed on screen.
		List<Vector2> touches = AL_Touch.getTouches();
		
		GameObject gameObject = currentZoomObject;

		if ( press == true ){
			if ( gameObject != null ){
				if ( m_initDist == 0.0f ){
					m_initDist = Vector2.Distance( touches[ 0 ], touches[ 1 ] );
					m_centerPos = new Vector2(( touches[ 0 ].x + touches[ 1 ].x ) * 0.5f,
											    ( touches[ 0 ].y + touches[ 1 ].y ) * 0.5f );
					defaultScale = gameObject.transform.localScale.x;

				} else {
					float dist = Vector2.Distance( touches[ 0 ], touches[ 1 ] );
					float dif = dist - m_initDist;
					float scale = defaultScale + dif / 1000.0f;
					if ( scale < 0.8f ){
						scale = 0.8f;
					}

					float modScale = scale - 1.0f;

					gameObject.transform.localPosition = new Vector3( modScale * -m_centerPos.x,
															          modScale * -m_centerPos.y, 0.0f );
					gameObject.transform.localScale = new Vector3( scale, scale, scale );
				}
			}

		} else {
			// On release after an active pinch, any scale below 1 or above the maximum starts an
			// animation back into range. The method returns false only on a release with no pinch
			// in progress.
			if ( m_initDist != 0.0f ){
				m_initDist = 0.0f;
				if ( gameObject != null ){
					float curScale = gameObject.transform.localScale.x;
					if ( curScale < 1.0f ){
						m_updateZoomTransAnm = true;
						m_targetZoomScale = 1.0f;
					} else if ( curScale > m_maximumZoomScale ){
						m_updateZoomTransAnm = true;
						m_targetZoomScale = m_maximumZoomScale;
					}
				}
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// 拡大縮小のアニメーション
	/// </summary>
	private void updateZoomTransAnm()
	{
		GameObject gameObject = currentZoomObject;
		if ( gameObject != null ){
			float curScale = gameObject.transform.localScale.x;
			// Each frame covers 60% of the remaining gap, so easing from 2 to 1 goes 1.4, 1.16,
			// 1.064 and so on, snapping to the target within 0.001. While no object is centred the
			// flag stays set and the animation waits.
			curScale += ( m_targetZoomScale - curScale ) * 0.6f;

			if ( Mathf.Abs( curScale - m_targetZoomScale ) < 0.001f ){
				curScale = m_targetZoomScale;
				m_updateZoomTransAnm = false;
			}

			float modScale = curScale - 1.0f;

			gameObject.transform.localPosition = new Vector3( modScale * -m_centerPos.x,
															  modScale * -m_centerPos.y, 0.0f );
			gameObject.transform.localScale = new Vector3( curScale, curScale, curScale );
		}
	}

	/// <summary>
	/// スクロール
	/// </summary>
	private bool OnZoom( Vector2 delta )
	{
		// Pans a zoomed object by moving the pivot against the drag and clamping it to the frame,
		// with x in [0, width] and y in [-height, 0]. It also cancels any pending tap. Returns
		// true only while the scale differs from 1.
		GameObject gameObject = currentZoomObject;
		if ( gameObject == null ){
			return false;
		}

		float curScale = gameObject.transform.localScale.x;
		float modScale = curScale - 1.0f;
		m_centerPos.x -= delta.x;
		m_centerPos.x = Mathf.Clamp( m_centerPos.x, 0, frameSize.x );
		m_centerPos.y -= delta.y;
		m_centerPos.y = Mathf.Clamp( m_centerPos.y, -frameSize.y, 0 );
		Vector3 pos = new Vector3( modScale * -m_centerPos.x,
								   modScale * -m_centerPos.y, 0.0f );
		gameObject.transform.localPosition = pos;
		gameObject.transform.localScale = new Vector3( curScale, curScale, curScale );

		m_touchCheckCount = -1;
		m_clickFlg = false;

		return ( curScale != 1.0f );
	}

	/// <summary>
	/// クリックイベント
	/// </summary>
	private void OnClick()
	{
		// Taps are ignored while the zoom animation runs.
		if ( m_updateZoomTransAnm == true ) return;

		m_touchCheckCount = 8;
		m_clickFlg = true;
	}

	/// <summary>
	/// ダブルタップイベント
	/// </summary>
	private void OnDoubleTap()
	{
		// Needs zoom and scrolling enabled and a centred object. It uses the first ended touch as
		// the pivot and toggles between scale 1 and the maximum, zooming in only when the scale is
		// exactly 1. The flag it sets makes the pending tap check swallow the accompanying click.
		if ( m_dragPanelContents.zoomEnable == false ){
			return;
		}
		if ( m_dragPanel.enabled == false ){
			return;
		}
		GameObject gameObject = currentZoomObject;
		if ( gameObject == null ){
			return;
		}
		List<Vector2> touches = AL_Touch.getTouchesEnded();
		if ( touches.Count > 0 ){
			m_centerPos.x = touches[ 0 ].x;
			m_centerPos.y = touches[ 0 ].y;
			if ( gameObject.transform.localScale.x == 1.0f ){
				m_updateZoomTransAnm = true;
				m_targetZoomScale = m_maximumZoomScale;
			} else {
				m_updateZoomTransAnm = true;
				m_targetZoomScale = 1.0f;
			}
		}
		m_touchCheckCount = 8;
		m_doubleTapFlg = true;
	}

	/// <summary>
	/// A double tap takes priority over a single tap; a single tap alone fires OnTouch. Both flags
	/// are cleared so the next tap starts fresh.
	/// </summary>
	private void touchCheck()
	{
		if ( m_doubleTapFlg == true ){
			m_doubleTapFlg = false;
		} else if ( m_clickFlg == true ){
			if ( OnTouch != null ){
				OnTouch();
			}
		}
		m_clickFlg = false;
	}
}
