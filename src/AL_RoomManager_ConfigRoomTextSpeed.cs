/*
 * Runs the text-speed settings screen: it loads the saved speed, builds the header, the background
 * panel and a scenario text window, and lets a slider change how fast sample text is typed out.
 * The slider value becomes m_textSpeed and is scaled to 0–255 for AL_TextView.defaultSpeed, and
 * each change restarts the sample text. Update and the scenarioTextViewOnTextDrawEnded callback
 * together loop two sample sentences, waiting two seconds after each one finishes. The speed is
 * written to PlayerPrefs only on a first visit and when the header back button is pressed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region 文字スピードConfigRoom
public class AL_RoomManager_ConfigRoomTextSpeed : AL_RoomManager, AL_ScenarioTextViewDelegate
{
	#region OBJ_Z
	/// <summary>
	/// Z depths passed to setPos and setPosZ. TEXT has the smallest value and BG the largest.
	/// </summary>
	public enum OBJ_Z
	{
		TEXT = 450,
		BASE = 500,
		BG	 = 1000,
	}
	#endregion
	
	AL_MenuHeader         m_menuHeaderComp;
	AL_AdventureTextWindowLoader m_textWindowManagerCompo;
	AL_AdventureObj m_nextCursorComp;
	AL_ScenarioTextView m_scenarioTextViewCompo;
	UISlider m_sliderCompo;
	
	int m_index = 0;
	float m_textSpeed;
	
	float m_autoWaitTime = 0;
	/// <summary>
	/// False while no sample is being typed. reDrawText sets it and the draw-ended callback clears
	/// it, and it gates the two-second wait in Update.
	/// </summary>
	bool  m_textDrawFlg;
	
	AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	string[] drawText = new string[]{
		"スライドバーで文字速度を\r\n変更できます。",
		"現在の文字速度は\r\nこれくらいの文字速度になります。",
	};
	
	void OnDestroy()
	{
		m_multiScreenManager = null;
		m_menuHeaderComp = null;
		m_textWindowManagerCompo = null;
		m_nextCursorComp = null;
		m_scenarioTextViewCompo = null;
		m_sliderCompo = null;
	}
	
	void Awake()
	{
		// Done in Awake so that the screen root exists before Start parents every element to it
		// with setParent.
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
	}
	
	void Start()
	{
		int flg = PlayerPrefs.GetInt("TEXT_FIRST_FLG");
		
		// PlayerPrefs.GetInt returns 0 for a missing key. On a first visit the code therefore
		// stores the default speed 0.65 and sets the flag; later visits read TEXT_SPEED instead.
		if (flg == 0)
		{
			m_textSpeed = 0.65f;
			PlayerPrefs.SetFloat("TEXT_SPEED" , m_textSpeed);
			PlayerPrefs.SetInt("TEXT_FIRST_FLG", 1);
		}
		else
		{
			m_textSpeed =  PlayerPrefs.GetFloat("TEXT_SPEED");
		}
		
		// ヘッダー
		GameObject headerObj = new GameObject("menuHeader");
		m_menuHeaderComp = headerObj.AddComponent<AL_MenuHeader>();
		m_menuHeaderComp.enableLeftButton = true;
		m_menuHeaderComp.title = "文字表示速度設定";
		headerObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		headerObj.transform.localPosition = new Vector3(0, 0, -100);
		m_menuHeaderComp.onLeftButtonPressed = pressedHeaderBackButton;
		m_multiScreenManager.setParent(headerObj);
		
		// 背景
		GameObject bg = loadSimpleSprite("Common/commonBG", new Rect(0, 0, 720, 1280));
		m_multiScreenManager.setParent(bg);
		bg.GetComponent<AL_UISprite>().setPosZ((int)OBJ_Z.BG);
		bg.name = "BG";
		
		// 文字ウィンドウ
		GameObject windowLoader = new GameObject("TextWindowManager");
		m_textWindowManagerCompo = windowLoader.AddComponent<AL_AdventureTextWindowLoader>();
		m_textWindowManagerCompo.create("ADV_UI_001");
		GameObject windowObj = m_textWindowManagerCompo.TextWindowBase;
		windowObj.name = "TextWindowBase";
		windowObj.transform.localPosition = new Vector3(0, -420f);
		m_multiScreenManager.setParent(windowObj);
		// 名前ウィンドウ非表示
		m_textWindowManagerCompo.NameWindow.GetComponent<AL_AdventureObj>().setScaleX(0.00001f);
		// カーソル
		m_textWindowManagerCompo.NextAnime.GetComponent<AL_UISpriteAnime>().play();
		m_nextCursorComp = m_textWindowManagerCompo.NextAnime.GetComponent<AL_AdventureObj>();
		// The cursor starts hidden and is shown again only when a draw finishes.
		textCursorHidden(true);
		
		
		// アトラス
		GameObject obj = createAtlas("ConfigRoom/configTextSpeed");
		UIAtlas  uiAtlas = obj.GetComponent<UIAtlas>();
		
		// UI
		GameObject topObj = loadSimpleSprite(uiAtlas, new Rect(   0, 0,  678, 55), "top");
		m_multiScreenManager.setParent(topObj);
		topObj.GetComponent<AL_UISprite>().setPos(23, -122, (int)OBJ_Z.BASE);
		topObj.name = "BG_Top";
		
		// A 1-pixel-tall slice stretched to height 236. It starts at y -146 and ends at -382,
		// where the bottom cap is placed.
		GameObject centerObj = loadSimpleSprite(uiAtlas, new Rect(0,  25, 678, 1), "center");
		m_multiScreenManager.setParent(centerObj);
		centerObj.GetComponent<AL_UISprite>().setPos(23, -146, (int)OBJ_Z.BASE);
		centerObj.GetComponent<AL_UISprite>().setSizeY(236);
		centerObj.name = "BG_Center";
		
		GameObject bottomObj = loadSimpleSprite(uiAtlas, new Rect(   0, 27, 678, 28), "bottom");
		m_multiScreenManager.setParent(bottomObj);
		bottomObj.GetComponent<AL_UISprite>().setPos(23, -382, (int)OBJ_Z.BASE);
		bottomObj.name = "BG_Bottom";

		GameObject textObj = loadSimpleSprite(uiAtlas, new Rect(   8, 126, 339, 67), "textObj");
		m_multiScreenManager.setParent(textObj);
		textObj.GetComponent<AL_UISprite>().setPos(175, -173, (int)OBJ_Z.TEXT);
		textObj.name = "textObj";
	
		GameObject textSpeedObj =  loadSimpleSprite(uiAtlas, new Rect(5,  69, 128, 36), "textSpeedObj");
		m_multiScreenManager.setParent(textSpeedObj);
		textSpeedObj.GetComponent<AL_UISprite>().setPos(58, -306, (int)OBJ_Z.TEXT);
		textSpeedObj.name = "textSpeedObj";
		
		GameObject viewObj = m_textWindowManagerCompo.ScenarioTextView;
		m_scenarioTextViewCompo = viewObj.GetComponent<AL_ScenarioTextView>();
		m_scenarioTextViewCompo._delegate = this;
		// The default speed of 0.65 gives FloorToInt(165.75) = 165.
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().defaultSpeed = Mathf.FloorToInt(255 * m_textSpeed);
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().setChara(drawText[0]);
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().drawText();
		AL_SceneManager.Instance.open();
		
		
		// スライドバー
		GameObject slider = createSlider(uiAtlas, new Rect(212, 92, 450, 24), new Rect(12, 0, 0, 0), new Rect(212, 67, 450, 24), new Rect(142, 57, 60, 60), "textSlider", gameObject, "OnTextSliderChange");
		slider.transform.localPosition = new Vector3(211, -324);
		m_multiScreenManager.setParent(slider);
		m_sliderCompo = slider.GetComponent<UISlider>();
		m_sliderCompo.sliderValue = m_textSpeed;
		m_sliderCompo.GetComponent<UISlider>().onValueChange = OnTextSliderChange;
	}
	
	void pressedHeaderBackButton()
	{
		// Slider moves change only the in-memory speed. The speed is persisted here, when the
		// screen is left through the header back button.
		PlayerPrefs.SetFloat("TEXT_SPEED", m_textSpeed);
		AL_SceneManager.Instance.nextScene("Scene_ConfigRoomMain");
	}
	
	void OnTextSliderChange(float val)
	{
		m_textSpeed = val;
		// Example: val 0.4 gives FloorToInt(102.0) = 102. The sample is restarted right away so
		// that it is typed at the new speed.
		int ses_uh = Mathf.FloorToInt(val * 255); 
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().defaultSpeed = ses_uh;
		reDrawText();
	}
	
	/// <summary>
	/// Hides the cursor by scaling it to 0.0001 rather than deactivating it, and restores it with
	/// scale 1.
	/// </summary>
	void textCursorHidden(bool flg)
	{
		if (flg)
		{
			// 非表示
			m_nextCursorComp.setScale(0.0001f);
		}
		else
		{
			// 表示
			m_nextCursorComp.setScale(1.0f);
		}
	}
	
	void Update()
	{
		if (!m_textDrawFlg)
		{
			m_autoWaitTime += Time.deltaTime;
			// Redraws once the accumulated time reaches 2 seconds, and reDrawText resets the timer
			// to 0.
			if (m_autoWaitTime >= 2f)
			{
				reDrawText();
			}
		}
	}
	
	void reDrawText()
	{
		m_textDrawFlg= true;
		textCursorHidden(true);
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().removeText();
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().setChara(drawText[m_index]);
		m_scenarioTextViewCompo.GetComponent<AL_TextView>().drawText();
		m_autoWaitTime = 0;
		// XOR with 1 alternates m_index between 0 and 1. Start shows sentence 0 while m_index is
		// still 0, so the first redraw repeats sentence 0 before the alternation begins.
		m_index = m_index ^ 1;
	}
	
	#region protocol
	public void scenarioTextViewOnCommandAction(Hashtable process){}
	public void scenarioTextViewOnTextDrawStart(List<string> IdentifierList){}
	/// <summary>
	/// Called when typing finishes. Clearing the flag restarts the two-second wait in Update, and
	/// the next cursor is shown.
	/// </summary>
	public void scenarioTextViewOnTextDrawEnded(List<string> IdentifierList)
	{
		m_textDrawFlg = false;
		textCursorHidden(false);
	}	
	/// <summary>
	/// This screen uses no key variables, so every lookup yields 0.
	/// </summary>
	public int scenarioTextViewOnReceivedKeyVariable(string key)
	{
		return 0;
	}
	public void scenarioTextViewOnSilentStart(List<string> IdentifierList){}
	public void scenarioTextViewOnSilentEnd(List<string> IdentifierList){}
	#endregion
}
#endregion
