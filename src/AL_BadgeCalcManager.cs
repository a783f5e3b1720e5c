/*
 * Computes the badge counts for the six tabs by counting items and album entries still flagged as
 * new. Item counts reload player item groups on every call and count an entry only if it is held
 * (count above zero) and AL_ItemFlagData reports its key as new. Album counts come from one lazily
 * created AL_ObjectFileData instance whose still and voice tables are refreshed for the game key
 * under sections "1" and "2". The room tab's album total is cached until clearCache, refreshData
 * or release resets it.
 */
using System.Collections;

/**
 * バッジカウント計算用処理を集約するクラス
 */
public class AL_BadgeCalcManager {

    /// <summary>
    /// Null until newDataInstance is first read, and null again after release; the getter rebuilds
    /// it on the next access.
    /// </summary>
    private static AL_ObjectFileData s_objFileDataInstance = null;

    /// <summary>
    /// On first access the getter takes the shared instance and keeps its object alive across scene
    /// loads. It then initialises both tables and refreshes all four table/section pairs before any
    /// getNew call. Finally it drops the cached room count so that count is recomputed from the
    /// fresh data.
    /// </summary>
    public static AL_ObjectFileData newDataInstance {
        get {
            if( s_objFileDataInstance == null ) {
                s_objFileDataInstance = AL_ObjectFileData.Instance;
                UnityEngine.Object.DontDestroyOnLoad( s_objFileDataInstance.gameObject );
                s_objFileDataInstance.init( AL_ObjectFileData.TYPE.character_album_still_newtable );
                s_objFileDataInstance.init( AL_ObjectFileData.TYPE.character_album_voice_newtable );

                s_objFileDataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_still_newtable, s_currentGameKey, "1" );
                s_objFileDataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_still_newtable, s_currentGameKey, "2" );
                s_objFileDataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_voice_newtable, s_currentGameKey, "1" );
                s_objFileDataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_voice_newtable, s_currentGameKey, "2" );
                clearCache();
            }
            return s_objFileDataInstance;
        }
    }

    /// <summary>
    /// ゲームキー
    /// </summary>
    static string s_currentGameKey = AL_Global.GAME_KEY;

	/// <summary>
	///     指定セグメントのNewアイテム数を取得. <br />
	///     指定したセグメントの要素数が存在しない場合は0を返す<br />
	/// </summary>
	///
	/// <param name="avatar_type">セグメント</param>
	public static int getNewAvatarPartsCount( int avatar_type )
	{
		int count = 0;

		//  処理対象ジャンルのコンテナを取得
		Hashtable item_group_ht = AL_PlayerItemGroup.load( AL_PlayerItemGroup.TYPE.AVATAR ); 
		if( item_group_ht == null ) {
		   return 0;
		}

		// The number is read as AL_PossessionItemType.TYPE, and that member's name becomes the key
		// into the group table; a missing category returns 0 below.
		AL_PossessionItemType.TYPE type = ( AL_PossessionItemType.TYPE )avatar_type;
 	    Hashtable list = ( Hashtable )( item_group_ht[ type.ToString() ] as Hashtable );
       
		if( list == null ) {
		    return 0;
        }

		foreach( string key in list.Keys ) {
			Hashtable item_ht = list[ key ] as Hashtable;
			// Entries with a held count of zero or less are skipped even if still flagged new.
			if( ( int )item_ht["count"] <= 0 ) {
				continue;
			}
			if( AL_ItemFlagData.isNewItem( key ) ) {
				count++;
			}
		}

		return count;
	}	

	/**
 	 * 全てのNewAvatar件数の取得
 	 */
	public static int getNewAvatarCount( ) {
		int count = 0;
		// Walks indices 0 to 10, one per AL_AvatarItem.CATEGORY value from HEIRDO to INTERIOR, but
		// each index is passed on as a possession type number.
		for( int i=0; i< (int)AL_AvatarItem.CATEGORY.CATEGORY_MAX; i++ ) {
			int tmpCount  = getNewAvatarPartsCount( i );
			count += tmpCount;
		}
		return count;
    }
		
	public static int getNewItemCount( ) {

		// Non-avatar groups counted for the room badge; each group is a table of type keys mapping
		// to tables of item keys.
		AL_PlayerItemGroup.TYPE[] tmp_array = { 
			AL_PlayerItemGroup.TYPE.EVENT,
			AL_PlayerItemGroup.TYPE.PRESENT,
			AL_PlayerItemGroup.TYPE.USABLE 
		};
		
		int count = 0;
		
		for( int i = 0; i < tmp_array.Length; i++ ) {
			
			Hashtable item_group_ht = AL_PlayerItemGroup.load( tmp_array[ i ] );
			
			if( item_group_ht == null ) {
				continue;
			}
			
			foreach( string type_key in item_group_ht.Keys ) {
				
				Hashtable ht_list = item_group_ht[ type_key ] as Hashtable;
				
				foreach( string main_key in ht_list.Keys ) {
					
					Hashtable ht = ht_list[ main_key ] as Hashtable;
					
					// Same rule as the avatar count: only held items flagged as new add one.
					if( ( int )ht[ "count" ] <= 0 ) {
						continue;
					}
					
					if( AL_ItemFlagData.isNewItem( main_key ) ) {
						count++;
					}
				}
			}
		}
		
		return count;
	}
	
	public static int getNewStoryStillCount( string character_key ) {
		int count = 0;
	
		// The per-character path is the game key, a slash and the character key; section "1" is
		// paired with story and "2" with quest/gacha, as the method names show.
		count = newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_still_newtable, (s_currentGameKey + "/" + character_key ), s_currentGameKey, "1" );
	
		return count;
	}
	
	public static int getNewQuestGachaStillCount( string character_key ) {
		int count = 0;
	
		count = newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_still_newtable, (s_currentGameKey + "/" + character_key ), s_currentGameKey, "2" );
	
		return count;
	}
	
	public static int getNewStoryVoiceCount( string character_key ) {
		int count = 0;
	
		count = newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_voice_newtable, (s_currentGameKey + "/" + character_key ), s_currentGameKey, "1" );
	
		return count;
	}	
	
	public static int getNewQuestGachaVoiceCount( string character_key ) {
		int count = 0;
	
		count = newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_voice_newtable,
		                                (s_currentGameKey + "/" + character_key ),
		                                s_currentGameKey,
		                                "2" );
		return count;
	}
	
	public static int getNewStillCount( ) {
		int count = 0;
		count += newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_still_newtable, s_currentGameKey, s_currentGameKey, "1" );
		count += newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_still_newtable, s_currentGameKey, s_currentGameKey, "2" );
		return count;
	}
	
	public static int getNewStillCount( string character_key ) {
		int count = 0;
		count += getNewStoryStillCount( character_key );
		count += getNewQuestGachaStillCount( character_key );
		return count;
	}
	
	public static int getNewVoiceCount( ) {
		int count = 0;
		count += newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_voice_newtable, s_currentGameKey, s_currentGameKey, "1" );
		count += newDataInstance.getNew( AL_ObjectFileData.TYPE.character_album_voice_newtable, s_currentGameKey, s_currentGameKey, "2" );
		return count;
	}
	
	public static int getNewVoiceCount( string characer_key ) {
		int count = 0;
		count += getNewStoryVoiceCount( characer_key );
		count += getNewQuestGachaVoiceCount( characer_key );
		return count;
	}

	/// <summary>
	/// キャラ固有のアルバムの未視聴数を取得
	/// </summary>
	public static int getNewAlbumCount( string character_key ) {
		// Sum of four lookups for this character: story and quest/gacha stills plus story and
		// quest/gacha voices.
		return getNewStillCount( character_key ) + getNewVoiceCount( character_key );
	}
	
	/// <summary>
	/// データ処理
	/// </summary>
	/// <remarks>データ解放</remarks>
	public static void release() {
		// Releases the shared instance and forgets the reference, so the next newDataInstance read
		// re-creates and refreshes it.
		AL_ObjectFileData.releaseInstance();
		s_objFileDataInstance = null;
		clearCache();
	}
	
	/// <summary>
	/// データ処理
	/// </summary>
	/// <remarks>キャッシュクリア</remarks>
	public static void clearCache() {
		// -1 marks the room badge cache as empty, so the next get6TabKereRoomBadgeCount call
		// recomputes it.
		s_kareRoomBadgeCountCache = -1;
		
	}
	
	/// <summary>
	/// データ処理
	/// </summary>
	/// <remarks>データ再読み込み</remarks>
	public static void refreshData() {
		// Clears the cache first. If no instance exists yet, reading newDataInstance creates and
		// refreshes it, and the four calls below then refresh the same tables again.
		clearCache();
		AL_ObjectFileData dataInstance = newDataInstance;
        dataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_still_newtable, s_currentGameKey, "1" );
		dataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_still_newtable, s_currentGameKey, "2" );
		dataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_voice_newtable, s_currentGameKey, "1" );
		dataInstance.refreshData( AL_ObjectFileData.TYPE.character_album_voice_newtable, s_currentGameKey, "2" );
	
	}
	
	private static int s_kareRoomBadgeCountCache = -1;

	/// <summary>
	/// バッジ処理
	/// </summary>
	/// <remarks>マイページのバッジ数を取得</remarks>
	public static int get6TabMyPageBadgeCount() {
		return 0;
	}
	
	/// <summary>
	/// バッジ処理
	/// </summary>
	/// <remarks>マイルームのバッジ数を取得</remarks>
	public static int get6TabMyRoomBadgeCount() {
		// Not cached: both counts reload the item groups on every call.
		return getNewAvatarCount() + getNewItemCount();
	}
	
	/// <summary>
	/// バッジ処理
	/// </summary>
	/// <remarks>カレルームのバッジ数を取得</remarks>
	public static int get6TabKereRoomBadgeCount() {
		// Computed once from the still and voice totals, then reused until the cache is set back
		// to -1.
		if( s_kareRoomBadgeCountCache == -1 ) {
			s_kareRoomBadgeCountCache = getNewStillCount() + getNewVoiceCount();
		}
		return s_kareRoomBadgeCountCache;
	}
	
	/// <summary>
	/// バッジ処理
	/// </summary>
	/// <remarks>ガチャルームのバッジ数を取得</remarks>
	public static int get6TabGachaRoomBadgeCount() {
		return 0;
	}
	
	/// <summary>
	/// バッジ処理
	/// </summary>
	/// <remarks>ショップルームのバッジ数を取得</remarks>
	public static int get6TabShopRoomBadgeCount() {
		return 0;
	}
	
	public static int get6TabConfigRoomBadgeCount() {
		return 0;
	}
}
