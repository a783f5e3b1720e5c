/*
 * Turns a parsed URL command, a parameter type plus a Hashtable of named fields, into an app
 * action. Most methods store values with AL_SceneManager.setSceneData and then call nextScene, so
 * the scene that opens can read them. Others send a web API request whose result comes back
 * through the passed delegate, or build an AL_Popup whose button presses go to the passed handler.
 * The methods hold no state of their own, and all of them take their inputs from data.ht.
 */
using System;
using System.Collections;
using UnityEngine;

//APIをcommandRunnerから通信できるクラス
public class AL_webapi_commandRunner
{
	public AL_webapi_commandRunner ()
	{
  
	}

	//シーン遷移
	public	static	bool	sceneChange(URL_Scheme.Data data,AL_webapi_UserDataDelegate _delegate){
		// Only a case that acts sets this to true. p_vmail and any type without a case return
		// false, so the caller can tell whether the command was handled.
		bool	return_flg = false;
		switch(	data.parameter_type	){
		case URL_Scheme.Parameter_Type.p_title:
			AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_tutorial:
			AL_SceneManager.Instance.nextScene("Scene_StartRoomTutorial");
			return_flg	= true;
			break;

		case URL_Scheme.Parameter_Type.p_capsule:
			// The scene data must be set before nextScene, or the entered scene would not find the
			// gacha type and key.
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_GACHA");
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_EVENT",data.ht["CAPSULE_KEY"]);
			AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_character_select:
			AL_SceneManager.Instance.setSceneData("KEY_CHARACTER_SELECT_ROOM_GAME_KEY",data.ht["GAME_KEY"]);
			AL_SceneManager.Instance.nextScene("CharacterSelectRoom");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_character_room:
			// The room, story and rendezvous cases all open Scene_KareRoomMain with the same game
			// and character keys. They differ only in the tab stored as KEY_KARE_ROOM_MODE.
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE",AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY",data.ht["GAME_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY",data.ht["CHARACTER_KEY"]);
			AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_character_story:
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE",AL_KareRoomTabMenu.TAB_TYPE.SCENARIO);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY",data.ht["GAME_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY",data.ht["CHARACTER_KEY"]);
			AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_character_rendezvous:
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE",AL_KareRoomTabMenu.TAB_TYPE.DETO);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY",data.ht["GAME_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY",data.ht["CHARACTER_KEY"]);
			AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
			return_flg	= true;
			break;
        // This case only sends the GET_QUEST_STATUS request with game, character and quest keys.
        // It still returns true although no scene is entered here.
        case URL_Scheme.Parameter_Type.p_quest:
		{
		//QuestKeyが来たらQuest詳細を呼ぶための通信を投げる
					Hashtable _ht	= new Hashtable();
					_ht.Add(AL_webapi_UserData.APIKEY_NAME_GAME_KEY,data.ht["GAME_KEY"]);
					_ht.Add(AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY,data.ht["CHARACTER_KEY"]);
					_ht.Add(AL_webapi_UserData.APIKEY_NAME_QUEST_KEY,data.ht["QUEST_KEY"]);	
			AL_webapi_UserData.Instance.ApiCall(_delegate,AL_webapi_url.TYPE.GET_QUEST_STATUS, _ht);
			//シーン遷移は、webapiのレスポンスが帰ってきた時点で遷移
			return_flg	= true;
		}
			break;
		case URL_Scheme.Parameter_Type.p_myroom:
			AL_SceneManager.Instance.nextScene("Scene_MyRoomMain");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_mypage:
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_MYPAGE");
			AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_vmail_box:
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_MYPAGE");
			AL_SceneManager.Instance.nextScene("Scene_MyRoomMailTop");
			return_flg	= true;
			break;
		// No action and no true flag, so this command reports as not handled.
		case URL_Scheme.Parameter_Type.p_vmail:
			break;
		case URL_Scheme.Parameter_Type.p_help:
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_HELP");
			AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
			return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_event:
			{
			//イベントの詳細URLを生成
			Hashtable _ht	= new Hashtable();
			// The detail URL takes lowercase query names, while the command fields are uppercase.
			_ht.Add("game_key",		data.ht["GAME_KEY"]);
			_ht.Add("character_key",	data.ht["CHARACTER_KEY"]);
			_ht.Add("story_key",		data.ht["STORY_KEY"]);
			
			string	_url	= AL_Webview.MakeURL("web/event_detail",_ht);
			
			//キャラクターのフルネームを取得
			string	base_path;
			// GAME_KEY "g1" and CHARACTER_KEY "c1" give the path character/g1/c1/header.json. The
			// character's full_name from that file becomes the web view title.
			base_path	= "character/" +	(string)	data.ht["GAME_KEY"]
				+					"/"+	(string)	data.ht["CHARACTER_KEY"]
				+					"/";
			Hashtable	header_ht				= AL_FileManager.Load_json(base_path + "header.json") ;
			
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TITLE",(string)header_ht["full_name"]);
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TAB","CHARACTER");
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_OPTION","RICH");
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL",_url);
			AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
			return_flg	= true;
			}

			break;
		case URL_Scheme.Parameter_Type.p_shop:
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_SHOP");
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_CATEGORYNAME",data.ht["CATEGORY_NAME"]);
			AL_SceneManager.Instance.nextScene("Scene_ShopRoomTop");
			return_flg	= true;
			break;
	  case URL_Scheme.Parameter_Type.p_collection:
				AL_SceneManager.Instance.setSceneData("KEY_MYROOM_COLLECTION_CATEGORY_NAME",data.ht["CATEGORY_NAME"]);
				AL_SceneManager.Instance.nextScene("Scene_MyRoomCollectionTop");
				return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_character_present:
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY",data.ht["GAME_KEY"]);
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY",data.ht["CHARACTER_KEY"]);
				AL_SceneManager.Instance.nextScene("Scene_KareRoomPresent");
				return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_character_love_detail:
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY",data.ht["GAME_KEY"]);
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY",data.ht["CHARACTER_KEY"]);
				AL_SceneManager.Instance.nextScene("Scene_KareRoomStatusDetail");
				return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_shortage_currency:
			{
				//COIN or TICKETしかこない
				AL_SceneManager.eLACK_ALERT_TYPE _kind	= AL_SceneManager.eLACK_ALERT_TYPE.COIN;
				if( (string)data.ht["SHORTAGE_CATEGEORY_KEY"] == "TICKET" ){
					_kind	= AL_SceneManager.eLACK_ALERT_TYPE.TICKET;	
				}
				AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_QUEST_DETAIL_GAME_KEY",_kind);
				AL_SceneManager.Instance.nextScene("Scene_KareRoomLackAlert");
				return_flg	= true;
			}
			break;
		case URL_Scheme.Parameter_Type.p_item_list:
				AL_SceneManager.Instance.nextScene("Scene_MyRoomItemTop");
				return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_myroom_closet:
				AL_SceneManager.Instance.nextScene("Scene_MyRoomClosetTop");
				return_flg	= true;
			break;
		case URL_Scheme.Parameter_Type.p_quest_capsule:
			//WebViewでガチャ(詳細でガチャ回すと戻ってこれないので専用ビューを用意)
			string u_title	= AL_webapi_UserData.Instance.UnescapeDataString((string)data.ht["TITLE"]);
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_GAME_KEY",		data.ht["GAME_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_CHARACTER_KEY",	data.ht["CHARACTER_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_QUEST_KEY",		data.ht["QUEST_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE_GACHAKEY_EVENT",			data.ht["CAPSULE_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_GACHA");
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TITLE", u_title);
			AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
			return_flg	= true;
			
			break;

		default:
			break;
		}
		return return_flg;
	}
	

