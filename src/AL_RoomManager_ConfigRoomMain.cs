/*
 * Builds the settings menu: a header, a background, and a vertical scroll view of image buttons
 * whose images and labels are cut from one texture. The room type read from scene data decides
 * which buttons appear. SIMPLE shows only volume and text speed, enables a back button and locks
 * scrolling. NORMAL adds seven more entries and the tab bar. Each button gets this object as
 * target and a text equal to one of the handler methods at the end. Those handlers play the OK
 * sound and move to another scene, several of them after storing scene data that the next room
 * reads.
 */
using UnityEngine;
public class AL_RoomManager_ConfigRoomMain : AL_RoomManager
{
	private AL_MenuHeader m_menuHeaderComp;
	private AL_6Tab m_6TabComp;
	/// <summary>
	/// Read once in Start. It decides which buttons exist, whether the header's back button is
	/// enabled and whether scrolling is allowed.
	/// </summary>
	private AL_SceneManager.eCONFIG_TYPE m_type;
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	private void OnDestroy()
	{
		this.m_multiScreenManager = null;
		this.m_menuHeaderComp = null;
		this.m_6TabComp = null;
	}
	private void Awake()
	{
		AL_MultipleScreensManager.createRoot(this.m_multiScreenManager);
	}
	private void Start()
	{
		this.m_type = (AL_SceneManager.eCONFIG_TYPE)((int)AL_SceneManager.Instance.getNextSceneDataNum("KEY_WEBVIEWROOM_TYPE_MAIL"));
		// A stored -1 falls back to NORMAL. Any other unmatched value gets only the volume and
		// text-speed buttons and no back button.
		if (this.m_type == (AL_SceneManager.eCONFIG_TYPE)(-1))
		{
			this.m_type = AL_SceneManager.eCONFIG_TYPE.CONFIG_ROOM_TYPE_NORMAL;
		}
		GameObject headerObject = new GameObject("menuHeader");
		this.m_menuHeaderComp = headerObject.AddComponent<AL_MenuHeader>();
		this.m_menuHeaderComp.enableLeftButton = false;
		if (this.m_type == AL_SceneManager.eCONFIG_TYPE.CONFIG_ROOM_TYPE_SIMPLE)
		{
			this.m_menuHeaderComp.enableLeftButton = true;
			this.m_menuHeaderComp.onLeftButtonPressed = new AL_MenuHeader.pressedFunc(this.pressedHeaderBackButton);
		}
		this.m_menuHeaderComp.title = "設定";
		headerObject.transform.localScale = new Vector3(1f, 1f, 1f);
		headerObject.transform.localPosition = new Vector3(0f, 0f, -100f);
		this.m_multiScreenManager.setParent(headerObject);
		GameObject scrollViewObject = new GameObject("ScrollView");
		AL_ScrollView scrollView = scrollViewObject.AddComponent<AL_ScrollView>();
		scrollView.position = new Vector2(0f, -92f);
		// The contents are 92 + 112 shorter than the virtual screen, and the frame is reduced
		// further by extra4SHeight, so the contents overflow the frame by exactly that amount. For
		// example, vScreenHeight 1280 gives contents of 1076 and a frame of 1076 - extra4SHeight.
		scrollView.frameSize = new Vector2((float)AL_Screen.vScreenWidth, (float)(AL_Screen.vScreenHeight - 112 - 92) - AL_Screen.extra4SHeight);
		scrollView.contentsSize = new Vector2((float)AL_Screen.vScreenWidth, (float)(AL_Screen.vScreenHeight - 92 - 112));
		if (this.m_type == AL_SceneManager.eCONFIG_TYPE.CONFIG_ROOM_TYPE_SIMPLE)
		{
			scrollView.scrollEnable = false;
		}
		// Scrolling stays enabled only on a 4S display and only when the type is not SIMPLE.
		if (!AL_Screen.Is4SDisplay)
		{
			scrollView.scrollEnable = false;
		}
		scrollView.direction = AL_ScrollView.ScrollDirection.Y;
		scrollView.maxPerLine = 1;
		scrollView.depth = -10f;
		this.m_multiScreenManager.setParent(scrollViewObject);
		Texture mainTexture = Resources.Load("ConfigRoom/configMain") as Texture;
		Texture bgTexture = Resources.Load("Common/commonBG") as Texture;
		GameObject bgObject = AL_RoomManager.loadSimpleSprite(bgTexture, new Rect(0f, 0f, 720f, 1280f));
		AL_UISprite bgSprite = bgObject.GetComponent<AL_UISprite>();
		bgSprite.setPos(0f, 0f);
		bgSprite.setPosZ(30f);
		bgObject.name = "bg";
		this.m_multiScreenManager.setParent(bgObject);
		// Each button style has a normal image and an over image that starts one row after the
		// normal one ends. For example, wide normal covers rows 0-117 and wide over starts at 119.
		Rect wideRect = new Rect(270f, 0f, 678f, 118f);
		Rect wideRectOver = new Rect(270f, 119f, 678f, 118f);
		Rect normalRect = new Rect(270f, 238f, 678f, 104f);
		Rect normalRectOver = new Rect(270f, 343f, 678f, 104f);
		Rect tallRect = new Rect(270f, 448f, 678f, 120f);
		Rect tallRectOver = new Rect(270f, 569f, 678f, 120f);
		// The wide style places its label at -47, 14 units lower than the -33 used by the normal
		// and tall styles.
		int wideLabelX = 63;
		int wideLabelY = -47;
		int normalLabelX = 63;
		int normalLabelY = -33;
		int tallLabelX = 63;
		int tallLabelY = -33;
		int labelZ = -10;
		int labelWidth = 260;
		int labelHeight = 40;
		GameObject volumeButton = AL_RoomManager.createButton(mainTexture, wideRect, wideRectOver, base.gameObject, "buttonVolume");
		scrollView.addObject(volumeButton);
		// Every entry is both added to the scroll view's contents and registered with
		// setScrollActiveButton.
		scrollView.setScrollActiveButton(volumeButton);
		// Buttons stack edge to edge: each y is the previous y minus the previous height, so text
		// speed sits at -30 - 118 = -148. In NORMAL the only gap is 26 units before mail (-252 -
		// 120 = -372, while mail is at -398).
		volumeButton.transform.localPosition = new Vector3(23f, -30f);
		// Labels are 260 x 40 cells stacked at the left edge of the texture, 41 rows apart (0, 41,
		// 82, ...). Each is parented to its button so it scrolls with it.
		GameObject volumeLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 0f, (float)labelWidth, (float)labelHeight));
		volumeLabel.transform.parent = volumeButton.transform;
		volumeLabel.GetComponent<AL_UISprite>().setPos((float)wideLabelX, (float)wideLabelY);
		volumeLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
		Rect position = normalRect;
		Rect rollover = normalRectOver;
		// SIMPLE draws text speed in the taller style, but its label still uses the normal-style
		// offsets.
		if (this.m_type == AL_SceneManager.eCONFIG_TYPE.CONFIG_ROOM_TYPE_SIMPLE)
		{
			position = tallRect;
			rollover = tallRectOver;
		}
		GameObject textSpeedButton = AL_RoomManager.createButton(mainTexture, position, rollover, base.gameObject, "buttonTextSpeed");
		scrollView.addObject(textSpeedButton);
		scrollView.setScrollActiveButton(textSpeedButton);
		textSpeedButton.transform.localPosition = new Vector3(23f, -148f);
		GameObject textSpeedLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 41f, (float)labelWidth, (float)labelHeight));
		textSpeedLabel.transform.parent = textSpeedButton.transform;
		textSpeedLabel.GetComponent<AL_UISprite>().setPos((float)normalLabelX, (float)normalLabelY);
		textSpeedLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
		if (this.m_type == AL_SceneManager.eCONFIG_TYPE.CONFIG_ROOM_TYPE_NORMAL)
		{
			GameObject playerNameButton = AL_RoomManager.createButton(mainTexture, tallRect, tallRectOver, base.gameObject, "buttonPlayerName");
			scrollView.addObject(playerNameButton);
			scrollView.setScrollActiveButton(playerNameButton);
			playerNameButton.transform.localPosition = new Vector3(23f, -252f);
			GameObject playerNameLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 82f, (float)labelWidth, (float)labelHeight));
			playerNameLabel.transform.parent = playerNameButton.transform;
			playerNameLabel.GetComponent<AL_UISprite>().setPos((float)tallLabelX, (float)tallLabelY);
			playerNameLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
			GameObject mailButton = AL_RoomManager.createButton(mainTexture, wideRect, wideRectOver, base.gameObject, "buttonMail");
			scrollView.addObject(mailButton);
			scrollView.setScrollActiveButton(mailButton);
			mailButton.transform.localPosition = new Vector3(23f, -398f);
			GameObject mailLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 123f, (float)labelWidth, (float)labelHeight));
			mailLabel.transform.parent = mailButton.transform;
			mailLabel.GetComponent<AL_UISprite>().setPos((float)wideLabelX, (float)wideLabelY);
			mailLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
			GameObject dataButton = AL_RoomManager.createButton(mainTexture, normalRect, normalRectOver, base.gameObject, "buttonData");
			scrollView.addObject(dataButton);
			scrollView.setScrollActiveButton(dataButton);
			dataButton.transform.localPosition = new Vector3(23f, -516f);
			GameObject dataLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 164f, (float)labelWidth, (float)labelHeight));
			dataLabel.transform.parent = dataButton.transform;
			dataLabel.GetComponent<AL_UISprite>().setPos((float)normalLabelX, (float)normalLabelY);
			dataLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
			GameObject copyButton = AL_RoomManager.createButton(mainTexture, normalRect, normalRectOver, base.gameObject, "buttonCopy");
			scrollView.setScrollActiveButton(copyButton);
			scrollView.addObject(copyButton);
			copyButton.transform.localPosition = new Vector3(23f, -620f);
			GameObject copyLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 205f, (float)labelWidth, (float)labelHeight));
			copyLabel.transform.parent = copyButton.transform;
			copyLabel.GetComponent<AL_UISprite>().setPos((float)normalLabelX, (float)normalLabelY);
			copyLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
			GameObject kiyakuButton = AL_RoomManager.createButton(mainTexture, normalRect, normalRectOver, base.gameObject, "buttonKiyaku");
			scrollView.addObject(kiyakuButton);
			scrollView.setScrollActiveButton(kiyakuButton);
			kiyakuButton.transform.localPosition = new Vector3(23f, -724f);
			GameObject kiyakuLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 246f, (float)labelWidth, (float)labelHeight));
			kiyakuLabel.transform.parent = kiyakuButton.transform;
			kiyakuLabel.GetComponent<AL_UISprite>().setPos((float)normalLabelX, (float)normalLabelY);
			kiyakuLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
			GameObject toiawaseButton = AL_RoomManager.createButton(mainTexture, normalRect, normalRectOver, base.gameObject, "buttonToiawase");
			scrollView.addObject(toiawaseButton);
			scrollView.setScrollActiveButton(toiawaseButton);
			toiawaseButton.transform.localPosition = new Vector3(23f, -828f);
			GameObject toiawaseLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 287f, (float)labelWidth, (float)labelHeight));
			toiawaseLabel.transform.parent = toiawaseButton.transform;
			toiawaseLabel.GetComponent<AL_UISprite>().setPos((float)normalLabelX, (float)normalLabelY);
			toiawaseLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
			GameObject helpButton = AL_RoomManager.createButton(mainTexture, tallRect, tallRectOver, base.gameObject, "buttonHelp");
			scrollView.addObject(helpButton);
			scrollView.setScrollActiveButton(helpButton);
			helpButton.transform.localPosition = new Vector3(23f, -932f);
			GameObject helpLabel = AL_RoomManager.loadSimpleSprite(mainTexture, new Rect(0f, 328f, (float)labelWidth, (float)labelHeight));
			helpLabel.transform.parent = helpButton.transform;
			helpLabel.GetComponent<AL_UISprite>().setPos((float)normalLabelX, (float)normalLabelY);
			helpLabel.GetComponent<AL_UISprite>().setPosZ((float)labelZ);
			GameObject tabObject = new GameObject("6Tab");
			this.m_6TabComp = tabObject.AddComponent<AL_6Tab>();
			// Places the tab bar so its bottom meets the bottom of the usable screen: y =
			// -(vScreenHeight - extra4SHeight - height). For example, 1280, 0 and a height of 100
			// give -1180.
			tabObject.transform.localPosition = new Vector3(0f, -((float)AL_Screen.vScreenHeight - AL_Screen.extra4SHeight - this.m_6TabComp.height), -500f);
			this.m_multiScreenManager.setParent(tabObject);
		}
		// Reached for every room type, after all objects exist.
		AL_SceneManager.Instance.open();
	}
	private void Update()
	{
	}
	private void pressedHeaderBackButton()
	{
		// Clears the key that Start reads the room type from, and sets LoadFlg before moving to
		// Scene_AdventureMain.
		AL_SceneManager.Instance.clearSceneData("KEY_WEBVIEWROOM_TYPE_MAIL");
		AL_SceneManager.Instance.setSceneData("LoadFlg", true);
		AL_SceneManager.Instance.nextScene("Scene_AdventureMain", false);
	}
	private void buttonVolume()
	{
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.nextScene("Scene_ConfigRoomVolume");
	}
	private void buttonTextSpeed()
	{
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.nextScene("Scene_ConfigRoomTextSpeed");
	}
	private void buttonPlayerName()
	{
		AL_SoundManager.Instance.playOK();
		// Stores the reset marker under KEY_STARTROOMNAME for the name room to read.
		AL_SceneManager.Instance.setSceneData("KEY_STARTROOMNAME", "KEY_STARTROOMNAME_RESET");
		AL_SceneManager.Instance.nextScene("Scene_StartRoomName");
	}
	private void buttonMail()
	{
		AL_SoundManager.Instance.playOK();
		Application.OpenURL("http://www.game-site.example/");
	}
	private void buttonData()
	{
		AL_SoundManager.Instance.playOK();
		// The web view room's content is selected by the string stored under KEY_WEBVIEWROOM_TYPE.
		// Transfer, information and help differ only in that value.
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_TRANSFER");
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}
	private void buttonCopy()
	{
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_CONFIG_KIYAKU_ROOM_TYPE", AL_SceneManager.eCONFIG_KIYAKU_TYPE.CONFIG_KIYAKU_ROOM_TYPE_COPY);
		AL_SceneManager.Instance.nextScene("Scene_ConfigRoomKiyaku");
	}
	private void buttonKiyaku()
	{
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_CONFIG_KIYAKU_ROOM_TYPE", AL_SceneManager.eCONFIG_KIYAKU_TYPE.CONFIG_KIYAKU_TYPE_KIYAKU);
		AL_SceneManager.Instance.nextScene("Scene_ConfigRoomKiyaku");
	}
	private void buttonToiawase()
	{
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_INFORMATION");
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}
	private void buttonHelp()
	{
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_HELP");
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}
}
