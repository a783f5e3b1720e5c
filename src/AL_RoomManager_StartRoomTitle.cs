/*
 * Runs the title screen as a per-frame state machine that Update drives through Mode. init_screen
 * builds the background and the pulsing tap-to-start sprite, restores or seeds the sound settings
 * and starts BGM, and the machine then stays in wait until a tap. A tap in wait either calls the
 * user-data web API with this object as delegate, or starts an add-on status check whose callback
 * moves to next either directly or after a completion popup is confirmed. next reads header.json,
 * picks the following scene or scenario command, then parks the machine in end, which has no case.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_StartRoomTitle : AL_RoomManager, AL_webapi_UserDataDelegate
{
	/// <summary>
	/// 状態.
	/// </summary>
	public enum STEP
	{
		init_screen,
		wait,
		next,
		end
	}

	/// <summary>
	/// Set on the first accepted tap and never cleared here, so taps are handled in at most one
	/// frame per scene instance.
	/// </summary>
	private bool m_touch = false;
	private bool m_addon_processingFlg = false;
	/// <summary>
	/// Request flag that the wait step reads, so the completion popup is built on the first wait
	/// frame with no other popup active rather than inside the callback.
	/// </summary>
	private bool m_call_addon_proccessEndedPopup = false;
	private STEP step;

	private float m_sleepWaitTime = 0.0f;

	private GameObject				m_tapStart;

	private AL_MultipleScreensManager	m_multiScreenManager = new AL_MultipleScreensManager();
	private string						m_key = string.Empty;
	private bool						m_reserveFlg = true;

	private float						m_alpha = 1.0f;
	/// <summary>
	/// Alpha change per frame (not scaled by time): 30/2250 ≈ 0.0133, so one sweep between 1.0 and
	/// 0.2 takes 0.8 / 0.0133 = 60 frames, and the sign flips at each bound.
	/// </summary>
	private float						m_addAlpha = 30/2250f;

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
		// Taps are ignored while a scene fade or popup is active; m_touch is set before onButton,
		// so later frames skip this block, but every touch that ended in the accepting frame still
		// reaches onButton.
		if (AL_SceneManager.FadeActiveFlg == false && AL_Popup.ActiveFlg == false && m_touch == false)
		{
			foreach (Vector2 tempPoint in AL_Touch.getTouchesEnded())
			{
				m_touch = true;
				onButton();
			}
		}

		//スリープ対応
		m_sleepWaitTime += Time.deltaTime;
		// m_sleepWaitTime is never reset, so from 10 seconds on AL_Screen.setSystemSleep is called
		// every frame.
		if (m_sleepWaitTime >= 10.0f)
		{
			AL_Screen.setSystemSleep();
		}
	}

	private void Mode()
	{
		switch (step)
		{
			//-----------------------------------
		case STEP.init_screen:

			init_screen();
			AL_SceneManager.Instance.open();
			// init_screen has to run before wait, because wait uses m_tapStart, which init_screen
			// creates.
			step  = STEP.wait;
			break;

			//-----------------------------------
		case STEP.wait:
			m_alpha += m_addAlpha;
			if (m_alpha > 1.0f) {
				m_addAlpha *= -1;
				m_alpha = 1.0f;
			} else if (m_alpha < 0.2f) {
				m_addAlpha *= -1;
				m_alpha = 0.2f;
			}
			m_tapStart.GetComponent<AL_UISprite>().setAlpha(m_alpha);
			// Clears the request before building the popup, so each request yields exactly one
			// popup.
			if (AL_Popup.ActiveFlg == false && m_call_addon_proccessEndedPopup == true)
			{
				m_call_addon_proccessEndedPopup = false;
				createPopupAtAddonProcessEnded();
			}
			break;

			//-----------------------------------
		case STEP.next:

			// header.json読む
			Hashtable header = AL_FileManager.Load_json_Selecter("player.play_status/header.json");
			bool restore = false;
			AL_FileManager.SaveTextDebug("playerst" + header);
			// restore is true only when header.json loaded and holds player_status equal to 1; the
			// (int) unboxing requires the stored value to be a boxed int.
			if (header != null && header.ContainsKey("player_status"))
			{
				// player_status is read only when the header has it.
				int player_status = (int)header["player_status"];
				AL_FileManager.SaveTextDebug("playerst" + player_status);
				if (player_status == 1)
				{
					restore = true;
				}
			}

			// Moving to end before any scene switch means this step's work runs once, since end
			// has no case in Mode.
			step  = STEP.end;
            // scriptがロードされてない前にコマンドをプッシュしないよう
            if(!restore)
            {
                bool isSkip=false;
                if (header != null)
                {
                    if (header.ContainsKey("player_status") && header.ContainsKey("progress_status"))
                    {
                        int player_status   = (int)header["player_status"];
                        int progress_status = (int)header["progress_status"];
                        // The revision check is skipped only when bit 0x01 of progress_status is
                        // set: bit 0x08 then opens Scene_WebViewRoom with type
                        // KEY_WEBVIEWROOM_TYPE_MYPAGE, otherwise the playScenario command for
                        // AL_Global.GAME_KEY is pushed and run. E.g. 0x09 goes to the web view,
                        // 0x01 to the scenario, and 0x08 falls through to
                        // Scene_StartRoomCheckRevision.
                        if ((progress_status & 0x01) > 0)
                        {
                            if ((progress_status & 0x08) > 0)
                            {
                                AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_MYPAGE");
                                AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
                                isSkip = true;
                            }
                            else
                            {
                                AL_webapi_Command.Instance.setCommand("playScenario(prologeScenario.B." + AL_Global.GAME_KEY +")");
                                AL_webapi_Command.Instance.CommandAction();
                                isSkip = true;
                            }
                        }
                    }
                }
                if (isSkip == false)
                {
                    AL_SceneManager.Instance.nextScene("Scene_StartRoomCheckRevision");
                }
            }
            else
            {
                AL_SceneManager.Instance.nextScene("Scene_ConfigRoomTakeover");
            }
			break;
		}
	}	

	private void init_screen()
	{
		// マルチスクリーン管理のルート生成
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);

        // 背景読み込みと配置
        Texture		bg_ro = (Texture)Resources.Load("StartRoom/title");
		GameObject bg = AL_RoomManager.loadSimpleSprite(bg_ro, new Rect(0, 0, 720, 1280));
		AL_UISprite s = bg.GetComponent<AL_UISprite>();
		s.setPos (0,0 + AL_Screen.extra4SHeight / 2f);
		s.setScale (1);
		s.setPosZ (30);
		bg.name = "bg";
		// マルチスクリーン管理対象に登録
		m_multiScreenManager.setParent(bg);

        // 読み込みと配置
        Texture		tapstart_ro = (Texture)Resources.Load("StartRoom/tapstart");
		m_tapStart = AL_RoomManager.loadSimpleSprite(tapstart_ro, new Rect(0, 0, tapstart_ro.width, tapstart_ro.height));
		// マルチスクリーン管理対象に登録
		m_multiScreenManager.setParent(m_tapStart);
		m_tapStart.GetComponent<AL_UISprite>().setPosY(-1000f + AL_Screen.extra4SHeight / 2f);
		m_tapStart.GetComponent<AL_UISprite>().setPosX((AL_Screen.vScreenWidth - tapstart_ro.width) / 2);

		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install takes this branch,
		// which saves volumes of 0.75, vibration on and text speed 0.65, then sets FIRST_FLG to 1
		// so that later launches load the saved values.
		int FirstFlg = PlayerPrefs.GetInt("FIRST_FLG");
		if (FirstFlg == 0) // 初回起動だったら、音声・バイブ設定を保存
		{
			AL_SoundManager.Instance.BaseSeVolume = 0.75f;
			AL_SoundManager.Instance.BaseBgmVolume = 0.75f;
			AL_SoundManager.Instance.BaseVoiceVolume = 0.75f;

			PlayerPrefs.SetFloat("SE_VOLUME", AL_SoundManager.Instance.BaseSeVolume);
			PlayerPrefs.SetFloat("BGM_VOLUME", AL_SoundManager.Instance.BaseBgmVolume);
			PlayerPrefs.SetFloat("VOICE_VOLUME", AL_SoundManager.Instance.BaseVoiceVolume);
			PlayerPrefs.SetInt("VIBE_FLG", 1);
			PlayerPrefs.SetFloat("TEXT_SPEED", 0.65f);
			PlayerPrefs.SetInt("TEXT_FIRST_FLG", 1);
			PlayerPrefs.SetInt("FIRST_FLG", 1);
		}
		else // 保存設定を使用
		{
			float seVol = PlayerPrefs.GetFloat("SE_VOLUME");
			float bgmVol = PlayerPrefs.GetFloat("BGM_VOLUME");
			float voiceVol = PlayerPrefs.GetFloat("VOICE_VOLUME");
			int vibeFlg = PlayerPrefs.GetInt("VIBE_FLG");
			AL_SoundManager.Instance.BaseSeVolume = seVol;
			AL_SoundManager.Instance.BaseBgmVolume = bgmVol;
			AL_SoundManager.Instance.BaseVoiceVolume = voiceVol;
			AL_SoundManager.Instance.VibeFlg = (vibeFlg == 1) ? true : false;
		}

		//再生
		AL_SoundManager.Instance.playAppBGM();
	}

	/// <summary>
	/// タップ時.
	/// </summary>
	private void onButton()
	{
		if (step == STEP.wait) 
		{
			// OK音（決定音）を再生
			AL_SoundManager.Instance.playOK();
			// A saved restore value of 0 sends a RESTORE_ALL_DATA request through the user-data
			// web API; any other value starts the add-on status check, whose result arrives in
			// onReceiptchecked.
			int restore_flag = AL_SaveLoadManager.load_int("restore");
			if (restore_flag == 0)
			{
				AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.RESTORE_ALL_DATA, null);
			}
			else
			{
				Hashtable parameter = new Hashtable();
                AL_AddOnCheck.Instance.statusCheckStart(onReceiptchecked);
			}
		}
	}

	/// <summary>
	/// AL_webapi_UserDataDelegateメソッド.
	/// </summary>
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
		if (download_flag)
		{
			return;
		}

		if (error_code == 0)
		{
			AL_webapi_url.TYPE type = s.type;
			switch (type)
			{
			case AL_webapi_url.TYPE.GET_RESAVATION_CHECK:
				if (error_code == 0)
				{
				}
				break;
			}
		}
		else
		{
			// エラーだったら、特に何かするとかは無い
		}
	}

	private void OnSendReceiptEnded(int resultCode)
	{
	}

	public void onReceiptchecked(bool flg)
	{
		Debug.Log("############################################### onReceiptchecked!!!!! flg=" + flg);
		// Ends the fade wait before branching; a popup is requested when flg is true or
		// m_addon_processingFlg is set, otherwise the machine goes straight to next.
		AL_FadeWait.waitEnd();
		if (flg)
		{
			requestPopupAtAddonProcessEnded();
		}
		else
		{
			if (m_addon_processingFlg)
			{
				requestPopupAtAddonProcessEnded();
			}
			else
			{
				nextStep();
			}
		}
	}

	private void endPopupButtonDown(AL_Popup popup, int index)
	{
		Destroy(popup);  // ポップアップを破棄
		// Only button index 0 advances, but the popup component is destroyed for every index.
		if (index == 0)
		{
			nextStep();
		}
	}
	
	private void nextStep()
	{
		step = STEP.next;
	}

	private void requestPopupAtAddonProcessEnded()
	{
		m_call_addon_proccessEndedPopup = true;
	}

	private void createPopupAtAddonProcessEnded()
	{
		// 機種変終了のメッセージ
		AL_Popup popup = gameObject.AddComponent<AL_Popup>();
		popup.PopupID 			= 1;
		popup.OnButtonPressed	= endPopupButtonDown;
		popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.confirm, 
			615, "処理が完了しました。", AL_Popup.BUTTON_TYPE.OK, AL_Popup.BUTTON_TYPE.none);
	}
}
