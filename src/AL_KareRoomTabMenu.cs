/*
 * Builds a three-tab strip for scenario, DETO and communication under a multi-screen manager, and
 * reports tab changes to a delegate. create() must run after MultiScreenManager is set, and every
 * tab selection calls m_delegate, so Delegate must be set before the first tap. Each tab is two
 * sprites from one texture at the same screen spot, an active one at z 790 and a non-active one at
 * z 780; only the non-active sprite carries a button. Selecting a tab hides its non-active sprite
 * so the active one shows there, shows the other two non-active sprites again, and records the
 * type. Communication is selected by a tap, by setActiveTab, or by a successful web API callback.
 */
using UnityEngine;

public class AL_KareRoomTabMenu : MonoBehaviour, AL_webapi_UserDataDelegate {

	// タブメニュのタイプ
	public enum TAB_TYPE {
        SCENARIO,
        DETO,
		COMMUNICATION,
	}

	private const string ROOT_PATH = "KareRoom/Texture/kareRoom_tab";

	/// <summary>
	/// Serves as the background height, the y of the non-active button row in the texture, and the
	/// value returned by getHeight.
	/// </summary>
	public const int TAB_BASE_HEIGHT 	= 92;
	private const int TAB_BASE_W		= 234;
	private const int TAB_BASE_H		= 76;

	/// <summary>
	/// Each tab's active and non-active sprites share a position and differ only in z, so a tab's
	/// look is chosen by which non-active sprite is shown.
	/// </summary>
	private const int ACTIVE_Z			= 790;
	private const int NON_ACTIVE_Z		= 780;
	private const int BASE_Z			= 800;

	/// <summary>
	/// Holds SCENARIO, the enum's zero value, until a tab is first selected.
	/// </summary>
	private TAB_TYPE m_tabType;
	private AL_MultipleScreensManager m_multiScreenManager;
	private AL_KareRoomTabMenuDelegate m_delegate;
	private string m_gameKey = string.Empty;
	private string m_characterKey = string.Empty;

	// ボタン
	private GameObject m_tabMenuScenarioActive;
	private GameObject m_tabMenuScenarioNonActive;
	
	private GameObject m_tabMenuDetoActive;
	private GameObject m_tabMenuDetoNonActive;

	private GameObject m_tabMenuComuActive;
	private GameObject m_tabMenuComuNonActive;

	private void OnDestroy() {
		m_multiScreenManager = null;
		m_delegate = null;
		m_tabMenuScenarioActive = null;
		m_tabMenuScenarioNonActive = null;
		m_tabMenuDetoActive = null;
		m_tabMenuDetoNonActive = null;
		m_tabMenuComuActive = null;
		m_tabMenuComuNonActive = null;
	}

	////////////////////////////////////////////////////////////////////////
	public AL_MultipleScreensManager MultiScreenManager { set { m_multiScreenManager = value; } }
	public AL_KareRoomTabMenuDelegate Delegate { get { return m_delegate; } set { m_delegate = value; } }
	public string GameKey { set { m_gameKey = value; } }
	public string CharacterKey { set { m_characterKey = value; } }

	////////////////////////////////////////////////////////////////////////
	
	// Use this for initialization
	void Start () {
	}
	
