/*
 * Displays an integer as a row of UISprite children cut from one runtime atlas. Awake builds an
 * anchor child carrying AL_NumberAnchor and a hidden atlas object. init fills the anchor with a
 * fixed pool of sprite children, and loadFromNumberSpriteInfo fills the atlas. Setters only raise
 * m_setNumber or m_updateAlphaFlg, and Update acts on them at most once per frame.
 * setNumberObjects lays the digits out right to left and then asks the anchor to realign from
 * width and height. Nothing appears until info is loaded and init has built the pool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 数字格納クラス
/// 最大桁数
/// 各桁ごとのスプライト作成（ゼロは必要に応じて表示・非表示切り替え）
/// </summary>
public class AL_Number : MonoBehaviour {

    public enum H_ALIGN {
        Top,
        Center,
        Bottom
    }

    public enum Pivot {
        Left,
        Center,
        Right
    }

    //! transformキャッシュ
    Transform m_trans;

    GameObject     m_anchorObj;      //!< 数字ゲームオブジェクト格納用の親オブジェクト
    AL_NumberAnchor m_anchorComp;    //!< anchorコンポーネント

    /// <summary>
    /// Writing this public field directly skips the change check in number, so m_setNumber has to
    /// be raised as well for the change to show.
    /// </summary>
    public int      m_number;           //!< 格納している数字
    /// <summary>
    /// Update applies it floored to whole units, so x 10.7 becomes 10 and -0.5 becomes -1; z is
    /// kept as is.
    /// </summary>
    Vector3         m_position = Vector3.zero;  //!< 表示位置
    int             m_maxDigits;        //!< 桁数
    int             m_spaceSize;        //!< デフォルトの数字間のスペースサイズ
    int             m_numSpaceSize;     //!< 数字間のスペースサイズ
    int             m_commaToNumSpaceSize;  //!< カンマ→数字間のスペースサイズ
    int             m_commaSpaceSize;       //!< カンマ間のスペースサイズ
    bool            m_zeroEnable;       //!< ゼロ表示
    bool            m_commaEnable;      //!< カンマ表示
    bool            m_select;           //!< 選択
    bool            m_updateAlphaFlg;   //!< アルファ更新フラグ
    /// <summary>
    /// Left extent of the digits and commas from the last layout, stored as a positive value; front
    /// and back images are not counted in it.
    /// </summary>
    float           m_width;            //!< 全体のサイズ

    // 数字更新フラグ
    public bool     m_setNumber = true;
    GameObject              m_atlasObj;          //!< 数字のオブジェクト格納用
    UIAtlas                 m_atlas;             //!< 数字用アトラス
    AL_NumberSpriteInfo     m_numberInfo;        //!< 数字格納情報
    AL_NumberSpriteInfo     m_selectNumberInfo;  //!< 選択時数字格納情報

    /// <summary>
    /// The two factors multiply into each sprite's alpha. disp toggles the first between 0 and 1 on
    /// enable and disable, and alpha sets the second.
    /// </summary>
    float           m_disp_alpha = 1.0f;
    float           m_root_alpha = 1.0f;

    /// <summary>
    /// Read together with the anchor pivot in setNumberObjects to pick the shift factor for the
    /// ones digit.
    /// </summary>
    public Pivot    m_spritePivot;           //!< 数字間の基準点( スプライトを回転させる原点 )

    Vector3         m_scale = Vector3.one;   //!< 表示サイズ


    /// <summary>
    /// 初回起動時設定
    /// </summary>
    void Awake () {
        // transformは呼出し箇所多いのでキャッシュしておく
        m_trans = gameObject.transform;

        // anchor作成
        m_anchorObj  = new GameObject("anchor");
        // The parent is set before AddComponent below because Unity runs AL_NumberAnchor.Awake
        // inside AddComponent, and that Awake finds this component by walking up the parents.
        m_anchorObj.transform.parent = m_trans;

        // アンカーはnumberのルートの移動量に依存しているので元の位置は0にしておく
        m_anchorObj.transform.localPosition = Vector3.zero;
        m_anchorObj.transform.localScale    = new Vector3( 1.0f, 1.0f, 1.0f );

        // anchor作成
        m_anchorComp = m_anchorObj.AddComponent<AL_NumberAnchor>();

        // 数字オブジェクト格納用作成
        m_atlasObj   = new GameObject("atlasObj");
        m_atlasObj.hideFlags = HideFlags.HideInHierarchy;
        m_atlasObj.transform.parent = m_trans;
        m_atlasObj.transform.localPosition = Vector3.zero;
        m_atlasObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        // One material per instance, and loadFromNumberSpriteInfo swaps its mainTexture, so normal
        // and selection sprites have to come from one texture.
        m_atlas = m_atlasObj.AddComponent<UIAtlas>();


        // マテリアル作成
        m_atlas.spriteMaterial = new Material( Shader.Find( "AL_Base" ) );
    }

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        // 表示位置の実効値は整数とする
        m_trans.localPosition = new Vector3( Mathf.FloorToInt(m_position.x), Mathf.FloorToInt(m_position.y), m_position.z );
        m_trans.localScale = m_scale;

        // Update clears the flag even when setNumberObjects returns early for missing info, and
        // loading info does not raise it, so init or a setter has to follow the load.
        if ( m_setNumber ) {
            setNumberObjects( m_number );
            m_setNumber = false;
        }

        if ( m_updateAlphaFlg ) {
            updateAlpha();
            m_updateAlphaFlg = false;
        }
    }

    // 表示非表示
    bool disp {
        // Applied at once instead of through m_updateAlphaFlg, because OnDisable sets it and
        // Update does not run on a disabled component.
        set {


            if ( value ) {
                m_disp_alpha = 1.0f;
            } else {
                m_disp_alpha = 0.0f;
            }

            updateAlpha();
        }
    }

    // アルファ率を子オブジェクトに反映
    public float alpha {
        // Deferred to Update. Each sprite gets m_disp_alpha * m_root_alpha, so 0.5 shows as 0.5
        // while enabled and as 0 while disabled.
        set {
            m_root_alpha = value;
            m_updateAlphaFlg = true;
        }
    }

    /// <summary>
    /// GetComponentsInChildren on the anchor covers digit, comma, front and back sprites alike,
    /// including pool sprites whose component layout has disabled.
    /// </summary>
    void updateAlpha() {

        // 子オブジェクトにrootAlphaを掛けて反映させる
        UISprite[] sprites = m_anchorObj.GetComponentsInChildren<UISprite>();
        for ( int i=0; i<sprites.Length; ++i ) {
            sprites[i].alpha = m_disp_alpha * m_root_alpha;
        }
    }

    void OnEnable() {
        disp = true;
    }
    void OnDisable() {
        disp = false;
    }

    void OnDestroy() {
        if( m_anchorObj != null ) {
            Destroy( m_anchorObj );
            m_anchorObj = null;
            m_anchorComp = null;
        }
        if( m_atlasObj != null ) {
            Destroy( m_atlasObj );
            m_atlasObj = null;
            m_atlas = null;
        }
    }

    /// <summary>
    /// Children are destroyed through Destroy, which is deferred until the end of the frame, so
    /// they are detached first to keep them out of childCount until then.
    /// </summary>
    void releaseNumberObject() {
        #region 一旦子オブジェクト破棄
        // The count is read once. GetChild(0) is used on every pass because detaching shifts the
        // remaining children down to index 0.
        int child_num = m_anchorObj.transform.childCount;
        for ( int i=0; i<child_num; ++i ) {
            Transform c = m_anchorObj.transform.GetChild(0);
            c.parent = null;

            GameObject.Destroy( c.gameObject );
        }
        #endregion 一旦子オブジェクト破棄

    }

    public void init( int maxDigit ) {

        // 数字オブジェクト再作成対策
        releaseNumberObject();

        // 最大桁数生成
        m_maxDigits = maxDigit;


        #region 桁数分のゲームオブジェクト作成
        // Pool size is maxDigit digit sprites, one comma for each full group of three after the
        // first, and two more for the front and back images. maxDigit 7 gives 7 + 6/3 + 2 = 11;
        // maxDigit 3 gives 3 + 0 + 2 = 5.
        int loop_num = maxDigit + ( maxDigit - 1 ) / 3 + 2;

        for ( int i=0; i<loop_num; ++i ) {

            // 子クラスを追加できないので、テクスチャで吐かせるよりこちらの方が都合がいい
            GameObject new_obj = new GameObject("obj");
            new_obj.transform.parent = m_anchorObj.transform;
            new_obj.transform.localPosition     = Vector3.zero;
            new_obj.transform.localScale        = new Vector3( 1.0f, 1.0f, 1.0f );
            UISprite comp = new_obj.AddComponent<UISprite>();
            // setNumberObjects depends on this pivot, because it puts each sprite's left edge at
            // pos_x.
            comp.pivot = UIWidget.Pivot.TopLeft;    // ピクトの差を考えると左上以外の選択肢はない
            comp.atlas = m_atlas;
            // Layout hands children out in index order, so the ones digit always gets the lowest
            // depth.
            comp.depth = i;
        }
        #endregion 桁数分のゲームオブジェクト作成

        // Both flags are raised so the new children get the current number and alpha on the next
        // Update.
        m_updateAlphaFlg = true;
        m_setNumber = true;
    }

    /// <summary>
    /// Stored on the anchor, which uses it to shift the row. setNumberObjects also reads it against
    /// m_spritePivot.
    /// </summary>
    public Pivot pivot {
        get { return m_anchorComp.pivot; }
        set { m_anchorComp.pivot = value; }
    }

    public Pivot spritePivot {
        set {
            m_spritePivot = value;
            m_setNumber = true;
        }
    }

    /// <summary>
    /// Forwarded to the anchor, which shifts the row on the y axis by 0, half or all of height.
    /// </summary>
    public H_ALIGN v_align {
        get { return m_anchorComp.h_align; }
        set { m_anchorComp.h_align = value; }
    }

    /// <summary>
    /// Sets all three gaps at once. The getter returns only the digit gap, which numSpaceSize may
    /// have changed separately since.
    /// </summary>
    public int spaceSize {
        get { return m_numSpaceSize; }
        set {
            int tmp = value;
            m_numSpaceSize = tmp;
            m_commaSpaceSize = tmp;
            m_commaToNumSpaceSize = tmp;

            m_setNumber = true;
        }
    }
    public int numSpaceSize {
        set {
            m_numSpaceSize = value;
            m_setNumber = true;
        }
    }
    public int commaSpaceSize {
        set {
            m_commaSpaceSize = value;
            m_setNumber = true;
        }
    }
    public int commaToNumSpaceSize {
        set {
            m_commaToNumSpaceSize = value;
            m_setNumber = true;
        }
    }

    /// <summary>
    /// 全体の横幅
    /// </summary>
    public float width {
        // Taken from the last layout, so after a setter it lags until the next Update.
        get { return m_width; }
    }

    /// <summary>
    /// 全体の縦幅
    /// </summary>
    public float height {
        // Always comes from the normal info, even while select shows the selection info; it is 0
        // before any info is loaded.
        get { return m_numberInfo != null ? m_numberInfo.numberSize.y:0.0f; }
    }

    public Vector3 scale {
        set {
            m_scale = value;
        }
    }

    /// <summary>
    /// Only a real change raises the flag, since a relayout re-sprites every pool child.
    /// </summary>
    public bool select {
        get { return m_select; }
        set {
            if ( m_select != value ) {
                m_select = value;
                m_setNumber = true;
            }
        }
    }

    /// <summary>
    /// 数字を設定する
    /// </summary>
    void setNumberObjects( int number ) {

        // Without info nothing is drawn, and the pool keeps whatever it showed before.
        if ( m_numberInfo == null ) {
            Debug.Log("null is info");
            return;
        }

        // 数字を分解する
        // 1の位
        int digits = 0;

        // digits is the power of ten of the leading digit: 1234 gives Log10 3.09, so 3. A number
        // of 0 keeps 0 here and is never passed to Log10.
        if ( number != 0 ) {
            digits = (int)Mathf.Log10( number );
        }

        // ゼロ表示の場合は最大桁数分回す
        if ( m_zeroEnable && m_maxDigits != 0 ) {
            // Zero fill pads to maxDigits: 42 with maxDigits 5 gives 4. A number longer than
            // maxDigits keeps its own length.
            digits = Mathf.Max( m_maxDigits-1, digits );
        }

        List<int> divNum = new List<int>();
        int tmpNum = number;
        // 割る数
        int div    = ( int )Mathf.Pow( 10.0f, digits );
        // Digits come out most significant first: 1234 with div 1000 gives 1, 2, 3, 4. Padded 42
        // with div 10000 gives 0, 0, 0, 4, 2.
        for ( int i=0, count=digits+1; i<count; ++i) {

            int num = tmpNum / div % 10;

            // ゼロ表示
            if ( m_zeroEnable ) {
                // With zero fill every digit is kept. Otherwise only leading zeros are dropped:
                // count 1 keeps a lone 0, and once divNum has an entry, inner zeros such as those
                // in 1005 stay.
                divNum.Add( num );
            } else {
                // 1桁だったら強制表示
                // 0じゃない数だったら表示
                // すでに値が入っているばあいは頭も表示
                if ( count == 1 || num != 0 || divNum.Count != 0 ) {
                    divNum.Add( num );
                }
            }
            

            div /= 10; 
        }

        #region 数字の配置位置設定
        float pos_x          = 0; // 横位置 
        // setSprPivot is the fraction of the ones digit's width plus gap that is added before the
        // layout. Equal pivots give 0. A Left sprite pivot with a Right anchor gives 1.0, which
        // moves the ones digit from -(w+gap) to 0.
        float setSprPivot    = 0.0f;
        // 回転基準によって拡大時に数値を配置し直す
        switch ( m_spritePivot ) {
        #region 左基準
        case Pivot.Left: {

                switch ( pivot ) {
                case Pivot.Left:
                    setSprPivot = 0.0f;
                    break;
                case Pivot.Center:
                    setSprPivot = 0.5f;
                    break;
                case Pivot.Right:
                    setSprPivot = 1.0f;
                    break;
                }

            }
            break;
        #endregion 左基準
        #region 中央基準
        case Pivot.Center: {

                switch ( pivot ) {
                case Pivot.Left:
                    setSprPivot = -0.5f;
                    break;
                case Pivot.Center:
                    setSprPivot = 0.0f;
                    break;
                case Pivot.Right:
                    setSprPivot = 0.5f;
                    break;
                }
            }
            break;
        #endregion 中央基準
        #region 右基準
        case Pivot.Right: {

                switch ( pivot ) {
                case Pivot.Left:
                    setSprPivot = -1.0f;
                    break;
                case Pivot.Center:
                    setSprPivot = -0.5f;
                    break;
                case Pivot.Right:
                    setSprPivot = 0.0f;
                    break;
                }
            }
            break;
        }
        #endregion 右基準
        #endregion 数字の配置位置設定

        #region 数を一つずつ文字として設定
        Transform parentTrans = m_anchorObj.transform;
        int child_count = parentTrans.childCount;
        int child_idx     = 0;
        // When selected, the selection info is used if one was added; otherwise the normal info is
        // used.
        AL_NumberSpriteInfo setNum = ( m_select && m_selectNumberInfo != null ) ?m_selectNumberInfo:m_numberInfo; 
        // Walks divNum backwards, so the ones digit is placed first and the row grows toward
        // negative x. pos_x is always the left edge of the sprite placed last.
        for ( int j=divNum.Count-1; j>=0; --j ) {
            int num = divNum[j];

            // 反復子
            int digit = divNum.Count - 1 - j;

            // Stops once the pool built by init is used up; digits beyond it are not shown.
            if ( child_idx > child_count-1) {
                break;
            }


            // カンマの設定
            bool commaEnbale = false;
            // A comma comes before digits 3, 6, 9 of the walk, which puts it to the right of them,
            // so 1234567 reads 1,234,567. Each comma takes a pool child.
            if ( m_commaEnable && digit != 0 && digit % 3 == 0 ) {

                GameObject childObj   = parentTrans.GetChild( child_idx++ ).gameObject;
                UISprite sprite_comp = childObj.GetComponent<UISprite>();
                sprite_comp.enabled   = true;

                sprite_comp.spriteName = setNum.getCommaSpriteName();
                sprite_comp.MakePixelPerfect();

                UIAtlas.Sprite s = sprite_comp.GetAtlasSprite();
                if ( s != null ) {
                    pos_x -= (s.outer.width + m_commaSpaceSize );
                }
                sprite_comp.gameObject.transform.localPosition = new Vector3( Mathf.FloorToInt( pos_x ), 0, 0 );

                commaEnbale = true;
            }

            // 数字の表示は最大値分に達したら打ち切る
            if ( child_idx > child_count-1) {
                break;
            }

            // 数字の配置設定
            GameObject resultObj   = parentTrans.GetChild( child_idx++ ).gameObject;
            UISprite resultSprite_comp = resultObj.GetComponent<UISprite>();
            resultSprite_comp.enabled   = true;

            resultSprite_comp.spriteName = setNum.getSpriteNameToNumber(num);
            resultSprite_comp.MakePixelPerfect();

            UIAtlas.Sprite sprite = resultSprite_comp.GetAtlasSprite();
            if ( sprite != null ) {

                if ( digit == 0 ) {
                    // Only the ones digit gets the pivot shift; every later sprite steps left from
                    // it.
                    pos_x += (sprite.outer.width + m_numSpaceSize) * setSprPivot;   // 拡大方向基準によって位置変更
                }

                // The gap to a digit's right is commaToNumSpaceSize after a comma, otherwise
                // numSpaceSize. With w 20, gap 2 and shift 0, the number 123 places sprites at
                // -22, -44 and -66.
                if ( commaEnbale ) {
                    pos_x -= (sprite.outer.width + m_commaToNumSpaceSize );
                } else {
                    pos_x -= (sprite.outer.width + m_numSpaceSize );
                }

            }
            // After the last pass pos_x is the row's left edge, and its absolute value becomes
            // m_width (-66 gives 66). This happens before the front and back images are placed.
            resultSprite_comp.gameObject.transform.localPosition = new Vector3( Mathf.FloorToInt( pos_x ), 0, 0 );

        }
        #endregion 数を一つずつ文字として設定

        // 絶対値の基準で調整したものを切り捨て
        m_width = (float)Mathf.FloorToInt(Mathf.Abs( Mathf.FloorToInt( pos_x ) ));


        #region 数値オブジェクトの表示非表示調整
        // A zero size on either axis means the info has no front image. A spare pool child is also
        // needed.
        Vector2 frontSize = setNum.frontImageSize;
        if ( frontSize.x != 0 && frontSize.y != 0 && child_idx<child_count  ) {

            GameObject childObj   = parentTrans.GetChild( child_idx++ ).gameObject;
            UISprite sprite_comp = childObj.GetComponent<UISprite>();
            sprite_comp.enabled   = true;

            sprite_comp.spriteName = setNum.getFrontImageSpriteName();
            sprite_comp.MakePixelPerfect();

            UIAtlas.Sprite s = sprite_comp.GetAtlasSprite();
            if ( s != null ) {
                // 直前の数値分を後座標に挿入する
                pos_x -= s.outer.width;
            }
            // The front image sits directly left of the leading sprite, with no gap.
            sprite_comp.gameObject.transform.localPosition = new Vector3( Mathf.FloorToInt( pos_x ), 0, 0 );

        }

        Vector2 backSize = setNum.backImageSize;
        if ( backSize.x != 0 && backSize.y != 0 && child_idx<child_count ) {

            GameObject childObj   = parentTrans.GetChild( child_idx++ ).gameObject;
            UISprite sprite_comp = childObj.GetComponent<UISprite>();
            sprite_comp.enabled   = true;

            sprite_comp.spriteName = setNum.getBackImageSpriteName();
            sprite_comp.MakePixelPerfect();
            // The back image is placed from the info's numberSize and the pivot shift, not from
            // the digit row: numberSize.x 20 with setSprPivot -0.5 gives x -10.
            pos_x = setNum.numberSize.x * setSprPivot;
            sprite_comp.gameObject.transform.localPosition = new Vector3( Mathf.FloorToInt( pos_x ), 0, 0 );

        }
        #endregion 数値オブジェクトの表示非表示調整

        // Unused pool children are disabled rather than destroyed, so a longer number can reuse
        // them later. The anchor then realigns to the new width on its own Update.
        for ( int j=child_idx; j<child_count; ++j) {
            GameObject childObj   = parentTrans.GetChild( j ).gameObject;
            UISprite sprite_comp = childObj.GetComponent<UISprite>();
            sprite_comp.enabled   = false;
        }


        // 最後に位置調整
        m_anchorComp.rePosition();

    }


    /// <summary>
    /// 数字の情報を読み込む
    /// </summary>
    public void loadFromNumberSpriteInfo( AL_NumberSpriteInfo info, Texture texture ) {

        // 一旦破棄
        m_atlas.spriteList.Clear();
        m_atlas.spriteMaterial.mainTexture = null;
        m_numberInfo = null;

        // The clear above empties the whole atlas sprite list, not only the previous info's
        // entries. A null info or texture leaves no info at all.
        if ( info == null || texture == null ) {
            return;
        }

        m_atlas.spriteMaterial.mainTexture = texture;

        info.addSprite( m_atlas );

        m_numberInfo = info;
    }

    /// <summary>
    /// Adds only to the shared atlas and material, so these sprites need names distinct from the
    /// normal info's sprites.
    /// </summary>
    public void addSelectNumberSpriteInfo( AL_NumberSpriteInfo info ) {
        // ここでは区分けが目的なので、
        // atlasへの追加だけ
        info.addSprite( m_atlas );

        m_selectNumberInfo = info;
    }

    /// <summary>
    /// Only a changed value raises the flag; writing the same number again causes no relayout.
    /// </summary>
    public int number {
        get { return m_number; }
        set {

            int tmp = value;
            if ( m_number != tmp ) {
                m_number = tmp;

                // 数字情報更新する
                m_setNumber = true;
            }
        }
    }

    /// <summary>
    /// 表示位置
    /// </summary>
    public Vector3  position {
        get { return m_position; }
        set { m_position = value; }
    }

    public int maxDigits {
        get { return m_maxDigits; }
    }

    /// <summary>
    /// Raises the flag even when the value is unchanged.
    /// </summary>
    public bool zeroEnable {
        get { return m_zeroEnable; }
        set {
            m_zeroEnable = value;

            m_setNumber = true;
        }
    }

    public bool commaEnable {
        get { return m_commaEnable; }
        set {
            m_commaEnable = value;
            m_setNumber = true;
        }
    }
}
