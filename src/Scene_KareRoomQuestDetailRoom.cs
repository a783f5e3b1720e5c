/*
 * Sets up the quest detail scene entirely in Awake, from game, character and quest keys plus a
 * data table left in scene data by the previous scene. Awake builds the background, a header
 * titled with the character's full_name, a currency bar, a three-slice window frame, a
 * remaining-time bar, and a start or resume button chosen by button_type. It then opens a web view
 * on the quest_detail URL over the frame. Start opens the scene. Commands come either from the
 * button (button_command) or from URLs that the web view reports, and both go to
 * AL_webapi_Command. TimeNumInfo supplies the digit sprites for the time counters.
 */
using UnityEngine;
using System.Collections;
using System;

public class AL_RoomManager_KareRoomQuestDetail : AL_RoomManager, AL_WebViewDelegate
{
	public enum OBJ_Z
	{
		TIME_NUM	= 50,
		TIME		= 150,
		BUTTN		= 200,
		BG			= 300,
	}
	
	/// <summary>
	/// Matches the integer "button_type" in the scene data; each gray variant shows the same button
	/// as its normal one, made inactive.
	/// </summary>
	private enum BUTTON_TYPE
	{
		START 		= 0,
		START_GRAY 	= 1,
		RESUME 		= 2,
		RESUME_GRAY = 3,
		
	}

	private BUTTON_TYPE m_buttonType;
	private AL_Webview m_webView;
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	private string m_gameKey =  string.Empty;
	private string m_charaKey = string.Empty;
	private string m_questKey = string.Empty;
	private string m_url = string.Empty;
	private string m_endDate = string.Empty;
	private string m_command = string.Empty;
	private TimeNumInfo m_timeNumInfo  = new TimeNumInfo();
	
