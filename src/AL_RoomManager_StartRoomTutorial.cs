/*
 * Shows a four-page tutorial as a strip of images inside one moving container, turned by back/next
 * buttons or by horizontal swipes. Update drives Mode: init_screen builds the panel, images,
 * buttons and page counters, open opens the scene in the next frame, wait runs move each frame,
 * and confirming switches to Scene_StartRoomName. A page turn changes the index, counter and
 * buttons at once and only queues an 800-unit offset; move then slides the container by up to 120
 * units per frame until that offset is used up.
 */
using UnityEngine;

public class AL_RoomManager_StartRoomTutorial : AL_RoomManager
{
	/// <summary>
	/// Each value serves both as a sprite depth and, negated, as that sprite's z position.
	/// </summary>
	private enum OBJ_Z
	{
		BG			= 1000,		// 背景
		BASE_T		= 1100,		// ベーステクスチャ 上
		BASE_C		= 1101,		// ベーステクスチャ 中
		BASE_B		= 1102,		// ベーステクスチャ 下
		IMAGE_BASE	= 1103,		// イメージテクスチャ
		PAGE_BASE	= 1104,		// ページ数 ベース
		PAGE_SLASH	= 1105,		// ページ数 スラッシュ
		BUTTON_BACK	= 1106,		// ボタン 前
		BUTTON_NEXT	= 1107,		// ボタン 次
		BUTTON_END	= 1108,		// ボタン 確認
		NUM_ALL		= 1109,		// ページ数 総数
		NUM_NOW		= 1110,		// ページ数 現在
	}

	/// <summary>
	/// 状態.
	/// </summary>
	public enum STEP
	{
		init_screen,
		open,
		wait,
		next,
		end
	}

	private STEP step;

	/// <summary>
	/// Spacing between tutorial images and the distance of one page turn; image i sits at x = 800 *
	/// i.
	/// </summary>
	private const int		PAGE_OFFSET					= 800;							// ページオフセット
	/// <summary>
	/// Page count; the last index is IMAGE_MAX - 1 = 3, which setPageData also tests as the literal
	/// 3.
	/// </summary>
	private const int		IMAGE_MAX					= 4;							// イメージ最大数

	// オブジェクトツリー格納用
	private GameObject		m_nextButton;		// 次へボタン
	private GameObject		m_endButton;		// 確認ボタン
	private GameObject		m_nowNowNum;		// 現在ページ
	private GameObject		m_imageBase;		// 現在イメージBASE
	private GameObject		m_backButton;		// 前へボタン

	private int			m_nowIndex;										// 現在ページ
	/// <summary>
	/// Per-frame cap on the slide: an 800-unit turn moves 120 on six frames (720 in all) and the
	/// remaining 80 on the seventh.
	/// </summary>
	private int			m_moveSpeed					= 120;								// 移動スピード
	/// <summary>
	/// Distance still to slide: +800 queued by back, -800 by next, and counted down to zero by
	/// move; while it is non-zero, further turns are refused.
	/// </summary>
	private int			m_moveOffset;										// 移動量
	private float			m_startTouchX;										// 開始位置
	private float			m_endTouchX;										// 終了位置


	private AL_MultipleScreensManager	m_multiScreenManager	= new AL_MultipleScreensManager();

	PageNumInfo pageNumInfo = new PageNumInfo();

	void Start()
	{
		init();
	}

	private void init()
	{
		step = STEP.init_screen;
	}

	void Update()
	{
		Mode();
	}

	private void Mode()
	{
		switch (step)
		{
		//-----------------------------------
		case STEP.init_screen:
			init_screen();
			// init_screen and the scene open run in separate frames, so the scene opens only after
			// every object exists.
			step  = STEP.open;

			break;

		//-----------------------------------
		case STEP.open:
			AL_SceneManager.Instance.open();
			step  = STEP.wait;

			break;

		//-----------------------------------
		// ボタン待ち
		case STEP.wait:
			move();
			break;

			//-----------------------------------
		case STEP.next:
			step = STEP.end;
			AL_SceneManager.Instance.nextScene("Scene_StartRoomName");
			break;
		}
	}

