/*
 * Drives an on/off slide switch built from three sprites cut from one texture: a base and a cursor
 * under a child object that slides sideways, and a mask fixed on the switch root. Awake creates
 * that child, and init must follow to build the sprites under it. setMaskPos should be called
 * before Start, which sizes a soft clip panel and a trigger collider from the mask's position and
 * size. A click reaches onTouch, which flips the state, calls onTouchedFunk and starts a slide
 * that Update steps each frame until the child reaches 0 for on or minus the move offset for off.
 */
using UnityEngine;

/// <summary>
/// スイッチ
/// </summary>
public class AL_Switch : MonoBehaviour {

	/// <summary>
	/// Pixels the base moves per frame; with a move offset of 50, a slide from -50 passes -30 and
	/// -10, then clamps at 0 on the third frame.
	/// </summary>
	private const float MOVE_SPEED = 20f;									// 移動速度
	public delegate void touchFunk( bool flg );

	/// <summary>
	/// Called with the new state right after a tap flips it, before the slide animation has run.
	/// </summary>
	public touchFunk onTouchedFunk;
	private Texture m_texture;
	private AL_UISprite m_baseCompo;
	private AL_UISprite m_maskCompo;
	private AL_UISprite m_cursorCompo;
	private GameObject m_baseObj;

	private float m_moveOffset;
	private float m_nowPos;

	private MOVE_STATUS m_moveStatus;

	private enum MOVE_STATUS : int {
		STOP,
		MOVE,
	}

	private bool m_status = true;											// 状態

