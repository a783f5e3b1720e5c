/*
 * Shows one owned item and lets the player sell or use it. Awake reads the item key and optional
 * title handed over through the scene manager, looks up the player's item record, then clears both
 * entries. Start loads the item's header data and large image, builds the header, the detail view
 * and a shared popup, and wires the view's sale and use buttons to confirmation popups. Confirming
 * sends a sale or use request. Complete applies a successful reply to the shown count, leaves the
 * scene once none remain, and then runs any pending command.
 */
using UnityEngine;
using System.Collections;


public class AL_RoomManager_ItemDetail : AL_RoomManager, AL_webapi_UserDataDelegate {
	
	private AL_MyRoomSystem m_myRoomSystem = null;
	private AL_ItemDetailView m_detailView = null;
	
	private Hashtable m_headerJson = null;
	private AL_ImageJson m_imageJson = null;
	private Hashtable m_selectJson = null;
	
	private AL_Popup m_popupComp = null;
	
	//----
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	/// <summary>
	/// Default header title, replaced in Awake when the previous scene supplied one.
	/// </summary>
	private string m_headerTitle = "アイテム詳細";
	//----
	private void Awake(){
        // The screen root is created first, and the room system is then initialised against the
        // same manager.
        AL_MultipleScreensManager.createRoot(m_multiScreenManager);
        m_myRoomSystem = AL_MyRoomSystem.initSystem(m_multiScreenManager);
		
		// Both values are optional: a missing item key leaves m_selectJson null, which Start and
		// the action methods treat as nothing to show or send.
		string itemKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_ITEMDETAIL_ITEMKEY");
		string title = (string)AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_ITEMDETAIL_TITLE");
		
		if(itemKey != null){
			m_selectJson = AL_PlayerItemJsonListReader.getPlayerItemJson(itemKey);
		}
		
		if(title != null){
			m_headerTitle = title;
		}
		
		// Both keys are cleared once read, so they are not left set for a later scene.
		AL_SceneManager.Instance.clearSceneData("KEY_MYROOM_ITEMDETAIL_ITEMKEY");
		AL_SceneManager.Instance.clearSceneData("KEY_MYROOM_ITEMDETAIL_TITLE");
	}
	//---
	// Use this for initialization
	void Start (){
		// These defaults apply when no item record was found: zero owned and the use button
		// disabled.
		int haveCount = 0;
		bool enableUseButton = false;
		
		if(m_selectJson != null){
			// count and item_key come from the player's item record, while title, text, price and
			// type come from the header record looked up by item_key.
			haveCount = (int)m_selectJson["count"];
			
			string item_key = (string)m_selectJson["item_key"];
			
			m_headerJson = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key);
			
			m_imageJson = AL_ImageJson.load(item_key, AL_ImageJson.TYPE.L);
		}
		
		// One popup serves both sale and use confirmations; OnPopupButtonPressed tells them apart
		// by title_type.
		m_popupComp = new GameObject("Popup").AddComponent<AL_Popup>();
		m_popupComp.OnButtonPressed = OnPopupButtonPressed;
		
		{
			m_myRoomSystem.menuHeader.title = m_headerTitle;
			m_myRoomSystem.menuHeader.enableLeftButton = true;
			m_myRoomSystem.menuHeader.onLeftButtonPressed 
				= backbuttonPressed;
			
			m_myRoomSystem.setBG();
			m_myRoomSystem._6Tab.enabled = false;
		
			GameObject weardetailObj = new GameObject("detailView");
		
			m_detailView = weardetailObj.AddComponent<AL_ItemDetailView>();
			
			m_multiScreenManager.setParent(weardetailObj);
		
			m_detailView.transform.localPosition = new Vector3(0,-148, 0);
			m_detailView.transform.localScale = new Vector3(1,1,1);
		
			//----
			if(m_headerJson != null){
				m_detailView.itemName = (string)m_headerJson["title"];
				m_detailView.detailText = AL_DetailText.getAutoEnterCode((string)m_headerJson["detail_text"], 19);
				m_detailView.salePrice = (int)m_headerJson["sale_price"];
				
				int itemType = (int)m_headerJson["item_type"];
				// The use button is enabled only when the header's item_type equals ITEM_USABLE;
				// other items can only be sold.
				if(itemType == (int)(ServerDataUtil.ITEM_TYPE.ITEM_USABLE)){
					enableUseButton = true;
				}
			}
        
			m_detailView.haveCount = haveCount;
			m_detailView.useButtonEnable = enableUseButton;
			
			if(m_imageJson != null){
				m_detailView.setIconTexture(m_imageJson.texture);
			}
			
			m_detailView.OnSalePressed = OnSaleButtonPressed;
			m_detailView.OnUsePressed = OnUseButtonPressed;
		}
		
