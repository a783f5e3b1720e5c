/*
 * Builds the key/value tables that are posted to the game's web API and copies them into a Unity
 * WWWForm. A caller either asks getPostDataHash for a default table for an AL_webapi_url.TYPE, or
 * calls one getPostDataHash_ builder directly with real arguments. Every builder except the regist
 * one calls CommonHash, which adds the player id, app version, main revision and update count from
 * AL_SaveLoadManager, plus a newly generated hkey. WWWFtoHash then walks a finished table, adds
 * each int or string value to the form, and writes a debug log with secret values masked. No
 * instance state is kept: every value is read or generated at call time, so two builds of the same
 * request differ at least in hkey.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using UnityEngine;

/// <summary>
/// Has no instance fields, so any instance can build any request; the only shared data are the two
/// static key arrays.
/// </summary>
public class AL_webapi_postdata{

	/// <summary>
	/// CommonHash reads entries 0 to 4 by index, so reordering this array changes which value is
	/// posted under which name. Entry 5 is not read by CommonHash.
	/// </summary>
	public static string[] common_key={"pid", "appver", "main_revision" ,"hkey" ,"update_count" ,"_debug" ,};

	/// <summary>
	/// WWWFtoHash matches keys against this list by exact string and replaces their non-null values
	/// with "***" in its log only; the form still gets the real values.
	/// </summary>
	private static string[] secret_key={"hkey", "takeover_key", "takeover_data", "receipts", "signature"};

	/// <summary>
	/// Hashes the tid, the timestamp and the random string together, then appends the timestamp and
	/// random string in clear after the digest. The tid appears only inside the digest.
	/// </summary>
	private string Create_Hash()
	{
		string my_tid=getTID_String();
		string my_day=getDay_String();
		string my_Randam=getRandam_String();

		// The day and random parts are appended again after the digest in this same order, so the
		// last 54 characters of the result are the exact inputs that followed the tid.
		string unique_id = my_tid + my_day +my_Randam;

		// GetBytes on the char array yields the same UTF-8 bytes as the string overload would.
		byte[] byte1 = System.Text.Encoding.UTF8.GetBytes(unique_id.ToCharArray());
		SHA1 sha = new SHA1Managed();
		// SHA-1 always gives 20 bytes, which the loop turns into 40 hex characters.
		byte[] byte2 = sha.ComputeHash(byte1);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < byte2.Length; i++)
		{
			// "X2" pads each byte to two uppercase hex digits, for example byte 10 becomes "0A"
			// and byte 255 becomes "FF".
			sb.Append(byte2[i].ToString("X2"));
		}
		// Lowercasing turns "0A" into "0a", so the digest part is 40 lowercase hex characters.
		string hash_hash = sb.ToString().ToLower();

		// The length is fixed: 40 digest characters plus 14 timestamp digits plus 40 random
		// characters gives 94 characters.
		string hash = hash_hash+my_day+my_Randam;

		return hash;
	}
	/// <summary>
	/// Each call returns a new value, because the random part is regenerated every time.
	/// </summary>
	public string getHKEY_String()
	{
		return Create_Hash();
	}

	//******************** common
	private string getTID_String()
	{
		// Passes through the device ID from ReturnMacAddress. The same value is posted as "tid" by
		// the regist and restore_all_data builders and is hashed into hkey.
		string name = ReturnMacAddress();
		return name;
	}
	private int getPID()
	{
		// Reads the stored "pid" integer. CommonHash posts it under common_key[0].
		return (AL_SaveLoadManager.load_int("pid"));
	}	
	private string getDay_String()
	{
		// Local time at one-second resolution, with no offset or separator, always 14 digits. Two
		// calls within the same second get the same day part.
		string day = DateTimeOffset.Now.ToString("yyyyMMddHHmmss");
		return day;
	}
	private string getRandam_String()
	{
		// The alphabet has 36 symbols: the digits, then lowercase letters. Index 10 is 'a' and
		// index 35 is 'z'.
		string chars = "0123456789abcdefghijklmnopqrstuvwxyz";
		string pass = string.Empty;
		// Uses a cryptographic generator, so the random part does not depend on a seed or on the
		// time.
		RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
		byte[] buf = new byte[4];
		for (int i = 0; i < 40; i++)
		{
			rng.GetBytes(buf);
			// Reads 4 random bytes as an unsigned integer and reduces it modulo 36 to pick a
			// symbol. For example 100 % 36 = 28, which selects 's'.
			int index=(int)(BitConverter.ToUInt32(buf, 0) % (uint)chars.Length);
			// Runs 40 times, so the result is always exactly 40 characters long.
			pass += chars[ index];
		}
		return pass;
	}
	private int getAPPVer()
	{
		// The app version is the constant 1. It is posted by both CommonHash and the regist
		// builder.
		return 1;
	}	
	private int getMainRevision()
	{
		// Reads the stored key "mainrevision", but CommonHash posts the value under the field name
		// "main_revision".
		return (AL_SaveLoadManager.load_int("mainrevision"));
	}

	public int getUpdate_Count()
	{
		// Public, so callers can read the same stored counter that CommonHash posts as
		// "update_count".
		return (AL_SaveLoadManager.load_int("update_count"));
	}

	private int getRefresh_Count()
	{
		// Used by the check_revision and enter_character_room builders. play_scenario reads the
		// same stored key directly.
		return (AL_SaveLoadManager.load_int("refresh_count"));
	}
	/// <summary>
	/// Copies a built table into the form and keeps a text log of every entry. Hashtable
	/// enumeration order is not insertion order, so neither the form fields nor the log lines
	/// follow the order in which the builders added them.
	/// </summary>
	public void WWWFtoHash(WWWForm wf,Hashtable table)
	{
		// Builds the whole log in memory and writes it once after the loop, so one call produces
		// one log entry.
		string debug_msg="";
		debug_msg+="WWWFtoHash ----\n"; 
		foreach(DictionaryEntry ds in table)
		{
			// A null value is left out of the form but still logged, with the type shown as
			// "null".
			if(ds.Value==null)
			{
			}
			else if(ds.Value.GetType()==typeof(int))
			{
				// The type check is exact, so only a boxed int takes this branch. Any other
				// numeric type goes to the string cast below.
				wf.AddField(ds.Key.ToString(),(int)ds.Value );
			}
			else
			{
				// Values must be strings here. Any other boxed type makes the (string) cast throw
				// InvalidCastException, which stops the loop partway through and skips the log
				// write.
				wf.AddField(ds.Key.ToString(),(string)ds.Value );
			}
			object log_val=ds.Value;
			// Masks only non-null values whose key is listed in secret_key. The real value has
			// already been added to the form above.
			if(ds.Value!=null && Array.IndexOf(secret_key, ds.Key.ToString())>=0)
			{
				log_val="***";
			}
			// Each log line shows the key, the value or "***", and the runtime type name of the
			// original value.
			debug_msg+=  "key + val   :  "+ds.Key.ToString()+" : "+log_val+" : "+(ds.Value!=null ? ds.Value.GetType().ToString() : "null")+ "\n";
		}

		debug_msg+="WWWFtoHash ----\n"; 
		// The finished log is handed to AL_FileManager.SaveTextDebug_normal_Api.
		AL_FileManager.SaveTextDebug_normal_Api(debug_msg);
	}
	/// <summary>
	/// Hashtable.Add throws ArgumentException on a key that already exists. The table must not yet
	/// hold any of these five keys, and builders must not add them again afterwards. "_debug" is
	/// not added here.
	/// </summary>
	public void CommonHash(Hashtable table)
	{
		table.Add (common_key[0],getPID());	        // integer	実行者の P I D
		table.Add (common_key[1],getAPPVer());
		table.Add (common_key[2],getMainRevision());	    // integer	登録されているリビジョン
		// A new hkey is made on every call, so rebuilding a request never reuses the previous one.
		table.Add (common_key[3],getHKEY_String());
		table.Add (common_key[4],getUpdate_Count());    // integer ###このイベントに固有のカウンタ
	}

	/// <summary>
	/// Forwards to getPostDataHash with no other step.
	/// </summary>
	public Hashtable getPostData(AL_webapi_url.TYPE type)
	{
		return getPostDataHash(type);
	}
		

	/// <summary>
	/// Returns a default table for the given type, using empty strings and zeros as arguments. Real
	/// requests need the matching builder called with actual values.
	/// </summary>
	public Hashtable getPostDataHash(AL_webapi_url.TYPE type)
	{
		// This empty table is the result for the two debug vmail cases and for any type the switch
		// does not list.
		Hashtable post_hash=new Hashtable();
		switch(type)
		{
		case AL_webapi_url.TYPE.BASIC:
			post_hash=getPostDataHash_basic ();
			break;
		case AL_webapi_url.TYPE.REGIST:
			post_hash=getPostDataHash_regist();
			break;
		case AL_webapi_url.TYPE.INIT_PLAYER:
			// One decoded string is used as both the first and the second name.
			string test_z = test_zenkaku();
			post_hash=getPostDataHash_init_player(test_z,test_z);
			break;

		case AL_webapi_url.TYPE.SET_PLAYER_NAME:
			post_hash=getPostDataHash_set_player_name(string.Empty,string.Empty);
			break;

		case AL_webapi_url.TYPE.CHECK_REVISION:
			post_hash=getPostDataHash_check_revision();
			break;

		case AL_webapi_url.TYPE.CHECK_LOGIN_BONUS:
			post_hash=getPostDataHash_check_login_bonus();
			break;

		case AL_webapi_url.TYPE.SELECT_START_AVATOR:
			post_hash=getPostDataHash_select_start_avator(string.Empty);
			break;

		case AL_webapi_url.TYPE.OPEN_GAME:
			post_hash=getPostDataHash_open_game(string.Empty);
			break;

		case AL_webapi_url.TYPE.INIT_GAME:
			post_hash=getPostDataHash_init_game();
			break;

		case AL_webapi_url.TYPE.RESTORE_ALL_DATA:
			post_hash=getPostDataHash_restore_all_data();
			break;

		case AL_webapi_url.TYPE.BUY_SHOP_SET:
			// Integer arguments default to 0, and this 0 is still posted, because WWWFtoHash adds
			// every non-null int.
			post_hash=getPostDataHash_buy_shop_set(string.Empty,0);
			break;

		case AL_webapi_url.TYPE.PLAY_SCENARIO:
			post_hash=getPostDataHash_play_scenario(string.Empty);
			break;
		case AL_webapi_url.TYPE.FINISH_SCENARIO:
			post_hash=getPostDataHash_finish_scenario(string.Empty);
			break;
		case AL_webapi_url.TYPE.PLAY_STORY_SCENARIO:
			post_hash=getPostDataHash_play_story_scenario(string.Empty,string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.FINISH_STORY_SCENARIO:
			post_hash=getPostDataHash_finish_story_scenario(string.Empty,string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.PLAY_QUEST_SCENARIO:
			post_hash=getPostDataHash_play_quest_scenario(string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.FINISH_QUEST_SCENARIO:
			post_hash=getPostDataHash_finish_quest_scenario(string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.SET_SCENARIO_PASS:
			post_hash=getPostDataHash_set_scenario_pass(string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.ENTER_CHARACTER_ROOM:
			post_hash=getPostDataHash_enter_character_room(string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.CHECK_STORY_SCENARIO:
			post_hash=getPostDataHash_check_story_scenario(string.Empty);
			break;
		case AL_webapi_url.TYPE.PRESENT_ITEM:
			post_hash=getPostDataHash_present_item(string.Empty,string.Empty,string.Empty,0);
			break;
		case AL_webapi_url.TYPE.EQUIP_AVATOR_ITEM:
			post_hash=getPostDataHash_equip_avator_item(0,string.Empty);
			break;
		case AL_webapi_url.TYPE.GET_AVATOR_IMAGE:
			post_hash=getPostDataHash_get_avator_image(string.Empty,0);
			break;
		case AL_webapi_url.TYPE.SET_ALBUM_STILL_FLAG:
			post_hash=getPostDataHash_set_album_still_flag(string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.SET_ALBUM_FLAG:
			post_hash=getPostDataHash_set_album_flag(string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.SET_ALBUM_VOICE_FLAG:
			post_hash=getPostDataHash_set_album_voice_flag(string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.USE_ITEM:
			post_hash=getPostDataHash_use_item(string.Empty);
			break;
		case AL_webapi_url.TYPE.SALE_ITEM:
			post_hash=getPostDataHash_sale_item(string.Empty,0);
			break;
		case AL_webapi_url.TYPE.BUY_CAPSULE:
			post_hash=getPostDataHash_buy_capsule(string.Empty,0);
			break;
		case AL_webapi_url.TYPE.PLAY_RENDEZVOUS:
			post_hash=getPostDataHash_play_rendezvous(string.Empty,string.Empty,string.Empty);
			break;
		case AL_webapi_url.TYPE.BUY_JEWEL_SET:
			post_hash=getPostDataHash_buy_jewel_set(string.Empty);
			break;
		case AL_webapi_url.TYPE.SEND_RECEIPT:
			post_hash=getPostDataHash_send_receipt(string.Empty, string.Empty, string.Empty);
			break;				
		case AL_webapi_url.TYPE.STATUS_CHECK:
			post_hash=getPostDataHash_status_check();
			break;	
		case AL_webapi_url.TYPE.BUY_START:
			post_hash=getPostDataHash_buy_start(string.Empty, string.Empty);
			break;	
		case AL_webapi_url.TYPE.BUY_CANCEL:
			post_hash=getPostDataHash_buy_cancel(string.Empty, string.Empty);
			break;
		case AL_webapi_url.TYPE.CREATE_TAKEOVER_KEY:
			// The takeover data is empty here, so the default table holds an empty Base64
			// string.
			post_hash=getPostDataHash_create_takeover_key(string.Empty);
			break;

		case AL_webapi_url.TYPE.CANCEL_TAKEOVER:
			post_hash=getPostDataHash_cancel_takeover();
			break;

		case AL_webapi_url.TYPE.EXECUTE_TAKEOVER:
			post_hash=getPostDataHash_execute_takeover(string.Empty);
			break;

		case AL_webapi_url.TYPE.SEND_VMAIL:
			post_hash=getPostDataHash_send_vmail(string.Empty);
			break;

		case AL_webapi_url.TYPE.DELETE_VMAIL:
			post_hash=getPostDataHash_delete_vmail(0);
			break;

		case AL_webapi_url.TYPE.OPEN_VMAIL:
			post_hash=getPostDataHash_open_vmail(0);
			break;
		
		case AL_webapi_url.TYPE.GET_LOVE_DETAIL_INFO:
			post_hash=getPostDataHash_get_love_detail_info(string.Empty,string.Empty);
			break;

		case AL_webapi_url.TYPE.GET_ALL_PLAYER_DATA:
			post_hash=getPostDataHash_get_all_player_data();
			break;

		case AL_webapi_url.TYPE.GET_PUSH_ITEM_LIST:
			post_hash=getPostDataHash_get_push_item_list(0);
			break;

		case AL_webapi_url.TYPE.GET_QUEST_STATUS:
			post_hash=getPostDataHash_get_quest_status(string.Empty,string.Empty,string.Empty);
			break;
			
		
		case AL_webapi_url.TYPE.DUMMY_METHOT:
			// Fixed literals are passed as the echo message and echo value. The word field comes
			// from test_zenkaku.
			post_hash=getPostDataHash_dummy_methot(test_zenkaku(),"IMADESHO","314159265");
			break;
		case AL_webapi_url.TYPE.DUMMY_DEBUG_ADD_ITEM:
			post_hash=getPostDataHash_dummy_debug_add_item(string.Empty,0);
			break;
		// Breaks without a builder, so the empty table from the top of the method is returned.
		case AL_webapi_url.TYPE.DUMMY_DEBUG_GET_VMAIL_LIST:
			break;
		case AL_webapi_url.TYPE.DUMMY_DEBUG_ADD_VMAIL:
			break;
		}
		return post_hash;
	}
	private string ReturnMacAddress()
	{
		 // Returns the ID reported by getAndroidID on the Android service held by
		 // AL_OsUtility.Instance.
		 return AL_OsUtility.Instance.getAndroidService().getAndroidID();		 
	}		

	public Hashtable getPostDataHash_basic()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		return table;
	}

	//******************** regist
	public Hashtable getPostDataHash_regist()
	{
		// The only builder that skips CommonHash. It posts just tid, appver, os and model, so the
		// request carries no pid, revision, update count or hkey.
		Hashtable table = new Hashtable ();
		table.Add("tid",getTID_String () );
		table.Add("appver",getAPPVer());

		Al_systeminfo.Data data=Al_systeminfo.getDevice ();
		table.Add ("os",data.os.ToString ()); 
		// A null model name is posted as an empty string, so the "model" key is always present.
		if (data.modelname != null) {
			table.Add ("model", data.modelname.ToString ()); 
		} else {
			table.Add ("model", string.Empty); 
		}
		return table;
	}

	//******************** check_revision
	public Hashtable getPostDataHash_check_revision()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		// Added after CommonHash. The key "refresh_count" is not in common_key, so Add does not
		// collide.
		table.Add("refresh_count",getRefresh_Count());
		return table;
	}

	//******************** check_login_bonus
	public Hashtable getPostDataHash_check_login_bonus()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		return table;
	}

	//******************** init_player
	public Hashtable getPostDataHash_init_player(string first_name,string second_name)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("first_name",first_name);
		table.Add("second_name",second_name);
		return table;
	}

	//******************** set_player_name
	public Hashtable getPostDataHash_set_player_name(string first_name,string second_name)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("first_name",first_name );		// yesno	新しい名前。
		table.Add("second_name", second_name);		// yesno	新しい名前。
		return table;
	}	

	//******************** select_start_avator
	public Hashtable getPostDataHash_select_start_avator(string start_avator_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("start_avator_key",start_avator_key);	// integer	選択された初期アバター
		return table;
	}

	//******************** open_game
	public Hashtable getPostDataHash_open_game(string key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",key);
		return table;
	}
	//******************** init_game
	public Hashtable getPostDataHash_init_game()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		return table;
	}

	public Hashtable getPostDataHash_restore_all_data()
	{
		Hashtable table = new Hashtable ();
		// Device fields are added before CommonHash. None of them are common_key names, so there
		// is no duplicate key, and the order of adding does not affect the form.
		table.Add("tid",getTID_String () );

		Al_systeminfo.Data data=Al_systeminfo.getDevice ();
		table.Add ("os",data.os.ToString ()); 
		if (data.modelname != null) {
			table.Add ("model", data.modelname.ToString ()); 
		} else {
			table.Add ("model", string.Empty); 
		}
		CommonHash(table);
		return table;
	}

	public Hashtable getPostDataHash_buy_shop_set(string key,int count)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("shop_set_key",key);
		table.Add("count",count);		
		return table;
	}

	//***********************scenario
	//******************** play_scenario
	public Hashtable getPostDataHash_play_scenario(string target_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("target_key",target_key);				// string	再生されたシナリオのキー
		// Reads the same stored key that getRefresh_Count uses, so the posted value is identical.
		table.Add("refresh_count",AL_SaveLoadManager.load_int("refresh_count"));
		return table;
	}

	//******************** finish_scenario
	public Hashtable getPostDataHash_finish_scenario(string target_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("target_key",target_key);		// string	再生されたシナリオのキー
		return table;
	}

	//******************** play_story_scenario

	public Hashtable getPostDataHash_play_story_scenario(string game_key,string character_key,string story_key,string event_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("story_key",story_key);	// string	再生されたシナリオのキー
		table.Add("event_key",event_key);	// string	再生されたシナリオのキー

		return table;
	}
	//******************** finish_story_scenario
	public Hashtable getPostDataHash_finish_story_scenario(string game_key,string character_key,string story_key,string event_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("story_key",story_key);	// string	再生されたシナリオのキー
		table.Add("event_key",event_key);	// string	再生されたシナリオのキー
		return table;
	}
	//******************** play_quest_scenario
	public Hashtable getPostDataHash_play_quest_scenario(string game_key,string character_key,string quest_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("quest_key",quest_key);	// string	再生されたシナリオのキー
		return table;
	}
	//******************** finish_quest_scenario
	public Hashtable getPostDataHash_finish_quest_scenario(string game_key,string character_key,string quest_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("quest_key",quest_key);	// string	再生されたシナリオのキー
		return table;
	}
	//******************** set_scenario_pass
	public Hashtable getPostDataHash_set_scenario_pass(string game_key,string scenario_key,string pass_key,string pass_type,string values)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("scenario_key",scenario_key);// string	 再生されたシナリオのキー
		table.Add("pass_key",pass_key);
		table.Add("pass_type",pass_type);		// string	 再生に成功したか.通過
		table.Add("values",values);			// string	 再生に成功したか.値
		return table;
	}

	//*****************************character_room
	public Hashtable getPostDataHash_enter_character_room(string game_key,string character_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("refresh_count",getRefresh_Count());

		return table;
	}
	//*****************************リプレイライ????.?
	public Hashtable getPostDataHash_check_story_scenario(string target_ket)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		// The posted field name is exactly "target_ket", matching the parameter.
		table.Add("target_ket",target_ket);			// string	 リプレイするイベントキー
		return table;
	}
	//*****************************アイテム.?
	//******************** present_item
	public Hashtable getPostDataHash_present_item(string game_key,string character_key,string item_key,int count)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("item_key",item_key);
		table.Add("count",count);
		return table;
	}

	//******************** equip_avator_item
	public Hashtable getPostDataHash_equip_avator_item(int equip_index,string item_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("equip_index",equip_index);
		table.Add("item_key",item_key);
		return table;
	}

	//******************** get_avator_image
	public Hashtable getPostDataHash_get_avator_image(string item_key,int quality_level)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("item_key",item_key);
		table.Add("quality_level",quality_level);
		return table;
	}
	//**********************アルバム.?

	//******************** set_album_still_flag
	public Hashtable getPostDataHash_set_album_still_flag(string game_key,string character_key,string album_still_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("album_still_key",album_still_key);
		return table;
	}

	//******************** set_album_flag
	public Hashtable getPostDataHash_set_album_flag(string game_key,string character_key,string album_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("album_key",album_key);

		return table;
	}

	//******************** set_album_voice_flag
	public Hashtable getPostDataHash_set_album_voice_flag(string game_key,string character_key,string album_voice_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("album_voice_key",album_voice_key);
		return table;
	}

	//******************** use_item
	public Hashtable getPostDataHash_use_item(string item_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("item_key",item_key);

		return table;
	}

	//******************** sale_item	//*****************************アイテム.?
	public Hashtable getPostDataHash_sale_item(string item_key,int count)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("item_key",item_key);			// string	items.csv のキー
		table.Add("count",count);			// integer	売却本数
		return table;
	}
	//*****************************ガチャ.?
	//******************** buy_capsule
	public Hashtable getPostDataHash_buy_capsule(string capsule_key,int capsule_index)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("capsule_key",capsule_key);
		table.Add("capsule_index",capsule_index);
		return table;
	}
	//*****************************リプレイ.?
	//******************** play_rendezvous
	public Hashtable getPostDataHash_play_rendezvous(string game_key,string character_key,string rendezvous_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("rendezvous_key",rendezvous_key);	// string	再生されたシナリオのキー
		return table;
	}

	//******************** buy_jewel_set
	public Hashtable getPostDataHash_buy_jewel_set(string jewel_set_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		// The jewel set key is posted under the field name "addon_id".
		table.Add("addon_id",jewel_set_key);			// string	商品ID
		return table;
	}

	//******************** send_receipt
	public Hashtable getPostDataHash_send_receipt(string addon_id,string receipts,string signature)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("addon_id",addon_id);		// string	商品ID
		// "receipts" and "signature" are in secret_key, so WWWFtoHash masks both in its log.
		table.Add("receipts",receipts);
		table.Add("signature",signature);
		return table;
	}

	//******************** status_check
	public Hashtable getPostDataHash_status_check()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		return table;
	}
	//******************** buy_start	
	public Hashtable getPostDataHash_buy_start(string addon_id, string jewel_set_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("addon_id",addon_id);		// string	商品ID
		table.Add("jewel_set_key",jewel_set_key);
		return table;
	}

	//******************** buy_cancel 
	public Hashtable getPostDataHash_buy_cancel(string addon_id,string buy_log)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("addon_id",addon_id);		// string	商品ID
		table.Add("buy_log",buy_log);
		return table;
	}
	/// <summary>
	/// getPostDataHash has no case for this builder or for the three resavation builders below, so
	/// callers must call them directly.
	/// </summary>
	public Hashtable getPostDataHash_buy_jewel(string buy_log)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("buy_log",buy_log);
		return table;
	}
	public Hashtable getPostDataHash_get_resavation_check()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		return table;
	}
	public Hashtable getPostDataHash_get_resavation_regist(string jewel_set_key,string addon_id)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("jewel_set_key",jewel_set_key);
		table.Add("addon_id",addon_id);
		return table;
	}
	public Hashtable getPostDataHash_get_resavation_cancel(string addon_id)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("addon_id",addon_id);
		return table;
	}
	//データ引継ぎ
	public Hashtable getPostDataHash_create_takeover_key(string takeover_data)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		var enc = System.Text.Encoding.UTF8; 
		// Encodes the data as UTF-8 and then Base64. For example "ab" becomes the bytes 0x61 0x62,
		// which encode to "YWI=". The "takeover_data" key is masked in the log.
		table.Add("takeover_data", System.Convert.ToBase64String( enc.GetBytes( takeover_data )) );
		return table;
	}
	//******************** cancel_takeover
	public Hashtable getPostDataHash_cancel_takeover()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		return table;
	}
	public Hashtable getPostDataHash_execute_takeover(string takeover_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		// "takeover_key" is in secret_key, so its value is masked in the log.
		table.Add("takeover_key", takeover_key);
		return table;
	}
	public Hashtable getPostDataHash_send_vmail(string vmail_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("vmail_key", vmail_key);	// 	ユーザーが選択したメールキー
		return table;
	}
	public Hashtable getPostDataHash_delete_vmail(int vmail_id)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("vmail_id",vmail_id);	// integer	ユーザーが選択したメールのシーケンス
		return table;
	}
	public Hashtable getPostDataHash_open_vmail(int vmail_id)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("vmail_id",vmail_id);	// integer	ユーザーが選択したメールのシーケンス
		return table;
	}
	public Hashtable getPostDataHash_get_love_detail_info(string game_key,string character_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key", game_key);
		table.Add("character_key", character_key);
		return table;
	}
	public Hashtable getPostDataHash_get_all_player_data()
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		return table;
	}
	public Hashtable getPostDataHash_get_push_item_list(int group_)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		// The parameter group_ is posted under the field name "group".
		table.Add("group",group_);
		return table;
	}
	public Hashtable getPostDataHash_get_quest_status(string game_key,string character_key,string quest_key)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("game_key",game_key);
		table.Add("character_key",character_key);
		table.Add("quest_key",quest_key);
		return table;
	}
	//*****************************デバック.?
	//******************** dummy_method
	public Hashtable getPostDataHash_dummy_methot(string word,string message,string value)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("word",word);
		table.Add("echo_message",message);
		table.Add("echo_value",value);
		return table;
	}

	//******************** dummy_debug_add_item
	public Hashtable getPostDataHash_dummy_debug_add_item(string item_key,int count)
	{
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("item_key",item_key);		// string		追加するアイテムキー
		table.Add("count",count);		// integer	追加する数量
		return table;
	}

	//******************** dummy_debug_add_vmail
	public Hashtable getPostDataHash_dummy_debug_add_vmail(int count)
	{
		// getPostDataHash does not call this builder, so the count reaches it only through a
		// direct call.
		Hashtable table = new Hashtable ();
		CommonHash(table);
		table.Add("count",count);
		return table;
	}
	
	private string test_zenkaku()
	{
		// The method returns a fixed two-byte UTF-8 sequence decoded into a string. It supplies
		// the default names for INIT_PLAYER and the word for DUMMY_METHOT.
		byte[] j = new byte[2];
		j[0]=0xc3;
		j[1]=0x97;

		string a= System.Text.Encoding.UTF8.GetString(j);
		return a;
	}
}
