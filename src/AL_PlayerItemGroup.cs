/*
 * Maps possession item types to item groups and loads each group's item list file through a cache.
 * getGroup builds its lookup once on first call, keyed by each AL_PossessionItemType member name;
 * all eleven wearable and room types map to AVATAR. load reads player.item/<group>.json through
 * AL_ObjectLoad. With caching on by default, it keeps each non-null result until clearCache.
 */
using System;
using System.Collections;
using UnityEngine;

public class AL_PlayerItemGroup
{
    public enum TYPE
    {
        UNKNOWN,
        AVATAR,
        EVENT,
        PRESENT,
        USABLE,
    }

    /// <summary>
    /// Filled once by getGroup and not changed afterwards.
    /// </summary>
    private static Hashtable s_groupTable;

    public AL_PlayerItemGroup()
    {
    }
    
    // ajson読み込みキャッシュ
    private static Hashtable s_groupListCacheTable = new Hashtable();

    // ajson読み込みキャッシュ有効フラグ
    private static bool s_enableGroupListCache = true;
    
    /// <summary>
    /// Expects the type's name string, e.g. HAIR gives AVATAR. Any unlisted or differently cased
    /// string gives UNKNOWN. str must not be null, because Hashtable.ContainsKey throws on a null
    /// key.
    /// </summary>
    public static AL_PlayerItemGroup.TYPE getGroup( string str )
    {
        AL_PlayerItemGroup.TYPE type = TYPE.UNKNOWN;

        if( s_groupTable == null )
        {
            s_groupTable = new Hashtable();
            // String.Format with {0} yields the enum member name, the same text ToString gives.
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.HAIR ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.FACE ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.TOPS ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.ONEP ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.BOTTOMS ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.SHOES ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.ACCE1 ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.ACCE2 ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.ACCE3 ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.ROOM ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.ORNA ) , TYPE.AVATAR );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.EVENT ) , TYPE.EVENT );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.PRESENT ) , TYPE.PRESENT );
            s_groupTable.Add( String.Format( "{0}" , AL_PossessionItemType.TYPE.USABLE ) , TYPE.USABLE );
        }

        if( s_groupTable.ContainsKey( str ) )
        {
            type = (TYPE)s_groupTable[ str ];
        }

        return type;
    }
    
    /// <summary>
    /// Uses the enum name as the group key, so TYPE.AVATAR loads player.item/AVATAR.json; UNKNOWN
    /// is loaded the same way.
    /// </summary>
    public static Hashtable load( TYPE type )
    {
        return load(type.ToString());
    }
    
    // jsonデータを読み込む
    public static Hashtable load( string group_key )
    {
        if( group_key == null )
        {
            return null;
        }
        
        Hashtable groupList;
        
        if (s_enableGroupListCache && s_groupListCacheTable.ContainsKey(group_key))
        {
            groupList = s_groupListCacheTable[group_key] as Hashtable;
        }
        else
        {
            groupList = AL_ObjectLoad.player_item_typejson(group_key);

            // Null results are not cached, so a missing group file is tried again on each call.
            if (groupList != null && s_enableGroupListCache)
            {
                s_groupListCacheTable.Add( group_key , groupList );
            }
        }

        return groupList;
    }
    
    /// <summary>
    /// Cached lists are otherwise kept until this runs, so call it after group files change.
    /// </summary>
    public static void clearCache()
    {
        s_groupListCacheTable.Clear();
    }
}
