/*
 * Maps each kind of server call to a relative path and resolves it against a base URL chosen by
 * deployment target. The TYPE enum values are positions in api_address, so getURL_api indexes the
 * array by the enum and getType searches it in reverse. setCurrentTarget turns a TARGET into two
 * app-name keys and hands them to setAppName_web and setAppName_api. Those setters persist the key
 * in PlayerPrefs and overwrite the static url_web and url_api. Until one of the setters runs, both
 * static URLs hold the production addresses.
 */
using System.Collections.Generic;

public class AL_webapi_url{

	private static Dictionary<string, int> m_sCyptKey;

	private static Dictionary<string, int> m_sPPackKey;

	//----------------------

	private static readonly AL_webapi_URLSetting GAM_PP = new AL_webapi_URLSetting_GAM_PP();	

	/// <summary>
	/// Static initializers run in textual order, so GAM_PP above is already built here; moving this
	/// field before it would read a null reference during type initialization.
	/// </summary>
	public static string url_web = GAM_PP.WEB.URL;	

	public static string url_api = GAM_PP.API.URL;
	
	//----------------------

	public static string[] api_address = new string[]{
		"dummy_792549067",//0
        "methods/",												//1
        "regist",   											//2
        "methods/check", 										//3
		"methods/check_revision", 								//4
		"methods/check_login_bonus", 							//5
		"methods/init_player", 									//6
		"methods/set_player_name", 								//7
		"methods/select_start_avator", 							//8
		"methods/open_game", 									//9
		"methods/init_game", 									//10
		"methods/restore_all_data", 							//11
		"methods/buy_shop_set", 								//12
		"methods/play_scenario", 								//13
		"methods/finish_scenario", 								//14
		"methods/play_story_scenario", 							//15
		"methods/finish_story_scenario", 						//16
		"methods/play_quest_scenario", 							//17
		"methods/finish_quest_scenario", 						//18
		"methods/set_scenario_status", 							//19
		"methods/set_scenario_pass", 							//20
		"methods/enter_character_room", 						//21
		"methods/check_story_scenario", 						//22
		"methods/present_item", 								//23
		"methods/equip_avator_item", 							//24
		"methods/get_avator_image", 							//25
		"methods/set_album_still_flag", 						//26
		"methods/set_album_flag", 								//27
		"methods/set_album_voice_flag", 						//28
		"methods/use_item", 									//29
		"methods/sale_item", 									//30
		"methods/buy_capsule", 									//31
		"methods/play_rendezvous", 								//32
		"methods/buy_jewel_set", 								//33
		"methods/buy_set", 										//34
		"methods/buy_check", 									//35
		"methods/buy_start", 									//36
		"methods/buy_cancel", 									//37
		"methods/buy_jewel", 									//38
		"methods/create_takeover_key", 							//39
		"methods/cancel_takeover", 								//40
		"methods/execute_takeover", 							//41
		"methods/send_vmail", 									//42
		"methods/delete_vmail", 								//43
		"methods/open_vmail", 									//44
		"methods/get_love_detail_info", 						//45
		"methods/get_all_player_data", 							//46
		"methods/get_push_item_list", 							//47
		"methods/get_quest_status", 							//48
		"methods/buy_jewel_check", 								//49
		"methods/buy_jewel_reserve", 							//50
		"methods/buy_jewel_cancel", 							//51
        "methods/dummy_method", 							//52
        "methods/debug_add_item", 							//53
        "methods/debug_get_vmail_list", 							//54
        "methods/debug_add_vmail",							//55
		
    };

    public enum RESULT_CODE{ NORMAL = 0 }

    /// <summary>
    /// Each value must equal the index of its path in api_address. UPDATE_REFRESH aliases NO at 0,
    /// so BASIC continues from 0 to 1, and CHECK = 3 selects "methods/check". Adding a member
    /// without inserting its path at the same position shifts every later lookup.
    /// </summary>
    public enum TYPE{
    	NO = 0,
    	UPDATE_REFRESH = NO,
        BASIC,												//１
        REGIST,												//２
        CHECK,												//３
        CHECK_REVISION,										//4
        CHECK_LOGIN_BONUS,									//5
        INIT_PLAYER,										//6
        SET_PLAYER_NAME,									//7
        SELECT_START_AVATOR,								//8
        OPEN_GAME,											//9
        INIT_GAME,											//10
        RESTORE_ALL_DATA,									//11
        BUY_SHOP_SET,										//12
        PLAY_SCENARIO,										//13
        FINISH_SCENARIO,									//14
        PLAY_STORY_SCENARIO,								//15
        FINISH_STORY_SCENARIO,								//16
        PLAY_QUEST_SCENARIO,								//17
        FINISH_QUEST_SCENARIO,								//18
        SET_SCENARIO_STATUS,								//19
        SET_SCENARIO_PASS,									//20
        ENTER_CHARACTER_ROOM,								//21
        CHECK_STORY_SCENARIO,								//22
        PRESENT_ITEM,										//23
        EQUIP_AVATOR_ITEM,									//24
        GET_AVATOR_IMAGE,									//25
        SET_ALBUM_STILL_FLAG,								//26
        SET_ALBUM_FLAG,										//27
        SET_ALBUM_VOICE_FLAG,								//28
        USE_ITEM,											//29
        SALE_ITEM,											//30
        BUY_CAPSULE,										//31
        PLAY_RENDEZVOUS,									//32
        BUY_JEWEL_SET,										//33
        SEND_RECEIPT,										//34
        STATUS_CHECK,										//35
        BUY_START,											//36
        BUY_CANCEL,											//37
        BUY_JEWEL,											//38
        CREATE_TAKEOVER_KEY,								//39
        CANCEL_TAKEOVER,									//40
        EXECUTE_TAKEOVER,									//41
        SEND_VMAIL,											//42
        DELETE_VMAIL,										//43
        OPEN_VMAIL,											//44
        GET_LOVE_DETAIL_INFO,								//45
        GET_ALL_PLAYER_DATA,								//46
        GET_PUSH_ITEM_LIST,									//47
        GET_QUEST_STATUS,									//48
        GET_RESAVATION_CHECK,                               //49
        GET_RESAVATION_REGIST,                              //50
        GET_RESAVATION_CANCEL,                              //51
        DUMMY_METHOT,                                       //52
        DUMMY_DEBUG_ADD_ITEM,                               //53
        DUMMY_DEBUG_GET_VMAIL_LIST,                         //54
        DUMMY_DEBUG_ADD_VMAIL,                              //55
    }