	// Use this for initialization
	void Awake () {
		
		m_gameKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_QUEST_DETAIL_GAME_KEY");
		// Missing values are only logged. A null data table makes the data["limit_date"] lookup
		// below throw NullReferenceException.
		if (m_gameKey == null)
		{
			GlobalDebugLog.Instance.error("QUEST DETAIL DATA [GAME_KEY] is null!!", true);
		}
		
		m_charaKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_QUEST_DETAIL_CHARACTER_KEY");
		if (m_charaKey == null)
		{
			GlobalDebugLog.Instance.error("QUEST DETAIL DATA [CHARACTER_KEY] is null!!", true);
		}
		
		m_questKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_QUEST_DETAIL_QUEST_KEY");
		if (m_questKey == null)
		{
			GlobalDebugLog.Instance.error("QUEST DETAIL DATA [QUEST_KEY] is null!!", true);
		}
		Hashtable data = (Hashtable)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_QUEST_DETAIL_DATA");
		
		if (data == null)
		{
			GlobalDebugLog.Instance.error("QUEST DETAIL DATA [DATA] is null!!", true);
		}
		
		GlobalDebugLog.Instance.log("QUEST DETAIL DATA", true);
		GlobalDebugLog.Instance.log("GAME_KEY : " + m_gameKey, true);
		GlobalDebugLog.Instance.log("CHARACTER_KEY : " + m_charaKey, true);
		GlobalDebugLog.Instance.log("QUEST_KEY : " + m_questKey, true);
		
		// No "limit_date" leaves m_endDate empty, which later selects the plain bar with no time
		// counters.
		if (data["limit_date"] == null)
		{
			m_endDate = string.Empty;
		}
		else
		{
			m_endDate = (string)data["limit_date"];
		}
		
		GlobalDebugLog.Instance.error("EndDate : " + m_endDate);
		
		// Unboxes to int before the enum cast. A value outside 0 to 3 matches neither button
		// branch, so no button is made.
		m_buttonType = (BUTTON_TYPE)(int)data["button_type"];
		GlobalDebugLog.Instance.log("buttonType : " + m_buttonType, true);
		m_command = (string)data["button_command"];
		GlobalDebugLog.Instance.log("command : " + m_command, true);
		GlobalDebugLog.Instance.error("");
		
		GameObject cameraObj = GameObject.Find("UI Root (2D)/Camera");
		m_multiScreenManager.createRoot(cameraObj);
		
		//背景
		GameObject BG = AL_RoomManager.loadSimpleSprite("Common/commonBG", new Rect(0f, 0f, 720.0f, 1280.0f));
		m_multiScreenManager.setParent(BG);
		BG.GetComponent<AL_UISprite>().setPosZ((int)OBJ_Z.BG);
		BG.name = "BG";
		
		Hashtable characterData = loadCharacterJson();
		string title = (string)characterData["full_name"];
		
		createHeader(title);
		
		//ゼニーバー;
		GameObject currencyBarRoot = new GameObject("currencyBarRoot");
		AL_CurrencyBar currencyBar = currencyBarRoot.AddComponent<AL_CurrencyBar>();
		currencyBarRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		currencyBarRoot.transform.localPosition = new Vector3(0, -92.0f, -100.0f);
		m_multiScreenManager.setParent(currencyBarRoot);
		
		// WebView 表示
		
		Hashtable urlhash = new Hashtable();
		urlhash.Add("game_key", m_gameKey);
		urlhash.Add("character_key", m_charaKey);
		urlhash.Add("quest_key", m_questKey);
		m_url = AL_Webview.MakeURL("web/quest_detail", urlhash);
		
		GlobalDebugLog.Instance.log("URL : " + m_url, true);
		
		
		
		//ステイタスウィンドウベース
		
		GameObject questDetailAtlasObj = AL_RoomManager.createAtlas("QuestDetail/questDetail");
		UIAtlas useAtlas = questDetailAtlasObj.GetComponent<UIAtlas>();
		
		// The frame has three slices: a 17-high top at y -146, a 1-high center at -163 (-146-17)
		// stretched to 945 minus extra4SHeight, and a bottom at -1108 (-163-945) plus
		// extra4SHeight, so the bottom follows the center's height.
		GameObject leftTop = AL_RoomManager.loadSimpleSprite(useAtlas, new Rect(0.0f, 55.0f, 650.0f, 17.0f), "top");
		m_multiScreenManager.setParent(leftTop);
		leftTop.GetComponent<AL_UISprite>().setPos(35.0f, -146.0f);
		
		
		GameObject baseWindow = AL_RoomManager.loadSimpleSprite(useAtlas, new Rect(0f, 73, 650.0f, 1.0f), "center");
		m_multiScreenManager.setParent(baseWindow);
		baseWindow.GetComponent<AL_UISprite>().setPos(35.0f, -163.0f);
		baseWindow.GetComponent<AL_UISprite>().setSizeY(945.0f - AL_Screen.extra4SHeight);
		
		GameObject leftBottom = AL_RoomManager.loadSimpleSprite(useAtlas, new Rect(0.0f, 75.0f, 650.0f, 17.0f), "bottom");
		m_multiScreenManager.setParent(leftBottom);
		leftBottom.GetComponent<AL_UISprite>().setPos(35.0f, -1108.0f + AL_Screen.extra4SHeight);
		// ここから時間
		if (m_endDate == string.Empty)
		{
			Rect timeRect = new Rect(0, 0, 720.0f, 54.0f);
			GameObject timeWindow = AL_RoomManager.loadSimpleSprite(useAtlas, timeRect, "bar");
			timeWindow.name = "Bar";
			m_multiScreenManager.setParent(timeWindow);
			timeWindow.GetComponent<AL_UISprite>().setPos(0.0f, -1132.0f + AL_Screen.extra4SHeight);
			timeWindow.GetComponent<AL_UISprite>().setPosZ((int)OBJ_Z.TIME);
		}
		else
		{
			DateTime nowTime = AL_TimeUtil.getNowTime();
			DateTime endTime = AL_TimeUtil.getDateTime(m_endDate);
			
			// Negative once the end time has passed, which falls through to the empty else below.
			TimeSpan ts = endTime.Subtract(nowTime);
			
			int timeBarPos = 0;
			double timeUnit = 0; // 日数か時間数か
			float numPosX = 0.0f;
			bool flag = false;
			
			// The largest unit greater than one is chosen. 2.5 days gives days, with flag set for
			// a second counter. Exactly 1 day (TotalDays 1) is not greater than 1, so it shows 24
			// hours. Under one minute, or past the end, keeps timeBarPos 0, timeUnit 0 and numPosX
			// 0: the bar rect at y 0 and a counter of 0 at x 0.
			if (ts.TotalDays > 1)
			{
				timeBarPos = 93;
				timeUnit = ts.TotalDays;
				numPosX = 398.0f;
				flag = true;
			}
			else if (ts.TotalHours > 1)
			{
				timeBarPos = 148;
				timeUnit = ts.TotalHours;
				numPosX = 465.0f;
			}
			else if (ts.TotalMinutes > 1)
			{
				timeBarPos = 203;
				timeUnit = ts.TotalMinutes;
				numPosX = 479.0f;
			}
			else 
			{
			}
			
			int num = Mathf.FloorToInt((float)timeUnit);
			
			Rect timeRect = new Rect(0, timeBarPos, 720.0f, 54.0f);
			GameObject timeWindow = AL_RoomManager.loadSimpleSprite(useAtlas, timeRect, "time");
			timeWindow.name = "TimeBar";
			m_multiScreenManager.setParent(timeWindow);
			timeWindow.GetComponent<AL_UISprite>().setPos(0.0f, -1132.0f + AL_Screen.extra4SHeight);
			timeWindow.GetComponent<AL_UISprite>().setPosZ((int)OBJ_Z.TIME);
			
			GameObject timeNumRoot = new GameObject("timeNum");
			AL_Number timeNum = timeNumRoot.AddComponent<AL_Number>();
			timeNum.init(3);
			timeNum.spaceSize = 7;
			m_multiScreenManager.setParent(timeNumRoot);
			timeNum.pivot = AL_Number.Pivot.Center;
			timeNum.number = num;
			// Clamped to 999, the largest three-digit value, matching init(3).
			if (num > 999)
			{
				timeNum.number = 999;
			}
			timeNumRoot.transform.localPosition = new Vector3(0.0f, 0.0f, (int)OBJ_Z.TIME_NUM);
			timeNum.position = new Vector2(numPosX, -1145.0f + AL_Screen.extra4SHeight);
			timeNum.loadFromNumberSpriteInfo(m_timeNumInfo, useAtlas.texture);
			
			if (flag == true)
			{
				GameObject timeNumRoot2 = new GameObject("timeNum2");
				AL_Number timeNum2 = timeNumRoot2.AddComponent<AL_Number>();
				timeNum2.init(3);
				timeNum2.spaceSize = 7;
				m_multiScreenManager.setParent(timeNumRoot2);
				timeNum2.pivot = AL_Number.Pivot.Center;
				// Remaining hours within the partial day: for 2.5 days, num is 2 and this is
				// floor(24*0.5) = 12.
				timeNum2.number = Mathf.FloorToInt((float)(24.0f * (timeUnit - num)));
				timeNumRoot2.transform.localPosition = new Vector3(0f, 0.0f, (int)OBJ_Z.TIME_NUM);
				timeNum2.position = new Vector2(533.0f, -1145.0f + AL_Screen.extra4SHeight);
				timeNum2.loadFromNumberSpriteInfo(m_timeNumInfo, useAtlas.texture);
				
			}
		}
		//ここまで時間
		
		// ここからスタートとレジュームボタン
		GameObject startButton = null;
		
		if (m_buttonType == BUTTON_TYPE.START || m_buttonType == BUTTON_TYPE.START_GRAY)
		{
			startButton = AL_RoomManager.createButton(
			                                          useAtlas, 
			                                          new Rect(0.0f, 258.0f, 330.0f, 82.0f), 
			                                          new Rect(0.0f, 340.0f, 330.0f, 82.0f), 
			                                          new Rect(0.0f, 422.0f, 330.0f, 82.0f), 
			                                          gameObject, 
			                                          "onButtonDown");
			
			if (m_buttonType == BUTTON_TYPE.START_GRAY)
			{
				startButton.GetComponent<AL_UIImageButton>().setButtonActive(false);
			}
			
		}
		else if(m_buttonType == BUTTON_TYPE.RESUME || m_buttonType == BUTTON_TYPE.RESUME_GRAY)
		{
			startButton = AL_RoomManager.createButton(
			                                          useAtlas, 
			                                          new Rect(340.0f, 258.0f, 330.0f, 82.0f), 
			                                          new Rect(340.0f, 341.0f, 330.0f, 82.0f), 
			                                          new Rect(340.0f, 422.0f, 330.0f, 82.0f), 
			                                          gameObject, 
			                                          "onButtonDown");
			
			if (m_buttonType == BUTTON_TYPE.RESUME_GRAY)
			{
				startButton.GetComponent<AL_UIImageButton>().setButtonActive(false);
			}
		}
		// startButton stays null for an out-of-range button_type, so it is neither positioned nor
		// parented.
		if (startButton != null)
		{
			startButton.transform.localPosition = new Vector3(195.0f, -1189.0f + AL_Screen.extra4SHeight, (int)OBJ_Z.BUTTN);
			m_multiScreenManager.setParent(startButton);
		}
		// ここまでスタートとレジュームボタン
		
		createWebView();
	}
	
