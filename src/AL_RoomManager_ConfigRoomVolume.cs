/*
 * Runs the volume settings screen: BGM, voice and SE each get a title, a sample button and a
 * slider, and vibration gets an on/off switch. Start reads the four saved values from PlayerPrefs,
 * builds every element under the multi-screen root, and seeds each control from those values.
 * Moving a control updates both the matching field and AL_SoundManager at once. PlayerPrefs,
 * however, is written only by saveAll, which runs when the header back button is pressed. Each
 * sample button stops its kind of sound and then plays a local clip.
 */
using UnityEngine;

#region ボリュームセッティング
public class AL_RoomManager_ConfigRoomVolume : MonoBehaviour
{
	#region OBJ_Z
	/// <summary>
	/// Z depths for setPos and setPosZ. VOLUME_THUMB has the smallest value and BG the largest.
	/// </summary>
	public enum OBJ_Z
	{
		VOLUME_THUMB = 450,
		VOLUME_OBJ = 500,
		BG	 = 1000,
	}
	#endregion
	
	AL_MenuHeader         m_menuHeaderComp;
	
	/// <summary>
	/// Slider values, kept in memory until saveAll copies them into PlayerPrefs.
	/// </summary>
	float m_seVolume;
	float m_bgmVolume;
	float m_voiceVolume;
	
	/// <summary>
	/// Held as an int, which is the form saveAll writes. When the switch is seeded, 0 means off and
	/// any other value means on.
	/// </summary>
	int  m_vibeFlg;
	
	AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	void OnDestroy()
	{
		m_multiScreenManager = null;
		m_menuHeaderComp = null;
	}
	
	
	void Awake()
	{
		// Created in Awake so that the root exists before Start parents every element to it.
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
	}
	
	/// <summary>
	/// Writes all four settings in one pass, and is called only from pressedHeaderBackButton.
	/// </summary>
	void saveAll()
	{
		PlayerPrefs.SetFloat("SE_VOLUME", m_seVolume);
		PlayerPrefs.SetFloat("BGM_VOLUME", m_bgmVolume);
		PlayerPrefs.SetFloat("VOICE_VOLUME", m_voiceVolume);
		
		// バイブ設定
		PlayerPrefs.SetInt("VIBE_FLG", m_vibeFlg);
	}
	
	void Start()
	{
		int flg = PlayerPrefs.GetInt("FIRST_FLG");
		
		// GetFloat and GetInt return 0 for missing keys, so on a first visit all three sliders
		// start at 0 and the vibration switch starts off.
		m_seVolume = PlayerPrefs.GetFloat("SE_VOLUME");
		m_bgmVolume = PlayerPrefs.GetFloat("BGM_VOLUME");
		m_voiceVolume = PlayerPrefs.GetFloat("VOICE_VOLUME");
		
		// バイブ設定
		m_vibeFlg = PlayerPrefs.GetInt("VIBE_FLG");
		
		// ヘッダー
		GameObject headerObj = new GameObject("menuHeader");
		m_menuHeaderComp = headerObj.AddComponent<AL_MenuHeader>();
		m_menuHeaderComp.enableLeftButton = true;
		m_menuHeaderComp.title = "ボリューム設定";
		headerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		headerObj.transform.localPosition = new Vector3(0, 0, -100);
		m_menuHeaderComp.onLeftButtonPressed = pressedHeaderBackButton;
		m_multiScreenManager.setParent(headerObj);
		
		// 背景
		GameObject bg = AL_RoomManager.loadSimpleSprite("Common/commonBG", new Rect(0, 0, 720, 1280));
		m_multiScreenManager.setParent(bg);
		bg.GetComponent<AL_UISprite>().setPosZ((int)OBJ_Z.BG);
		bg.name = "BG";
					
		// atlas
		GameObject obj = AL_RoomManager.createAtlas("ConfigRoom/configVolume");
		UIAtlas uiAtlas = obj.GetComponent<UIAtlas>();
		
		// UI	
		GameObject topObj = AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(   0, 0, 678, 24), "top");
		m_multiScreenManager.setParent(topObj);
		topObj.GetComponent<AL_UISprite>().setPos(24, -122, (int)OBJ_Z.VOLUME_OBJ);
		topObj.name = "BG_Top";
		
