/*
 * Reads the player's equipped item in each of 11 avatar slots and sums the four stat values those
 * items carry. load fetches a slot's equip record through AL_ObjectLoad, and the stat methods
 * follow its item_key into the item header's avator_values. A static cache, off by default, keeps
 * loaded slot records and the built equip list until clearCache runs. Turning caching off clears
 * only the slot records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AL_PlayerEquipItem
{
    public AL_PlayerEquipItem()
    {
    }

    // ajson読み込みキャッシュ
    private static Hashtable s_playerEquipItemJsonCache = new Hashtable();

    // ajson読み込みキャッシュ有効フラグ
    private static bool s_enablePlayerEquipItemJsonCache = false;

    // ajson読み込みキャッシュ
    private static List<Hashtable> s_equipItemListCache = null;

    // jsonデータを読み込む
    public static Hashtable load( int avatar_type )
    {
        Hashtable base_json;

        if (s_enablePlayerEquipItemJsonCache && s_playerEquipItemJsonCache.ContainsKey(avatar_type))
        {
            base_json = s_playerEquipItemJsonCache[avatar_type] as Hashtable;
        }
        else
        {
            base_json = AL_ObjectLoad.player_equip_item( avatar_type );

            // Only non-null records are cached, so an empty slot is read again on every call.
            if (base_json != null && s_enablePlayerEquipItemJsonCache)
            {
                s_playerEquipItemJsonCache.Add(avatar_type, base_json);
            }
        }

        return base_json;
    }

    public static void clearCache()
    {
        s_playerEquipItemJsonCache.Clear();
        s_equipItemListCache = null;
    }

    /// <summary>
    /// Turning caching off clears the slot cache but not the equip list. getEquipItemList ignores
    /// that list while the flag is off, and clearCache drops both.
    /// </summary>
    public static bool enableCache
    {
        set
        {
            s_enablePlayerEquipItemJsonCache = value;
            if( !s_enablePlayerEquipItemJsonCache )
            {
                s_playerEquipItemJsonCache.Clear();
            }
        }
    }

    //アバターパーツのステータスを取得する
    public static int[] getAvatarPartsStatus( int avatar_type )
    {
        // Stays all zero when the slot record, its item_key, the item header or avator_values is
        // missing. Otherwise the first four values are copied, so the list needs at least four
        // ints.
        int[] status = new int[4];

        Hashtable equip_json = AL_PlayerEquipItem.load( avatar_type );
        if( equip_json != null )
        {
            string item_key = (string)equip_json["item_key"];

            if( item_key != null )
            {
                Hashtable header_json = AL_PlayerItemJsonListReader.getItemHeaderJson( item_key );

                if( header_json != null )
                {
                    ArrayList avator_values = header_json["avator_values"] as ArrayList;

                    if( avator_values != null )
                    {
                        status[0] = (int)avator_values[0];//元気
                        status[1] = (int)avator_values[1];//かしこさ
                        status[2] = (int)avator_values[2];//やさしさ
                        status[3] = (int)avator_values[3];//かわいさ
                    }
                }
            }
        }

        return status;
    }

    //アバターのステータスを取得する
    public static int[] getAvatarStatus()
    {
        int[] status = new int[4];

        // Slots 0 to 10 are summed; two parts giving [1,0,2,0] and [0,3,0,0], with every other
        // slot empty, total [1,3,2,0].
        const int maxAvatarPartsNum = 11;
        for (int i = 0; i < maxAvatarPartsNum; ++i)
        {
            int[] partsStatus = getAvatarPartsStatus(i);

            status[0] += partsStatus[0];//元気
            status[1] += partsStatus[1];//かしこさ
            status[2] += partsStatus[2];//やさしさ
            status[3] += partsStatus[3];//かわいさ
        }

        return status;
    }

    // 試着中アイテムRevTotalStatus取得
    public static int[] getTryOnAvatarStatus( int avatar_type , int[] rev_status )
    {
        int[] status = new int[4];

        const int maxAvatarPartsNum = 11;
        for( int i = 0; i < maxAvatarPartsNum; ++i )
        {
            // The tried-on slot uses rev_status instead of its equipped item, so only that slot's
            // share changes. With avatar_type 2, slots 0, 1 and 3 to 10 still come from equipment.
            // rev_status needs four elements.
            if( i == avatar_type )
            {
                status[0] += rev_status[0];//元気
                status[1] += rev_status[1];//かしこさ
                status[2] += rev_status[2];//やさしさ
                status[3] += rev_status[3];//かわいさ
            }
            else
            {
                int[] partsStatus = getAvatarPartsStatus(i);

                status[0] += partsStatus[0];//元気
                status[1] += partsStatus[1];//かしこさ
                status[2] += partsStatus[2];//やさしさ
                status[3] += partsStatus[3];//かわいさ
            }
        }

        return status;
    }

    //現在のアバター装備アイテムリストを取得する
    public static List<Hashtable> getEquipItemList()
    {
        List<Hashtable> equipItemList = new List<Hashtable>();

        if(s_enablePlayerEquipItemJsonCache && (s_equipItemListCache != null))
        {
            // Returns the cached list itself, so a caller that edits it changes the cache.
            equipItemList = s_equipItemListCache;
        }
        else
        {
            const int maxAvatarPartsNum = 11;
            for( int avatar_type = 0; avatar_type < maxAvatarPartsNum; ++avatar_type )
            {
                Hashtable itemInfo = new Hashtable();
                
                Hashtable header_json = null;
                AL_ImageJson imageJson = null;

                Hashtable equip_json = load(avatar_type);

                if (equip_json != null)
                {
                    string item_key = (string)equip_json["item_key"];
                    
                    // item_key is passed on exactly as read from the equip record.
                    header_json = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key);
                    imageJson = AL_ImageJson.load(item_key, AL_ImageJson.TYPE.S);
                    
                    itemInfo.Add("headerJson", header_json);
                    itemInfo.Add("imageJson", imageJson);
                }else{
                    UnityEngine.Debug.LogWarning( "equipJson faild. no="+avatar_type );
                }
                
                // A slot without a record still adds an empty Hashtable, so each list index equals
                // its slot number.
                equipItemList.Add(itemInfo);
            }
            
            if( s_enablePlayerEquipItemJsonCache )
            {
                s_equipItemListCache = equipItemList;
            }
        }

        return equipItemList;
    }
}
