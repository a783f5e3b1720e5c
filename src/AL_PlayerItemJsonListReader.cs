using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/**
 *  @class AL_PlayerItemJsonListReader
 *  @brief アイテムjson読み込みクラス
 *  @note 所有アイテムID配列から、所有アイテムのデータを配列で受け取ることができる、json配列リーダーです。
 */
public class AL_PlayerItemJsonListReader {
	
	/** @brief アイテムヘッダーのキャッシュ */
	static private Hashtable s_itemHeaderJsonCache = new Hashtable();
	
	/** @brief キャッシュ機能が有効かどうか */
	static private bool s_enableItemHeaderJsonCache = false;
	
	/** @brief キャッシュ機能が有効かどうか */
	static public bool enableItemHeaderJsonCache
	{
		get{return s_enableItemHeaderJsonCache;}
		// Turning the cache off also empties it. Turning it back on starts from an empty cache.
		set{s_enableItemHeaderJsonCache = value; if(!s_enableItemHeaderJsonCache){s_itemHeaderJsonCache.Clear();}}
	}
	
	
	/** @brief アイテム画像情報のキャッシュ */
	static private Hashtable s_itemImageJsonCache = new Hashtable();
	
	/** @brief キャッシュ機能が有効かどうか */
	static private bool s_enableItemImageJsonCache = false;
	
	/** @brief キャッシュ機能が有効かどうか */
	static public bool enableItemImageJsonCache
	{
		get{return s_enableItemImageJsonCache;}
		// Same rule as the header cache: disabling it clears the stored entries.
		set{s_enableItemImageJsonCache = value; if(!s_enableItemImageJsonCache){s_itemImageJsonCache.Clear();}}
	}
	//-----------------
	
	/** @brief 所有アイテム情報のキャッシュ */
	static private Hashtable s_playerItemJsonCache = new Hashtable();
	
	/** @brief キャッシュ機能が有効かどうか */
	static private bool s_enablePlayerItemJsonCache = false;
	
	/** @brief キャッシュ機能が有効かどうか */
	static public bool enablePlayerItemJsonCache
	{
		// Write-only. Disabling it drops every cached player item.
		set{s_enablePlayerItemJsonCache = value; if(!s_enablePlayerItemJsonCache){s_playerItemJsonCache.Clear();}}
	}
	
	/**
	 *  @fn clearCache
	 *  @brief キャッシュのクリア
	 *  @details キャッシュを全てクリアします。
	 *  
	 */
	static public void clearCache()
	{
		// Clears all three caches but leaves the enable flags as they are.
		s_itemHeaderJsonCache.Clear();
		s_itemImageJsonCache.Clear();
		s_playerItemJsonCache.Clear();
	}
	
	/* ==============================================================*/
	
	/* ==============================================================*/
	/* private functions.                                            */
	/* ==============================================================*/
	/** @brief 絶対パス*/
	static private string rootPath
	{
		// Built on each access from the platform's persistent data folder.
		get{return string.Format("{0}/Resources/save_data", Application.persistentDataPath);}
	}

	/* static functions.                                             */
	/* ==============================================================*/
	
	/**
	 *  @fn getItemFolderNameList
	 *  @brief アイテムフォルダ名一覧
	 *  @details アイテムフォルダ名の配列を返します
	 *  
	 *  @return string[]
	 */
	static private string[] getItemFolderNameList()
	{
		var list = new string[]{
			"ITA_ACCE1_HAT",
			"ITA_ACCE2_GLASS",
			"ITA_ACCE3_RING",
			"ITA_BOTTOMS_ZUBON",
			"ITA_FACE_CUTE",
			"ITA_HAIR_BROND"
		};
		
		return list;
	}
	
	/**
	 *  @fn makeItemList
	 *  @brief アイテムリスト作成
	 *  @details 選択中の所持アイテムを指定するとitemデータのリストを返します
	 *  
	 *  @param[in] selectCategoryTable Hashtable
	 *  @return List<Hashtable>
	 */
	static public List<Hashtable> makeItemList(Hashtable selectCategoryTable)
	{
		List<Hashtable> itemList = new List<Hashtable>();
		
		if(selectCategoryTable != null)
		{
			// A null table gives an empty list.
			foreach(string itemKey in selectCategoryTable.Keys)
			{
				// ここから所有アイテムの情報を読み取っていく
				var playerItemInfo = selectCategoryTable[itemKey] as Hashtable;
				
				// 持ってないアイテムはスルー
				if(playerItemInfo.ContainsKey("count")
					&& (int)playerItemInfo["count"] <= 0)
				{
					continue;
				}
				
				// アイテム情報を取得を取得。取得に成功したらリストに追加する
				var playerItemHeader = getPlayerItemJson(itemKey);
				// Items whose header can't be read are left out, so the list can be shorter than
				// the table.
				if(playerItemHeader != null)
				{
					itemList.Add(playerItemHeader);
				}
			}
		}
		
		return itemList;
	}
	
