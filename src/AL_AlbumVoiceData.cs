/*
 * Reads one album voice entry's header.json from album_voice/{game}/{character}/{voice} and
 * records the list type and whether the badge manager counts the entry as new. Unlike the still
 * data, create always returns an instance, and a header.json that fails to load leaves every
 * header field null.
 */
using UnityEngine;
using System.Collections;

/*
	アルバムプレビューの情報
*/
public class AL_AlbumVoiceData {

	int m_list_type;		// リストタイプ
	
	bool m_new;
		
	// ヘッダファイル
	public struct HeaderJson {
		public string	game_key;
		public string	character_key;
		public string	album_voice_key;
		public string	type_text;
		public string	title;
		public string	sound_key;
	}

	/// <summary>
	/// HeaderJson is a struct stored in this field, so setHeaderJson writes into the field itself.
	/// </summary>
	AL_AlbumVoiceData.HeaderJson m_header = new AL_AlbumVoiceData.HeaderJson();

	
	// constructor アプリ内で生成してはいけない
	public AL_AlbumVoiceData() {}



	public static AL_AlbumVoiceData create(string game_key, string charactor_key, string voice_key, int list_type) {
		AL_AlbumVoiceData result = new AL_AlbumVoiceData();
		
		// ベースとなるパスを作る
		string basePath = string.Format("album_voice/{0}/{1}/{2}",game_key,charactor_key,voice_key);
		// ヘッダファイルのパスを作る
		string header_file_path = string.Format("{0}/header.json",basePath);
		
		// header.jsonの読込
		result.setHeaderJson(AL_FileManager.Load_json(header_file_path));
		
		// リストのタイプ
		result.m_list_type = list_type;
		
		// 新規かどうか
		int new_count = AL_BadgeCalcManager.newDataInstance.getNew(AL_ObjectFileData.TYPE.character_album_voice_newtable,result.game_key + "/" + result.character_key + "/" + result.album_voice_key, result.game_key, result.m_list_type.ToString());
		// The badge key is built from the header fields just read, as game/character/voice; any
		// count above zero marks the entry new.
		result.m_new = (new_count > 0) ? true : false;
		
		return result;
	}
	
	/// <summary>
	/// A null table is ignored and the header keeps its default null fields; otherwise each field
	/// is cast straight from its JSON key.
	/// </summary>
	void setHeaderJson (Hashtable json) {
		if(json != null) {
			m_header.game_key = (string)json["game_key"];
			m_header.character_key = (string)json["character_key"];
			m_header.album_voice_key = (string)json["album_voice_key"];
			m_header.type_text = (string)json["type_text"];
			m_header.title = (string)json["title"];
			m_header.sound_key = (string)json["sound_key"];
		}
	}
	
	


	public string type_text {
		get {
			return m_header.type_text;
		}
	}
	public string title {
		get {
			return m_header.title;
		}
	}
	public string game_key {
		get {
			return m_header.game_key;
		}
	}
	public string character_key {
		get {
			return m_header.character_key;
		}
	}
	public string album_voice_key {
		get {
			return m_header.album_voice_key;
		}
	}
	public string sound_key {
		get {
			return m_header.sound_key;
		}
	}
	public bool isNew {
		get {
			return m_new;
		}
	}
}
