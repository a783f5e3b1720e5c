/*
 * Parses scheme strings of the form name(args) into Data objects that hold a command type, a
 * parameter type and a table of named values. Awake loads a JSON resource whose top-level keys are
 * scheme names. getData_sai splits the string, lowercases the name, looks up its entry, cuts the
 * arguments into words with get_word_list and passes them to getHash_Change. That method picks a
 * parameter list and matches its first element against commandTable to set both types.
 * getHash_ChangeData then pairs the remaining list elements with the words, and parses nested
 * name(...) words recursively.
 */
using UnityEngine;
using System.Collections;
using System;

public class URL_Scheme : MonoBehaviour
{
    private static URL_Scheme instance;
	/// <summary>
	/// Last result stored by setData or setDataNo. It becomes null when setData parses a name that
	/// is missing from the JSON.
	/// </summary>
	private Data m_data = new Data();

	/// <summary>
	/// Scheme definitions loaded in Awake, keyed by scheme name; each value is itself a Hashtable
	/// that getData_sai and getHash_Change read.
	/// </summary>
	private Hashtable json;

	public URL_Scheme(){
	}

	/// <summary>
	/// Used both to find the fallback parameter list in a scheme's entry and to store the joined
	/// argument text when the first word matches no entry key.
	/// </summary>
	public static string NO_LABEL = "nooooooooooooooooo";
	
	/// <summary>
	/// Maps each id found at index 0 of a JSON parameter list to a command and parameter type.
	/// Lookup is a linear, case-sensitive scan for an exact id, and an id missing from the table
	/// leaves both types at no.
	/// </summary>
	static private readonly Table[] commandTable = { 
		new Table(Command_Type.no, Parameter_Type.no,						"m0"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_capsule,      	"m00100"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_character_select, "m00101"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_character_room,   "m00102"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_character_story,  "m00103"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_character_rendezvous, "m00104"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_quest,            "m00105"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_myroom,           "m00106"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_mypage,           "m00107"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_vmail_box,      	"m00108"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_help, 				"m00109"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_shop,       		"m00110"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_collection,     	"m00111"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_character_present,	"m00112"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_character_love_detail, "m00113"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_title,				"m00114"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_tutorial,			"m00115"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_shortage_currency, "m00116"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_item_list, 		"m00117"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_event, 		    "m00118"),
		
		new Table(Command_Type.sceneChange, Parameter_Type.p_myroom_closet,     "m00119"),
		new Table(Command_Type.sceneChange, Parameter_Type.p_quest_capsule,     "m00120"),
		
		new Table(Command_Type.mailCall, Parameter_Type.p_vmail,				"m00200"),
		
		new Table(Command_Type.popUpCall, Parameter_Type.p_infomation,			"m00300"),
		new Table(Command_Type.popUpCall, Parameter_Type.p_character_replay,	"m00301"),
		new Table(Command_Type.popUpCall, Parameter_Type.p_capsule_rate,		"m00302"),
		new Table(Command_Type.popUpCall, Parameter_Type.p_capsule_count,		"m00303"),
		new Table(Command_Type.popUpCall, Parameter_Type.p_privacy_policy,		"m00304"),
		
		new Table(Command_Type.pushItemListCall, Parameter_Type.no,				"m00400"),
		
		new Table(Command_Type.executionAPI, Parameter_Type.p_storyScenario,    "m00500"),
		
		new Table(Command_Type.playScenario, Parameter_Type.no,    				"m00600"),
		
		new Table(Command_Type.playADV, Parameter_Type.no,    					"m00700"),
		
		new Table(Command_Type.accessBrowser, Parameter_Type.no,				"m00800"),
		
		new Table(Command_Type.accessStore, Parameter_Type.no,					"m00900"),
		
		new Table(Command_Type.buyAddon, Parameter_Type.no,    					"m01000"),
		
		new Table(Command_Type.buyCheck, Parameter_Type.no,    					"m01100"),
		
		new Table(Command_Type.popUpCommand, Parameter_Type.no,    				"m01200"),
		
		new Table(Command_Type.webScene, Parameter_Type.no,						"m01300"),
		
		new Table(Command_Type.playMovie, Parameter_Type.no,					"m01400"),
		
		new Table(Command_Type.playCompoundAnimation, Parameter_Type.no,
		                                              							"m01500"),
		new Table(Command_Type.playSerialAnimation, Parameter_Type.no,			
			                                          							"m01600"),
		new Table(Command_Type.itemDetailCall, Parameter_Type.no,				"m01700"),
		new Table(Command_Type.shopDetailCall, Parameter_Type.no,				"m01800"),
		new Table(Command_Type.inputform, Parameter_Type.no,  				    "m01900")
	};
	
	
	
	
	
