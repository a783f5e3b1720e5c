using UnityEngine;

using System.Collections.Generic; // Dictionaryクラスを使用する場合に宣言する


public class AL_FileObj : MonoBehaviour {

	/// <summary>
	/// Moves STOP, START, START_SET, LOAD, LOAD_SET to COMPLETE; nothing shown sets LOAD, so
	/// LOAD_SET and COMPLETE are not reached through these methods.
	/// </summary>
	public enum MODE
	{
		STOP,
		START,
		START_SET,
		
		LOAD,
		LOAD_SET,
		COMPLETE,
	}
	
	
	public enum TYPE
	{
		ASSETS,
		WWW,
		BYTE,
	}
	
	MODE		mode = MODE.STOP;
	AssetBundle assets;
	WWW			www;
	byte[] 		b;
	
	public	AssetBundleCreateRequest assetBundleCreateRequest;
	
	string			file_name = string.Empty;
	TYPE			type = TYPE.BYTE;
	
	// Use this for initialization
	void Start () {// updateの前に１度だけ呼ばれる関数
	}
	
	// Update is called once per frame
	void Update () {// 毎フレーム呼ばれる関数

		if (mode == MODE.STOP) {
			return;
		}

		if(mode == MODE.START)
		{
			mode = MODE.START_SET;
			// Starting by name means a LoadData coroutine must exist on this component; START_SET
			// is set first so it starts only once.
			StartCoroutine("LoadData",file_name);
		}
		
		
		if(mode == MODE.LOAD)
		{
			mode = MODE.LOAD_SET;
		}
		
		
		if(mode == MODE.LOAD_SET && www != null && www.isDone)
		{
			mode = MODE.COMPLETE;
			// Destroys this component once the request is done, so get_Complete must be read in
			// that same frame.
			Destroy(this);
		}
	}
	
	/// <summary>
	/// Loading begins on the next Update, not here.
	/// </summary>
	public void LoadDataCall(string p, TYPE t)
	{
		
		mode = MODE.START;
		
		type = t;
		file_name = p;
	}
	
	/// <summary>
	/// コルーチンの終了 終了していたらtrue
	/// </summary>
	/// <returns><c>true</c>, if complete was gete, <c>false</c> otherwise.</returns>
	public bool get_Complete()
	{
		if(mode == MODE.COMPLETE)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// ファイルオブジェクトのファイル名をGET
	/// </summary>
	/// <returns>The file name.</returns>
	public string get_FileName()
	{
		return file_name;
	}
	
	/// <summary>
	/// アセットバンドルが入っていれば　
	/// </summary>
	/// <returns>The asset bundle.</returns>
	public AssetBundle get_AssetBundle()
	{
		return assets;
	}
	
	/// <summary>
	/// byte 取得
	/// </summary>
	/// <returns>The bytes.</returns>
	public byte[] get_Byte()
	{
		return b;
	}
	
	public WWW get_WWW()
	{
		return www;
	}
	
	
	
	
	
	
	/// <summary>
	/// Only clears the reference; the AssetBundle itself is not unloaded.
	/// </summary>
	public void Kill()
	{
		
		assets = null;
	}
}
