/*
 * Receives web API completion callbacks and runs pending URL_Scheme commands for the app, as a
 * lazily created MonoBehaviour singleton. Complete handles a few request types, then either jumps
 * to the revision-check scene on download, lets CommandAction consume a pending command, or falls
 * through to per-type scene transitions. CommandAction reads the pending URL_Scheme.Data,
 * dispatches it by command_type to AL_webapi_commandRunner, popups, the browser or the touch
 * keyboard, and clears it once handled. The inputform command opens a keyboard that Update polls;
 * its result lands in getURL_HASH and m_url_input until getURL_input_clear resets them.
 */
using UnityEngine;
using System;
using System.Collections;

public class AL_webapi_Command : MonoBehaviour, AL_webapi_UserDataDelegate {
    /// <summary>
    /// Set only by the Instance getter; Awake does not assign it, so a component of this type added
    /// some other way is not what Instance returns.
    /// </summary>
    static AL_webapi_Command instance;
    public static AL_webapi_Command Instance {
        get {
            if (instance == null) {
                instance = new GameObject ("AL_webapi_Command").AddComponent<AL_webapi_Command> ();
            }
            return instance;
        }
    }

    /// <summary>
    /// Invoked with true after a GET_RESAVATION_CANCEL completion and then nulled, so each
    /// registered callback fires at most once.
    /// </summary>
    public resultFunc onbuyComplete;

    string debug_text = string.Empty;
    public void Send () {

    }

    public void Result (int code, AL_webapi.Work s) {

        AL_FileManager.SaveTextDebug ( " AL_webapi_Command Result " );
    }

    public void CompletePre (int error_code, AL_webapi.Work s) {

    }
    /// <summary>
    /// Called when an API request finishes; s.type selects the handling, and s.hash holds the
    /// parameters the request was sent with.
    /// </summary>
    public void Complete (int error_code, AL_webapi.Work s, bool download_flag) {



        switch (s.type) {
        case AL_webapi_url.TYPE.BUY_JEWEL_SET:

            break;
        
         case AL_webapi_url.TYPE.BUY_JEWEL:

            break;

        case AL_webapi_url.TYPE.GET_RESAVATION_CANCEL:
                // The add-on id comes from the request parameters, not the response, and must be
                // stored as a string or the cast throws.
                string addon_id = (string)s.hash["addon_id"];
                AL_AddOn.Instance.finish( addon_id );
            m_addon_flugs = false;

         if ( onbuyComplete != null )
         {
           onbuyComplete (true);
           onbuyComplete = null;
         }



            break;

        case AL_webapi_url.TYPE.GET_RESAVATION_REGIST:

        

            break;


     
        default :
            break;
        }
        

        // A download completion skips both the pending command and the second switch, so
        // OPEN_VMAIL or GET_QUEST_STATUS transitions never happen in that case.
        if ( download_flag == true )
        {
           AL_SceneManager.Instance.nextScene("Scene_StartRoomCheckRevision");

           return;
        }


        // A pending URL_Scheme command takes priority over the type-specific scene changes below;
        // if one is handled, the scene chosen by that command stands.
        if ( CommandAction () ) {
            return;
        }


       
        switch (s.type) {


    
              case AL_webapi_url.TYPE.OPEN_VMAIL:

            System.Collections.Hashtable ht = new System.Collections.Hashtable ();
            // The id is read from the request parameters and must be boxed as an int for this cast
            // to succeed.
            int vmail_id = (int)s.hash[AL_webapi_UserData.APIKEY_NAME_VMAIL_ID] ;
            ht.Add ("vmail_id", vmail_id);


//確認画面用のURLを作る
            string url =  AL_Webview.MakeURL("web/vmail_detail",ht);

//Webview表示用の画面遷移を作る

              AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_MAILDELETE", "1");
              // All scene data is set before nextScene so the WebView room can read title, type,
              // URL and mail number when it starts.
              AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_MAILNO", vmail_id);
              AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TITLE", "メールボックス");
              AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_MAIL");
              AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_URL", url);
              AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");

            break;
       
        case AL_webapi_url.TYPE.GET_QUEST_STATUS:
            
                string resline = s.text;
                

                // The response text is parsed as JSON and only its "result" object is passed on to
                // the quest detail scene.
                System.Collections.Hashtable results1 = AL_jsonmap.getData(resline);
            
                System.Collections.Hashtable strResult1 = (System.Collections.Hashtable)results1["result"];
            

                AL_SceneManager.Instance.setSceneData  ("KEY_KARE_ROOM_QUEST_DETAIL_DATA",strResult1);
                // The game, character and quest keys are echoed from the request parameters so the
                // detail scene knows which quest the result belongs to.
                AL_SceneManager.Instance.setSceneData  ("KEY_KARE_ROOM_QUEST_DETAIL_GAME_KEY",s.hash[AL_webapi_UserData.APIKEY_NAME_GAME_KEY]);
                AL_SceneManager.Instance.setSceneData  ("KEY_KARE_ROOM_QUEST_DETAIL_CHARACTER_KEY",s.hash[AL_webapi_UserData.APIKEY_NAME_CHARACTER_KEY]);
                AL_SceneManager.Instance.setSceneData  ("KEY_KARE_ROOM_QUEST_DETAIL_QUEST_KEY",s.hash[AL_webapi_UserData.APIKEY_NAME_QUEST_KEY]);
                AL_SceneManager.Instance.nextScene ("Scene_KareRoomQuestDetail");


                break;
        case AL_webapi_url.TYPE.BUY_JEWEL_SET:

            break;
        }

    }

