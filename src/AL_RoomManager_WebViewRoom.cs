/*
 * Builds a scene that shows an embedded web page, with an optional header, tab bar and currency
 * bar around it. The page URL and the surrounding controls come from values passed through the
 * scene manager or from a saved deep-link table. Start sets the step to init_screen, and Update
 * then drives a small state machine. init_screen lays out the controls and computes the web view
 * rectangle. It then either creates the web view at once or, for the my-page type, requests a
 * revision check and waits until Complete creates the view and moves to revision_check_end.
 * Commands issued by the page arrive through url, and the header buttons navigate back or confirm
 * and delete a mail.
 */
using System;
using System.Collections;
using UnityEngine;

public class AL_RoomManager_WebViewRoom : AL_RoomManager, AL_WebViewDelegate, AL_webapi_UserDataDelegate
{

	/// <summary>
	/// Every object this scene creates (header, logo, tab bar, currency bar, web view) is attached
	/// to this root through setParent. createRoot is called at the start of init_screen, before any
	/// of those calls.
	/// </summary>
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager ();
	private AL_Webview webview;
	private String logText1 = string.Empty;
	/// <summary>
	/// Computed at the end of init_screen from a 720×1280 virtual area, minus the header, tab bar
	/// and currency bar sizes. createWebView reads it, so the web view must not be created before
	/// init_screen has run.
	/// </summary>
	private Rect m_webViewRect;
	/// <summary>
	/// Starts as the my-page URL, is replaced per room type in init_screen, and is finally
	/// overridden by an explicit URL from scene data when one is given.
	/// </summary>
	private String m_webViewURL;
	private String now_url;

	private AL_6Tab m_6TabComp;
	/// <summary>
	/// Set to true only in debug builds, just before init_screen runs. When true, the header back
	/// button is not hidden on my-page URLs.
	/// </summary>
	private bool modoru;

	private TouchScreenKeyboard keyboard;
	public enum STEP
	{
		init_screen,
		revision_check,
		revision_check2,
		download,
		download_apiwait,
		download_wait,
		download_start,
		download_error_time,
		download_error_other,
		next,
		end,

		revision_check_wait,
		revision_check_end,
	}

	/// <summary>
	/// The game, character and quest keys are read once in init_screen and then cleared in scene
	/// data. pressedHeaderBackButton joins them into a quest scene-change command.
	/// </summary>
	String G_GAME_KEY =string.Empty;
	String G_CHARACTER_KEY =string.Empty;
	String G_QUEST_KEY =string.Empty;
	private STEP step;
	/// <summary>
	/// Holds the room type string read in init_screen. It selects the URL and the controls, the
	/// back-button behaviour, and whether Complete creates the web view after a revision check.
	/// </summary>
	private String WEBVIEWROOM_TYPE =string.Empty; 
	private String debug_text =string.Empty;

	AL_MenuHeader menuHeader;
	/// <summary>
	/// Set only when the my-page room issues a CHECK_REVISION call. It makes init_screen defer web
	/// view creation and park in revision_check_wait.
	/// </summary>
	private Boolean m_checkRevisionFlg;

	//--------------------------------
	//[解説] コマンドによるページ移動
	//////////////////////////////////
	public void url(String url)
	{
		// The command is dropped while a fade, another command, a web API move or a popup is
		// active, so taps during transitions do nothing.
		if (AL_SceneManager.FadeActiveFlg == false &&
			AL_webapi_Command.Instance.CommandActionCheckOn() == false &&
			AL_webapi.Instance.checkMove() == false &&
			AL_Popup.ActiveFlg == false
		)
		{

			AL_FileManager.SaveTextDebug("### - "+url);
			// The page passes the command escaped, so it is unescaped before being handed to the
			// command system and run immediately.
			url = WWW.UnEscapeURL(url);
			AL_webapi_Command.Instance.setCommand(url);
			AL_webapi_Command.Instance.CommandAction();
		}
	}
	
	//--------------------------------
	//[解説] 閉じる命令
	//////////////////////////////////
	public void close()
	{
	}

