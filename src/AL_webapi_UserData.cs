/*
 * Sends game server API requests and processes their JSON replies. ApiCall picks an AL_webapi
 * sender by request type, reading its parameters from a Hashtable. When a reply arrives,
 * api_ans_call either routes it to error_code or starts any file downloads the reply lists.
 * api_ans_call_exe then runs straight away, or Update polls a small step machine until the
 * downloads report through finish. The processing stage saves returned objects, results, revisions
 * and commands to local storage. It ends by calling the completion delegate, changing scene, or
 * re-sending the request.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

using UnityEngine;
using System;
using System.Collections;


/// <summary>
/// Singleton component that is also the download delegate, so AL_Download reports back through
/// finish while a reply is waiting on its files.
/// </summary>
public class AL_webapi_UserData : MonoBehaviour , AL_DownloadDelegate
{
		
	/// <summary>
	/// Counts consecutive no-response failures across requests. It is reset only when the no-host
	/// popup is shown, so failures from different requests add up toward the limit of three.
	/// </summary>
	private int m_retry_count=0;

	/// <summary>
	/// Key names ApiCall reads from the caller's parameter table; each constant's value is the
	/// exact key the caller must use. Some cases instead read literal keys such as "addon_id",
	/// "receipts" or "buy_log".
	/// </summary>
	public static readonly string APIKEY_NAME_ALBUM_STILL_KEY="album_still_key";
	public static readonly string APIKEY_NAME_ALBUM_VOICE_KEY="album_voice_key";
	public static readonly string APIKEY_NAME_CHARACTER_KEY="character_key";
	public static readonly string APIKEY_NAME_CAPSULE_KEY="capsule_key";
	public static readonly string APIKEY_NAME_FIRST_NAME="first_name";
	public static readonly string APIKEY_NAME_GAME_KEY="game_key";
	public static readonly string APIKEY_NAME_ITEM_KEY="item_key";
	public static readonly string APIKEY_NAME_PASS_KEY="pass_key";
	public static readonly string APIKEY_NAME_PASS_TYPE="pass_type";
	public static readonly string APIKEY_NAME_QUEST_KEY="quest_key";
	public static readonly string APIKEY_NAME_SCENARIO_KEY="scenario_key";
	public static readonly string APIKEY_NAME_SHOP_SET_KEY="shop_set_key";
	public static readonly string APIKEY_NAME_SECOND_NAME="second_name";
	public static readonly string APIKEY_NAME_TARGET_KEY="target_key";
	public static readonly string APIKEY_NAME_VALUES="values";
	public static readonly string APIKEY_NAME_VMAIL_KEY="vmail_key";

	public static readonly string APIKEY_NAME_JEWEL_SET_KEY="jewel_set_key";

	/// <summary>
	/// Values under COUNT, EQUIP_INDEX, QUALITY_LEVEL, CAPSULE_INDEX and VMAIL_ID are unboxed with
	/// (int), so callers must store boxed ints under them, not strings or longs.
	/// </summary>
	public static readonly string APIKEY_NAME_COUNT_KEY="count";
	public static readonly string APIKEY_NAME_EQUIP_INDEX="equip_index";
	public static readonly string APIKEY_NAME_QUALITY_LEVEL="quality_level";
	public static readonly string APIKEY_NAME_CAPSULE_INDEX="capsule_index";
	public static readonly string APIKEY_NAME_VMAIL_ID="vmail_id";



	/// <summary>
	/// Invoked once, after a reply that held at least one player.item object has been fully saved.
	/// </summary>
	public delegate void delegate_object_updata_item();
	public delegate_object_updata_item object_updata_item;

	/// <summary>
	/// Invoked once per player.item object, with its item_key, while the reply is still being
	/// processed.
	/// </summary>
	public delegate void delegate_object_updata_item_key(string key);
	public delegate_object_updata_item_key object_updata_item_key;



	/// <summary>
	/// Sentinel -999999999 means no override; any other value replaces the server's error_code for
	/// the next reply that carries one, and is then reset.
	/// </summary>
	static int error_sp = -999999999;

	/// <summary>
	/// Stores a one-shot error code override used by api_ans_call, for example error_set(60010)
	/// makes the next reply with an error_code behave as 60010.
	/// </summary>
	public static void error_set(int ans){
		error_sp = ans;
	}

	private string debug_text=string.Empty;


	public string WEBAPI_OBJECT_DOWNLOAD="webapi_object_download";

	/// <summary>
	/// Table of error texts keyed by error code as a string, loaded once when Instance first
	/// creates the object; create_popup reads title and message entries from it.
	/// </summary>
	public static Hashtable error_json;

	// シングルトン.
	private static AL_webapi_UserData instance;
	/// <summary>
	/// Lazily creates a GameObject with this component on first access. AddComponent runs Awake at
	/// once, so UserDataMove exists before the getter returns, and the error table is loaded before
	/// any reply can be handled.
	/// </summary>
	public static AL_webapi_UserData Instance{
		get{
			if( instance == null ){
				instance = new GameObject("AL_webapi_UserData").AddComponent<AL_webapi_UserData>();
				setErrorJson ();
			}
			return instance;
		}
	}

	/// <summary>
	/// Loads the error table from Resources; if the asset is absent, p is null and reading p.text
	/// throws.
	/// </summary>
	public static void setErrorJson(){
		string file_path = "WebApi/apierror.json";
		TextAsset p = Resources.Load(file_path, typeof(TextAsset)) as TextAsset;
		error_json=AL_jsonmap.getData(p.text);
	}
	
	
	/// <summary>
	/// Cache of player item groups, keyed by group name, filled by type_object_item during one
	/// reply and written then cleared by type_object_item_save.
	/// </summary>
	Hashtable objyect_item_table = new Hashtable();

	void OnDestroy(){
		objyect_item_table=null;
		
	}

	/// <summary>
	/// Download-finished callback. The code argument is ignored and the error state is read from
	/// AL_Download instead. Step 3 makes the next Update finish processing the reply; step 5
	/// re-issues the reply's downloads and waits again.
	/// </summary>
	public void finish(int code){
		int an = AL_Download.Instance.isError();
		// The error flag is read before clear, because clear resets the downloader's state.
		AL_Download.Instance.clear();
		
		if( an == 0 ) {
			m_update_url_step=3;
		}else{
			m_update_url_step=5;
		}
	}
	/// <summary>
	/// Advance and Complete are required by AL_DownloadDelegate but do nothing here; only finish
	/// moves the step machine.
	/// </summary>
	public void Advance(float ans){}

	public void Complete(AL_DownloadPack w){
		
	}
	
	/// <summary>
	/// Holds the completion and room/wallet delegates; created in Awake, so the properties below
	/// need Awake to have run.
	/// </summary>
	private AL_webapi_UserDataMove UserDataMove;

	/// <summary>
	/// Request kept for a retry started from a popup button; set only on the no-host and code-1
	/// error paths.
	/// </summary>
	private AL_webapi.Work work_retry;
	
	
	
	public AL_webapi_UserDataDelegate _delegate_room{
		get{
			return UserDataMove.getDelegate_room();
		}
		set{
			UserDataMove.setDelegate_room(value);
		}
	}
	public AL_webapi_UserDataDelegate _delegate_wallet{
		get{
			return UserDataMove.getDelegate_wallet();
		}
		set{
			UserDataMove.setDelegate_wallet(value);
		}
	}

	/// <summary>
	/// Forwards the outcome to UserDataMove. Code 0 is sent after a normal reply and 9999999 after
	/// an error that was not retried.
	/// </summary>
	public void CallDelegate( int error_code , AL_webapi.Work s  ){
		AL_FileManager.SaveTextDebug ("CallDelegate error_code"+error_code);
		UserDataMove.CallDelegate_Complete(error_code,s);
	}

	void Awake(){
		UserDataMove=this.gameObject.AddComponent<AL_webapi_UserDataMove>();
		transform.parent=UserDataMove.transform;
	}
	void Start (){
	}
	/// <summary>
	/// Re-sends a failed request. Work built from a raw command (executionAPI) is recreated from
	/// its URL and parameters with TYPE.NO; otherwise ApiCall is run again with the saved type and
	/// parameters.
	/// </summary>
	public void ApiCallRetry(AL_webapi.Work w){
		if (w.executionAPI == true) {
			AL_webapi.Instance.create_work (w.m_delegate, w.url, w.hash, AL_webapi_url.TYPE.NO);
		} else {
			ApiCall (w.m_delegate, w.type,w.hash);

		}
	}
	/// <summary>
	/// Starts the wait overlay unless one is already showing, then calls the sender for the type.
	/// Parameters are pulled from table with ToString or direct casts, so a missing key throws
	/// NullReferenceException and a wrongly typed value throws InvalidCastException. Types not
	/// listed do nothing beyond the overlay.
	/// </summary>
	public void ApiCall( AL_webapi_UserDataDelegate d , AL_webapi_url.TYPE type ,Hashtable table ){
	
		if (AL_FadeWait.FadeWaitActiveFlg == false) {
			AL_FadeWait.waitStart();
		} else {
		}


		switch( type ){
		  case AL_webapi_url.TYPE.REGIST:
			AL_webapi.Instance .send_regist(d);
			

			break;
			
		  case AL_webapi_url.TYPE.CHECK_LOGIN_BONUS:
			AL_webapi.Instance.send_check_login_bonus(d);

			break;
			
		  case AL_webapi_url.TYPE.CHECK_REVISION:
			AL_webapi.Instance.send_check_revision(d);
			break;
			
		  case AL_webapi_url.TYPE.INIT_PLAYER:
			AL_webapi.Instance.send_init_player(d,
				table[AL_webapi_UserData.APIKEY_NAME_FIRST_NAME].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_SECOND_NAME].ToString());

			break;
			
		  case AL_webapi_url.TYPE.SET_PLAYER_NAME:
			AL_webapi.Instance.send_set_player_name(d,
				table[AL_webapi_UserData.APIKEY_NAME_FIRST_NAME].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_SECOND_NAME].ToString());
			
			break;
			
		  case AL_webapi_url.TYPE.INIT_GAME:
			AL_webapi.Instance.send_init_game(d);
			break;
		  case AL_webapi_url.TYPE.RESTORE_ALL_DATA:
			AL_webapi.Instance.send_restore_all_data(d);
			break;
			
		  case AL_webapi_url.TYPE.BUY_SHOP_SET:
			AL_webapi.Instance.send_buy_shop_set(d,
				(string)table[AL_webapi_UserData.APIKEY_NAME_SHOP_SET_KEY],
				(int)table[AL_webapi_UserData.APIKEY_NAME_COUNT_KEY]);
			break;
			
		  case AL_webapi_url.TYPE.PLAY_SCENARIO:
			AL_webapi.Instance.send_play_scenario(d,
				(string)table[AL_webapi_UserData.APIKEY_NAME_TARGET_KEY]);

			break;
			
		  case AL_webapi_url.TYPE.FINISH_SCENARIO:
			AL_webapi.Instance.send_finish_scenario(d,
				(string)table[AL_webapi_UserData.APIKEY_NAME_TARGET_KEY]);

			break;
			
		  case AL_webapi_url.TYPE.SET_SCENARIO_PASS:
			AL_webapi.Instance.send_set_scenario_pass(d,
				 table[AL_webapi_UserData.APIKEY_NAME_GAME_KEY].ToString(),
				 table[AL_webapi_UserData.APIKEY_NAME_SCENARIO_KEY].ToString(),
				 table[AL_webapi_UserData.APIKEY_NAME_PASS_KEY].ToString(),
				 table[AL_webapi_UserData.APIKEY_NAME_PASS_TYPE].ToString(),
				 table[AL_webapi_UserData.APIKEY_NAME_VALUES].ToString());

			break;
			
		  case AL_webapi_url.TYPE.ENTER_CHARACTER_ROOM:
			AL_webapi.Instance.send_enter_character_room(d,
				table[AL_webapi_UserData.APIKEY_NAME_GAME_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY].ToString());

			break;
			
		  case AL_webapi_url.TYPE.CHECK_STORY_SCENARIO:
			
			break;
			
		  case AL_webapi_url.TYPE.SET_ALBUM_STILL_FLAG:
			AL_webapi.Instance.send_set_album_still_flag(d, 
				table[AL_webapi_UserData.APIKEY_NAME_GAME_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_ALBUM_STILL_KEY].ToString());
				
			break;
		  case AL_webapi_url.TYPE.SET_ALBUM_VOICE_FLAG:
			AL_webapi.Instance.send_set_album_voice_flag(d, 
				table[AL_webapi_UserData.APIKEY_NAME_GAME_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_ALBUM_VOICE_KEY].ToString());
			
			break;
		  case AL_webapi_url.TYPE.PRESENT_ITEM:
			AL_webapi.Instance.send_present_item(d,
				table[AL_webapi_UserData.APIKEY_NAME_GAME_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_ITEM_KEY].ToString(),
				(int)table[AL_webapi_UserData.APIKEY_NAME_COUNT_KEY]);
			
			break;
			
		  case AL_webapi_url.TYPE.USE_ITEM:
			AL_webapi.Instance.send_use_item(d,
				table[AL_webapi_UserData.APIKEY_NAME_ITEM_KEY].ToString());

			break;
			
		  case AL_webapi_url.TYPE.SALE_ITEM:
			AL_webapi.Instance.send_sale_item(d,
				table[AL_webapi_UserData.APIKEY_NAME_ITEM_KEY].ToString(),
				(int)table[AL_webapi_UserData.APIKEY_NAME_COUNT_KEY]);
			
			break;
			
		  case AL_webapi_url.TYPE.EQUIP_AVATOR_ITEM:

			AL_webapi.Instance.send_set_equip_avator_item(d,
				(int)table[AL_webapi_UserData.APIKEY_NAME_EQUIP_INDEX],
				table[AL_webapi_UserData.APIKEY_NAME_ITEM_KEY].ToString());
			break;
			
		  case AL_webapi_url.TYPE.GET_AVATOR_IMAGE:
			AL_webapi.Instance.send_get_avator_image(d,
				table[AL_webapi_UserData.APIKEY_NAME_ITEM_KEY].ToString(),
				(int)table[AL_webapi_UserData.APIKEY_NAME_QUALITY_LEVEL]);
			break;
			
		  case AL_webapi_url.TYPE.BUY_CAPSULE:
			AL_webapi.Instance.send_buy_capsule(d,
				table[AL_webapi_UserData.APIKEY_NAME_CAPSULE_KEY].ToString(),
				(int)table[AL_webapi_UserData.APIKEY_NAME_CAPSULE_INDEX]);
			break;
		  case AL_webapi_url.TYPE.BUY_JEWEL_SET:
			AL_webapi.Instance.send_buy_jewel_set(d,
				table["addon_id"].ToString());

			break;
		  case AL_webapi_url.TYPE.SEND_RECEIPT:
			AL_webapi.Instance.send_receipt(d,
				table["addon_id"].ToString(),
				table["receipts"].ToString(),
				table["signature"].ToString());

			break;

		  case AL_webapi_url.TYPE.STATUS_CHECK:
			AL_webapi.Instance.status_check(d);
			break;

		  case AL_webapi_url.TYPE.BUY_START:
			AL_webapi.Instance.buy_start (d,
				table["addon_id"].ToString(), 
				table["jewel_set_key"].ToString()
				);
			break;

		  case AL_webapi_url.TYPE.BUY_CANCEL:
			AL_webapi.Instance.buy_cancel (d, 
			                                 table["addon_id"].ToString(), 
			                                 table["buy_log"].ToString());
			break;
			
		  case AL_webapi_url.TYPE.BUY_JEWEL:
			AL_webapi.Instance.buy_jewel (d, 
			                                table["buy_log"].ToString());

			break;
			
		  case AL_webapi_url.TYPE.GET_RESAVATION_CHECK:
			AL_webapi.Instance.send_get_resavation_check(d);

			break;
			
		  case AL_webapi_url.TYPE.GET_RESAVATION_REGIST:
			AL_webapi.Instance.send_get_resavation_regist(
				d,
				table[AL_webapi_UserData.APIKEY_NAME_JEWEL_SET_KEY].ToString(),
				table["addon_id"].ToString()
				);
			break;
			
		  case AL_webapi_url.TYPE.GET_RESAVATION_CANCEL:
			AL_webapi.Instance.send_get_resavation_cancel(d,
				table["addon_id"].ToString()
				);
			break;
			
		  case AL_webapi_url.TYPE.CREATE_TAKEOVER_KEY:
			// The takeover payload is built locally from flag data rather than taken from table.
			string takeover_data_base64=AL_FlagDataTakeOver.getBase64String ();
			AL_webapi.Instance.send_create_takeover_key(d,
				takeover_data_base64
			);
			
			break;
			
		  case AL_webapi_url.TYPE.CANCEL_TAKEOVER:
			AL_webapi.Instance.send_cancel_takeover_key(d
			);
			
			break;
			
		  case AL_webapi_url.TYPE.EXECUTE_TAKEOVER:

			AL_webapi.Instance.send_execute_takeover_key(d,
				"aaaa");
			
			break;
			
		  case AL_webapi_url.TYPE.GET_LOVE_DETAIL_INFO:
			AL_webapi.Instance.send_get_love_detail_info(d,
				table[AL_webapi_UserData.APIKEY_NAME_GAME_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY].ToString()
				);
			
			break;
			
		  case AL_webapi_url.TYPE.GET_ALL_PLAYER_DATA:
			AL_webapi.Instance.send_get_all_player_data(d);
			
			break;
		  case AL_webapi_url.TYPE.GET_QUEST_STATUS:
			AL_webapi.Instance.send_get_quest_status(d,
				table[AL_webapi_UserData.APIKEY_NAME_GAME_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY].ToString(),
				table[AL_webapi_UserData.APIKEY_NAME_QUEST_KEY].ToString()
				);
			break;
			
		  case AL_webapi_url.TYPE.SEND_VMAIL:
			AL_webapi.Instance.send_send_vmail(d,
				table[AL_webapi_UserData.APIKEY_NAME_VMAIL_KEY].ToString());

			break;

		  case AL_webapi_url.TYPE.DELETE_VMAIL:
			AL_webapi.Instance.send_delete_vmail(d,
				(int)table[AL_webapi_UserData.APIKEY_NAME_VMAIL_ID]
				);

			break;
			
		  case AL_webapi_url.TYPE.OPEN_VMAIL:
			AL_webapi.Instance.send_open_vmail(d,
				(int)table[AL_webapi_UserData.APIKEY_NAME_VMAIL_ID]
			);
			
			break;
		  case AL_webapi_url.TYPE.DUMMY_DEBUG_ADD_ITEM:
			AL_webapi.Instance.send_dummy_debug_add_item(d,
				table[AL_webapi_UserData.APIKEY_NAME_ITEM_KEY].ToString(),
				(int)table[AL_webapi_UserData.APIKEY_NAME_COUNT_KEY]
			);
			
			break;
			
		  case AL_webapi_url.TYPE.DUMMY_DEBUG_ADD_VMAIL:
			AL_webapi.Instance.send_dummy_debug_add_vmail(d,
				10
			);
			
			break;
		}

	}

	/// <summary>
	/// Polls the reply step machine each frame; a step of 0 means nothing is pending.
	/// </summary>
	void Update(){
			mode ();
	}

	/// <summary>
	/// Steps: 1 becomes 2 after one frame; 2 waits for finish to set 3 or 5; 3 completes the stored
	/// reply and moves to 4; 4 returns to idle. Step 5 restarts the reply's downloads from the
	/// stored JSON and goes back to waiting.
	/// </summary>
	void mode(){
		if( m_update_url_step > 0 ){
			switch (m_update_url_step) {
			case 1:
				m_update_url_step=2;
					break;
			case 2:
				
				break;
			case 3:
				api_ans_call_exe (m_sWork);
				m_update_url_step=4;
				break;
			case 4:
				m_update_url_step=0;
				
				break;
			case 5:
				AL_FileManager.SaveTextDebug_normal_Api("===================================type_command step type_url ");

				type_url (m_jsonData,m_sWork);
				m_update_url_step=2;
				
				break;
			case 6:
				
				break;
			case 7:
				
				break;
			}
		}
	}


	/// <summary>
	/// Handles a failed reply. e_code is -100000 when no response came back, otherwise the server's
	/// error code. Each branch either retries, re-sends, or shows a popup whose button chooses the
	/// next scene. Branches that break, and codes not listed, end the wait overlay and report
	/// 9999999 to the completion delegate.
	/// </summary>
	public void error_code( System.Collections.Hashtable jd , AL_webapi.Work s  ,int e_code){
		debug_text=string.Empty;
		debug_text+="error_code : ===========================\n";
		debug_text+="error_code : \n";
		debug_text+="error_code :    api erroe dayo (^^)/ !!\n";
		debug_text+="error_code : \n";
		debug_text+="error_code : ===========================\n";
		AL_FileManager.SaveTextDebug_error_Api(debug_text);
		GlobalDebugLog.Instance.error (" API error_code : " +s.url);
		string[] _key={"error_code"};
		// For server errors the reply must carry an error_code key, or nothing more happens and no
		// delegate is called; the no-response case skips this check.
		if( e_code !=-100000 && AL_json.ContainsKey( jd ,_key ) == false ) {
			return;
		}
		int _error_code=e_code;
		GlobalDebugLog.Instance.error (" API error_code : " +s.text);
		debug_text=string.Empty;
		debug_text+="-------------\n";

				foreach (System.Collections.DictionaryEntry item in s.hash) {
					debug_text+="k&v / "+item.Key+" / "+item.Value +" / "+item.Value.GetType()+"\n";
				}

		debug_text+="---------------------------\n";
		debug_text+="s.text       : "+s.text+"\n";
		debug_text+="s.url        : "+s.url+"\n";
		debug_text+="s.type       : "+s.type+"\n";
		debug_text+="retry_count  : "+m_retry_count+"\n";
		debug_text+="s.m_delegate : "+s.m_delegate+"\n";

		if (_error_code == -100000) {
			m_retry_count++;
		}

		AL_FileManager.SaveTextDebug_error_Api("error code"+_error_code);
		switch (_error_code) {

		case -100000:

			// With the counter starting at 0, the first two failures are retried at once (counts 1
			// and 2); the third shows the popup and resets the counter to 0.
			if(m_retry_count<3){
				Debug.Log ("no host retry "+m_retry_count);
				ApiCallRetry(s);
				return;
			}
			AL_FadeWait.waitEnd();

			Debug.Log("no host popup "+m_retry_count );
			m_retry_count=0;

			// work_retry is the same Work as s; its table is swapped for a copy of the entries so
			// later edits to the old table do not reach the retry.
			work_retry=s;
			work_retry.hash = new Hashtable(s.hash);
			AL_Popup popup2 = new GameObject("Popup_webapi_userdata_nohost").AddComponent<AL_Popup>();
			popup2.createPopup(AL_Popup.WINDOW_TYPE.NORMAL,
				AL_Popup.TITLE_TYPE.netfoul,615, "通信に失敗しました。\n電波の良いところで再度お試しください",
			                   AL_Popup.BUTTON_TYPE.retry,
			                   AL_Popup.BUTTON_TYPE.none,
			                   true);
			// The no-host path returns here without calling the completion delegate; only the
			// retry button moves things on.
			popup2.OnButtonPressed = OnPopupButtonPressed_nohost;

			return;
		// Code 1 offers a retry (index 0) or a return to the title scene, using the saved request
		// copy.
		case 1:

			AL_FadeWait.waitEnd();
			
			work_retry=s;
			work_retry.hash = new Hashtable(s.hash);
			
			
			AL_Popup popup1 = new GameObject("Popup_webapi_userdata_retry").AddComponent<AL_Popup>();
			create_popup(popup1
			             ,_error_code
			             ,AL_Popup.BUTTON_TYPE.OK
			             ,AL_Popup.BUTTON_TYPE.no
			             ,OnPopupButtonPressed_retry);

			break;

		case 2:

			AL_FadeWait.waitEnd();
			
			AL_Popup popup3 = new GameObject("Popup_webapi_userdata_appup").AddComponent<AL_Popup>();
			create_popup(popup3
			             ,_error_code
			             ,AL_Popup.BUTTON_TYPE.OK
			             ,AL_Popup.BUTTON_TYPE.none
			             ,OnPopupButtonPressed_appup);

			break;
		case 3:
			
			AL_FadeWait.waitEnd();
			
			AL_Popup popup4 = new GameObject("Popup_webapi_userdata_newdata").AddComponent<AL_Popup>();
			create_popup(popup4
			             ,_error_code
			             ,AL_Popup.BUTTON_TYPE.OK
			             ,AL_Popup.BUTTON_TYPE.none
			             ,OnPopupButtonPressed_mypage);

			break;

		// All codes in this group share one handling: a popup from the error table whose button
		// goes to the title scene.
		case 10010:
		case 10040:
		case 10050:

		case 20020:
		case 20030:
		case 21010:
		case 21020:
		case 21030:
		case 21040:
		case 21050:
		case 21060:
		case 40010:
		case 40020:
		case 40030:
		case 40040:
		case 40050:
		case 40060:
		case 40070:
		case 40080:
		case 40090:
		case 40100:
		case 40110:
		case 40120:
		case 41000:
		case 42000:
		case 43000:
		case 50010:
		case 51000:
		case 51010:
		case 51020:
		case 91000:
		case 92000:
		case 93000:
		case 98000:
		case 99000:

			AL_FadeWait.waitEnd();
			
			AL_Popup popup7 = new GameObject("Popup_webapi_userdata_errtitle").AddComponent<AL_Popup>();
			create_popup(popup7
			             ,_error_code
			             ,AL_Popup.BUTTON_TYPE.OK
			             ,AL_Popup.BUTTON_TYPE.none
			             ,OnPopupButtonPressed_title);

			break;
		// Code 94000 uses a popup whose button issues a get_all_player_data command; that reply's
		// processing then sends the player to the title scene.
		case 94000:
			
			AL_FadeWait.waitEnd();
			
			AL_Popup popup8 = new GameObject("Popup_webapi_userdata_errtitle").AddComponent<AL_Popup>();
			create_popup(popup8
			             ,_error_code
			             ,AL_Popup.BUTTON_TYPE.OK
			             ,AL_Popup.BUTTON_TYPE.none
			             ,OnPopupButtonPressed_title_getall);
			
			break;
		case 20010:
			
			AL_FadeWait.waitEnd();
			
			AL_Popup popup9 = new GameObject("Popup_webapi_userdata_errname").AddComponent<AL_Popup>();
			create_popup(popup9
			             ,_error_code
			             ,AL_Popup.BUTTON_TYPE.OK
			             ,AL_Popup.BUTTON_TYPE.none
			             ,OnPopupButtonPressed_name);
			
			break;

		// Code 60010 takes the server's update_count (string or int), saves it, writes the stored
		// value back into the request and sends the same request again. If the key is absent or
		// null, it falls through to the failure report.
		case 60010:
			string[] key={"update_count"};
			AL_FileManager.SaveTextDebug_error_Api("error 60010 1 ");
			if(AL_json.ContainsKey(jd ,key) == false){
				AL_FileManager.SaveTextDebug_error_Api("error 60010 1a ");
			}
			else
			{
				AL_FileManager.SaveTextDebug_error_Api("error 60010 2 ");
				if(jd[key[0]]!=null){
					AL_FileManager.SaveTextDebug_error_Api("error 60010 2b");
					int _revision=0;

					if(jd[key[0]].GetType()==typeof(string)){
						string _text=(string)jd[key[0]];
						// int.Parse throws on non-numeric text such as "12a"; "12" gives 12.
						_revision= int.Parse(_text);

					}else{
						_revision= (int)jd[key[0]];
					}
					
					AL_SaveLoadManager.save("update_count",_revision);
					AL_FileManager.SaveTextDebug_error_Api("error 60010 3 "+_revision);

					s.hash["update_count"]=AL_SaveLoadManager.load_int ("update_count");
					AL_FileManager.SaveTextDebug_error_Api("error 60010 4 "+(int)s.hash["update_count"]);

					ApiCall (s.m_delegate, s.type,s.hash);
					return;
				
				}
			}
			break;
		}

		AL_FadeWait.waitEnd();
		
		
		CallDelegate(9999999,s);
		
	}
	
	/// <summary>
	/// Builds a notice popup from error_json. A code with no entry gives a null _r, and the lookups
	/// that follow throw. The message is the mess entry after Regex.Unescape, so escape sequences
	/// written as text in the JSON become real characters, for example a literal \n becomes a line
	/// break.
	/// </summary>
	private void create_popup(AL_Popup popup , int code , AL_Popup.BUTTON_TYPE type1 , AL_Popup.BUTTON_TYPE type2 , AL_Popup.pressFunc press){
		
		
		Hashtable _r=(Hashtable)error_json[code.ToString()];
		string _help=(string)_r["help"];
		string _title=(string)_r["title"];
		string _mess=(string)_r["mess"];
		string _h=_title;
		string _m=Regex.Unescape(_mess);
		
		popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL,
		                  AL_Popup.TITLE_TYPE.notice,
		                  615,
		                  _m,
		                  type1,
		                  type2);
		popup.OnButtonPressed = press;
	}

	/// <summary>
	/// Re-sends the saved request without destroying the popup, so the popup's own handling must
	/// close it.
	/// </summary>
	private void OnPopupButtonPressed_nohost(AL_Popup popup, int index){

		ApiCallRetry(work_retry);
	
	}
	
	private void OnPopupButtonPressed_retry(AL_Popup popup, int index){
		Destroy (popup.gameObject);
		if (index == 0) {
			ApiCallRetry(work_retry);
		} else {
			AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
		}
	}
	
	private void OnPopupButtonPressed_appup(AL_Popup popup, int index){
		Destroy (popup.gameObject);
		Application.OpenURL (AL_Global.APP_DOWNLOAD_URL);
		AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");

	}
	private void OnPopupButtonPressed_mypage(AL_Popup popup, int index){
		Destroy (popup.gameObject);
		AL_SceneManager.Instance.setSceneData ("KEY_WEBVIEWROOM_TYPE","KEY_WEBVIEWROOM_TYPE_MYPAGE");
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}



	private void OnPopupButtonPressed_title(AL_Popup popup, int index){
		Destroy (popup.gameObject);
		AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
	}
	/// <summary>
	/// Queues and runs a get_all_player_data command; the popup is not destroyed here.
	/// </summary>
	private void OnPopupButtonPressed_title_getall(AL_Popup popup, int index){
		AL_webapi_Command.Instance.setCommand("executionAPI(methods/get_all_player_data)");
		AL_webapi_Command.Instance.CommandAction ();
			
	}
	
	private void OnPopupButtonPressed_name(AL_Popup popup, int index){
		Destroy (popup.gameObject);
		
	}


	private void EscapeDataString( AL_webapi.Work s){

	}

	/// <summary>
	/// Returns false if any non-null name is ".." or contains '/' or '\'; null names are skipped
	/// and empty strings pass. For example ("g1","c1") gives true and ("g1","a/b") gives false. It
	/// guards the file paths built from server keys in type_object.
	/// </summary>
	private static bool IsPathSegment(params string[] names){
		foreach (string name in names) {
			if (name == null) {
				continue;
			}
			if (name == ".." || name.IndexOfAny (new char[]{'/', '\\'}) >= 0) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Thin wrappers over Regex.Unescape and the System.Uri escape methods, with no extra handling.
	/// </summary>
	public string Unescape( string s){
		return Regex.Unescape(s);
	}

	public string UnescapeDataString(string str) 
	{
		
		string escaped = Uri.UnescapeDataString(str);
		
		return escaped;
	}
	
	
	public string EscapeUriString(string str) 
	{
		
		string escaped = Uri.EscapeUriString(str);
		
		return escaped;
	}

	public string EscapeDataString(string str) 
	{
		
		string escaped = Uri.EscapeDataString(str);
		
		return escaped;
	}

	/// <summary>
	/// First stage of reply handling. A failed transfer goes to error_code with -100000. A positive
	/// error code other than 60010 goes to error_code as well. Any other reply starts its file
	/// downloads; 60010 is left to the end of api_ans_call_exe, after the reply's data has been
	/// saved.
	/// </summary>
	public void api_ans_call( AL_webapi.Work s  ){
		AL_webapi_url.TYPE  _type=s.type;
		if (s.success == false) {
			// m_jsonData here still holds the previous reply, but the -100000 path does not read
			// it.
			error_code (m_jsonData, s, -100000);
			return;
		}
		

		m_jsonData=AL_jsonmap.getData (s.text);
			string[] _key={"error_code"};
			m_jsonErrorCode=0;

		if (AL_json.ContainsKey (m_jsonData, _key) == true) {
				// The (int) unbox needs the parser to have produced a boxed int for error_code.
				m_jsonErrorCode = (int)m_jsonData [_key [0]];
			if(error_sp!=-999999999){
				m_jsonErrorCode=error_sp;
				error_sp=-999999999;
			}
				AL_FileManager.SaveTextDebug ("error code = "+m_jsonErrorCode);
			    if(m_jsonErrorCode>0 && m_jsonErrorCode!=60010){
					error_code(m_jsonData,s,m_jsonErrorCode);
					return;
			    }
		} else {
			AL_FileManager.SaveTextDebug ("error code off ");
		}

		// The delegate is registered before type_url starts downloads, so finish can reach this
		// object when they end.
		AL_Download.Instance.setDownloadDelegate = this;
	

		AL_FileManager.SaveTextDebug_normal_Api("===================================type_command step type_url ");
		type_url (m_jsonData,s);
		// If no downloads were queued, the reply is completed in the same call. Otherwise the
		// reply is stored and step 1 hands it to Update, which waits for finish.
		if (AL_Download.Instance.get_TaskNum() == 0) {
			api_ans_call_exe (s);
		} else {
			m_sWork = s;
			m_update_url_step=1;
		}

	}

	/// <summary>
	/// State of the reply being processed; only one is held. A second reply arriving before step 4
	/// replaces m_jsonData and m_sWork.
	/// </summary>
	System.Collections.Hashtable m_jsonData;
	
	int m_jsonErrorCode;
	int m_update_url_step;
	AL_webapi.Work m_sWork;
	
	/// <summary>
	/// Second stage: runs handling for the reply type, then object, result, love and command
	/// processing in that order. It saves the update_count revision and finally changes scene,
	/// re-sends for 60010, or reports success. type_object runs first because its return value
	/// decides whether revisions are saved now or deferred.
	/// </summary>
	public void api_ans_call_exe( AL_webapi.Work s ){
		AL_webapi_url.TYPE  _type=s.type;
		switch (_type) {

		case AL_webapi_url.TYPE.RESTORE_ALL_DATA:

			break;

		case AL_webapi_url.TYPE.REGIST:
			// REGIST records the new player id and resets update_count to 0 and restore to 1, but
			// only when player_id is present in the reply.
			string _path=AL_FileManager.getPath (AL_FileManager.TYPE_PATH.SAVEDATA);

			string[] _plankey={"player_id"};

			if (m_jsonData [_plankey [0]] != null) {
				int _pid = (int)m_jsonData ["player_id"];
			
				AL_SaveLoadManager.save ("update_count", 0);
				AL_SaveLoadManager.save ("restore", 1);
				AL_SaveLoadManager.save ("pid", _pid);
			}

			break;

		case AL_webapi_url.TYPE.CHECK_LOGIN_BONUS:
			string[] keys={ "result", "objects", "server_date", "update_count" };
			// If any of the four keys is missing, the whole method returns, so no objects are
			// saved and no delegate is called.
			if( AL_json.ContainsKey( m_jsonData ,keys) == false ) {
				return;
			}

			Hashtable hashtable = (Hashtable)m_jsonData[keys[0]];

			int chain= (int)hashtable["chain_count"];
			AL_SaveLoadManager.save("chain_count",chain);
			break;

		default:
			break;
		}


		AL_FileManager.SaveTextDebug_normal_Api("===================================type_command step type_object ");
		// True means resource downloads were listed, and the revision numbers below are parked in
		// scene data instead of being saved.
		bool object_type=type_object (m_jsonData,s);
		AL_FileManager.SaveTextDebug_normal_Api("===================================type_command step type_result ");
		type_result (m_jsonData,s,object_type);
		AL_FileManager.SaveTextDebug_normal_Api("===================================type_command step type_rise_love ");
		type_rise_love (m_jsonData,s);
		AL_FileManager.SaveTextDebug_normal_Api("===================================type_command step type_command ");
		type_command (m_jsonData,s);
		
		string[] key={"update_count"};
		if(AL_json.ContainsKey(m_jsonData ,key) == true && m_jsonData[key[0]]!=null){
			
			int _revision=0;
			// update_count may arrive as text or as a number; both are accepted, as in error_code.
			if(m_jsonData[key[0]].GetType()==typeof(string)){
				string _text=(string)m_jsonData[key[0]];
				_revision= int.Parse(_text);
				
			}else{
				_revision= (int)m_jsonData[key[0]];
			}

			if(object_type==false){
				
				AL_FileManager.SaveTextDebug_error_Api ("update_count re "+_revision);
				AL_SaveLoadManager.save("update_count",_revision);
				
				
				
				Debug.Log("update_count save  "+_revision+"   ********************************");
				
			}else{
				Debug.Log("update_count SET : "+_revision+" ***********************");
				AL_SceneManager.Instance.setSceneData("KEY_START_ROOM_CHECK_REVISION",_revision);
			}
			
		}

		
		// A get_all_player_data reply always ends at the title scene and never calls the
		// completion delegate.
		if(s.url.IndexOf("get_all_player_data")>=0){
			AL_FadeWait.waitEnd();
			AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
		}else{
			
			// The 60010 re-send happens only after all of this reply's data has been stored.
			if (m_jsonErrorCode == 60010) {
				error_code(m_jsonData , s , 60010);
				return;
			}
			
			CallDelegate(0,s);
		}

	}

	void type_rise_love( System.Collections.Hashtable jd ,  AL_webapi.Work s){

	}

	/// <summary>
	/// Applies fields from the reply's result object. refresh_count is stored only when it is a
	/// boxed int, saved or deferred by downloadFlg in the same way as update_count. Takeover,
	/// takeover-key and purchase outcomes are then handled by URL, and the result is written to
	/// result/&lt;type&gt;.json.
	/// </summary>
	void type_result( System.Collections.Hashtable jd , AL_webapi.Work s , bool downloadFlg ){
		string[] key={"result"};
		if(AL_json.ContainsKey(jd ,key) == false){
			return;
		}
		Hashtable result=(Hashtable)jd[key[0]];

		if (result == null) {
			return;
		}
		if (result != null) {
			string[] key2={"refresh_count"};
			if(AL_json.ContainsKey(result ,key2) == false){
			}else{

				if(result[key2[0]]!=null){
					if(result[key2[0]].GetType()==typeof(int)){
						int _revision=(int) result[key2[0]];
						if(downloadFlg==false){
							Debug.Log("refresh_count Save : "+_revision+" ***********************");
							AL_SaveLoadManager.save("refresh_count",_revision);
						}else{
							Debug.Log("refresh_count SET : "+_revision+" ***********************");
							AL_SceneManager.Instance.setSceneData("KEY_START_ROOM_REFRESH_REVISION",_revision);
						}
					}
				}else{

				}
			}


			if (s.url.IndexOf ("methods/execute_takeover") >= 0) {
					if (result.ContainsKey ("success") == true && result.ContainsKey ("result_code") == true && result.ContainsKey ("player_id") == true) {
						if (result ["success"] != null && result ["result_code"] != null && result ["player_id"] != null) {
							int success = (int)result ["success"];

							int result_code = (int)result ["result_code"];

							int player_id = (int)result ["player_id"];
							// A takeover counts only when success is 1 and result_code is 8001.
							// Then the new player id is saved, and the takeover data is applied if
							// it is a non-empty string.
							if (success == 1 && result_code == 8001) {
								AL_SaveLoadManager.save ("pid", player_id);	
								if(result.ContainsKey ("takeover_data") == true){
									if (result ["takeover_data"] != null) {
										string takeover_data = (string)result ["takeover_data"];
										Debug.Log(" takeover_data "+takeover_data);
										if (takeover_data.Length > 0) {
											AL_FlagDataTakeOver.setBase64String (takeover_data);
										}
									}
								}
							}
						}

					}
			}


			if (s.url.IndexOf ("methods/create_takeover") >= 0) {
				
				if (result.ContainsKey ("takeover_key") == true && result.ContainsKey ("result_code") == true) {
					string takeover_key = (string)result ["takeover_key"];
					int result_code = (int)result ["result_code"];
					// The takeover key is saved only for result_code 0.
					if (result_code == 0) {
						AL_SaveLoadManager.save ("takeover_key", takeover_key);
					}
					
				}
			}
			
			
			// buy_jewel_set is tested before buy_jewel because the URL "methods/buy_jewel_set"
			// also contains "methods/buy_jewel". buy_jewel_set takes addon_id from the request,
			// while buy_jewel takes it from the reply. Both clear buyaddon and report the payment
			// only for result_code 0.
			if (s.url.IndexOf ("methods/buy_jewel_set") >= 0) {
				if(result.ContainsKey ("payment_value") == true && result.ContainsKey ("result_code") == true) {
					string takeover_key = (string)result ["takeover_key"];
					int result_code = (int)result ["result_code"];
					AL_SaveLoadManager.save ("buyaddon",0);
					if (result_code == 0) {
						string addon_id =(string)s.hash["addon_id"];
						// payment_value must be a boxed int; it is widened to double for the
						// payment report.
						double value =(int) result ["payment_value"];
						AL_Partytrack.sendPayment(addon_id,1,"JPY",value);
					}
				}
			}else if (s.url.IndexOf ("methods/buy_jewel") >= 0) {
				if(result.ContainsKey ("payment_value") == true && result.ContainsKey ("result_code") == true) {
				
					int result_code = (int)result ["result_code"];
					AL_SaveLoadManager.save ("buyaddon",0);
					if (result_code == 0) {
						string addon_id =(string) result ["addon_id"];
						double value =(int) result ["payment_value"];
						AL_Partytrack.sendPayment(addon_id,1,"JPY",value);
					}
				}
			}
			string json = AL_json.getString (result);
			AL_FileManager.Save_Object ("result/" + s.type + ".json", json);
		}else{
		}
	}
	/// <summary>
	/// Takes a command string from result.command, URL-decodes it, then undoes backslash escapes.
	/// It only hands the text to AL_webapi_Command.setCommand and does not run it.
	/// </summary>
	void type_command( System.Collections.Hashtable jd ,  AL_webapi.Work s)
	{
		
		string[] key={"result"};
		if(AL_json.ContainsKey(jd ,key) == false){
			return;
		}
		Hashtable result=(Hashtable)jd[key[0]];
		if (result != null) {
			
			if(AL_json.ContainsKey(result ,"command") == false){
				return;
			}

			
				if (result != null) {
					if(result["command"]!=null){
					string text=(string)result ["command"];
					
						text= UnityEngine.WWW.UnEscapeURL(text);
						AL_FileManager.SaveTextDebug_normal_Api("type_command step 4 "+text);
						text= Regex.Unescape(text);
						AL_FileManager.SaveTextDebug_normal_Api("type_command step 5 "+text);
						AL_webapi_Command.Instance.setCommand (text);
					
					}else{
					
					}
				}else{

				}
			
		}
		AL_FileManager.SaveTextDebug_normal_Api("type_command step 6 ");
	}

	/// <summary>
	/// Queues downloads for any url, l_url, s_url and m_url entries in result. Each file is named
	/// by its key, except url, which is named avator_ plus the requested quality level for
	/// GET_AVATOR_IMAGE (level 2 gives avator_2) and avator_1 for every other type.
	/// </summary>
	void type_url( System.Collections.Hashtable jd , AL_webapi.Work s  ){
		string[] key={"result"};
		if(AL_json.ContainsKey(jd ,key) == false){
			return;
		}
		Hashtable result=(Hashtable)jd[key[0]];

		if( result != null ){
			string[] key_url={"url"};
			if(AL_json.ContainsKey(result ,key_url) == false){
			}else if(s.type==AL_webapi_url.TYPE.GET_AVATOR_IMAGE){
				
				string _url =(string)result[key_url[0]];
				int _level=(int)s.hash[APIKEY_NAME_QUALITY_LEVEL];
				// Each download clears the downloader's stop flag first, so a stopped downloader
				// is restarted.
				AL_Download.Instance.setStop(false);
				AL_Download.Instance.Download(_url,"avator_"+_level);
			}else{
				string _url=(string)result[key_url[0]];
				AL_Download.Instance.setStop(false);
				AL_Download.Instance.Download(_url,"avator_"+1);
			}

			string[] key_url2={"l_url"};
			if(AL_json.ContainsKey(result ,key_url2) == false){
			}else{
				
				string _url=(string)result[key_url2[0]];
				AL_Download.Instance.setStop(false);
				AL_Download.Instance.Download(_url,"l_url");

			}

			string[] key_url3={"s_url"};
			if(AL_json.ContainsKey(result ,key_url3) == false){
			}else{
				
				string _url=(string)result[key_url3[0]];
				AL_Download.Instance.setStop(false);
				AL_Download.Instance.Download(_url,"s_url");
				
			}

			string[] key_url4={"m_url"};
			if(AL_json.ContainsKey(result ,key_url4) == false){
			}else{
				
				string _url=(string)result[key_url4[0]];
				AL_Download.Instance.setStop(false);
					AL_Download.Instance.Download(_url,"m_url");
				
			}
			
		}else{
			
		}
	}

	/// <summary>
	/// Saves every object in the reply's objects array and builds the resource download list. It
	/// returns true when at least one resource must be downloaded. The early return when objects is
	/// absent also skips the object-data and item saves at the end.
	/// </summary>
	public bool type_object( System.Collections.Hashtable jd , AL_webapi.Work s){
		
		
		AL_ObjectFileData.Instance.init();
		
		
		
		string[] key={ "objects" };

		if( AL_json.ContainsKey( jd ,key) == false ) {
				return false;
		}

		bool player_item=false;

		bool album_flag1=false;
		bool album_flag2=false;

			ArrayList objects=null;

			if(jd[key[0]]!=null){
				objects=(ArrayList)jd[key[0]];
			}


			Hashtable header=null;
			if(jd["result"]!=null){
				header=(Hashtable)jd["result"];

			}


			ArrayList list=new ArrayList();

			AL_FileManager.SaveTextDebugAPIOBJ ("------------------------ "+AL_TimeUtil.getNowTime("dd:HH:mm:ss"));

			if(objects!=null){
				if(objects.Count >0){

					int mainrevision=-1;
					AL_webapi.Instance.resource_revision_check_load ();
					string[] mainrevision_key={"main_revision"};
					// mainrevision_tmp holds the incoming main revision until downloads are not
					// needed; it is reset to 0 first so an older value cannot be committed.
					AL_SaveLoadManager.save("mainrevision_tmp",0);

					if(header!=null){
						if (AL_json.ContainsKey (header, mainrevision_key) == true) {
							mainrevision= (int)header [mainrevision_key [0]];

							AL_SaveLoadManager.save("mainrevision_tmp",mainrevision);

						}
					}


					// Each entry is dispatched on its type string; a missing type becomes empty
					// and matches no branch.
					for (int cnt=0;cnt<objects.Count;cnt++) {

						Hashtable j_objects_t=(Hashtable)objects[cnt];
						string type = string.Empty;
						if (j_objects_t["type"] != null) {
							type = (string)j_objects_t["type"];
						}


						if(type.CompareTo("resource")==0){
							string[] res_key={"resource_key","resource_type","mode","sub_revision","url","mode"};

							// Resource entries must carry sub_revision, resource_key, url, mode
							// and resource_size, or the casts throw. Entries with size 0 or less
							// are ignored.
							int sub_revision=(int)j_objects_t[res_key[3]];
							string resource_key=(string)j_objects_t[res_key[0]];
							string url=(string)j_objects_t[res_key[4]];
							int mode=(int)j_objects_t[res_key[5]];
							int size=(int)j_objects_t["resource_size"];
							string ov_text=string.Empty;

							bool add_list=false;
							if(size>0){
								// Without a main_revision in the header, only mode 0 resources
								// whose sub-revision check returns 0 or 2 are listed; other
								// results skip the entry.
								if(mainrevision==-1){

									int res=AL_webapi.Instance.resource_revision_check(resource_key,sub_revision);
									if( res == 0 || res == 2 ){

										switch (mode) {
										case 0://常にDL

											AL_FileManager.SaveTextDebugAPIOBJ (url+" : "+sub_revision);

											add_list=true;
											list.Add(AL_json.getString(j_objects_t));

											break;

										case 1:
											break;

										case 2:

											break;

										}
									}else{
										continue;
									}


								}else{

									int main_res=AL_webapi.Instance.resource_revision_check(mainrevision_key[0],mainrevision);

									// A main-revision check result of 9999 stops the whole method
									// with false. Files in resource_list are then not refreshed,
									// and object data and items are not saved.
									if(main_res==9999){
										return false;
									}else{
										switch (mode) {
										case 0://常にDL
											
											int _sub_res=AL_webapi.Instance.resource_revision_check(resource_key,sub_revision);
											
											
											if( _sub_res == 0 || _sub_res == 2 ){
												add_list=true;
												list.Add(AL_json.getString(j_objects_t));
											}
											break;

										// Mode 1 lists the resource only when its check returns 0,
										// unlike mode 0, which also accepts 2.
										case 1:
											
											int _sub_res1=AL_webapi.Instance.resource_revision_check(resource_key,sub_revision);
											
											
											if( _sub_res1 == 0 ){
												
												add_list=true;
												list.Add(AL_json.getString(j_objects_t));
												
											}	
											
											break;

										case 2:
											
											int _sub_res2=AL_webapi.Instance.resource_revision_check(resource_key,sub_revision);
											
											
											if( _sub_res2 == 0 ){
												// Mode 2 downloads nothing; on a check result of 0
												// it deletes the local files for the key. Dots
												// become folders, so "a.b.c" searches a/b/c.
												string _resource_key=resource_key.Replace('.', '/');
												string[] _s=AL_FileManager.GetFiles(_resource_key,"data",AL_FileManager.TYPE_PATH.OTHER);
												if(_s!=null){
													for (int i = 0; i < _s.Length; i++) {
														AL_FileManager.DeleteExe( _s[i]);
														
													}
												}
												
											}
											break;

										}
									}
								}





							}

						}else if(type.CompareTo("character.banner")==0){
							string json=AL_json.getString(j_objects_t);
							string _game_key=(string)j_objects_t["game_key"];
							string _character_key=(string)j_objects_t["character_key"];
							// Objects with keys are saved under folders named by those keys, and
							// only when every key passes IsPathSegment; otherwise the object is
							// dropped.
							if(IsPathSegment(_game_key,_character_key)){
								AL_FileManager.Save_Object(type+"/"+_game_key+"/"+_character_key+"/header.json",json);
							}
						}else if(type.CompareTo("player.play_status")==0){
							string json=AL_json.getString(j_objects_t);
							AL_FileManager.Save_Object(type+"/header.json",json);

						}else if(type.CompareTo("game.status")==0){
							string json=AL_json.getString(j_objects_t);
							string _game_key=(string)j_objects_t["game_key"];

							if(IsPathSegment(_game_key)){
								AL_FileManager.Save_Object(type+"/"+_game_key+"/header.json",json);
							}
						}else if(type.CompareTo("player.name")==0){
							string json=AL_json.getString(j_objects_t);
							AL_FileManager.Save_Object(type+"/header.json",json);
							
						}else if(type.CompareTo("player.vmail")==0){
							string json=AL_json.getString(j_objects_t);
							AL_FileManager.Save_Object(type+"/header.json",json);
							
						}else if(type.CompareTo("acquisition.item")==0){
							string json=AL_json.getString(j_objects_t);
							AL_FileManager.Save_Object(type+"/header.json",json);
							
						}else if(type.CompareTo("character.status")==0){
							string json=AL_json.getString(j_objects_t);
							string _game_key=(string)j_objects_t["game_key"];
							string _character_key=(string)j_objects_t["character_key"];

							if(IsPathSegment(_game_key,_character_key)){
								AL_FileManager.Save_Object(type+"/"+_game_key+"/"+_character_key+"/header.json",json);
							}
						}else if(type.CompareTo("character.room")==0){
							string json=AL_json.getString(j_objects_t);
							string _game_key=(string)j_objects_t["game_key"];
							string _character_key=(string)j_objects_t["character_key"];
							if(IsPathSegment(_game_key,_character_key)){
								AL_FileManager.Save_Object("character.room/"+_game_key+"/"+_character_key+"/header.json",json);
							}
						
						}else if(type.CompareTo("player.equip_item")==0){
							string json=AL_json.getString(j_objects_t);
							int equip_index=(int)j_objects_t["equip_index"];
							// equip_index is an int, so it is used in the path without the segment
							// check.
							AL_FileManager.Save_Object(type+"/"+equip_index+"/header.json",json);

						}else if(type.CompareTo("player.item")==0){
							player_item=true;

							// Items are also merged into the grouped item cache, which is written
							// after the loop.
							type_object_item(j_objects_t);


							string json=AL_json.getString(j_objects_t);
							string _item_key=(string)j_objects_t["item_key"];

							if(IsPathSegment(_item_key)){
								AL_FileManager.Save_Object(type+"/"+_item_key+"/header.json",json);
							}

						}else if(type.CompareTo("player.wallet")==0){

							
							string json=AL_json.getString(j_objects_t);
							
							AL_FileManager.Save_Object(type+"/header.json",json);
						}else if(type.CompareTo("acquisition.wallet")==0){

							
							string json=AL_json.getString(j_objects_t);
							
							AL_FileManager.Save_Object(type+"/header.json",json);
						}else if(type.CompareTo("scenario.pass")==0){

							
							string json=AL_json.getString(j_objects_t);
							string _scenario_key=(string)j_objects_t["scenario_key"];
							string _pass_key=(string)j_objects_t["pass_key"];
							string _game_key=(string)j_objects_t["game_key"];
							
							if(IsPathSegment(_game_key,_scenario_key,_pass_key)){
								AL_FileManager.Save_Object(type+"/"+_game_key+"/"+_scenario_key+"/"+_pass_key+"/header.json",json);
							}
						}else if(type.CompareTo("character.album_still")==0){
							album_flag1=true;
							string json=AL_json.getString(j_objects_t);
							string _game_key=(string)j_objects_t["game_key"];
							string _character_key=(string)j_objects_t["character_key"];
							string _album_still_key=(string)j_objects_t["album_still_key"];
							// Album entries are also recorded in AL_ObjectFileData's new-entry
							// tables and flag a badge refresh after the loop.
							AL_ObjectFileData.Instance.init (AL_ObjectFileData.TYPE.character_album_still_newtable);
							AL_ObjectFileData.Instance.setData_character_album(AL_ObjectFileData.TYPE.character_album_still_newtable,
				                                                         		_game_key,
				             					                                  _character_key,
				             					                                 _album_still_key,
							                                                    (int)j_objects_t["status"]);
							
							if(IsPathSegment(_game_key,_character_key,_album_still_key)){
								AL_FileManager.Save_Object(type+"/"+_game_key+"/"+_character_key+"/"+_album_still_key+"/header.json",json);
							}
						}else if(type.CompareTo("character.album_voice")==0){
							album_flag2=true;
							string json=AL_json.getString(j_objects_t);
							string _game_key=(string)j_objects_t["game_key"];
							string _character_key=(string)j_objects_t["character_key"];
							string _album_voice_key=(string)j_objects_t["album_voice_key"];
							
							AL_ObjectFileData.Instance.init (AL_ObjectFileData.TYPE.character_album_voice_newtable);
							AL_ObjectFileData.Instance.setData_character_album(AL_ObjectFileData.TYPE.character_album_voice_newtable,
							                                                   	_game_key,
							                                                    _character_key,
					             												_album_voice_key,
							                                                    (int)j_objects_t["status"]);
							
							if(IsPathSegment(_game_key,_character_key,_album_voice_key)){
								AL_FileManager.Save_Object(type+"/"+_game_key+"/"+_character_key+"/"+_album_voice_key+"/header.json",json);
							}


						}
					}



						// Old resource lists are removed before the new one is written, so only
						// the list from this reply remains.
						string[] files=AL_FileManager.GetFiles("resource_list");
						if(files!=null){
							for (int i = 0; i < files.Length; i++) {
								AL_FileManager.DeleteExe(files[i]);
								
							}
						}


						// Writes the list as JSON text: list holds the resource objects, type
						// holds the request type, and api holds the request parameters except
						// appver, _debug, pid, hkey and update_count. Nothing is written when the
						// list is empty.
						string setText=string.Empty;
						if(list.Count>0){
					
							setText="{ \"list\":[\n"+"";
							
							for (int i = 0; i < list.Count; i++) {
								setText+=list[i].ToString()+",\n";
							}
							// Cuts the final ",\n". For entries A and B the text becomes "{
							// \"list\":[\nA,\nB\n]".
							setText=setText.Substring(0,setText.Length-2);
							setText+="\n]";
						setText+=",\n";

						if(s!=null){
							setText+="\"type\":{\n   ";
							setText+="\""+"type"+"\":\""+ s.type+"\"";
							setText+="\n}";
							setText+=",\n";
						}
						setText+="\"api\":{\n   ";

						if(s!=null){
						foreach (DictionaryEntry item in s.hash) {
								if(item.Key.GetType()==typeof(string)){
								string _s=	(string)item.Key;
								switch (_s){
									case "appver":
									case "_debug":
									case "pid":
									case "hkey":
									case "update_count":
										break;
									default:
										setText+="  \""+item.Key+"\":\""+item.Value+"\""+",\n";
										break;
								}
							}
						}
						}else{
							setText+="  \"test\":\"test\""+",\n";
						}
						setText=setText.Substring(0,setText.Length-2);
						setText+="\n}";
						setText+="\n}";
						if(s!=null){
							AL_FileManager.Save("resource_list/"+s.type+".tmp",setText);
						}else{
							AL_FileManager.Save("resource_list/test.tmp",setText);
						}
				}

			}
		}else{

		}


		// Saving happens after the loop, so every object in the reply is applied before anything
		// is written.
		AL_ObjectFileData.Instance.save();

		type_object_item_save();

		if(player_item){
			if(object_updata_item!=null){
				object_updata_item();
			}
		}


		if(album_flag1 || album_flag2){
			AL_BadgeCalcManager.refreshData();
		}

		// When downloads are pending, the main revision is not committed, so an interrupted
		// download is checked again next time.
		if(list.Count>0){
			list=null;
			return true;
		}else{



			// The incoming main revision is committed only if it is positive and higher than the
			// stored one: stored 5 and incoming 7 saves 7, while stored 8 and incoming 7 keeps 8.
			int mainrevision=		AL_SaveLoadManager.load_int("mainrevision_tmp");
			if(mainrevision>0){
				
				int mr=AL_SaveLoadManager.load_int("mainrevision");
				
				if(mr<mainrevision){
					AL_SaveLoadManager.save("mainrevision",mainrevision);
					
					
				}else{
					
				}
			}
			AL_SaveLoadManager.save("mainrevision_tmp",0);

			list=null;
			return false;
		}

	}
	

	/// <summary>
	/// Writes each cached group to player.item/&lt;group&gt;.json, then empties the cache for the
	/// next reply.
	/// </summary>
	void type_object_item_save(){
		foreach (DictionaryEntry item in objyect_item_table){

			AL_FileManager.Save_Object("player.item/"+item.Key+".json",AL_json.getString((Hashtable)item.Value));

		}
		objyect_item_table.Clear();
	}

	/// <summary>
	/// Merges one item into the cache as group, then player_item_type, then item_key, each holding
	/// count, know and item_inc_date. The fields must be present with the exact types cast here.
	/// </summary>
	void type_object_item( Hashtable j_objects_t){


		string player_item_type=(string)j_objects_t["player_item_type"];
		string item_key=(string)j_objects_t["item_key"];
		int count=(int)j_objects_t["count"];
		int know=(int)j_objects_t["know"];
		string inc_date=(string)j_objects_t["inc_date"];


		if(object_updata_item_key!=null){
			object_updata_item_key (item_key);
		}



		AL_PlayerItemGroup.TYPE _projectG = AL_PlayerItemGroup.getGroup (player_item_type);
		

		string group=string.Empty+_projectG;
		
		// A group is first seeded from its saved file, or an empty table, so items not in this
		// reply are kept.
		if(objyect_item_table.ContainsKey(group)==false){//existField
			
			Hashtable really = AL_ObjectLoad.player_item_typejson(group);
			if(really==null){
				objyect_item_table.Add(group,new Hashtable());
				
			}else{
				objyect_item_table.Add(group,really);
			}
			
		}
		
		Hashtable groupTable=(Hashtable)objyect_item_table[group];

		
		if(groupTable.ContainsKey(player_item_type)==false){//existField
			groupTable.Add(player_item_type,new Hashtable());
			
		}
		Hashtable typeTable=(Hashtable)groupTable[player_item_type];
		if(typeTable.ContainsKey(item_key)==false){//existField
			typeTable.Add(item_key,new Hashtable());
			
		}
		
		Hashtable itemTable=(Hashtable)typeTable[item_key];
		
		// Values are overwritten, not added: an item saved with count 3 and received with count 5
		// ends with count 5.
		if(itemTable.ContainsKey("count")==false){//existField
			itemTable.Add("count",count);
			
		}else{
			itemTable["count"]=count;
		}
		if(itemTable.ContainsKey("know")==false){//existField
			itemTable.Add("know",know);
			
		}else{
			itemTable["know"]=know;
		}
		
		if(itemTable.ContainsKey("item_inc_date")==false){//existField
			itemTable.Add("item_inc_date",inc_date);
			
		}else{
			itemTable["item_inc_date"]=inc_date;
		}
		
	}



}
