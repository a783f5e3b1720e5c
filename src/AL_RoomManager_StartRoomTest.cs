/*
 * A debug start room offers buttons that switch target servers, wipe local data, jump to other
 * scenes and fire test API calls and command strings. Unity calls Awake, then Start, then Update
 * and OnGUI repeatedly. Awake builds the multi-screen root and applies the server URLs stored in
 * PlayerPrefs. Start creates a webview and calls init, which rewinds the step machine and logs
 * data handed over from the previous scene. Update drives m_multiScreenManager and Mode, while
 * OnGUI draws the page chosen by ongui_mode plus a bottom menu. Complete receives results only for
 * API calls that pass this object as their delegate.
 */
using UnityEngine;
using System.IO;
using System.Collections;

/// <summary>
/// Implements AL_webapi_UserDataDelegate so that ApiCall can report back through Complete. Only the
/// PLAY_SCENARIO call in gui_4 and the two reservation calls in gui_5 pass this; calls made with
/// null pass no delegate.
/// </summary>
public class AL_RoomManager_StartRoomTest : AL_RoomManager , AL_webapi_UserDataDelegate {

    /// <summary>
    /// Mode moves read_screen to read, and read_close to regst_screen. The read case leaves the
    /// step unchanged, and regst_screen has no case, so Mode does nothing in either state.
    /// </summary>
    public enum STEP : int {
        read_screen = 0,
        read = 1,
        read_close = 2,
        regst_screen = 3,
    }

    /// <summary>
    /// Created at field initialisation so it already exists when Awake hands it to createRoot and
    /// Start reads its screenScale; Update calls its update every frame.
    /// </summary>
    private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

    /// <summary>
    /// Set to read_screen by init during Start and advanced only by Mode.
    /// </summary>
    private STEP step;

    private GameObject obj_start;

    private AL_ScrollView m_scrollView;

    /// <summary>
    /// Selects which gui_N page OnGUI draws, from 0 to 5. A value with no case draws only the menu.
    /// gui_menu sets it to 0 or 1.
    /// </summary>
    private int ongui_mode = 0;

    TouchScreenKeyboard keyboard;

    /// <summary>
    /// Creates a 1x1 webview at (-100, -100), outside the visible area, scaled by the multi-screen
    /// manager. It then calls init, so the step machine is reset before the first Update runs Mode.
    /// </summary>
    private void Start() {
        string option = string.Empty;
        Rect rct = new Rect(-100f, -100f, 1f, 1f);
        AL_Webview webview = new AL_Webview();
        GameObject root = webview.Create(option, rct, m_multiScreenManager.screenScale);
        init();
    }

    /// <summary>
    /// Acts only when error_code is 0, the finished work is PLAY_SCENARIO, CommandActionCheck
    /// reports a command type other than no, and download_flag is false. In that case the pending
    /// command runs. Any nonzero error code is ignored.
    /// </summary>
    public void Complete(int error_code , AL_webapi.Work s , bool download_flag) {
        if (error_code == 0) {
            if (s.type == AL_webapi_url.TYPE.PLAY_SCENARIO) {
                if (AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.no) {
                    // When the result came with download_flag true, the pending command is left
                    // unrun.
                    if (download_flag == false) {
                        AL_webapi_Command.Instance.CommandAction();
                    }
                }
            }
        } else {

        }
    }

    /// <summary>
    /// Runs before Start, so the server URLs below are applied before the webview is created and
    /// before any button can issue an API call.
    /// </summary>
    private void Awake() {

        // Both storage paths are written at error level at startup; gui_menu shows the same two
        // values on screen.
        GlobalDebugLog.Instance.error(" Application.persistentDataPath " + Application.persistentDataPath);
        GlobalDebugLog.Instance.error(" Application.dataPath           " + Application.dataPath);

        // Registers m_multiScreenManager as the root here in Awake, so the root exists before
        // Start and before the first Update calls m_multiScreenManager.update.
        AL_MultipleScreensManager.createRoot(m_multiScreenManager);

        // サーバURL取得
        string url_web = PlayerPrefs.GetString("APP_SERVER_WEB_URL");
        // The stored value is passed on only when it is not null; otherwise AL_webapi_url keeps
        // whatever web URL it already held.
        if (url_web != null) {
            AL_webapi_url.setAppName_web(url_web);
        }
        // Same handling for the API server URL, stored under a separate preference key.
        string url_api = PlayerPrefs.GetString("APP_SERVER_API_URL");
        if (url_api != null) {
            AL_webapi_url.setAppName_api(url_api);
        }
       
    }

   