    public void Advance (float ans) {
    }

    /// <summary>
    /// Signature of onbuyComplete; the bool is the completion result.
    /// </summary>
    public delegate void resultFunc( bool a );


    void Awake () {
    }
    // Use this for initialization
    void Start () {
	}
	/// <summary>
	/// Keyboard opened by the inputform command; Update polls it and drops the reference once the
	/// user finishes.
	/// </summary>
	TouchScreenKeyboard m_touchScreenkeyboard=null;
	 /// <summary>
	 /// Stays true from inputform until getURL_input_clear, which blocks a second inputform from
	 /// opening another keyboard.
	 /// </summary>
	 bool m_keyboardActiveFlg=false;
	 string m_inputKeyboardText=string.Empty;

	// Update is called once per frame
	void Update () {



		// While a keyboard session is open, each frame checks whether input is done and then
		// commits the typed text.
		if (m_keyboardActiveFlg == true) {
			if (m_touchScreenkeyboard != null) {
				if (m_touchScreenkeyboard.active == true) {


				}
				if (m_touchScreenkeyboard.done == true) {
					m_inputKeyboardText = m_touchScreenkeyboard.text;
					// The pending URL from inputform becomes visible through getURL_input only
					// once input is done.
					m_url_input= m_url_input_tmp;
					Debug.Log (  "{{{{{{{{{{{{{{{{{{{getURL_INPUT="+m_url_input );
					// Only a parameter that appeared in the parsed URL is replaced; if TYPE named
					// a key absent from the query, the typed text is kept only in
					// m_inputKeyboardText.
					if( getURL_HASH.ContainsKey( m_url_param_type ))
					{

						getURL_HASH[m_url_param_type] = m_inputKeyboardText;
						
					}

					m_touchScreenkeyboard = null;


				}
			}
		}
	}
	/// <summary>
	/// Query parameters parsed from the inputform URL, with the typed value substituted under
	/// m_url_param_type; returned by reference from getURL_hash.
	/// </summary>
	Hashtable getURL_HASH=new Hashtable();

	string m_url_param_type = string.Empty;
	string m_url_input=string.Empty;
	string m_url_input_tmp=string.Empty;


	/// <summary>
	/// Stores a raw command string as the pending URL_Scheme data; CommandAction later executes it.
	/// </summary>
	public void setCommand ( string command )
	{
		URL_Scheme.Instance.setData ( command );
	}

	/// <summary>
	/// A null command is ignored, leaving any existing pending command in place.
	/// </summary>
	public void setCommand ( URL_Scheme.Data command )
	{
		if ( command != null ) {
			URL_Scheme.Instance.setDataNo ( command );
		}
	}

