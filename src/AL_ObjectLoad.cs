/*
 * Builds paths to header.json files for player, character, scenario, game and quest records, and
 * loads each one as a parsed Hashtable. Most loaders pass a category and an optional slash-joined
 * key to getPath. They then hand the path to Load_Json, which reads bytes from the OBJECT path
 * type, decodes them as UTF-8 and parses them with AL_jsonmap. A loader returns null when no bytes
 * come back.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class AL_ObjectLoad
{
    public AL_ObjectLoad()
    {
    }

    //プレイヤー
    public static Hashtable player_name( )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "player.name" , null );

        // A missing file returns null before the name fields are touched.
        Hashtable base_json = AL_ObjectLoad.Load_Json( path );
        if( base_json == null )
        {
            return null;
        }

        //unescape second_name and first_name
        string strSecond_name = (string)base_json["second_name"];
        string strFirst_name = (string)base_json["first_name"];

        base_json["second_name"] = System.Text.RegularExpressions.Regex.Unescape(strSecond_name);
        base_json["first_name"] = System.Text.RegularExpressions.Regex.Unescape(strFirst_name);

        return base_json;
    }

    //プレイヤー
    public static Hashtable player_item( string item_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "player.item" , item_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    public static Hashtable player_item_typejson( string group_name )
    {
        // Skips getPath because group files sit directly in the folder with no header.json, e.g.
        // player.item/AVATAR.json.
        string path = "player.item" + "/" + group_name + ".json";

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    public static Hashtable player_wallet( string item_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "player.wallet" , null );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    public static Hashtable player_equip_item( int no )
    {
        string path = string.Empty;
        // The slot number becomes a folder, e.g. 3 gives player.equip_item/3/header.json.
        path = AL_ObjectLoad.getPath( "player.equip_item" , string.Empty + no );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    //キャラクター(ギャラリー)
    public static Hashtable character_album_still( string game_key , string character_key , string album_still_key )
    {
        string path = string.Empty;
        // Keys nest as game, character, album, e.g. character.album_still/g1/c1/a1/header.json.
        path = AL_ObjectLoad.getPath( "character.album_still" , game_key + "/" + character_key + "/" + album_still_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    public static Hashtable character_album_voice( string game_key , string character_key , string album_voice_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "character.album_voice" , game_key + "/" + character_key + "/" + album_voice_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    public static Hashtable character_room( string game_key , string character_key , string room_background_key , string room_live2d_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "ccharacter.room" , game_key + "/" + character_key + "/" + room_background_key + "/" + room_live2d_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    //シナリオ
    public static Hashtable scenario_status( string scenario_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "scenario.status" , scenario_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    public static Hashtable scenario_pass( string scenario_key , string pass_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "scenario.pass" , scenario_key + "/" + pass_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    public static Hashtable player_vmail()
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "player.vmail" , null );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    public static Hashtable character_status( string character_key , string game_key )
    {
        string path = string.Empty;
        // Here the character key comes before the game key, the reverse of the album loaders.
        path = AL_ObjectLoad.getPath( "character.status" , character_key + "/" + game_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    public static Hashtable character_banner( string character_key , string game_key , string banner_key )
    {
        string path = string.Empty;
        // Folder order is character, game, banner.
        path = AL_ObjectLoad.getPath( "character.banner" , character_key + "/" + game_key + "/" + banner_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    public static Hashtable acquisition_item( string item_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "acquisition.item" , item_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    private Hashtable acquisition_wallet()
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "acquisition.wallet" , null );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    //ゲーム
    public static Hashtable game_status( string game_key )
    {
        string path = string.Empty;
        path = AL_ObjectLoad.getPath( "game.status" , game_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }

    public static Hashtable quest_status( string game_key , string character_key , string quest_key )
    {
        string path = string.Empty;
        // Keys nest as game, character, quest.
        path = AL_ObjectLoad.getPath( "quest.status" , game_key + "/" + character_key + "/" + quest_key );

        Hashtable base_json = AL_ObjectLoad.Load_Json( path );

        return base_json;
    }
    /// <summary>
    /// With a null name the header sits at the category root, so getPath("player.name", null) gives
    /// player.name/header.json. Otherwise name is inserted as one or more folders.
    /// </summary>
    public static string getPath( string type , string name )
    {
        string path = string.Empty;
        if( name == null ){
            path = type + "/" + "header" + ".json";
        }else{
            path = type + "/" + name + "/" + "header" + ".json";
        }
        return path;
    }
    public static Hashtable Load_Json( string path )
    {
        // A null byte array means nothing was read, and null is returned.
        byte[] bytes = AL_FileManager.Load_bytes_app( path , AL_FileManager.TYPE_PATH.OBJECT );
        if( bytes == null ){ return null;}

        string jsonstring = System.Text.Encoding.UTF8.GetString( bytes );
        if( jsonstring == null ){ return null;}
        
        // The parsed table is returned as produced, with no field checks.
        Hashtable ht3 = AL_jsonmap.getData( jsonstring );
        
        return ht3;
    }
}