		GameObject centerObj = AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(0,  25, 678, 1), "center");
		m_multiScreenManager.setParent(centerObj);
		centerObj.GetComponent<AL_UISprite>().setPos(24, -146, (int)OBJ_Z.VOLUME_OBJ);
		// A 1-pixel slice stretched to height 654, spanning y -146 to -800, where the bottom cap
		// sits.
		centerObj.GetComponent<AL_UISprite>().setSizeY(654);
		centerObj.name = "BG_Center";
		
		GameObject bottomObj = AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(   0, 27, 678, 28), "bottom");
		m_multiScreenManager.setParent(bottomObj);
		bottomObj.GetComponent<AL_UISprite>().setPos(24, -800, (int)OBJ_Z.VOLUME_OBJ);
		bottomObj.name = "BG_Bottom";

		GameObject textTopObj = AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(   0, 56, 390, 66), "textTop");
		m_multiScreenManager.setParent(textTopObj);
		textTopObj.GetComponent<AL_UISprite>().setPos(165, -174, (int)OBJ_Z.VOLUME_OBJ);
		textTopObj.name = "textTop";
	
		
		// 1セット分　BGMだけ
		GameObject bgmTitleObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(0, 170, 109, 36), "bgmTitle");
		m_multiScreenManager.setParent(bgmTitleObj);
		bgmTitleObj.GetComponent<AL_UISprite>().setPos(57, -307, (int)OBJ_Z.VOLUME_OBJ);
		bgmTitleObj.name = "bgmTitle";
		
		GameObject bgmOffObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(110, 170, 49, 32), "bgmOff");
		m_multiScreenManager.setParent(bgmOffObj);
		bgmOffObj.GetComponent<AL_UISprite>().setPos(177, -277, (int)OBJ_Z.VOLUME_OBJ);
		bgmOffObj.name = "bgmOff";
		
		// The BGM, voice and SE rows reuse the same atlas rects for their buttons, sliders and off
		// labels. They differ only in title rect, handler names and y position, and each row sits
		// 120 lower than the previous one (buttons at -288, -408 and -528).
		GameObject bgmOnButton = AL_RoomManager.createButton(uiAtlas.texture, new Rect(110, 205, 87, 74), new Rect(200, 205, 87, 84), gameObject, "onBgmButtonDown");
		bgmOnButton.transform.localPosition = new Vector3(581, -288, 0);
		m_multiScreenManager.setParent(bgmOnButton);
		
		// スライドバー
		GameObject volumeSlider = AL_RoomManager.createSlider(uiAtlas, new Rect(240, 130, 360, 24), new Rect(12, 0, 0, 0), new Rect(240, 156, 360, 24), new Rect(392, 56, 60, 60), "bgmSlider", gameObject, "OnBgmSliderChange");
		volumeSlider.transform.localPosition = new Vector3(193, -325);
		m_multiScreenManager.setParent(volumeSlider);
		volumeSlider.GetComponent<UISlider>().sliderValue = m_bgmVolume;
		volumeSlider.GetComponent<UISlider>().onValueChange = OnSliderChangeBGM;
		
		// 1セット分　VOICE
		
		GameObject voiceTitleObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(0, 210, 109, 36), "voiceTitle");
		m_multiScreenManager.setParent(voiceTitleObj);
		voiceTitleObj.GetComponent<AL_UISprite>().setPos(57, -427, (int)OBJ_Z.VOLUME_OBJ);
		voiceTitleObj.name = "voiceTitle";
		GameObject voiceOffObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(110, 170, 49, 32), "voiceOff");
		m_multiScreenManager.setParent(voiceOffObj);
		voiceOffObj.GetComponent<AL_UISprite>().setPos(177, -397, (int)OBJ_Z.VOLUME_OBJ);
		voiceOffObj.name = "voiceOff";
		
		GameObject voiceOnButton = AL_RoomManager.createButton(uiAtlas.texture, new Rect(110, 205, 87, 74), new Rect(200, 205, 87, 84), gameObject, "onVoiceButtonDown");
		voiceOnButton.transform.localPosition = new Vector3(581, -408, 0);
		m_multiScreenManager.setParent(voiceOnButton);
		
		
		GameObject voiceSlider = AL_RoomManager.createSlider(uiAtlas, new Rect(240, 130, 360, 24), new Rect(12, 0, 0, 0), new Rect(240, 156, 360, 24), new Rect(392, 56, 60, 60), "voiceSlider", gameObject, "OnVoiceSliderChange");
		voiceSlider.transform.localPosition = new Vector3(193, -445);
		m_multiScreenManager.setParent(voiceSlider);
		voiceSlider.GetComponent<UISlider>().sliderValue = m_voiceVolume;
		voiceSlider.GetComponent<UISlider>().onValueChange = OnSliderChangeVOICE;
		
		// 1セット分　SE
		
		GameObject seTitleObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(0, 250, 109, 36), "seTitle");
		m_multiScreenManager.setParent(seTitleObj);
		seTitleObj.GetComponent<AL_UISprite>().setPos(57, -547, (int)OBJ_Z.VOLUME_OBJ);
		seTitleObj.name = "seTitle";
		GameObject seOffObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(110, 170, 49, 32), "seOff");
		m_multiScreenManager.setParent(seOffObj);
		seOffObj.GetComponent<AL_UISprite>().setPos(177, -517, (int)OBJ_Z.VOLUME_OBJ);
		seOffObj.name = "seOff";
		
		GameObject seOnButton = AL_RoomManager.createButton(uiAtlas.texture, new Rect(110, 205, 87, 74), new Rect(200, 205, 87, 84), gameObject, "onSeButtonDown");
		seOnButton.transform.localPosition = new Vector3(581, -528, 0);
		m_multiScreenManager.setParent(seOnButton);
		
		GameObject seSlider = AL_RoomManager.createSlider(uiAtlas, new Rect(240, 130, 360, 24), new Rect(12, 0, 0, 0), new Rect(240, 156, 360, 24), new Rect(392, 56, 60, 60), "voiceSlider", gameObject, "OnSeSliderChange");
		seSlider.transform.localPosition = new Vector3(193, -565);
		m_multiScreenManager.setParent(seSlider);
		seSlider.GetComponent<UISlider>().sliderValue = m_seVolume;
		seSlider.GetComponent<UISlider>().onValueChange = OnSliderChangeSE;

		GameObject lineObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(290, 190, 512, 19), "line");
		m_multiScreenManager.setParent(lineObj);
		lineObj.GetComponent<AL_UISprite>().setPos(104, -636, (int)OBJ_Z.VOLUME_OBJ);
		lineObj.name = "line";
		
		// 1セット分　VIBE
		
		GameObject vibeTitleObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(0, 130, 237, 36), "vibeTitle");
		m_multiScreenManager.setParent(vibeTitleObj);
		vibeTitleObj.GetComponent<AL_UISprite>().setPos(57, -693, (int)OBJ_Z.VOLUME_OBJ);
		vibeTitleObj.name = "vibeTitle";
		
		GameObject swBtn = AL_RoomManager.createSwitch(uiAtlas.texture, new Rect(454, 56, 200, 40),  new Rect(680, 0, 156, 64), new Rect(392, 56, 60, 60), 80);
		m_multiScreenManager.setParent(swBtn);
		swBtn.transform.localPosition = new Vector3(537, -690, -10);
		AL_Switch sw = swBtn.GetComponent<AL_Switch>();
		sw.setMaskPos(new Vector3(-18, 12, -11));
		sw.setCursorPos(new Vector3(70, 10, -12));
		sw.onTouchedFunk = OnSwitchTouched;
		// Any nonzero stored flag turns the switch on.
		sw.Status = m_vibeFlg == 0 ? false : true;
		
		GameObject vibeTextObj =  AL_RoomManager.loadSimpleSprite(uiAtlas, new Rect(290, 210, 468, 21), "vibeText");
		m_multiScreenManager.setParent(vibeTextObj);
		vibeTextObj.GetComponent<AL_UISprite>().setPos(125, -752, (int)OBJ_Z.VOLUME_OBJ);
		vibeTextObj.name = "vibeText";
		
		AL_SceneManager.Instance.open();
	}
	
	#region vibe
	void OnSwitchTouched(bool flg)
	{
		// Converts the switch state back to the 0/1 int that saveAll writes, and passes the bool
		// to AL_SoundManager right away. Turning vibration on also vibrates the device once.
		m_vibeFlg = flg ? 1 : 0;
		AL_SoundManager.Instance.VibeFlg = flg;
		AL_SoundManager.Instance.playOK();
		if (flg)
		{
			Handheld.Vibrate();
		}
	}
	#endregion
	
	#region BGM 
	/// <summary>
	/// Besides setting the base volume, BGM also calls changeBgmVolume with the new value. The
	/// voice and SE handlers only set their base volume.
	/// </summary>
	void OnSliderChangeBGM(float val)
	{
		m_bgmVolume = val;
		AL_SoundManager.Instance.BaseBgmVolume = val;
		AL_SoundManager.Instance.changeBgmVolume (val);
	}
	
	void onBgmButtonDown()
	{
		// Stops all BGM before starting the app_bgm sample, so each press starts the sample over.
		AL_SoundManager.Instance.stopBgmAll(0);
		AL_SoundManager.Instance.playBGM_loacal("app_bgm", "app_bgm", 0);
	}
	#endregion
	
	#region VOICE
	void OnSliderChangeVOICE(float val)
	{
		m_voiceVolume = val;
		AL_SoundManager.Instance.BaseVoiceVolume = val;
	}
	
	void onVoiceButtonDown()
	{
		// As with the BGM and SE buttons, the current sound is stopped before the local sample
		// starts.
		AL_SoundManager.Instance.stopVoice();
		AL_SoundManager.Instance.playVoice_local("config_voice");
	}
	#endregion
	
	#region SE
	void OnSliderChangeSE(float val)
	{
		m_seVolume = val;
		AL_SoundManager.Instance.BaseSeVolume = val;
	}
	
	void onSeButtonDown()
	{
		// サンプル音
		AL_SoundManager.Instance.stopAllSE();
		AL_SoundManager.Instance.playSE_local("config_se");
	}
	#endregion
	
	void pressedHeaderBackButton()
	{
		// saveAll runs only here, so slider and switch changes reach PlayerPrefs only when the
		// screen is left through this button.
		saveAll();
		AL_SceneManager.Instance.backScene();
	}
	
	void Update()
	{
	}
}
#endregion
