using UnityEngine;

//このクラスを使うには、
//ICSharpCode.SharpZipLibをダウンロードして、プロジェクトのAssetsにドラッグ&ドロップするよろし

using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Zips and unzips fixed folder paths using SharpZipLib FastZip.
/// </summary>
public class AL_Zip {
	
	
	// Use this for initialization
	void Start(){
		
	}
	
	// Update is called once per frame
	void Update(){
		
	}
	
	public void zip(){
		//## 引数になる値を設定
		FastZip fz = new FastZip();
		string targetpath = "C:/unity/tes.zip";
		string sourcepath = "C:/unity/ziptestfolder";
		//中身が空のディレクトリは作らない
		fz.CreateEmptyDirectories = false;
		//圧縮しちゃう
		fz.CreateZip( targetpath, sourcepath, false, (string)null, null );
		
	}
	
	public void unzip(){
		//## 値を設定
		//読み込みたいzipファイル名
		string file = "C:/unity/tes.zip";
		//ファイルを解凍して保存したい場所
		string out_dir = "C:/unity/zzzz";
		string password = string.Empty;
		FastZip fz = new FastZip();
		//属性とタイムスタンプをオリジナルと同じにする
		fz.RestoreAttributesOnExtract = true;
		fz.RestoreDateTimeOnExtract = true;
		//空のディレクトリがあったら作る
		fz.CreateEmptyDirectories = true;
		//解凍しちゃう
		fz.ExtractZip( file, out_dir, password );
		
	}
}
