/*
 * Runs the affection-detail scene as a small state machine driven by Update. Awake reads the game
 * and character keys from scene data, builds the header, and requests GET_LOVE_DETAIL_INFO; state
 * stays API_WAIT until Complete receives that reply and sets INIT. On the next frame init builds
 * the background, the character panel, the level panel and the present button, sets OPEN, and
 * calls reloadRequest. reloadRequest swaps in a fresh level panel and computes the level numbers
 * from downloaded status and character JSON. The following frame opens the scene and parks in
 * MOVE.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_KareStatusDetail : AL_RoomManager, AL_webapi_UserDataDelegate, AL_KareRoomLvDataDelegate 
{
	/// <summary>
	/// Z coordinates for the root objects created in init and reloadRequest.
	/// </summary>
	public enum OBJ_Z
	{
		KARE_BASE	= 100,
		LV_BASE		= 200,
		BG			= 300,
	}

	public enum ROOM_STATUS
	{
		WAIT 			= 0,	//問答無用パート
		API_WAIT		= 1,	//API通信中パート
		INIT			= 2,	//各レイアウトの初期化パート
		OPEN				,	//背景のオープン
		MOVE,					//操作受け付けパート
	}

	private const string CHARACTER_STATUS = "character.status/";
	private const string CHARACTER = "character/";

	private UIAtlas m_atlas;
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	private string m_gameKey = string.Empty;
	private string m_characterKey = string.Empty;
	private string m_charaName = string.Empty;
	
	private string m_rootPath = string.Empty;

	/// <summary>
	/// Starting in API_WAIT keeps Update idle until Complete moves the state to INIT.
	/// </summary>
	private ROOM_STATUS m_roomStatus = ROOM_STATUS.API_WAIT;
	
	void OnDestroy(){
		m_multiScreenManager = null;
		m_atlas = null;
	}

	// Use this for initialization
	void Awake () {

		// GameObject.Find returns null if the scene has no object at this path.
		GameObject cameraObj = GameObject.Find("UI Root (2D)/Camera");
		m_multiScreenManager.createRoot(cameraObj);

		createHeader();

		m_gameKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_GAME_KEY");
		
		// nextScene is requested on a null key, but Awake keeps running, so the API call below
		// still goes out.
		if (m_gameKey == null)
		{
			GlobalDebugLog.Instance.error("KAREROOM DETAIL SCENE DATA [GAME_KEY] is null!!");
			AL_SceneManager.Instance.nextScene("Scene_Root");
		}
		
		m_characterKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_CHARACTER_KEY");
		if (m_characterKey == null)
		{
			GlobalDebugLog.Instance.error("KAREROOM DETAIL DATA [CHARACTER_KEY] is null!!");
			AL_SceneManager.Instance.nextScene("Scene_Root");
		}

		callAPI_getloveDetailInfo();

	}
	
	// Use this for initialization
	void Start () {

	}
	
	//各レイアウトの初期化パート
	void init () {
		
		// getRootPath ends with "/", so loadJson only appends "header.json".
		m_rootPath = getRootPath(m_gameKey, m_characterKey);

		//各ステータス
		Hashtable characterJson = this.loadJson(m_rootPath);
		// As in Awake, init keeps going after requesting Scene_Root, so a null table reaches the
		// indexer on the next statement and throws.
		if (characterJson == null)
		{
			GlobalDebugLog.Instance.error(m_rootPath + ":json is null!!");
			AL_SceneManager.Instance.nextScene("Scene_Root");
		}

		m_charaName = (string)characterJson["full_name"];//キャラ名

		//背景
		GameObject BG = AL_RoomManager.loadSimpleSprite("Common/commonBG", new Rect(0f, 0f, 720.0f, 1280.0f));
		m_multiScreenManager.setParent(BG);
		BG.GetComponent<AL_UISprite>().setPosZ((int)OBJ_Z.BG);
		BG.name = "BG";


		//生成に必要なアトラスをまとめて生成してしまえ
		GameObject kareDataAtlasObj = AL_RoomManager.createAtlas("KareRoom/Texture/kareDetele");
		m_atlas = kareDataAtlasObj.GetComponent<UIAtlas>();

		// Is4SDisplay swaps in a second set of y positions for the character panel, level panel
		// and button.
		float karePosY = -172.0f;
		if (AL_Screen.Is4SDisplay) 
		{
			karePosY = -103.5f;
		}
		GameObject characterBase = new GameObject("KARE_BASE");
		characterBase.transform.localPosition = new Vector3(0, karePosY, (int)OBJ_Z.KARE_BASE);
		AL_KareRoomKareData kareData = characterBase.AddComponent<AL_KareRoomKareData>();
		kareData.useAtlas = m_atlas;
		m_multiScreenManager.setParent(characterBase);
		kareData.setKareImage(createCharacterImage(m_rootPath));
		kareData.setKareNameImage(createCharacterNameImage(m_rootPath));

		// -443 - 85 is -528, the same default that reloadRequest uses.
		float lvBasePosY = -443.0f - 85;
		if (AL_Screen.Is4SDisplay) 
		{
			lvBasePosY = -405.0f;
		}
		// This panel is named LV_BASE so that reloadRequest, called at the end of init, finds it,
		// destroys it and replaces it.
		GameObject lvRoot = new GameObject("LV_BASE");
		lvRoot.transform.localPosition = new Vector3(0, lvBasePosY, (int)OBJ_Z.LV_BASE);
		AL_KareRoomLvData lvData = lvRoot.AddComponent<AL_KareRoomLvData>();
		lvData.Delegate = this;
		lvData.useAtlas = m_atlas;
		lvData.GameKey = m_gameKey;
		lvData.CharacterKey = m_characterKey;
		lvData.CharacterName = m_charaName;
		m_multiScreenManager.setParent(lvRoot);
		
		//ここからボタン関係
		float preChoicePosY = -1158.0f;
		if (AL_Screen.Is4SDisplay) 
		{
			preChoicePosY = -995.625f;
		}
		GameObject preChoiceBtn = AL_RoomManager.createButton(
		                                                      m_atlas.texture,
		                                                      new Rect(0, (182+168), 576.0f, (40+40)),
		                                                      new Rect(0, (182+168)*3, 576.0f, (40+40)),
		                                                      base.gameObject,
		                                                      "buttonPreChoicePush");
		preChoiceBtn.transform.parent = base.gameObject.transform;
		preChoiceBtn.transform.localPosition = new Vector3(72, preChoicePosY);
		preChoiceBtn.transform.localScale = new Vector3(1, 1, 1);
		preChoiceBtn.name = "button_PreChoice";
		m_multiScreenManager.setParent(preChoiceBtn);
		
		// Leaving INIT here makes init run only once; OPEN makes the next Update call open().
		m_roomStatus = ROOM_STATUS.OPEN;
		reloadRequest();

	}

	GameObject createHeader(){
	
		GameObject menuHeader = new GameObject("menuHeader");
		m_multiScreenManager.setParent(menuHeader);
		AL_MenuHeader af = menuHeader.AddComponent<AL_MenuHeader>();
		
		menuHeader.transform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);
		menuHeader.transform.localPosition = new Vector3(0, 0, 0);
		af.enableLeftButton = true;
		af.onLeftButtonPressed = pressedHeaderBackButton;
		af.title = "親密度";
		
		return menuHeader;
		
	}

	//ステイタスデータをロード
	Hashtable loadStatusJson()
	{
		// Status JSON lives under "character.status/<game>/<character>/header.json", beside the
		// character JSON under "character/".
		string statusRootPath = CHARACTER_STATUS + m_gameKey + "/" + m_characterKey;
		return AL_RoomManager.loadJsonDownload(statusRootPath + "/header.json");
	}

	//キャラデータをロード
	Hashtable loadCharacterJson()
	{
		string characterRootPath = CHARACTER + m_gameKey + "/" + m_characterKey;
		return AL_RoomManager.loadJsonDownload(characterRootPath + "/header.json");
	}

	// Update is called once per frame
	void Update () {
		switch (m_roomStatus)
		{
		case ROOM_STATUS.API_WAIT:
			break;
		case ROOM_STATUS.INIT:
			init();
			break;
		case ROOM_STATUS.OPEN:
			// open() is called exactly once, because the state moves to MOVE straight away.
			AL_SceneManager.Instance.open();
			m_roomStatus = ROOM_STATUS.MOVE;
			break;
		case ROOM_STATUS.MOVE:
			break;
		}
	}

	string getRootPath(string gameKey, string characterkey)
	{
		return CHARACTER + gameKey + "/" + characterkey + "/";
	}

	Hashtable loadJson(string rootPath)
	{
		Hashtable json = AL_AdventureResourceLoadManager.loadHashtable(rootPath + "header.json");
		return json;
	}

	GameObject createCharacterImage(string rootPath)
	{
		return createImage(rootPath, "love_detail_image");
	}

	GameObject createCharacterNameImage(string rootPath)
	{
		return createImage(rootPath, "love_detail_name");
	}

	GameObject createImage(string rootPath, string fileName)
	{
		GameObject image = AL_RoomManager.loadSimpleSpriteDownloadPath(rootPath + fileName);
		return image;
	}

	void buttonPreChoicePush()
	{
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.nextScene("Scene_KareRoomPresent");
	}

	//pressHeader
	void pressedHeaderBackButton()
	{
		// If the previous scene was the main room, the main scene is reopened with the
		// COMMUNICATION tab selected through scene data; otherwise the scene manager goes back.
		string backScene = AL_SceneManager.Instance.getBackScene();
		if (backScene == "Scene_KareRoomMain")
		{
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION);
			AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
		}
		else
		{
			AL_SceneManager.Instance.backScene();
		}
	}

	void callAPI()
	{
		Hashtable param = new Hashtable();
		param.Add(AL_webapi_UserData.APIKEY_NAME_GAME_KEY, m_gameKey);
		param.Add(AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY, m_characterKey);
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.ENTER_CHARACTER_ROOM, param);
	}

	/**
	 * apiのコンプリート.
	 * 
	 * @param error_code エラーコード.
	 * @param s 通信ストリーム.
	 * @param download_flag ダウンロードが行われたか.
	 */
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
		// Replies are told apart by s.type. A failed ENTER_CHARACTER_ROOM leaves the scene as it
		// is. GET_LOVE_DETAIL_INFO moves to INIT whatever the error code, so the layout is built
		// even when no detail data was stored.
		switch (s.type)
		{
		case AL_webapi_url.TYPE.ENTER_CHARACTER_ROOM:
			if (error_code == 0)
			{
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION);
				AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
			}
			break;
		case AL_webapi_url.TYPE.GET_LOVE_DETAIL_INFO:
			if (error_code == 0)
			{
				string res = s.text;
				Hashtable jsonMap = AL_jsonmap.getData(res);
				Hashtable kareData = (Hashtable)jsonMap["result"];
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_STATUS_DETAIL_DATA", kareData);
			}
			m_roomStatus = ROOM_STATUS.INIT;
			break;
		}
	}

	//キャラとステイタスデータをロード
	void setKareStatusNum(){
		
		Hashtable statusJson = loadStatusJson();
		if (statusJson == null)
		{
			GlobalDebugLog.Instance.error("statusJson null!!");
			AL_SceneManager.Instance.nextScene("Scene_Root");
		}
		
		// The entry must hold a boxed int; unboxing any other numeric type throws
		// InvalidCastException.
		int serverKareLv = (int)statusJson["love"];

		Hashtable characterJson = loadCharacterJson();
		if (characterJson == null)
		{
			GlobalDebugLog.Instance.error("characterJson null!!");
			AL_SceneManager.Instance.nextScene("Scene_Root");
		}
		
		//レベル達成する親密度
		ArrayList charaLoveLvs = (ArrayList)characterJson["love_levels"];
		int charaLoveLVsActive = charaLoveLvs.Count;
		string charaName = (string)characterJson["full_name"];//キャラ名
		
		int targetKareLv = 0;
		int targetNextKareLv = 0;
		for (int i = 0; i < charaLoveLVsActive; i++) 
		{
			int loveLv = (int)charaLoveLvs[i];
			
			if (serverKareLv < loveLv) 
			{
				targetKareLv = i;
				targetNextKareLv = loveLv - serverKareLv;
				break;
			}
			else if (serverKareLv == loveLv) 
			{
				targetKareLv = i + 1;
				
				// At the top threshold there is no next entry, so the next-level value stays 0.
				if (i != charaLoveLVsActive - 1)
				{
					targetNextKareLv = (int)charaLoveLvs[i+1] - serverKareLv;
				}
				
				break;
			}
			else if(i == charaLoveLVsActive - 1)
			{
				targetKareLv = i + 1;
				targetNextKareLv = 0;
			}
		}
		
		// Converts the 0-based threshold index into the 1-based level shown to the user.
		targetKareLv += 1;

		//例のデータに入れて
		GameObject characterObj = GameObject.Find("KARE_BASE");
		AL_KareRoomKareData characterData = characterObj.GetComponent<AL_KareRoomKareData>();
		characterData.Lv = targetKareLv;
		characterData.NextLv = targetNextKareLv;
		
	}

	/// <summary>
	/// Builds a new level panel far off screen at y -50000, destroys the old LV_BASE, renames the
	/// new one to LV_BASE and moves it into place, then refreshes the level numbers. The old panel
	/// is looked up before the rename so that Find cannot return the new one. Unity's Destroy takes
	/// effect at the end of the frame, so both objects carry the name until then.
	/// </summary>
	public void reloadRequest()
	{
		float lvBasePosY = -528.0f;
		if (AL_Screen.Is4SDisplay)
		{
			lvBasePosY = -405.0f;
		}
		GameObject lvRoot = new GameObject("LV_BASE_new");
		lvRoot.transform.localPosition = new Vector3(0, -50000.0f, (int)OBJ_Z.LV_BASE);
		AL_KareRoomLvData lvData = lvRoot.AddComponent<AL_KareRoomLvData>();
		lvData.Delegate = this;
		lvData.useAtlas = m_atlas;
		lvData.GameKey = m_gameKey;
		lvData.CharacterKey = m_characterKey;
		lvData.CharacterName = m_charaName;
		m_multiScreenManager.setParent(lvRoot);

		GameObject oldLvRoot = GameObject.Find("LV_BASE");
		if (oldLvRoot != null)
		{
			Destroy(oldLvRoot);
		}
		GameObject.Find("LV_BASE_new").name = "LV_BASE";
		lvRoot.transform.localPosition = new Vector3(0, lvBasePosY, (int)OBJ_Z.LV_BASE);

		setKareStatusNum();
	}

	void callAPI_getloveDetailInfo()
	{
		Hashtable param = new Hashtable();
		param.Add(AL_webapi_UserData.APIKEY_NAME_GAME_KEY, m_gameKey);
		param.Add(AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY, m_characterKey);
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.GET_LOVE_DETAIL_INFO, param);
	}

}
