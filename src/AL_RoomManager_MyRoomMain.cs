/*
 * Main room screen showing a header titled with the player's name, the avatar, a status bar and a
 * pull-down menu that leads to the closet, item and collection scenes. Awake enables the
 * equip-item cache and reads a one-time flag, set by other scenes, that opens the menu on arrival.
 * Start builds the views under the screen manager's root, filling the menu badges from the
 * new-avatar and new-item counts and the status bar from the avatar status values. The download
 * and web-call delegate methods are empty. The pull-down callbacks play sounds, and the button
 * callback switches scenes.
 */
using UnityEngine;
using System.Collections;


public class AL_RoomManager_MyRoomMain : 
						AL_RoomManager,
						AL_DownloadDelegate,
						AL_PullDownMenuDelegate,
						AL_webapi_UserDataDelegate
{
	/// <summary>
	/// These values are the pull-down indices used both for setting badges and for handling button
	/// presses.
	/// </summary>
	public enum MENU
	{
		CLOSET=0,
		ITEM=1,
		COLLECTION=2,
	};
	
	private AL_MyRoomSystem m_myRoomSystem = null;
	
	private GameObject m_statusBarRoot = null;
	private AL_AvatorStatusBar m_statusBarComp = null;
	
	private GameObject m_menuObj = null;
	private GameObject m_avatarObj = null;
	
	/// <summary>
	/// One-time flag from the previous scene; it stays false unless a bool value was handed over.
	/// </summary>
	private bool m_pullDownMenuOpen = false;
	
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
    
    #region imp AL_webapi_UserDataDelegate
    public void Result(int result_code, AL_webapi.Work s) {
    }
    #endregion
	
	#region imp AL_DownloadDelegate
	public void CompletePre(int error_code, AL_webapi.Work s)
	{
	}
	#endregion
	#region imp AL_DownloadDelegate
	public void Advance(float ans)
	{
	}
	#endregion
	//---
	private void Awake(){
        AL_PlayerEquipItem.enableCache = true;
		
		object ret = AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_PULLDOWN_MENU_OPEN_FLG");
		// The type check ignores a value of any other type instead of failing the cast.
		if(ret != null && ret.GetType() == typeof(bool)){
			m_pullDownMenuOpen = (bool)ret;
		}
		// The key is cleared, so a later visit opens the menu only if some scene sets the flag
		// again.
		AL_SceneManager.Instance.clearSceneData("KEY_MYROOM_PULLDOWN_MENU_OPEN_FLG");
	}
	//---
	// Use this for initialization
	void Start (){
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
		
		Hashtable playerName = AL_ObjectLoad.player_name();
				
        m_myRoomSystem = AL_MyRoomSystem.initSystem(m_multiScreenManager);
				
		AL_CurrencyBar currencyBar = m_myRoomSystem.currencyBar;
		
		{
			
			string barTitle = string.Empty;
			
			string secondName = null;
			string firstName = null;
			
			if(playerName != null){
				secondName = (string)playerName["second_name"];
				firstName = (string)playerName["first_name"];
			}
			
			// Example: a second_name of "A" and a first_name of "B" give "A Bの部屋"; if either name
			// is missing, the title falls back to "私の部屋".
			if(secondName != null && firstName != null){
				barTitle = secondName + " " + firstName + "の部屋";
			}else{
				barTitle = "私の部屋";
			}
			
			m_myRoomSystem.menuHeader.title = barTitle;
		}
		
		{//アバター表示メイン
			m_avatarObj = new GameObject("m_avatarObj");
			m_multiScreenManager.setParent(m_avatarObj);
			
			// The avatar is placed just below the currency bar, at the bar's y position minus its
			// height.
			m_myRoomSystem.setAvatarImage(m_avatarObj, 
				new Vector2(0, currencyBar.transform.localPosition.y - currencyBar.barSize.y)
				);
		}
		
		{
			m_statusBarRoot = new GameObject("statusBarRoot");
			
			m_statusBarComp = m_statusBarRoot.AddComponent<AL_AvatorStatusBar>();
			
			m_statusBarRoot.transform.localPosition = new Vector3(0, -140-6, 0);
			m_statusBarRoot.transform.localScale = new Vector3(1,1,1);
			
			m_multiScreenManager.setParent(m_statusBarRoot);
			
		}
		
		{
			m_menuObj = new GameObject("menu");
			
			m_menuObj.transform.localScale = new Vector3(1,1,1);
			
			AL_MyRoomPullDownMenu pullDownMenu = (AL_MyRoomPullDownMenu)m_menuObj.AddComponent<AL_MyRoomPullDownMenu>();
			
			
			pullDownMenu._delegate = this;
			pullDownMenu.create("MyRoom/myroom_menu"
				, new int[]{
					0,1,3
				}, new Vector2(0,118)
				,new Vector2(186,140)//--open
				,new Vector2(186,112)//--btn
				,new Vector2(186,112) //close
				);
			pullDownMenu.position = new Vector2(522, 
					             -(140 - 2) /*バー丈*/);
			pullDownMenu.depth = 12;
			
			//バッチ更新
			pullDownMenu.setBadgeNumber((int)MENU.CLOSET, AL_BadgeCalcManager.getNewAvatarCount());
			// Badges are indexed by MENU values, so CLOSET shows new avatars and ITEM shows new
			// items; COLLECTION gets no badge here.
			pullDownMenu.setBadgeNumber((int)MENU.ITEM, AL_BadgeCalcManager.getNewItemCount());
			
			if(m_pullDownMenuOpen){
				pullDownMenu.setMenuStatus(true);//本当は遅れて出した方がいい
			}
			
			// The array is read for four values, in the order beauty, cute, sexy and clean.
			int[] statusData = AL_PlayerEquipItem.getAvatarStatus();
			
			m_statusBarComp.beautyValue = statusData[0];
			m_statusBarComp.cuteValue = statusData[1];
			m_statusBarComp.sexyValue = statusData[2];
			m_statusBarComp.cleanValue = statusData[3];
			
			m_multiScreenManager.setParent(m_menuObj);
		}
		// Opening is deferred by 0.1 s through Invoke, after all the views are built.
		AL_SceneManager.Instance.Invoke("open", 0.1f);
	}
	// Update is called once per frame
	void Update (){
	}
	//---
	private void OnDestroy(){
	}
	//---
	private void backbuttonPressed(){
		AL_MyRoomSystem.destroyInstance();
		DummyAtlas.release();
		AL_SceneManager.Instance.nextScene("Scene_Root");
	}
	//---
	#region imp AL_DownloadDelegate
	public void Send()
	{
	}
	#endregion
	#region imp AL_webapi_UserDataDelegate
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag) 
	{
		
		
	}
	#endregion
	#region imp AL_DownloadDelegate
	public void Complete(AL_DownloadPack w)
	{
	}
	#endregion
	#region imp AL_DownloadDelegate
	public void finish(int code)
	{
	}
	#endregion
	
	
	public void pullDownMenuOnButtonPressed(AL_PullDownMenu menu, int index) {
		AL_SoundManager.Instance.playOK();
		// CLOSET, ITEM and COLLECTION each lead to their own scene; any other index does nothing
		// beyond the sound already played.
		switch(index){
			case (int)MENU.CLOSET:
				AL_SceneManager.Instance.nextScene("Scene_MyRoomClosetTop");
				break;
			case (int)MENU.ITEM:
				AL_SceneManager.Instance.nextScene("Scene_MyRoomItemTop");
				break;
			case (int)MENU.COLLECTION:
				AL_SceneManager.Instance.nextScene("Scene_MyRoomCollectionTop");
				break;
		}
	}
	
	public void pullDownMenuOnBeginOpen(AL_PullDownMenu menu)
	{
		AL_SoundManager.Instance.playOK();
	}
	public void pullDownMenuOnBeginClose(AL_PullDownMenu menu)
	{
		// Closing the menu plays the NG sound, while opening it plays the OK sound.
		AL_SoundManager.Instance.playNG();
	}
	public void pullDownMenuOnOpenFinish(AL_PullDownMenu menu)
	{
	}
	public void pullDownMenuOnCloseFinish(AL_PullDownMenu menu)
	{
	}	 
}
