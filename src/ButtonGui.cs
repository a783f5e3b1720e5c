/*
 * Debug menu component: OnGUI shows the current web and API base URLs and stacks three buttons
 * that change scene or run a command string. Start builds the multi-screen root and a webview,
 * opens the scene manager and then applies base URLs saved in PlayerPrefs.
 */
using UnityEngine;

public class ButtonGui : MonoBehaviour,AL_webapi_UserDataDelegate {
	AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	
    void OnGUI(){
		// Each button is a tenth of the screen tall. The division is done on ints, so a 1925-pixel
		// screen gives 192.
		float h = Screen.height / 10;
		float y = 50;
		GUI.TextArea(new Rect(10, 0, 700, 25), " Ver :0.2014_0702_001_" + AL_webapi_url.url_web);
		GUI.TextArea(new Rect(10, 25, 700, 25), " api " + AL_webapi_url.url_api);
		if(GUI.Button(new Rect(10, y, 200, h), "START ROOM"))
		{
			AL_SceneManager.Instance.nextScene("Scene_StartRoomTest");
		}
		y+=h;
		if(GUI.Button(new Rect(10, y, 200, h), "BACK")){
			AL_SceneManager.Instance.backScene();	
		}
		y+=h;
		if(GUI.Button(new Rect(10, y, 200, h), "WORK")){
			// setCommand stores the command text and CommandAction then runs it, so these two
			// calls must stay in this order.
			AL_SceneManager.Instance.setSceneData("LoadFlg", false);
			AL_webapi_Command.Instance.setCommand("playScenario(work."+AL_Global.GAME_KEY+".52ae73949c40d)");
			AL_webapi_Command.Instance.CommandAction();
		}
    }
	
	// Use this for initialization
	void Start () {
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
		
		var url = "";
		// The webview is created with an empty URL in a 1x1 rectangle placed off-screen.
		Rect r = new Rect(-100,-100,1,1);
		AL_Webview webview = new AL_Webview();
		GameObject obj = webview.Create(url,r, m_multiScreenManager.screenScale);
		AL_SceneManager.Instance.open();
		
		// Saved URLs are applied only after the webview and scene manager have been set up.
		string appname = PlayerPrefs.GetString("APP_SERVER_WEB_URL");
		if(appname != null){
			AL_webapi_url.setAppName_web(appname);
		}
		appname = PlayerPrefs.GetString("APP_SERVER_API_URL");
		if(appname != null){
			AL_webapi_url.setAppName_api(appname);
		}
	}
	
	void test(){
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
	}
}