    /// <summary>
    /// Reads up to three values the previous scene left for this one. Each value is fetched twice,
    /// once for the null test and once for the cast. A value that is present but not a string would
    /// make the cast throw.
    /// </summary>
    private void init() {
        // Rewinds the step so the next Mode call takes the read_screen branch and opens the scene
        // manager.
        step = STEP.read_screen;

        string option = null;
        string title = null;
        string url = null;
        if (AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_OPTION") != null) {
            option = (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_OPTION");
        }
        if (AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TITLE") != null) {
            title = (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TITLE");
        }
        if (AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_URL") != null) {
            url = (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_URL");
        }

        if (option != null) {
            // The prefixes 1a, 1b and 1c tell the three debug lines apart; missing values write
            // nothing.
            AL_FileManager.SaveTextDebug("1a " + option);
        }

        if (title != null) {
            AL_FileManager.SaveTextDebug("1b " + title);
        }

        if (url != null) {
            AL_FileManager.SaveTextDebug("1c " + url);
        }
    }

    /// <summary>
    /// The multi-screen manager updates before Mode, so the step machine always sees this frame's
    /// screen state.
    /// </summary>
    private void Update() {

        m_multiScreenManager.update();

        Mode();
    }

    /// <summary>
    /// A one-shot state machine. The first call after init calls AL_SceneManager.Instance.open and
    /// moves to read; later calls return without change until something sets read_close.
    /// </summary>
    private void Mode() {
        switch (step) {
            case STEP.read_screen:

                string kana = "あ";

                System.Text.Encoding unicode = System.Text.Encoding.Unicode;
                byte[] c1 = unicode.GetBytes(kana);

                System.Text.StringBuilder hex = new System.Text.StringBuilder();
                foreach (byte b in c1) {
                    hex.Append(b);
                }

                // open runs exactly once per init. The step changes right after, so the next frame
                // lands in the read case, which does nothing.
                AL_SceneManager.Instance.open();
                step = STEP.read;
                return;


            case STEP.read:
                return;

            case STEP.read_close:
                // read_close advances to regst_screen, which has no case, so the machine stops
                // there.
                step = STEP.regst_screen;
                return;
        }
    }

    private string logText1 = string.Empty;

    /// <summary>
    /// Unity can call OnGUI several times per frame, once per GUI event. The buttons are rebuilt on
    /// every call, and a click reports true on only one of those events.
    /// </summary>
    void OnGUI() {
        int buttonY_pos = 0;

        int pixel_relative_button_height = UnityEngine.Screen.height / 14;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int ttttt = 0;

        // Only one page is drawn, chosen by ongui_mode. The menu is drawn after it, so the menu
        // sits on top wherever the two overlap.
        switch (ongui_mode) {
            case 0: gui_0(); break;
            case 1: gui_1(); break;
            case 2: gui_2(); break;
            case 3: gui_3(); break;
            case 4: gui_4(); break;
            case 5: gui_5(); break;
        }

        gui_menu();
    }

    /// <summary>
    /// The bottom menu holds two page buttons plus four full-width info bars stacked upward. With
    /// Screen.height 900, the buttons are 100 high at y=800, and the half-height bars sit at 750,
    /// 700, 650 and 600.
    /// </summary>
    private void gui_menu() {

        int pixel_relative_button_x = 10;
        int pixel_relative_button_width = 80;
        int pixel_margin_width = (int)5;

        int pixel_relative_button_height = UnityEngine.Screen.height / 9;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int pixel_margin_table = 30 - pixel_relative_button_total_height;

        // Anchors the button row to the bottom edge: Screen.height minus one button height.
        pixel_margin_table = Screen.height - pixel_relative_button_height;
        pixel_relative_button_x = 0;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "main")) {
            ongui_mode = 0;
        }

        // Moves right by one width plus the margin, so the second button starts at x=85.
        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "api\ntest")) {
            ongui_mode = 1;
        }