	//MailがQuest報酬ものだった場合、アイテム取得コマンドで開く
	public	static	void	mailCall(URL_Scheme.Data data,AL_webapi_UserDataDelegate _delegate){
		Hashtable	_ht	= new Hashtable();
			// MAIL_ID is sent as the vmail id to OPEN_VMAIL, and the response is delivered to
			// _delegate.
			_ht.Add(AL_webapi_UserData.APIKEY_NAME_VMAIL_ID,data.ht["MAIL_ID"]);
		AL_webapi_UserData.Instance.ApiCall(_delegate,AL_webapi_url.TYPE.OPEN_VMAIL, _ht);
	}

	
	//PushのURLコマンドから、AL_SceneItemGetをアイテムキー受け取りの状態で呼び出す。
	public	static	void	pushItemListCall(URL_Scheme.Data data){
		// The Hashtable constructor copies the entries into a new table, so later changes to
		// data.ht do not reach the stored scene data.
		Hashtable	_ht	= new Hashtable(data.ht);
		AL_SceneManager.Instance.setSceneData("KEY_ITEMGET_TYPE_URL_COMMAND",_ht);
		AL_SceneManager.Instance.nextScene("Scene_ItemGet");
	}
	
	//実行系API
	public	static	void	executionAPI(URL_Scheme.Data data,AL_webapi_UserDataDelegate _delegate){
		//DataにAPIのバクバク行動番号を入れる
		string	_val	= (string)data.ht[URL_Scheme.NO_LABEL];	
		AL_FileManager.SaveTextDebug(" moji "+_val);
		// The first comma field is the API path and the rest are key:value pairs.
		// "user/edit,name:abc,age:3" calls url_api+"user/edit" with name=abc and age=3 added to
		// the common fields.
		string[]	_values	= _val.Split(',');
		AL_webapi_postdata	post_data	= new AL_webapi_postdata();
		Hashtable	_ht	= new Hashtable();
		post_data.CommonHash( _ht);
		for (int i = 1; i < _values.Length; i++) {
			string[]	key_val	= _values[i].Split(':');
			// Only the text before and after the first colon is used. Hashtable.Add throws if a
			// pair repeats a key that is already present, including one added by CommonHash.
			_ht.Add(key_val[0],key_val[1]);        
		}
		//take_over作る時だけ、base64エンコード
		if(_values[0].ToString().IndexOf("create_takeover_key") >= 0 ){
			string	_data	= AL_FlagDataTakeOver.getBase64String();
			_ht.Add("takeover_data",_data);
		}
		
		AL_webapi_url	url	= new AL_webapi_url();
		AL_webapi_url.TYPE	_type	= AL_webapi_url.TYPE.NO;
		//読み込みマスク
		AL_FadeWait.waitStart();
		// The full URL is passed directly, together with TYPE.NO. The response goes to _delegate.
		AL_webapi.Instance.create_work( _delegate, AL_webapi_url.url_api+_values[0], _ht, _type);
	}
	
	
	//シナリオ再生/MyRoom再生を行う
	public	static	void playScenario(URL_Scheme.Data data,AL_webapi_UserDataDelegate _delegate)
	{
		Hashtable	_ht	= new Hashtable();
		// The value of the command's NO_LABEL field is sent as the target key of PLAY_SCENARIO.
		_ht.Add(AL_webapi_UserData.APIKEY_NAME_TARGET_KEY,data.ht[ URL_Scheme.NO_LABEL ]);
		AL_webapi_UserData.Instance.ApiCall(_delegate,AL_webapi_url.TYPE.PLAY_SCENARIO, _ht);
	}

