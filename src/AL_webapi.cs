/*
 * Queues HTTP API requests as Work records and sends them one at a time from a lazily created
 * singleton MonoBehaviour. It also keeps saved per-file revision numbers and a saved list of newly
 * added files. Each send_ method asks AL_webapi_postdata for a parameter table and passes it with
 * a request type to create_work, which appends the id to stock and the Work to data and returns
 * the id. Update looks only at the head of stock and starts the ApiSendExe coroutine for it. The
 * coroutine posts the form, records text and success on the Work, calls
 * AL_webapi_UserData.Instance.api_ans_call and only then drops the id from stock, so the next
 * request waits for that.
 */
using System;
using System.Collections;
using UnityEngine;

#pragma warning disable 168, 219
public class AL_webapi : MonoBehaviour
{
	public const int API_VERSION = 1 ;
	/// <summary>
	/// Ids of requests not yet finished, in queue order; Update only ever works on index 0, and
	/// ApiSendExe removes an id after its answer has been handed on.
	/// </summary>
	public ArrayList stock = new ArrayList();
	/// <summary>
	/// Every Work created, in creation order; this class only appends to it. Because create_work
	/// appends here and increments uid together, the Work for id n sits at index n, which Update
	/// relies on when it indexes data by id.
	/// </summary>
	public ArrayList data = new ArrayList();
	/// <summary>
	/// True when Update last found stock empty, set back to false on every frame with a pending
	/// request; read through getComplate.
	/// </summary>
	private bool complate;
	private STATUS status;
	/// <summary>
	/// Next id to hand out; starts at 0 and grows by one per create_work call, so the third queued
	/// request gets id 2 and lands at data[2].
	/// </summary>
	private int uid;
	/// <summary>
	/// Rebuilt at the start of each ApiSendExe run to log that request's id, type and URL.
	/// </summary>
	private string debug_text = string.Empty;

	private static AL_webapi instance;
	/// <summary>
	/// Creates a GameObject carrying the component on first access, so callers never get null; the
	/// check uses Unity's overloaded ==, so a destroyed component is replaced as well.
	/// </summary>
	public static AL_webapi Instance{
		get{
			if (instance == null) {
				//インスタンスの生成
				instance = new GameObject("AL_webapi").AddComponent<AL_webapi>();
			}
			return instance;
		}
	}
	
	public enum STATUS{
		NONE ,
		EXE ,
	}
	
	/// <summary>
	/// Reports whether any request is queued or still in flight, since an id leaves stock only
	/// after its coroutine has delivered the answer.
	/// </summary>
	public bool checkMove(){

		if (stock.Count > 0 ) {
			Debug.Log( "************************* Api move!!!! count="+stock.Count) ;
			return true;
		}
		return false ;
	}
	
	/// <summary>
	/// Runs once per frame and drives the queue one request at a time: the head id is looked up in
	/// data, and the coroutine starts only for a Work that is neither in flight nor finished.
	/// </summary>
	void Update () {

		if (stock.Count > 0 ) {
			int id = (int)stock[0];
			complate = false ;
			Work w = (Work)data[id];

			// end is set together with move and this class never clears it, so while the head
			// request's coroutine runs, every later frame returns here.
			if (w.end == true) {
				return;
			}
			if ( w.move == false && w.complate == false ) {
				w.move = true;
				w.end = true ;
				// The string form of StartCoroutine passes w as the coroutine's single argument.
				StartCoroutine( "ApiSendExe" , w );
			}
		} else {
			complate = true;
		}

	}

	/// <summary>
	/// Resolves the endpoint URL for the request type through AL_webapi_url and queues the caller's
	/// table hw with it through the public overload; every send_ method goes through here.
	/// </summary>
	int create_work ( AL_webapi_UserDataDelegate del , AL_webapi_url.TYPE t , Hashtable hw )
	{
		AL_webapi_url aurl = new AL_webapi_url() ;
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable h = pd.getPostData( t ) ;
		if ( hw != null ) {
			foreach( DictionaryEntry cd in hw ) {
				h[ cd.Key ] = cd.Value ;
			}
		}
		
		string u = aurl.getURL_api( t );

		return create_work( del , u , hw , t ) ;
	}

