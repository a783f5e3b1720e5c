/*
 * Builds one selectable choice button from the select layout JSON for the current UI key, and
 * answers layout queries from that same JSON. createButton stores the key and loads the JSON into
 * m_json. It then cuts OFF and ON sprites from one texture into a new atlas, instantiates the
 * button prefab, and routes its click, press and release messages to an AL_AdventureButton on a
 * new root object. After that it places the label and adds the optional ticket and choice icons to
 * the same atlas. The getters read m_json, so each needs a createButton call to have set it first.
 */
using UnityEngine;
using System.Collections;

public class AL_AdventureSelectLoader : AL_AdventureUILoader
{
	// Json
	private Hashtable m_json;

	//------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AL_AdventureSelectLoader()
	{
	}

	//------------------------------------------------------------
	/// <summary>
	/// SelectのUIボタンを作る
	/// </summary>
	/// <param name="key">ボタンを登録する為キー</param>
	/// <param name="callBackObj">コールバックを送るオブジェクト</param>
	/// <param name="method">メソッド</param>
	/// <returns>作ったUIボタン</returns>
	public GameObject createButton(string key, string saveKey, bool ticket, bool choice, 
	                               string text, string textEvent, GameObject callBackObj, string method, string effkey)
	{
		// An empty key only logs and returns null, before m_uiKey or m_json change, so callers
		// must handle a null result.
		if( key.Length == 0 )
		{
			GlobalDebugLog.Instance.log("Error : Adventure Button KEY null !!");
			return null;
		}
		
		// Must be set before loadJson and loadTexture, because both build their resource paths
		// from m_uiKey; key "abc" gives "ADV_UI/abc/select.json".
		m_uiKey = key;

		// buttonBase is the returned root: its AL_AdventureButton receives every button message,
		// and it ends up parenting the atlas object, the prefab instance and any icons.
		GameObject buttonBase = new GameObject("ButtonBase");
		AL_AdventureButton advButton = buttonBase.AddComponent<AL_AdventureButton>();

		advButton.CallBackObject = callBackObj;
		advButton.CallBackMethod = method;
		advButton.SaveKey = saveKey;
		advButton.Ticket = ticket;
		advButton.Choice = choice;
		advButton.Text = text;
		advButton.TextEvent = textEvent;
		advButton.EffKey = effkey;

		// ロード
		m_json = loadJson(UI_TYPE.select);
		// Kept in the field rather than a local so the get functions below read the same layout
		// afterwards.
		string textureName = (string)m_json["texture"];
		Texture texture = loadTexture(textureName);
		
		// データ
		Hashtable buttonData = (Hashtable)m_json["selectButton"];
		Rect rectOff = new Rect();
		// The off and on rects share UV_W and UV_H and differ only in origin; the off rect's size
		// also sizes the background and collider.
		rectOff.x = (int)buttonData["UV_offX"];
		rectOff.y = (int)buttonData["UV_offY"];
		rectOff.width = (int)buttonData["UV_W"];
		rectOff.height = (int)buttonData["UV_H"];
		
		Rect rectOn = new Rect();
		rectOn.x = (int)buttonData["UV_onX"];
		rectOn.y = (int)buttonData["UV_onY"];
		rectOn.width = (int)buttonData["UV_W"];
		rectOn.height = (int)buttonData["UV_H"];
		
		int posX = (int)buttonData["posX"];
		int posY = (int)buttonData["posY"];

		// The instance is positioned here while still unparented; assigning transform.parent at
		// the end keeps this world position.
		GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/buttonMain"), 
		                                         new Vector3(posX, posY), Quaternion.identity);
		// The name joins the raw values with commas before any <br> replacement, e.g.
		// "ev1,Yes,s01".
		obj.name = textEvent + "," + text + "," + saveKey;
		// The prefab's existing message component is pointed at onButtonClick, and two more are
		// added for press and release, so three components all target buttonBase.
		UIButtonMessage btnMsgClick = obj.GetComponent<UIButtonMessage>();