	//アドベンチャールームのシナリオ再生。始めからor途中から
	public static bool playADV(URL_Scheme.Data data,AL_Popup.pressFunc pressedFunc){
		AL_FileManager.SaveTextDebug("steeeeeeeeeee 1111111111 ");
         // When save data exists for this character and scenario, the method only opens a
         // resume/restart popup and returns false. pressedFunc then receives the button press, and
         // the popup holds a copy of the command fields under "pop".
         if( AdventureSaveLoadManager.checkSavedata(
                (string)data.ht["CHARACTER_KEY"],
                (string)data.ht["SCENARIO_KEY"])
         )
         {
AL_FileManager.SaveTextDebug("steeeeeeeeeee 2 ");
			  AL_Popup.WINDOW_TYPE	type	= AL_Popup.WINDOW_TYPE.NORMAL;
			  AL_Popup.TITLE_TYPE 		title	= AL_Popup.TITLE_TYPE.storylord;
			  AL_Popup	popup	= null;
			  GameObject	popup_object	= new GameObject("Popup");
			                                   popup	= popup_object.AddComponent< AL_Popup >();
			  Hashtable	_ht	=new Hashtable();
			  AL_Popup.BUTTON_TYPE _btn1	= AL_Popup.BUTTON_TYPE.resume;
			  AL_Popup.BUTTON_TYPE _btn2	= AL_Popup.BUTTON_TYPE.restart;
			  popup.createPopup( type, title,615,"前回の続きから再開しますか？",_btn1,_btn2 );
			  popup.OnButtonPressed = pressedFunc;
			  popup.setStatus("pop",new Hashtable(data.ht));
			  return false;
            
         }
         
		// Without save data, the keys are stored with LoadFlg false and the adventure scene opens
		// at once, and the method returns true.
		AL_SceneManager.Instance.setSceneData("GAME_KEY",	data.ht["GAME_KEY"]);
		AL_SceneManager.Instance.setSceneData("CHARACTER_KEY",	data.ht["CHARACTER_KEY"]);
		AL_SceneManager.Instance.setSceneData("SCENARIO_KEY",	data.ht["SCENARIO_KEY"]);
		AL_SceneManager.Instance.setSceneData("TARGET_KEY",	data.ht["TARGET_KEY"]);
		AL_SceneManager.Instance.setSceneData("LoadFlg",		false);
		AL_SceneManager.Instance.nextScene("Scene_AdventureMain");
		return	true;
	}
	//アドオンをGooglePlayで購入したく場合の手順をするURLコマンド　
	public	static		void	buyAddon(URL_Scheme.Data data){
		// Both ids are read from the command fields and passed to AL_AddOnCheck unchanged.
		string	add_on_id		= (string)data.ht["ANDROID_ADDON_ID"];
		string	jewel_set_id	= (string)data.ht["JEWEL_SET_ID"];
		AL_AddOnCheck.Instance.buyAddon(add_on_id,jewel_set_id);
	}

