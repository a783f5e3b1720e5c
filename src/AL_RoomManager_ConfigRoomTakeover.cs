/*
 * Shows the player's takeover ID in a read-only text field over a framed panel, with one button
 * that sends the ID by mail and one that cancels the takeover through the web API. Awake builds
 * the sprites, buttons and header through init_screen and then opens the scene. OnGUI redraws the
 * ID every frame with GUILayout, inside a screen rect scaled from the 720 x 1280 layout. The ID
 * comes from the saved takeover_key value, which is read once.
 */
using UnityEngine;
public class AL_RoomManager_ConfigRoomTakeover : AL_RoomManager, AL_webapi_UserDataDelegate
{
	public enum STEP
	{
		init_screen,
		name,
		end
	}
	private bool m_multiScreenManager_flag;
	private bool m_multiScreenManager_rectflag;
	private AL_MenuHeader menuHeader;
	private Rect rect1s;
	public GUISkin GUISkin_name;
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	private bool input = true;
	/// <summary>
	/// Starts at name; onButton_name acts only in this step, and only with a non-empty ID and a
	/// hidden keyboard.
	/// </summary>
	private AL_RoomManager_ConfigRoomTakeover.STEP step = AL_RoomManager_ConfigRoomTakeover.STEP.name;
	/// <summary>
	/// Stays empty unless a non-empty saved takeover_key was found.
	/// </summary>
	private string logText1 = string.Empty;
	private bool load_name_first = true;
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
	}
	public void Advance(float ans)
	{
	}
	private void Start()
	{
	}
	private void Awake()
	{
		this.init_screen();
		AL_SceneManager.Instance.open();
	}
	private void Update()
	{
		this.Mode();
	}
	private void Mode()
	{
		AL_RoomManager_ConfigRoomTakeover.STEP currentStep = this.step;
		if (currentStep != AL_RoomManager_ConfigRoomTakeover.STEP.name)
		{
		}
	}
	private void init_screen()
	{
		// OnGUI checks the same flag, so the root is created once, whichever method runs first.
		if (!this.m_multiScreenManager_flag)
		{
			AL_MultipleScreensManager.createRoot(this.m_multiScreenManager);
			this.m_multiScreenManager_flag = true;
		}
		// The saved key is read only on the first call; a null or empty result keeps the current
		// text.
		if (this.load_name_first)
		{
			this.load_name_first = false;
			string text = AL_SaveLoadManager.load_string("takeover_key");
			if (text != null)
			{
				if (text.Length > 0)
				{
					this.logText1 = text;
				}
			}
		}
		AL_UISprite sprite;
		Texture bgTexture = Resources.Load("Common/commonBG") as Texture;
		GameObject bgObject = AL_RoomManager.loadSimpleSprite(bgTexture, new Rect(0f, 0f, 720f, 1280f));
		sprite = bgObject.GetComponent<AL_UISprite>();
		sprite.setPos(0f, 0f);
		sprite.setScale(1f);
		sprite.setPosZ(30f);
		bgObject.name = "bg";
		this.m_multiScreenManager.setParent(bgObject);
		Texture baseTexture = Resources.Load("ConfigRoom/configTakeover") as Texture;
		GameObject baseObject = AL_RoomManager.loadSimpleSprite(baseTexture, new Rect(0f, 0f, 678f, 930f));
		sprite = baseObject.GetComponent<AL_UISprite>();
		sprite.setPos(23f, -122f);
		sprite.setScale(1f);
		sprite.setPosZ(29f);
		baseObject.name = "base";
		this.m_multiScreenManager.setParent(baseObject);
		GameObject headerObject = this.createHeader("データ引き継ぎ");
		// Both buttons are cut from the panel texture below its 930 rows, each image 80 rows tall:
		// hikitugi uses 930 and 1010, cancel uses 1090 and 1170.
		GameObject hikitugiButton = AL_RoomManager.createButton(baseTexture, new Rect(0f, 930f, 480f, 80f), new Rect(0f, 1010f, 480f, 80f), base.gameObject, "onButton_hikitugi");
		hikitugiButton.transform.localPosition = new Vector3(124f, -504f, 0f);
		AL_UIImageButton imageButton = hikitugiButton.GetComponent<AL_UIImageButton>();
		this.m_multiScreenManager.setParent(hikitugiButton);
		GameObject cancelButton = AL_RoomManager.createButton(baseTexture, new Rect(0f, 1090f, 480f, 80f), new Rect(0f, 1170f, 480f, 80f), base.gameObject, "onButton_cancel");
		cancelButton.transform.localPosition = new Vector3(124f, -724f, 0f);
		imageButton = cancelButton.GetComponent<AL_UIImageButton>();
		this.m_multiScreenManager.setParent(cancelButton);
	}
	private void OnPopupButtonPressed_namesend(AL_Popup popup, int index)
	{
		UnityEngine.Object.Destroy(popup.gameObject);
		if (!TouchScreenKeyboard.visible)
		{
		}
	}
	private GameObject createHeader(string title)
	{
		GameObject headerObject = new GameObject("menuHeader");
		this.m_multiScreenManager.setParent(headerObject);
		this.menuHeader = headerObject.AddComponent<AL_MenuHeader>();
		headerObject.transform.localScale = new Vector3(1f, 1f, 1f);
		headerObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.menuHeader.enableLeftButton = false;
		this.menuHeader.title = title;
		return headerObject;
	}
	private void OnGUI()
	{
		GUI.skin = this.GUISkin_name;
		if (!this.m_multiScreenManager_flag)
		{
			AL_MultipleScreensManager.createRoot(this.m_multiScreenManager);
			this.m_multiScreenManager_flag = true;
		}
		// Once onButton_name clears input, every later frame unfocuses the GUI window.
		if (!this.input)
		{
			GUI.UnfocusWindow();
		}
		// With GUI disabled the field shows the ID but cannot be edited. GUI is re-enabled
		// afterwards so that nothing drawn later stays disabled.
		GUI.enabled = false;
		if (!this.m_multiScreenManager_rectflag)
		{
			Rect rect = new Rect(84f, 282f, 552f, 38f);
			this.rect1s = this.TextAria_Rect(rect, this.m_multiScreenManager.screenScale);
		}
		this.logText1 = this.TextAria(this.logText1, this.rect1s, this.m_multiScreenManager.screenScale);
		GUI.enabled = true;
	}
	/// <summary>
	/// Maps a rect from the 720 x 1280 design space to screen pixels by multiplying every value by
	/// scale and shifting x to center the scaled width. For example, scale 1.5 on a 1200-wide
	/// screen gives an offset of (1200 - 1080) / 2 = 60, so x 84 becomes 186 and y 282 becomes 423.
	/// </summary>
	private Rect TextAria_Rect(Rect rect, float scale)
	{
		float screenWidth = 720f * scale;
		float screenHeight = 1280f * scale;
		float x = rect.x * scale;
		float y = rect.y * scale;
		float width = rect.width * scale;
		float height = rect.height * scale;
		float offsetX = ((float)Screen.width - screenWidth) / 2f;
		return new Rect(x + offsetX, y, width, height);
	}
	private string TextAria(string text, Rect rect, float scale)
	{
		GUIStyle style = new GUIStyle();
		style.normal.textColor = Color.black;
		double fontScale = (double)(scale * 0.93f);
		// The font grows with the square of the scale: scale 1 gives 25 × 0.8649 + 10 = 31.6,
		// which is truncated to 31.
		style.fontSize = (int)(25.0 * (fontScale * fontScale) + 10.0);
		GUILayout.BeginArea(rect);
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		// Holds at most 16 characters; the flexible spaces around it center the field inside the
		// area.
		string result = GUILayout.TextArea(text, 16, style, new GUILayoutOption[]
		{
			GUILayout.Width(rect.width),
			GUILayout.ExpandHeight(false)
		});
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
		// Line breaks are stripped so the returned ID stays on one line.
		result = result.Replace("\n", string.Empty);
		result = result.Replace("\r", string.Empty);
		return result;
	}
	public void onButton_name()
	{
		if (this.step == AL_RoomManager_ConfigRoomTakeover.STEP.name && this.logText1.Length > 0 && !TouchScreenKeyboard.visible)
		{
			this.input = false;
			AL_SoundManager.Instance.playOK();
		}
	}
	public void onButton_hikitugi()
	{
		string url = "mailto:?subject=" + WWW.EscapeURL(string.Format("【{0}】++引き継ぎIDについて)+", "プリズンプリンス")) + "&body=" + WWW.EscapeURL("メールの宛先に「引き継ぎ先の端末で閲覧可能なメールアドレス」を入力し送信してください。\n\n引き継ぎID：\n") + this.logText1 + WWW.EscapeURL("\n\n※IDを忘れてしまうとデータ引き継ぎは出来ません。アプリを削除する前に必ず送信したメールが受け取れている事を確認ください。");
		Application.OpenURL(url);
	}
	public void onButton_cancel()
	{
		// Sets the cancel_takeover command text first, then calls CommandAction on the same
		// singleton.
		AL_webapi_Command.Instance.setCommand("executionAPI(methods/cancel_takeover)");
		AL_webapi_Command.Instance.CommandAction();
	}
}
