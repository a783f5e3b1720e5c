/*
 * Static helpers read and write files under a few fixed roots: getPath(TYPE_PATH) picks the root,
 * a folder name ("data" by default, "temp" for staging) is appended, and getHashPath rewrites the
 * relative name when Hash_ON is set. Save applies the AL_TextDifficulty transform to listed
 * extensions, hashes the name, creates missing folders and writes the bytes. Loads rebuild the
 * same path through LoadBytesApplePath and hand it to LoadBytes, which reads the whole file,
 * applies the same transform and returns null when the folder or file is missing. Copy, delete,
 * listing and debug-text helpers reuse the same root and folder joining.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

using System;
using System.Collections;
using System.Text;
using System.IO;


/// <summary>
/// AL_File Manager
/// [AL_FileObj]
/// </summary>
[ExecuteInEditMode]
[RequireComponent (typeof (AL_FileObj))]

public class AL_FileManager : MonoBehaviour
{


	static bool debug_object_doublesave = true; // pripriでオブジェクトを保存しているため、データも残しておく必要がある

	#region path,setting


	// data フォルダ
	static string           folder_path = "data";

	// temp フォルダ
	static string           folder_temp_path = "temp";



	/// <summary>
	/// Used only to form the fixed "/data/data/&lt;app_name&gt;/files" root that OBJECT, SAVEDATA
	/// and PIDDATA share in getPath(TYPE_PATH).
	/// </summary>
	static readonly string 	app_name = "jp.co.zaltavia.pripri";


	// 難読化・hash は AL_FileManagerSetting で設定
	static bool				Difficult_ON = AL_FileManagerSetting.Difficult_ON;
	/// <summary>
	/// These flags, with Difficult_ON above, are copied from AL_FileManagerSetting once, when this
	/// class's static fields initialize, so they hold one value for the whole run.
	/// </summary>
	static bool				Hash_ON = AL_FileManagerSetting.Hash_ON;
	/// <summary>
	/// Gates every SaveTextDebug______ write, including the load-error records that LoadBytes
	/// produces; when false, all the debug wrappers write nothing.
	/// </summary>
	static bool				fileout_ON = AL_FileManagerSetting.fileout_ON;


	/// <summary>
	/// Compared with FileInfo.Extension, which keeps the leading dot, using exact case-sensitive
	/// string equality; a matching name is transformed both when saved and when loaded.
	/// </summary>
	static string[]			Difficult_list = {".txt"};

	/// <summary>
	/// Root for TYPE_PATH.OTHER, read once at static initialization. Exists, Delete, DeleteFolder
	/// and SaveText always build on this root, whatever root the file was saved under.
	/// </summary>
	static string			FOLDER_PATH = Application.persistentDataPath;


	/// <summary>
	/// オブジェクト名で，取得元を決める場合に使用する.
	/// objectname_tabel と比較し，先頭が一致するとき，TYPE_PATH.OBJECT から読み込む
	/// </summary>
	static string[]			objectname_tabel = {
		"player.name",
		"player.play_status",
		"player.item",
		"player.wallet",
		"player.equip_item",
		"character.album_still",
		"character.album_voice",
		"character.room",
		"scenario.pass",
		"player.vmail",
		"character.status",
		"character.banner",
		"game.status",
	};

	#endregion path,setting

	#region set

	public static void setAppName_web( string appname )
	{
		AL_webapi_url.setAppName_web( appname );
	}



	public static void setAppName_api( string appname )
	{
		AL_webapi_url.setAppName_api( appname );
	}

	#endregion set 


	#region 
	// Use this for initialization
	void Start ()// updateの前に１度だけ呼ばれる関数
	{
	}
	

	// Update is called once per frame
	void Update ()// 毎フレーム呼ばれる関数
	{
		
	}
	#endregion


	
	/// <summary>
	/// Selects the root prefix in getPath(TYPE_PATH): OBJECT, SAVEDATA and PIDDATA all map to the
	/// same fixed "/data/data/.../files" folder, OTHER maps to FOLDER_PATH, and NO yields an empty
	/// string.
	/// </summary>
	public enum TYPE_PATH
	{
		OBJECT,
		SAVEDATA,
		PIDDATA,
		OTHER,
		NO, // pathのままの値（絶対位置）
	}

	#region 取得系


	public static string getPath_http( AL_FileManager.TYPE_PATH type)
	{
		string path = getPath(AL_FileManager.TYPE_PATH.OTHER);
		path = "file:///" + path + "/data";

		return path;
	}

	public static string getPath_file(string str)
	{
		string path = "file:///" + getPath(str);

		return path;
	}

	public static string getPath(string str)
	{
		return getPath(str, folder_path);
	}
	public static string getPath(string str,string fpath)
	{
		return getPath(str, fpath, AL_FileManager.TYPE_PATH.OTHER);
	}

	/// <summary>
	/// Result is the OTHER root, fpath and the hashed name joined by "/"; with Hash_ON off, root
	/// "/r", fpath "data" and "a.json" give "/r/data/a.json".
	/// </summary>
	public static string getPath(string str,string fpath, AL_FileManager.TYPE_PATH type)
	{
		str = getHashPath(str);
		return getPath(AL_FileManager.TYPE_PATH.OTHER) + "/" + fpath + "/"+ str;
	}

	/// <summary>
	/// NO has no case, so it returns string.Empty; GetFiles and GetDirectories avoid calling this
	/// for NO and use the given path as absolute.
	/// </summary>
	public static string getPath(TYPE_PATH type)
	{
		string ret_path = string.Empty;

		switch(type)
		{
			case TYPE_PATH.OBJECT:
				ret_path = "/data/data/" + app_name + "/files";
				break;

			case TYPE_PATH.SAVEDATA:
				ret_path = "/data/data/" + app_name + "/files";
				break;

			case TYPE_PATH.PIDDATA:
				ret_path = "/data/data/" + app_name + "/files";
				break;

			case TYPE_PATH.OTHER:
				ret_path = FOLDER_PATH;
				break;
		}


		return ret_path;
	}

	#endregion



	public static void SetNoBackupFlag()
	{
	}



	#region Delete

	public static bool Delete(string p)
	{
		return Delete(p, folder_path);
	}
	/// <summary>
	/// The name is hashed here, like Save and Exists, so with Hash_ON a file saved through
	/// Save is found by this call.
	/// </summary>
	public static bool Delete(string p, string fl_path)
	{
		p = getHashPath(p);
		string path = getPath (AL_FileManager.TYPE_PATH.OTHER) + "/" + fl_path + "/" + p;
		// A missing file is skipped silently, so the result is true whether or not anything was
		// removed.
		DeleteExe(path);

		return true;
	}

	public static bool DeleteExe( string Path )
	{
		if (File.Exists(Path)) {
			File.Delete (Path);
		}

		return true;
	}
	#endregion Delete


	#region DeleteFolder
	public static bool DeleteFolder(string p)
	{
		return DeleteFolder(p, folder_path);
	}
	public static bool DeleteFolder(string p, string fl_path)
	{

		// Unlike Delete, p is joined as given without getHashPath, so with Hash_ON the caller must
		// pass the hashed folder name.
		string path = getPath (AL_FileManager.TYPE_PATH.OTHER) + "/" + fl_path + "/" + p;
		DeleteFolderExe(path);

		return true;
	}

	/// <summary>
	/// Subfolders are emptied and removed first, then files, then the folder itself. GetDirectories
	/// already lists every nested level, so some entries are gone by the time the loop reaches
	/// them; for those, both listings return empty arrays and Directory.Exists is false, so the
	/// call does nothing.
	/// </summary>
	public static bool DeleteFolderExe(string Path)
	{
		string[] dirtable = GetDirectories(Path, string.Empty, AL_FileManager.TYPE_PATH.NO); //  再帰削除
		for(int i=0; i<dirtable.Length; i++)
		{
			DeleteFolderExe(dirtable[i]);
		}

		string[] filetable = GetFiles(Path, string.Empty, AL_FileManager.TYPE_PATH.NO);
		for(int i=0; i<filetable.Length; i++)
		{
			DeleteExe(filetable[i]);
		}

		// Directory.Delete without the recursive flag only succeeds on an empty folder, which the
		// two loops above provide.
		if (Directory.Exists(Path)) {
			Directory.Delete(Path);
		}

		return true;
	}
	#endregion DeleteFolder









	#region Load系



	#region Load byte


	/// <summary>
	/// Reads the hashed name from the data folder under the OTHER root; null when the folder or
	/// file is missing.
	/// </summary>
	public static byte[] Load(string path)
	{
		return LoadBytesApplePath (path, folder_path, AL_FileManager.TYPE_PATH.OTHER);
	}

	public static byte[] Load_bytes(string path)
	{
		return Load(path);
	}
	#endregion Load byte






	/// <summary>
	/// Joins only the OTHER root and str, with no folder name and no hashing.
	/// </summary>
	public static string getPath_chararr(string str, AL_FileManager.TYPE_PATH type)
	{
		return getPath (AL_FileManager.TYPE_PATH.OTHER) + "/" + str;
	}




	#region Load Hashtable
	/// <summary>
	/// A name is routed to the OBJECT root when it starts with any table entry, e.g.
	/// "player.item.json" starts with "player.item"; prefix matching also catches longer names such
	/// as "player.items".
	/// </summary>
	public static Hashtable Load_json_Selecter(string path)
	{
		bool isobject = false;

		for(int i=0; i<objectname_tabel.Length; i++)
		{
			if (path.StartsWith (objectname_tabel [i])) {
				isobject = true;
				break;
			}
		}

		if (isobject) {
			return Load_json (path, AL_FileManager.TYPE_PATH.OBJECT);
		}

		return Load_json(path);
	}






	/// <summary>
	/// JSONを呼び出す.
	/// </summary>
	public static Hashtable Load_json(string path)
	{
		return Load_json(path, AL_FileManager.TYPE_PATH.OTHER);
	}

	/// <summary>
	/// Returns null both when the file is missing and when AL_jsonmap.getData throws, so callers
	/// cannot tell the two apart.
	/// </summary>
	public static Hashtable Load_json(string path,AL_FileManager.TYPE_PATH type)
	{
		var str = Load_string(path, type);

		if(null == str)
		{
			return null;
		}
		Hashtable h;
		try
		{
			h = AL_jsonmap.getData(str);
		}
		catch
		{
			return null;
		}

		return h;
	}
	#endregion Load Hashtable




	#region Load char[]
	public static char[] Load_CharArray(string path)
	{
		var str = Load_string(path);
		
		if(null == str)
		{
			return null;
		}

		return str.ToCharArray();
	}
	#endregion Load char[]




	#region Load texture2d
	public static Texture2D Load_texture2d(string path)
	{
		// LoadImage resizes this 1x1 texture to the decoded image, so the starting size does not
		// matter.
		Texture2D ret_t = new Texture2D( 1, 1,TextureFormat.RGBA32, false );

		byte[] bytes = LoadBytesApplePath(path, folder_path, AL_FileManager.TYPE_PATH.OTHER);

		if (bytes == null)
			return null;
		
		ret_t.LoadImage(bytes);

		return ret_t;
	}

	#endregion Load texture2d







	#region Load texture
	public static Texture Load_texture(string path)
	{
		Texture2D ret_t = new Texture2D( 1, 1,TextureFormat.RGBA32, false );
		byte[] bytes = LoadBytesApplePath(path, folder_path, AL_FileManager.TYPE_PATH.OTHER);

		if (bytes == null)
			return null;
		
		ret_t.LoadImage(bytes);

		return ret_t;
	}
	#endregion Load texture
	
	
	
	
	#region  Load string
	/// <summary>
	/// Load_string
	/// </summary>
	/// <returns>The load_string.</returns>
	/// <param name="path">Filename.</param>
	public static string Load_string(string path) {
		return Load_string (path, AL_FileManager.TYPE_PATH.OTHER);

	}

	/// <summary>
	/// Bytes are decoded as UTF-8 after any transform LoadBytes applied; a missing folder or file
	/// gives null.
	/// </summary>
	public static string Load_string(string path, AL_FileManager.TYPE_PATH type)
	{
		byte[]	bytes = LoadBytesApplePath(path, folder_path,type);
		
		if (bytes == null)
			return null;
		
		return Encoding.UTF8.GetString(bytes);
	}

	#endregion  Load string


	#region  Load object
	/// <summary>
	/// オブジェクト用．戻り値はstring
	/// </summary>
	/// <returns>The load_ object.</returns>
	/// <param name="path">Path.</param>

	public static string Load_Object(string path)
	{
		// Same as Load_string but always from the data folder under the OBJECT root, pairing with
		// Save_Object.
		byte[]	bytes = LoadBytesApplePath(path, folder_path, AL_FileManager.TYPE_PATH.OBJECT);
		
		if (bytes == null)
			return null;

		return Encoding.UTF8.GetString(bytes);
	}





	#endregion  Load object








	#region LoadBytes




	public static byte[] Load_bytes_app(string path)
	{
		return LoadBytesApplePath(path);
	}

	public static byte[] Load_bytes_app(string path, AL_FileManager.TYPE_PATH type)
	{
		return LoadBytesApplePath(path, type);
	}

	#endregion LoadBytes

	#endregion Load系



	static private byte[] LoadBytesApplePath(string path) {
		return LoadBytesApplePath (path, AL_FileManager.TYPE_PATH.OTHER);

	}
	static private byte[] LoadBytesApplePath(string path, AL_FileManager.TYPE_PATH type) {
		byte[] bi = LoadBytesApplePath (path, folder_path, type);
		return bi;
	}





	/// <summary>
	/// The hashed name picks the file on disk, while the original name is passed along so LoadBytes
	/// can test its extension and log it, since hashing replaces the extension.
	/// </summary>
	static private byte[] LoadBytesApplePath(string path, string fl_path, AL_FileManager.TYPE_PATH type) {

		string afterPath = getHashPath(path);

		return LoadBytes(getPath(type) + "/" + fl_path + "/" + afterPath, path);
	}


	
	#region LoadBytes

	/// <summary>
	/// The given path is used as the full path and as the name for the extension test, so no root,
	/// folder or hashing is applied.
	/// </summary>
	public static string Load_string_app(string path) {

		byte[] bytes = LoadBytes(path, path);

		if (bytes == null)
			return null;

		return Encoding.UTF8.GetString(bytes);
	}




	/// <summary>
	/// path is the full on-disk path; moto_path is the caller's unhashed name, used only for the
	/// extension test and the error records.
	/// </summary>
	static private byte[] LoadBytes(string path, string moto_path)
	{
		string dir = Path.GetDirectoryName (path);		// パス取得
		if ( ! Directory.Exists(dir)) {					//チェック
			string dbg = path.Substring(0,5);


			// Paths under the fixed "/data" roots skip this message; the general LoadError line
			// below is logged for every missing folder.
			if (dbg != "/data") {
				GlobalDebugLog.Instance.error(" AL_FileManager LoadBytes : Not Directory : " + path);
			}

			GlobalDebugLog.Instance.error(" AL_FileManager LoadError : " + path);

			// This record is only written when fileout_ON is true.
			SaveTextDebug_error_LoadFile("no folder \n" + path + "\n" + moto_path);


			return null;
		}

		if (!File.Exists(path)) {
			string dbg = path.Substring(0,5);

			if (dbg != "/data") {
				GlobalDebugLog.Instance.error(" AL_FileManager LoadBytes : Not File : " + path);
			}

			SaveTextDebug_error_LoadFile("no file \n" + path + "\n" + moto_path);

			return null;
		}
		
		
		FileStream fileStream = new FileStream(path,FileMode.Open);
		BinaryReader br = new BinaryReader (fileStream);
		byte[] b = br.ReadBytes((int) br.BaseStream.Length);
		br.Close();
		
		
		// The extension comes from moto_path, not from path, because a hashed name ends in the
		// getHashPath_option suffix instead of ".txt".
		if(Difficult_ON)
		{
			// 難読化を行い拡張子をチェックした
			for(int i=0; i<Difficult_list.Length; i++)
			{
				var fi = new FileInfo(moto_path);
				
				if(fi.Extension == Difficult_list[i])
				{
					b = AL_TextDifficulty.getObfuscated(b);
					break;
				}
			}
		}
		
		
		
		fileStream.Close();
		
		return b;
	}
	#endregion LoadBytes

	#region 保存系
	/// <summary>
	/// Save_Object
	/// </summary>
	/// <returns>The save.</returns>
	/// <param name="p">P.</param>
	/// <param name="h">文字列.</param>
	public static bool Save_Object (string p, string h) {

		byte[] saveh = Encoding.UTF8.GetBytes(h);
		Save(p, saveh, AL_FileManager.TYPE_PATH.OBJECT);

		return true;
	}





	public static bool Save (string p, Hashtable h) {

		Save(p, AL_json.getString(h));

		return true;
	}




	public static bool Save (string p, string h) {
		Save (p, h, AL_FileManager.TYPE_PATH.OTHER);

		return true;
	}
	public static bool Save (string p, string h, AL_FileManager.TYPE_PATH type) {

		byte[] saveh = Encoding.UTF8.GetBytes(h);
		Save(p, saveh, type);

		return true;
	}


	public static bool Save(string p, byte[] b)
	{
		return Save(p, b, folder_path, AL_FileManager.TYPE_PATH.OTHER	);
	}
	public static bool Save(string p, byte[] b, AL_FileManager.TYPE_PATH type)
	{
		return Save(p, b, folder_path, type);
	}

	/// <summary>
	/// ファイルの保存.
	/// </summary>
	/// <param name="p">パス</param>
	/// <param name="b">バイナリ</param>
	/// <param name="fl_path">Fl_path.</param>
	public static bool Save(string p, byte[] b, string fl_path, AL_FileManager.TYPE_PATH type)
	{
		// The extension is tested before getHashPath runs, because hashing replaces ".txt" with
		// the hash suffix and the test would never match afterwards.
		if(Difficult_ON)
		{
			for(int i=0; i<Difficult_list.Length; i++)
			{
				var fi = new FileInfo(p);
				
				if(fi.Extension == Difficult_list[i])
				{
					b = AL_TextDifficulty.getObfuscated(b);
					break;
				}
			}
		}

		p = getHashPath(p);
		
		// createDirectory gets the hashed name, so the folders it creates match the hashed
		// segments used in the path below; the last segment is treated as the file name and not
		// created.
		createDirectory(p, fl_path, getPath(type));
		string path = getPath(type) + "/" + fl_path + "/" + p;
		
		return Save_path(path, b);
	}





	/// <summary>
	/// Any write exception is logged and turned into false; the file is created or overwritten
	/// whole.
	/// </summary>
	public static bool Save_path (string Path, byte[] b) {
		
		
		try
		{
			File.WriteAllBytes (Path, b);
		}
		catch(Exception e)
		{
			GlobalDebugLog.Instance.error(" File Save error" + Path);
			return false;
		}
		
		
		return true;
	}

	/// <summary>
	/// The table is serialized with AL_json.getString and written as UTF-8 with no transform or
	/// hashing; Path must be a full path.
	/// </summary>
	public static bool Save_path (string Path, Hashtable data) {

		string jsonstr = AL_json.getString (data);

		byte[] b;
		b = Encoding.UTF8.GetBytes(jsonstr);
		
		try
		{
			File.WriteAllBytes (Path, b);
		}
		catch(Exception e)
		{
			GlobalDebugLog.Instance.error(" File Save error" + Path);
			return false;
		}
		
		
		return true;
	}


	#endregion 保存系



	#region Exir系


	public static bool Exists(string p)
	{
		return Exists(p, folder_path);
	}

	/// <summary>
	///	ファイルの有無確認
	/// </summary>
	/// <param name="fileName">ファイル名</param>
	/// <returns>存在したらtrue</returns>
	public static bool Exists(string p, string fl_path)
	{
		p = getHashPath(p);
		
		// Hashes like Save, but always looks under the OTHER root, so files saved under OBJECT are
		// not found here.
		string path = getPath (AL_FileManager.TYPE_PATH.OTHER) + "/" + fl_path + "/" + p;;
		
		if (File.Exists(path))
			return true;
		
		return false;
	}

	/// <summary>
	/// Takes an absolute path with no root, folder or hashing.
	/// </summary>
	public static bool Exists_fullpath(string p)
	{
		if (File.Exists(p)) {
			return true;
		}
		
		return false;
	}
	#endregion Exir系



	#region データ
	public static byte[] WriteBinaryData (object ClassData)
	{
		MemoryStream dataStream = new MemoryStream();
		byte[] dataBytes = null;   
		dataStream.Close();
		return dataBytes;
	}




	#endregion データ

	#region パス系


	/// <summary>
	/// パスの文字列を分割し，それぞれをハッシュにする
	/// </summary>
	/// <returns>The hash path.</returns>
	/// <param name="path">Path.</param>
	public static string getHashPath(string path)
	{
		// Each non-empty segment becomes its GetHashCode value and each empty segment keeps its
		// slash. For "a/b.txt" the parts become "h(a)/h(b.txt)/"; the trailing slash is dropped
		// and, since the last segment has a dot, ".gsp" is appended. A leading "/" survives as an
		// empty first segment.
		if(Hash_ON)
		{
			string[] arr = path.Split('/');
			string hashpath = string.Empty;
			
			for(int i=0; i<arr.Length; i++)
			{
				if(arr[i].ToString().Length > 0)
				{
					hashpath += arr[i].GetHashCode() + "/";
				}else
				{
					hashpath += "/";
				}
			}
			
			
			// Only a last segment containing a dot gets the suffix, so folder paths like "a/b"
			// hash without one.
			if(arr[arr.Length-1].ToString().IndexOf(".") >= 0)
			{
				return hashpath.Substring(0, hashpath.Length-1) + getHashPath_option();
			}else
			{
				return hashpath.Substring(0, hashpath.Length-1);
			}
		}
		
		return path;
	}



	/// <summary>
	/// paseのop.つけている地点を探し変更する
	/// </summary>
	/// <returns>The hash path option.</returns>
	public static string getHashPath_option()
	{
		// The suffix is appended only to hashed file names; with Hash_ON off nothing is added.
		if(Hash_ON)
		{
			return ".gsp";
		}
		
		return string.Empty;
	}

	#endregion パス系


	#region テキスト保存関係






	public static bool SaveText(string p, string t)
	{
		return SaveText(p, t, folder_path);
	}



	/// <summary>
	/// テキストデータを保存する　csvなどのテキスト保存
	/// </summary>
	/// <returns><c>true</c>, if text was saved, <c>false</c> otherwise.</returns>
	/// <param name="p">ファイル名</param>
	/// <param name="t">テキストデータ</param>
	public static bool SaveText(string p, string t, string fl_path)
	{
		string path = getPath(AL_FileManager.TYPE_PATH.OTHER);
		// Ensures the root and its data folder exist; "tmp.b" is the last segment, so
		// createDirectory treats it as a file name and does not create it.
		createDirectory("data/tmp.b", folder_path, path);
		
		Encoding enc = Encoding.GetEncoding("utf-8");
		// The file is opened in append mode and WriteLine adds a newline, so each call adds one
		// record; the name is not hashed or transformed.
		StreamWriter sw = new StreamWriter(path+"/"+ fl_path +"/"+ p, true, enc);
		sw.WriteLine (t);
		sw.Close();
		
		return true;
	}

	/// <summary>
	/// 実行中にファイル保存
	/// </summary>
	/// <returns>The debug.</returns>
	/// <param name="t">t.</param>
	public static bool SaveTextDebug(string t) {
		// A null message is replaced by a marker line, so the log still shows that a call
		// happened.
		if (t == null) {
			SaveTextDebug______("debug.txt", " ------- null ------- ");
		} else {
			SaveTextDebug______("debug.txt", t);
		}
		return true;
	}


	public static bool SaveTextDebug______(string name, string t) {
		if (fileout_ON) {
			// Each record starts with a separator line and the current time, then the message on
			// the next line.
			string ustrgetNowTime = "\n------------------------\n" + AL_TimeUtil.getNowTime("yyyy/MM/dd _ HH:mm:ss");
			ustrgetNowTime = ustrgetNowTime + "\n";
			ustrgetNowTime = ustrgetNowTime + t;
			SaveText(name, ustrgetNowTime);
		}

		return true;
	}


	/// <summary>
	/// Each wrapper below sends its text to its own fixed file in the data folder through
	/// SaveTextDebug______, so all of them write nothing when fileout_ON is false.
	/// </summary>
	public static bool SaveTextDebugPak(string t) {
		SaveTextDebug______("debug_pak.txt", t);
		return true;
	}

	public static bool SaveTextDebugPak2(string t) {
		SaveTextDebug______("debug_pak2.txt", t);
		return true;
	}

	public static bool SaveTextDebugPak3(string t) {
		SaveTextDebug______("debug_pak3.txt", t);
		return true;
	}


	public static bool SaveTextDebug_normal_webview(string t) {
		string filename = "dg_n_webview.txt";
		SaveTextDebug______(filename, t);
		return true;
	}

	public static bool SaveTextDebug_normal_DownLoadFile(string t) {
		string filename = "dg_n_DownLoadFile.txt";
		SaveTextDebug______(filename, t);
		return true;
	}
	public static bool SaveTextDebug_error_DownLoadFile(string t) {
		string filename = "dg_e_DownLoadFile.txt";
		SaveTextDebug______(filename, t);
		return true;
	}

	public static bool SaveTextDebugAPIOBJ(string t) {
		SaveTextDebug______("dg_n_apiobj.txt", t);
		return true;
	}



	public static bool SaveTextError(string t) {
		SaveTextDebug______("error.txt", t);
		return true;
	}


	public static bool SaveTextDebug_normal_command(string t) {
		string filename = "dg_n_command.txt";
		SaveTextDebug______(filename, t);
		return true;
	}

	public static bool SaveTextDebug_normal_Api(string t) {
		string filename = "dg_n_api.txt";
		SaveTextDebug______(filename, t);
		return true;
	}
	public static bool SaveTextDebug_normal_Api_check(string t) {
		string filename = "dg_n_apicheck.txt";
		SaveTextDebug______(filename, t);
		return true;
	}


	public static bool SaveTextDebug_error_LoadFile(string t) {
		string filename = "dg_e_loadfile.txt";
		SaveTextDebug______(filename, t);
		return true;
	}



	public static bool SaveTextDebug_error_Api(string t) {
		string filename = "dg_e_api.txt";
		SaveTextDebug______(filename, t);
		return true;
	}






	public static bool SaveTextDebug_normal_webviewroom(string t) {
		string filename = "dg_n_webviewroom.txt";
		SaveTextDebug______(filename, t);
		return true;
	}


	public static bool SaveTextDebug_normal_scene(string t) {
		string filename = "dg_n_scene.txt";
		SaveTextDebug______(filename, t);
		return true;
	}


	public static bool SaveTextDebug_normal_globaldebug(string t) {
		string filename = "dg_n_globaldebug.txt";
		SaveTextDebug______(filename, t);
		return true;
	}






	#endregion テキスト保存関係
	#region assets入れたまま


	// リストから名前を探し消す
	public bool Del(string file_name)
	{
		// Only the first entry whose name matches exactly is killed and removed; returns false
		// when the list is empty or nothing matches.
		if(Data_List.size > 0)
		{
			foreach( var obj in Data_List ) {
				if( obj.get_FileName().CompareTo(file_name) == 0 ) {
					obj.Kill();
					// Returning right after Remove means the foreach never advances over the
					// changed list.
					Data_List.Remove(obj);
					
					return true;
				}
			}
		}
		
		return false;
	}

	#endregion assets入れたまま




	/// <summary>
	/// Per-instance list of AL_FileObj entries searched by Del; the static helpers never touch it.
	/// </summary>
	private BetterList<AL_FileObj> Data_List = new BetterList<AL_FileObj>();
	private BetterList<AL_FileObj> Data_List_Work = new BetterList<AL_FileObj>();








	#region 追加
	public static bool Copy(string src, string des)
	{
		return CopyE(src, des, folder_path, folder_path);
	}
	public static bool CopyE(string src, string des, string fsrc, string fdes)
	{
		CopyE(src, des, fsrc, fdes, AL_FileManager.TYPE_PATH.OTHER);

		return true;
	}

	public static bool CopyE(string src, string des, string fsrc, string fdes, AL_FileManager.TYPE_PATH type)
	{
		// Source and destination names are not hashed here; createDirectory builds the
		// destination's parent folders first.
		createDirectory(des, fdes, getPath(type));
		
		// File.Copy without an overwrite flag throws if the destination exists, so an existing
		// file at the same full path is deleted first.
		if(File.Exists(getPath (type) + "/" + fdes + "/" + des))
		{
			// The same full path as the Exists check above is removed, under the same root.
			DeleteExe(getPath (type) + "/" + fdes + "/" + des);
		}

		string path_src = getPath (type);
		string path_des = getPath (type);
		
		// An empty folder name adds no segment, so the file sits directly under the root.
		if(fsrc.Length > 0)	path_src = path_src + "/" + fsrc;
		if(fdes.Length > 0)	path_des = path_des + "/" + fdes;
		
		// A null name leaves a trailing "/", so the copy then targets the folder path itself.
		if(src != null)
		{
			path_src = path_src + "/" + src;
		}else
		{
			path_src += "/";
		}
		
		if(des != null)
		{
			path_des = path_des + "/" + des;
		}else
		{
			path_des += "/";
		}
		
		File.Copy(path_src, path_des);


		return true;
	}


	public static bool CopyAll(string src, string path)
	{
		return CopyAll(src, path, folder_path, folder_path);
	}

	public static bool CopyAllTemp_Data()
	{
		return CopyAll(null, null, folder_temp_path, folder_path);
	}
	public static bool CopyAllData_Temp()
	{
		return CopyAll(null, null, folder_path, folder_temp_path);
	}
	public static bool CopyAllTemp_OBJ()
	{
		return CopyAll(null, null, folder_temp_path, folder_path, AL_FileManager.TYPE_PATH.OBJECT);
	}
	public static bool CopyAllOBJ_Temp()
	{
		return CopyAll(null, null, folder_path, folder_temp_path, AL_FileManager.TYPE_PATH.OBJECT);
	}
	
	public static bool CopyAll(string src, string path, string src_fl_path, string des_fl_path)
	{
		return CopyAll(src, path, src_fl_path, des_fl_path, AL_FileManager.TYPE_PATH.OTHER);
	}

	/// <summary>
	/// GetFiles returns full paths, so each one has the "root/src_fl_path/" prefix cut off to get a
	/// relative name. With root "/r", src_fl_path "temp" and file "/r/temp/a/b.txt", the relative
	/// name is "a/b.txt"; with path null it is copied to des_fl_path/a/b.txt, with path "x" to
	/// des_fl_path/x/a/b.txt.
	/// </summary>
	public static bool CopyAll(string src, string path, string src_fl_path, string des_fl_path, AL_FileManager.TYPE_PATH type)
	{
		
		// A non-empty src is hashed inside GetFiles; the staging helpers pass null to copy the
		// whole folder.
		string[]	tablesrc = GetFiles(src, src_fl_path, type);
		
		string[]	tabledes = new string[tablesrc.Length];
		
		for(int i=0; i<tablesrc.Length; i++)
		{
			
			string srcA = getPath (type) + "/" + src_fl_path + "/";
			string desA = getPath (type) + "/" + des_fl_path + "/";
			
			if(path == null)
			{
				tabledes[i] = tablesrc[i].Remove(0, srcA.Length);
				
				tablesrc[i] = tabledes[i];
				
			}else{
				
				tabledes[i] = path + "/" +  tablesrc[i].Remove(0, srcA.Length);
				
				tablesrc[i] = tablesrc[i].Remove(0, srcA.Length);
			}
			
			CopyE(tablesrc[i], tabledes[i], src_fl_path, des_fl_path, type);
		}
		return true;
	}

	
	/// <summary>
	/// 再帰的にフォルダ、ファイルの取得
	/// </summary>
	/// <param name="path">パス</param>
	public static string[] GetFiles(string path)
	{
		return GetFiles(path, folder_path);
	}
	
	public static string[] GetFiles(string path, string fl_path)
	{
		return GetFiles(path, fl_path, AL_FileManager.TYPE_PATH.OTHER);
	}


	/// <summary>
	/// Gets the files.
	/// </summary>
	/// <returns>The files.</returns>
	/// <param name="path">Path.</param>
	/// <param name="fl_path">Fl_path.</param>
	/// <param name="type">Type.</param>

	public static string[] GetFiles(string path, string fl_path, AL_FileManager.TYPE_PATH type)
	{
		// With NO, path is used as an absolute path unchanged; otherwise null or empty means the
		// folder's root and any other value is hashed and joined under it.
		if(type != AL_FileManager.TYPE_PATH.NO)
		{
			// 指定なしの処理

			if(path == null)
			{
				path = getPath (type) + "/" + fl_path + "/";
			}else if(path.Length == 0)
			{
				path = getPath (type) + "/" + fl_path + "/";
			}else
			{
				path = getHashPath(path);
				
				path = getPath (type) + "/" + fl_path + "/" + path;
			}
		}	
		
		if (!Directory.Exists(path)) {
			return new string[0];
		}

		// Lists files in every nested folder; a missing folder gives an empty array instead of an
		// exception.
		string[] files = Directory.GetFiles(path, "*", SearchOption.AllDirectories);
		
		return files;
	}
	
	
	/// <summary>
	/// 再帰的にフォルダの取得
	/// </summary>
	/// <returns>The directories.</returns>
	/// <param name="path">Path.</param>
	public static string[] GetDirectories(string path)
	{
		return GetDirectories(path, folder_path);
	}
	
	public static string[] GetDirectories(string path, string fl_path)
	{
		return GetDirectories(path, fl_path, AL_FileManager.TYPE_PATH.OTHER);
	}

	public static string[] GetDirectories(string path, string fl_path, AL_FileManager.TYPE_PATH type)
	{
		// Same path rules as GetFiles: NO takes path as absolute, null or empty means the folder's
		// root, anything else is hashed first.
		if(type != AL_FileManager.TYPE_PATH.NO)
		{
			// 指定なし
			if(path == null)
			{
				path = getPath (type) + "/" + fl_path + "/";
			}else if(path.Length == 0)
			{
				path = getPath (type) + "/" + fl_path + "/";
			}else
			{
				path = getHashPath(path);
				
				path = getPath (type) + "/" + fl_path + "/" + path;
			}
		}
		
		if (!Directory.Exists(path)) {
			return new string[0];
		}

		string[] directories = Directory.GetDirectories(path, "*", SearchOption.AllDirectories);
		
		return directories;
	}
	

	
	#endregion 追加


	#region フォルダ、ファイルの作成

	
	public static void createDirectory(string path)
	{
		createDirectory(path, folder_path);
	}

	public static void createDirectory(string path, string fl_path)
	{
		createDirectory(path, fl_path, getPath(AL_FileManager.TYPE_PATH.OTHER));
	}

	/// <summary>
	/// フォルダの作成.
	/// </summary>
	/// <param name="path">パス, nullの時は，ルートのみ</param>
	/// <param name="fl_path">ルート指定</param>
	public static bool createDirectory(string path, string fl_path, string apppath)
	{


		// なにもパスがないとき
		if(path == null)
		{
		
			string path_s = apppath + "/" + fl_path + "/";
			
			if (!Directory.Exists(path_s))
			{
				try
				{

					Directory.CreateDirectory(path_s);
				}catch
				{
					GlobalDebugLog.Instance.error(" createDirectory" + path_s);
					return false;
				}
			}
			return true;

		}

		// Backslashes are turned into slashes so Windows-style names split into the same segments.
		path = path.Replace ("\\", "/");

		string datapath = apppath + "/" + fl_path + "/" + path;
		datapath = datapath.Replace ("\\", "/");


		
		// パスの分割
		string[] pathStr = datapath.Split('/');

		// Every prefix except the last segment is created, since the last one is taken as a file
		// name. For apppath "/r", fl_path "data" and "a/f.txt", the segments are "", "r", "data",
		// "a", "f.txt", giving "/r", "/r/data" and "/r/data/a".
		for(int i=0; i<pathStr.Length-1; i++)
		{
			// i番目までを取得
			string lastpath = string.Empty;
			for(int j=0; j<pathStr.Length; j++)
			{
				if(j <= i)
				{
					if(pathStr[j].Length > 0)
					{
						if(lastpath.Length == 0)
						{
							// Empty segments are skipped; when the first kept segment is not at
							// index 0, the path began with "/" and the leading slash is restored
							// so absolute paths stay absolute.
							if(j == 0)
							{
								lastpath = pathStr[j];
							}else
							{
								lastpath = "/" + pathStr[j];
							}
						}else
						{
							lastpath = lastpath + "/" + pathStr[j];
						}
						
					}
				}else
				{
					break;
				}
			}

		
			if(lastpath.Length > 0)
			{
				if(!Directory.Exists(lastpath))
				{
					try
					{
						Directory.CreateDirectory(lastpath);
					}catch
					{
						GlobalDebugLog.Instance.error(" createDirectory " + lastpath);
						return false;
					}
				}
			}
		}

		
		
		return true;
	}

	#endregion フォルダ、ファイルの作成
}
