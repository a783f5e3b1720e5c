/*
 * Moves its own transform so the digit row of the owning AL_Number lines up on the requested pivot
 * and vertical alignment. Awake finds the nearest AL_Number above it. pivot, h_align and
 * rePosition only raise m_update, and Update then reads that component's width and height once.
 */
using UnityEngine;

/// <summary>
/// 数字の位置調整用
/// 左上は開始地点が決まっているので中央と右にアンカーを設置
/// </summary>
public class AL_NumberAnchor : MonoBehaviour {

    //! transformキャッシュ
    Transform m_trans;

    public AL_Number.Pivot m_pivot = AL_Number.Pivot.Left;      //!< 中間位置
    public AL_Number.H_ALIGN m_h_align = AL_Number.H_ALIGN.Top; //!< 水平位置

    bool m_update;

    public bool m_rePosition;

    AL_Number m_numberComp;      //!< 数値実体

    /// <summary>
    /// 初回起動時設定
    /// </summary>
    void Awake()
    {
        // transformは呼出し箇所多いのでキャッシュしておく
        m_trans = gameObject.transform;

        // The search starts at the parent, so an AL_Number on this same object is not found.
        // m_numberComp stays null when there is none above.
        for ( Transform parent = m_trans.parent; parent != null; parent = parent.transform.parent ) {
            AL_Number number = parent.GetComponent<AL_Number>();
            if ( number != null ) {
                m_numberComp = number;
                break;
            }
        }
    }


	// Use this for initialization
	void Start () {
        m_update = true;
    }
	
	// Update is called once per frame
    void Update()
    {
        // rePosition sets m_update directly, so this flag only acts when something writes the
        // public field.
        if (m_rePosition) {
            rePosition();
            m_rePosition = false;
        }

        if (m_update) {
            m_trans.localScale = new Vector3( 1.0f, 1.0f, 0.0f );

            float d = m_trans.localPosition.z;

            // 水平
            float yPos = 0.0f;

            // The anchor rises by 0, half or all of height for Top, Center and Bottom: height 30
            // gives 0, 15 and 30.
            float height = m_numberComp.height;
            switch ( m_h_align ) {
                case AL_Number.H_ALIGN.Top:
                    yPos = 0.0f;
                    break;
                case AL_Number.H_ALIGN.Center:
                    yPos = height * 0.5f;
                    break;
                case AL_Number.H_ALIGN.Bottom:
                    yPos = height;
                    break;
            }

            // Digits span x -width..0. Left shifts them by width so they start at 0. Center shifts
            // by the floored half, so width 66 gives 33 and a span of -33..33. Right leaves the
            // right edge at 0.
            switch ( pivot ) {
                case AL_Number.Pivot.Left:
                    {
                        float width = getWidth();
                        m_trans.localPosition = new Vector3( width, yPos, d );
                    }
                    break;
                case AL_Number.Pivot.Center:
                    {
                        float width = getWidth();
                        m_trans.localPosition = new Vector3( Mathf.FloorToInt( width * 0.5f ), yPos, d );
                    }
                    break;
                case AL_Number.Pivot.Right:
                    {
                        float width = getWidth();
                        m_trans.localPosition = new Vector3( 0.0f, yPos, d );
                    }
                    break;
            }

            m_update = false;
        }
    }

    public AL_Number.Pivot pivot {
        get { return m_pivot; }
        set { m_pivot = value; m_update = true; }
    }

    public AL_Number.H_ALIGN h_align {
        get { return m_h_align; }
        set { m_h_align = value; m_update = true; }
    }

    /// <summary>
    /// 位置調整
    /// </summary>
    public void rePosition() {
        m_update = true;
    }

    // 表示サイズ
	float getWidth() {
        float width = 0.0f;


        width = m_numberComp.width;

        return width;
	}


}