		btnMsgClick.target = buttonBase;
		btnMsgClick.functionName = "onButtonClick";
		
		UIButtonMessage btnMsgPress = obj.AddComponent<UIButtonMessage>();
		btnMsgPress.target = buttonBase;
		btnMsgPress.trigger = UIButtonMessage.Trigger.OnPress;
		btnMsgPress.functionName = "onButtonPress";
		
		UIButtonMessage btnMsgRelease = obj.AddComponent<UIButtonMessage>();
		btnMsgRelease.target = buttonBase;
		btnMsgRelease.trigger = UIButtonMessage.Trigger.OnRelease;
		btnMsgRelease.functionName = "onButtonRelease";

		UIImageButton imgButton = obj.GetComponent<UIImageButton>();
		GameObject bgAtlas = obj.transform.FindChild("Background").gameObject;
		// The background is scaled to the off rect's pixel size.
		bgAtlas.transform.localScale = new Vector3(rectOff.width, rectOff.height);
		UISlicedSprite bgSprite = bgAtlas.GetComponent<UISlicedSprite>();
		// Top-left pivot makes the sprite grow right and down from the origin, which the collider
		// centre below matches: a 200x60 rect gives centre (100, -30).
		bgSprite.pivot = UIWidget.Pivot.TopLeft;
		UIAtlas atlas = null;
		
		// Each call makes its own material, atlas object and sprite list, so buttons never share
		// atlas entries.
		Material mat = new Material(Shader.Find("AL_Base"));
		mat.SetTexture("_MainTex", texture);
		
		GameObject atlasObj = new GameObject();
		atlasObj.name = "ButtonAtlas";
		atlas = atlasObj.AddComponent<UIAtlas>();
		atlas.spriteMaterial = mat;
		atlasObj.transform.parent = buttonBase.transform;

		UIAtlas.Sprite sprOff = new UIAtlas.Sprite();
		sprOff.name = "buttonSpriteOFF";
		// inner equal to outer leaves the sliced sprite with no border region.
		sprOff.outer = new Rect(rectOff.x, rectOff.y, rectOff.width, rectOff.height);
		sprOff.inner = sprOff.outer;
		
		UIAtlas.Sprite sprOn = new UIAtlas.Sprite();
		sprOn.name = "buttonSpriteON";
		sprOn.outer = new Rect(rectOn.x, rectOn.y, rectOn.width, rectOn.height);
		sprOn.inner = sprOn.outer;
		
		// リストに追加
		atlas.spriteList.Add(sprOn);
		// Both states are registered by name; the sprite names set below must match these strings
		// exactly.
		atlas.spriteList.Add(sprOff);

		// アトラス貼り付け
		bgSprite.atlas = atlas;
		bgSprite.spriteName = "buttonSpriteOFF";
		
		// Normal and hover both show the OFF sprite; only the pressed state switches to ON.
		imgButton.normalSprite = "buttonSpriteOFF";
		imgButton.hoverSprite = "buttonSpriteOFF";
		imgButton.pressedSprite = "buttonSpriteON";

		// コライダ
		BoxCollider bc = obj.GetComponent<BoxCollider>();
		// The collider matches the background's width and height, with a depth of 4.
		bc.size = new Vector3(rectOff.width, rectOff.height, 4.0f);
		bc.center = new Vector3(rectOff.width/2, -(rectOff.height/2));

		GameObject text3dObj = new GameObject();
		text3dObj.name = "Text";
		text3dObj.transform.parent = obj.transform;

		AL_TextView textView = text3dObj.AddComponent<AL_TextView>();
		Hashtable label_data = (Hashtable)m_json["buttonLabel"];
		
		textView.defaultFontSize = (int)label_data["fontSize"];