	////////////////////////////////////////////////////////////////////////
	public void create() {
		// The strip's root sits under the manager's parent and is shifted down by half the height,
		// to y -46.
		GameObject base_menu = new GameObject("TAB_MENU_BASE");
		m_multiScreenManager.setParent(base_menu);
		base_menu.transform.localPosition = new Vector3(0, -TAB_BASE_HEIGHT/2, 0);

		// 背景
		GameObject toyBase		= AL_RoomManager.loadSimpleSprite(ROOT_PATH, new Rect(0, 0, 720, 92));
		toyBase.name 			= "TabMenuBack";
		AL_UISprite toyBaseLogic 	= toyBase.GetComponent<AL_UISprite>();
		toyBaseLogic.setPos(0, -TAB_BASE_HEIGHT);
		toyBaseLogic.setPosZ(BASE_Z);
		
		toyBase.transform.parent = base_menu.transform;

		//////////////////////
		// シナリオボタン_ON
		m_tabMenuScenarioActive = AL_RoomManager.loadSimpleSprite(ROOT_PATH, 
		                                                          new Rect(0, TAB_BASE_HEIGHT + TAB_BASE_H, TAB_BASE_W, TAB_BASE_H));
		m_tabMenuScenarioActive.name = "ScenarioActive";
		AL_UISprite activeMenuLogic 	= m_tabMenuScenarioActive.GetComponent<AL_UISprite>();
		activeMenuLogic.setPos( 8, -TAB_BASE_HEIGHT - 10);
		activeMenuLogic.setPosZ(ACTIVE_Z);
		m_tabMenuScenarioActive.transform.parent = base_menu.transform;
		
		// シナリオボタン_OFF
		m_tabMenuScenarioNonActive = AL_RoomManager.loadSimpleSprite(ROOT_PATH, 
		                                                             new Rect(0, TAB_BASE_HEIGHT, TAB_BASE_W, TAB_BASE_H));
		m_tabMenuScenarioNonActive.name = "ScenarioNonActive";
		AL_UISprite activeNonMenuLogic 	= m_tabMenuScenarioNonActive.GetComponent<AL_UISprite>();
		activeNonMenuLogic.setPos( 8, -TAB_BASE_HEIGHT - 10);
		activeNonMenuLogic.setPosZ(NON_ACTIVE_Z);
		m_tabMenuScenarioNonActive.transform.parent = base_menu.transform;
		// Only the non-active sprite gets a button, so a selected tab, whose non-active sprite and
		// its child collider are hidden, cannot be tapped again.
		addButtonComponent(m_tabMenuScenarioNonActive, "ScenarioTap");

		//////////////////////
		// デトボタン_ON
		m_tabMenuDetoActive = AL_RoomManager.loadSimpleSprite(ROOT_PATH, 
		                                                      new Rect(TAB_BASE_W, TAB_BASE_HEIGHT + TAB_BASE_H, TAB_BASE_W, TAB_BASE_H));
		m_tabMenuDetoActive.name = "DetoActive";
		AL_UISprite detoMenuLogic 	= m_tabMenuDetoActive.GetComponent<AL_UISprite>();
		// Screen columns are 238 apart, 4 more than the 234-wide texture cells, so DETO sits at
		// 246 and communication at 482.
		detoMenuLogic.setPos(8 + 238, -TAB_BASE_HEIGHT - 10);
		detoMenuLogic.setPosZ(ACTIVE_Z);
		m_tabMenuDetoActive.transform.parent = base_menu.transform;
		
		// デトボタン_OFF
		m_tabMenuDetoNonActive = AL_RoomManager.loadSimpleSprite(ROOT_PATH, 
		                                                         new Rect(TAB_BASE_W, TAB_BASE_HEIGHT, TAB_BASE_W, TAB_BASE_H));
		m_tabMenuDetoNonActive.name = "DetoNonActive";
		AL_UISprite detoNonMenuLogic 	= m_tabMenuDetoNonActive.GetComponent<AL_UISprite>();
		detoNonMenuLogic.setPos( 246, -TAB_BASE_HEIGHT - 10);
		detoNonMenuLogic.setPosZ(NON_ACTIVE_Z);
		m_tabMenuDetoNonActive.transform.parent = base_menu.transform;
		addButtonComponent(m_tabMenuDetoNonActive, "DetoTap");

		//////////////////////
		// 通信ボタン_ON
		m_tabMenuComuActive = AL_RoomManager.loadSimpleSprite(ROOT_PATH, 
		                                                      new Rect(TAB_BASE_W * 2, TAB_BASE_HEIGHT + TAB_BASE_H, TAB_BASE_W, TAB_BASE_H));
		m_tabMenuComuActive.name = "ComuActive";
		AL_UISprite comuMenuLogic 	= m_tabMenuComuActive.GetComponent<AL_UISprite>();
		comuMenuLogic.setPos(8 + 474, -TAB_BASE_HEIGHT - 10);
		comuMenuLogic.setPosZ(ACTIVE_Z);
		m_tabMenuComuActive.transform.parent = base_menu.transform;
		
		// 通信ボタン_OFF
		m_tabMenuComuNonActive = AL_RoomManager.loadSimpleSprite(ROOT_PATH, 
		                                                         new Rect(TAB_BASE_W * 2, TAB_BASE_HEIGHT, TAB_BASE_W, TAB_BASE_H));
		m_tabMenuComuNonActive.name = "ComuNonActive";
		AL_UISprite comuNonMenuLogic 	= m_tabMenuComuNonActive.GetComponent<AL_UISprite>();
		comuNonMenuLogic.setPos( 8 + 474, -TAB_BASE_HEIGHT - 10);
		comuNonMenuLogic.setPosZ(NON_ACTIVE_Z);
		m_tabMenuComuNonActive.transform.parent = base_menu.transform;
		addButtonComponent(m_tabMenuComuNonActive, "ComuTap");
	}