	public void Send()
	{
	}

	public void Result(int code, AL_webapi.Work s)
	{
	}

	public void CompletePre(int error_code, AL_webapi.Work s)
	{
	}

	/// <summary>
	/// Receives web API results. After CHECK_REVISION in the my-page room with no download pending,
	/// it creates the web view and sets revision_check_end, so the next Update opens the scene and
	/// checks the info popup. If download_flag is true nothing happens here, and the step stays at
	/// revision_check_wait. After DELETE_VMAIL it returns to the previous scene.
	/// </summary>
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
		switch (s.type)
		{
		case AL_webapi_url.TYPE.CHECK_REVISION:
				if(WEBVIEWROOM_TYPE == "KEY_WEBVIEWROOM_TYPE_MYPAGE" && !download_flag){
				createWebView();
				step = STEP.revision_check_end;
				}
			break;

		case AL_webapi_url.TYPE.DELETE_VMAIL:
			AL_SceneManager.Instance.backScene();
			break;
		}
	}

	void infopopup()
	{
		// Restores the system screen sleep timeout whenever this runs, whether or not the popup is
		// shown.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		if (checkOpenInfo()) {
			AL_Popup popup = null;
			popup = new GameObject ("Popup").AddComponent<AL_Popup> ();
			popup.createWebWindow(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.info, 1085, AL_Webview.MakeURL ("web/information"), AL_Popup.BUTTON_TYPE.OK, AL_Popup.BUTTON_TYPE.none);
			popup.OnButtonPressed = OnPopupButtonPressed;
		}
	}

	/// <summary>
	/// Decides whether the information popup should open, using the saved hour (stored capped at
	/// 5), the day of the month and the Unix seconds. A load result of int.MaxValue counts as never
	/// saved. On the same day it returns true only when crossing from a saved hour below 5 to now
	/// at 5 or later; for example, saved hour 3 and now 7 gives true and saves hour 5, so later
	/// calls that day return false.
	/// </summary>
	bool checkOpenInfo()
	{
		int saved_hour = AL_SaveLoadManager.load_int("info_hour");
		int saved_day = AL_SaveLoadManager.load_int("info_day");
		int saved_unix = AL_SaveLoadManager.load_int("info_uni");
		int now_hour = DateTime.UtcNow.ToLocalTime().Hour;
		int now_day = DateTime.UtcNow.ToLocalTime().Day;
		// This epoch is subtracted from UtcNow, which gives the current seconds since the Unix
		// epoch.
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan elapsed = DateTime.UtcNow - epoch;
		int now_unix = (int)elapsed.TotalSeconds;

		// First run: the timestamp, hour and day are stored so later calls use the daily rules
		// below.
		if (saved_hour == int.MaxValue || saved_day == int.MaxValue) {
			AL_SaveLoadManager.save("info_uni", now_unix);
			// The hour is stored capped at 5, because later checks only tell apart "before 5" from
			// "at or after 5".
			AL_SaveLoadManager.save("info_hour", now_hour < 5 ? now_hour : 5);
			AL_SaveLoadManager.save("info_day", now_day);
			return true;
		}
		if (now_day == saved_day) {
			if (saved_hour < 5 && now_hour >= 5) {
				saveTime(5, now_day);
				return true;
			}
			return false;
		}
		// On a different day, if the saved hour is already 5, the popup shows once now is at 5 or
		// later. For example, saved day 10 at hour 5 and now day 11 at 3:00 returns false here.
		if (saved_hour == 5 && now_hour >= 5) {
			saveTime(5, now_day);
			return true;
		}
		int one_day = 86400;
		// The test works in both directions: a stored time more than 86400 seconds in the past or
		// in the future also reopens the popup and resets the saved values.
		if (now_unix > saved_unix + one_day || now_unix < saved_unix - one_day) {
			saveTime(5, now_day);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stores hour h and day d. It also stores the seconds from the epoch to that hour on day d of
	/// the current local year and month, with minutes and seconds set to zero. The built time is
	/// used as is, with no conversion between zones.
	/// </summary>
	public void saveTime(int h, int d)
	{
		DateTime save_time = new DateTime(DateTime.UtcNow.ToLocalTime().Year, DateTime.UtcNow.ToLocalTime().Month, d, h, 0, 0, 0, DateTimeKind.Unspecified);
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		TimeSpan elapsed = save_time - epoch;
		int save_unix = (int)elapsed.TotalSeconds;
		AL_SaveLoadManager.save("info_hour", h);
		AL_SaveLoadManager.save("info_day", d);
		AL_SaveLoadManager.save("info_uni", save_unix);
	}

	void OnPopupButtonPressed(AL_Popup popup, int index)
	{
		Destroy (popup.gameObject);
	}
	
	/// <summary>
	/// Start only sets the first step. All the layout work happens on the first Update, through
	/// Mode.
	/// </summary>
	void Start()
	{
		init();
	}

	void init()
	{
		step = STEP.init_screen;
	}
	public void Advance(float ans)
	{
	}
	
	void Update()
	{
		Mode();
	}
	
	/// <summary>
	/// Releases the web view when the scene object is destroyed, if one was created.
	/// </summary>
	void OnDestroy()
	{
		if (webview != null) {
			webview.destroy();
		}
	}

	/// <summary>
	/// Runs once per frame. init_screen runs only once, because it always leaves the step at
	/// revision_check_wait or end. revision_check_end also runs once: it opens the scene, checks
	/// the info popup, and moves to end.
	/// </summary>
	void Mode()
	{
		switch (step)
		{
		case STEP.init_screen:
			// This is set before init_screen because init_screen reads modoru when deciding
			// whether the back button is shown.
			if (Debug.isDebugBuild) {
				modoru = true;
			}
			init_screen ();
			break;

		case STEP.revision_check:
			step = STEP.revision_check2;
			break;

		case STEP.revision_check2:
			break;

		case STEP.download:
			break;

		case STEP.next:
			step = STEP.end;
			break;

		case STEP.end:
			break;

		case STEP.revision_check_wait: // check revision
		break;
		
		case STEP.revision_check_end: // check revision
			
			AL_SceneManager.Instance.open();
			infopopup();
			step = STEP.end;
			break;
		}
	}

	/// <summary>
	/// Creates the menu header under the multi-screen root. When the MAILDELETE scene value is "1",
	/// it adds a delete button on the right. That value is cleared at once, so the next room entry
	/// does not inherit it. The left button always calls pressedHeaderBackButton but is enabled
	/// only when leftbutton is true.
	/// </summary>
	GameObject createHeader( String name, bool leftbutton)
	{
		GameObject obj = new GameObject("menuHeader");
		m_multiScreenManager.setParent(obj);
		menuHeader = obj.AddComponent<AL_MenuHeader>();
		obj.transform.localScale = new Vector3(1,1,1);
		obj.transform.localPosition = new Vector3(0,0,0);
			String type = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_MAILDELETE");
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_MAILDELETE",string.Empty);
		if(type == "1"){
			menuHeader.enableRightButton = true;
			menuHeader.onRightButtonPressed = pressedHeaderDeleteButton;
			menuHeader.rightButtonType = AL_MenuHeader.BUTTON_TYPE.DELETE;
		}
			menuHeader.enableLeftButton = leftbutton;
		menuHeader.onLeftButtonPressed = pressedHeaderBackButton;
		menuHeader.title = name;

		return obj;
	}
	
	
	/// <summary>
	/// The my-page room goes to the root scene. The help room returns to the adventure scene when
	/// the MAIL value is 0. All other rooms fall through to checks on the current page URL.
	/// </summary>
	public void pressedHeaderBackButton()
	{
		switch (WEBVIEWROOM_TYPE)
		{
		case "KEY_WEBVIEWROOM_TYPE_MYPAGE":
			AL_SceneManager.Instance.nextScene("Scene_Root");
			return;
		case "KEY_WEBVIEWROOM_TYPE_GACHA":
		case "KEY_WEBVIEWROOM_TYPE_SHOP":
			break;

		case "KEY_WEBVIEWROOM_TYPE_HELP":

	        // The null check comes first because the value is unboxed as Int32. A stored value
	        // that is not a boxed int would make the cast throw.
	        if (WEBVIEWROOM_TYPE == "KEY_WEBVIEWROOM_TYPE_HELP" && AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_MAIL") != null  && (Int32)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_MAIL") == 0){
					AL_SceneManager.Instance.clearSceneData("KEY_WEBVIEWROOM_TYPE_MAIL");
	                AL_SceneManager.Instance.setSceneData("LoadFlg", true);
	                AL_SceneManager.Instance.nextScene("Scene_AdventureMain", false);
				return;
                
            }
            break;

		default:
			break;
		}

		String url_now = webview.getURL(String.Empty);

		AL_FileManager.SaveTextDebug("url_now : "+url_now);

		// The test uses a result greater than 0, so "/web/work" must appear after the first
		// character. A match sends the user back into this room as my-page instead of leaving it.
		if(url_now.IndexOf("/web/work") >0){
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_MYPAGE");
			AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
		}else{
			if(G_GAME_KEY !=null && G_GAME_KEY.Length >0){
				Hashtable param = new Hashtable();
				// For example, keys g1, c2 and q3 produce sceneChange(quest.g1.c2.q3). A null
				// character or quest key gives an empty segment.
				AL_webapi_Command.Instance.setCommand("sceneChange(quest."+G_GAME_KEY+"."+G_CHARACTER_KEY+"."+G_QUEST_KEY+")");
				AL_webapi_Command.Instance.CommandAction();
			}else{
				AL_SceneManager.Instance.backScene();
			}
		}
	}

		/// <summary>
		/// Plays the OK sound and opens a confirmation popup. Its first button (index 0) is the
		/// delete, handled in OnPopupButtonPressed_deleteheck.
		/// </summary>
		public void pressedHeaderDeleteButton()
	{
		AL_SoundManager.Instance.playOK();
				AL_Popup.WINDOW_TYPE window =  AL_Popup.WINDOW_TYPE.NORMAL;
				AL_Popup.TITLE_TYPE popType = AL_Popup.TITLE_TYPE.maildelete;
		AL_Popup popup = null;
		popup = new GameObject ("Popup_webview_maildelete").AddComponent<AL_Popup> ();
		Hashtable param = new Hashtable ();
				AL_Popup.BUTTON_TYPE deleteButton = AL_Popup.BUTTON_TYPE.delete;
				AL_Popup.BUTTON_TYPE cancelButton = AL_Popup.BUTTON_TYPE.cancel;
				popup.createPopup(window, popType,615, "このメールを削除しますか？", deleteButton,cancelButton);
				popup.OnButtonPressed = OnPopupButtonPressed_deleteheck;

	}

			/// <summary>
			/// The popup is destroyed for either button. For index 0, the mail number is read from
			/// scene data as a boxed Int32 and DELETE_VMAIL is called with this object as delegate,
			/// so Complete handles the result.
			/// </summary>
			void OnPopupButtonPressed_deleteheck(AL_Popup popup, int index)
	{
		Destroy (popup.gameObject);
		if (index == 0) {
			Hashtable param = new Hashtable ();
			Int32 mailid = (Int32)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_MAILNO");
			param.Add (AL_webapi_UserData.APIKEY_NAME_VMAIL_ID, mailid);
			AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.DELETE_VMAIL, param);
		}
	}

	/// <summary>
	/// Lays out the room. It restores deep-link values, reads and then resets the one-shot scene
	/// values, and picks the URL and controls from OPTION, the room type and TAB. It then builds
	/// the header, tab bar and currency bar, computes the web view rectangle, and creates the web
	/// view or waits for the revision check.
	/// </summary>
	void init_screen()
	{

		float top_offset = 0;
		float bottom_offset = 1280f;
		Boolean flag_tab = true;
		Boolean flag_currencybar = false;
		Boolean flag_header = true;
        Boolean flag_back = true;

		AL_MultipleScreensManager.createRoot (m_multiScreenManager);
		m_webViewURL = AL_Webview.MakeURL ("web/mypage");


		//------------------------
		//ディープリンク対応
		//引数取得
		Hashtable deep_arg = AL_SceneManager.Instance.getSceneSaveData ();
		
		// Each key present in the saved deep-link table is copied back into its scene data key, so
		// a saved link rebuilds the same room.
		if (deep_arg != null) {
			if(deep_arg.ContainsKey("OPTION")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_OPTION",deep_arg["OPTION"]);
			}
			if(deep_arg.ContainsKey("TITLE")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TITLE",deep_arg["TITLE"]);
			}
			if(deep_arg.ContainsKey("URL")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL",deep_arg["URL"]);
			}
			if(deep_arg.ContainsKey("TAB")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TAB",deep_arg["TAB"]);
			}
			if(deep_arg.ContainsKey("TYPE")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE",deep_arg["TYPE"]);
			}
			if(deep_arg.ContainsKey("MAILDELETE")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_MAILDELETE",deep_arg["MAILDELETE"]);
			}
			if(deep_arg.ContainsKey("CHECKREVISION")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_CHECKREVISION",deep_arg["CHECKREVISION"]);
			}
			if(deep_arg.ContainsKey("G_GAME_KEY")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_GAME_KEY",deep_arg["G_GAME_KEY"]);
			}
			if(deep_arg.ContainsKey("G_CHARACTER_KEY")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_CHARACTER_KEY",deep_arg["G_CHARACTER_KEY"]);
			}
			if(deep_arg.ContainsKey("G_QUEST_KEY")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_QUEST_KEY",deep_arg["G_QUEST_KEY"]);
			}
			if(deep_arg.ContainsKey("G_EVENT_KEY")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_EVENT",deep_arg["G_EVENT_KEY"]);
			}
		}
		
		// Snapshots the current values into save data for the next deep link. Keys with no value
		// are stored as null.
		Hashtable deep_link = new Hashtable();
		deep_link.Add("OPTION",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_OPTION"));
		deep_link.Add("TITLE",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TITLE"));
		deep_link.Add("URL",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_URL"));
		deep_link.Add("TAB",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TAB"));
		deep_link.Add("TYPE",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE"));
		deep_link.Add("MAILDELETE",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_MAILDELETE"));
		deep_link.Add("CHECKREVISION",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_CHECKREVISION"));
		deep_link.Add("G_GAME_KEY",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_GAME_KEY"));
		deep_link.Add("G_CHARACTER_KEY",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_CHARACTER_KEY"));
		deep_link.Add("G_QUEST_KEY",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_QUEST_KEY"));
		deep_link.Add("G_EVENT_KEY",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_EVENT"));
		AL_SceneManager.Instance.setSceneSaveData (deep_link);


		if(AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE") != null){
			AL_FileManager.SaveTextDebug("#  "+AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE"));
			}
		if(AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TAB") != null){
			AL_FileManager.SaveTextDebug("AL_SceneManager.KEY_WEBVIEWROOM_TAB :"+AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TAB"));
		}else{
			AL_FileManager.SaveTextDebug(" AL_SceneManager.KEY_WEBVIEWROOM_TAB :null");
		}

		AL_FileManager.SaveTextDebug("webview room         -----------");
		AL_FileManager.SaveTextDebug("TAB "+AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TAB"));
		
		// The keys are read and then reset to empty, so a later room entry does not reuse them.
		G_GAME_KEY = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_GAME_KEY");
		G_CHARACTER_KEY = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_CHARACTER_KEY");
		G_QUEST_KEY = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_QUEST_KEY");
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_GAME_KEY",string.Empty);
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_CHARACTER_KEY",string.Empty);
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_QUEST_KEY",string.Empty);

		String OPTION = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_OPTION");
		String TITLE = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TITLE");
		String URL = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_URL");
		String TAB = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TAB");
		String title_text = string.Empty;
		//
		//
		AL_FileManager.SaveTextDebug("webview room -----------");
		AL_FileManager.SaveTextDebug("OPTION "+OPTION);
		AL_FileManager.SaveTextDebug("TITLE  "+TITLE);
		AL_FileManager.SaveTextDebug("URL    "+URL);
		AL_FileManager.SaveTextDebug("TAB    "+TAB);

		// After reading, OPTION returns to SIMPLE and the title, URL and tab are cleared. The next
		// room entry gets defaults unless its caller sets them again.
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_OPTION","SIMPLE");
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TITLE",string.Empty);
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL",string.Empty);
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TAB",string.Empty);
		if(OPTION == "NONE"){
			flag_currencybar = false;
			flag_header = true;
        	flag_back = false;
		}
		if(OPTION == "SIMPLE"){
			flag_currencybar = false;
			flag_header = true;
		}
		if(OPTION == "RICH"){
			flag_currencybar = true;
			flag_header = true;
		}

		// The type is copied into the 6TAB key, which records the selected tab, and is then reset
		// to NONE for the next entry.
		WEBVIEWROOM_TYPE = (String)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE");
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB",WEBVIEWROOM_TYPE);
		AL_SceneManager.Instance.setSceneData ("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_NONE");

		
		// The per-type settings below override the flags set from OPTION above.
		switch (WEBVIEWROOM_TYPE){
		case "KEY_WEBVIEWROOM_TYPE_MYPAGE":
			flag_tab = true;
			flag_currencybar = true;
			flag_header = true;
			flag_back = true;

			m_webViewURL = AL_Webview.MakeURL ("web/mypage");
			// If CHECKREVISION is OFF, the check is skipped this time, the value is switched back
			// to ON, and the info popup check runs now. Otherwise the revision API is called and
			// web view creation is deferred.
			if("KEY_WEBVIEWROOM_CHECKREVISION_OFF" == (String)AL_SceneManager.Instance.getNextSceneData ("KEY_WEBVIEWROOM_CHECKREVISION")){
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_CHECKREVISION","KEY_WEBVIEWROOM_CHECKREVISION_ON");
				infopopup();
			}else{
				m_checkRevisionFlg = true;
				AL_webapi_UserData.Instance.ApiCall (this, AL_webapi_url.TYPE.CHECK_REVISION,null);
			}
			break;
			
		case "KEY_WEBVIEWROOM_TYPE_MAIL":
			flag_tab = true;
			flag_currencybar = true;
			flag_header = true;
			flag_back = true;
			m_webViewURL = AL_Webview.MakeURL ("web/mypage");
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_MAIL");
			break;
			
		case "KEY_WEBVIEWROOM_TYPE_GACHA":

			title_text = "ガチャ";
			flag_tab = true;
			flag_currencybar = true;
			flag_header = true;
			flag_back = false;
			Hashtable param = new Hashtable ();
			// An event key adds capsule_key to the URL, turns the back button on and hides the tab
			// bar. The key is then cleared to null.
			if(AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_EVENT") != null){
				flag_back = true;
				flag_tab = false;
				param.Add("capsule_key",AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_EVENT"));
			}
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_EVENT",null);
			m_webViewURL = AL_Webview.MakeURL ("web/capsule_top",param);
			break;

		case "KEY_WEBVIEWROOM_TYPE_SHOP":
			title_text = "ショップ";
			flag_tab = true;
			flag_currencybar = true;
			flag_back = false;
			m_webViewURL = AL_Webview.MakeURL ("web/shop_top");
			break;

		case "KEY_WEBVIEWROOM_TYPE_INFORMATION":
			title_text = "お問い合わせ";
			flag_currencybar = false;
			flag_tab = false;
			m_webViewURL = AL_Webview.MakeURL ("web/inquiry_top");
			break;

		case "KEY_WEBVIEWROOM_TYPE_COPYRIGHT":
			title_text = "コピーライト";
			flag_currencybar = false;
			m_webViewURL = AL_Webview.MakeURL ("web/capsule_top");
			break;
			
		case "KEY_WEBVIEWROOM_TYPE_TRANSFER":
			title_text = "データ引き継ぎ";
			flag_currencybar = false;
			flag_tab = false;
			m_webViewURL = AL_Webview.MakeURL ("web/takeover_top");
			break;
			
		case "KEY_WEBVIEWROOM_TYPE_USERPOLICY":
			title_text = "利用規約";
			flag_currencybar = false;
			m_webViewURL = AL_Webview.MakeURL ("web/capsule_top");
			break;

		case "KEY_WEBVIEWROOM_TYPE_HELP":
			title_text = "ヘルプ・ＦＡＱ";
		
			String genre = "HELP";
			flag_currencybar = false;
			flag_tab = false;
			m_webViewURL = AL_Webview.MakeURL ("web/help_faq?page_name="+genre);
			break;
			
		// Falls back to my-page only when no URL was given. With a URL, m_webViewURL keeps its
		// my-page default until the URL override further down.
		default:
			flag_tab = false;
			//無指定 ＝　共通情報でだー登場
			if(URL == null){
				flag_header = true;
				flag_back = true;
				m_webViewURL = AL_Webview.MakeURL ("web/mypage");
			}
			break;
		}
		
		// A TAB value overrides the tab flag and the selected tab, whatever the room type set
		// above.
		if(TAB == "NONE"){
			flag_tab = false;
		}
		
		if(TAB == "MYPAGE"){
			flag_tab = true;
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_MYPAGE");
			
		}
		if(TAB == "MYROOM"){
			flag_tab = true;
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_MYROOM");

		}
		if(TAB == "CHARACTER"){
			flag_tab = true;
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_KARE");
		}
		if(TAB == "CAPSULE"){
			flag_tab = true;
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_GACHA");
		}
		if(TAB == "SHOP"){
			flag_tab = true;
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_SHOP");
		}
		if(TAB == "OPTION"){
			flag_tab = true;
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_HELP");
		}
		
		
		if(flag_header){
			string ttl = string.Empty;
			ttl = title_text;
			// A non-empty TITLE replaces the title chosen for the type.
			if(TITLE != null && TITLE.Length > 0){
				ttl = TITLE;
			}
			Boolean bck = flag_back;
			// Unless modoru is set, the back button is hidden when the page shown will be my-page.
			// The explicit URL is checked when it is non-empty, and the computed URL otherwise.
			// For example, URL "web/mypage?x=1" gives bck false.
			if(!modoru){
			if(URL == null){
				if(m_webViewURL.Length > 0 && m_webViewURL.IndexOf("web/mypage") >=0){
					bck = false;
				}
			}else{
				
				if(URL.Length > 0){
					if(URL.IndexOf("web/mypage") >=0){
						bck = false;
					}
					}else{
						if(m_webViewURL.Length > 0 && m_webViewURL.IndexOf("web/mypage") >=0){
							bck = false;
						}
					}
			}
			}
			GameObject header = createHeader(ttl,bck);
			switch(WEBVIEWROOM_TYPE){
			case "KEY_WEBVIEWROOM_TYPE_MYPAGE":
				Texture maintex= null;
				// The logo is added only in the my-page room, at position 159,-15 with z -5, and
				// only if the texture loads.
				maintex = (Texture)Resources.Load ("WebView/titlelogo");
				if (maintex != null) {
					GameObject logo = loadSimpleSprite(maintex, new Rect (0,0,402,66));
					AL_UISprite logosprite = logo.GetComponent<AL_UISprite>();
					logosprite.setPos(159,-15);
					logosprite.setScale(1);
					logosprite.setPosZ(-5);
					m_multiScreenManager.setParent(logo);
				}
				break;
			}
		}

		
		
		float current_virtualHeight = m_multiScreenManager.getVirtualScreenHeight();
		GameObject go6Tab = new GameObject("6Tab");
		if(flag_tab){

			m_6TabComp = go6Tab.AddComponent<AL_6Tab>();
			// Anchors the tab bar at the bottom: y = -(virtual height - tab height) +
			// extra4SHeight, with z -900 to place it in front.
			go6Tab.transform.localPosition = new Vector3(0, -(current_virtualHeight-m_6TabComp.height)+(AL_Screen.extra4SHeight), -900);
			go6Tab.transform.localScale = new Vector3(1, 1, 1);
				if(m_6TabComp != null){
					m_multiScreenManager.setParent(go6Tab);
				}

		}


		AL_CurrencyBar currencyBarComp = null;
		if (flag_currencybar) {
			GameObject currencyBarRootGameObject = new GameObject("currencyBarRoot");
			currencyBarComp = currencyBarRootGameObject.AddComponent<AL_CurrencyBar>();
			currencyBarRootGameObject.transform.localScale = new Vector3(1, 1, 1);

			// AL_MenuHeaderが無い場合は座標調整
			if( menuHeader == null ) {
				currencyBarRootGameObject.transform.localPosition = new Vector3(0, 0, -100);
			} else {
				currencyBarRootGameObject.transform.localPosition = new Vector3(0, -menuHeader.height, -100);
			}
			currencyBarComp.playerWallet.reloadWallet();
			m_multiScreenManager.setParent(currencyBarRootGameObject);
		}


		// ウェブビューのアドレスバーサイズ
		if(menuHeader != null){
			// For example, a header of 100, a tab bar of 120 and a bar of 60 give top 160 and
			// height 1280-100-120-60 = 1000. The tab bar reduces only the height.
			top_offset += menuHeader.height;
			bottom_offset -= menuHeader.height;
		}

		if(m_6TabComp != null){
			bottom_offset -= m_6TabComp.height;
		}

		if (currencyBarComp != null) {
			top_offset += currencyBarComp.barSize.y;
			bottom_offset -= currencyBarComp.barSize.y;
		}

		m_webViewRect = new Rect(0, top_offset, 720, bottom_offset);

		debug_text =string.Empty;
		debug_text += "[TYPE  ] "+OPTION+"\n";
		debug_text += "[TITLE ] "+TITLE+"\n";
		debug_text += "[URL   ] "+URL+"\n";
		debug_text += "[TAB   ] "+TAB+"\n";
		debug_text += "---------\n";
		debug_text += "[url   ] "+m_webViewURL+"\n";
		debug_text += "---------\n";
		debug_text += "[6tab  ] "+flag_tab+"\n";
		debug_text += "[bar   ] "+flag_currencybar+"\n";
		debug_text += "[head  ] "+flag_header+"\n";
		debug_text += "[wtype ] "+WEBVIEWROOM_TYPE+"\n";
		if (URL != null && URL.Length > 0) {
			AL_FileManager.SaveTextDebug("Url Over write : "+URL);
		// An explicit URL always wins over the per-type URL, and it is passed through MakeURL like
		// the built-in paths.
		m_webViewURL = URL;
		m_webViewURL = AL_Webview.MakeURL (m_webViewURL);
		}

		// Work pages mark the WORK tab as selected, using the same "> 0" rule as the back button.
		if(m_webViewURL.IndexOf("/web/work") >0){
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_6TAB","KEY_WEBVIEWROOM_TYPE_WORK");
		}
		debug_text += "---------\n";
		debug_text += "[URL   ] "+URL+"\n";
		debug_text += "[url   ] "+m_webViewURL+"\n";
		AL_FileManager.SaveTextDebug_normal_webviewroom(debug_text);
		// When a revision check is pending, the scene stays closed until Complete creates the web
		// view.
		if(m_checkRevisionFlg){
			step = STEP.revision_check_wait; // check revision
		}else{
			createWebView();
			AL_SceneManager.Instance.open();
			step = STEP.end;
		}
    }

	/// <summary>
	/// Creates the web view from the stored URL and rectangle, registers this object as its
	/// delegate so page calls reach url, and attaches the result to the screen root if one was
	/// returned.
	/// </summary>
	void createWebView()
	{
		webview = new AL_Webview();
		GameObject wv = webview.Create(m_webViewURL, m_webViewRect, m_multiScreenManager.screenScale);
		webview._delegate = this;

		if (wv != null)
			m_multiScreenManager.setParent(wv);
	}
}
