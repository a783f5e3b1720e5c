/*
 * Stores int and string values in JSON files chosen by key. Search_FileNo finds which keyname_
 * group holds the key, and that group index picks both the file name from filename_ and the
 * storage area: groups 0 and 1 use PIDDATA and the rest use SAVEDATA. The "lastsave" entry in the
 * first file holds a slot label that is appended to every other file name, so each load first
 * reads it through getLastLoadlabel. Each save reads the whole file, changes one key, writes the
 * file back, then records the label under "lastsave".
 */
using UnityEngine;
using System.Collections;

public class AL_SaveLoadManager : MonoBehaviour {

	private static bool debug_on      = true ;
	private static char kugiri_char   = '~' ;
	private static string kugiri_string   = "~" ;
	private static string foldername_ ="satemp";
	private static string[] filename_ = {
		"savedata"
		,"piddata"
		,"api"
		,"api_revision"
		,"api_resource_new"
		,"playerdata"
		,"option"
	};

	private static string[] keyname_savedata = {
		"lastsave"
	};
    private static string[] keyname_pid = {
		"pid"
	};

	private static string[] keyname_api = {
		"restore","takeover_key","update_count","chain_count","refresh_count","info_hour","info_day","info_uni","uuid","mainrevision","mainrevision_tmp","buyaddon"
	};
    private static string[] keyname_api_revision = {
		"api_revision"
	};
	private static string[] keyname_api_resource_new = {
		"api_resource_new"
	};

	private static string[] keyname_playerdata = {
		"kane","kane2"
	};
	private static string[] keyname_option = {
		"hand"
	};

	private static string[][] keyname_ = {
		  keyname_savedata
		, keyname_pid
		, keyname_api
		, keyname_api_revision
		, keyname_api_resource_new
		, keyname_playerdata
		, keyname_option
	};

	/// <summary>
	/// Returns the index of the first group whose key list contains the key, or -1 if none does.
	/// </summary>
	private static int Search_FileNo(string key)
	{
		for (int i = 0 ;
			 i < keyname_.Length ;
			 i++ )
		{
			for(int j = 0 ;
			    j < keyname_[i].Length ;
			    j++ )
			{//	取り出し
				var keyvalue = keyname_[i][j];
				if (keyvalue.CompareTo(key)==0)
				{
					return i ;
				}
			}
		}
		return -1 ;
	}

	/// <summary>
	/// Example: group 5 with label "A" gives "fsatemp/fplayerdata.tmpA". Group 0 never gets the
	/// label, so "lastsave" always lives in "fsatemp/fsavedata.tmp". A null label appends nothing.
	/// </summary>
	public static string getFileName(int filename_no,string lastsave)
	{
		// An unknown key arrives here as -1 from load_int or load_string and throws
		// IndexOutOfRangeException.
		var str = filename_[filename_no];

		// 文字列をUTF8でバイト配列に変換
		var bytes = System.Text.Encoding.UTF8.GetBytes(str);

		
		string souke ; 
		
		souke = "" ;
		souke = "f" + foldername_ + "/f" + str + ".tmp" ;
		if (filename_no != 0)
		{
			souke += lastsave ;
		}
		
		return souke;
	}

	public static int load_int(string key)
	{
		int no = Search_FileNo(key);
		string lastSave = string.Empty;
		// The label key itself is read without a label, so reading it never recurses. Every other
		// key loads the label first, which means each such load reads two files.
		if (keyname_savedata[0].CompareTo(key)==0)
		{
			lastSave = null;
		}
		else
		{
			lastSave = getLastLoadlabel();
		}
		string hash_filename = getFileName(no,lastSave);
		AL_FileManager.TYPE_PATH typePath = AL_FileManager.TYPE_PATH.SAVEDATA;
		if(no <= 1) typePath = AL_FileManager.TYPE_PATH.PIDDATA;
		Hashtable jsonData = AL_FileManager.Load_json(hash_filename,typePath);
		// int.MaxValue stands for a missing file or a missing key.
		if(jsonData == null) return int.MaxValue;
		if (jsonData.ContainsKey(key))
		{
			return(int)jsonData[key];
		}
		
		return int.MaxValue;
	}

	public static string load_string(string key)	
	{
		int no = Search_FileNo(key);
		string lastSave = string.Empty;
		if (keyname_savedata[0].CompareTo(key)==0)
		{
			lastSave = null;
		}
		else
		{
			lastSave = getLastLoadlabel();
		}
		string hash_filename = getFileName(no,lastSave );
		AL_FileManager.TYPE_PATH typePath = AL_FileManager.TYPE_PATH.SAVEDATA;
		if(no <= 1) typePath = AL_FileManager.TYPE_PATH.PIDDATA;
		Hashtable jsonData = AL_FileManager.Load_json(hash_filename,typePath);
		if(jsonData == null) return null;		
		if (jsonData.ContainsKey(key))
		{
			// A stored value that is not a string, such as the 0 a new file is seeded with, also
			// comes back as null through the as cast.
			return jsonData[key] as string;
		}
		Debug.Log(" AL_SaveLoadManager load_string( string key ) null ");
		return null;
	}
	
