using UnityEngine;
public class AL_RoomManager_ConfigRoomKiyaku : AL_RoomManager
{
	public enum OBJ_Z
	{
		BG = 1000
	}
	private const string KIYAKU_PATH_Android = "/agreement_android.html";
	private const string KIYAKU_PATH_iOS = "/agreement_ios.html";
	private const string COPY_PATH = "/copy_.html";
	private AL_MenuHeader m_menuHeaderComp;
	private AL_Webview m_webView;
	/// <summary>
	/// Every object built here is parented through this manager, and riyou reads its screenScale
	/// for the web view.
	/// </summary>
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	private string m_nowPath = string.Empty;
	private void OnDestroy()
	{
		this.m_multiScreenManager = null;
		this.m_menuHeaderComp = null;
		this.m_webView = null;
	}
	private void Awake()
	{
		AL_MultipleScreensManager.createRoot(this.m_multiScreenManager);
	}
	private void Start()
	{
		string title = "利用規約";
		// Any type other than COPY keeps the agreement page and its title; only COPY switches
		// both.
		AL_SceneManager.eCONFIG_KIYAKU_TYPE kiyakuType = (AL_SceneManager.eCONFIG_KIYAKU_TYPE)((int)AL_SceneManager.Instance.getNextSceneDataNum("KEY_CONFIG_KIYAKU_ROOM_TYPE"));
		this.m_nowPath = "/agreement_android.html";
		if (kiyakuType == AL_SceneManager.eCONFIG_KIYAKU_TYPE.CONFIG_KIYAKU_ROOM_TYPE_COPY)
		{
			this.m_nowPath = "/copy_.html";
			title = "コピーライト";
		}
		GameObject headerObject = new GameObject("menuHeader");
		this.m_menuHeaderComp = headerObject.AddComponent<AL_MenuHeader>();
		this.m_menuHeaderComp.enableLeftButton = true;
		this.m_menuHeaderComp.title = title;
		headerObject.transform.localScale = new Vector3(1f, 1f, 1f);
		headerObject.transform.localPosition = new Vector3(0f, 0f, -100f);
		this.m_menuHeaderComp.onLeftButtonPressed = new AL_MenuHeader.pressedFunc(this.pressedHeaderBackButton);
		this.m_multiScreenManager.setParent(headerObject);
		GameObject bgObject = AL_RoomManager.loadSimpleSprite("Common/commonBG", new Rect(0f, 0f, 720f, 1280f));
		this.m_multiScreenManager.setParent(bgObject);
		bgObject.GetComponent<AL_UISprite>().setPosZ(1000f);
		bgObject.name = "BG";
		GameObject atlasObject = AL_RoomManager.createAtlas("ConfigRoom/configKiyaku");
		UIAtlas atlas = atlasObject.GetComponent<UIAtlas>();
		GameObject baseTop = AL_RoomManager.loadSimpleSprite(atlas, new Rect(0f, 0f, 678f, 24f), "top");
		this.m_multiScreenManager.setParent(baseTop);
		baseTop.GetComponent<AL_UISprite>().setPos(23f, -122f);
		baseTop.name = "baseTop";
		GameObject baseCenter = AL_RoomManager.loadSimpleSprite(atlas, new Rect(0f, 25f, 678f, 1f), "center");
		this.m_multiScreenManager.setParent(baseCenter);
		baseCenter.GetComponent<AL_UISprite>().setPos(23f, -146f);
		// The center strip is one texel tall and stretched. Subtracting extra4SHeight shortens it,
		// and baseBottom moves up by the same amount, so the frame stays closed.
		baseCenter.GetComponent<AL_UISprite>().setSizeY(Mathf.FloorToInt(1083f - AL_Screen.extra4SHeight));
		baseCenter.name = "baseCenter";
		GameObject baseBottom = AL_RoomManager.loadSimpleSprite(atlas, new Rect(0f, 27f, 678f, 28f), "bottom");
		this.m_multiScreenManager.setParent(baseBottom);
		baseBottom.GetComponent<AL_UISprite>().setPos(23f, (float)Mathf.FloorToInt(-1228f + AL_Screen.extra4SHeight));
		baseBottom.name = "baseBottom";
		GameObject wakuTop = AL_RoomManager.loadSimpleSprite(atlas, new Rect(0f, 60f, 500f, 13f), "wakutop");
		this.m_multiScreenManager.setParent(wakuTop);
		wakuTop.GetComponent<AL_UISprite>().setPos(110f, -211f);
		wakuTop.name = "wakubaseTop";
		GameObject wakuCenter = AL_RoomManager.loadSimpleSprite(atlas, new Rect(0f, 74f, 500f, 1f), "wakucenter");
		this.m_multiScreenManager.setParent(wakuCenter);
		wakuCenter.GetComponent<AL_UISprite>().setPos(110f, -224f);
		// The top strip starts at -211 and is 13 rows tall, so the center starts at -224. With
		// extra4SHeight 0 the center runs 926 down to -1150, exactly where wakuBottom is placed.
		// Any extra4SHeight shifts both ends together.
		wakuCenter.GetComponent<AL_UISprite>().setSizeY(Mathf.FloorToInt(926f - AL_Screen.extra4SHeight));
		wakuCenter.name = "wakubaseCenter";
		GameObject wakuBottom = AL_RoomManager.loadSimpleSprite(atlas, new Rect(0f, 76f, 500f, 13f), "wakubottom");
		this.m_multiScreenManager.setParent(wakuBottom);
		wakuBottom.GetComponent<AL_UISprite>().setPos(110f, -1150f + AL_Screen.extra4SHeight);
		wakuBottom.name = "wakubaseBottom";
		base.StartCoroutine("riyou");
	}
	private System.Collections.IEnumerator riyou()
	{
		string urlt = Application.streamingAssetsPath + this.m_nowPath;
		AL_FileManager.SaveTextDebug("www step 0 " + urlt);
		WWW data = new WWW(urlt);
		AL_FileManager.SaveTextDebug("www step 1 ");
		// Yielding the WWW object suspends the coroutine until the read finishes; data.bytes is
		// read only after this point.
		yield return data;
		AL_FileManager.SaveTextDebug("www step 2 ");
		GlobalDebugLog.Instance.error("data.bytes.Length " + data.bytes.Length);
		AL_FileManager.Save("start" + this.m_nowPath, data.bytes, AL_FileManager.TYPE_PATH.OTHER);
		string url = string.Empty;
		Rect rect;
		if (AL_Screen.Is4SDisplay)
		{
			// The 450-wide view is centered with integer division: vScreenWidth 720 gives x = (720
			// - 450) / 2 = 135. The 4S layout is 200 shorter (718 against 918).
			rect = new Rect((float)((AL_Screen.vScreenWidth - 450) / 2), 228f, 450f, 718f);
		}
		else
		{
			rect = new Rect((float)((AL_Screen.vScreenWidth - 450) / 2), 228f, 450f, 918f);
		}
		url = AL_FileManager.getPath_http(AL_FileManager.TYPE_PATH.OTHER) + AL_FileManager.getHashPath("/start" + this.m_nowPath);
		this.m_webView = new AL_Webview();
		GameObject webview_object = this.m_webView.Create(url, rect, this.m_multiScreenManager.screenScale, true);
		// The scene is opened only here, after the page has been saved and the web view created.
		AL_SceneManager.Instance.open();
		yield break;
	}
	private void pressedHeaderBackButton()
	{
		AL_SceneManager.Instance.backScene();
	}
	private void Update()
	{
	}
}
