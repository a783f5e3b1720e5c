/*
 * Builds and animates a pull-down menu: a column of image buttons above a tab that stays visible.
 * Everything is cut from one texture and clipped by a soft-clip panel, so the buttons show only as
 * the column slides down. create lays out the atlas sprites, button objects, per-button badges and
 * both tab sprites. Update slides the root along an eased AL_Line between the closed and open
 * heights, swaps the tab near the end of a close, and sums the button badges into the tab badge
 * when flagged. Clicks arrive as onButtonPressed and onTabButtonPressed, and state changes go to
 * an optional delegate. depth, badge updates and tab swaps all need create to have run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AL_PullDownMenu : MonoBehaviour {

	//======================================================================
	/** 
	 * プルダウンメニューの状態
	 */
	//======================================================================
	public enum STATUS
	{
		UNKNOWN,
		BEGIN_OPEN,
		OPEN,
		BEGIN_CLOSE,
		CLOSE,
	};

	protected Transform			m_trans;

	/// <summary>
	/// True while open or sliding open. setTabSprite and activeSprite follow it.
	/// </summary>
	bool						m_openFlg		= true;
	GameObject					m_menuRootObj;		// メニューのルート
	UIPanel						m_clipingPanel;
	protected UIAtlas			m_atlas;			// アトラス
	GameObject[]				m_contentsObjects;// メニュー一覧のオブジェクト
	UISprite					m_closeSprite;	// 閉じるタブ
	UISprite					m_menuSprite;		// メニュータブ
	BoxCollider					m_closeCollider;	// 閉じるタブ
	BoxCollider					m_menuCollider;		// メニュータブ
	AL_PullDownMenuDelegate		m_delegate;		// デリゲート

	/// <summary>
	/// Maps each button object made in create to its position in the column, for onButtonPressed.
	/// </summary>
	Hashtable					m_buttonObjTable	= new Hashtable();

	/// <summary>
	/// Root heights for each state. create sets the closed height to the column height, and the
	/// open height stays 0.
	/// </summary>
	float	m_closePosY			= 0f;
	float	m_openPosY			= 0f;
	float	m_animeTime			= 0.5f; // アニメーションにかかる時間
	/// <summary>
	/// Non-null only while a slide runs. The open, close and tab handlers refuse to start another
	/// slide while it is set.
	/// </summary>
	AL_Line	m_line;
	/// <summary>
	/// Seconds elapsed in the current slide, reset to 0 whenever one starts.
	/// </summary>
	float	m_nowTime			= 0f;

	// 要素の量で決まる高さ.
	float	m_contentsHeight	= 0.0f;

	//個数バッジ
	AL_Badge	m_closeBadge;

	STATUS		m_status			= STATUS.UNKNOWN;

	bool		m_tabChaned			= false; // 開閉のタブを変更
	bool		m_updateCloseBadge	= false; // バッジの更新

	bool		m_tabPressed		= false; // 早いタッチ対策

	/// <summary>
	/// Copied to this transform every frame in Update. z carries the depth value.
	/// </summary>
	Vector3		m_position			= Vector3.zero;
	/// <summary>
	/// Widest of the button, menu tab and close tab widths, and the height of all buttons plus the
	/// taller tab. create sets it.
	/// </summary>
	Vector2		m_maxSize			= Vector2.zero;

	Vector2		m_clipingPlusSize	= Vector2.zero; // クリッピングのサイズ調整用

	// Use this for initialization
	void Awake ()
	{
		m_trans = gameObject.transform;

		m_menuRootObj = new GameObject("root");
		m_menuRootObj.transform.parent = m_trans;
		m_menuRootObj.transform.localPosition = new Vector3( 0.0f, 0.0f, -10.0f );
		m_menuRootObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		// createAtlas is virtual, so a subclass can supply its own atlas before the clip panel is
		// added.
		createAtlas();

		// クリッピングコンポーネント関連
		m_clipingPanel = gameObject.AddComponent<UIPanel>();
		m_clipingPanel.clipping = UIDrawCall.Clipping.SoftClip;

		m_openPosY = 0.0f;
		m_closePosY = 0.0f;
	}

	// Atanを作成
	protected virtual void createAtlas()
	{
		// Default atlas: a hidden child with a new material on the AL_Base shader. create later
		// puts the texture on this material.
		GameObject atlasObj = new GameObject("atlas");

		atlasObj.transform.parent = m_trans;

		atlasObj.hideFlags = HideFlags.HideInHierarchy;
		
		m_atlas = atlasObj.AddComponent<UIAtlas>();

		m_atlas.spriteMaterial = new Material(Shader.Find("AL_Base"));
	}

	// 更新する必要があるか
	protected virtual bool isNeedUpdateTexture()
	{
		// Hook read by create. True means the texture passed to create replaces the atlas
		// material's texture, and an override returning false keeps the existing one.
		return true;
	}

	void Start ()
	{
	
	}

	// 更新
	void Update ()
	{
		// Reapplied every frame, which is how the position and depth properties take effect.
		m_trans.localPosition = m_position;

		// 閉じたとき用のバッジを更新
		if( m_updateCloseBadge == true )
		{
			int number = 0;

			// Adds every button badge into the tab badge, so badges 2, 0 and 3 show 5. The badges
			// must already exist from create.
			for( int loopNum = 0; loopNum < m_contentsObjects.Length; loopNum++ )
			{
				AL_Badge badge = m_contentsObjects[loopNum].GetComponentInChildren<AL_Badge>();
				number += badge.number;
			}

			m_closeBadge.number = number;

			m_updateCloseBadge = false;
		}

		// 開く処理ある場合
		if( m_line != null ) 
		{
			Vector3 pos = m_menuRootObj.transform.localPosition;

			// The ratio is taken before deltaTime is added, so a slide's first frame draws its
			// start value. The ratio is eased with cubic-out, and the result is floored to a whole
			// pixel.
			float timeRatio = m_nowTime / m_animeTime;
			timeRatio = AL_Easing.getCubicOut( timeRatio, 1 );

			pos.y = Mathf.FloorToInt( m_line.getValue( timeRatio ) );
			m_nowTime += Time.deltaTime;

			// While closing, the tab swaps to the menu image once the eased ratio passes 0.9, just
			// before the column is hidden. m_tabChaned keeps this to once per slide.
			if( m_openFlg == false && m_tabChaned == false && timeRatio > 0.9f )
			{
				setTabSprite( false );
				m_tabChaned = true;
			}

			// 終了
			if( m_nowTime >= m_animeTime )
			{
				// At the end the exact target height replaces the eased value, then the status is
				// finalised and the delegate told. m_line is cleared so a new slide can start.
				if( m_openFlg == true )
				{
					pos.y = m_openPosY;
					m_status = STATUS.OPEN;
					if( m_delegate != null ) {
						m_delegate.pullDownMenuOnOpenFinish( this );
					}
				}
				else
				{
					// Covers a slide that ends before the 0.9 check above ever ran.
					if( m_tabChaned == false )
					{
						setTabSprite( false );
						m_tabChaned = true;
					}

					pos.y = m_closePosY;
					m_status = STATUS.CLOSE;
					if( m_delegate != null ) {
						m_delegate.pullDownMenuOnCloseFinish( this );
					}
				}
				m_line = null;
			}
			
			m_menuRootObj.transform.localPosition = pos;
		}
	}

	//====================================================================
	/**
	 * getter
	 */
	//====================================================================

	/** @brief  PullDownMenuのデリゲートをセットする
	 *  @param  デリゲートを設定する
	 *  @return none
	 */
	public AL_PullDownMenuDelegate	_delegate {
		set {
			m_delegate = value;
		}
		get {
			return m_delegate;
		}
	}

	/// <summary>
	/// Read only by create, which also overwrites x with 20. Only a y set before create changes the
	/// clip region.
	/// </summary>
	public Vector2	clipingPlusSize {
		set { 
			m_clipingPlusSize = value;
		}
		get { return m_clipingPlusSize; }
	}

	/** @brief  テクスチャのパスからテクスチャを読み取る
	 *  @param  path    テクスチャのパス cf:"_2D/bLAcky"
	 *  @return 読み取ったテクスチャを返す
	 */
	protected Texture pathFromTexture( string path )
	{
		// Returns null when nothing exists at the Resources path or the asset is not a Texture.
		Object obj = Resources.Load(path);
		if ( null == obj ){ return null; }	// テクスチャ読めるかな

		return obj as Texture;
	}

	// ポジション
	public Vector2  position
	{
		// Keeps the current z, so position and depth can be set independently.
		set { m_position = new Vector3( value.x, value.y, m_position.z ); }
		get { return m_position; }
	}

	/** @brief  メニューのサイズを取得
	 *  @return メニューのサイズをreturnする
	 */
	public Vector2	size
	{
		get
		{
			Vector2 nowSize;

			// Height is the visible tab plus the unhidden part of the column. Closed, the root
			// sits at the column height, so only the tab counts. Example: a 30-high tab over four
			// 40-high buttons gives 190 when open at 0.
			UIAtlas.Sprite sprite = activeSprite.GetAtlasSprite();

			nowSize.x = m_maxSize.x;
			nowSize.y = sprite.outer.height;
			nowSize.y += m_contentsHeight - Mathf.Abs(m_menuRootObj.transform.localPosition.y);

			return nowSize;
		}
	}

	public bool tabPressed
	{
		get { return m_tabPressed; }
	}

	public float depth
	{
		set
		{
			// Requires create to have run, since it rescales the colliders built there.
			m_position.z = value;

			float tmpScale = m_position.z * 2; // メニューにめり込まないように調整

			// スケール時に調整
			for( int loopNum = 0; loopNum < m_contentsObjects.Length; loopNum++ )
			{
				BoxCollider collider = m_contentsObjects[loopNum].GetComponentInChildren<BoxCollider>();
				if( collider != null )
				{
					// Example: depth 5 gives a z scale of 10 on every button and tab collider.
					collider.gameObject.transform.localScale = new Vector3( 1, 1, tmpScale );
				}
			}

			m_closeCollider.gameObject.transform.localScale = new Vector3( 1, 1, tmpScale );
			m_menuCollider.gameObject.transform.localScale = new Vector3( 1, 1, tmpScale );
		}

		get
		{
			return m_position.z;
		}
	}

	//====================================================================
	/**
	 * 初期化
	 */
	//====================================================================

	/** @brief  プルダウンメニューの作成
	 *  @param  path    テクスチャのパス cf:"_2D/bLAcky"
	 *  @param  contentsNum         ボタンの数
	 *  @param  startUVPos          UVの開始位置
	 *  @param  buttonUVSize        ボタンのサイズ
	 *  @param  closeUVSize       閉じるタブのサイズ
	 *  @param  menuUVSize          メニュータブのサイズ
	 *  @return none
	 */
	public void create( string path, int contentsNum, Vector2 startUVPos, Vector2 buttonUVSize, Vector2 closeUVSize, Vector2 menuUVSize )
	{
		Vector2 buttonOffUVPos, buttonOnUVPos;
		Vector2 closeUVPos, menuUVPos;

		List<int> listIndex = new List<int>();

		for( int loopNum = 0; loopNum < contentsNum; loopNum++ )
		{
			listIndex.Add( loopNum );
		}

		buttonOffUVPos.x = startUVPos.x;
		// Layout from startUVPos: close tab, then menu tab, then the button rows, with off images
		// in the first column and on images one button width right. Example: start (0,0), tabs 30
		// high, buttons 200x40 place button 0 off at (0,60) and on at (200,60).
		buttonOffUVPos.y = startUVPos.y + menuUVSize.y + closeUVSize.y;
		buttonOnUVPos.x = startUVPos.x + buttonUVSize.x;
		buttonOnUVPos.y =  buttonOffUVPos.y;

		closeUVPos.x = startUVPos.x;
		closeUVPos.y = startUVPos.y;
		// x starts at the same column as the close tab.
		menuUVPos.x = startUVPos.x;
		menuUVPos.y = closeUVPos.y + menuUVSize.y;
		
		create( pathFromTexture( path ), listIndex, buttonOffUVPos, buttonOnUVPos , buttonUVSize, menuUVPos, closeUVSize, closeUVPos, menuUVSize );

		// The menu starts closed, with no slide.
		setMenuStatus( false );
	}

	//新規関数 テクスチャ跳ばないようにした：実施２で用います
	protected void create( Texture texture, List<int> contentsIndexList, Vector2 buttonOffUVPos, Vector2 buttonOnUVPos , Vector2 buttonUVSize, Vector2 closeUVOffset, Vector2 closeUVSize, Vector2 menuUVOffset, Vector2 menuUVSize )
	{
		m_buttonObjTable.Clear();

		m_contentsHeight = 0.0f;

		Vector2 maxUVSize;
		
		maxUVSize.x = buttonUVSize.x;
		maxUVSize.y = 0;

		maxUVSize.x = Mathf.Max( maxUVSize.x, closeUVSize.x );
		maxUVSize.x = Mathf.Max( maxUVSize.x, menuUVSize.x );

		if( isNeedUpdateTexture() == true )
		{
			m_atlas.spriteMaterial.mainTexture = texture;
		}

		m_contentsObjects = new GameObject[contentsIndexList.Count];

		for( int loopNum = 0; loopNum < contentsIndexList.Count; loopNum++ )
		{
			// contentsNum picks the texture row, while loopNum sets the sprite name, the column
			// position and the reported index. This lets the list pick or reorder rows.
			int contentsNum = contentsIndexList[loopNum];

			string spriteNo = "bg_" + loopNum;

			Vector2 buttonFixedOffUVPos, buttonFixedOnUVPos;

			buttonFixedOffUVPos.x = buttonOffUVPos.x;
			// Row n sits n button heights below the first row, floored to whole pixels.
			buttonFixedOffUVPos.y = Mathf.FloorToInt( buttonOffUVPos.y + contentsNum * buttonUVSize.y );

			buttonFixedOnUVPos.x = buttonOnUVPos.x;
			buttonFixedOnUVPos.y = Mathf.FloorToInt( buttonOnUVPos.y + contentsNum * buttonUVSize.y );

			// オフの時の
			UIAtlas.Sprite offSprite = makeOffButtonSprite( spriteNo, buttonFixedOffUVPos, buttonUVSize );
			m_atlas.spriteList.Add( offSprite );

			// オンの時
			UIAtlas.Sprite onSprite = makeOnButtonSprite( spriteNo, buttonFixedOnUVPos, buttonUVSize );
			m_atlas.spriteList.Add( onSprite );

			m_contentsObjects[loopNum] = new GameObject( "contentObj:" + contentsNum.ToString() );
			m_contentsObjects[loopNum].transform.parent = m_menuRootObj.transform;
			// Buttons stack downward from the root, each one button height below the previous one.
			m_contentsObjects[loopNum].transform.localPosition = new Vector3( 0.0f, loopNum * -buttonUVSize.y, 0.0f );
			m_contentsObjects[loopNum].transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			GameObject bgObj = new GameObject("background");
			bgObj.transform.parent = m_contentsObjects[loopNum].transform;
			bgObj.transform.localPosition = Vector3.zero;
			bgObj.transform.localScale = new Vector3( 1.0f, 1.0f, 0.0f );
			
			UISprite bgSprite = bgObj.AddComponent<UISprite>();
			bgSprite.pivot = UIWidget.Pivot.TopLeft;
			// Depths rise down the column. The menu and close tabs take count+1 and count+2, so
			// they draw above every button.
			bgSprite.depth = loopNum + 1;
			bgSprite.atlas = m_atlas;
			bgSprite.spriteName = offSprite.name;
			
			bgSprite.MakePixelPerfect();

			// 押したときボタン用
			GameObject buttonObj = AL_RoomManager.addImageButtonComponentInChild( bgSprite, gameObject, "onButtonPressed", offSprite.name, onSprite.name );
			m_buttonObjTable.Add( buttonObj, loopNum );

			// バッジ用
			addBadgeComponentInChild( m_contentsObjects[loopNum] );

			maxUVSize.y += buttonUVSize.y;

			m_contentsHeight += buttonUVSize.y;
		}

		// The closed height equals the whole column, so raising the root by it leaves only the tab
		// inside the clip region.
		m_closePosY = Mathf.FloorToInt( contentsIndexList.Count * buttonUVSize.y );

		// 常に表示されているタブ部分
		GameObject baseTabObj = new GameObject("baseTabObj");
		baseTabObj.transform.parent = m_menuRootObj.transform;
		// The tab sits directly below the last button.
		baseTabObj.transform.localPosition = new Vector3( 0.0f, -m_closePosY, 0.0f );
		baseTabObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		maxUVSize.y += Mathf.Max( closeUVSize.y, menuUVSize.y );

		Vector2 menuUVOnPos;
		menuUVOnPos.x = buttonOnUVPos.x;
		menuUVOnPos.y = menuUVOffset.y;
		// メニューを押したときはUVSizeを小さめで表示する
		Vector2 menuOnUVSize;
		menuOnUVSize.x = menuUVSize.x;
		menuOnUVSize.y = menuUVSize.y - 1.0f;

		// メニューのオブジェクト
		UIAtlas.Sprite menuOffSprite = makeOffButtonSprite( "menu", menuUVOffset, menuOnUVSize );
		// Both images of each tab use a height one less than the size given.
		m_atlas.spriteList.Add( menuOffSprite );
		UIAtlas.Sprite menuOnSprite = makeOnButtonSprite( "menu", menuUVOnPos, menuOnUVSize );
		m_atlas.spriteList.Add( menuOnSprite );

		GameObject menuObj = new GameObject("menuSprite");
		menuObj.transform.parent = baseTabObj.transform;
		menuObj.transform.localPosition = Vector3.zero;
		menuObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		m_menuSprite = menuObj.AddComponent<UISprite>();
		m_menuSprite.pivot = UIWidget.Pivot.TopLeft;
		m_menuSprite.depth = contentsIndexList.Count + 1;
		m_menuSprite.atlas = m_atlas;
		m_menuSprite.spriteName = menuOffSprite.name;

		m_menuSprite.MakePixelPerfect();

		// 押してアニメ開始する
		AL_RoomManager.addImageButtonComponentInChild( m_menuSprite, gameObject, "onTabButtonPressed", menuOffSprite.name, menuOnSprite.name );

		m_menuCollider = m_menuSprite.GetComponentInChildren<BoxCollider>();
		// This collider is taller than the sprite, and its top edge reaches 0.45 of the sprite's
		// height above the sprite.
		m_menuCollider.center = new Vector3( 0.5f, -0.2f, 0.0f );
		m_menuCollider.size = new Vector3( 1.0f, 1.3f, 1.0f );

		Vector2 closeUVOnPos;
		closeUVOnPos.x = buttonOnUVPos.x; 
		closeUVOnPos.y = closeUVOffset.y;

		Vector2 closeOnUVSizeOff;
		closeOnUVSizeOff.x = closeUVSize.x;
		closeOnUVSizeOff.y = closeUVSize.y - 1.0f;

		// 隠すタブのオブジェクト
		UIAtlas.Sprite closeOffSprite = makeOffButtonSprite( "close", closeUVOffset, closeOnUVSizeOff );
		m_atlas.spriteList.Add( closeOffSprite );
		UIAtlas.Sprite closeOnSprite = makeOnButtonSprite( "close", closeUVOnPos, closeOnUVSizeOff );
		m_atlas.spriteList.Add( closeOnSprite );
		
		GameObject closeObj = new GameObject("closeSprite");
		closeObj.transform.parent = baseTabObj.transform;
		closeObj.transform.localPosition = Vector3.zero;
		closeObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		
		m_closeSprite = closeObj.AddComponent<UISprite>();
		m_closeSprite.pivot = UIWidget.Pivot.TopLeft;
		m_closeSprite.depth = contentsIndexList.Count + 2;
		m_closeSprite.atlas = m_atlas;
		m_closeSprite.spriteName = closeOffSprite.name;

		m_closeSprite.MakePixelPerfect();

		// 押してアニメ開始する
		AL_RoomManager.addImageButtonComponentInChild( m_closeSprite, gameObject, "onTabButtonPressed", closeOffSprite.name, closeOnSprite.name );

		m_closeCollider = m_closeSprite.GetComponentInChildren<BoxCollider>();

		// バッジ用
		GameObject bObj = new GameObject("badge");
		bObj.transform.parent = baseTabObj.transform;
		bObj.transform.localPosition = new Vector3( 160.0f, -3.0f, -10.0f );
		bObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		
		m_closeBadge = bObj.AddComponent<AL_Badge>();
		m_closeBadge.number = 0;

		// クリッピングコンポーネント関連
		m_clipingPlusSize.x = 20;

		if( m_clipingPanel != null )
		{
			Vector2 clipingPanelSize = new Vector2( maxUVSize.x + m_clipingPlusSize.x, maxUVSize.y + m_clipingPlusSize.y );
			// Width is the widest element plus the x margin, centred at half the widest width so
			// the margin splits evenly across both sides. Height runs down from the top. Example:
			// widest 200 with margin 20 gives width 220, centred at x 100.
			m_clipingPanel.clipRange = new Vector4( clipingPanelSize.x * 0.5f - m_clipingPlusSize.x * 0.5f, -clipingPanelSize.y * 0.5f, clipingPanelSize.x, clipingPanelSize.y );
			m_clipingPanel.clipSoftness = new Vector2( 0.0f, 0.0f );
		}

		m_maxSize = maxUVSize;

		// Set after the badges exist, so every button badge and the tab badge turn red.
		defaultBadgeColor = AL_Badge.Color.Red;

		// バッジを更新
		m_updateCloseBadge = true;
	}

	// offの時のスプライトを作成する
	UIAtlas.Sprite makeOffButtonSprite( string baseSpriteName, Vector2 baseUVPos, Vector2 UVSize )
	{
		// Off and on images differ only by the _off or _on suffix on a shared base name. The image
		// buttons swap between these names.
		UIAtlas.Sprite offSprite = new UIAtlas.Sprite()
		{
			name = baseSpriteName + "_off",
			outer = new Rect( baseUVPos.x, baseUVPos.y, UVSize.x, UVSize.y ),
		};


		return offSprite;
	}

	// onの時のスプライトを作成する
	UIAtlas.Sprite makeOnButtonSprite( string baseSpriteName, Vector2 baseUVPos, Vector2 UVSize )
	{
		
		UIAtlas.Sprite onSprite = new UIAtlas.Sprite()
		{
			name = baseSpriteName + "_on",
			outer = new Rect( baseUVPos.x, baseUVPos.y, UVSize.x, UVSize.y ),
		};

		return onSprite;
	}

	//====================================================================
	/**
	 * ボタンオブジェクトを追加する
	 */
	//====================================================================
	GameObject addButtonComponent( GameObject obj, string functionName )
	{
		
		// The unit box centred at (0.5,-0.5) spans right and down from the parent's origin,
		// matching a top-left pivot. Clicks send functionName to this object.
		GameObject buttonObj = new GameObject("button");
		buttonObj.transform.parent = obj.transform;
		buttonObj.transform.localPosition = Vector3.zero;
		buttonObj.transform.localScale = new Vector3( 1.0f, 1.0f, 0.0f );
		
		BoxCollider boxCollider = buttonObj.AddComponent<BoxCollider>();
		boxCollider.isTrigger = true;
		boxCollider.center = new Vector3( 0.5f, -0.5f, 0.0f );
		boxCollider.size = new Vector3( 1.0f, 1.0f, 1.0f );

		UIButtonMessage messege = buttonObj.AddComponent<UIButtonMessage>();
		messege.target = gameObject;
		messege.functionName = functionName;
		messege.trigger = UIButtonMessage.Trigger.OnClick;

		return buttonObj;
	}

	GameObject addImageButtonComponent( UISprite target, string functionName, string normalSprite, string pressedSprite )
	{
		
		// Same collider and message as addButtonComponent, plus an image button that swaps the
		// target sprite between the two names.
		GameObject buttonObj = new GameObject("button");
		buttonObj.transform.parent = target.gameObject.transform;
		buttonObj.transform.localPosition = Vector3.zero;
		buttonObj.transform.localScale = new Vector3( 1.0f, 1.0f, 0.0f );
		
		BoxCollider boxCollider = buttonObj.AddComponent<BoxCollider>();
		boxCollider.isTrigger = true;
		boxCollider.center = new Vector3( 0.5f, -0.5f, 0.0f );
		boxCollider.size = new Vector3( 1.0f, 1.0f, 1.0f );
		
		UIButtonMessage messege = buttonObj.AddComponent<UIButtonMessage>();
		messege.target = gameObject;
		messege.functionName = functionName;
		messege.trigger = UIButtonMessage.Trigger.OnClick;
		
		UIImageButton imageButton = buttonObj.AddComponent<UIImageButton>();
		imageButton.target = target;
		imageButton.normalSprite = normalSprite;
		imageButton.hoverSprite = normalSprite;				// なくても良いので、ここに便宜上通常を
		imageButton.pressedSprite = pressedSprite;			// なくても良いので、ここにオンを
		
		return buttonObj;
	}


	void addBadgeComponentInChild( GameObject obj )
	{
		GameObject baseObj = new GameObject("badgeRoot");
		baseObj.transform.parent = obj.transform;
		baseObj.transform.localPosition = new Vector3( 0.0f, 0.0f, obj.transform.localPosition.z - 0.1f );
		baseObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		// バッジ用
		GameObject bObj = new GameObject("badge");
		bObj.transform.parent = baseObj.transform;
		bObj.transform.localPosition = new Vector3( 160.0f, -8.0f, 0.0f );
		bObj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		// Each button gets its own badge. Update and setBadgeNumber later find it with
		// GetComponentInChildren.
		AL_Badge badge = bObj.AddComponent<AL_Badge>();
		badge.badgeColor = AL_Badge.Color.Red;
		badge.number = 0;
	}


	// メニューの開き方を変更
	//====================================================================
	/** @brief  プルダウンメニューの開き方を開く、閉じるのいずれかで設定する
	 *  @param  open    開くならtrue、閉じるならfalseを指定
	 *  @return none
	 */
	//====================================================================
	public void setMenuStatus( bool open )
	{
		// Jumps straight to the open or closed height without a slide or delegate calls,
		// cancelling any slide in progress.
		m_line = null;
		m_openFlg = open;
		if( open == true )
		{
			Transform trans = m_menuRootObj.transform;
			m_menuRootObj.transform.localPosition = new Vector3( 0.0f, m_openPosY, trans.localPosition.z );
			m_status = STATUS.OPEN;
		}
		else
		{
			Transform trans = m_menuRootObj.transform;
			m_menuRootObj.transform.localPosition = new Vector3( 0.0f, m_closePosY, trans.localPosition.z );
			m_status = STATUS.CLOSE;
		}

		setTabSprite( open );
	}

	// タブの表示を切り替える
	//====================================================================
	/** @brief  表示をセットする前の関数SetMenuStatus()の中で見えるタブを変更する
	 *  @param  openFlg SetMenuStatus()で受け取った値をそのまま入れる
	 *  @return none
	 */
	//====================================================================
	void setTabSprite( bool openFlg )
	{
		// Only one tab is shown and clickable at a time. Open shows the close tab, and closed
		// shows the menu tab plus the total badge.
		if( openFlg == true )
		{
			m_closeSprite.alpha = 1.0f;
			m_menuSprite.alpha = 0.0f;

			m_closeCollider.enabled = true;
			m_menuCollider.enabled = false;

			m_closeBadge.enabled = false;
		}
		else
		{
			m_closeSprite.alpha = 0.0f;
			m_menuSprite.alpha = 1.0f;

			m_closeCollider.enabled = false;
			m_menuCollider.enabled = true;

			m_closeBadge.enabled = true;
		}

	}

	UISprite		activeSprite
	{
		// The tab shown in the current state, read by size.
		get { return m_openFlg == true ? m_closeSprite : m_menuSprite; }
	}

	//====================================================================
	/** @brief  プルダウンメニューの状態を取得する
	 *  @return 現在の状態
	 */
	//====================================================================
	public STATUS	status {
		get { return m_status; }
	}

	/** @brief  押されたボタンのオブジェクトからインデックスを求めデリゲートに通知する
	 *  @param  obj  押されたボタンのオブジェクト
	 *  @return none
	 */
	void onButtonPressed( GameObject obj )
	{
		// The menu tab collider is enabled only in the closed tab state, so button clicks are
		// dropped then. The delegate receives the column position.
		if( m_menuCollider.enabled == true )
			return;
		
		//根本的な原因がわかってないが、この関数を二回呼ぶことがある
		//二回呼ぶ→タブ変えるまでHashTabelの仲にタブ情報が二回呼ばれているみたい
		if( m_buttonObjTable.ContainsKey(obj) == true )
		{
			int index = (int)m_buttonObjTable[obj];
			
			if( m_delegate != null ) {
				m_delegate.pullDownMenuOnButtonPressed( this, index );
			}
		}
	}
	
	//====================================================================
	/**
	 * メニューを開く処理
	 */
	//====================================================================
	
	//====================================================================
	/** @brief  プルダウンメニューを開くような処理
	 *  @param  none
	 *  @return none
	 */
	//====================================================================
	public void opneMenu()
	{
		// Ignored while a slide runs or when already open. Unlike closing, the tab swaps at the
		// start.
		if( m_line != null || m_openFlg == true )
			return;
		
		m_line = new AL_Line();
		
		m_openFlg = true;
		
		setTabSprite( m_openFlg );
		
		m_line.init( m_closePosY, m_openPosY );
		
		m_status = STATUS.BEGIN_OPEN;
		
		if( m_delegate != null ) 
		{
			m_delegate.pullDownMenuOnBeginOpen( this );
		}
		
		// 初期化
		m_nowTime = 0.0f;
	}

	//====================================================================
	/**
	 * メニューを閉じる処理
	 */
	//====================================================================

	//====================================================================
	/** @brief  プルダウンメニューを閉じるような処理
	 *  @param  none
	 *  @return none
	 */
	//====================================================================
	public void closeMenu()
	{
		// Ignored while sliding or already closed. The tab swap happens later in Update.
		if( m_line != null || m_openFlg == false )
			return;

		m_line = new AL_Line();

		m_openFlg = false;

		// Cleared so the close-tab swap runs again during this slide.
		m_tabChaned = false;

		m_line.init( m_openPosY, m_closePosY );

		m_status = STATUS.BEGIN_CLOSE;

		if( m_delegate != null ) 
		{
			m_delegate.pullDownMenuOnBeginClose( this );
		}

		// 初期化
		m_nowTime = 0.0f;
	}

	// メニューのタブを押したとき
	void onTabButtonPressed()
	{
		// 押してタブ変えずにアニメ
		if( m_line != null )
			return;

		m_line = new AL_Line();

		// Toggles the current state. The close branch leaves the tab swap to Update, as closeMenu
		// does.
		m_openFlg = !m_openFlg;

		//iPhoneテスト：早いタッチ対策
		m_tabPressed = true;

		// 開き
		if( m_openFlg == true )
		{
			setTabSprite( true );

			m_line.init( m_closePosY, m_openPosY );

			m_status = STATUS.BEGIN_OPEN;

			if( m_delegate != null ) 
			{
				m_delegate.pullDownMenuOnBeginOpen( this );
			}
		}
		// 閉じ
		else
		{
			m_line.init( m_openPosY, m_closePosY );

			m_status = STATUS.BEGIN_CLOSE;

			if( m_delegate != null ) 
			{
				m_delegate.pullDownMenuOnBeginClose( this );
			}
		}

		//iPhoneテスト：早いタッチ対策
		m_tabPressed = false;

		// 初期化
		m_nowTime = 0.0f;

		m_tabChaned = false;
	}

	public void setBadgeNumber( int index, int number )
	{
		AL_Badge badge = null;

		if( m_contentsObjects == null )
			return;

		// Out-of-range indices and calls before create are ignored. A change marks the tab total
		// for recount on the next Update.
		if( index >= 0 && index < m_contentsObjects.Length )
		{
			badge = m_contentsObjects[index].GetComponentInChildren<AL_Badge>();
			badge.number = number;
			
			// バッジを更新
			m_updateCloseBadge = true;
		}
	}

	/// <summary>
	/// Write-only. It recolours every button badge and the tab badge, skipping whichever does not
	/// exist yet.
	/// </summary>
	public AL_Badge.Color	defaultBadgeColor {
		set
		{
			if( m_contentsObjects != null )
			{
				AL_Badge badge = null;
			
				for( int loopNum = 0; loopNum < m_contentsObjects.Length; loopNum++ )
				{
					badge = m_contentsObjects[loopNum].GetComponentInChildren<AL_Badge>();
					badge.badgeColor = value;
				}
			}

			if( m_closeBadge != null )
			{
				m_closeBadge.badgeColor = value;
			}
		}
	}

	public void setBadgeColor( int index, AL_Badge.Color color )
	{
		AL_Badge badge = null;

		if( m_contentsObjects == null )
			return;

		// Unlike setBadgeNumber, this leaves the tab badge unchanged.
		if( index >= 0 && index < m_contentsObjects.Length )
		{
			badge = m_contentsObjects[index].GetComponentInChildren<AL_Badge>();
			badge.badgeColor = color;
		}
	}
}