	/// <summary>
	/// Queues one request and returns its id, which callers later pass to getWork or getWorkText.
	/// The Work copies h into its own Hashtable, so entries the caller adds or removes afterwards
	/// don't reach the request.
	/// </summary>
	public int create_work ( AL_webapi_UserDataDelegate d , string u , Hashtable h , AL_webapi_url.TYPE t) {

		// When the table has a non-null hkey entry, it is replaced in the caller's own table with
		// a fresh getHKEY_String value before the copy is made; a table without hkey is queued as
		// given.
		if ( h[ "hkey" ] != null ) {
			AL_webapi_postdata pd = new AL_webapi_postdata() ;
			h[ "hkey" ] = pd.getHKEY_String() ;

		}

		int id = uid;
		Work w = new Work(  id , u ,  h , t ) ;

		w.m_delegate = d ;
		
		// Adding to stock makes Update pick the request up on a later frame, once all earlier ids
		// have been removed.
		stock.Add(id);
		data.Add(w);
		uid++;

		return id;
	}

	/// <summary>
	/// Returns the live list rather than a copy, so callers see Work flags change as requests
	/// finish.
	/// </summary>
	public ArrayList getDataList()
	{
		return data ;
	}

	/// <summary>
	/// Returns a new table filled by AL_webapi_postdata.CommonHash; nothing is queued or sent.
	/// </summary>
	public Hashtable commmon()
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable h = new Hashtable() ;
		pd.CommonHash( h ) ;
		return h;
	}

	//*******************************
	//　 regist
	
	public int send_regist( AL_webapi_UserDataDelegate d	)
	{
		// Each send_ method below has this shape: AL_webapi_postdata builds the parameter table,
		// create_work queues it under a fixed type, and the returned id identifies the Work. None
		// of them waits for the answer.
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_regist() ;
		return create_work(  d, AL_webapi_url.TYPE.REGIST, hw ) ;
	}
	
	//*******************************
	//　 check_revision
	
	public int send_check_revision( AL_webapi_UserDataDelegate d	)
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_check_revision() ;
		return create_work(  d, AL_webapi_url.TYPE.CHECK_REVISION, hw ) ;
	}
	
	//*******************************
	//　 check_login_bonus
	
	public int send_check_login_bonus( AL_webapi_UserDataDelegate d	)
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_check_login_bonus() ;
		return create_work(  d, AL_webapi_url.TYPE.CHECK_LOGIN_BONUS, hw ) ;
	}
	
	//*******************************
	//　 init_player
	
	public int send_init_player( AL_webapi_UserDataDelegate d	, string first_name , string second_name )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_init_player( first_name , second_name ) ;
		return create_work(  d, AL_webapi_url.TYPE.INIT_PLAYER, hw ) ;
	}
	
	//*******************************
	//　 set_player_name
	
	public int send_set_player_name( AL_webapi_UserDataDelegate d , string first_name , string second_name )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_set_player_name( first_name , second_name ) ;
		return create_work(  d, AL_webapi_url.TYPE.SET_PLAYER_NAME, hw ) ;
	}
	
	//*******************************
	//　 select_start_avator
	
	public int send_select_start_avator( AL_webapi_UserDataDelegate d , string start_avator_key )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_select_start_avator( start_avator_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.SELECT_START_AVATOR, hw ) ;
	}
	
	//*******************************
	//　 send_open_game
	
	public int send_open_game( AL_webapi_UserDataDelegate d , string key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_open_game( key ) ;
		return create_work(  d, AL_webapi_url.TYPE.OPEN_GAME, hw ) ;
	}
	
	//*******************************
	//　 send_init_game
	public int send_init_game( AL_webapi_UserDataDelegate d	)
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_init_game() ;
		return create_work(  d, AL_webapi_url.TYPE.INIT_GAME, hw ) ;
	}
	
	//*******************************
	//　 send_restore_all_data
	public int send_restore_all_data( AL_webapi_UserDataDelegate d	)
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_restore_all_data() ;
		return create_work(  d, AL_webapi_url.TYPE.RESTORE_ALL_DATA, hw ) ;
	}
	
	//*******************************
	//　 send_buy_shop_set
	
	public int send_buy_shop_set( AL_webapi_UserDataDelegate d , string key , int count )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_buy_shop_set( key , count ) ;
		return create_work(  d, AL_webapi_url.TYPE.BUY_SHOP_SET, hw ) ;
	}
	
	//*******************************
	//　 send_play_scenario
	
	public int send_play_scenario( AL_webapi_UserDataDelegate d , string target_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_play_scenario( target_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.PLAY_SCENARIO, hw ) ;
	}
	
	//*******************************
	//　 send_finish_scenario
	
	public int send_finish_scenario( AL_webapi_UserDataDelegate d , string target_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_finish_scenario( target_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.FINISH_SCENARIO, hw ) ;
	}
	
	//*******************************
	//　 send_play_story_scenario
	
	public int send_play_story_scenario( AL_webapi_UserDataDelegate d , string game_key , string character_key , string story_key , string event_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_play_story_scenario( game_key , character_key , story_key , event_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.PLAY_STORY_SCENARIO, hw ) ;
	}
	
	//*******************************
	//　 send_finish_story_scenario
	
	public int send_finish_story_scenario( AL_webapi_UserDataDelegate d , string game_key , string character_key , string story_key , string event_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_finish_story_scenario( game_key , character_key , story_key , event_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.FINISH_STORY_SCENARIO, hw ) ;
	}
	
	//*******************************
	//　 send_play_quest_scenario
	
	public int send_play_quest_scenario( AL_webapi_UserDataDelegate d , string game_key , string character_key , string quest_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_play_quest_scenario( game_key , character_key , quest_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.PLAY_QUEST_SCENARIO, hw ) ;
	}
	
	//*******************************
	//　 send_finish_quest_scenario
	
	public int send_finish_quest_scenario( AL_webapi_UserDataDelegate d , string game_key , string character_key , string quest_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_finish_quest_scenario( game_key , character_key , quest_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.FINISH_QUEST_SCENARIO, hw ) ;
	}
	
	//*******************************
	//　 send_set_scenario_pass
	
	public int send_set_scenario_pass( AL_webapi_UserDataDelegate d , string game_key , string scenario_key , string pass_key , string pass_type , string values )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_set_scenario_pass( game_key , scenario_key , pass_key , pass_type , values ) ;
		return create_work(  d, AL_webapi_url.TYPE.SET_SCENARIO_PASS, hw ) ;
	}
	
	//*******************************
	//　 send_enter_character_room
	
	public int send_enter_character_room( AL_webapi_UserDataDelegate d , string game_key , string character_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_enter_character_room( game_key , character_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.ENTER_CHARACTER_ROOM, hw ) ;
	}
	
	//*******************************
	//　 send_check_story_scenario
	
	public int send_check_story_scenario( AL_webapi_UserDataDelegate d , string target_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_check_story_scenario( target_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.CHECK_STORY_SCENARIO, hw ) ;
	}
	
	//*******************************
	//　 send_set_album_still_flag
	
	public int send_set_album_still_flag( AL_webapi_UserDataDelegate d , string game_key , string character_key , string album_still_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_set_album_still_flag( game_key , character_key , album_still_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.SET_ALBUM_STILL_FLAG, hw ) ;
	}
	
	//*******************************
	//　 send_set_album_voice_flag
	
	public int send_set_album_voice_flag( AL_webapi_UserDataDelegate d , string game_key , string character_key , string album_voice_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_set_album_voice_flag( game_key , character_key , album_voice_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.SET_ALBUM_VOICE_FLAG, hw ) ;
	}
	
	//*******************************
	//　 send_present_item
	
	public int send_present_item( AL_webapi_UserDataDelegate d , string game_key , string character_key , string item_key , int count )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_present_item( game_key , character_key , item_key , count ) ;
		return create_work(  d, AL_webapi_url.TYPE.PRESENT_ITEM, hw ) ;
	}
	
	//*******************************
	//　 send_use_item
	
	public int send_use_item( AL_webapi_UserDataDelegate d , string item_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_use_item( item_key  ) ;
		return create_work(  d, AL_webapi_url.TYPE.USE_ITEM, hw ) ;
	}
	
	//*******************************
	//　 send_sale_item
	
	public int send_sale_item( AL_webapi_UserDataDelegate d , string item_key , int count )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_sale_item( item_key , count ) ;
		return create_work(  d, AL_webapi_url.TYPE.SALE_ITEM, hw ) ;
	}
	
	//*******************************
	//　 send_set_equip_avator_item
	
	public int send_set_equip_avator_item( AL_webapi_UserDataDelegate d , int equip_index , string item_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		// The table comes from getPostDataHash_equip_avator_item and the type is
		// EQUIP_AVATOR_ITEM, names that differ from this method's own.
		Hashtable hw = pd.getPostDataHash_equip_avator_item( equip_index , item_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.EQUIP_AVATOR_ITEM, hw ) ;
	}
	
	//*******************************
	//　 send_get_avator_image
	
	public int send_get_avator_image( AL_webapi_UserDataDelegate d , string item_key , int quality_level )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_avator_image( item_key , quality_level ) ;
		return create_work(  d, AL_webapi_url.TYPE.GET_AVATOR_IMAGE, hw ) ;
	}
	
	//*******************************
	//　 send_buy_capsule
	
	public int send_buy_capsule( AL_webapi_UserDataDelegate d , string capsule_key , int capsule_set_id )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_buy_capsule( capsule_key , capsule_set_id ) ;
		return create_work(  d, AL_webapi_url.TYPE.BUY_CAPSULE, hw ) ;
	}
	
	//*******************************
	//　 send_buy_jewel_set
	
	public int send_buy_jewel_set( AL_webapi_UserDataDelegate d , string jewel_set_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_buy_jewel_set( jewel_set_key  ) ;
		return create_work(  d, AL_webapi_url.TYPE.BUY_JEWEL_SET, hw ) ;
	}
	
	//*******************************
	//　 send_receipt
	
	public int send_receipt( AL_webapi_UserDataDelegate d , string addon_id , string receipts , string signature )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_send_receipt( addon_id , receipts , signature ) ;
		return create_work(  d, AL_webapi_url.TYPE.SEND_RECEIPT, hw ) ;
	}
	
	//*******************************
	//　 status_check
	
	public int status_check( AL_webapi_UserDataDelegate d )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_status_check(  ) ;
		return create_work(  d, AL_webapi_url.TYPE.STATUS_CHECK, hw ) ;
	}
	
	//*******************************
	//　 buy_start
	
	public int buy_start( AL_webapi_UserDataDelegate d , string addon_id , string jewel_set_key )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_buy_start( addon_id , jewel_set_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.BUY_START, hw ) ;
	}
	
	//*******************************
	//　 buy_cancel
	
	public int buy_cancel( AL_webapi_UserDataDelegate d , string addon_id , string buy_log )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_buy_cancel( addon_id , buy_log ) ;
		return create_work(  d, AL_webapi_url.TYPE.BUY_CANCEL, hw ) ;
	}
	
	//*******************************
	//　 buy_jewel
	
	public int buy_jewel( AL_webapi_UserDataDelegate d , string buy_log )
	{
		
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_buy_jewel( buy_log ) ;
		return create_work(  d, AL_webapi_url.TYPE.BUY_JEWEL, hw ) ;
	}
	
	//*******************************
	//　 send_get_resavation_check
	
	public int send_get_resavation_check( AL_webapi_UserDataDelegate d	)
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_resavation_check() ;
		return create_work(  d, AL_webapi_url.TYPE.GET_RESAVATION_CHECK, hw ) ;
	}
	
	//*******************************
	//　 send_get_resavation_regist
	
	public int send_get_resavation_regist( AL_webapi_UserDataDelegate d , string jewel_set_key , string addon_id )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_resavation_regist( jewel_set_key , addon_id ) ;
		return create_work(  d, AL_webapi_url.TYPE.GET_RESAVATION_REGIST, hw ) ;
	}
	
	//*******************************
	//　 send_get_resavation_cancel
	
	public int send_get_resavation_cancel( AL_webapi_UserDataDelegate d , string addon_id )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_resavation_cancel( addon_id ) ;
		return create_work(  d, AL_webapi_url.TYPE.GET_RESAVATION_CANCEL, hw ) ;
	}
	
	//*******************************
	//　 send_create_takeover_key
	
	public int send_create_takeover_key( AL_webapi_UserDataDelegate d , string takeover_data )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_create_takeover_key( takeover_data ) ;
		return create_work(  d, AL_webapi_url.TYPE.CREATE_TAKEOVER_KEY, hw ) ;
	}
	
	//*******************************
	//　 send_cancel_takeover_key
	
	public int send_cancel_takeover_key( AL_webapi_UserDataDelegate d	)
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_cancel_takeover() ;
		return create_work(  d, AL_webapi_url.TYPE.CANCEL_TAKEOVER, hw ) ;
	}
	
	//*******************************
	//　 send_execute_takeover_key
	
	public int send_execute_takeover_key( AL_webapi_UserDataDelegate d , string takeover_data )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_execute_takeover( takeover_data ) ;
		return create_work(  d, AL_webapi_url.TYPE.EXECUTE_TAKEOVER, hw ) ;
	}
	
	//*******************************
	//　 send_get_love_detail_info
	
	public int send_get_love_detail_info( AL_webapi_UserDataDelegate d , string game_key , string character_key )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_love_detail_info( game_key , character_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.GET_LOVE_DETAIL_INFO, hw ) ;
	}
	
	//*******************************
	//　 send_get_all_player_data
	
	public int send_get_all_player_data( AL_webapi_UserDataDelegate d	)
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_all_player_data() ;
		return create_work(  d, AL_webapi_url.TYPE.GET_ALL_PLAYER_DATA, hw ) ;
	}
	
	//*******************************
	//　 send_get_push_item_list
	
	public int send_get_push_item_list( AL_webapi_UserDataDelegate d , int group_ )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_push_item_list( group_ ) ;
		return create_work(  d, AL_webapi_url.TYPE.GET_PUSH_ITEM_LIST, hw ) ;
	}
	
	//*******************************
	//　 send_get_quest_status
	
	public int send_get_quest_status( AL_webapi_UserDataDelegate d , string game_key , string character_key , string quest_key )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_get_quest_status( game_key , character_key , quest_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.GET_QUEST_STATUS, hw ) ;
	}
	
	//*******************************
	//　 send_send_vmail
	
	public int send_send_vmail( AL_webapi_UserDataDelegate d , string vmail_key )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_send_vmail( vmail_key ) ;
		return create_work(  d, AL_webapi_url.TYPE.SEND_VMAIL, hw ) ;
	}
	
	//*******************************
	//　 send_delete_vmail
	
	public int send_delete_vmail( AL_webapi_UserDataDelegate d , int vmail_id )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_delete_vmail( vmail_id ) ;
		return create_work(  d, AL_webapi_url.TYPE.DELETE_VMAIL, hw ) ;
	}
	
	//*******************************
	//　 send_open_vmail
	
	public int send_open_vmail( AL_webapi_UserDataDelegate d , int vmail_id )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_open_vmail( vmail_id ) ;
		return create_work(  d, AL_webapi_url.TYPE.OPEN_VMAIL, hw ) ;
	}
	
	//*******************************
	//　 send_dummy_debug_add_item
	
	public int send_dummy_debug_add_item( AL_webapi_UserDataDelegate d , string item_key , int count )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		// Queued like any other request; nothing here limits it to debug builds.
		Hashtable hw = pd.getPostDataHash_dummy_debug_add_item( item_key , count ) ;
		return create_work(  d, AL_webapi_url.TYPE.DUMMY_DEBUG_ADD_ITEM, hw ) ;
	}
	
	//*******************************
	//　 send_dummy_debug_add_vmail
	
	public int send_dummy_debug_add_vmail( AL_webapi_UserDataDelegate d , int count )
	{
		AL_webapi_postdata pd = new AL_webapi_postdata() ;
		Hashtable hw = pd.getPostDataHash_dummy_debug_add_vmail( count ) ;
		return create_work(  d, AL_webapi_url.TYPE.DUMMY_DEBUG_ADD_VMAIL, hw ) ;
	}
	
	/// <summary>
	/// One queued request and its outcome. Update sets move and end when sending starts; ApiSendExe
	/// later stores the response text, sets complate, read and success, and clears move.
	/// </summary>
	public class Work
	{
		public int id;
		public string url;
		public Hashtable hash ;
		public string text;
		public int time;
		public bool move;
		public bool end;
		public bool complate;
		public bool read;
		/// <summary>
		/// Set by ApiSendExe: false when no response text arrived or the error string is non-empty,
		/// true otherwise. Meaningful only once complate is true.
		/// </summary>
		public bool success;
		/// <summary>
		/// True only when the type is UPDATE_REFRESH.
		/// </summary>
		public bool executionAPI ;
		
		public AL_webapi_url.TYPE type ;

		// Callback関数
		public AL_webapi_UserDataDelegate m_delegate ;

		public Work(int i , string u , Hashtable h , AL_webapi_url.TYPE t )
		{
			id = i;
			url = u;
			hash = new Hashtable( h );
			text = string.Empty;
			type = t ;

			time = 0;
			move = false;
			end = false;
			complate = false;
			read = false;

			if ( t == AL_webapi_url.TYPE.UPDATE_REFRESH ) {
				executionAPI = true ;
			}else{
				executionAPI = false ;
			}
		}
		
		/// <summary>
		/// Returns whether the answer had already been read before this call, and marks it read
		/// once complete. After ApiSendExe sets complate true and read false, the first call
		/// returns false and sets read, and the second returns true. Before completion it keeps
		/// returning false without changing read.
		/// </summary>
		public bool getRead()
		{
			bool ans = this.read;
			if (this.complate) {
				this.read = true;
			}
			return ans;
		}
		
	}
	
	/// <summary>
	/// Sends one Work as a form POST and waits for the response, then records text and success and
	/// waits one more frame. It then hands the Work to AL_webapi_UserData.Instance.api_ans_call and
	/// finally removes its id from stock, which lets Update start the next request.
	/// </summary>
	IEnumerator ApiSendExe( Work w )
	{
		byte[] dummmy = new byte[1] ;
		dummmy[0] = 0 ;

		AL_FileManager.SaveTextDebug_normal_Api( " ApiSendExe start id = " + w.id );

		AL_webapi_postdata post = new AL_webapi_postdata() ;


		debug_text = string.Empty ;
		debug_text += "id   " + w.id + "\n"; 
		debug_text += "type " + w.type + "\n"; 
		debug_text += "url2 " + w.url + "\n"; 

		AL_FileManager.SaveTextDebug_normal_Api( debug_text ) ;
		WWWForm wwwf = new WWWForm() ;

		// update_count is taken from saved data when the request is sent rather than when it was
		// queued, so a request that waited behind others carries the latest stored value.
		if ( w.hash.ContainsKey( "update_count" ) ) {
			// Api送信直前で富過去ファイルを読み込み、値を上書きしている。。。
			w.hash[ "update_count" ] = AL_SaveLoadManager.load_int( "update_count" ) ;
		}

		if ( w.hash != null ) {
			// WWWFtoHash receives both the form and the table; the form posted is whatever it
			// leaves in wwwf.
			post.WWWFtoHash( wwwf , w.hash ) ;
		}
		// Passing a WWWForm makes WWW send a POST, and the request starts here, before the logging
		// below runs.
		WWW www = new WWW( w.url , wwwf );
		
		// This query-string text only feeds the debug logs; the request itself carries the form.
		// Entries with null values are left out.
		string url = w.url + "?";
		foreach( DictionaryEntry d in w.hash ) {
			if ( d.Value != null ) {
				url += d.Key.ToString() + "=" + d.Value.ToString() + "&";
			}
		}
		// Drops the last character: the trailing & after the final pair, or the ? itself when no
		// pair was written. For url u with one entry a=1 the text goes u?a=1& to u?a=1.
		url = url.Substring( 0 , url.Length-1 ) ;
	AL_FileManager.SaveTextDebug_normal_Api( "url      :\n" + url ) ;
		AL_FileManager.SaveTextDebug_error_Api( "url      :\n" + url ) ;
		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> API CALL 3 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
		// Suspends until the request finishes, whether it succeeded or failed.
		yield return www;

		AL_FileManager.SaveTextDebug_normal_Api( " ApiSendExe end id = " + w.id );
		
		w.text = www.text;

		// These flags and the success checks below all run in the same frame with no yield between
		// them, so other code never sees success true for a failed request.
		w.complate = true ;
		w.move = false ;
		w.read = false ;
		w.success = true;
		
		if( UnityEngine.Debug.isDebugBuild )
		{		
			UnityEngine.Debug.Log( "                             ApiSendExe ans      :     " + www.text ) ;
			UnityEngine.Debug.Log( "                             ApiSendExe err      :     " + www.error ) ;
		}
		
		// Failure is marked for missing response text or any error text, but the Work is still
		// delivered below either way, so the receiver gets failed Works too and has to check
		// success.
		if (www.text == null) {
			UnityEngine.Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> API CALL no <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
			UnityEngine.Debug.Log (" no net work  www.text = null");
			w.success = false;
		} else {
			if(www.error != null)
			{
				if( www.error.Length > 0 || www.error.IndexOf("Could not resolve host") >= 0)
				{
					UnityEngine.Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> API CALL no <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
					UnityEngine.Debug.Log (" no net work  www.text.Length = 0 ");
					w.success = false;
				}
			}

		}

		Debug.Log (">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> API CALL 4 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
		// Delays delivery by one frame, so the answer callback runs on the frame after the
		// response arrives.
		yield return 0;

		// API送信完了した時にAPI_UserDataクラスのapi_ans_call関数が呼ばれる。
		AL_webapi_UserData.Instance.api_ans_call( w ) ;


		// ArrayList.Remove compares with Equals, so the boxed id matches the stored one. Until
		// this line runs the request still heads stock, so a request queued from the callback
		// lands behind it, and checkMove keeps returning true.
		stock.Remove(w.id);
		yield break;
		
	}

	/// <summary>
	/// True only after an Update frame found stock empty; on the frame a request is queued it still
	/// reads true until Update runs.
	/// </summary>
	public bool getComplate()
	{
		return this.complate;
	}
	
	/// <summary>
	/// Linear search of data by id; returns null for an id that was never issued.
	/// </summary>
	public Work getWork( int id  )
	{

		foreach(Work w in data )
		{
			if ( w.id == id ) {
				return w;
			}
		}
		return null;

	}
	
	/// <summary>
	/// Returns null for an unknown id and an empty string while the request is unanswered. After
	/// completion it holds the response text, which can itself be null when no response came.
	/// </summary>
	public string getWorkText ( int id )
	{
		Work w = getWork( id ) ;
		if ( w != null ) {
			return w.text;
		}
		return null;
	}
	
	void OnDestroy() {
		json_resource = null;
	}
	
	//********************************
	// リソースチェック

	Hashtable json_resource = null;
	/// <summary>
	/// Loads saved revisions into json_resource for resource_revision_check and returns true in
	/// every case. When nothing is saved, json_resource keeps its current value, which is null
	/// unless an earlier load succeeded.
	/// </summary>
	public bool resource_revision_check_load()
	{
		string json = AL_SaveLoadManager.load_string( "api_revision" ) ;
		if (json == null) {
			return true;
		}
		this.json_resource = AL_jsonmap.getData(json);
		return true;
	}
	
	/// <summary>
	/// Compares version with the saved revision for file_name. It returns 0 when nothing is loaded
	/// or version is newer, 1 when the saved one is equal or newer, and 2 when the file isn't
	/// listed. With 3 saved, version 4 gives 0 and version 3 gives 1. The saved value is unboxed as
	/// int, so listed values must be ints.
	/// </summary>
	public int resource_revision_check( string file_name , int version )
	{
		if (this.json_resource == null) {
			return 0;
		}
		int ver = -1;
		if ( this.json_resource.ContainsKey( file_name ) ) {

			if ( version > (int)this.json_resource[file_name] ) {
				return 0 ;
			}
			return 1;
		}
		return 2;
	}

	Hashtable json_rs = null ;
	/// <summary>
	/// Must run before resource_revision_save or resource_revision, which write into json_rs; it
	/// starts from saved data, or from an empty table when there is none. json_rs is separate from
	/// json_resource, so resource_revision_check sees changes only after resource_revision_saveexe
	/// and a new resource_revision_check_load.
	/// </summary>
	public void resource_revision_save_start()
	{
		string json = AL_SaveLoadManager.load_string( "api_revision" ) ;
		if (json == null) {
			json_rs = new Hashtable();

		} else {
			json_rs = AL_jsonmap.getData(json);
		}
	}

	/// <summary>
	/// Records version in json_rs when it is newer than the stored one and returns whether it did.
	/// An unlisted file counts as stored -1, so any version of 0 or more is recorded. With 2
	/// stored, version 3 stores 3 and returns true, while version 2 returns false.
	/// </summary>
	public bool resource_revision_save( string file_name , int version )
	{

		bool cash  = true ;
		
		int cash_ver = -1 ;
		if ( this.json_rs.ContainsKey( file_name ) ) {
			cash = true ;
			cash_ver = (int)this.json_rs[file_name]  ;
		}
		
		if ( cash == true ) {

			if ( version > cash_ver ) {
				// 新しい物にアップデート
				this.resource_revision( file_name , version , false );
				return true ;
			}
			// 古い場合は何もしない
			return false ;

		} else {
			this.resource_revision( file_name , version , true);
			return true ;
		}
	}
	
	/// <summary>
	/// With newdata false the indexer adds or overwrites; with true, Hashtable.Add throws when the
	/// name is already present.
	/// </summary>
	public void resource_revision( string file_name , int version, bool newdata )
	{

		if ( newdata == false ) {
			this.json_rs[file_name] = version;
		} else {
			this.json_rs.Add( file_name , version);
		}
	}
	
	/// <summary>
	/// Writes json_rs back to api_revision; until then, changes exist only in memory. Nothing is
	/// written when resource_revision_save_start never ran or the serialized text is empty.
	/// </summary>
	public void resource_revision_saveexe()
	{

		if ( json_rs != null ) {
			string jsons = AL_json.getString(json_rs);
			if ( jsons.Length > 0 ) {
				AL_SaveLoadManager.save( "api_revision" , jsons );
			}
		}

	}
	
	/// <summary>
	/// Returns false when nothing has been saved or the file is not listed. Otherwise it rewrites
	/// the saved list through resource_resource_new_save with the file dropped, and returns true.
	/// </summary>
	public bool resource_new_check( string file_name )
	{
		string json = AL_SaveLoadManager.load_string( "api_resource_new" ) ;
		if (json == null) {
			return false;
		}
		Hashtable jm = AL_jsonmap.getData(json);
		
		bool flag = false;
		foreach (DictionaryEntry d in jm) {
			
			string v = (string)d.Key;
			if ( v.CompareTo( file_name ) == 0) {
				flag = true;
				break;
			}
		}
		if (flag) {
			// The rewrite keeps every other listed file but saves each of them with value 0,
			// whatever value it had.
			resource_resource_new_save( jm , file_name , false);
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Always returns true. The file is added with value 1 when it is not already listed.
	/// </summary>
	public bool resource_add_check( string file_name )
	{
		string json = AL_SaveLoadManager.load_string( "api_resource_new" ) ;
		if (json == null) {
			// With no saved list, the new list holds only this file.
			resource_resource_new_save( null , file_name , true);
			return true;
		}
		Hashtable jm = AL_jsonmap.getData(json);
		
		bool flag = false;
		foreach (DictionaryEntry d in jm) {

			string v = (string)d.Key;
			if ( v.CompareTo( file_name ) == 0) {
				flag = true;
				break;
			}
		}

		if (flag) {
			return true;
		}
		// Existing entries keep their values and the new file is appended with value 1.
		resource_resource_new_save( jm , file_name , true);
		return true;
	}
	
	// NewDataファイルにdatafileが入っていない場合は、fileを追加。
	public void resource_resource_new_save( Hashtable json , string file_name , bool adddata)
	{
		// Builds the JSON object text by hand. Starting from {a:1,b:1}, removing a writes {"b":0},
		// and adding c writes a, b and c with values 1, 1 and 1, in the table's enumeration order.
		string add = "{";
		
		// The removal branch enumerates json directly, so it must not be null here.
		if ( adddata == false ) {
			foreach (DictionaryEntry d in json)
			{
				if ( d.Key.ToString().CompareTo( file_name ) != 0 ) {
					add += "\"" + d.Key + "\":" + 0 + ",";
				}
			}
			// Strips the trailing comma. If no entry remains, the "{" is kept.
			if ( add.Length > 1 ) {
				add = add.Substring( 0 , add.Length -1 ) ;
			}
		} else {
			if ( json != null ) {
				foreach (DictionaryEntry d in json)
				{
					add += "\"" + d.Key + "\":" + d.Value + ",";
				}
			}
			add += "\"" + file_name + "\":" + 1 + ",";
			// A comma is always present to strip here, because the new file's entry was just
			// written.
			add = add.Substring( 0 , add.Length -1 ) ;
		}
		add += "}";
		
		// Replaces the whole saved list on every call.
		AL_SaveLoadManager.save( "api_resource_new" , add );
		
	}
	
	
}
#pragma warning restore 168, 219
