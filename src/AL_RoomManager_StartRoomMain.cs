/*
 * Runs the opening terms screen and the first registration check as a per-frame state machine
 * driven by Update through Mode. Mode builds the screen, then waits while the riyou coroutine
 * copies the agreement HTML into local storage and shows it in a web view. It then waits for the
 * player to tick the checkbox and press the start button. After that it checks for a saved pid,
 * calls the registration API if none exists, and moves to the next scene. The step field is shared
 * by Mode, the coroutine, the button callbacks and the API callback, each of which advances it.
 */
using System.Collections;
using UnityEngine;

public class AL_RoomManager_StartRoomMain : AL_RoomManager, AL_webapi_UserDataDelegate
{
    public enum STEP
    {
        mobile_info = 0,
        read_screen,
        read1,
        read,
        read2,
        read_close,

        regst_screen,
        regst,
        regst_wait,
        regst_ans,
        regst_next,
        regst_end,
    }
    /// <summary>
    /// Every state change goes through this field; Mode reads it once per frame.
    /// </summary>
    private STEP step;
    /// <summary>
    /// Milliseconds spent in STEP.read, counted up from the field's default of zero and never
    /// reset.
    /// </summary>
    private float start_time;
    private AL_MenuHeader menuHeader;
    /// <summary>
    /// The agree button; it stays null when the screen is opened only for viewing, which is why
    /// onCheck tests it.
    /// </summary>
    private GameObject obj_start;
    private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
    public void Send()
    {
    }
    public void Result(int code, AL_webapi.Work s)
    {
    }

    public void CompletePre(int error_code, AL_webapi.Work s)
    {
    }

    public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
    {
        AL_FileManager.SaveTextDebug("AL_RoomManager_StartRoomMain Complete");
        // Moves the machine out of regst_wait once the registration request reports back to this
        // delegate.
        this.step = STEP.regst_ans;
    }

    void Start()
    {
        this.init();
    }

    private void init()
    {
        this.step = STEP.mobile_info;
    }

    public void Advance(float ans)
    {
    }

    void Update()
    {
        Mode();
    }