	//買う時の量を確認する購入ポップアップを開く
	public	static	void	buyCheck(URL_Scheme.Data data,AL_Popup.pressFunc pressedFunc){
		AL_Popup.WINDOW_TYPE	type	= AL_Popup.WINDOW_TYPE.NORMAL;
		AL_Popup.TITLE_TYPE 	title	= AL_Popup.TITLE_TYPE.buy;
		AL_Popup	popup	= null;
		GameObject	popup_object	= new GameObject("Popup");
		popup	= popup_object.AddComponent< AL_Popup >();

		// The popup keeps its own copy of the command fields under "pop" for use when a button is
		// pressed.
		popup.setStatus("pop",new Hashtable(data.ht));
		AL_Popup.BUTTON_TYPE _btn1	= AL_Popup.BUTTON_TYPE.trade;
		AL_Popup.BUTTON_TYPE _btn2	= AL_Popup.BUTTON_TYPE.cancel;
		//XXXを5個宝石300個と交換しますか？
		string	message_text	= string.Empty;
		// int.Parse throws FormatException when COUNT or PRICE is not an integer.
		int count = int.Parse(data.ht["COUNT"].ToString()) ;
		// With COUNT 0 the message shows PRICE as it stands, with no quantity.
		if (count == 0){
			// NAME comes URL-escaped and is unescaped before it goes into the message.
			message_text	+= AL_webapi_UserData.Instance.UnescapeDataString((string)data.ht["NAME"]);
			message_text	+= "を";
			// SHOP_TYPE "EXCHANGE" names the jewel currency, and every other value names money.
			if(data.ht["SHOP_TYPE"].ToString() == "EXCHANGE" ){
				message_text	+= "宝石";
			}else{
				message_text	+= "マニー";
			}
			message_text	+= data.ht["PRICE"].ToString();
			message_text	+= "個と交換しますか？";
		}else{
			message_text	+= AL_webapi_UserData.Instance.UnescapeDataString((string)data.ht["NAME"]);
			message_text	+= "を";
			message_text	+= count;
			message_text	+= "個\n";
			if(data.ht["SHOP_TYPE"].ToString() == "EXCHANGE" ){
				message_text	+= "宝石";
			}else{
				message_text	+= "マニー";
			}
			int ite_price	= int.Parse(data.ht["PRICE"].ToString());
			int ite_count	= int.Parse(data.ht["COUNT"].ToString());
			// The total is unit price times count. PRICE 300 and COUNT 5 show 1500 after the item
			// name and "5個".
			int price	= ite_price * ite_count;
			message_text += price.ToString();
			message_text	+= "個と交換しますか？";
		}

		popup.createPopup( type, title , 615 , message_text , _btn1, _btn2 );
		popup.OnButtonPressed = pressedFunc;
		
	}

