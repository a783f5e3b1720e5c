/*
 * Reads the header.json of one sound entry under sound/{key} for its image key and sets voicePath
 * to the sound file there; key v01 gives sound/v01/sound.mp3.
 */
using UnityEngine;
using System.Collections;

public class AL_SoundVoice
{
	// ヘッダファイル
	public struct HeaderJson {
		public string	image_key;
	}
	string m_voicePath;

	public string voicePath {
		get {
			return m_voicePath;
		}
	}

	HeaderJson m_header = new HeaderJson();

	public AL_SoundVoice ()
	{
	}

	//動的情報取得用
	static public AL_SoundVoice create(string sound_key ){
		AL_SoundVoice result = new AL_SoundVoice();

		//ベースとなるパスを作る
		string basePath = string.Format("sound/{0}", sound_key );
		//ヘッダーファイルのパスを作る
		string header_file_path = string.Format("{0}/header.json",basePath);

		//header.jsonの読込
		result.setHeaderJson(AL_FileManager.Load_json(header_file_path) );
		result.m_voicePath = string.Format("{0}/sound.mp3",basePath);
		return result;
	}

	void setHeaderJson (Hashtable json){
		m_header.image_key = (string)json["image_key"];
	}
}