        // Each info bar is half a button high, so the top edge climbs by that amount before each
        // bar is drawn.
        pixel_margin_table -= pixel_relative_button_height / 2;

        pixel_relative_button_x = 0;
        // These bars are buttons with empty click handlers, used only to show a full-width line of
        // text.
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, Screen.width, pixel_relative_button_height / 2), "pers : " + Application.persistentDataPath)) {
            
        }
        pixel_margin_table -= pixel_relative_button_height / 2;

        pixel_relative_button_x = 0;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, Screen.width, pixel_relative_button_height / 2), "dataP : " + Application.dataPath)) {
            
        }
        pixel_margin_table -= pixel_relative_button_height / 2;

        pixel_relative_button_x = 0;
        // Read from PlayerPrefs on every GUI call. Null or empty shows the placeholder. The second
        // line shows AL_webapi_url.url_api, so the stored value and the value in use appear
        // together.
        string api_txt = PlayerPrefs.GetString("APP_SERVER_API_URL");
        if (string.IsNullOrEmpty(api_txt)) {
            api_txt = "No server(null)";
        }
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, Screen.width, pixel_relative_button_height / 2), "API : " + api_txt + "\n" + AL_webapi_url.url_api)) {

        }
        pixel_margin_table -= pixel_relative_button_height / 2;

        pixel_relative_button_x = 0;
        // Same pattern for the web server: the stored preference above, AL_webapi_url.url_web
        // below.
        string main_txt = PlayerPrefs.GetString("APP_SERVER_WEB_URL");
        if (string.IsNullOrEmpty(main_txt)) {
            main_txt = "No server(null)";
        }
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, Screen.width, pixel_relative_button_height / 2), "WEB : " + main_txt + "\n" + AL_webapi_url.url_web)) {

        }
    }

    /// <summary>
    /// Callback that gui_0 installs before requesting the UUID. The value it receives is stored
    /// under the key uuid.
    /// </summary>
    void onReturn(string uuid) {
        AL_SaveLoadManager.save("uuid", uuid);
    }

    /// <summary>
    /// Main page. Buttons are Screen.height/14 high, and each row step adds 10. Starting at 30 -
    /// total and then adding total puts the first row at y=30. With Screen.height 700 (height 50,
    /// step 60), rows fall at 30, 90, 150, then ROOT at 270 and the server-reset row at 380.
    /// </summary>
    private void gui_0() {
        int pixel_relative_button_x = 10;
        int pixel_relative_button_width = 100;
        int pixel_margin_width = (int)5;

        int pixel_relative_button_height = UnityEngine.Screen.height / 14;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int pixel_margin_table = 30 - pixel_relative_button_total_height;

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "START")) {
            // Goes to the start scene without leaving any scene data.
            AL_SceneManager.Instance.nextScene("Scene_StartRoomStart");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "regist")) {
            // The debug flag must be set before nextScene so that the next scene can read it.
            AL_SceneManager.Instance.setSceneData("KEY_START_ROOM_DEBUG", "ON");
            AL_SceneManager.Instance.nextScene("Scene_StartRoomMain");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "init_game")) {
            AL_SceneManager.Instance.setSceneData("KEY_START_ROOM_DEBUG", "ON");
            // Besides the debug flag, INIT is left under StartRoomCheckRevision_ for the
            // revision-check scene.
            AL_SceneManager.Instance.setSceneData("StartRoomCheckRevision_", "INIT");
            AL_SceneManager.Instance.nextScene("Scene_StartRoomCheckRevision");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "UUID")) {
            // The handler is assigned before getUUID so the reply reaches onReturn. Plain
            // assignment replaces any handler installed earlier.
            AL_OsUtility.Instance.onReturn = onReturn;
            AL_OsUtility.Instance.getUUID();
        }


        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "MY PAGE")) {
            // MY PAGE passes a page type, whereas MY PAGE dev passes a full URL built by MakeURL.
            // Scene_WebViewRoom receives one key or the other.
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_MYPAGE");
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "MY PAGE dev")) {
            string url = AL_Webview.MakeURL("web/dev_index", null);
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", url);
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "Reset")) {
            // Reset deletes the data folders under PIDDATA and SAVEDATA; Reset SD deletes those
            // under OTHER.
            reset();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "Reset\nSD")) {
            reset_sd();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "Reset\nAddon")) {
            // Passes null to finishAllTransaction.
            AL_AddOnCheck.Instance.finishAllTransaction(null);
        }
        // Two row steps leave an empty row between the reset row and ROOT.
        pixel_margin_table += pixel_relative_button_total_height;
        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "ROOT")) {
            AL_SceneManager.Instance.nextScene("Scene_Root");
        }

        pixel_margin_table += pixel_relative_button_total_height;
        // One row step plus an extra button height adds more space above the server-target row.
        pixel_margin_table += pixel_relative_button_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "reset\n"+ AL_Global.GAME_KEY + "(test)")) {
            // The target is switched before both wipes, so the next launch starts with empty local
            // data against the chosen server. The next three buttons repeat this for DEV, DIS and
            // STAGING.
            AL_webapi_url.setCurrentTarget(AL_webapi_url.TARGET.TEST);
            reset();
            reset_sd();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "reset\n" + AL_Global.GAME_KEY + "(dev)")) {
            AL_webapi_url.setCurrentTarget(AL_webapi_url.TARGET.DEV);
            reset();
            reset_sd();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "reset\n" + AL_Global.GAME_KEY + "")) {
            AL_webapi_url.setCurrentTarget(AL_webapi_url.TARGET.DIS);
            reset();
            reset_sd();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        // Concatenation turns the enum value into its name, so the label shows STAGING.
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "reset\n"+AL_webapi_url.TARGET.STAGING)) {
            AL_webapi_url.setCurrentTarget(AL_webapi_url.TARGET.STAGING);
            reset();
            reset_sd();
        }
    }

    /// <summary>
    /// API test page with taller-packed rows: height Screen.height/18, buttons 155 wide. With
    /// Screen.height 720 (height 40, step 50), rows start at 30, 80, 130, 180 and 230.
    /// </summary>
    private void gui_1() {
        int pixel_relative_button_x = 10;
        int pixel_relative_button_width = 155;
        int pixel_margin_width = (int)5;

        int pixel_relative_button_height = UnityEngine.Screen.height / 18;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int pixel_margin_table = 30 - pixel_relative_button_total_height;

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "regist")) {
            // REGIST with no delegate and no parameters, so Complete is not involved.
            AL_webapi_UserData.Instance.ApiCall(null, AL_webapi_url.TYPE.REGIST, null);
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "item_get_all")) {
            // setCommand stores the command text and CommandAction runs it. The order matters,
            // because CommandAction acts on whatever command was last set. Every debug button on
            // this page follows the same pair.
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/debug_set_item,item_key:all,count:1)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "item_know_all")) {
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/debug_set_item,item_key:all,know:1)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "album_get_all")) {
            // GAME_KEY is spliced into the argument list, so these commands target the current
            // game.
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/debug_set_album,game_key:" + AL_Global.GAME_KEY + ",character_key:all,album_key:all,album_type:all,open_status:1)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "chara_love_99999")) {
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/debug_set_character,game_key:" + AL_Global.GAME_KEY + ",character_key:all,love:99999)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "skip_story_30")) {
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/debug_skip_story,game_key:" + AL_Global.GAME_KEY + ",character_key:all,count:30)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "wallet_get")) {
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/debug_set_player_data,game_key:" + AL_Global.GAME_KEY + ",work_point:5,free_ticket:1,jewel_count:999,coin_count:999999,ticket_count:999)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "wallet_lost")) {
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/debug_set_player_data,work_point:0,free_ticket:0,jewel_count:0,coin_count:0,ticket_count:0)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "MAIL\nADD 10")) {
            // Direct ApiCall rather than a command string, with no delegate and no parameters.
            AL_webapi_UserData.Instance.ApiCall(null, AL_webapi_url.TYPE.DUMMY_DEBUG_ADD_VMAIL, null);
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "popup")) {
            // Arguments are comma-separated inside the parentheses, so the message text itself
            // must not contain a comma. The final argument is the literal text null.
            AL_webapi_Command.Instance.setCommand("popUpCommand(OK,NOTICE,buy_item購入しました。" + "," + "null" + ")");
            AL_webapi_Command.Instance.CommandAction();
        }
    }

    /// <summary>
    /// A single full-width strip, four button widths wide and half a button high. Its click handler
    /// is empty.
    /// </summary>
    private void gui_2() {
        int pixel_relative_button_x = 10;
        int pixel_relative_button_width = 100;
        int pixel_margin_width = (int)5;

        int pixel_relative_button_height = UnityEngine.Screen.height / 12;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int pixel_margin_table = 30 - pixel_relative_button_total_height;

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width * 4, pixel_relative_button_height / 2), "api web setting ")) {

        }
    }

    /// <summary>
    /// Scene-jump page. Buttons are 80 wide and Screen.height/14 high, and the rows begin at y=30.
    /// </summary>
    private void gui_3() {

        int pixel_relative_button_x = 10;
        int pixel_relative_button_width = 80;
        int pixel_margin_width = (int)5;

        int pixel_relative_button_height = UnityEngine.Screen.height / 14;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int pixel_margin_table = 30 - pixel_relative_button_total_height;

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "Character\nselect")) {
            AL_SceneManager.Instance.nextScene("CharacterSelectRoom");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "web")) {
            // Each web button stores a fixed address under KEY_WEBVIEWROOM_URL before loading
            // Scene_WebViewRoom. It is the same key init reads with getNextSceneData.
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL","https://files.sample-host.example/s/command_new.htm");
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "web no")) {
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", "https://yahoo.co.jp/command_new.htm");
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "web\ntext")) {
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", "https://files.sample-host.example/s/textbox_test.html");
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "web\ninfo")) {
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", "http://api.sample-host.example/web/information");
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "web no")) {
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", "http://yahoo.co.jp/");
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "web no")) {
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", "https://www.google.co.jp/");
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        // Reads the same three hand-over keys as init and logs them without prefixes, then moves
        // to the name scene.
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "NAME")) {

            string option = null;
            string title = null;
            string url = null;
            if (AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_OPTION") != null) {
                option = (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_OPTION");
            }
            if (AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TITLE") != null) {
                title = (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TITLE");
            }
            if (AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_URL") != null) {
                url = (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_URL");
            }

            if (option != null) {
                AL_FileManager.SaveTextDebug(option);
            }

            if (title != null) {
                AL_FileManager.SaveTextDebug(title);
            }

            if (url != null) {
                AL_FileManager.SaveTextDebug(url);
            }

            AL_SceneManager.Instance.nextScene("Scene_StartRoomName");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "request test")) {
            // The address is built by MakeURL from a path, as the MY PAGE dev button does.
            string url = AL_Webview.MakeURL("show_request", null);
            AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", url);
            AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "takeover")) {
            AL_SceneManager.Instance.nextScene("Scene_ConfigRoomTakeover");
        }
    }

    /// <summary>
    /// Command test page, Screen.height/12 high and 100 wide. With Screen.height 600 (height 50,
    /// step 60), the six rows sit at 30, 90, 150, 210, 270 and 330.
    /// </summary>
    private void gui_4() {
        int pixel_relative_button_x = 10;
        int pixel_relative_button_width = 100;
        int pixel_margin_width = (int)5;

        int pixel_relative_button_height = UnityEngine.Screen.height / 12;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int pixel_margin_table = 30 - pixel_relative_button_total_height;

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "COMMAND\nTEST")) {
            // Command strings use nested calls and {{...}} lists, passed verbatim to setCommand
            // and then run by CommandAction.
            AL_webapi_Command.Instance.setCommand("playCompoundAnimation(ANM_TICKET_OBTAIN,null,{{null,1,null}})");
            
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "COMMAND\nTEST2")) {
            AL_webapi_Command.Instance.setCommand("playCompoundAnimation(ANM_CAP_NORMAL1,pushItemListCall(1回ガチャでアイテムを入手しました。,sceneChange(capsule.CPS_NRL003),{{ITM_EVENT_G193,1}})," +
                                              "{{ITM_EVENT_G193,1,EFF_EFFECT_1}})");

            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "COMMAND\nTEST3")) {
            AL_webapi_Command.Instance.setCommand("playADV(SCN_PROG_A," + AL_Global.GAME_KEY + ",null,prologeScenario.A.GAM_DK)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "RIYOU")) {
            // The coroutine is started by name, so this string must match the riyou method's name
            // exactly; renaming one without the other fails only at run time.
            base.StartCoroutine("riyou");
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "MOVIE")) {
            AL_webapi_Command.Instance.setCommand("playADV(SCN_PROG_A," + AL_Global.GAME_KEY + ",null,prologeScenario.A." + AL_Global.GAME_KEY + ")");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "privacy\npolicy")) {
            AL_webapi_Command.Instance.setCommand("popUpCall(privacy_policy)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "anime\nSerial")) {
            AL_webapi_Command.Instance.setCommand("playSerialAnimation(sceneChange(mypage),{{null,10,null,ANM_INTIMACYPOINT_UP},{null ,20,null,ANM_INTIMACYPOINT_UP},{null,30,null,ANM_INTIMACYPOINT_UP}})");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "anime\nCompound")) {
            AL_webapi_Command.Instance.setCommand("playCompoundAnimation(ANM_CAP_NORMAL10,pushItemListCall(10回ガチャでアイテムを入手しました。,sceneChange(capsule.CPS_NRL001),{{ITP_SHINMITSUDO_N002,2},{ITA_SHOES_A003,4},{ITA_HAIR_E002,2},{ITA_FACE_A002,1},{ITP_SHINMITSUDO_SH002,1}})," +
                                                                                          "{{ITP_SHINMITSUDO_N002,1,null},{ITA_SHOES_A003,1,null},{ITP_SHINMITSUDO_N002,1,null},{ITA_HAIR_E002,1,null},{ITA_SHOES_A003,1,null},{ITA_SHOES_A003,1,null},{ITA_HAIR_E002,1,null},{ITA_FACE_A002,1,null},{ITP_SHINMITSUDO_SH002,1,null},{ITA_SHOES_A003,1,null}})");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "playADV\nSCN_DK_TAKERU_R")) {

            // The revision data is loaded first, then this scenario's revision is saved as 0. The
            // PLAY_SCENARIO request follows with this as delegate, so its result arrives in
            // Complete.
            AL_webapi.Instance.resource_revision_check_load();

            AL_webapi.Instance.resource_revision_save("scenario." + AL_Global.GAME_KEY + ".SCN_DK_TAKERU_RE_0", 0);

            Hashtable param = new Hashtable();
            // The target key is assembled from GAME_KEY and fixed parts, in the same dotted form
            // as the scenario revision key above.
            param.Add(AL_webapi_UserData.APIKEY_NAME_TARGET_KEY, "albumStillScenario." + AL_Global.GAME_KEY + ".CHR_DK_TAKERU.ALS_VCE_DK_TAKERU_0000");
            AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.PLAY_SCENARIO, param);
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "popuotest")) {
            AL_webapi_Command.Instance.setCommand("popUpCommand(YES_NO,CONFIRM,クローゼットが一杯です。拡張しますか？,sceneChange(shop.CLOSET))");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "create\ntakeover")) {
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/create_takeover_key)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "cancel\ntakeover")) {
            AL_webapi_Command.Instance.setCommand("executionAPI(methods/cancel_takeover)");
            AL_webapi_Command.Instance.CommandAction();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "Partytrack\nname")) {
            AL_Partytrack.send_nameend();
        }



        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "94000")) {
            // These three buttons pass fixed codes straight to error_set: 94000, 2 and 3.
            AL_webapi_UserData.error_set(94000);
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "2\napp up ver")) {
            AL_webapi_UserData.error_set(2);
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "3")) {
            AL_webapi_UserData.error_set(3);
        }


        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "test api")) {
            // Loads test.json through Load_json_Selecter. A null table does nothing; otherwise the
            // table goes to type_object with a null second argument.
            Hashtable table = AL_FileManager.Load_json_Selecter("test.json");
            if (table != null) {
                AL_webapi_UserData.Instance.type_object(table, null);
            } else {
            }
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "URL DOWNLOAD")) {

            // The quality level is added as the integer 0, not as a string.
            Hashtable param = new Hashtable();
            param.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY, "ITA_BOTTOMS_G002");
            param.Add(AL_webapi_UserData.APIKEY_NAME_QUALITY_LEVEL, 0);
            
            AL_webapi_UserData.Instance.ApiCall(null, AL_webapi_url.TYPE.GET_AVATOR_IMAGE, param);
        }
    }


    /// <summary>
    /// Add-on and purchase page: one row at y=30 with six buttons 80 wide. Their x positions are 5,
    /// 90, 175, 260, 345 and 430.
    /// </summary>
    private void gui_5() {
        int pixel_relative_button_x = 10;
        int pixel_relative_button_width = 80;
        int pixel_margin_width = (int)5;

        int pixel_relative_button_height = UnityEngine.Screen.height / 14;
        int pixel_margin_button_height = 10;
        int pixel_relative_button_total_height = pixel_relative_button_height + pixel_margin_button_height;

        int pixel_margin_table = 30 - pixel_relative_button_total_height;

        pixel_margin_table += pixel_relative_button_total_height;
        pixel_relative_button_x = (int)pixel_margin_width;

        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "add restore")) {
            AL_AddOn.Instance.restore();
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "add check")) {

            Hashtable input_param = new Hashtable();
            // An empty but non-null parameter table is sent, with this as delegate.
            AL_webapi_UserData.Instance.ApiCall(this,AL_webapi_url.TYPE.GET_RESAVATION_CHECK, input_param);
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "add check")) {
            Hashtable input_param = new Hashtable();
            // The indexer is used here, so an existing key would be overwritten; Add in the buy
            // button would instead throw on a duplicate key.
            input_param["addon_id"] = "mfky_jewel001";
            input_param["jewel_set_key"] = "JST_JEWEL_01";
            AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.GET_RESAVATION_REGIST, input_param);
        }

        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "add restore")) {

            AL_AddOn.Instance.check();
        }



        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "buy")) {
            Hashtable request_param;
            request_param = new Hashtable();
            // Passes a fixed addon_id with no delegate, so no result reaches Complete.
            request_param.Add("addon_id", "aaa");
            AL_webapi_UserData.Instance.ApiCall(null, AL_webapi_url.TYPE.BUY_JEWEL_SET, request_param);
        }


        pixel_relative_button_x += pixel_relative_button_width + pixel_margin_width;
        if (GUI.Button(new Rect(pixel_relative_button_x, pixel_margin_table, pixel_relative_button_width, pixel_relative_button_height), "restore")) {
            // Asks for RESTORE_ALL_DATA with no delegate and no parameters.
            AL_webapi_UserData.Instance.ApiCall(null, AL_webapi_url.TYPE.RESTORE_ALL_DATA, null);
        }
    }

    /// <summary>
    /// Deletes every directory that GetDirectories returns for the data pattern, first under
    /// PIDDATA and then under SAVEDATA. An empty result skips that loop.
    /// </summary>
    private void reset() {

        string[] panta;
	// The same call shape is reused for each storage area; only the TYPE_PATH argument changes.
	panta = AL_FileManager.GetDirectories("", "data",AL_FileManager.TYPE_PATH.PIDDATA);

        for(int nn = 0 ; nn<panta.Length; nn++){
            AL_FileManager.DeleteFolderExe(panta[nn]);
        }

        panta = AL_FileManager.GetDirectories("", "data", AL_FileManager.TYPE_PATH.SAVEDATA);
        for (int nn = 0; nn < panta.Length; nn++) {
            AL_FileManager.DeleteFolderExe(panta[nn]);
        }
    }

    /// <summary>
    /// Same deletion loop as reset, applied only to the OTHER storage area.
    /// </summary>
    private void reset_sd() {

        string[] panta;
        panta = AL_FileManager.GetDirectories("", "data", AL_FileManager.TYPE_PATH.OTHER);

        for (int nn = 0; nn < panta.Length; nn++) {
            AL_FileManager.DeleteFolderExe(panta[nn]);
        }
    }
    private IEnumerator riyou() {

        string urlt = Application.streamingAssetsPath + "/movie.ogg";

        WWW data = new WWW( urlt);
        yield return data;

        // Runs only after the yield resumes, so data.bytes is read once the load has completed.
        AL_FileManager.Save("movie.ogg",data.bytes,AL_FileManager.TYPE_PATH.OTHER);
    }
}