	private void init_screen()
	{
		// マルチスクリーン管理のルート生成
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);

		//背景
		Texture		bg_ro			= (Texture)Resources.Load("Common/commonBG");
		GameObject bg				= AL_RoomManager.loadSimpleSprite(bg_ro, new Rect(0, 0, 720, 1280));
		AL_UISprite s				= bg.GetComponent<AL_UISprite>();
		s.setPos (0, 0, -1000);
		s.setScale (1);
		s.depth = (int)(OBJ_Z.BG);
		bg.name = "bg";
		// マルチスクリーン管理対象に登録
		m_multiScreenManager.setParent(bg);

		// Container for every panel element; when AL_Screen.Is4SDisplay is true it is lifted 100
		// units, which moves the whole panel together.
		GameObject pRoot = new GameObject("BASE");
		if (AL_Screen.Is4SDisplay)
		{
			pRoot.transform.localPosition = new Vector3(0f, 100f, 0f);
		}
		// マルチスクリーン管理対象に登録
		m_multiScreenManager.setParent(pRoot);

		//アトラスの呼び出し
		GameObject atlas_g			= AL_RoomManager.createAtlas("StartRoom/tutorial/tutorial");
		UIAtlas atlas				= atlas_g.GetComponent<UIAtlas>();

		// -----------------------------------
		// ベース
		GameObject baseTop			= AL_RoomManager.loadSimpleSprite(atlas, new Rect(0, 0, 660, 28), "top");
		baseTop.transform.parent	= pRoot.transform;
		baseTop.GetComponent<AL_UISprite>().setPos(32, -146f + 20, -(int)(OBJ_Z.BASE_T));
		baseTop.GetComponent<AL_UISprite>().depth = (int)(OBJ_Z.BASE_T);
		baseTop.name				= "baseTop";
		GameObject baseCenter		= AL_RoomManager.loadSimpleSprite(atlas, new Rect(0, 29, 660, 1), "center");
		baseCenter.transform.parent	= pRoot.transform;
		baseCenter.GetComponent<AL_UISprite>().setPos(32, -174 + 20, -(int)(OBJ_Z.BASE_C));
		baseCenter.GetComponent<AL_UISprite>().depth = (int)(OBJ_Z.BASE_C);
		// The top piece starts at y -126 (-146 + 20) and, being 28 high, ends at -154, where this
		// 1-unit atlas slice begins; stretched to 896, it reaches -1050, where the bottom piece
		// sits.
		baseCenter.GetComponent<AL_UISprite>().setSizeY(896);
		baseCenter.name				= "baseCenter";
		GameObject baseBottom		= AL_RoomManager.loadSimpleSprite(atlas, new Rect(0, 31, 660, 28), "bottom");
		baseBottom.transform.parent	= pRoot.transform;
		baseBottom.GetComponent<AL_UISprite>().setPos(32, -1050f, -(int)(OBJ_Z.BASE_B));
		baseBottom.GetComponent<AL_UISprite>().depth = (int)(OBJ_Z.BASE_B);
		baseBottom.name				= "baseBottom";

		// ------------------------------------
		// イメージ作成
		m_imageBase						= new GameObject("BASE");
		m_imageBase.transform.parent	= pRoot.transform;
		// Only this container moves during a page turn; its children sit at x 0, 800, 1600 and
		// 2400, so page n is in view once the container has moved -800 * n from x 46.
		m_imageBase.transform.localPosition	= new Vector3(46, -140, -(int)(OBJ_Z.IMAGE_BASE));
		m_imageBase.transform.localScale	= Vector3.one;
		for (int i = 0;i<IMAGE_MAX;i++)
		{
			Texture iamge_ro			= (Texture)Resources.Load("StartRoom/tutorial/tutorial_"+i);
			GameObject image			= AL_RoomManager.loadSimpleSprite(iamge_ro, new Rect(0, 0, iamge_ro.width, iamge_ro.height));
			image.name					= "IMAGE_"+i;
			image.GetComponent<AL_UISprite>().setPos(PAGE_OFFSET * i, 0);
			image.transform.parent		= m_imageBase.transform;
		}