	private static string getLastSavelabel()
	{
		string save = load_string(keyname_savedata[0]);
		// The loaded label is replaced, so every save writes to slot "A".
		save = "A";
		return save;
	}
	private static string getLastLoadlabel()
	{
		string save = load_string(keyname_savedata[0]);
		return save ;
	}

	public static bool save(string key, int v)
	{
		// The value is written first, to the file carrying label "A". The call below then stores
		// "A" under "lastsave", and that call ends at once because saving the label key itself
		// returns true directly.
		string hash_filename = getLastSavelabel();
		int no = Search_FileNo(key);
		if (savefile(no,key,v.ToString(),"int",hash_filename)==true)
		{
			if (keyname_savedata[0].CompareTo(key)!=0)
			{
				return save( keyname_savedata[0], hash_filename);
			}
			else
			{
				return true;
			}
		}
		return false ;
	}
	
	public static bool save(string key, string text)
	{
		int no = Search_FileNo(key);
		string hash_filename = getLastSavelabel();
		if (savefile(no,key,text,"string",hash_filename)==true)
		{
			if (keyname_savedata[0].CompareTo(key)!=0)
			{
				return save( keyname_savedata[0], hash_filename);
			}
			else
			{
				return true;
			}
		}
		return false ;
	}

	private static bool savefile(int filename_no,string key,string text, string v,string lastsave)
	{
		// Keys with no group are refused and logged, and nothing is written.
		if (filename_no<0)
		{
			Debug.Log("AL_SaveLoadManager : ======================================================") ;
			Debug.Log("AL_SaveLoadManager savefile not filename_no "+filename_no) ;
			Debug.Log("AL_SaveLoadManager : ") ;
			Debug.Log("AL_SaveLoadManager : ") ;
			Debug.Log("AL_SaveLoadManager :                                                   savefile key miss dayo (^^)/ !!") ;
			Debug.Log("AL_SaveLoadManager : ") ;
			Debug.Log("AL_SaveLoadManager : ") ;
			
			Debug.Log("AL_SaveLoadManager : ======================================================") ;
			return false ;
		}
		
		string souke ;
		 
		souke = getFileName(filename_no,lastsave);

		AL_FileManager.TYPE_PATH typePath = AL_FileManager.TYPE_PATH.SAVEDATA;
		if(filename_no <= 1) typePath = AL_FileManager.TYPE_PATH.PIDDATA;
		Hashtable jsonData = AL_FileManager.Load_json(souke,typePath);

		// v is a type tag: "int" parses the text as an integer, and anything else stores it as a
		// string.
		if (v.CompareTo("int")==0)
		{
			int lo = int.Parse(text);
			if (jsonData == null)
			{
				// A new file is seeded with every key of its group set to 0, then the target key
				// is overwritten. A key outside the group is never added to a new file, but it is
				// added to an existing one.
				jsonData = new Hashtable();
				// もしkeyに未登録の値(int) を 登録しようとした場合
				string[] keylist = keyname_[filename_no];
				for(int j = 0 ;
				    j < keylist.Length ;
				    j++ )
				{//	初期化
					jsonData.Add(keylist[j],0);
				}
				if(jsonData.ContainsKey(key)) jsonData[key] = lo;
			}
			else
			{
				// もしkeyに未登録の値(int) を 登録しようとした場合 
				if(!jsonData.ContainsKey(key)) jsonData.Add(key, text);//アドレス追加
				if(jsonData.ContainsKey(key)) jsonData[key] = lo;//中身
			}
		}
		else
		{
			if (jsonData==null)
			{
				jsonData = new Hashtable();

				// もしkeyに未登録の値(string)を登録しようとした場合
				// アドレスを更新 

				string[] keylist = keyname_[filename_no];
				for(int j = 0 ;
				    j < keylist.Length ;
				    j++ )
				{//	初期化
					// String keys are also seeded with int 0, which load_string reads as null
					// (never set).
					jsonData.Add(keylist[j],0);
				}
				
				// 中身を更新 
				if(jsonData.ContainsKey(key)) jsonData[key] = text ; 
			}

			else
			{//	もしkeyに未登録の値(string)を登録しようとした場合
				if(!jsonData.ContainsKey(key)) jsonData.Add(key, text);//	アドレスを更新 
				if(jsonData.ContainsKey(key)) jsonData[key] = text;// 	中身を更新 
			}
		}
		
		// The whole table is serialised by AL_json and written back under the same name and area
		// it was read from.
		string str = AL_json.getString(jsonData);
		AL_FileManager.Save(souke,str,typePath);
		return true ;
	}
}
