/*
 * Builds the adventure text window from the text layout JSON for a UI key. create stores the key,
 * and createTextBox loads the texture and places a base object. It then parents the window sprite,
 * main text view, name window, name label and the auto and next animations under that base, and
 * exposes them through the getters. JSON positions grow downward and are negated, and UI_Z
 * ordinals supply both depth and z for several parts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アドベンチャ テキストウィンドウのローダ
/// </summary>
public class AL_AdventureTextWindowLoader : AL_AdventureUILoader
{
	/// <summary>
	/// Ordinals run from SELECT = 0 to BASE = 8; TEXT_BOX (7), NAME_VIEW (5) and TEXT_NEXT_ANIME
	/// (3) are each used as both depth and z below.
	/// </summary>
	private enum UI_Z : int
	{
		SELECT = 0,
		LOG,
		MENU,
		TEXT_NEXT_ANIME,
		TEXT_NAME,
		NAME_VIEW,
		TEXT_VIEW,
		TEXT_BOX,
		BASE
	}

	//------------------------------------------------------------
	// Define
	//------------------------------------------------------------
	// テキストウィンドウの基本座標
	private int m_basePosY;
	/// <summary>
	/// Computed as VIRTUAL_DISPLAY_Y + 50 - extra4SHeight; it is only stored here and exposed
	/// through BaseHiddenPosY.
	/// </summary>
	private int m_baseHiddenPosY;

	// テキストウィンドウ
	private GameObject m_textWindowBase;
	/// <summary>
	/// These stay null until create succeeds.
	/// </summary>
	private GameObject m_textWindow;
	
	// Main Text
	private GameObject m_scenarioTextView;
	
	// Name
	private GameObject m_nameWindow;
	private GameObject m_nameTextView;

	// オートアニメーション
	private GameObject m_autoAnime;
	
	// テキスト送りアニメーション
	private GameObject m_nextAnime;

	//------------------------------------------------------------
	// Public Function
	//------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AL_AdventureTextWindowLoader()
	{
	}
	
	/// <summary>
	/// onDestroy callback
	/// </summary>
	private void onDestroy()
	{
		// Only drops the references; the created objects are not destroyed here.
		m_textWindowBase = null;
		m_textWindow = null;
		m_scenarioTextView = null;
		m_nameWindow = null;
		m_nameTextView = null;
		m_autoAnime = null;
		m_nextAnime = null;
	}

	//------------------------------------------------------------
	// Get Function
	//------------------------------------------------------------
	public int BasePosY{ get{ return m_basePosY; } }

	public int BaseHiddenPosY{ get{ return m_baseHiddenPosY; } }
	
	public GameObject TextWindowBase { get { return m_textWindowBase; } }
	
	public GameObject TextWindow { get { return m_textWindow; } }
	
	public GameObject ScenarioTextView { get { return m_scenarioTextView; } }
	
	public GameObject NameWindow { get { return m_nameWindow; } }
	
	public GameObject NameTextView { get { return m_nameTextView; } }

	public GameObject AutoAnime{ get { return m_autoAnime; } }

	public GameObject NextAnime { get { return m_nextAnime; } }

	//------------------------------------------------------------
	// Public Function
	//------------------------------------------------------------
	/// <summary>
	/// create
	/// </summary>
	/// <param name="key">Key.</param>
	public void create(string key)
	{
		// An empty key logs and returns before building, leaving every getter null.
		if( key.Length == 0 )
		{
			GlobalDebugLog.Instance.log("Error : Adventure UI KEY null !!");
			return;
		}
		
		// Must be set before createTextBox, whose loadJson and loadTexture build their paths from
		// m_uiKey.
		m_uiKey = key;

		// テキストボックスを作成
		createTextBox();
	}

	/// <summary>
	/// create text window
	/// </summary>
	private GameObject createTextBox()
	{
		// ベース
		m_textWindowBase = new GameObject("TextBoxBase");
		
		// ロード
		Hashtable json = loadJson(UI_TYPE.text);
		string textureName = (string)json["texture"];
		Texture texture = loadTexture(textureName);
		
		// base
		Hashtable baseData = (Hashtable)json["base"];
		Vector2 basePos = getPos(baseData);
		
		// The base y is floored and reduced by extra4SHeight: posY 500 with extra 40 gives 460,
		// placed at -460 below.
		m_basePosY = Mathf.FloorToInt(basePos.y) - (int)AL_Screen.extra4SHeight;
		m_baseHiddenPosY = AL_Global.VIRTUAL_DISPLAY_Y + 50 - (int)AL_Screen.extra4SHeight;
		
		m_textWindowBase.transform.localPosition = new Vector3(basePos.x, -m_basePosY);
		
		// TextWindow
		Hashtable windowData = (Hashtable)json["textWindow"];
		Rect windowRect = getUV(windowData);
		// init runs before setPos, depth and setPosZ on the returned AL_AdventureObj.
		m_textWindow = AL_AdventureResourceLoadManager.sLoadSprite(texture, windowRect);
		m_textWindow.name = "TextWindow";
		m_textWindow.transform.parent = m_textWindowBase.transform;
		
		Vector2 windowPos = getPos(windowData);
		m_textWindow.GetComponent<AL_AdventureObj>().init();
		m_textWindow.GetComponent<AL_AdventureObj>().setPos(windowPos.x, windowPos.y);
		// The text box gets depth and z of 7.
		m_textWindow.GetComponent<AL_AdventureObj>().depth = (int)UI_Z.TEXT_BOX;
		m_textWindow.GetComponent<AL_AdventureObj>().setPosZ((float)UI_Z.TEXT_BOX);

		// MainText
		Hashtable labelData = (Hashtable)json["textLabel"];
		Vector2 labelPos = getPos(labelData);
		int defFontSize = (int)labelData["fontSize"];
		int defLine = (int)labelData["fontLength"];
		Color defColor = getColor(labelData, "fontColor");
		m_scenarioTextView = new GameObject("MainTextView");
		// Settings go through the AL_TextView fetched from this same object after
		// AL_ScenarioTextView was added.
		AL_ScenarioTextView ltr = m_scenarioTextView.AddComponent<AL_ScenarioTextView>();
		m_scenarioTextView.transform.parent = m_textWindowBase.transform;
		m_scenarioTextView.transform.localPosition = new Vector3(labelPos.x, -labelPos.y);
		AL_TextView textView = m_scenarioTextView.GetComponent<AL_TextView>();
		textView.defaultColor = defColor;
		textView.defaultFontSize = defFontSize;
		// fontLength is passed through as the line count setting.
		textView.m_textLineCount = defLine;
		
		// Name
		Hashtable nameData = (Hashtable)json["nameWindow"];
		Rect nameRect = getUV(nameData);
		m_nameWindow = AL_AdventureResourceLoadManager.sLoadSprite(texture, nameRect);
		m_nameWindow.name = "NameWindow";
		m_nameWindow.GetComponent<AL_AdventureObj>().init();
		Vector2 nameWindowPos = getPos(nameData);
		// The name window gets depth and z of 5, and is parented only after it is positioned.
		m_nameWindow.GetComponent<AL_AdventureObj>().depth = (int)UI_Z.NAME_VIEW;
		m_nameWindow.GetComponent<AL_AdventureObj>().setPosZ((float)UI_Z.NAME_VIEW);
		m_nameWindow.GetComponent<AL_AdventureObj>().setPos(nameWindowPos.x, nameWindowPos.y);

		m_nameWindow.transform.parent = m_textWindowBase.transform;

		// NameLabel
		Hashtable nameLabelData = (Hashtable)json["nameLabel"];
		m_nameTextView = new GameObject();
		m_nameTextView.name = "NameText";
		AL_TextView nameTextView = m_nameTextView.AddComponent<AL_TextView>();
		Vector2 labelNamePos = getPos(nameLabelData);
		nameTextView.transform.parent = m_textWindowBase.transform;
		nameTextView.transform.localPosition = new Vector3(labelNamePos.x, -labelNamePos.y);
		int nameLabelFontSize = (int)nameLabelData["fontSize"];
		// The name label gets font size and colour but no line count.
		nameTextView.defaultFontSize = nameLabelFontSize;
		Color nameColor = getColor(nameLabelData, "fontColor");
		nameTextView.defaultColor = nameColor;

		// AutoAnime
		Hashtable autoAnimeData = (Hashtable)json["autoAnime"];
		m_autoAnime = AL_RoomManager.loadSpriteAnime(texture, autoAnimeData);
		m_autoAnime.name = "AutoAnime";
		m_autoAnime.transform.parent = m_textWindowBase.transform;
		Vector2 autoAnimePos = getPos(autoAnimeData);
		// The auto animation gets only a position; no depth or z is set for it.
		m_autoAnime.GetComponent<AL_AdventureObj>().setPos(autoAnimePos.x, autoAnimePos.y);

		// NextAnime
		Hashtable nextAnimeData = (Hashtable)json["nextAnime"];
		m_nextAnime = AL_RoomManager.loadSpriteAnime(texture, nextAnimeData);
		m_nextAnime.name = "NextAnimeObj";
		m_nextAnime.transform.parent = m_textWindowBase.transform;
		Vector2 nextAnimePos = getPos(nextAnimeData);
		m_nextAnime.GetComponent<AL_AdventureObj>().setPos(nextAnimePos.x, nextAnimePos.y);
		// The next animation gets depth and z of 3.
		m_nextAnime.GetComponent<AL_AdventureObj>().depth = (int)UI_Z.TEXT_NEXT_ANIME;
		m_nextAnime.GetComponent<AL_AdventureObj>().setPosZ((float)UI_Z.TEXT_NEXT_ANIME);

		// The caller create ignores this return value; the parts are reached through the getters.
		return m_textWindowBase;
	}

	/// <summary>
	/// Listウィンドウを作る
	/// </summary>
	private void createSelect()
	{

	}

	public Hashtable getSelectJson()
	{
		// Calls loadJson with the log type each time; nothing is cached here.
		return loadJson(UI_TYPE.log);
	}

	//------------------------------------------------------------
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{

	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		

	}
}
