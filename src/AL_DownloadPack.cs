/*
 * Downloads one URL with Unity's WWW and stores the result through AL_FileManager. AL_Download
 * configures it with DownloadSet and moves it from STOP to START with DownloadStart. Its own
 * Update then creates the request and tracks progress while in LOAD. On completion it either saves
 * the bytes as one file or, for a .pak file, splits the archive into separate files. It then marks
 * itself COMPLETE, notifies AL_Download via packDownComplete, fires the delegate's Complete and
 * drops the request.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
///ダウンロードクラス
public class AL_DownloadPack : MonoBehaviour
{
	/// <summary>
	/// Stored as an int in mode; the pack moves forward through STOP, START, LOAD and COMPLETE, and
	/// clear sets it back to STOP.
	/// </summary>
	public enum MODETYPE {
		STOP,START,LOAD,COMPLETE
	}
	AL_Download download;
	private int uid;
	private WWW data = null;
	private int mode = 0;
	private int retry = 0;
	private float advance = 0;

	private string url=string.Empty;
	private string pathkey;
	private string path;
	private string temp=string.Empty;
	private int size = 0;
	private AL_DownloadDelegate _delegate = null;
	/// <summary>
	/// Set by DownloadStart and never reset here, so a pack starts at most once, even after clear
	/// returns it to STOP.
	/// </summary>
	private bool start=false;
	private bool success;

	/// <summary>
	/// Static and never set here; while it is false, FileSaveTypeCheck unpacks .pak files instead
	/// of saving them whole.
	/// </summary>
	static bool pac_streat_ON = false;
    void Start ()
	{
	}

	void Update ()
	{
		#region 完了済み
		if (mode == (int)MODETYPE.COMPLETE) {
			return;
		}
		#endregion
		#region 読み込み開始
		if(mode == (int)MODETYPE.START) {
			// Backslashes are stripped only for the request; the stored url keeps them, and
			// get_filename reads that.
			string tmp_url = this.url.Replace ("\\", string.Empty);
			data = new WWW(tmp_url);
			mode = (int)MODETYPE.LOAD;
		}
		#endregion
		#region 読み込み中
		if (mode == (int)MODETYPE.LOAD) {
			if (data != null) {
				advance = data.progress;
			}
		}
		#endregion

		#region 終了
		if (data != null && data.isDone) {
			#region ファイルの保存とアンパック

			if (string.IsNullOrEmpty (data.error)) {
				FileSaveTypeCheck ();
			} else {
				success = false;
				GlobalDebugLog.Instance.error("Download error : " + data.error + " : " + get_filename());
			}
			#endregion
			mode = (int)MODETYPE.COMPLETE;
			// AL_Download is notified first, then the delegate, and only then is data dropped, so
			// Complete handlers can still read get_byte.
			download.packDownComplete (this);
			// イベント  
			if (_delegate != null) {
				_delegate.Complete(this);
			}
			bytefree();
		}
		#endregion
	}
	/// <summary>
	/// ファイルの種類をみて処理を分ける
	/// pak→unpak
	/// それ以外→保存
	/// </summary>
	public void FileSaveTypeCheck(){

		string File_name = get_filename ();
		// The extension is the text after the last dot, e.g. "data.pak" → "pak". With no dot,
		// LastIndexOf gives -1 and the whole name is compared.
		int aa = File_name.LastIndexOf (".");
		string kakutyosi = File_name.Substring (aa + 1);//拡張子最終確認
		if (kakutyosi.CompareTo ("pak") == 0 && pac_streat_ON == false) {
			UnPak ();
			
		} else {
			FileSave ();
			success = true;
		}		
	}


	public	void clear(){
		data=null;
		mode=(int)MODETYPE.STOP;
		_delegate = null;
	}

	void OnDestroy(){
	}

	/// <summary>
	/// Reads the archive as a 4-byte entry count, then for each entry a zero-terminated UTF-8 name
	/// padded to 4 bytes, a 4-byte data offset and a 4-byte size, with ints in machine byte order.
	/// Sets success only after every entry is processed.
	/// </summary>
	public void UnPak ()
	{
		byte[] resp = get_byte();
		#region エラー
		if (resp == null) {
			GlobalDebugLog.Instance.error("UnPak data null : " + get_filename());
			AL_FileManager.SaveTextDebug_error_DownLoadFile("UnPak data null : "+get_Url());
			return;
		}
		if (resp.Length<=0) {
			GlobalDebugLog.Instance.error("UnPak data Length0 : " + get_filename());
			AL_FileManager.SaveTextDebug_error_DownLoadFile("UnPak data null : "+get_Url());
			return;
		}
		#endregion
		//ヘッダー読み込み
		int packnum = 0;
		byte[] save_int = new byte[4];
		System.Buffer.BlockCopy (resp, 0, save_int, 0, 4);
		packnum = System.BitConverter.ToInt32 (save_int, 0);
		save_int = null;

		int _File_Headsize = 4;
		int _File_Infosize = 0;
		int Filestart_index = 0;
		int Fileend_index = _File_Headsize;

		int headsize = 1024;

		int int4byte_size = 4;
		byte[] FileInfo_data=null;
		int size = 0;
		int endindex = 0;
		int endnum = 4;
		byte[] int4byte = new byte[int4byte_size];
		String file_path = string.Empty;
		// Every dot-separated part of the filename (or of pathkey plus ".dm") except the last
		// becomes a folder. Example: pathkey "a.b" → "a.b.dm" → "a/b/"; file "x.pak" with no
		// pathkey → "x/".
		string[] temp = get_filename().Split('.');
		string pathkey_now = get_pathkey ();
		if (pathkey_now != null) {
			pathkey_now = pathkey_now + ".dm" ;
			temp = pathkey_now.Split('.');
		}
		for (int i = 0; i < temp.Length-1; i++) {
			file_path = file_path +temp[i] +"/";
		}

		//INT     [String]    [int]    [int]          [Data]
		//INT (数) 文字列(/0) 0(padding) INT(開始位置) INT(サイズ) data
		for (int i = 0; i < packnum; i++) {
			int count = 0;
			int pos = 0;

			// 文字列の終端位置を探す
			for(count=0; count < headsize; count++ ){
				// Scans up to 1024 bytes for the terminator; if none is found, pos stays 0 and the
				// name is empty.
				if (resp[Fileend_index+count] == 0x00) {
					pos = count;
					break;
				}
			}

			// Rounds pos down to a multiple of 4 and adds 4, giving the offset of the two ints.
			// Example: a 6-byte name → pos 6 → 8, so the info block is 8+8 = 16 bytes.
			Filestart_index = (int)(pos/4) * 4 + 4;

			byte[] filename = new byte[pos];
			for(count=0; count < pos; count++ ){
				filename[count] = resp[Fileend_index+count];
			}
			string filename_str = System.Text.Encoding.UTF8.GetString(filename) ;
			filename = null;

			_File_Infosize = Filestart_index + 8;

			FileInfo_data = new byte[_File_Infosize];

			System.Buffer.BlockCopy (resp, Fileend_index, FileInfo_data, 0, _File_Infosize);
			// Moves to the next entry header; the entry's data is located through its stored
			// offset, not by this cursor.
			Fileend_index = Fileend_index + _File_Infosize;

			System.Buffer.BlockCopy (FileInfo_data, Filestart_index, int4byte, 0, int4byte_size);
			endindex = System.BitConverter.ToInt32 (int4byte, 0);

			System.Buffer.BlockCopy (FileInfo_data, Filestart_index + endnum, int4byte, 0, int4byte_size);
			size = System.BitConverter.ToInt32 (int4byte, 0);

			// Empty, rooted or ".." names are skipped; the cursor has already moved past the
			// entry.
			if (!isInsideFolder (filename_str)) {
				GlobalDebugLog.Instance.error("UnPak invalid file name : " + filename_str);
				FileInfo_data = null;
				continue;
			}

			byte[] resp_byte =new byte[size];

			// endindex is measured from the start of the whole download.
			System.Buffer.BlockCopy (resp, endindex, resp_byte, 0, size);
			AL_FileManager.Save (file_path+filename_str, resp_byte);

			resp_byte = null;

			FileInfo_data = null;
		}
		int4byte = null;
		success = true;//成功
	}

	/// <summary>
	/// Splits on both slash kinds so ".." is caught either way. Example: "img/../x" → false;
	/// "img/x.png" → true.
	/// </summary>
	private static bool isInsideFolder(string name){
		if (string.IsNullOrEmpty (name) || Path.IsPathRooted (name)) {
			return false;
		}
		foreach (string part in name.Split('/', '\\')) {
			if (part == "..") {
				return false;
			}
		}
		return true;
	}
		
	/// <summary>
	/// Builds the path as [path/][pathkey with dots as folders/]filename and appends ".dwn" when
	/// the whole path has no dot. Example: path "d", pathkey "a.b", file "f" → "d/a/b/f.dwn".
	/// </summary>
	public void FileSave(){
		string foldername = String.Empty; //フォルダ名
		string pathkey_now = get_pathkey ();
		if (pathkey_now != null) {
			foldername = pathkey_now.Replace(".","/")+"/";
		}

		string save_path = string.Empty;
		if (path != null) {
			save_path = path+"/"+foldername + get_filename();
		} else {
			save_path = foldername + get_filename();
		}

		if (save_path.IndexOf('.') < 0) {
			save_path = save_path +".dwn";
		}

		AL_FileManager.Save(save_path, get_byte());
	}

	/// <summary>
	/// Only stores settings; nothing is requested until DownloadStart and the next Update.
	/// </summary>
	public void DownloadSet(string u,int id,AL_DownloadDelegate d ,string p,string pk,string t,int s,AL_Download down)
	{
		data = null;
		download = down;
		url = u;
		uid = id;
		_delegate = d;
		temp = t;
		size = s;
		pathkey = pk;
		path = p;
	}

	/// <summary>
	/// ダウンロードスタート
	/// </summary>
	public bool DownloadStart()
	{
		// Accepts only a never-started pack in STOP; AL_Download treats false as not started.
		if(start == false && mode == (int)MODETYPE.STOP)
		{
			start = true;
			mode = (int)MODETYPE.START;
			return true;
		}
		return false;
	}

	public int get_Uid()
	{
		return uid;
	}

	public int get_Size(){
		return size;
	}

	public int get_Mode(){
		return mode;
	}

	public string get_Temp(){
		return temp;
	}

	public void bytefree(){
		data = null;
	}

	public bool getSuccess(){
		return success;
	}

	/// <summary>
	/// Reports 1 in COMPLETE even after data is freed, and 0 before any request exists.
	/// </summary>
	public float get_Advance(){
		if(mode==(int)MODETYPE.COMPLETE)
			return 1;
		if(data == null)
			return 0;
		return advance;
	}

	public bool get_Complete(){
		if(mode==(int)MODETYPE.COMPLETE)
			return true;
		return false;
	}

	/// <summary>
	/// Returns null both without a request and for an empty body; UnPak treats either as failure.
	/// </summary>
	public byte[] get_byte(){
		if(data==null)
			return null;
		if(data.bytes.Length<=0)
			return null;

		return data.bytes;
	}

	/// <summary>
	/// Returns the last URL segment with any query removed, then unescaped. Example:
	/// ".../b%20c.pak?v=2" → "b c.pak".
	/// </summary>
	public string get_filename(){
		string url_code = System.IO.Path.GetFileName (url);
		//ファイル名にクエリーが混じっている場合
		int aq =  url_code.IndexOf ("?");

		if(aq>=0){
			url_code = url_code.Substring(0,aq);
		}
		url_code = WWW.UnEscapeURL(url_code);
		return url_code;
	}

	public string get_pathkey(){
		return pathkey;
	}

	public void add_retry()
	{
		retry++;
	}
	public string get_Url(){
		return url;
	}
}