		ArrayList fontOffColor = (ArrayList)label_data["fontOffColor"];
		int r = (int)fontOffColor[0];
		int g = (int)fontOffColor[1];
		int b = (int)fontOffColor[2];
		// JSON colours are 0 to 255 integers; [255,128,0] becomes (1, 0.502, 0).
		Color color = new Color((float)r/255.0f, (float)g/255.0f, (float)b/255.0f);
		textView.defaultColor = Color.white;
		textView.baseColor = color;
		advButton.TextOffColor = color;


		ArrayList fontOnColor = (ArrayList)label_data["fontOnColor"];
		int r2 = (int)fontOnColor[0];
		int g2 = (int)fontOnColor[1];
		int b2 = (int)fontOnColor[2];
		Color onColor = new Color((float)r2/255.0f, (float)g2/255.0f, (float)b2/255.0f);
		advButton.TextOnColor = onColor;

		// fontLength serves as the character limit checked below to pick the two-line label
		// position.
		int fontLen = (int)label_data["fontLength"];
		textView.m_textLineCount = fontLen;
		
		// br picks the two-line y offset: set by any <br> or <BR>, each turned into a newline, or
		// by a length above fontLen counted after that replacement. With fontLen 10, "Go to the
		// station" (17 characters) takes two_posY.
		bool br = false;
		if( text.Contains("<br>") ){
			text = text.Replace("<br>", "\n");
			br = true;
		}
		if( text.Contains("<BR>") ){
			text = text.Replace("<BR>", "\n");
			br = true;
		}
		
		if( text.Length > fontLen ){
			br = true;	// 文字列が長い
		}
		
		int pX = (int)label_data["posX"];
		int pY = (int)label_data["one_posY"];
		if( br ){
			pY = (int)label_data["two_posY"];
		}
		// Layout y grows downward, so it is negated; z of -100 places the label in front along z.
		text3dObj.transform.localPosition = new Vector3(pX, -pY, -100);
		
		// 描画
		textView.drawChara(text);

		// チケットが必要
		GameObject ticketObject = null;
		// The ticket icon's sprites go into this button's atlas; the icon is parented to
		// buttonBase, not to the prefab instance.
		if( ticket )
		{
			ticketObject = createTicketObject(m_json, atlas);
			ticketObject.transform.parent = buttonBase.transform;
		}
		
		// 選択肢
		GameObject choiceObject = null;
		// The choice icon uses the "AlreadyIcon" layout entry and its own sprites in the same
		// atlas.
		if( choice )
		{
			choiceObject = createChoiceObject(m_json, atlas);
			choiceObject.transform.parent = buttonBase.transform;

			Vector3 localPos = choiceObject.transform.localPosition;
			// Keeps the layout x and y and only moves the icon to z -30.
			choiceObject.transform.localPosition = new Vector3(localPos.x, localPos.y, -30);
		}

		// Parenting last keeps the world position set at instantiation.
		obj.transform.parent = buttonBase.transform;