	/**
	 *  @fn getItemList
	 *  @brief アイテムリスト取得
	 *  @details 空のitemデータのリストを返します
	 *  
	 *  @param[in] loadJsonItemTypeMask 持ち物カテゴリ
	 *  @return List<Hashtable> 
	 */
	static public List<Hashtable> getItemList(int loadJsonItemTypeMask)
	{
		// The mask is ignored, and the result is always a new empty list.
		List<Hashtable> itemHeaderList = new List<Hashtable>();
		return itemHeaderList;
	}
	
	/**
	 *  @fn getPlayerItemJson
	 *  @brief アイテム取得
	 *  @details 指定アイテムの外観データ情報を取得します
	 *  
	 *  @param[in] item_key string アイテムキー
	 *  @return Hashtable アイテム On Event(null)
	 */
	static public Hashtable getPlayerItemJson(string item_key)
	{
		Hashtable itemHeader = null;
		
		// A key is only looked up in the cache while caching is on.
		if(s_enablePlayerItemJsonCache && s_playerItemJsonCache.ContainsKey(item_key))
		{
			itemHeader = s_playerItemJsonCache[item_key] as Hashtable;
		}else{
			// Reads "player.item/<key>/header.json" from save data, not from the item folder used
			// by getItemHeaderJson.
			string FALDirString = string.Format("player.item/{0}", item_key);
			string itemHeaderPath = string.Format("{0}/header.json", FALDirString);
			
			itemHeader = getHashtable(itemHeaderPath);
			
			// A failed load is not cached, so it is retried on the next call.
			if(itemHeader != null && s_enablePlayerItemJsonCache){
				s_playerItemJsonCache.Add(item_key, itemHeader);
			}
		}
		
		return itemHeader;
	}
	
	/**
	 *  @fn getItemHeaderJson
	 *  @brief アイテムヘッダー取得
	 *  @details itemID配列から、header.json情報を返します
	 *  
	 *  @param[in] item_key string アイテムキー
	 *  @return Hashtable アイテムヘッダー On Event(null)
	 */
	static public Hashtable getItemHeaderJson(string item_key)
	{
		Hashtable itemHeader = null;
		// A null key returns null before any cache or file access.
		if(item_key == null){
			return null;
		}
		
		if(s_enableItemHeaderJsonCache && s_itemHeaderJsonCache.ContainsKey(item_key))
		{
			itemHeader = s_itemHeaderJsonCache[item_key] as Hashtable;
		}else{
			
			// Path is "item/<key>/header.json", loaded through AL_FileManager.Load_json.
			string item_key_string = "item" + "/" + item_key ;
			
			string itemHeaderPath = string.Format("{0}/header.json", item_key_string);
			
			itemHeader = AL_FileManager.Load_json(itemHeaderPath);
			if(itemHeader != null && s_enableItemHeaderJsonCache){
				s_itemHeaderJsonCache.Add(item_key, itemHeader);
			}
		}
		
		return itemHeader;
	}
	
	/**
	 *  @fn getItemImageJson
	 *  @brief アイテム画像 
	 *  @details vslotに読み込み可能なリソースパスを指定すると、シートデータに格納された、画像情報の配列を返します。失敗した場合はnullが返ります。
	 *  
	 *  @param[in] item_key string アイテムキー
	 *  @param[in] type AL_ImageJson.TYPE EYE又はMOUS
	 *  @return AL_ImageJson Json On Event(null)
	 */
	static public AL_ImageJson getItemImageJson(string item_key, AL_ImageJson.TYPE type)
	{
		AL_ImageJson imageJson = null;
		// Key and type are joined. For example, key "abc" with type EYE becomes "abcEYE".
		string cacheKey = item_key + type.ToString();
		
		if(s_enableItemImageJsonCache && s_itemImageJsonCache.ContainsKey(cacheKey))
		{
			imageJson = s_itemImageJsonCache[cacheKey] as AL_ImageJson;
		} else {

			imageJson = AL_ImageJson.load(item_key, type);
			
			// Unlike the header caches, a null result is cached too, so a failed load is not
			// retried until the cache is cleared.
			if(s_enableItemImageJsonCache){
				s_itemImageJsonCache.Add(cacheKey, imageJson);
			}
		}
		
		return imageJson; 
	}
	
	/**
	 *  @fn getHashtable
	 *  @brief Hashtable取得
	 *  @details 指定パスのjsonを読み込み、Hashtable型で返します
	 *  
	 *  @param[in] path テキストあるパス
	 *  @return Hashtable On Event(null)
	 */
	static private Hashtable getHashtable(string path)
	{
		Hashtable hashTable = null;
		
		// A missing file gives null, and null is passed straight back to the caller.
		string jsonString = AL_FileManager.Load_string(path, AL_FileManager.TYPE_PATH.SAVEDATA);
		
		if(jsonString != null) 
		{
			hashTable = AL_jsonmap.getData(jsonString);
		}else{
		}
		
		return hashTable;
	}
	/* ------------------------------------------------------------- */
}