		// ---------------------------------------
		// ページ数
		GameObject pageBase				= AL_RoomManager.loadSimpleSprite(atlas, new Rect(0,154,128,64), "pageBase");
		pageBase.transform.parent		= pRoot.transform;
		pageBase.GetComponent<AL_UISprite>().setPos(296f, -1094f, -(int)(OBJ_Z.PAGE_BASE));
		pageBase.GetComponent<AL_UISprite>().depth = (int)(OBJ_Z.PAGE_BASE);
		pageBase.name					= "pageBase";
		GameObject pageSlash			= AL_RoomManager.loadSimpleSprite(atlas, new Rect(200,130 ,10, 24), "pageSlash");
		pageSlash.transform.parent		= pRoot.transform;
		pageSlash.GetComponent<AL_UISprite>().setPos(354f, -1116f, -(int)(OBJ_Z.PAGE_SLASH));
		pageSlash.GetComponent<AL_UISprite>().depth = (int)(OBJ_Z.PAGE_SLASH);
		pageSlash.name					= "pageSlash";

		// -------------------------------------
		// 前へボタン
		m_backButton					= AL_RoomManager.createButton(atlas.texture, new Rect(214,  60, 175, 73), 
		                                                                     new Rect(214, 134, 175, 73), base.gameObject, "onBackButtonDown");
		m_backButton.transform.parent	= pRoot.transform;
		m_backButton.name				= "backButton";
		m_backButton.transform.localPosition = new Vector3(60f, -1092f, -(int)(OBJ_Z.BUTTON_BACK));
		// Starts hidden because page 0 has no previous page; after this its visibility is set only
		// by setPageData.
		m_backButton.SetActive(false);
		m_backButton.transform.localScale	= Vector3.one;

		// 次へボタン
		m_nextButton					= AL_RoomManager.createButton(atlas.texture, new Rect(566,  60, 175, 73), 
		                                                                     new Rect(566, 134, 175, 73), base.gameObject, "onNextButtonDown");
		m_nextButton.transform.parent	= pRoot.transform;
		m_nextButton.name				= "nextButton";
		m_nextButton.transform.localPosition = new Vector3(490f, -1092f, -(int)(OBJ_Z.BUTTON_NEXT));
		m_nextButton.transform.localScale	= Vector3.one;

		// endButton
		m_endButton						= AL_RoomManager.createButton(atlas.texture, new Rect(390,  60, 175, 73), 
		                                                                     new Rect(390, 134, 175, 73), base.gameObject, "onEndButtonDown");
		m_endButton.transform.parent	= pRoot.transform;
		m_endButton.name				= "endButton";
		// The confirm button uses the next button's position and z, and setPageData shows only one
		// of the two at a time.
		m_endButton.transform.localPosition = new Vector3(490f, -1092f, -(int)(OBJ_Z.BUTTON_NEXT));
		m_endButton.SetActive(false);
		m_endButton.transform.localScale	= Vector3.one;


		// 総ページ数
		GameObject ALL						= new GameObject("ALL");
		ALL.transform.parent				= pRoot.transform;
		AL_Number				allScript	= ALL.AddComponent<AL_Number>();
		allScript.init(2);
		allScript.loadFromNumberSpriteInfo(pageNumInfo, atlas.texture);
		// The total is left-pivoted at x 365, to the right of the slash at 354, and the current
		// page is right-pivoted at 337, to its left, so each number grows away from the slash.
		allScript.pivot						= AL_Number.Pivot.Left;
		allScript.number					= IMAGE_MAX;
		allScript.position					= new Vector3(365f, -1116f, -(int)(OBJ_Z.NUM_ALL));
		allScript.zeroEnable				= false;