    private void Mode()
    {
        switch (this.step)
        {
            case STEP.mobile_info:
                {
                    // After read_screen the step rests at read1, which has no case, until the
                    // riyou coroutine finishes and sets STEP.read.
                    read_screen();

                    this.step = STEP.read1;
                  
                }
                break;
            case STEP.read:
                // deltaTime is in seconds, so multiplying by 1000 gives milliseconds; at 60 fps
                // about 16.7 is added per frame, and 1500 is passed after roughly 90 frames.
                this.start_time += Time.deltaTime * 1000.0f;
                if (this.start_time > 1500.0f)
                {
                    this.step = STEP.read2;
                }
                break;
            case STEP.read2:
                break;

            case STEP.read_close:
                // onButton sets read_close from any step, so pressing the agree button always
                // leads on to registration.
                this.step = STEP.regst_screen;
                break;
            case STEP.regst_screen:
                {
                    init_screen();
                    init_api();

                    this.step = STEP.regst;
                }
                break;


            case STEP.regst:
                {
                    // A stored pid skips the API call and goes straight to regst_ans; otherwise
                    // REGIST is requested with this object as the delegate.
                    if (step_regst())
                    {
                        this.step = STEP.regst_ans;
                    }
                    else
                    {
                        AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.REGIST, null);
                        // The machine waits here until Complete sets regst_ans.
                        this.step = STEP.regst_wait;
                    }
                }
                break;
            case STEP.regst_wait:
                break;
            case STEP.regst_ans:
                {
                    this.step = STEP.regst_next;
                }
                break;
            case STEP.regst_next:
                {

                    string reqData = (string)AL_SceneManager.Instance.getNextSceneData("KEY_START_ROOM_DEBUG");
                    // The debug flag is reset to empty after it is read, so only an entry with the
                    // value "ON" goes to the test scene.
                    AL_SceneManager.Instance.setSceneData("KEY_START_ROOM_DEBUG", string.Empty);
                    if (reqData == "ON")
                    {
                        AL_SceneManager.Instance.nextScene("Scene_StartRoomTest");
                    } else {
                        
						bool is_move_view = true;

                        if (is_move_view)
                        {
                            AL_SceneManager.Instance.nextScene("Scene_StartRoomMovie");
                        }
                        else
                        {
                            AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
                        }

                    }

                    // regst_end has no case, so the machine stops after choosing the next scene
                    // once.
                    this.step = STEP.regst_end;
                }
                break;
        }

    }

    public void pressedHeaderBackButton()
    {
        AL_SceneManager.Instance.backScene();
    }

    /// <summary>
    /// Builds the titled header bar under the multi-screen root, and wires its left button to
    /// return to the previous scene.
    /// </summary>
    GameObject createHeader(string name)
    {
        GameObject obj_menuheader = new GameObject("menuHeader");
        m_multiScreenManager.setParent(obj_menuheader);
        menuHeader = obj_menuheader.AddComponent<AL_MenuHeader>();
        obj_menuheader.transform.localScale = new Vector3(1, 1, 1);
        obj_menuheader.transform.localPosition = new Vector3(0, 0, 0);
        menuHeader.enableLeftButton = true;
        menuHeader.onLeftButtonPressed = new AL_MenuHeader.pressedFunc(this.pressedHeaderBackButton);
        menuHeader.title = name;
        return obj_menuheader;
    }

    #region 読む場面

    private void read_screen()
    {
        AL_MultipleScreensManager.createRoot(m_multiScreenManager);

        // The scene data decides the header title; the value KEY_STARTROOMMAIN_VIEW also means
        // view-only mode, with no checkbox or agree button.
        string reqData = (string)AL_SceneManager.Instance.getNextSceneData("KEY_STARTROOMMAIN_VIEW");
        if (reqData != null) 
        {
            if(reqData == "KEY_STARTROOMMAIN_VIEW")
            {
                createHeader("利用規約");
            }
            if(reqData == "KEY_STARTROOMMAIN_COPYRIGHT")
            {
                createHeader("コピーライト");
            }
        }
        

        AL_UISprite sprite;

        // One texture serves as the full page image in its top 720x1280 area and as the atlas for
        // the checkbox and button frames below y 1280.
        Texture main = (Texture)Resources.Load("StartRoom/rule");

        //背景
        {
            Texture sp = (Texture)Resources.Load("Common/commonBG");
            GameObject obj = loadSimpleSprite(sp, new Rect(0, 0, 720, 1280));
            sprite = obj.GetComponent<AL_UISprite>();
            sprite.setPos(0, 0);
            sprite.setScale(1.0f);
            // The background gets Z 30 and the page gets Z 20, which keeps the page in front of
            // the background.
            sprite.setPosZ(30f);
            obj.name = "bg";
            m_multiScreenManager.setParent(obj);
        }

        {
            GameObject obj = loadSimpleSprite(main, new Rect(0, 0, 720, 1280));

            sprite = obj.GetComponent<AL_UISprite>();
            if (AL_Screen.Is4SDisplay){
				// On 4S displays the page, checkbox and button are all placed 100 units higher
				// than on other displays, for example at y -904 instead of -1004 for the checkbox.
				sprite.setPos(0, 100);
			}else{
				sprite.setPos(0, 0);			
			}
            sprite.setPosZ(20f);
           m_multiScreenManager.setParent(obj);
        }


        // The coroutine is started by name, so renaming riyou would break this call without any
        // compile error.
        StartCoroutine("riyou");

        if (reqData != "KEY_STARTROOMMAIN_VIEW") 
        {
            #region チェックボックス
			// The two rects are the unchecked and checked frames from the rule texture. The string
			// "onCheck" is the callback name and must match the method below.
			GameObject checkbox = createCheckBox(main, new Rect(329, 1280, 54, 55), new Rect(329, 1335, 54, 55), this.gameObject, "onCheck");
            if (AL_Screen.Is4SDisplay){
				checkbox.transform.localPosition = new Vector3(101f, -904f, 0f);
			}else{
				checkbox.transform.localPosition = new Vector3(101f, -1004f, 0f);
            }
            m_multiScreenManager.setParent(checkbox);
            #endregion

            #region 同意して開く
            obj_start = createButton(main, new Rect(0, 1280, 329, 81), new Rect(0, 1380, 329, 81), new Rect(0, 1480, 329, 81), this.gameObject, "onButton");
			if (AL_Screen.Is4SDisplay){
				obj_start.transform.localPosition = new Vector3(196f, -961f, 0f);
            } else {
				obj_start.transform.localPosition = new Vector3(196f, -1061f, 0f);
			}
            AL_UIImageButton button = obj_start.GetComponent<AL_UIImageButton>();
            // The button starts disabled, and only onCheck(true) enables it.
            button.setButtonActive(false);

            m_multiScreenManager.setParent(obj_start);
            #endregion
        }
        // The view request is reset to empty once it has been read.
        AL_SceneManager.Instance.setSceneData("KEY_STARTROOMMAIN_VIEW", string.Empty);
        
    }


    /// <summary>
    /// Toggles the agree button with the checkbox state and plays the OK or NG sound to match.
    /// </summary>
    public void onCheck(bool ans)
    {
        if (this.obj_start != null)
        {
            AL_UIImageButton button = this.obj_start.GetComponent<AL_UIImageButton>();
            if (ans == true)
            {
                AL_SoundManager.Instance.playOK();
                button.setButtonActive(true);
            }
            else
            {
                AL_SoundManager.Instance.playNG();
                button.setButtonActive(false);
            }
        }
    }
    #endregion


    #region ボタンの処理


    /// <summary>
    /// Reads the bundled agreement HTML from StreamingAssets and saves it under
    /// start/agreement_.html in the OTHER storage path. It then opens that saved copy through its
    /// http path in a web view sized to the page area.
    /// </summary>
    IEnumerator riyou()
    {
        string urlt = Application.streamingAssetsPath + "/agreement_android.html";

        AL_FileManager.SaveTextDebug("www step 0 " + urlt);
        WWW data = new WWW(urlt);
        AL_FileManager.SaveTextDebug("www step 1 ");
        // Yielding the WWW object pauses the coroutine until the load completes, so data.bytes can
        // then be read.
        yield return data;
        AL_FileManager.SaveTextDebug("www step 2 ");
        GlobalDebugLog.Instance.error("data.bytes.Length " + data.bytes.Length);
        AL_FileManager.Save("start/agreement_.html", data.bytes, AL_FileManager.TYPE_PATH.OTHER);

        string url = "";

        Rect rect;
        if (AL_Screen.Is4SDisplay){
			// The web view rect differs only in its top edge, 154 for 4S displays and 254 for
			// others, and is 450 by 682 in both cases.
			rect = new Rect (0 + 134, 50 + 104, 450, 682);
		}else{
			rect = new Rect(0 + 134, 154 + 100, 450, 682);
		}
        url = AL_FileManager.getPath_http(AL_FileManager.TYPE_PATH.OTHER) + AL_FileManager.getHashPath("/start/agreement_.html");
        AL_Webview webview = new AL_Webview();
        GameObject webview_object = webview.Create(url, rect, m_multiScreenManager.screenScale, true);
        // Setting STEP.read here releases the machine from read1 and starts the 1500 ms count.
        this.step = STEP.read;
        AL_SceneManager.Instance.open();
    }


    public void onButton()
    {
        AL_SoundManager.Instance.playOK();
        this.step = STEP.read_close;
    }
    #endregion

    #region 登録


    private void init_screen()
    {
    }

    private void init_api()
    {
    }

    /// <summary>
    /// Returns true only when a pid is stored. Both 0 and int.MaxValue count as none, so either
    /// value leads to the REGIST call.
    /// </summary>
    private bool step_regst()
    {
        int pid = AL_SaveLoadManager.load_int("pid");
        AL_FileManager.SaveTextDebug("getPID : " + pid);
        if (pid == int.MaxValue || pid == 0)
        {
            return false;
        }
        return true;
    }

    #endregion
}