	//汎用Popup簡易版
	public static void popUpCommand(URL_Scheme.Data data, AL_Popup.pressFunc pressedFunc){
		AL_Popup	popup	= null;
		GameObject	popup_object	= new GameObject("Popup");
		popup	= popup_object.AddComponent< AL_Popup >();
		// The popup takes the command's id, and the nested COMMAND entry is stored under
		// "pop_command".
		popup.PopupID	=	data.id;

		string	button_type	= (string)data.ht["BUTTON_TYPE"];
		string	title		= (string)data.ht["TITLE"];
		string	text		= (string)data.ht["TEXT"];
		popup.setStatus("pop_command" , (URL_Scheme.Data)data.ht["COMMAND"]);

		AL_Popup.TITLE_TYPE 	t_title		= AL_Popup.TITLE_TYPE.notice;

		// A title other than NOTICE or CONFIRM keeps the notice title.
		if(title == "NOTICE"){
			t_title		= AL_Popup.TITLE_TYPE.notice;
		}else if(title == "CONFIRM"){
			t_title		= AL_Popup.TITLE_TYPE.confirm;
		}

		AL_Popup.BUTTON_TYPE _btn1	= AL_Popup.BUTTON_TYPE.none;
		AL_Popup.BUTTON_TYPE _btn2	= AL_Popup.BUTTON_TYPE.none;


		// A button type other than OK or YES_NO leaves both buttons as none.
		if(button_type == "OK"){
			_btn1	= AL_Popup.BUTTON_TYPE.OK;
		}else if( button_type == "YES_NO"){
			_btn1	= AL_Popup.BUTTON_TYPE.yes;
			_btn2	= AL_Popup.BUTTON_TYPE.no;
		}

		popup.createPopup( AL_Popup.WINDOW_TYPE.NORMAL, t_title , 615 , text , _btn1, _btn2 );

		popup.OnButtonPressed = pressedFunc;
		
	}
	

	//汎用WebViewシーンへ
	public static	void	webScene(URL_Scheme.Data data){
			string	_val	= (string)data.ht["TYPE"]+" "+(string)data.ht["TITLE"]+" "+(string)data.ht["URL"]+" "+(string)data.ht["TAB"];
			AL_FileManager.SaveTextDebug( _val );
			// Each of the four fields is written to scene data only when present in the command,
			// and the scene then opens regardless.
			if(data.ht["TYPE"] != null){
				AL_FileManager.SaveTextDebug( "data.ht[ TYPE ] "+(string)data.ht["TYPE"] );	
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_OPTION",data.ht["TYPE"]);	
			}
			if(data.ht["TITLE"] != null){
				AL_FileManager.SaveTextDebug( "data.ht[ TITLE ] "+(string)data.ht["TITLE"] );	
				// The title arrives URL-escaped and is stored unescaped. Type, URL and tab are
				// stored as they came.
				string utf8_data =AL_webapi_UserData.Instance.UnescapeDataString((string)data.ht["TITLE"]);
				AL_FileManager.SaveTextDebug( "data.ht[ TITLE ] "+utf8_data );	
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TITLE",utf8_data);
			}
			if(data.ht["URL"] != null){
				AL_FileManager.SaveTextDebug( "data.ht[ URL ] "+(string)data.ht["URL"] );	
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL",data.ht["URL"]);	
			}
			if(data.ht["TAB"] != null){
				AL_FileManager.SaveTextDebug( "data.ht[ TAB ] "+(string)data.ht["TAB"] );	
				AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TAB",data.ht["TAB"]);
			}

			AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}



	
	