		// Opening is deferred by 0.1 s through Invoke, after all the views above are built.
		AL_SceneManager.Instance.Invoke("open", 0.1f);
	}
	// Update is called once per frame
	void Update (){
	}
	//---
	private void backbuttonPressed(){
		AL_SceneManager.Instance.backScene();
	}
	
	private void OnPopupButtonPressed(AL_Popup popup, int index){
		// Only index 0 confirms, and both popups list the action button first and cancel second,
		// so cancel does nothing here.
		switch(popup.title_type){
		case AL_Popup.TITLE_TYPE.sale:
			if(index == 0){
				saleItem();
			}
			break;
			
		case AL_Popup.TITLE_TYPE.use:
			if(index == 0){
				useItem();
			}
			break;
		}
	}
	
	
	/// <summary>
	/// The quantity sent is the view's saleCount at the moment of confirmation; the reply arrives
	/// in Complete.
	/// </summary>
	private void saleItem(){
		if(m_selectJson != null){
			Hashtable jsonData = new Hashtable();
			jsonData.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY, (string)m_selectJson["item_key"]);
			jsonData.Add(AL_webapi_UserData.APIKEY_NAME_COUNT_KEY, (int)m_detailView.saleCount);
			
			AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.SALE_ITEM, jsonData);
		}
	}
	
	/// <summary>
	/// The request carries only the item key, and Complete later subtracts one from the shown
	/// count.
	/// </summary>
	private void useItem(){
		if(m_selectJson != null){
			Hashtable jsonData = new Hashtable();
			jsonData.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY, (string)m_selectJson["item_key"]);
			
			AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.USE_ITEM, jsonData);
		}
	}
	

	private void OnSaleButtonPressed(){
		
		if(m_headerJson != null){
			
			// Example: a saleCount of 3 and a sale_price of 50 give a total of 150, so the text
			// reads title, then "を3個、", a new line, and "150マニーで売却しますか？".
			string detailText = string.Format("{0}を{1}個、\n{2}{3}で売却しますか？"
				, m_headerJson["title"]
				, m_detailView.saleCount
				, m_detailView.saleCount * (int)m_headerJson["sale_price"]
				, "マニー");
		
			m_popupComp.createPopup(
				AL_Popup.WINDOW_TYPE.NORMAL, 
				AL_Popup.TITLE_TYPE.sale,
				615, 
				detailText,
				AL_Popup.BUTTON_TYPE.sale, AL_Popup.BUTTON_TYPE.cancel
				);
		}
	}
	
	private void OnUseButtonPressed(){
		
		if(m_headerJson != null){
			
			string detailText = string.Format("{0}を使用しますか？"
				, m_headerJson["title"]
				);
		
			m_popupComp.createPopup(
				AL_Popup.WINDOW_TYPE.NORMAL, 
				AL_Popup.TITLE_TYPE.use,
				615, 
				detailText,
				AL_Popup.BUTTON_TYPE.use, AL_Popup.BUTTON_TYPE.cancel
				);
		}
	}
	
	
	//---
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag) {
		
		// cmdSkip is set after an error-free reply to either request, and only then is a pending
		// command checked and run.
		bool cmdSkip = false;
		
		switch(s.type){
		case AL_webapi_url.TYPE.SALE_ITEM :
			if(error_code == 0){
				Hashtable recvJson= AL_jsonmap.getData(s.text);
				
				// A missing result table or result_code leaves this at -1, which counts as
				// failure, and the view stays unchanged.
				int result_code = -1;
				
				if(recvJson != null){
					Hashtable results = (Hashtable)recvJson["result"];
					if(results != null){
						if(results.ContainsKey("result_code")){
							result_code = (int)results["result_code"];
						}
					}
				}
				
				if(result_code == 0){
					// Example: with haveCount 5 and saleCount 2, the count becomes 3; saleCount
					// then goes back to 1 and the wallet is reloaded.
					int rest = m_detailView.haveCount;
					rest -= m_detailView.saleCount;
					m_detailView.haveCount = rest;
					m_detailView.saleCount = 1;
					
					m_myRoomSystem.playerWallet.reloadWallet();
					
					// When no copies remain, the scene returns to the previous one.
					if(m_detailView.haveCount <= 0){
						AL_SceneManager.Instance.backScene();
					}
				}
				
				cmdSkip = true;
			}
			break;
		case AL_webapi_url.TYPE.USE_ITEM :
			if(error_code == 0){
				Hashtable recvJson= AL_jsonmap.getData(s.text);
				
				int result_code = -1;
				
				if(recvJson != null){
					Hashtable results = (Hashtable)recvJson["result"];
					if(results != null){
						if(results.ContainsKey("result_code")){
							result_code = (int)results["result_code"];
						}
					}
				}
				
				if(result_code == 0){
					// Using an item consumes exactly one, since the use request sends no count.
					int rest = m_detailView.haveCount;
					rest -= 1;
					m_detailView.haveCount = rest;
					// saleCount is also reset to 1 here, so a later sale starts from one.
					m_detailView.saleCount = 1;
					
					if(m_detailView.haveCount <= 0){
						AL_SceneManager.Instance.backScene();
					}
				}
				
				cmdSkip = true;
			}
			break;
		}
		// The command runs only after a successful sale or use reply, and only when
		// CommandActionCheck reports a command other than no.
		if(cmdSkip && AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.no){
			AL_webapi_Command.Instance.CommandAction();
		}
	}
	//---
}