		return buttonBase;
	}

	/// <summary>
	/// 選択肢のオブジェクトを作成する
	/// </summary>
	/// <returns>The choice object.</returns>
	/// <param name="json">Json.</param>
	/// <param name="atlas">Atlas.</param>
	private GameObject createChoiceObject(Hashtable json, UIAtlas atlas)
	{
		// Reads the "AlreadyIcon" entry of the layout JSON.
		return createObject(json, atlas, "AlreadyIcon");
	}

	/// <summary>
	/// チケットのオブジェクトを作成する
	/// </summary>
	/// <returns>The ticket object.</returns>
	/// <param name="json">Json.</param>
	/// <param name="atlas">Atlas.</param>
	private GameObject createTicketObject(Hashtable json, UIAtlas atlas)
	{
		// Reads the "ticketIcon" entry of the layout JSON.
		return createObject(json, atlas, "ticketIcon");
	}

	/// <summary>
	/// オブジェクトを作成する
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="json">Json.</param>
	/// <param name="atlas">Atlas.</param>
	/// <param name="key">Key.</param>
	private GameObject createObject(Hashtable json, UIAtlas atlas, string key)
	{
		// Builds a sprite icon from json[key], registers "<key>OFF" and "<key>ON" in the given
		// atlas and shows the OFF state; key "ticketIcon" gives "ticketIconOFF".
		GameObject obj = new GameObject();
		obj.name = key;
		UISprite sprite = obj.AddComponent<UISprite>();
		
		Rect rectOff = new Rect();
		Hashtable data = (Hashtable)json[key];
		rectOff.x = (int)data["UV_offX"];
		rectOff.y = (int)data["UV_offY"];
		rectOff.width = (int)data["UV_W"];
		rectOff.height = (int)data["UV_H"];
		
		Rect rectOn = new Rect();
		rectOn.x = (int)data["UV_onX"];
		rectOn.y = (int)data["UV_onY"];
		rectOn.width = (int)data["UV_W"];
		rectOn.height = (int)data["UV_H"];
		
		UIAtlas.Sprite sprOff = new UIAtlas.Sprite();
		sprOff.name = key + "OFF";
		sprOff.outer = new Rect(rectOff.x, rectOff.y, rectOff.width, rectOff.height);
		sprOff.inner = sprOff.outer;
		// Sprite names must be unique within the atlas; createButton calls this at most once per
		// key for each new atlas.
		atlas.spriteList.Add(sprOff);
		
		UIAtlas.Sprite sprOn = new UIAtlas.Sprite();
		sprOn.name = key + "ON";
		sprOn.outer = new Rect(rectOn.x, rectOn.y, rectOn.width, rectOn.height);
		sprOn.inner = sprOn.outer;
		atlas.spriteList.Add(sprOn);
		
		sprite.atlas = atlas;
		sprite.spriteName = key + "OFF";

		int posX = (int)data["posX"];
		int posY = (int)data["posY"];
		// Scale is the off rect's pixel size and y is negated, as for the button label.
		obj.transform.localScale = new Vector3(rectOff.width, rectOff.height);
		obj.transform.localPosition = new Vector3(posX, -posY);

		return obj;
	}

	/// <summary>
	/// Listの間隔を取得する
	/// </summary>
	/// <returns>The space.</returns>
	public int getSpace()
	{
		// Reads m_json, so it needs a prior createButton call; the same holds for every get
		// function below.
		Hashtable data = (Hashtable)m_json["base"];
		int space = (int)data["spaceY"];

		return space;
	}

	/// <summary>
	/// ウィンドウサイズを取得する
	/// </summary>
	/// <returns>The size.</returns>
	public Vector2 getSize()
	{
		Hashtable data = (Hashtable)m_json["base"];
		int width = (int)data["width"];
		int height = (int)data["height"];
		
		return new Vector2(width, height);
	}

	/// <summary>
	/// ウィンドウの基準座標を取得する
	/// </summary>
	/// <returns>The center.</returns>
	public Vector2 getCenter()
	{
		Hashtable data = (Hashtable)m_json["base"];
		int x = (int)data["centerX"];
		int y = (int)data["centerY"];
		
		return new Vector2(x, y);
	}

	/// <summary>
	/// ボタンの座標を取得する
	/// </summary>
	/// <returns>The button position.</returns>
	public Vector2 getButtonPos()
	{
		Hashtable data = (Hashtable)m_json["selectButton"];
		int x = (int)data["posX"];
		int y = (int)data["posY"];

		return new Vector2(x, y);
	}

	public Vector2 getButtonSize()
	{
		Hashtable data = (Hashtable)m_json["selectButton"];
		// UV_W and UV_H are the same values that scale the button background.
		int width = (int)data["UV_W"];
		int height = (int)data["UV_H"];
		
		return new Vector2(width, height);
	}

	// Use this for initialization
	private void Start()
	{
		
	}
	
	// Update is called once per frame
	private void Update()
	{
		
	}
}
