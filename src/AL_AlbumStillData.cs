/*
 * Builds one album illustration entry from data under album_still/{game}/{character}/{still}.
 * create reads header.json through getHeaderJson, keeps the list type, asks the badge manager
 * whether the entry is new, then loads the texture and its frame rect with setImageInfo. If
 * header.json cannot be loaded, create returns null, so callers must check the result. The
 * properties only read back the stored header fields, image info and new flag.
 */
using UnityEngine;
using System.Collections;

/*
	アルバムイラストの情報
*/
public class AL_AlbumStillData {
	int m_list_type;		// リストタイプ
	bool m_new;
	bool m_opened;			// ロック解除されているかどうか。

	// イメージ情報
	public class ImageInfo {
		public Texture texture;		// 画像
		public Rect outer;			// 枠
	}

	AL_AlbumStillData.HeaderJson m_headerJson = new HeaderJson();

	// ヘッダファイル
	public class HeaderJson {
		public string game_key;
		public string character_key;
		public string album_still_key;
		public string type_text;
		public string title;
		public string image_key;
	}


	ImageInfo m_imageInfo = new ImageInfo();


	// constructor アプリ内で生成してはいけない
	public AL_AlbumStillData() {}




	// HeaderJsonの取得
	public static HeaderJson getHeaderJson(string game_key, string charactor_key, string still_key) {
		// Returns null when still_key is null or when {basePath}/header.json cannot be loaded;
		// otherwise every header field is copied from the JSON table.
		HeaderJson result = new HeaderJson();
		if(still_key == null) {
			return null;
		}
		string basePath = getBasePath(game_key,charactor_key,still_key);
		string path = string.Format("{0}/header.json",basePath);
		Hashtable json = AL_FileManager.Load_json(path);
		if(json == null) {
			return null;
		}
		setHeaderJson(ref result,json);
		return result;
	}


	// instance 生成用
	public static AL_AlbumStillData create(string game_key, string charactor_key, string still_key, int list_type) {
		AL_AlbumStillData result = new AL_AlbumStillData();

		// ベースとなるパスを作る
		string basePath = getBasePath(game_key,charactor_key,still_key);

		// header.jsonの読込
		result.m_headerJson = getHeaderJson(game_key,charactor_key,still_key);
		// The header must be loaded before the badge lookup, because that lookup key is built from
		// the game, character and still keys read back from the header, not from the arguments.
		if(result.m_headerJson == null) {
			return null;
		}

		// リストのタイプ
		result.m_list_type = list_type;

		// 新規かどうか
		int new_count = AL_BadgeCalcManager.newDataInstance.getNew(AL_ObjectFileData.TYPE.character_album_still_newtable,result.game_key + "/" + result.character_key + "/" + result.album_still_key, result.game_key, result.m_list_type.ToString());
		result.m_new = (new_count > 0) ? true : false;
		// イメージ情報
		result.setImageInfo(basePath);

		return result;
	}

	// ベースとなるパスを作る
	static string getBasePath(string game_key, string charactor_key, string still_key) {
		// For game g1, character c2 and still s3 this gives album_still/g1/c2/s3.
		return string.Format("album_still/{0}/{1}/{2}",game_key,charactor_key,still_key);
	}


	// json情報からプロパティ値を割り振る
	static void setHeaderJson(ref HeaderJson header, Hashtable json) {
		// Each value is cast to string, so a key absent from the JSON leaves its field null.
		header.game_key = (string)json["game_key"];
		header.character_key = (string)json["character_key"];
		header.album_still_key = (string)json["album_still_key"];
		header.type_text = (string)json["type_text"];
		header.title = (string)json["title"];
		header.image_key = (string)json["image_key"];
	}


	// アイテムのイメージを取得
	void setImageInfo(string basePath) {
		// Texture and UV data are both looked up under {basePath}/image; if no texture loads,
		// imageInfo keeps a null texture and a zero Rect.
		string path = string.Format("{0}/image",basePath);

		// テクスチャ
		Texture image = AL_RoomManager.loadSimpleTextureDownloadPath(path);
		if(image != null) {
			m_imageInfo.texture = image;
			// テクスチャの枠内
			Rect outer = AL_RoomManager.loadSimpleUvDownloadPath(path);
			// A width of -1 is treated as no frame, so the frame covers the whole texture; a
			// 512x256 texture gives Rect(0,0,512,256).
			if(outer.width == -1.0f) {
				outer = new Rect(0,0,image.width,image.height);
			}
			m_imageInfo.outer = outer;
		}
	}

	public string game_key {
		get {
			return m_headerJson.game_key;
		}
	}
	public string character_key {
		get {
			return m_headerJson.character_key;
		}
	}
	public string album_still_key {
		get {
			return m_headerJson.album_still_key;
		}
	}
	public string type_text {
		get {
			return m_headerJson.type_text;
		}
	}
	public string title {
		get {
			return m_headerJson.title;
		}
	}
	public string image_key {
		get {
			return m_headerJson.image_key;
		}
	}
	public ImageInfo imageInfo {
		get {
			return m_imageInfo;
		}
	}
	public bool isNew {
		get {
			return m_new;
		}
	}


}