	/// <summary>
	/// 状態を取得/設定
	/// </summary>
	/// <value>The status.</value>
	public bool Status
	{
		// Jumps straight to the end position with no animation and does not call onTouchedFunk.
		set
		{
			m_status = value;

			if( m_status ) {
				m_nowPos = 0;
			}
			else {
				m_nowPos = -m_moveOffset;
			}

			m_baseObj.transform.localPosition = new Vector3( m_nowPos, 0 );
		}
		get	
		{
			return m_status;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void init(Texture tex, Rect baseUV, Rect maskUV, Rect cursorUV, float moveOffset)
	{
		setTexture( tex );
		setBaseUV( baseUV );
		setMaskUV( maskUV );
		setCursorUV( cursorUV );
		setMoveOffset( moveOffset );
	}
	
	/// <summary>
	/// テクスチャ設定
	/// </summary>
	/// <param name="tex">Tex.</param>
	private void setTexture( Texture tex ) {
		m_texture = tex;
	}

	/// <summary>
	/// ベース画像UV設定
	/// </summary>
	/// <param name="uv">UV.</param>
	private void setBaseUV( Rect uv ) {
		var spriteObj = AL_RoomManager.loadSimpleSprite( m_texture, uv );
		spriteObj.name = "BASE";
		spriteObj.transform.parent = m_baseObj.transform;

		m_baseCompo = spriteObj.GetComponent<AL_UISprite>();
	}

	/// <summary>
	/// マスク画像UV設定
	/// </summary>
	/// <param name="uv">UV.</param>
	private void setMaskUV( Rect uv ) {
		var spriteObj = AL_RoomManager.loadSimpleSprite( m_texture, uv );
		spriteObj.name = "MASK";
		// Unlike the base and cursor, the mask stays on the root so it does not slide with them.
		spriteObj.transform.parent = gameObject.transform;

		m_maskCompo = spriteObj.GetComponent<AL_UISprite>();
	}

	/// <summary>
	/// マスクの位置設定
	/// </summary>
	/// <param name="pos">Position.</param>
	public void setMaskPos( Vector3 pos ) {
		m_maskCompo.setPos( pos.x, pos.y, pos.z );
		// Depth is z rounded down, so z 3.7 gives depth 3.
		m_maskCompo.depth = Mathf.FloorToInt( pos.z );
	}

	/// <summary>
	/// カーソル画像UV設定
	/// </summary>
	/// <param name="uv">UV.</param>
	private void setCursorUV( Rect uv ) {
		var spriteObj = AL_RoomManager.loadSimpleSprite( m_texture, uv );
		spriteObj.name = "CURSOR";
		spriteObj.transform.parent = m_baseObj.transform;

		m_cursorCompo = spriteObj.GetComponent<AL_UISprite>();
	}

	/// <summary>
	/// カーソルの位置設定
	/// </summary>
	/// <param name="pos">Position.</param>
	public void setCursorPos( Vector3 pos ) {
		m_cursorCompo.setPos( pos.x, pos.y, pos.z );
		m_cursorCompo.depth = Mathf.FloorToInt( pos.z );
	}

	/// <summary>
	/// 移動量を設定
	/// </summary>
	/// <param name="val">Value.</param>
	private void setMoveOffset( float val ) {
		m_moveOffset = val;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		switch( m_moveStatus )
		{
		case MOVE_STATUS.MOVE:
			move ();
			break;
		}
	}

	/// <summary>
	/// ベースの移動
	/// </summary>
	private void move() {
		if ( m_status ) {
			// ---------------------------
			// OFF->ON
			m_nowPos += MOVE_SPEED;
			if ( m_nowPos >= 0 ) {
				m_nowPos = 0;
				m_moveStatus = MOVE_STATUS.STOP;
			}
		}
		else {
			// ---------------------------
			// ON->OFF
			m_nowPos -= MOVE_SPEED;
			if ( m_nowPos <= -m_moveOffset ) {
				m_nowPos = -m_moveOffset;
				m_moveStatus = MOVE_STATUS.STOP;
			}
		}

		m_baseObj.transform.localPosition = new Vector3( m_nowPos, 0 );
	}

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake() {
		m_baseObj = new GameObject( "Base" );
		m_baseObj.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// 開始
	/// </summary>
	private void Start() {
		// ---------------------------------------------
		// クリア範囲設定

		// クリッピングコンポーネント
		UIPanel panelCompo = gameObject.AddComponent< UIPanel >();
		panelCompo.clipping = UIDrawCall.Clipping.SoftClip;
		panelCompo.clipSoftness = Vector2.zero;
		// Clip width is the mask width minus 4 and its centre sits 2 to the right of the mask
		// centre, treating the mask position as its top-left corner with y growing downward.
		panelCompo.clipRange	= new Vector4( m_maskCompo.getPos().x + 2.0f + m_maskCompo.getSize().x/2.0f,
		                              m_maskCompo.getPos().y + -m_maskCompo.getSize().y/2.0f,
		                              m_maskCompo.getSize().x - 4.0f,
		                              m_maskCompo.getSize().y );

		// ---------------------------------------------
		// タッチイベント設定

		var collider = gameObject.AddComponent< BoxCollider >();
		collider.isTrigger = true;
		// The collider covers the whole mask; for a mask at (0,0) sized 100 by 40, the centre is
		// (50,-20) and the size is 100 by 40.
		collider.center = new Vector3( m_maskCompo.getPos().x + m_maskCompo.getSize().x/2.0f,
		                               m_maskCompo.getPos().y + -m_maskCompo.getSize().y/2.0f,
		                               0.0f );
		collider.size = new Vector3( m_maskCompo.getSize().x, m_maskCompo.getSize().y, 1.0f );

		var uib = gameObject.AddComponent< UIButtonMessage >();
		uib.target = gameObject;
		uib.functionName = "onTouch";
		uib.trigger = UIButtonMessage.Trigger.OnClick;
	}

	/// <summary>
	/// タッチした
	/// </summary>
	private void onTouch() {
		// ---------------------------
		// 移動中は効かない
		if ( m_moveStatus != MOVE_STATUS.STOP ) return;

		// ---------------------------
		// 状態変更
		m_moveStatus = MOVE_STATUS.MOVE;
		// Flipping here sets the target; move then slides toward 0 when true or toward minus the
		// offset when false.
		m_status  = !m_status;

		// ---------------------------
		// デリゲート呼び出し
		if( onTouchedFunk != null ) {
			onTouchedFunk( m_status );
		}
	}
}