	/***** コマンドタイプ *****/
	public enum Command_Type
	{
		no = 0, // ただのURL
		/// <summary>
		/// none shares value 0 with no, so the two names are interchangeable.
		/// </summary>
		none = no,
		sceneChange,
		mailCall,
		pushItemListCall,
		modalCall,
		popUpCall,
		popUpWeb,
		executionAPI,
		
		playScenario,
		playADV,
		playRendezvous,
		
		accessBrowser,
		accessStore,
		buyAddon,
		buyCheck,
		popUpCommand,
		webScene,
		playMovie,
		playCompoundAnimation,
		playSerialAnimation,
		itemDetailCall,
		shopDetailCall,
		inputform
		
		
	}
	
	
	/***** パラメータタイプ *****/
	public enum Parameter_Type
	{
		/// <summary>
		/// Later members take consecutive values in declaration order. commandTable refers to them
		/// by name, so inserting a member renumbers the ones after it without any change to the
		/// table.
		/// </summary>
		no = 0,
		p_capsule,
        p_character_select,
        p_character_room,
        p_character_story,
		p_character_rendezvous,
        p_quest,
        p_myroom,
        p_mypage,
        p_vmail_box,
        p_vmail,
		p_help,
		p_event,
		p_shortage_currency,
		p_title,
		p_tutorial,
		p_item_list,
		p_myroom_closet,
		p_quest_capsule,
		p_shop,
		p_collection,
		p_item_detail,
		p_character_present,
		p_character_love_detail,
		
		p_character_replay,
		p_infomation,
		p_message,
		p_game_select,
		p_capsule_rate,
		p_capsule_count,
		p_privacy_policy,
		
		p_storyScenario,
		p_questScenario,
		p_prologesScenario,
		p_scenario,
		
		p_work,
		p_rendezvous,
		
		// input
		p_input_action,
		p_input_num1,
		p_input_num2,
		p_input_type,
		p_input_url
	}
	
	/***** コマンドとパラメータの組み合わせ *****/
	
	public class Table{
		/// <summary>
		/// One row of commandTable; id is the string that JSON parameter lists carry at index 0.
		/// </summary>
		public Command_Type ctype;
		public Parameter_Type ptype;
		public string id;
		public Table(Command_Type ct,Parameter_Type pt ,string i)
		{
			ctype = ct;
			ptype = pt;
			id = i;
		}
	}
	
	/***** データ保存用クラス *****/
	public class Data{
		public Command_Type command_type;
		public Parameter_Type parameter_type;
		public string text;
		public int id;
		
		/// <summary>
		/// Maps a parameter name to an int, float, string, null or nested Data; array arguments go
		/// under the key ArrayList as a list of Hashtables.
		/// </summary>
		public Hashtable ht = new Hashtable();
		public Data(){}
		
		/// <summary>
		/// Resets the types and text and empties ht, but leaves id as it is.
		/// </summary>
		public void clear (){
			command_type = Command_Type.no;
			parameter_type = Parameter_Type.no;
			text = string.Empty;
			ht.Clear();
		}
	}
	
