using UnityEngine;


public class AL_RoomManager_MailTop : AL_RoomManager, AL_WebViewDelegate, AL_webapi_UserDataDelegate {
    
    private AL_MyRoomSystem m_myRoomSystem = null;
	
	//------
	private AL_Webview m_webView = null;
	
	private Rect m_rect;
	
	private AL_CurrencyBar currencyBarCompo;
	
	//----
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	//----
	
	private void Awake(){
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
        m_myRoomSystem = AL_MyRoomSystem.initSystem(m_multiScreenManager);
		
		m_webView = new AL_Webview();
		
	}
	//----
	// Use this for initialization
	void Start (){
		m_myRoomSystem.menuHeader.title = "メールボックス";
		m_myRoomSystem.menuHeader.enableLeftButton = true;
		m_myRoomSystem.menuHeader.onLeftButtonPressed 
			= backbuttonPressed;
		
		m_myRoomSystem._6Tab.enabled = true;
		
		currencyBarCompo = m_myRoomSystem.currencyBar.GetComponent<AL_CurrencyBar>();
		
		m_myRoomSystem.currencyBar.transform.localScale = new Vector3(1,1,1);
        m_myRoomSystem.currencyBar.transform.localPosition = new Vector3(0, -m_myRoomSystem.menuHeader.height, -100);
		
		m_myRoomSystem.currencyBar.playerWallet.reloadWallet();
		
		Vector2 rSize = new Vector2(0
					,-m_myRoomSystem.currencyBar.transform.localPosition.y
					+ currencyBarCompo.barSize.y);
		
		m_rect = new Rect(rSize.x, rSize.y,
					AL_Screen.vScreenWidth, AL_Screen.vScreenHeight - Mathf.Abs(rSize.y) - 
					AL_Screen.extra4SHeight - m_myRoomSystem._6Tab.height
					);
		
		int mailNo = -1;
		if(AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_MAILNO") != null){
			mailNo = (int)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_MAILNO");
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_MAILNO", -1);
		}
		AL_FileManager.SaveTextDebug("mail " + mailNo);
		string param = "web/vmail_box";
		string url = AL_Webview.MakeURL(param, null);
		
		if(mailNo >= 0){
			url += "#vm"+mailNo;
		}
		
		m_webView.Create(url, m_rect, AL_Screen.screenScale, true);
		m_webView._delegate = this;
		//----
        AL_SceneManager.Instance.open();
	}
	// Update is called once per frame
	void Update (){
	}
	//----
	private void backbuttonPressed(){
		AL_SoundManager.Instance.playNG();
		AL_SceneManager.Instance.backScene();
	}
	
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag) {
		if(error_code == 0){
			
		}
	}
	
	public void url(string url){
		//URLデコードしないと日本語が含まれてるてる文字列は送信できない
		url = UnityEngine.WWW.UnEscapeURL(url);
		AL_webapi_Command.Instance.setCommand(url);
		
		AL_webapi_Command.Instance.CommandAction();
		
		#if UNITY_EDITOR
		print("url "+url);
		#endif
	}
	
	public void close(){
		#if UNITY_EDITOR
		print ("close");
		#endif
	}
}
