/*
 * Builds a detail panel from a Hashtable stored in scene data under
 * KEY_KARE_ROOM_STATUS_DETAIL_DATA. The panel shows the avatar, the capsule item with its love
 * point, and a second item with its love point. That item is a shop item offered for purchase when
 * shop_present_item_key is set, and a kept item offered as a present otherwise. The buttons change
 * scene or open confirmation popups, and confirming a popup starts a web API call. Complete
 * handles the reply: it may run a pending command and fetch the detail info again, store the new
 * table under the same key and call the delegate's reloadRequest. Start reads m_atlas, so useAtlas
 * must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections;
using System;
//スターゲイジングルームカレー情報
public class AL_KareRoomLvData : MonoBehaviour ,AL_webapi_UserDataDelegate
{
	/// <summary>
	/// Told to reload through reloadRequest once fresh detail data has been stored in scene data.
	/// </summary>
	AL_KareRoomLvDataDelegate m_delegate; 
	private UIAtlas m_atlas = null;
	/// <summary>
	/// The game key and character key are sent with the present and detail-info API calls, and the
	/// character name appears in the present popup text.
	/// </summary>
	private string m_gameKey = string.Empty;
	private string m_characterKey = string.Empty;
	private string m_characterName = string.Empty;
	/// <summary>
	/// Key of the second item, taken from shop_present_item_key if that is non-null and from
	/// keep_present_item_key otherwise.
	/// </summary>
	private string m_preItemKey = string.Empty;
	private string m_preItemName = string.Empty;
	private string m_shopItemKey = string.Empty;
	/// <summary>
	/// Shop set id sent by the buy call; it stays empty in the kept-item branch because Start
	/// resets it before branching.
	/// </summary>
	private string m_shopKey = string.Empty;

	/// <summary>
	/// One digit layout shared by both love-point number displays.
	/// </summary>
	KareNumInfo kareNumInfo = new KareNumInfo();

	/// <summary>
	/// Set to true only in the kept-item branch, where it selects the present button and label
	/// instead of the buy ones.
	/// </summary>
	bool isPresent;
	int m_payment = 0;

	/// <summary>
	/// Both packages are created in Start and released in OnDestroy.
	/// </summary>
	AL_ItemPackage m_capsuleItem = null;
	AL_ItemPackage m_item = null;

	/// <summary>
	/// Calls deleteItem only on packages that exist, because Start can return on a missing JSON
	/// field before creating either package.
	/// </summary>
	void OnDestroy() {
		m_delegate = null;
		kareNumInfo = null;
		m_atlas = null;
		
		if( m_capsuleItem != null ){
			m_capsuleItem.deleteItem();
		}
		if( m_item != null ){
			m_item.deleteItem();
		}
		
		m_capsuleItem = null;
		m_item = null;
	}

	public AL_KareRoomLvDataDelegate Delegate {
		get {
			return m_delegate;
		}
		set {
			m_delegate = value;
		}
	}
	
	public UIAtlas useAtlas {
		set {
			m_atlas = value;
		}
	}
	public string GameKey {
		set {
			m_gameKey = value;
		}
	}
	public string CharacterKey {
		set {
			m_characterKey = value;
		}
	}

	public string CharacterName {
		set {
			m_characterName = value;
		}
	}

	/// <summary>
	/// Builds everything in one pass. If a required love point or payment field is null, Start logs
	/// it, dumps the table through error and returns, and the objects already created stay in
	/// place.
	/// </summary>
	void Start () {
		
		// Base
		GameObject baseObj = AL_RoomManager.loadSimpleSprite(m_atlas,new Rect(0.0f,446.0f,720.0f,578.0f),"LV_BASE");
		
		baseObj.GetComponent<AL_UISprite>().setPosZ(199f);
		baseObj.transform.parent    = this.gameObject.transform;
		baseObj.name = "BASE";
		
		Hashtable json = getJson();
		
		// The base sprite is already attached at this point, so a missing table still leaves the
		// panel background visible.
		if( json == null ){
			GlobalDebugLog.Instance.error("love_detail_info null!!", true);
			return;
		}
		
		// A null texture is only logged; the avatar sprite is still created from it.
		var loadTexture = AL_ResourceLoad.avator_image_high();	// アバター画像ハイレゾ
		if(loadTexture==null)
		{
			GlobalDebugLog.Instance.error("ERROR : AVATOR IMAGE NULL");
		}
		
		GameObject AvatorObj = AL_RoomManager.loadSimpleSprite(loadTexture,new Rect(262.0f,170.0f,370.0f,370.0f));
		AvatorObj.transform.parent    = this.gameObject.transform;
		AvatorObj.GetComponent<AL_UISprite>().setPos(54f , -156f);
		// 370 × 0.34594595 ≈ 128, so the 370-pixel avatar region is drawn at about 128 pixels.
		AvatorObj.GetComponent<AL_UISprite>().setScale(0.34594595f);
		AvatorObj.name = "AvatarObj";
		
		
		// カプセルアイテム
		var capsule_item_key = json["capsule_item_key"]; 
		if( capsule_item_key == null ){
			GlobalDebugLog.Instance.error("********** error capsule_item_key");
			error( json );
			return;
		}
		string key = (string) json["capsule_item_key"];
		
		var capsule_item_love_point = json["capsule_item_love_point"]; 
		if( capsule_item_love_point == null ){
			GlobalDebugLog.Instance.error("********** error capsule_item_love_point");
			error( json );
			return;
		}
		// Unboxing with (int) needs the stored value to be a boxed int; any other numeric type
		// throws InvalidCastException.
		int point = (int) capsule_item_love_point;
		
		// ガチャNumber
		GameObject gatyaNum = new GameObject("gatyaNum");
		AL_Number gatyaNumber = gatyaNum.AddComponent<AL_Number>();	// Numberオブジェクトスクリプトを付与
		gatyaNumber.init(4);
		gatyaNumber.transform.parent = this.gameObject.transform;
		gatyaNumber.pivot	= AL_Number.Pivot.Center;
		gatyaNumber.number	= point;
		gatyaNum.transform.localPosition = new Vector3 ( 0 , 0 , 0 );
		gatyaNumber.position = new Vector2 ( 360 , -386.0f );
		gatyaNumber.loadFromNumberSpriteInfo( kareNumInfo , m_atlas.texture );
		gatyaNumber.zeroEnable = false;
		
		
		// アイテムパック作成
		m_capsuleItem = new AL_ItemPackage();
		// The small image is attached and placed only when create returns true and ImageObject_S
		// exists.
		bool loadJson = m_capsuleItem.create(key);
		if( loadJson == true ){
			if( m_capsuleItem.ImageObject_S != null ){
				m_capsuleItem.ImageObject_S.transform.parent   = this.gameObject.transform;
				m_capsuleItem.ImageObject_S.GetComponent<AL_UISprite>().setPos(296f , -156f);
			}
		}
		
		
		// カプセルテキスト
		int text_size = 21;
		Color text_color = new Color (0.6f,0.6f,0.5294118f);
		
		GameObject objGatyaStr = new GameObject();
		objGatyaStr.name = "gatyaText";
		AL_TextView gatyaText = objGatyaStr.AddComponent<AL_TextView>();
		gatyaText.m_textLineCount = 7;
		gatyaText.defaultFontStuffRateY = 0.8f;
		gatyaText.transform.parent = this.transform;
		gatyaText.transform.localPosition = new Vector3( 270 , -295 );
		gatyaText.defaultFontSize = text_size;
		gatyaText.defaultColor = text_color;
		gatyaText.drawChara( m_capsuleItem.Title );
		
		
		//
		// カレー情報
		//
		GameObject detoBtn = AL_RoomManager.createButton(m_atlas.texture, new Rect( 720f , 384 , 228 , 80   ) , new Rect( 720f , 464 , 228 , 80   ) , this.gameObject , "buttonDetoPush" );
		
		detoBtn.transform.parent = this.gameObject.transform;
		// -430 + 4 puts the button row at y -426, with the three buttons at x 8, 246 and 486,
		// spaced 238 apart.
		detoBtn.transform.localPosition = new Vector3(  8  , -430 + 4 , 0);
		detoBtn.transform.localScale = new Vector3( 1 , 1 , 1 );
		detoBtn.name = "button_Dato";
		
		GameObject gatyaBtn = AL_RoomManager.createButton(m_atlas.texture, new Rect( 720f , 544 , 228 , 80   ) , new Rect( 720f , 624 , 228 , 80   ) , this.gameObject , "buttonGatyaPush" );
		
		gatyaBtn.transform.parent = this.gameObject.transform;
		gatyaBtn.transform.localPosition = new Vector3(  8 + 238 , -430 + 4 , 0);
		gatyaBtn.transform.localScale = new Vector3( 1 , 1 , 1 );
		gatyaBtn.name = "button_Gatya";
		
		
		
		// 支払い
		// プレゼント or 購入
		m_payment = 0;
		m_shopKey = string.Empty;
		
		
		// プレゼント
		m_preItemKey = (string)json["shop_present_item_key"];	/* プレゼントしたいアイテムのキー */
		int point2 = 0;
		if (m_preItemKey != null) {
			var shop_present_item_payment = json["shop_present_item_payment"];	/* 購入値段 */
			if( shop_present_item_payment != null ){
				m_payment = (int)json["shop_present_item_payment"] ;
			} else {
				GlobalDebugLog.Instance.error("********** error shop_present_item_payment");
				error( json );
				return;
			}
			// The shop set id is stored as-is, and buyPopupButtonDown later sends it as the shop
			// set key.
			m_shopKey = (string)json["shop_present_item_shop_set_id"];
			
			var shop_present_item_love_point = json["shop_present_item_love_point"];	/* プレゼントしたいアイテムのラブポイント */
			if( shop_present_item_love_point != null ){
				point2 = (int) json["shop_present_item_love_point"];
			} else {
				GlobalDebugLog.Instance.error("********** error shop_present_item_love_point");
				error( json );
				return;
			}
		} else {
			m_preItemKey = (string)json["keep_present_item_key"];	/* プレゼントしたいアイテムのキー */
			var keep_present_item_love_point = json["keep_present_item_love_point"]; 
			if( keep_present_item_love_point == null ){
				GlobalDebugLog.Instance.error("********** error keep_present_item_love_point");
				error( json );
				return;
			}
			point2 = (int) keep_present_item_love_point;
			// From here on the present button is used instead of the buy button.
			isPresent = true;
		}
		
		// プレNumber
		{
			GameObject preNum = new GameObject("preNum");
			AL_Number preNumber = preNum.AddComponent<AL_Number>();	// Numberオブジェクトスクリプトを付与
			preNumber.init(4);
			preNumber.transform.parent = this.gameObject.transform;
			preNumber.pivot	= AL_Number.Pivot.Center;
			preNumber.number	= point2;
			preNum.transform.localPosition = new Vector3 ( 0 , 0 , 0 );
			// It shares row y -386 with the capsule number at x 360 and sits under the second item
			// image at x 536.
			preNumber.position = new Vector2 ( 600 , -386.0f );
			preNumber.loadFromNumberSpriteInfo( kareNumInfo , m_atlas.texture );
			preNumber.zeroEnable = false;
		}
		
		// アイテムパック作成
		m_item = new AL_ItemPackage();
		bool loadJson2 = m_item.create(m_preItemKey);
		if( loadJson2 == true ){
			if( m_item.ImageObject_S != null ){
				m_item.ImageObject_S.transform.parent   = this.gameObject.transform;
				m_item.ImageObject_S.GetComponent<AL_UISprite>().setPos(536f , -156f);
			}
		}
		GameObject objPreStr = new GameObject();
		objPreStr.name = "preText";
		AL_TextView preText = objPreStr.AddComponent<AL_TextView>();
		preText.m_textLineCount = 7;
		preText.defaultFontStuffRateY = 0.9f;
		preText.transform.parent = this.transform;
		preText.transform.localPosition = new Vector3( 508 , -295 );
		preText.defaultFontSize = text_size;
		preText.defaultColor = text_color;
		preText.drawChara( m_item.Title );
		
		
		// アイテム名
		m_preItemName = m_item.Title;
		
		
		// ボタン
		Vector2 texturePos = Vector2.zero;
		// The label's atlas region is (720, 30) for present and (720, 84) for buy, each 168×54, so
		// the two regions are stacked one after the other.
		string text = "pre";
		if ( isPresent == true) {
			GameObject preBtn = AL_RoomManager.createButton(m_atlas.texture, new Rect( 720f , 864 , 228 , 80   ) , new Rect( 720f , 944 , 228 , 80   ) , this.gameObject , "buttonPrePush" );
			
			preBtn.transform.parent = this.gameObject.transform;
			preBtn.transform.localPosition = new Vector3(  8 + 478 , -430 + 4 , 0);
			preBtn.transform.localScale = new Vector3( 1 , 1 , 1 );
			preBtn.name = "button_pre";
			
			texturePos = new Vector2(720, 30);
		} else {
			GameObject buyBtn = AL_RoomManager.createButton(m_atlas.texture, new Rect( 720f , 704 , 228 , 80   ) , new Rect( 720f , 784 , 228 , 80   ) , this.gameObject , "buttonBuyPush" );
			
			buyBtn.transform.parent = this.gameObject.transform;
			buyBtn.transform.localPosition = new Vector3(  8 + 478 , -430 + 4 , 0);
			buyBtn.transform.localScale = new Vector3( 1 , 1 , 1 );
			buyBtn.name = "button_buy";
			
			texturePos = new Vector2(720, 84);
			text = "buy";
		}
		GameObject TextImage = AL_RoomManager.loadSimpleSprite(m_atlas,new Rect( texturePos.x , texturePos.y , 168,54),text);
		TextImage.GetComponent<AL_UISprite>().setPos( 516f , -88F);
		TextImage.name = "TextImage";
		TextImage.transform.parent  = this.gameObject.transform;
	}
	
	/// <summary>
	/// Logs each key and value of the table, then a closing summary line.
	/// </summary>
	void error( Hashtable json ){
		// ダンプ
		foreach( string key in json.Keys ){
			GlobalDebugLog.Instance.error("    " + key + " : " + json[key] );
		}
		GlobalDebugLog.Instance.error("love_detail_info error");
	}
	
	/// <summary>
	/// Start stops right after the base sprite when this returns null.
	/// </summary>
	Hashtable getJson(){
		Hashtable result = (Hashtable)AL_SceneManager.Instance.getNextSceneData("KEY_KARE_ROOM_STATUS_DETAIL_DATA");
		return result;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	// Button
	private void buttonDetoPush() {
		AL_SoundManager.Instance.playOK();
		// The tab mode is written to scene data before nextScene is called.
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", AL_KareRoomTabMenu.TAB_TYPE.DETO );
		AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
	}
	
	private void buttonGatyaPush() {
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_GACHA" );
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}
	
	private void buttonPrePush() {
		AL_SoundManager.Instance.playOK();
		// The popup is added as a component on this panel, and its handler destroys it.
		AL_Popup popup = this.gameObject.AddComponent<AL_Popup>();
		// The present popup reuses POPUP_TYPE.BUY as its ID.
		popup.PopupID = (int)POPUP_TYPE.BUY;
		popup.OnButtonPressed = this.prePopupButtonDown;
		// The message has the item name, a count of one, a line break, then the character name.
		popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.present, 615 , (m_preItemName  +  "を1個" + "\r\n"  + m_characterName + "にプレゼントしますか？") , AL_Popup.BUTTON_TYPE.present, AL_Popup.BUTTON_TYPE.cancel);
	}
	
	/// <summary>
	/// Index 0 sends a present request for one item; any other index only closes the popup.
	/// </summary>
	private void prePopupButtonDown(AL_Popup popup,int index) {
		Destroy(popup);
		
		if(index == 0) {
			Hashtable param = new Hashtable();
			param.Add(AL_webapi_UserData.APIKEY_NAME_GAME_KEY		, m_gameKey);
			param.Add(AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY	, m_characterKey);
			param.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY		, m_preItemKey);
			param.Add(AL_webapi_UserData.APIKEY_NAME_COUNT_KEY		, 1);
			
			AL_webapi_UserData.Instance.ApiCall( this , AL_webapi_url.TYPE.PRESENT_ITEM , param );
		}
	}
	
	private void buttonBuyPush() {
		AL_SoundManager.Instance.playOK();
		AL_Popup popup = this.gameObject.AddComponent<AL_Popup>();
		popup.PopupID = (int)POPUP_TYPE.BUY;
		popup.OnButtonPressed = this.buyPopupButtonDown;
		// The message has the item name and a count of one, then the price m_payment on the next
		// line.
		popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.buy, 615 , ( m_preItemName  + "を1個" + "\r\n" + "マニー" + m_payment + "枚で購入しますか？" ) , AL_Popup.BUTTON_TYPE.buy, AL_Popup.BUTTON_TYPE.cancel);
	}
	
	private void buyPopupButtonDown(AL_Popup popup,int index) {
		Destroy(popup);
		
		// POPUP_TYPE.BUY has the value 0, so this is the same test as index == 0 in
		// prePopupButtonDown.
		if(index == (int)POPUP_TYPE.BUY) {
			Hashtable param = new Hashtable();
			// The buy call sends only the shop set key and a count of one.
			param.Add(AL_webapi_UserData.APIKEY_NAME_SHOP_SET_KEY, m_shopKey);
			param.Add(AL_webapi_UserData.APIKEY_NAME_COUNT_KEY	, 1);
			
			AL_webapi_UserData.Instance.ApiCall( this , AL_webapi_url.TYPE.BUY_SHOP_SET , param );
		}
	}
	
	//
	// AL_webapi_UserDataDelegate
	// @param	int						error		エラーコード
	// @param	AL_webapi.Work			s			ワーク
	// @param	bool					download_flag	ダウンロードフラグ
	// @return	void
	//
	public void Complete(int error_code, AL_webapi.Work s , bool download_flag ) {
		
		// ダウンロードが終了していない
		if ( download_flag == true ) {
			return;
		}
		
		switch(s.type) {
		case AL_webapi_url.TYPE.BUY_SHOP_SET:
		case AL_webapi_url.TYPE.PRESENT_ITEM:
			if(error_code == 0) {
				// After a successful buy or present, a pending command is run if there is one.
				// Only a popUpCommand also fetches the detail info again, and with no pending
				// command nothing happens.
				if(AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.none){
					if(AL_webapi_Command.Instance.CommandActionCheck() == URL_Scheme.Command_Type.popUpCommand){
						AL_webapi_Command.Instance.CommandAction();
						
						getLoveDetailInfo();
						
					}else{
						AL_webapi_Command.Instance.CommandAction();
					}
				}
			}
			break;
		case AL_webapi_url.TYPE.GET_LOVE_DETAIL_INFO:
			if(error_code == 0) {
				string body = s.text;
				// The body's "result" table replaces the scene data that getJson reads, so the
				// reload triggered next builds from the new values. A nonzero error_code leaves
				// everything unchanged.
				System.Collections.Hashtable jsonTable = AL_jsonmap.getData(body);
				Hashtable jsonResult = (Hashtable)jsonTable["result"];
				
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_STATUS_DETAIL_DATA", jsonResult );
				
				if( m_delegate != null ){
					m_delegate.reloadRequest();
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Runs the pending command if there is one; otherwise it fetches the detail info again.
	/// </summary>
	private void buyOkPopupButtonDown(AL_Popup popup,int index) {
		Destroy(popup);
		
		if(AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.none) {
			AL_webapi_Command.Instance.CommandAction();
		}	else 	{
			getLoveDetailInfo();
		}
	}
	
	/// <summary>
	/// Runs the pending command if there is one; otherwise it fetches the detail info again.
	/// </summary>
	private void preOkPopupButtonDown(AL_Popup popup,int index) {
		Destroy(popup);
		
		if(AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.none) {
			AL_webapi_Command.Instance.CommandAction();
		}	else 	{
			getLoveDetailInfo();
		}
	}
	
	/// <summary>
	/// Its reply arrives in Complete under GET_LOVE_DETAIL_INFO.
	/// </summary>
	void getLoveDetailInfo(){
		Hashtable param = new Hashtable();
		param.Add(AL_webapi_UserData.APIKEY_NAME_GAME_KEY, m_gameKey);
		param.Add(AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY, m_characterKey);
		AL_webapi_UserData.Instance.ApiCall( this , AL_webapi_url.TYPE.GET_LOVE_DETAIL_INFO , param );
	}
	
	// POPUP
	private enum POPUP_TYPE
	{
		BUY,
		BUY_OK,
		PRE,
		PRE_OK,
	}
}