	////////////////////////////////////////////////////////////////////////
	// Update is called once per frame
	void Update () {
	}

	////////////////////////////////////////////////////////////////////////
	public float getHeight() {
		return TAB_BASE_HEIGHT;
	}

	public TAB_TYPE getNowTabType() {
		return m_tabType;
	}

	////////////////////////////////////////////////////////////////////////
	private void ScenarioTap(){
		// The button message calls the parameterless overload, which always plays the OK sound.
		ScenarioTap(true);
	}
	private void ScenarioTap(bool seflg){
		if(seflg){
			AL_SoundManager.Instance.playOK();
		}

		// 念のためボイスストップ
		AL_SoundManager.Instance.stopVoice();

		
		m_tabMenuScenarioNonActive.SetActive(false);
		m_tabMenuDetoNonActive.SetActive(true);
		m_tabMenuComuNonActive.SetActive(true);
		m_tabType = TAB_TYPE.SCENARIO;

		// The delegate is called after the sprites and m_tabType are updated, so getNowTabType
		// already returns the new tab inside the callback.
		m_delegate.onTabTap(TAB_TYPE.SCENARIO);
	}
	
	private void DetoTap() {
		DetoTap (true);
	}
	private void DetoTap(bool seflg){
		if(seflg){
			AL_SoundManager.Instance.playOK();
		}

		// 念のためボイスストップ
		AL_SoundManager.Instance.stopVoice();
		
		m_tabMenuScenarioNonActive.SetActive(true);
		m_tabMenuDetoNonActive.SetActive(false);
		m_tabMenuComuNonActive.SetActive(true);
		m_tabType = TAB_TYPE.DETO;

		m_delegate.onTabTap(TAB_TYPE.DETO);
	}

	/// <summary>
	/// A communication tap plays the OK sound but, unlike the other tabs, does not stop the voice.
	/// </summary>
	private void ComuTap(){
		AL_SoundManager.Instance.playOK();
		comuActive ();
	}

	////////////////////////////////////////////////////////////////////////
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag) {
		GlobalDebugLog.Instance.error("API END!!!! : " + error_code);
		GlobalDebugLog.Instance.error(""+s.url);
		if (error_code == 0) {
			AL_webapi_Command.Instance.CommandActionCheck();
			if(download_flag){
				return;
			}
			comuActive();
		}
	}

	/// <summary>
	/// Used by ComuTap, Complete and setActiveTab; it plays no sound itself.
	/// </summary>
	private void comuActive() {
		m_tabMenuScenarioNonActive.SetActive(true);
		m_tabMenuDetoNonActive.SetActive(true);
		m_tabMenuComuNonActive.SetActive(false);
		m_tabType = TAB_TYPE.COMMUNICATION;
		
		m_delegate.onTabTap(TAB_TYPE.COMMUNICATION);
	}

	/// <summary>
	/// Selects a tab from code: scenario and DETO pass false so no OK sound plays, and
	/// communication never plays one here. Values outside the three cases are ignored.
	/// </summary>
	public void setActiveTab(TAB_TYPE type) {
		switch (type) {
			case TAB_TYPE.COMMUNICATION:
				comuActive();
				break;
			case TAB_TYPE.SCENARIO:
				ScenarioTap(false);
				break;
			case TAB_TYPE.DETO:
				DetoTap(false);
				break;
		}
	}

	////////////////////////////////////////////////////////////////////////
	private void addButtonComponent(GameObject obj, string functionName) {
		// Adds a child "button" object with z scale 0, which flattens the collider placed under
		// it.
		GameObject areaObj = new GameObject("button");
		areaObj.transform.parent = obj.transform;
		areaObj.transform.localPosition = Vector3.zero;
		areaObj.transform.localScale = new Vector3(1, 1, 0);
		
		// コライダーを加える
		BoxCollider col = areaObj.AddComponent<BoxCollider>();
		col.isTrigger = true;
		// A unit box offset by half its size covers local x 0 to 1 and y -1 to 0, the area right
		// of and below the sprite's origin.
		col.center = new Vector3(0.5f, -0.5f, 0);
		col.size = new Vector3(1, 1, 1);
		
		// UIButtonMessageを加える
		UIButtonMessage buttonMessage = areaObj.AddComponent<UIButtonMessage>();
		// On release, UIButtonMessage calls the method named functionName on this object, which is
		// how the private tap handlers are reached.
		buttonMessage.target = gameObject;
		buttonMessage.functionName = functionName;
		buttonMessage.trigger = UIButtonMessage.Trigger.OnRelease;
	}

}
