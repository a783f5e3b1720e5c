/*
 * Converts dotted command keys into folder paths and wraps AL_FileManager listing and byte
 * loading. createPathFromKey replaces every dot, so character.album_still becomes
 * character/album_still. The private loaders use Load_bytes_app's default path type rather than
 * OBJECT.
 */
using System;
using System.Collections;
using UnityEngine;

public class AL_Package
{
    public AL_Package()
    {
    }

    //階層化コマンドベースのパスの作成
    public static string createPathFromKey( string key )
    {
        string r = changePath( key );

        return r;
    }

    private static string changePath( string path )
    {
        string output = path.Replace( "." , "/" );
        return output;
    }

    private static string[] getFileList( string path )
    {
        return AL_FileManager.GetFiles( path );
    }

    private static Hashtable Load_Hashtable( string path )
    {
        byte[] bytes = AL_FileManager.Load_bytes_app( path );

        if( bytes == null ){ return null;}

        string jsonstring = System.Text.Encoding.UTF8.GetString( bytes );
        if( jsonstring == null ){ return null;}

        Hashtable ht3 = AL_jsonmap.getData( jsonstring );

        return ht3;
    }

    private static byte[] Load_Byte( string path )
    {
        return AL_FileManager.Load_bytes_app( path );
    }
}
