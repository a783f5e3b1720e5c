/*
 * Builds an NGUI scroll bar at runtime. Awake adds a panel and a UIScrollBar, creates foreground
 * and background sliced sprites and a trigger collider, and sets their depths. The atlas setters
 * and direction only mark the size dirty. Update then reapplies setBarSize with the last length
 * and forces the scroll bar to refresh.
 */
using UnityEngine;

/// <summary>
/// NGUIのスクロールバーのスプライトを差し替え可能にするクラス
/// </summary>
public class AL_ScrollBar : MonoBehaviour {

    UIScrollBar     m_scrollBar;    //!< スクロールバー
    BoxCollider     m_collider;     //!< コライダー

    int             m_depth;
    Transform       m_forgroundTrans;

    Transform       m_backgroundTrans;

    float           m_length;      //!< 長辺

    /// <summary>
    /// Gives the short side of the bar. It starts as a 1×1 rect, and setBackgroundAtlas replaces it
    /// with the background sprite's outer pixel rect.
    /// </summary>
    Rect            m_targetUV = new Rect(0.0f, 0.0f, 1.0f, 1.0f);   //!< ターゲットの参照UV範囲

    bool            m_updateBarSize = true;

    // Use this for initialization
	void Awake () {

        gameObject.AddComponent<UIPanel>();

        m_scrollBar  = gameObject.AddComponent<UIScrollBar>();

        GameObject fgObj = new GameObject("forground");
        fgObj.transform.parent = this.transform;

        m_scrollBar.foreground = fgObj.AddComponent<UISlicedSprite>();

        #region コライダー
        GameObject colliderObj = new GameObject( "collider" );
        colliderObj.transform.parent = fgObj.transform;
        colliderObj.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        colliderObj.transform.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );
        // The BoxCollider sits on the foreground object. A unit box centred at (0.5, -0.5) spans
        // local x 0..1 and y 0..-1, so it follows the foreground's scale.
        m_collider = fgObj.AddComponent<BoxCollider>();
        m_collider.isTrigger = true;

        colliderObj.AddComponent<UIEventListener>();

        m_collider.center = new Vector3( 0.5f, -0.5f, 0.0f );
        m_collider.size   = new Vector3( 1.0f, 1.0f, 0.0f );
        #endregion コライダー

        m_forgroundTrans = m_scrollBar.foreground.transform;

        #region background
        GameObject bgObj = new GameObject("background");
        bgObj.transform.parent = this.transform;

        m_scrollBar.background = bgObj.AddComponent<UISlicedSprite>();
        #endregion background

        // 初期化
        m_backgroundTrans = m_scrollBar.background.transform;
        m_backgroundTrans.localScale = Vector3.one;
        // Set only after both sprites exist, because the setter writes a depth to each of them.
        depth = 0;
	}
	
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {

        // Reapplies the stored length so that a changed direction or atlas picks up the right axis
        // and short side. m_length stays 0 until setBarSize is first called.
        if ( m_updateBarSize ) {
            setBarSize( m_length );
            m_scrollBar.ForceUpdate();

            m_updateBarSize = false;
        }
    }

    public UIScrollBar.Direction direction{
        get { return m_scrollBar.direction; }
        set { m_scrollBar.direction = value; m_updateBarSize = true; }
    }

    public bool inverted{
        get { return m_scrollBar.inverted; }
        // Unlike direction, this does not raise m_updateBarSize.
        set { m_scrollBar.inverted = value; }
    }

    /// <summary>
    /// バーのアトラスを設定
    /// </summary>
    public void setForgroundAtlas( UIAtlas atlas, string sprite_name ) {
        m_scrollBar.foreground.atlas = atlas;
        m_scrollBar.foreground.spriteName = sprite_name;
        m_updateBarSize = true;
    }

    public void setBackgroundAtlas( UIAtlas atlas, string sprite_name ) {
        m_scrollBar.background.atlas = atlas;
        m_scrollBar.background.spriteName = sprite_name;

        // 参照UV保持
        UIAtlas.Sprite spr = m_scrollBar.background.GetAtlasSprite();
        m_targetUV = spr.outer;

        m_updateBarSize = true;
    }

    /// <summary>
    /// 深さ設定
    /// </summary>
    public int depth {
        get { return m_depth; }
        set { 
            // 背景の後にバーがあるようにする
            m_depth = value;

            // The background gets an even depth and the foreground an odd one: depth 3 gives 6 and
            // 7, so bars on neighbouring depth values never interleave.
            m_scrollBar.background.depth = depth * 2;
            m_scrollBar.foreground.depth = depth * 2 + 1;
        }
    }

    public Vector3 colliderCenter {
        get { return m_collider.center; }
        set { m_collider.center = value; }
    }

    public Vector3 colliderSize {
        get { return m_collider.size; }
        set { m_collider.size = value; }
    }

    /// <summary>
    /// バーの大きさを変更
    /// length 長辺の長さ
    /// </summary>
    public void  setBarSize( float length ) {
        // The long side takes length and the short side takes the background sprite's size.
        // Horizontal with a 16×24 sprite and length 300 gives scale (300, 24, 0). The length is
        // stored so Update can reapply it.
        if ( m_scrollBar.direction == UIScrollBar.Direction.Horizontal ) {
            m_backgroundTrans.localScale = new Vector3( length, m_targetUV.height, 0.0f );
        } else {
            m_backgroundTrans.localScale = new Vector3( m_targetUV.width, length, 0.0f );
        }

        m_length = length;
    }
}