    /* 接続先 */
    public enum TARGET{
    	DIS = 0,
    	DEV,
    	TEST,		
		STAGING
	}

    /// <summary>
    /// An enum value with no case here leaves the current URLs unchanged.
    /// </summary>
    public static void setCurrentTarget(AL_webapi_url.TARGET target)
	{
		switch (target)
		{
            case TARGET.DIS:
				{
					// Each target pairs one web key with one API key; the keys must match the case
					// labels in the two setters below, or they fall to the production default.
					AL_webapi_url.setAppName_web("APP_SERVER_WEB_PP");
					AL_webapi_url.setAppName_api("APP_SERVER_API_PP");
				}
				break;
			case TARGET.DEV:
				{
					AL_webapi_url.setAppName_web("APP_SERVER_WEB_DEV");
					AL_webapi_url.setAppName_api("APP_SERVER_API_PP_DEV");
				}
				break;
            case TARGET.TEST:
				{
					AL_webapi_url.setAppName_web("APP_SERVER_WEB_TEST");
					AL_webapi_url.setAppName_api("APP_SERVER_API_PP_TEST");
				}
				break;
            case TARGET.STAGING:
				{
					AL_webapi_url.setAppName_web("APP_SERVER_WEB_STAGING");
					AL_webapi_url.setAppName_api("APP_SERVER_API_STAGING");
				}
				break;
		}
	}

	/// <summary>
	/// An empty name is ignored entirely: nothing is stored, url_web keeps its value and the game
	/// key is not updated.
	/// </summary>
	public static void setAppName_web(string appname){
		if(appname.Length>0){
			// The name is stored before it is matched, so an unknown name is saved as given while
			// url_web falls to the production URL.
			UnityEngine.PlayerPrefs.SetString("APP_SERVER_WEB_URL",appname);
			switch(appname){
                case "APP_SERVER_WEB_PP": default:   url_web = GAM_PP.WEB.URL;break;
				case "APP_SERVER_WEB_DEV":	url_web = GAM_PP.WEB.DEV_URL;break;
				case "APP_SERVER_WEB_TEST":	url_web = GAM_PP.WEB.TEST_URL;break;
				case "APP_SERVER_WEB_STAGING":	url_web = GAM_PP.WEB.STAGING_URL;break;
			}
			// Only the web setter passes the name on to AL_Global.update_game_key; setAppName_api
			// does not.
			AL_Global.update_game_key(appname);
		}
	}
	
	public static void setAppName_api(string appname){
		if(appname.Length>0){
			// Same flow as the web setter, with its own preference key.
			UnityEngine.PlayerPrefs.SetString("APP_SERVER_API_URL",appname);
			switch(appname){
                case "APP_SERVER_API_PP": default:       url_api = GAM_PP.API.URL;break;
				case "APP_SERVER_API_PP_DEV":   url_api = GAM_PP.API.DEV_URL;break;
				case "APP_SERVER_API_PP_TEST":  url_api = GAM_PP.API.TEST_URL;break;
				case "APP_SERVER_API_STAGING":  url_api = GAM_PP.API.STAGING_URL; break;
			}
		}
	}

    /// <summary>
    /// Concatenates with no separator, so it relies on each base URL ending in '/'. With the
    /// production base and TYPE.CHECK, the result is that base followed by "methods/check".
    /// </summary>
    public string getURL_api(TYPE type)
    {
        return url_api + api_address[(int)type];
    }

    /// <summary>
    /// Linear, case-sensitive exact match that returns the first hit. A path missing from the table
    /// yields TYPE.NO, which is also what the entry at index 0 maps to, so callers cannot tell the
    /// two apart.
    /// </summary>
    public TYPE getType(string url)
    {
        for(int i = 0; i < api_address.Length; ++i)
        {
            if (api_address[i] == url)
            {
                return (TYPE)(i);
            }
        }
        return TYPE.NO;
    }
}