	// Use this for initialization
	void Start () {
		AL_SceneManager.Instance.open();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
		
	/**
	 * ヘッダーの生成.
	 * 
	 * @param characterName タイトル.
	 */
	GameObject createHeader(string characterName) {
		
		GameObject menuHeader = new GameObject("menuHeader");
		m_multiScreenManager.setParent(menuHeader);
		AL_MenuHeader af = menuHeader.AddComponent<AL_MenuHeader>();
		
		menuHeader.transform.localScale    = new Vector3(1.0f, 1.0f, 1.0f);
		menuHeader.transform.localPosition = new Vector3(0, 0, 0);
		af.enableLeftButton = true;
		af.onLeftButtonPressed = pressedHeaderBackButton;
		af.title = characterName;
		return menuHeader;
	}
	
	//キャラデータをロード
	Hashtable loadCharacterJson()
	{
		string characterRootPath = "character/" + m_gameKey + "/" + m_charaKey;
		
		return AL_RoomManager.loadJsonDownload(characterRootPath + "/header.json");
	}

	void  createWebView(){
		
		// The web view is placed at x 44, y 163 (the top of the frame's center slice), with width
		// 630 (720-45*2) and height 946 minus extra4SHeight.
		int start_y = 163;
		
		Rect rect = new Rect(	44,
		                     	start_y,
		                   		(720-(45*2)),
		                     	946 - AL_Screen.extra4SHeight);
		
		m_webView = new AL_Webview();
		m_webView.Create(m_url, rect,m_multiScreenManager.screenScale,true);
		
		// Assigned after Create, so any url callback goes to this object's url method from here
		// on.
		m_webView._delegate = this;
	}
	
	// Webview のデリゲート
	public void url(string url)
	{
		AL_webapi_Command.Instance.setCommand(url);
		AL_webapi_Command.Instance.CommandAction();
	}
	public void close(){}
	
	//pressHeader
	void pressedHeaderBackButton()
	{
		// Hands the keys back through scene data and reopens the main room with the SCENARIO tab.
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY", 		m_gameKey);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY", 	m_charaKey);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", 			AL_KareRoomTabMenu.TAB_TYPE.SCENARIO);
		AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
	}
	
	void onButtonDown()
	{
		AL_SoundManager.Instance.playOK();
		// Runs the "button_command" string from the scene data. A gray button is set inactive in
		// Awake.
		AL_webapi_Command.Instance.setCommand(m_command);
		AL_webapi_Command.Instance.CommandAction();
	}
}

/// <summary>
/// Digit sprite layout for the quest time counters: sprites "TimeNumInfo0" to "TimeNumInfo9", start
/// position (721, 0), digit size 19 by 27, and digit spacing 1.
/// </summary>
public class TimeNumInfo : AL_NumberSpriteInfo{
	
	public TimeNumInfo(){
	}
	
	protected override void init()
	{
		for (int num = 0; num < 10; num++)
		{
			setNumberSpriteName(num, "TimeNumInfo" + num.ToString());
		}
		
		m_startNumberPos.Set(721.0f, 0.0f);
		m_numberSize.Set(19.0f, 27.0f);
		m_numberSpaceWidth = 1.0f;
	}
}
