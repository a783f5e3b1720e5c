/*
 * Draws a bar of six tab buttons under one child root and puts a red badge on each tab. The lit
 * tab depends on the current scene name, or on scene data in the web view room; that tab gets no
 * button. All bars share one static sprite atlas that is built lazily and survives scene loads.
 * Badge counts are reread only after OnUpdateItem bumps a shared version. Each pressed tab first
 * passes canMove and then asks AL_SceneManager for the next scene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 6タブ: the tab bar at the bottom of the home screens. Six 120x112 tabs lead to my page, my
/// room, character select, gacha, shop and settings, each with a badge. The tab of the screen
/// shown is lit. Texture Common/common_6tab: normal tabs in the top row, lit ones below.
/// </summary>
public class AL_6Tab : MonoBehaviour
{
	public enum TAB
	{
		MYPAGE,
		MYROOM,
		CHARACTER,
		GACHA,
		SHOP,
		CONFIG,
		MAX,
	};

	public const int TAB_WIDTH	= 120;
	public const int HEIGHT		= 112;

	/// <summary>
	/// Built on first use by tabAtlas and kept across loads; after clearCache the next Awake builds
	/// it again.
	/// </summary>
	static UIAtlas	s_tabAtlas		= null;
	// OnUpdateItem counts up; each bar refreshes its badges when it sees a new count.
	static int		s_badgeVersion	= 0;

	Transform		m_trans;
	GameObject		m_rootObj;
	AL_Badge[]		m_badges		= new AL_Badge[(int)TAB.MAX];
	/// <summary>
	/// Starts at -1, which never matches the static version (0 and up), so the first Update always
	/// fills the badges.
	/// </summary>
	int				m_badgeVersion	= -1;

	void Awake()
	{
		m_trans = gameObject.transform;

		// Keeping the tabs and badges under one child lets OnEnable and OnDisable show or hide the
		// whole bar at once.
		m_rootObj = new GameObject("root");
		m_rootObj.transform.parent = m_trans;
		m_rootObj.transform.localPosition = Vector3.zero;
		m_rootObj.transform.localScale = new Vector3(1, 1, 1);

		UIAtlas atlas = tabAtlas;
		// When this is MAX, no index matches, so all six tabs get off sprites and buttons.
		int selectTab = (int)selectedTab;

		for(int i = 0; i < (int)TAB.MAX; i++)
		{
			GameObject obj = new GameObject("tab" + i);
			obj.transform.parent = m_rootObj.transform;
			// For example, tab 3 sits at x 360, and the six tabs span 720.
			obj.transform.localPosition = new Vector3(i * TAB_WIDTH, 0, 0);
			obj.transform.localScale = new Vector3(1, 1, 0);
			UISprite sprite = obj.AddComponent<UISprite>();
			sprite.pivot = UIWidget.Pivot.TopLeft;
			sprite.depth = 1;
			sprite.atlas = atlas;

			if(i == selectTab)
			{
				// 表示中の画面のタブは押せない
				sprite.spriteName = "tab" + i + "_on";
			}
			else
			{
				sprite.spriteName = "tab" + i + "_off";
				// The handler name comes from the enum name, so i = 3 gives onGACHAPressed.
				AL_RoomManager.addImageButtonComponentInChild(sprite, gameObject, "on" + (TAB)i + "Pressed", "tab" + i + "_off", "tab" + i + "_on");
			}
			sprite.MakePixelPerfect();

			GameObject badgeObj = new GameObject("badge");
			badgeObj.transform.parent = m_rootObj.transform;
			// The badge's 44-wide circle covers x 72 to 116 inside its tab, and z -2 puts it in
			// front of the tab sprite.
			badgeObj.transform.localPosition = new Vector3(i * TAB_WIDTH + 72, -4, -2);
			badgeObj.transform.localScale = new Vector3(1, 1, 1);
			m_badges[i] = badgeObj.AddComponent<AL_Badge>();
			m_badges[i].badgeColor = AL_Badge.Color.Red;
		}
	}

	void Update()
	{
		// Counts are fetched only after OnUpdateItem, not every frame.
		if(m_badgeVersion != s_badgeVersion)
		{
			m_badgeVersion = s_badgeVersion;
			m_badges[(int)TAB.MYPAGE].number	= AL_BadgeCalcManager.get6TabMyPageBadgeCount();
			m_badges[(int)TAB.MYROOM].number	= AL_BadgeCalcManager.get6TabMyRoomBadgeCount();
			m_badges[(int)TAB.CHARACTER].number	= AL_BadgeCalcManager.get6TabKereRoomBadgeCount();
			m_badges[(int)TAB.GACHA].number		= AL_BadgeCalcManager.get6TabGachaRoomBadgeCount();
			m_badges[(int)TAB.SHOP].number		= AL_BadgeCalcManager.get6TabShopRoomBadgeCount();
			m_badges[(int)TAB.CONFIG].number	= AL_BadgeCalcManager.get6TabConfigRoomBadgeCount();
		}
	}

	void OnEnable()
	{
		// Unity's null test is also true once the root object has been destroyed.
		if(m_rootObj != null)
		{
			m_rootObj.SetActive(true);
		}
	}

	void OnDisable()
	{
		if(m_rootObj != null)
		{
			m_rootObj.SetActive(false);
		}
	}

	public float height
	{
		get{
			return (float)HEIGHT;
		}
	}

	/// <summary>
	/// アイテム更新の通知: every bar recounts its badges.
	/// </summary>
	public static void OnUpdateItem()
	{
		// Each bar keeps its own copy, so one call refreshes every existing bar on its next
		// Update.
		s_badgeVersion++;
	}

	/// <summary>
	/// キャッシュしているUIAtlasを破棄する
	/// </summary>
	public static void clearCache()
	{
		if(s_tabAtlas != null)
		{
			Destroy(s_tabAtlas.gameObject);
			s_tabAtlas = null;
		}
	}

	static UIAtlas tabAtlas
	{
		get{
			if(s_tabAtlas == null)
			{
				GameObject obj = new GameObject("6TabAtlas");
				// Hidden in the hierarchy and, through DontDestroyOnLoad, kept across scene loads.
				obj.hideFlags = HideFlags.HideInHierarchy;
				s_tabAtlas = obj.AddComponent<UIAtlas>();
				s_tabAtlas.spriteMaterial = new Material(Shader.Find("AL_Base"));
				s_tabAtlas.spriteMaterial.mainTexture = Resources.Load("Common/common_6tab") as Texture;
				for(int i = 0; i < (int)TAB.MAX; i++)
				{
					// Off sprites take the top row and on sprites the row below, so tab2_on is
					// Rect(240, 112, 120, 112).
					s_tabAtlas.addSprite("tab" + i + "_off", new Rect(i * TAB_WIDTH, 0, TAB_WIDTH, HEIGHT));
					s_tabAtlas.addSprite("tab" + i + "_on", new Rect(i * TAB_WIDTH, HEIGHT, TAB_WIDTH, HEIGHT));
				}
				DontDestroyOnLoad(obj);
			}
			return s_tabAtlas;
		}
	}

	/// <summary>
	/// The tab of the screen shown; the web view room names its own (KEY_WEBVIEWROOM_TYPE_6TAB).
	/// MAX when none.
	/// </summary>
	static TAB selectedTab
	{
		get{
			string scene = AL_SceneManager.Instance.nowSceneName;
			if(scene == "Scene_WebViewRoom")
			{
				// An absent key gives null, which matches no case and falls through to MAX.
				switch((string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_6TAB"))
				{
				case "KEY_WEBVIEWROOM_TYPE_MYPAGE":	return TAB.MYPAGE;
				case "KEY_WEBVIEWROOM_TYPE_MYROOM":	return TAB.MYROOM;
				case "KEY_WEBVIEWROOM_TYPE_KARE":	return TAB.CHARACTER;
				case "KEY_WEBVIEWROOM_TYPE_GACHA":	return TAB.GACHA;
				case "KEY_WEBVIEWROOM_TYPE_SHOP":	return TAB.SHOP;
				case "KEY_WEBVIEWROOM_TYPE_HELP":	return TAB.CONFIG;
				}
				return TAB.MAX;
			}
			// Prefix checks cover scene variants such as Scene_MyRoomMain; MYPAGE and GACHA are
			// lit only inside the web view room.
			if(scene.StartsWith("Scene_MyRoom"))	return TAB.MYROOM;
			if(scene == "CharacterSelectRoom" || scene.StartsWith("Scene_KareRoom"))	return TAB.CHARACTER;
			if(scene.StartsWith("Scene_ShopRoom"))	return TAB.SHOP;
			if(scene.StartsWith("Scene_ConfigRoom"))	return TAB.CONFIG;
			return TAB.MAX;
		}
	}

	//------------------------------------------------------------
	// タブ押下 (as the link commands move: AL_webapi_commandRunner.sceneChange)
	//------------------------------------------------------------
	bool canMove()
	{
		// While a fade runs, a tap does nothing and plays no sound, so repeated taps cannot start
		// a second change.
		if(AL_SceneManager.FadeActiveFlg)
		{
			return false;
		}
		AL_SoundManager.Instance.playOK();
		return true;
	}

	void onMYPAGEPressed()
	{
		if(!canMove())	return;
		// This is set before nextScene because the scene data outlives the load and is read by the
		// web view room.
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_MYPAGE");
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}

	void onMYROOMPressed()
	{
		if(!canMove())	return;
		AL_SceneManager.Instance.nextScene("Scene_MyRoomMain");
	}

	void onCHARACTERPressed()
	{
		if(!canMove())	return;
		AL_SceneManager.Instance.nextScene("CharacterSelectRoom");
	}

	void onGACHAPressed()
	{
		if(!canMove())	return;
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_GACHA");
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}

	void onSHOPPressed()
	{
		if(!canMove())	return;
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_SHOP");
		AL_SceneManager.Instance.nextScene("Scene_ShopRoomTop");
	}

	void onCONFIGPressed()
	{
		if(!canMove())	return;
		// 通常の設定画面（ストーリーからの簡易版ではない）
		AL_SceneManager.Instance.clearSceneData("KEY_WEBVIEWROOM_TYPE_MAIL");
		AL_SceneManager.Instance.nextScene("Scene_ConfigRoomMain");
	}
}