	/// <summary>
	/// Creates the hosting GameObject on first access. AddComponent runs Awake at once, so json is
	/// already loaded when the instance is returned.
	/// </summary>
	public static URL_Scheme Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("URL_Scheme").AddComponent<URL_Scheme>();
            }

            return instance;
        }
    }
	
    
	void Awake()
    {
		// Loaded from a Resources folder. If the asset is missing, textAsset is null and reading
		// its text throws.
		string name = "WebView/Scheme.json";
		var textAsset = Resources.Load(name,typeof(TextAsset)) as TextAsset;	
		json = AL_jsonmap.getData(textAsset.text);
       	// Keeps the component, and with it the loaded json, across scene loads.
       	DontDestroyOnLoad(this);
    }
	
	/// <summary>
	/// A null scheme clears the stored Data in place and returns null without replacing it.
	/// Otherwise the parsed result, which may be null, replaces m_data.
	/// </summary>
	public Data setData(string scheme){
		if(scheme == null)
		{
			if(m_data != null) m_data.clear ();
			return null;
		}
		
		m_data = getData_sai(scheme);
		debug_print(m_data,0);
		return m_data;
	}
	/// <summary>
	/// Stores a Data that is already built, without parsing it. A null argument behaves as in
	/// setData.
	/// </summary>
	public Data setDataNo(Data data){
		if(data == null)
		{
			if(m_data != null) m_data.clear ();
			return null;
		}
		
		m_data = data;
		return m_data;
	}
	
	/***** 分離 *****/
	public Data getData(string scheme){
		// Parses without touching m_data, unlike setData.
		return getData_sai(scheme);
	}
	public Data getData(){
		return m_data;
	}
	
	/// <summary>
	/// Expects a '(' followed later by a ')', since getSeparationString returns null otherwise. For
	/// Foo(open,5,top) the name becomes foo and the words are open, 5 and top. An unknown name is
	/// logged and gives null.
	/// </summary>
	public Data getData_sai(string scheme){
		Data data = new Data();
		
		Hashtable ht_copytext = new Hashtable();
		
		data.text = scheme;				
		
		string[] separation = getSeparationString(scheme);

		// Only the name is lowercased, so the JSON top-level keys must be lowercase to match,
		// while argument words keep their case.
		separation[0] = separation[0].ToLower();
		if (!json.ContainsKey (separation [0])) {
			GlobalDebugLog.Instance.error (" not found url key " + separation[0]);
			return null;
		}
		Hashtable jt = (Hashtable) json [separation[0]];

		// An entry with dot set to true splits its arguments on '.' instead of ','.
		bool dot_search = false;
		if (AL_json.ContainsKey (jt, "dot", false)) { 
			dot_search = (bool)jt ["dot"];
		}

		string[] com =  get_word_list(separation[1],dot_search);
		
		data = getHash_Change(data,jt,com);
		return data;
	}
		
	/// <summary>
	/// Repeatedly cuts the next word off the front, then drops one leading ',' or '.' in either
	/// separator mode. Tracing 1,2 in comma mode: the first word is 1, the rest ,2 becomes 2, which
	/// is taken whole and ends the loop, giving 1 and 2. A trailing comma leaves an empty last
	/// word, and an empty input gives one empty word.
	/// </summary>
	string[] get_word_list(string com, bool dot_search){
		ArrayList word_array = new ArrayList();
		while(true){
			string  word = get_word(com, dot_search);
			int wordlenge = word.Length;
			word_array.Add(word);
			if(com.Length - wordlenge <=0)break;
			com = com.Substring(wordlenge,com.Length - wordlenge);
			if(string.Compare(com.Substring(0,1),",")==0){
				// カンマがあったら削除する
				com = com.Substring(1,com.Length-1);
			}else 
			if(string.Compare(com.Substring(0,1),".")==0){
				// ドットがあったら削除する
				com = com.Substring(1,com.Length-1);
			}
		}
		string[] words = new string[word_array.Count];
		for(int i = 0 ;i < word_array.Count ; i ++){
			words[i] = (string)word_array[i];
		}
		
		return words;
	}
	
	/// <summary>
	/// The next word is cut according to which of '{', '(' or the separator comes first. A
	/// separator first gives a plain word, '(' first gives a name(...) call and '{' first gives a
	/// brace block.
	/// </summary>
	string get_word(string com, bool dot_search){
		int com2_number = -1;
		int com3_number = -1;
		int com_number = -1;

		string separator = string.Empty;
		if (dot_search) {
			separator = ".";
		} else {
			separator = ",";
		}

		com2_number = com.IndexOf("{");
		com3_number = com.IndexOf("(");
		com_number = com.IndexOf(separator);
		if(com2_number < 0){
			com2_number = 99999;	// 文字列がないことの対処
		}
		if(com3_number < 0){
			com3_number = 99999;	// 文字列がないことの対処
		}
		if(com_number < 0){
			// This sentinel is one below the other two. When none of the three characters is
			// present, com2_number > com_number still holds, and the separator search then returns
			// the whole string. With equal sentinels, the '{' search would be chosen and would
			// return only the first character.
			com_number = 99998;	// 文字列がないことの対処
		}
		
		string word = string.Empty;
		if(com2_number > com3_number)
		{
			if(com3_number > com_number)
				word = seatch_isword(com,separator);
				else
				word = seatch_isword(com,"(");
		}
		else if(com2_number > com_number)
			word = seatch_isword(com,separator);
		else
			word = seatch_isword(com,"{");
		return word;
	}

	/// <summary>
	/// Separator mode scans from index 1 and returns the text before the first separator. '(' mode
	/// also starts at index 1, counts nested parentheses and returns through the ')' that brings
	/// the count back to zero, so f(x),y gives f(x). '{' mode starts at index 0, expects a leading
	/// '{' and returns through the matching '}'. If no stopping point is found, the whole word is
	/// returned.
	/// </summary>
	string seatch_isword(string word , string seatch_word){
		int isword = 0;
		int countsu = 0;
		if("{" == seatch_word){	
			isword = 0;	
		}else if(seatch_word == "("){
			isword = 1;
		}else{
			isword = 1;
		}

		for(int j = 0 ; j<word.Length-1 ; j++){
			string isword_str = word.Substring(isword,1);
			
			if("{" == seatch_word){
				if(	"{" == isword_str){
					countsu++;	
				}
				if("}" == isword_str){
					countsu--;	
				}
				if(countsu <= 0)return word.Substring(0,isword+1);
			}else if(seatch_word == "(") {
				if(string.Compare(isword_str,"(") == 0){
					countsu++;	
				}else if(string.Compare(isword_str,")")==0){
					countsu--;
					if(countsu <= 0){
						return word.Substring(0,isword+1);
					}
				}
			}else{
				if(string.Compare(isword_str,seatch_word)==0){
					return word.Substring(0,isword);
				}
			}
			isword++;
		}
		return word;
	}
	
	/// <summary>
	/// If the entry has wakeru, that list is used and every word, starting with the first, fills
	/// its slots. Otherwise, if the first word is not a key of the entry, the NO_LABEL list
	/// supplies the types and all the words are rejoined into one string. Otherwise the first word
	/// selects the list, and the words after it fill the slots.
	/// </summary>
	private Data getHash_Change(Data data, Hashtable jt ,string[] com){
		bool dat_cont = AL_json.ContainsKey(jt, com[0], false);
		bool wakeru_cont = AL_json.ContainsKey(jt, "wakeru", false);
		
		
		if(wakeru_cont){
			ArrayList ary= (ArrayList)jt["wakeru"];
			var count = 0;
			for(int i = 0 ; i < commandTable.Length ; i ++ ){
				if(string.Compare(commandTable[i].id,ary[0].ToString()) == 0){
					data.command_type = commandTable[i].ctype;
					data.parameter_type = commandTable[i].ptype;
					data = getHash_ChangeData(data,ary,com,count);
					break;
				}
			}
		}else if(!dat_cont){
			ArrayList ary= (ArrayList)jt[NO_LABEL];
			for(int i = 0 ; i < commandTable.Length ; i ++ ){
				if(string.Compare(commandTable[i].id,ary[0].ToString()) == 0){
					data.command_type = commandTable[i].ctype;
					data.parameter_type = commandTable[i].ptype;
					break;
				}
			}
			// Joining with commas means dot-separated arguments also come back comma-separated;
			// the Substring then drops the final comma.
			string text = string.Empty;
			for(int i = 0 ; i < com.Length ; i ++){
				text = text + com[i] + ",";
			}
			text = text.Substring(0,text.Length-1);
			data.ht.Add(NO_LABEL,text);
		}else{
			// With an entry open mapped to m00100, id, page and the words open, 5, top, the types
			// come from row m00100 and ht gets id = 5 and page = top.
			ArrayList ary= (ArrayList)jt[com[0]];
			var count = 1;
			// When no table row matches the id, the types stay no and no parameters are added.
			for(int i = 0 ; i < commandTable.Length ; i ++ ){
				if(string.Compare(commandTable[i].id,ary[0].ToString()) == 0){
					data.command_type = commandTable[i].ctype;
					data.parameter_type = commandTable[i].ptype;
					data = getHash_ChangeData(data,ary,com,count);
					break;
				}
			}
		}

		return data;
	}
	
	/// <summary>
	/// Walks the list from index 1, because index 0 is the command id, pairing each element with
	/// com[com_count]. It stops when either side runs out, so extra words or extra names are
	/// ignored. Hashtable.Add throws if a key repeats.
	/// </summary>
	public Data getHash_ChangeData(Data data,ArrayList j_objects, string[] com,int com_count)
	{		
		for(int i = 1 ; i < j_objects.Count ; i ++){
			if(com.Length <= com_count){
				break;	
			}
			
			// A word containing '(' is parsed as a scheme of its own and stored as a nested Data,
			// or as null if its name is unknown.
			if(com[com_count].IndexOf("(") >= 0){
				string word = com[com_count];
				Data d = getData_sai(word);
				data.ht.Add(j_objects[i],d);
			}else if(com[com_count].IndexOf("{") >= 0){
				
				
				// The list element, such as [a,b], names the fields, and the word, such as
				// {{1,x},{2,null}}, holds the records. After the outer braces are stripped,
				// get_word_list cuts out {1,x} and {2,null}. Splitting each record on ',' then
				// gives the rows a=1, b=x and a=2, b=null, with the values kept as strings. The
				// list is stored under the fixed key ArrayList rather than under the field's name.
				ArrayList orajinalArray = new ArrayList();
				string[] ary = getArrayList((string)j_objects[i]);
				int start = com[com_count].ToString().IndexOf("{")+1;
				int last = com[com_count].ToString().LastIndexOf("}");
				
				com[com_count] = com[com_count].ToString().Substring(start,last-start);
				string[] split = getArrayList2(com[com_count]);

				for(int k = 0 ; k < split.Length ; k ++){
					Hashtable ht = new Hashtable();
					// An empty record adds one empty Hashtable and ends the loop.
					if (split[k].ToString().Length <= 0) {
						orajinalArray.Add (ht);
						break;
					}
					start = split[k].ToString().IndexOf("{")+1;
					last = split[k].ToString().LastIndexOf("}");
					split[k] = split[k].ToString().Substring(start,last-start);
					string[] val = split[k].ToString().Split (new char [] {','});
					for(int m = 0 ; m < val.Length ; m ++){
						if(val[m] == "null"){
							ht.Add(ary[m],null);
						}else{
							ht.Add(ary[m],val[m]);
						}
					}
					orajinalArray.Add(ht);
				}
				data.ht.Add("ArrayList",orajinalArray);
			}else if(com[com_count] == "null"){
				data.ht.Add((string)j_objects[i],null);
			}else{
				// A plain word becomes an int when possible, then a float parsed with the
				// invariant culture, and otherwise stays a string: 5 gives int 5, 1.5 gives 1.5f
				// and abc stays abc.
				int result;
				float result2;
				if(int.TryParse(com[com_count].ToString(),out result))
				{
					data.ht.Add((string)j_objects[i],int.Parse(com[com_count].ToString()));
				}else if(float.TryParse(com[com_count].ToString(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out result2)){
					data.ht.Add((string)j_objects[i],float.Parse(com[com_count].ToString(), System.Globalization.CultureInfo.InvariantCulture));
				}else{
					data.ht.Add((string)j_objects[i],com[com_count]);
				}
			}
			com_count++;
		}
		
		return data;
	}
	
	
	
	/// <summary>
	/// Returns the comma-split text between the first '[' and the last ']', so [a,b] gives a and b.
	/// </summary>
	private string[] getArrayList(string word){
		var first = word.IndexOf("[");
		var last = word.LastIndexOf("]");
		string[] word_s = word.Substring(first+1,last-first-1).Split(',');
		return word_s;
	}
	
	private string[] getArrayList2(string word){
		return get_word_list(word,false);
	}
	
	
	/// <summary>
	/// Splits at the first '(' and the last ')'. name() gives an empty argument string, and a
	/// string missing either parenthesis gives null.
	/// </summary>
	private string[] getSeparationString(string str){
		string[] sp = new string[2];
		int first = str.IndexOf("(");
		int last = str.LastIndexOf(")");
		
		if(first == -1 || last == -1)
			return null;
		
		sp [0] = str.Substring(0, first);
		if((first +1) == last)
		{
			sp[1] = string.Empty;
			return sp;
		}
		
		else
		sp[1] = str.Substring(first +1, last - (first +1));
		return sp;
	}
	
	static public void debug_print(Data data, int step){
	}
}
