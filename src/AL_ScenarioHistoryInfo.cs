/*
 * Keeps an ordered log of scenario text, character names and choice text. Each entry is a
 * Hashtable with a TYPE under "type" and a string under "value". The log is stored per character
 * and scenario in a binary "history.dat" file under the SAVEDATA area. save writes a count, then a
 * type int and a string for each entry, and load reads that layout back through the add methods,
 * replacing the current list. addHistoryInfo appends another log's entries, sharing the same
 * Hashtable objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// シナリオ履歴情報クラス.
/// </summary>
public class AL_ScenarioHistoryInfo
{
	// 格納データを管理しやすくするぜ〜
	public enum TYPE
	{
		TEXT = 0,
		CHARA=1,
		SELECT=2,
	}
	public static readonly string TYPE_STR 	= "type";
	public static readonly string VALUE_STR = "value";

	/// <summary>
	/// 履歴リスト.
	/// </summary>
	private List<Hashtable> 	m_historyList = new List<Hashtable>();
	
	//=====================================================================.
	// 機能.
	//=====================================================================.
	/// <summary>
	/// 履歴削除.
	/// </summary>
	public void clear()
	{
		m_historyList.Clear();
	}
	
	/// <summary>
	/// シナリオ履歴リスト.
	/// </summary>
	public List<Hashtable> list
	{
		get{ return m_historyList; }
		// The setter replaces the list reference, so later adds go into the caller's list.
		set{ m_historyList = value; }
	}
	
	//=====================================================================.
	// シナリオ履歴情報の追加.
	//=====================================================================.
	/// <summary>
	/// テキストを追加する
	/// </summary>
	public void addText(string text)
	{
		Hashtable hash = new Hashtable();
		hash.Add(TYPE_STR,TYPE.TEXT);
		hash.Add(VALUE_STR,text);
		m_historyList.Add(hash);
	}
	
	/// <summary>
	/// キャラ名を追加する.
	/// </summary>
	public void addCharaName(string name)
	{
		Hashtable hash = new Hashtable();
		hash.Add(TYPE_STR,TYPE.CHARA);
		hash.Add(VALUE_STR,name);
		m_historyList.Add(hash);
	}
	
	/// <summary>
	/// 選択肢テキストを追加する.
	/// </summary>
	public void addSelectText(string text)
	{
		Hashtable hash = new Hashtable();
		hash.Add(TYPE_STR,TYPE.SELECT);
		hash.Add(VALUE_STR,text);
		m_historyList.Add(hash);
	}
	
	/// <summary>
	/// 履歴情報を追加する.
	/// </summary>
	public void addHistoryInfo(AL_ScenarioHistoryInfo info)
	{
		m_historyList.AddRange(info.list);
	}
	
	
	
	//=====================================================================.
	//  履歴情報の取得.
	//=====================================================================.
	//　シナリオ履歴ファイルまでのパス情報を取得.
	private static string getRootPath(string character_key,string scenario_key)
	{
		// The path is built from the SAVEDATA area plus "History/<character>/<scenario>".
		// getDataPath appends "history.dat" with no separator added here.
		return AL_FileManager.getPath("","History/"+character_key+"/"+scenario_key,AL_FileManager.TYPE_PATH.SAVEDATA);
	}
	
	//　シナリオ履歴ファイルまでのパス情報を取得.
	private static string getDataPath(string character_key,string scenario_key)
	{
		return getRootPath(character_key,scenario_key)+"history.dat";
	}
	
	
	
	//=====================================================================.
	// シナリオ履歴情報の読み書き.
	//=====================================================================.

	/// <summary>
	/// ロード.
	/// </summary>
	public void load(string character_key,string scenario_key)
	{
		string path = getDataPath(character_key,scenario_key);
		// A missing file leaves the current history untouched, because clear runs only after the
		// file has been opened.
		if(!File.Exists(path)){
			return;
		}
		
		// ファイルストリーム作成.
		FileStream fs = new FileStream(path,FileMode.Open,FileAccess.Read);
		if(fs == null){
			return;
		}
		
		clear();
		
		
		// 読み込み.
		BinaryReader reader = new BinaryReader( fs );
		int max = reader.ReadInt32();
		// An entry whose type is not 0, 1 or 2 is skipped. Its string is still read, so the stream
		// stays aligned with the next entry.
		for (int i = 0; i < max; i++) {
			int type = reader.ReadInt32();
			// ReadString expects the length-prefixed form that BinaryWriter.Write(string) produces
			// in save.
			string value = reader.ReadString();
			
			switch((TYPE)type){
				case TYPE.TEXT:
					addText(value);
					break;
				case TYPE.CHARA:
					addCharaName(value);
					break;
				case TYPE.SELECT:
					addSelectText(value);
					break;
			}
			
		}
		
		reader.Close();
	}

	/// <summary>
	/// セーブ.
	/// </summary>
	public void save(string character_key,string scenario_key)
	{
		// フォルダがなければ作成.
		string path_root = getRootPath(character_key,scenario_key);
		string path_data = getDataPath(character_key,scenario_key);
		// CreateDirectory creates any missing parent folders and does nothing if the folder
		// already exists.
		Directory.CreateDirectory(path_root);

		// ファイルストリーム作成.
		FileStream fs = new FileStream(path_data,FileMode.Create,FileAccess.Write);
		BinaryWriter writer = new BinaryWriter( fs );

		writer.Write(m_historyList.Count);
		
		// 履歴をたどる.
		foreach(Hashtable value in m_historyList){
			// Each entry must hold a TYPE and a string, as the add methods create them, or these
			// casts fail.
			TYPE type		 = (TYPE)value[TYPE_STR];
			string val = (string)value[VALUE_STR];

			writer.Write((int)type);
			writer.Write(val);
		}
		
		writer.Close();
	}
	
}
