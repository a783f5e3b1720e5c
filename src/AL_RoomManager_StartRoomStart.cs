/*
 * Shows a splash screen at startup, deletes the files listed under resource_list, and then moves
 * on after a frame count or the first tap. The next scene is Scene_StartRoomMain when no player id
 * is saved, and Scene_StartRoomMovie otherwise. Update runs the step machine in Mode on every
 * frame and turns the first finished touch after the fade into onButton. init also registers a
 * memory callback and requests the memory figure.
 */
using UnityEngine;

/// <summary>
/// はじまりの部屋.
/// </summary>
public class AL_RoomManager_StartRoomStart : AL_RoomManager
{
    public enum STEP
    {
        init_screen,
        wait_uuid,
        wait,
        next,
        end
    }

    private STEP step;
    /// <summary>
    /// Ensures only the first finished touch is handled, even when it arrives before the wait step.
    /// </summary>
    bool m_endFlg = false;

    /// <summary>
    /// Counts Update frames spent in wait; the 61st frame moves to next, which at 60 fps is about
    /// one second.
    /// </summary>
    int time_wait;


    /// <summary>
    /// ScreenにGUIのウインドウを表示する為、初回のみ呼んでおく
    /// </summary>
    AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
    
    void Start()
    {

        init();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void init()
    {
        step = STEP.init_screen;

        // The callback is assigned before getMEMORY is called so that it receives the result.
        AL_OsUtility.Instance.onMemory = Al_systeminfo.OnMaxMamory;
        AL_OsUtility.Instance.getMEMORY();

    }

    void Update()
    {
        Mode();

        if (!AL_SceneManager.FadeActiveFlg && !m_endFlg)
        {

            // Touches count only after the scene fade ends; the loop breaks after the first one.
            foreach (Vector2 finger in AL_Touch.getTouchesEnded())
            {
                m_endFlg = true;
                onButton();
                break;
            }
		}
	}



/// <summary>
/// UUIDを受け取り
/// </summary>
/// <param name="uuid"></param>
private void onReturn(string uuid)
{
	AL_SaveLoadManager.save("uuid", uuid);
	// Moves to wait so that the timer or a tap can lead to the next scene.
	step = STEP.wait;
}

private void Mode()
{

        switch (step)
        {

        case STEP.init_screen:
            AL_FileManager.SetNoBackupFlag (); // IOSのバックアップフラグ

            string[] _list01;

            // Each path listed under resource_list is deleted; a null list skips the loop.
            _list01 = AL_FileManager.GetFiles("resource_list");


            if (_list01 != null)
            {
                foreach (string _folderPath in _list01)
                {
                    AL_FileManager.DeleteExe(_folderPath);
                }
            }

            AL_Partytrack.start();

            init_screen();

            AL_SceneManager.Instance.open();
            step = STEP.wait;
		break;

		case STEP.wait_uuid:
			// UUIDの待機
			break;

        case STEP.wait:

			// 一定時間待機
			time_wait++;
			
			if (time_wait > 60)
			{
				step = STEP.next;
			}

        break;



            case STEP.next:

			// Set before the scene change so the next frame does nothing more.
			step = STEP.end;

                int pid = AL_SaveLoadManager.load_int("pid");

                // A saved pid of int.MaxValue or 0 is treated as no player, which leads to the
                // main start room instead of the movie.
                if (pid == int.MaxValue || pid == 0)
                {
                    AL_SceneManager.Instance.nextScene("Scene_StartRoomMain");
                }
                else
                {
                    AL_SceneManager.Instance.nextScene("Scene_StartRoomMovie");
                }
            break;

        }
    }

    /// <summary>
    /// 画面表示
    /// </summary>
    /// <returns></returns>
    private void init_screen()
    {


		string url = string.Empty;
		
        // The web view is created 1x1 at (-100,-100), off screen, and then hidden.
        Rect _pvrect = new Rect(-100, -100, 1, 1);

        AL_Webview webView = new AL_Webview();

        GameObject webviewobj = webView.Create(url, _pvrect, m_multiScreenManager.screenScale);

        webView.setVisibility(false);

        AL_MultipleScreensManager.createRoot(m_multiScreenManager);

        AL_UISprite sprite;

        // 9:16の背景
        Texture bg = (Texture)Resources.Load("StartRoom/splash");

        // 中心に寄せてリサイズになるのでこちら
        GameObject getsudo = loadSimpleSprite(bg, new Rect(0, 0, 720, 1280));

        sprite = getsudo.GetComponent<AL_UISprite>();
        if(AL_Screen.Is4SDisplay)
        {
            // On a 4S display the splash is shifted to y 100.
            sprite.setPos(0, 100);
        }else
        {
            sprite.setPos(0, 0);
        }
        sprite.setScale(1);
        sprite.setPosZ(30);
        getsudo.name = "bg";
        m_multiScreenManager.setParent(getsudo);
	}

	void onButton()
	{
		// A tap counts only during wait; one made during init_screen still sets m_endFlg, so later
		// taps are ignored and the timer decides.
		if (step == STEP.wait)
		{
			step = STEP.next;
    		}
	}

}
