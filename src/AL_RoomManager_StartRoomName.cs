/*
 * Runs a name-entry screen where the player sets a surname and a given name, either to register a
 * new player or to rename an existing one, as chosen by scene data read in Awake. Awake loads a
 * name list, reads the mode, builds the sprites and buttons and opens the scene. Update copies
 * text from the on-screen keyboard into the two name fields, then advances the step machine in
 * Mode. The register button moves from name to name_api, which shows a confirmation popup; its
 * callback sets name_api_send, Mode sends the names through the web API, and Complete moves on to
 * name_check or back through name_error. OnGUI draws the fields each frame, and button_check
 * enables the register button only while both names pass isZenkaku.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Text;

/// <summary>
/// 名前入力.
/// </summary>
public class AL_RoomManager_StartRoomName : AL_RoomManager , AL_webapi_UserDataDelegate
{
    
    /// <summary>
    /// Steps for Mode; name_api2 and end have no case there, so the machine idles in them until a
    /// callback sets another step.
    /// </summary>
    public enum STEP
    {
        init_screen,
        name,
        name_api,
        name_api2,
        name_api_send,
        name_api_wait,
        name_error,
        name_check,
        next,
        end
    }

    /// <summary>
    /// ScreenにGUIのウインドウを表示する為、初回のみ呼んでおく
    /// </summary>
    AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
    /// <summary>
    /// Set once the multi-screen root exists; init_screen and OnGUI both check it so createRoot
    /// runs only once.
    /// </summary>
    bool m_multiScreenManager_flag = false;
    /// <summary>
    /// While this stays false, OnGUI recomputes the three text-field rects on every call.
    /// </summary>
    bool m_multiScreenManager_rectflag = false;

    /// <summary>
    /// step関係
    /// </summary>
    private STEP step;
    
    /// <summary>
    /// 名前
    /// </summary>
    private string[] namewake;

    /// <summary>
    /// キーボードハンドラ
    /// </summary>
    private TouchScreenKeyboard keyboard;
    /// <summary>
    /// 0 means no field is being typed, 1 routes keyboard text to the surname (logText1), 2 to the
    /// given name (logText2); NamePlayer1 and NamePlayer2 set it, and Update clears it when the
    /// keyboard reports done.
    /// </summary>
    private int keymode;

    /// <summary>
    /// GUI制御用フラグ
    /// </summary>
    bool input = true;

    /// <summary>
    /// 軍師登録ボタン
    /// </summary>
    private GameObject obj_button_name;


    /// <summary>
    /// タイトルウインドウ
    /// </summary>
    private AL_MenuHeader menuHeader;

    /// <summary>
    /// 処理モード
    /// </summary>
    private string mode_type = string.Empty;

    /// <summary>
    /// logText1 is sent as second_name (surname) and logText2 as first_name; logText3 is drawn in
    /// an off-canvas rect and is never sent.
    /// </summary>
    string logText1 = "藤崎";
    string logText2 = "結衣";
    string logText3 = "結衣";

    /// <summary>
    /// Ensures the saved or random name is loaded only on the first init_screen call, so a later
    /// rebuild keeps what the player typed.
    /// </summary>
    bool load_name_first = true;
    /// <summary>
    /// Screen-space rects for the three text fields, derived in OnGUI through TextAria_Rect.
    /// </summary>
    Rect rect1s;
    Rect rect2s;
    Rect rect3s;


    /// <summary>
    /// guilayout
    /// </summary>
    public GUISkin GUISkin_name;

    /// <summary>
    /// 開始（親から）
    /// </summary>
    void Start()
    {
        startgui();

        // Awake has already built the screen by now; this only sets the step to init_screen, and
        // Mode turns that into name on the next Update.
        init();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void init()
    {
        step = STEP.init_screen;
    }

    void Awake()
    {
        // Each line of the name list holds comma-separated entries; changeRandamName takes field 0
        // of one line as a surname and field 1 of another line as a given name.
        TextAsset text = Resources.Load ("StartRoom/namelist.txt", typeof(TextAsset)) as TextAsset;

		string file_data = string.Empty;
		// The text is decoded only when it starts with the UTF-8 byte order mark EF BB BF;
		// otherwise file_data stays empty and the Split below yields a single empty entry.
		if(text.bytes.Length >= 3
			&& text.bytes[0] == 0xef
			&& text.bytes[1] == 0xbb
			&& text.bytes[2] == 0xbf
			)
		{
			byte[] utf8Data = text.bytes;
			// Drops the three mark bytes, so a 10-byte asset gives 7 bytes of text.
			byte[] data = new byte[utf8Data.Length - 3];
			System.Array.Copy(utf8Data, 3, data, 0, data.Length);
			file_data = System.Text.Encoding.UTF8.GetString(data);
		}

		// Splits on '\n' only, so a '\r' from CRLF line endings stays at the end of each line, and
		// a final newline adds an empty last entry.
		namewake = file_data.Split ('\n');

        // A value of KEY_STARTROOMNAME_RESET selects rename mode (header, back button,
        // SET_PLAYER_NAME); any other value selects new-player registration (INIT_PLAYER).
        mode_type = (string)AL_SceneManager.Instance.getNextSceneData("KEY_STARTROOMNAME");

        AL_SceneManager.Instance.setSceneData("KEY_STARTROOMNAME", "KEY_STARTROOMNAME_INIT");
		

        // Built in Awake, before Start and before the first OnGUI, so obj_button_name exists by
        // the time button_check runs.
        init_screen();
        AL_SceneManager.Instance.open();
    }

	void OnDestroy()
	{

		namewake = null;
	}

    public void Send()
    {

    }

    /// <summary>
    /// レスポンス通知
    /// </summary>
    /// <param name="code">コード.</param>
    /// <param name="s">レスポンス.</param>
    public void Result(int code, AL_webapi.Work s)
    {
        
    }

    /// <summary>
    /// 開始時の前処理
    /// </summary>
    /// <param name="error_code"></param>
    /// <param name="s"></param>
    public void CompletePre(int error_code, AL_webapi.Work s)
    {

    }

    /// <summary>
    /// 通信完了
    /// </summary>
    /// <param name="error_code">Error code.</param>
    /// <param name="s">通信収集したデータ.</param>
   public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
    {
        // Writes the current step and error code to the debug log.
        AL_FileManager.SaveTextDebug("name Complete s " + step);
        AL_FileManager.SaveTextDebug("name Complete e " + error_code);
        switch (step)
        {
            // Only a response that arrives while a send is outstanding is acted on; responses in
            // any other step are ignored.
            case STEP.name_api_wait:
                if (error_code == 0)
                {
                    
                    AL_Partytrack.send_nameend();

                    step = STEP.name_check;
                }
                else {
                    // Mode handles name_error by re-enabling the register button and returning to
                    // name, so the player can edit and submit again.
                    step = STEP.name_error;
                }
			break;
        }
    }

    /// <summary>
    /// ゲージの値
    /// </summary>
    /// <param name="ans"></param>
    public void Advance(float ans)
    {
    }

    /// <summary>
    /// ステップ処理
    /// </summary>
	private void Mode()
	{

        // Called once per Update, after the keyboard text has been copied; each case moves at most
        // one step, so init_screen to name and name_check to next each take a frame.
        switch (step)
        {

		case STEP.init_screen:

            step = STEP.name;

			break;

		case STEP.name:

            break;

		case STEP.name_api:


			AL_Popup.WINDOW_TYPE windowType = AL_Popup.WINDOW_TYPE.NORMAL;
			AL_Popup.TITLE_TYPE titleType = AL_Popup.TITLE_TYPE.namecheck;
			AL_Popup popup_name = null;

			// With input false, OnGUI calls GUI.UnfocusWindow on every frame while the popup is
			// open.
			input = false;
			Repaint();

			// ポップアップ開始
			popup_name = new GameObject("Popup").AddComponent<AL_Popup>();

			Hashtable table = new Hashtable();

			AL_Popup.BUTTON_TYPE button1 = AL_Popup.BUTTON_TYPE.enter;
			AL_Popup.BUTTON_TYPE button2 = AL_Popup.BUTTON_TYPE.cancel;
			// The confirmation text shows the surname, a space and the given name, followed by the
			// question on a new line.
			string str = logText1 + " " + logText2 + "\nでよろしいですか？";

			popup_name.createPopup(windowType, titleType, 615, str, button1, button2);

			// 選択時のfunc指定
			popup_name.OnButtonPressed = this.OnPopupButtonPressed_namesend;
			// name_api2 has no case in Mode, so nothing runs until OnPopupButtonPressed_namesend
			// chooses the next step; staying in name_api would create a new popup on every frame.
			step = STEP.name_api2;
            break;
			case STEP.name_api_send:

			Hashtable table_send = new Hashtable();
			table_send.Add ("second_name", logText1);
			table_send.Add ("first_name", logText2);
			// Both calls get the same table of second_name and first_name; rename mode uses
			// SET_PLAYER_NAME, registration uses INIT_PLAYER, and the answer arrives through
			// Complete.
			if (mode_type=="KEY_STARTROOMNAME_RESET")
			{
				AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.SET_PLAYER_NAME, table_send);
			}else
				AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.INIT_PLAYER, table_send);
			
			// Complete acts only in this step, so it must be set for the response to move the
			// machine on.
			step = STEP.name_api_wait;
			break;

		case STEP.name_api_wait:
			
			break;
		case STEP.name_error:
		{
			// Reached after a failed send; the button is re-enabled here because onButton_name
			// disabled it during submission.
			AL_UIImageButton button_active = obj_button_name.GetComponent<AL_UIImageButton>();
			button_active.setButtonActive(true);
			step = STEP.name;
		}
			break;

		case STEP.name_check:

            step = STEP.next;
            break;

        case STEP.next :

			// Rename mode goes back to the previous scene; registration instead queues a
			// playScenario command with AL_Global.GAME_KEY appended to the prologue name and runs
			// it.
			if (mode_type=="KEY_STARTROOMNAME_RESET")
			{
				// 名前設定からマイページへ戻る
				input = false;
				Repaint();
				AL_SceneManager.Instance.backScene ();
				// end has no case in Mode, so the machine stops here and the scene change is not
				// triggered twice.
				step = STEP.end;
			}else
			{
			// tutomode　分岐なにもなかったらSimulator　シナリオへ
			
				input = false;
				Repaint();
				AL_webapi_Command.Instance.setCommand("playScenario(prologeScenario.B." + AL_Global.GAME_KEY + ")");
				AL_webapi_Command.Instance.CommandAction();
								
            	step = STEP.end;
			}
            break;

        }
    }

    private void Repaint()
    {
    }
    
    /// <summary>
    /// 初期処理
    /// </summary>
    /// <returns></returns>
    private void init_screen()
    {
        // Same once-only guard that OnGUI uses, so the root is created by whichever of the two
        // runs first.
        if (!m_multiScreenManager_flag)
        {
            AL_MultipleScreensManager.createRoot(m_multiScreenManager);
            m_multiScreenManager_flag = true;
        }

        // On the first call only, the name comes from player.name/header.json when that file
        // loads; otherwise a random name is drawn from the list.
        if (load_name_first)
        {
            load_name_first = false;

            Hashtable hashtable = AL_FileManager.Load_json_Selecter("player.name/header.json");
            if (hashtable != null)
            {
                string second_name = string.Empty;
                string first_name = string.Empty;

                // A missing key leaves an empty string, and an empty string leaves the current
                // field unchanged, so a file holding only one part keeps the initial value for the
                // other.
                if (hashtable["second_name"] != null)
                {
                    second_name = (string)hashtable["second_name"];
                }

                if (hashtable["first_name"] != null)
                {
                    first_name = (string)hashtable["first_name"];
                }

                // 苗字
                if (second_name.Length > 0)
                {
                    logText1 = Regex.Unescape(second_name);
                }

                // 名前
                if (first_name.Length > 0)
                {
                    logText2 = Regex.Unescape(first_name);
                }
            }
            else {
                changeRandamName();
            }
        }

        // 背景作成
        AL_UISprite sprite;
        AL_UIImageButton button;

        // 背景
        Texture bg = (Texture)Resources.Load("Common/commonBG");
        // The background covers the full 720x1280 design canvas that TextAria_Rect also scales.
        GameObject getsudo = AL_RoomManager.loadSimpleSprite(bg, new Rect(0, 0, 720, 1280));
        sprite = getsudo.GetComponent<AL_UISprite>();
        sprite.setPos(0, 0);
        sprite.setScale(1);
        sprite.setPosZ(30);
        getsudo.name = "bg";
        m_multiScreenManager.setParent(getsudo);

        GameObject g1 = null;

		// Rename layout: a header with a back button, a register button, two transparent buttons
		// over the text fields, a framed panel and text sprites, all cut from the nameset texture.
		if (mode_type=="KEY_STARTROOMNAME_RESET")
		{
			GameObject menu_header;
			menu_header = createHeader("プレイヤー名設定");

            Texture name_set_texture = (Texture)Resources.Load("StartRoom/nameset");
			obj_button_name = createButton(name_set_texture,new Rect(538,58,233, 80),new Rect(538,148, 233, 80),new Rect(781,58, 233, 80),this.gameObject,"onButton_name");
			obj_button_name.transform.localPosition = new Vector3(248,-404,0);
			button = obj_button_name.GetComponent<AL_UIImageButton>();
            // Starts disabled; button_check, which OnGUI calls each frame, enables it once both
            // names pass isZenkaku.
            button.setButtonActive(false);
            m_multiScreenManager.setParent(obj_button_name);

			// The positions here must match the text-field rects OnGUI uses for the same mode,
			// (110,290) and (390,290), so the transparent buttons sit over the fields.
			int x1=0;
			int y1=0;
			int x2=0;
			int y2=0;
			if (mode_type=="KEY_STARTROOMNAME_RESET")
			{
				x1 = 110;
				y1 = 290;

				x2 = 390;
				y2 = 290;
			}else
			{
				x1 = 110;
				y1 = 220;

				x2 = 390;
				y2 = 220;
			}

			GameObject namePlayerButton1 = createButton(name_set_texture, new Rect(538 , 58, 233, 80), new Rect(538, 148, 233, 80), new Rect(781, 58, 233, 80), this.gameObject, "NamePlayer1");
			// The y value is negated here, while OnGUI uses the positive value for the same field.
			namePlayerButton1.transform.localPosition = new Vector3( x1, -y1, 0);
			button = namePlayerButton1.GetComponent<AL_UIImageButton>();
			// Alpha 0 hides the button but keeps it pressable; the name passed to createButton is
			// NamePlayer1, which opens the keyboard for the surname.
			button.setAlpha(0.0f);
            m_multiScreenManager.setParent(namePlayerButton1);

			GameObject namePlayerButton2 = createButton(name_set_texture, new Rect(538 , 58, 233, 80), new Rect(538, 148, 233, 80), new Rect(781, 58, 233, 80), this.gameObject, "NamePlayer2");
			namePlayerButton2.transform.localPosition = new Vector3( x2, -y2, 0);
			button = namePlayerButton2.GetComponent<AL_UIImageButton>();
			button.setAlpha(0.0f);
			m_multiScreenManager.setParent(namePlayerButton2);



			g1 = AL_RoomManager.loadSimpleSprite(name_set_texture,     new Rect(0, 0, 672, 24));
			m_multiScreenManager.setParent(g1);
			g1.GetComponent<AL_UISprite>().setPos(24,-122 , 17);
			g1.name = "BG_Top";
			
			g1 = AL_RoomManager.loadSimpleSprite(name_set_texture,     new Rect(0, 25, 672, 1));
			m_multiScreenManager.setParent(g1);
			g1.GetComponent<AL_UISprite>().setPos(24,-146 , 18);
			// The center slice is a single pixel row of the texture stretched to a height of 396
			// between the top and bottom pieces.
			g1.GetComponent<AL_UISprite>().setSizeY(396);
			g1.name = "BG_Center";
			
			g1 = AL_RoomManager.loadSimpleSprite(name_set_texture,     new Rect(0, 27, 678, 28));
			m_multiScreenManager.setParent(g1);
			g1.GetComponent<AL_UISprite>().setPos(24,-532 , 17);
			g1.name = "BG_Bottom";


			// 文字
			g1 = AL_RoomManager.loadSimpleSprite(name_set_texture,     new Rect(6, 100, 529, 115));
			sprite = g1.GetComponent<AL_UISprite>();
			sprite.setPos(97, -264);
			sprite.setPosZ(15);
			m_multiScreenManager.setParent(g1);

			g1 = AL_RoomManager.loadSimpleSprite(name_set_texture,     new Rect(6, 65, 419, 27));
			sprite = g1.GetComponent<AL_UISprite>();
			sprite.setPos(153, -176);
			sprite.setPosZ(15);
			m_multiScreenManager.setParent(g1);

            // 注意書き
            g1 = AL_RoomManager.loadSimpleSprite(name_set_texture, new Rect(0, 230, 720, 254));
            sprite = g1.GetComponent<AL_UISprite>();
			// On a 4S display the notice sits at y -758 instead of -888.
			if(AL_Screen.Is4SDisplay)
			{
				sprite.setPos(0,-758);
			}else
			{
				sprite.setPos(0, -888);
			}
            sprite.setPosZ(15);
            m_multiScreenManager.setParent(g1);


		}else
		{

					// Registration layout from the name texture: the same transparent field
					// buttons, a change button for a random name, a register button and a takeover
					// button.
					Texture name_set_texture = (Texture)Resources.Load("StartRoom/name");
					int x1=0;
					int y1=0;
					int x2=0;
					int y2=0;
					// In this branch the mode is not reset, so the fields sit at (110,220) and
					// (390,220), matching OnGUI's rects for this mode.
					if (mode_type=="KEY_STARTROOMNAME_RESET")
					{
						x1 = 110;
						y1 = 290;

						x2 = 390;
						y2 = 290;
					}else
					{
						x1 = 110;
						y1 = 220;

						x2 = 390;
						y2 = 220;
					}

          GameObject namePlayerButton1 = createButton(name_set_texture, new Rect(538 , 58, 233, 80), new Rect(538, 148, 233, 80), new Rect(781, 58, 233, 80), this.gameObject, "NamePlayer1");
          namePlayerButton1.transform.localPosition = new Vector3( x1, -y1, 0);
          button = namePlayerButton1.GetComponent<AL_UIImageButton>();
					button.setAlpha(0.0f);
          m_multiScreenManager.setParent(namePlayerButton1);

          GameObject namePlayerButton2 = createButton(name_set_texture, new Rect(538 , 58, 233, 80), new Rect(538, 148, 233, 80), new Rect(781, 58, 233, 80), this.gameObject, "NamePlayer2");
          namePlayerButton2.transform.localPosition = new Vector3( x2, -y2, 0);
          button = namePlayerButton2.GetComponent<AL_UIImageButton>();
          button.setAlpha(0.0f);
          m_multiScreenManager.setParent(namePlayerButton2);



            // 文字
            g1 = AL_RoomManager.loadSimpleSprite(name_set_texture,     new Rect(0, 0, 692, 740));
            sprite = g1.GetComponent<AL_UISprite>();
            sprite.setPos(14, 0);
            sprite.setPosZ(20);
            m_multiScreenManager.setParent(g1);

            g1 = AL_RoomManager.loadSimpleSprite(name_set_texture,     new Rect(0, 740, 720, 254));
            sprite = g1.GetComponent<AL_UISprite>();
			if(AL_Screen.Is4SDisplay)
			{
				sprite.setPos(0,-758);
			}else
			{
				sprite.setPos(0, -888);
			}
            sprite.setPosZ(19);
            m_multiScreenManager.setParent(g1);


            // 変更ボタン
            GameObject henkouButton = createButton(name_set_texture, new Rect(700 , 490, 200, 56), new Rect(700, 550, 200, 56), this.gameObject, "onButton_henkou");
            henkouButton.transform.localPosition = new Vector3(265,-321,0);
            m_multiScreenManager.setParent(henkouButton);



            // 登録ボタン
            obj_button_name = createButton(name_set_texture, new Rect(692, 0, 234, 81), new Rect(692, 81, 234, 81), new Rect(692, 400, 234, 81), this.gameObject, "onButton_name");
            obj_button_name.transform.localPosition = new Vector3(247, -389, 0);
            button = obj_button_name.GetComponent<AL_UIImageButton>();
			
            // Starts disabled; button_check enables it once both names are valid.
            button.setButtonActive(false);
            m_multiScreenManager.setParent(obj_button_name);


			// 引き継ぎ
			GameObject hikitugiButton = createButton(name_set_texture, new Rect(692 , 162, 330, 81), new Rect(692, 243, 330, 81), this.gameObject, "onButton_hikitugi");
			hikitugiButton.transform.localPosition = new Vector3(197,-623,0);
			m_multiScreenManager.setParent(hikitugiButton);


		}


		
	}

    /// <summary>
    /// 名前確認ポップアップのボタンを押した
    /// </summary>
    /// <param name="popup"></param>
    /// <param name="index"></param>
    void OnPopupButtonPressed_namesend(AL_Popup popup, int index)
    {
        // The popup is destroyed whichever button was pressed.
        GameObject.Destroy(popup.gameObject);

	   		// If the keyboard is showing, nothing else happens, and the step stays name_api2 with
	   		// input still false.
	   		if (!TouchScreenKeyboard.visible)
			{
				bool name_check = isZenkaku(logText1);
				name_check = name_check && isZenkaku(logText2);

				if (name_check)
				{
					// 名前かわる
					if(index == 0)
					{
						step = STEP.name_api_send;
					}else
					{
						// Any other outcome gives input back and returns to name, where the
						// register button can be pressed again.
						input = true;
						Repaint();
						step = STEP.name;
					}
				}else
				{
					input = true;
					Repaint();
					step = STEP.name;
				}
			}
    }

	/// <summary>
	/// ヘッダー作成
	/// </summary>
	/// <param name="title">Title.</param>
	/// <returns></returns>
    private GameObject createHeader(string title)
    {

        // Used only in rename mode; the back button is wired to pressedHeaderBackButton.
        GameObject obj = new GameObject("menuHeader");
        m_multiScreenManager.setParent(obj); //マルチスクリーン

        this.menuHeader = obj.AddComponent<AL_MenuHeader>();


        // 位置を調整
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.transform.localPosition = new Vector3(0, 0, 0);

        // 左ボタンを表示
        this.menuHeader.enableLeftButton = true;

        // タイトル
        this.menuHeader.title = title;

        // ボタン処理を設定
        this.menuHeader.onLeftButtonPressed = this.pressedHeaderBackButton;

        return obj;
    }

	/// <summary>
	/// 終了
	/// </summary>
    public void pressedHeaderBackButton()
    {
	   
	   // The back press is ignored while the on-screen keyboard is showing.
	   if (!TouchScreenKeyboard.visible)
		{
			input = false;
			Repaint();
			AL_SceneManager.Instance.backScene ();
	    }
    }

    /// <summary>
    /// 描画
    /// </summary>
    void OnGUI()
    {

        // The skin is set on every call because GUI state does not carry over between OnGUI calls.
        GUI.skin = GUISkin_name;

        if (!m_multiScreenManager_flag)
        {
            AL_MultipleScreensManager.createRoot(m_multiScreenManager);
            m_multiScreenManager_flag = true;
        }

        if (!input)
        {
            GUI.UnfocusWindow();
        }

        // Disables the text fields so they are display-only; typing comes from the
        // TouchScreenKeyboard opened by the transparent buttons, and Update copies that text into
        // the fields.
        GUI.enabled = false; // このボタン無効
        if (!m_multiScreenManager_rectflag)
        {
			Rect backRect = new Rect();
			if (mode_type=="KEY_STARTROOMNAME_RESET")
			{

				backRect = new Rect(110, 290, 220, 100);
				Rect backRect_sei = new Rect(390, 290, 220, 100);
				// This third field at (2390,2220) lies far outside the 720x1280 canvas, so
				// logText3 is drawn where it cannot be seen.
				Rect backRect_test = new Rect(2390, 2220, 220, 90);

				rect1s = TextAria_Rect(backRect, m_multiScreenManager.screenScale);
				rect2s = TextAria_Rect(backRect_sei, m_multiScreenManager.screenScale);
				rect3s = TextAria_Rect(backRect_test, m_multiScreenManager.screenScale);

			}else
			{

				backRect = new Rect(110, 220, 220, 90);
				Rect backRect_sei = new Rect(390, 220, 220, 90);

				Rect backRect_test = new Rect(2390, 2220, 220, 90);

				rect1s = TextAria_Rect(backRect, m_multiScreenManager.screenScale);
				rect2s = TextAria_Rect(backRect_sei, m_multiScreenManager.screenScale);
				rect3s = TextAria_Rect(backRect_test, m_multiScreenManager.screenScale);
			}
        }

		// Each field's value is written back every frame; TextAria caps it at 5 characters and
		// strips line breaks.
		logText1 = TextAria(logText1, rect1s, m_multiScreenManager.screenScale);
        logText2 = TextAria(logText2, rect2s, m_multiScreenManager.screenScale);
        logText3 = TextAria(logText3, rect3s, m_multiScreenManager.screenScale);

        GUI.enabled = true;

        // Runs after the fields are redrawn, so the register button reflects this frame's text.
        button_check();
    }

    private void button_check()
    {
        // Null until init_screen creates the button.
        if (obj_button_name != null)
        {
            // Both names must be non-empty and made only of characters that take 3 bytes in UTF-8.
            bool name_check = isZenkaku(logText1);
            name_check = name_check && isZenkaku(logText2);

            if (name_check)
            {
                AL_UIImageButton button = null;
                button = obj_button_name.GetComponent<AL_UIImageButton>();
                button.setButtonActive(true);
			}else
			{
				AL_UIImageButton button = null;
				button = obj_button_name.GetComponent<AL_UIImageButton>();
				button.setButtonActive(false);
            }
        }
    }

    /// <summary>
    /// TextAriaの座標を変換する
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    Rect TextAria_Rect(Rect rect, float scale)
    {
		// Scales the 720x1280 design canvas and centers it horizontally only; for example, at
		// scale 1.5 on a 1440-pixel-wide screen the canvas is 1080 wide, the offset is 180, and
		// the rect (110,220,220,90) becomes (345,330,330,135).
		float width__= 720 * scale;
		float height__ = 1280 * scale;

        float x = rect.x * scale;
        float y = rect.y * scale;
        float width = rect.width * scale;
        float height = rect.height * scale;

		float width_offset = (Screen.width - width__) / 2;


		return new Rect(((x)+ width_offset), y, width, height);
    }

    private void startgui()
    {
    }
    
    /// <summary>
    /// 文字編集エリア
    /// </summary>
    /// <param name="text"></param>
    /// <param name="rect"></param>
    /// <returns></returns>
    string TextAria(string text, Rect rect, float scale)
    {
        GUIStyle myStyle = new GUIStyle();
        myStyle.normal.textColor = Color.black;

        // Font size grows with the square of the scale; scale 1 gives 25*0.93*0.93+10 = 31.6,
        // truncated to 31, and scale 2 gives 96.
        double fontS = scale * 0.93f;
        myStyle.fontSize = (int)((25 * (fontS * fontS)) + 10);


        GUILayout.BeginArea(rect);
        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal(new GUILayoutOption[] { });
        GUILayout.FlexibleSpace();
        // Caps input at 5 characters; the flexible spaces around the field center it in the area
        // both ways.
        string value = GUILayout.TextField(text, 5, myStyle, new GUILayoutOption[] { GUILayout.Width(rect.width), GUILayout.ExpandHeight(false) });
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();
        GUILayout.EndArea();

		// Line breaks are stripped so each name stays on one line.
		value = value.Replace ("\n",string.Empty);
		value = value.Replace ("\r",string.Empty);

		return value;
    }

    /// <summary>
    /// 名前ランダムに変える
    /// </summary>
    void changeRandamName()
    {
        // Random.Range with int arguments excludes the upper bound, so both indexes fall in
        // 0..Length-1; the two picks are independent, so the surname and given name usually come
        // from different lines.
        int index = Random.Range(0, namewake.Length);
        int index1 = Random.Range(0, namewake.Length);
        string[] add = namewake[index].Split(',');
        string[] add1 = namewake[index1].Split(',');

        logText1 = add[0];
        logText2 = add1[1];
    }

    /// <summary>
    /// 変更ボタン
    /// </summary>
    public void onButton_henkou()
    {
        // Ignored while the on-screen keyboard is showing.
        if (!TouchScreenKeyboard.visible)
        {
            changeRandamName();

            AL_SoundManager.Instance.playOK();
        }
    }

    void Update()
    {
        // 入力処理
        if (keyboard != null)
        {
            // While the keyboard is open, its text is copied into the field chosen by keymode on
            // every frame, so the GUI field and the button state follow the typing.
            if (keyboard.active == true)
            {
                if (keymode == 1)
	            {
                    logText1 = keyboard.text;
                }
                if (keymode == 2)
                {
                    logText2 = keyboard.text;
                }
                
                button_check();
            }

            // On done, the final text is copied once and keymode is cleared, so later frames,
            // where done stays true, write nothing.
            if (keyboard.done == true)
            {
                if (keymode == 1)
                {
                    logText1 = keyboard.text;
                }
                if (keymode == 2)
                {
                    logText2 = keyboard.text;
                }

                button_check();

                keymode = 0;
            }
        }

        // Mode runs after the keyboard text is applied, so the step logic sees this frame's names.
        Mode();
    }

    /// <summary>
    /// 名前１へ
    /// </summary>
    void NamePlayer1()
    {
        // Opens the keyboard prefilled with the current surname; Update routes its text back
        // through keymode 1.
        keyboard = TouchScreenKeyboard.Open(logText1, TouchScreenKeyboardType.Default, false, false, false, false, string.Empty);
        keymode = 1;
    }

    /// <summary>
    /// 名前2へ
    /// </summary>
    void NamePlayer2()
    {
        keyboard = TouchScreenKeyboard.Open(logText2, TouchScreenKeyboardType.Default, false, false, false, false, string.Empty);
        keymode = 2;
    }
    /// <summary>
    /// 名前登録：ボタン
    /// </summary>
    public void onButton_name()
    {
            // Only accepted in the name step, so presses during the popup or the send do nothing.
            if (step == STEP.name)
            {

                // Disabled while the checks run and re-enabled afterwards; button_check in the
                // next OnGUI sets the final state anyway.
                AL_UIImageButton button_active = obj_button_name.GetComponent<AL_UIImageButton>();
				button_active.setButtonActive(false);

                // Moves to name_api only when both names are non-empty and fully full-width and no
                // keyboard is showing; otherwise the step stays name.
                if (logText1.Length > 0 && logText2.Length > 0
                    && isZenkaku(logText1) && isZenkaku(logText2)
                        && !TouchScreenKeyboard.visible)
                {
                    // 移動中は操作出来ない
                    input = false;
                    Repaint();

                    AL_SoundManager.Instance.playOK();

                    step = STEP.name_api;


                }

				button_active.setButtonActive(true);

            }
    }


    /// <summary>
    /// 全角チェック
    /// </summary>
    /// <param name="str"></param>
    public static bool isZenkaku(string str)
    {
        // An empty string fails; otherwise it passes only when every character takes exactly 3
        // bytes in UTF-8; for example "あい" gives 6 bytes for 2 characters and passes, while "aあ"
        // gives 4 bytes where 6 are required and fails.
        if (str.Length <= 0)
        {
            return false;
        } else
        {
            byte[] byteArray = Encoding.UTF8.GetBytes(str);

            return (str.Length * 3) == byteArray.Length;
        }
    }

    // 半角
    public static bool isHankaku(string str)
    {
        // Returns true only when the UTF-8 byte count is exactly one more than the character
        // count.
        byte[] byteArray = Encoding.UTF8.GetBytes(str);

        return (str.Length + 1) == byteArray.Length;
    }

    public void onButton_hikitugi()
    {
        AL_SoundManager.Instance.playOK();

        input = false;
        Repaint();


        AL_SoundManager.Instance.playOK();

        // Passes the URL, a SIMPLE option and a title to the web view scene through scene data,
        // which must be set before nextScene is called.
        string url = AL_Webview.MakeURL("web/takeover_input", null);

        AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_OPTION", "SIMPLE");
        AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", url);
        AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TITLE", "データ引き継ぎ");
        AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");

    }
}