		//今のページ数
		m_nowNowNum							= new GameObject("NOW");
		m_nowNowNum.transform.parent		= pRoot.transform;
		AL_Number				nowScript	= m_nowNowNum.AddComponent<AL_Number>();
		nowScript.init(2);
		nowScript.loadFromNumberSpriteInfo(pageNumInfo, atlas.texture);
		nowScript.pivot						= AL_Number.Pivot.Right;
		// Starts at 1 to match m_nowIndex 0; from then on setPageData shows m_nowIndex + 1.
		nowScript.number					= 1;
		nowScript.position					= new Vector3(337f, -1116f, -(int)(OBJ_Z.NUM_NOW));
		nowScript.zeroEnable				= false;
	}

	/// <summary>
	/// 前ボタンが押された.
	/// </summary>
	private void onBackButtonDown()
	{
		// The flag is false for swipes, so only button presses play the OK sound.
		onBackButtonDown(true);
	}
	
	private void onBackButtonDown(bool seflg)
	{
		if (m_nowIndex == 0)
		{
			return;
		}
	
		// A turn is accepted only once the previous slide has finished (m_moveOffset 0), so the
		// index never runs ahead of the image position.
		if (m_moveOffset == 0)
		{
			if (seflg == true)
			{
				// OK音（決定音）を再生
				AL_SoundManager.Instance.playOK();				
			}
			m_moveOffset += PAGE_OFFSET;
			m_nowIndex     -= 1;
			setPageData();
		}		
	}

	/// <summary>
	/// 次ボタンが押された.
	/// </summary>
	private void onNextButtonDown()
	{
		onNextButtonDown(true);
	}

	private void onNextButtonDown(bool seFlg)
	{
		if (m_moveOffset == 0)
		{
			if (seFlg == true)
			{
				// OK音（決定音）を再生
				AL_SoundManager.Instance.playOK();				
			}
			// No upper bound is checked here; at index 3 the next button is hidden and the swipe
			// path skips this call.
			m_moveOffset -= PAGE_OFFSET;
			m_nowIndex+=1;
			setPageData();
		}
	}

	/// <summary>
	/// 確認が押された.
	/// </summary>
	private void onEndButtonDown()
	{
		// OK音（決定音）を再生
		AL_SoundManager.Instance.playOK();
		step = STEP.next;
	}

	/// <summary>
	/// ページの表示を切り替える.
	/// </summary>
	private void setPageData()
	{
		// Called as soon as the index changes, before the slide finishes. E.g. index 3 shows page
		// 4, shows back, hides next and shows confirm.
		m_nowNowNum.GetComponent<AL_Number>().number = m_nowIndex+1;

		if (m_nowIndex == 0)
		{
			m_backButton.SetActive(false);
		}
		else
		{
			m_backButton.SetActive(true);
		}

		if (m_nowIndex == 3)
		{
			m_nextButton.SetActive(false);
			m_endButton.SetActive(true);
		}
		else
		{
			m_nextButton.SetActive(true);
			m_endButton.SetActive(false);
		}
	}

	/// <summary>
	/// 移動処理.
	/// </summary>
	private void move()
	{
		//タッチ開始
		foreach (Vector2 tempPoint in AL_Touch.getTouchesBegan())
		{
			m_startTouchX	= tempPoint.x;
		}

		//タッチ終了
		foreach (Vector2 tempPoint in AL_Touch.getTouchesEnded())
		{
			m_endTouchX	= tempPoint.x;

			//-
			if (m_endTouchX - m_startTouchX > 100)
			{
				onBackButtonDown(false);
			}
			//+
			else if (m_endTouchX - m_startTouchX < -100)
				{
				if (m_nowIndex  == IMAGE_MAX - 1)
				{
					continue;
				}
				onNextButtonDown(false);				
			}
		}

		int mm = 0;
		if (m_moveOffset == 0)
		{
			return;			
		}
		// mm is the pending offset clamped to ±m_moveSpeed: with -800 pending, mm is -120 six
		// times, then -80, after which the offset is 0 and move returns early.
		if (m_moveOffset > 0)
		{
			if (m_moveOffset > m_moveSpeed)
			{
				mm =m_moveSpeed;
			}
			else
			{
				mm = m_moveOffset;
			}
		}
		else if (m_moveOffset < 0)
		{
			if (m_moveOffset < -m_moveSpeed)
			{
				mm = -m_moveSpeed;
			}
			else
			{
				mm = m_moveOffset;
			}
		}
		m_imageBase.transform.localPosition = new Vector3(m_imageBase.transform.localPosition.x + mm, 
		                                                  m_imageBase.transform.localPosition.y,
		                                                  m_imageBase.transform.localPosition.z);
		m_moveOffset -= mm;
	}

}