	/// <summary>
	/// Drops the pending command so CommandAction finds nothing to run.
	/// </summary>
	public void Clear ()
	{
		URL_Scheme.Instance.setData ( null );
	}
	public URL_Scheme.Data getCommand ( string command )
	{
		return URL_Scheme.Instance.getData ( command );
	}
	/// <summary>
	/// True when any command is pending, that is, when CommandActionCheck reports a type other than
	/// no.
	/// </summary>
	public bool CommandActionCheckOn ()
	{

		URL_Scheme.Command_Type ret = CommandActionCheck ();
		if( ret == URL_Scheme.Command_Type.no )
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reports the pending command's type without executing or clearing it; with nothing pending it
	/// answers no.
	/// </summary>
	public URL_Scheme.Command_Type CommandActionCheck ()
	{
		URL_Scheme.Data data = URL_Scheme.Instance.getData();
		if( data == null ) {

			return URL_Scheme.Command_Type.no;
		}
		return data.command_type;

	}

	public bool CommandAction ()
	{

		return CommandAction ( null );

	}

	/// <summary>
	/// Runs the pending command once; _d replaces this as the delegate that runner calls report
	/// back to, and with null, results return to this object's Complete.
	/// </summary>
	public bool CommandAction ( AL_webapi_UserDataDelegate _d )
	{
		AL_webapi_UserDataDelegate dg = this;
		if( _d != null )
		{
			dg = _d;
		}
        bool ret = false;


		URL_Scheme.Data data = URL_Scheme.Instance.getData();
		// Nothing pending returns false, so Complete carries on to its second switch.
		if( data == null ) {

			Debug.Log("==================================================");
			Debug.Log("          URL_Scheme.Instance.getData() error     ");
			Debug.Log("==================================================");
			return false;
		}


		switch (data.command_type) {
		case URL_Scheme.Command_Type.sceneChange:

			// Counts as handled only when the runner reports success; otherwise ret stays false
			// and the command remains pending.
			if (AL_webapi_commandRunner.sceneChange (data,dg)) {
                ret = true;
			}
			break;

		case URL_Scheme.Command_Type.mailCall:
            AL_webapi_commandRunner.mailCall (data,dg);
                ret = true;
                break;

		case URL_Scheme.Command_Type.pushItemListCall:
            AL_webapi_commandRunner.pushItemListCall (data);
                ret = true;
			break;

		case URL_Scheme.Command_Type.popUpCall:


			// The defaults give a normal notice window with yes/no buttons; each parameter type
			// below overrides the ones it needs.
			AL_Popup.WINDOW_TYPE widow_type = AL_Popup.WINDOW_TYPE.NORMAL;
			AL_Popup.TITLE_TYPE title_type = AL_Popup.TITLE_TYPE.notice;

			AL_Popup popup=null;
			popup = new GameObject("Popup").AddComponent<AL_Popup>();
			Hashtable ht =new Hashtable ();
			string url = string.Empty;

			AL_Popup.BUTTON_TYPE btype0 =AL_Popup.BUTTON_TYPE.yes;
			AL_Popup.BUTTON_TYPE btype1 =AL_Popup.BUTTON_TYPE.no;

			switch (data.parameter_type) {

			case URL_Scheme.Parameter_Type.p_infomation:

				url = AL_Webview.MakeURL ("web/information",ht);
				title_type=AL_Popup.TITLE_TYPE.info;
				btype0 = AL_Popup.BUTTON_TYPE.OK;
				btype1 =AL_Popup.BUTTON_TYPE.none;
				break;

			case URL_Scheme.Parameter_Type.p_character_replay:

				// Keys are copied from upper-case entries of the command data to the lower-case
				// names the web page expects; a missing entry adds a null value.
				ht.Add( "game_key",data.ht ["GAME_KEY"]);
				ht.Add( "character_key",data.ht ["CHARACTER_KEY"]);

				url = AL_Webview.MakeURL ("web/character_story_list",ht);
				title_type=AL_Popup.TITLE_TYPE.replay;
				btype0 = AL_Popup.BUTTON_TYPE.close;
				btype1 =AL_Popup.BUTTON_TYPE.none;
				break;


			case URL_Scheme.Parameter_Type.p_capsule_rate:

				ht.Add( "capsule_key",data.ht ["CAPSULE_KEY"]);


				url = AL_Webview.MakeURL ("web/capsule_contents",ht);
				widow_type=AL_Popup.WINDOW_TYPE.GATYA;
				title_type=AL_Popup.TITLE_TYPE.itempercent;
				btype0 = AL_Popup.BUTTON_TYPE.close;
				btype1 =AL_Popup.BUTTON_TYPE.none;
				break;


			case URL_Scheme.Parameter_Type.p_capsule_count:

				ht.Add( "capsule_key",data.ht ["CAPSULE_KEY"]);

				url = AL_Webview.MakeURL ("web/capsule_contents",ht);
				widow_type=AL_Popup.WINDOW_TYPE.GATYA;
				title_type=AL_Popup.TITLE_TYPE.itemcnt;
				btype0 = AL_Popup.BUTTON_TYPE.close;
				btype1 =AL_Popup.BUTTON_TYPE.none;
				break;
			case URL_Scheme.Parameter_Type.p_privacy_policy:
				// The privacy page is built asynchronously by riyou, which creates its own popup.
				StartCoroutine("riyou");

				break;


			}

			// Leaves before createWebWindow because riyou supplies the window; the command is
			// still marked handled.
			if( data.parameter_type==URL_Scheme.Parameter_Type.p_privacy_policy )
			{
				ret = true;
				break;
			}

			popup.createWebWindow (widow_type, title_type, 1085, url,btype0,btype1);
			// Button presses go to OnPopupButtonPressed, which can chain a follow-up command
			// stored on the popup.
			popup.OnButtonPressed = OnPopupButtonPressed;

            ret = true;
			break;

		case URL_Scheme.Command_Type.executionAPI:
            AL_webapi_commandRunner.executionAPI (data, dg);
                ret = true;
                break;

		case URL_Scheme.Command_Type.playScenario:

            AL_webapi_commandRunner.playScenario (data, dg);
                ret = true;

                break;


		case URL_Scheme.Command_Type.playADV:
			if (AL_webapi_commandRunner.playADV (data,OnPopupButtonPressed_storyload))
            {
                ret=true;
            }

			break;

		case URL_Scheme.Command_Type.accessBrowser:
			// The target address is the command's unlabeled parameter, converted to a string and
			// handed to the OS.
			Application.OpenURL (data.ht[URL_Scheme.NO_LABEL].ToString ());
                ret = true;
                break;

		case URL_Scheme.Command_Type.accessStore:

			Application.OpenURL (data.ht[URL_Scheme.NO_LABEL].ToString ());
                ret = true;
                break;

		case URL_Scheme.Command_Type.buyAddon:
				AL_webapi_commandRunner.buyAddon (data);
                ret = true;
			break;

		case URL_Scheme.Command_Type.buyCheck:
			AL_webapi_commandRunner.buyCheck (data, OnPopupButtonPressed_buycheck);
            ret = true;
			break;

		case URL_Scheme.Command_Type.popUpCommand:
			AL_webapi_commandRunner.popUpCommand (data, OnPopupButtonPressed);
            ret = true;
			break;

		case URL_Scheme.Command_Type.webScene:
			AL_webapi_commandRunner.webScene (data);
            ret = true;
			break;


		case URL_Scheme.Command_Type.playMovie:
			AL_webapi_commandRunner.playMovie (data);
            ret = true;
			break;

		case URL_Scheme.Command_Type.playCompoundAnimation:
			AL_webapi_commandRunner.playCompoundAnimation (data);
            ret = true;
			break;
		case URL_Scheme.Command_Type.playSerialAnimation:
			AL_webapi_commandRunner.playSerialAnimation (data);
            ret = true;
			break;
		case URL_Scheme.Command_Type.itemDetailCall:
			AL_webapi_commandRunner.itemDetailCall (data);
                ret = true;
                break;

		case URL_Scheme.Command_Type.shopDetailCall:
			AL_webapi_commandRunner.shopDetailCall (data);
                ret = true;
                break;

		case URL_Scheme.Command_Type.inputform:
			
			// A second inputform while a keyboard session is active does nothing, yet still
			// returns true and clears the pending command.
			if (m_keyboardActiveFlg == false) {
				m_keyboardActiveFlg=true;
				string type =(string)data.ht["ACTION"];
				// NUM1 and NUM2 must be boxed ints; NUM1 == 1 allows multiline input and NUM2 == 1
				// makes the field secure, e.g. NUM1 = 1, NUM2 = 0 gives a multiline plain field.
				int num1 =(int)data.ht["NUM1"];
				int num2 =(int)data.ht["NUM2"];

				bool area = false;
				if( num1 == 1 ) {
					area = true;
				}

				bool email = false;
				if( num2 == 1 ) {
					email = true;
				}

				string paratype =(string)data.ht["TYPE"];
				m_url_param_type = paratype ;
				m_url_input_tmp =(string)data.ht["URL"] ;

				// Removes a leading skipbro=0 parameter: "page?skipbro=0&name=a" becomes
				// "page?name=a".
				m_url_input_tmp = m_url_input_tmp.Replace("?skipbro=0&","?");
				m_url_input_tmp = m_url_input_tmp.Replace("?skipbro=0?","?");

				Debug.Log (  "[[[[[[[[[[[[[[[[[[[[[[[[CommandAction url="+m_url_input_tmp );

				// Takes the text after the first '?' and stops at any later '?'; with no '?',
				// IndexOf gives -1, index becomes 0 and the whole string is parsed. Example:
				// "page?name=a&age=3" yields the pairs "name=a" and "age=3".
				int index = m_url_input_tmp.IndexOf ("?")+1;
				string line = m_url_input_tmp.Substring (index, m_url_input_tmp.Length - index );
				line = line.Split ('?')[0];
				Debug.Log ( "param =" + line );
				string[] hashstring =line.Split ('&');
				int i;

				for (i = 0; i < hashstring.Length; i++) {
					Debug.Log( "hashstring[i] " + hashstring[i]);
					// Each pair is unescaped before splitting on "=", so an escaped "=" or "&"
					// inside a value splits here too. A pair with no "=" is kept with an empty
					// value; an empty pair is skipped.
					string[] keyval =AL_webapi_UserData.Instance.UnescapeDataString( hashstring[i] ).Split ('=');
					if( keyval[0].Length == 0 ) { continue; }
					Debug.Log( "keyval[0]= " + keyval[0]  );

					string line2= keyval.Length > 1 ? keyval[1] : string.Empty;
					Debug.Log( "keyval[1]= " + line2 );


					// The current value of the parameter being edited becomes the keyboard's
					// initial text.
					if( keyval[0] == m_url_param_type )
					{
						m_inputKeyboardText=line2 ;
					}

					// A key repeated in the query keeps its last value.
					if( getURL_HASH.ContainsKey( keyval[0] ))
					{getURL_HASH[keyval[0]]=line2;}
					else
					{getURL_HASH.Add( keyval[0] , line2);}

				}

				// Any unrecognized ACTION string falls back to the default keyboard.
				TouchScreenKeyboardType ttype = TouchScreenKeyboardType.Default;
				if( type == "Default" )
				{
					ttype = TouchScreenKeyboardType.Default;
				}else
				if( type == "ASCIICapable" )
				{
					ttype = TouchScreenKeyboardType.ASCIICapable;
				}else
				if( type == "NumbersAndPunctuation" )
				{
					ttype = TouchScreenKeyboardType.NumbersAndPunctuation;
				}else
				if( type == "URL" )
				{
					ttype = TouchScreenKeyboardType.URL;
				}else
				if( type == "NumberPad" )
				{
					ttype = TouchScreenKeyboardType.NumberPad;
				}else
				if( type == "PhonePad" )
				{
					ttype = TouchScreenKeyboardType.PhonePad;
				}else
				if( type == "NamePhonePad" )
				{
					ttype = TouchScreenKeyboardType.NamePhonePad;
				}else
				if( type == "EmailAddress" )
				{
					ttype = TouchScreenKeyboardType.EmailAddress;
				}

				m_touchScreenkeyboard = TouchScreenKeyboard.Open (
					m_inputKeyboardText, //初期表示文字(スタートから推移して入力されている文字を使う為にいる)
					ttype,
					true, //オートコレクションの有効性
					area,//複数行入力を許可するかどうか
					email,//パスワードフィールドかどうか
					false,
					string.Empty //入力プレースホルダー
				);
			}
            ret = true;
			break;
		}



		// Only a handled command is cleared; an unknown type or a sceneChange that failed stays
		// pending for a later call.
		if( ret == true ) {
			URL_Scheme.Instance.setData ( null );

		
		}

	    return ret;
    }

	/// <summary>
	/// Writes the command type, parameter type and every parameter (showing null values as
	/// "(null)") to the command debug file.
	/// </summary>
	void printDebug( URL_Scheme.Data data )
	{
		AL_FileManager.SaveTextDebug ( "steeeeeeeeeee 5 " );
 
		debug_text="";
		debug_text+="----------------------------------------------\n";
		debug_text+="         command acton exe   \n";	
		debug_text+="command_type   " + data.command_type +"\n";	

		debug_text+="parameter_type " + data.parameter_type +"\n";	

		foreach( DictionaryEntry pair	in  data.ht )
		{
			if( pair.Value == null ) {
				debug_text+="key   " + pair.Key.ToString() +" : (null) \n";
			}
			else
			{
				debug_text+="key   " + pair.Key.ToString() +" : " + pair.Value.ToString() +"\n";
			}
			
			
		}
		AL_FileManager.SaveTextDebug_normal_command ( debug_text );
		AL_FileManager.SaveTextDebug ( "steeeeeeeeeee 6 " );


	}

	/// <summary>
	/// Empty until the keyboard reports done, and again after getURL_input_clear.
	/// </summary>
	public string getURL_input()
	{
		return m_url_input;

	}
	/// <summary>
	/// Ends the keyboard session so inputform can open a new keyboard, and empties the parsed
	/// parameters.
	/// </summary>
	public void getURL_input_clear()
	{
		m_keyboardActiveFlg = false;
		m_url_input=string.Empty;
		m_url_param_type=string.Empty;
		getURL_HASH.Clear ();

	}
	public Hashtable getURL_hash()
	{
		return getURL_HASH;

	}

	/// <summary>
	/// Loads the bundled privacy page from streaming assets, saves it to local storage, then opens
	/// a popup showing the saved copy; the yield waits for the load to finish before saving.
	/// </summary>
	IEnumerator riyou()
	{
		AL_Popup popup=null;
		popup = new GameObject("Popup").AddComponent<AL_Popup> ();
		popup.PopupID = 0;
		AL_FileManager.SaveTextDebug( "riyou -------------- : 1" );
		string urlt= Application.streamingAssetsPath+"/privacy_.html";
		WWW data = new WWW(urlt);
		yield return data; 
		AL_FileManager.Save ("start/privacy_.html", data.bytes, AL_FileManager.TYPE_PATH.OTHER);
		string url= string.Empty;
		url = AL_FileManager.getPath_http (AL_FileManager.TYPE_PATH.OTHER) + AL_FileManager.getHashPath ("/start/privacy_.html");
		popup.createWebWindow (AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.privacy, 1085, url,AL_Popup.BUTTON_TYPE.close,AL_Popup.BUTTON_TYPE.none);
		popup.OnButtonPressed = OnPopupButtonPressed;

	}

	/// <summary>
	/// A command stored under "pop_command" is re-queued and run only when button 0 is pressed; any
	/// other button discards it. The popup is destroyed first in both cases.
	/// </summary>
	void OnPopupButtonPressed (AL_Popup popup, int index)
	{
		URL_Scheme.Data data = (URL_Scheme.Data)popup.getStatus ("pop_command");
		Destroy (popup.gameObject);
		if( index ==0 )
		{
			if( data != null ) {
				setCommand( data );
				data = null;
				CommandAction ();
			}
		}
		else
		{
			data = null;
		}
	}
	/// <summary>
	/// On button 0 buys the shop set stored on the popup; a COUNT of 0 is sent as 1. Passing this
	/// as the delegate routes the purchase result back to Complete.
	/// </summary>
	void OnPopupButtonPressed_buycheck (AL_Popup popup, int index)
	{
		Hashtable hs = (Hashtable)popup.getStatus ("pop");
		Destroy (popup.gameObject);
		if( index ==0 )
		{
			System.Collections.Hashtable param_ht = new System.Collections.Hashtable ();
			int count= (int)hs["COUNT"];
			if( count == 0 ) {
				count = 1;
			}
			param_ht.Add (AL_webapi_UserData.APIKEY_NAME_SHOP_SET_KEY,(string)hs["SHOP_SET_ID"] );
			param_ht.Add (AL_webapi_UserData.APIKEY_NAME_COUNT_KEY,	count );
            
            AL_webapi_UserData.Instance.ApiCall (this, AL_webapi_url.TYPE.BUY_SHOP_SET, param_ht);


		}
	}


	/// <summary>
	/// Either button starts the adventure scene; button 0 sets LoadFlg true, any other sets it
	/// false. Clear runs first so no leftover command fires in the new scene.
	/// </summary>
	void OnPopupButtonPressed_storyload (AL_Popup popup, int index)
	{
		Hashtable hs = (Hashtable)popup.getStatus ("pop");
		Destroy (popup.gameObject);
		if( index ==0 ) {
			AL_SceneManager.Instance.setSceneData( "LoadFlg", true );
		}else{
			AL_SceneManager.Instance.setSceneData( "LoadFlg", false );
		}


		AL_SceneManager.Instance.setSceneData( "GAME_KEY",          hs["GAME_KEY"] );
		AL_SceneManager.Instance.setSceneData( "CHARACTER_KEY",     hs["CHARACTER_KEY"]);
		AL_SceneManager.Instance.setSceneData( "SCENARIO_KEY",      hs["SCENARIO_KEY"]);
		AL_SceneManager.Instance.setSceneData( "TARGET_KEY",        hs["TARGET_KEY"]);

		Clear ();
		AL_SceneManager.Instance.nextScene ("Scene_AdventureMain");
		


	}


	bool m_addon_flugs=false;

}