	//動画再生
	public	static	void	playMovie(URL_Scheme.Data data)
	{
		// A NO_LABEL value of m01 produces the call text
		// playCompoundAnimation(m01,null,{{null,null,null}}).
		AL_Animation_JsonAnime.Instance.setAnimation("playCompoundAnimation(" + data.ht[URL_Scheme.NO_LABEL] + ",null,{{null,null,null}})", null);
	}
	
	
	//いちゃいちゃ演出
	public	static	void	playCompoundAnimation(URL_Scheme.Data data)
	{
		// A fresh Data with a copied field table is stored, so the anime scene keeps its own table
		// even if the caller's changes. playSerialAnimation does the same thing under the same
		// key.
		URL_Scheme.Data	_data	= new URL_Scheme.Data();
		_data.parameter_type	= data.parameter_type;
		_data.command_type		= data.command_type;
		_data.ht				= new Hashtable(data.ht);
		AL_SceneManager.Instance.setSceneData("KEY_ANIMETION_DATA",_data);
		AL_SceneManager.Instance.nextScene("Scene_AnimeRoom");
	}

	//最初の演出
	public	static	void	playSerialAnimation(URL_Scheme.Data data)
	{
		URL_Scheme.Data	_data	= new URL_Scheme.Data();
		_data.parameter_type	= data.parameter_type;
		_data.command_type		= data.command_type;
		_data.ht				= new Hashtable(data.ht);
		AL_SceneManager.Instance.setSceneData("KEY_ANIMETION_DATA",_data);
		AL_SceneManager.Instance.nextScene("Scene_AnimeRoom");
	}
	


	//マイページのアイテム詳細を見る
	public	static	void	itemDetailCall(URL_Scheme.Data data)
	{
		// Unlike the shop detail call, TITLE is stored here without unescaping.
		AL_SceneManager.Instance.setSceneData("KEY_MYROOM_ITEMDETAIL_ITEMKEY",	data.ht["ITEM_KEY"]);
		AL_SceneManager.Instance.setSceneData("KEY_MYROOM_ITEMDETAIL_TITLE",	data.ht["TITLE"]);
		AL_SceneManager.Instance.nextScene("Scene_MyRoomCollectionDetail");
	}

	//ショップのアイテム詳細を見る
	public	static	void	shopDetailCall(URL_Scheme.Data data)
	{
		AL_FileManager.SaveTextDebug(" URL_Scheme.Command_Type.shopDetailCall  ");
			
		string	_item_key	= (string)data.ht["ITEM_KEY"];
		// The item's header file decides which detail scene opens. If it cannot be loaded, an
		// error is logged and no scene change happens.
		Hashtable	_ht	= AL_FileManager.Load_json_Selecter("item/"+_item_key+"/header.json");
		
		if(_ht != null){
			// The unboxing cast needs item_type to be stored as an int in the loaded table.
			int	_item_type	= (int) _ht["item_type"];
			string	title	= string.Empty;
			// A missing TITLE becomes an empty string, and a present one is unescaped.
			if( data.ht["TITLE"] != null ){
				title	= AL_webapi_UserData.Instance.UnescapeDataString((string)data.ht["TITLE"]);
			}
			
			AL_SceneManager.Instance.setSceneData("KEY_SHOPROOM_DETAILCALL_TITLE",	title);
			AL_SceneManager.Instance.setSceneData("KEY_SHOPROOM_DETAILCALL_ITEM_KEY",	data.ht["ITEM_KEY"]);
			AL_SceneManager.Instance.setSceneData("KEY_SHOPROOM_DETAILCALL_SET_ID",	data.ht["SET_ID"]);
			AL_SceneManager.Instance.setSceneData("KEY_SHOPROOM_DETAILCALL_TYPE",	data.ht["TYPE"]);
			AL_SceneManager.Instance.setSceneData("KEY_SHOPROOM_DETAILCALL_COUNT",	data.ht["COUNT"]);
			// item_type 1 opens the avatar detail scene. Every other type opens the item detail
			// scene.
			if( _item_type == 1){
				//これはAvatar
				AL_SceneManager.Instance.nextScene("Scene_ShopRoomAvatarDetail");
			}else{
				AL_SceneManager.Instance.nextScene("Scene_ShopRoomItemDetail");
			}
		}else{
			GlobalDebugLog.Instance.error("URL_Scheme.Command_Type.shopDetailCall json not found",true);
		}
	}
   
}
