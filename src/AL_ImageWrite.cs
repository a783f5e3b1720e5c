/*
 * Saves PNG data as a timestamped file in a fixed folder under the DCIM directory. Success or
 * failure is reported through the static OnSaveFinish delegate. Calls go through a lazily created
 * singleton component.
 */
using UnityEngine;
using System;
using System.IO;

public class AL_ImageWrite : MonoBehaviour
{

	const string save_folder_name = "KOIPRI";
	
	private static AL_ImageWrite s_instance;
    public static SaveFinish OnSaveFinish;

    public delegate void SaveFinish( bool successFlgStr );


	
	public static AL_ImageWrite Instance
	{
		get{
			if( s_instance == null ) {
				s_instance = (new GameObject ()).AddComponent<AL_ImageWrite> ();
			}
			return s_instance;
		}
	}
	
    void Awake()
    {
		name = "AL_ImageWrite:" + GetInstanceID();
    }
	
	public static void savedPhotosAlbum( byte[] data ) {
		Instance.savedPhotosAlbumAtPlugin( data );

	}
	
	public static void savedPhotosAlbum( Texture2D texture ) {
		Instance.savedPhotosAlbumAtPlugin( texture.EncodeToPNG() );
	}
	
	private string writeFileName {
		get{
			DateTime d_now = DateTime.Now;
			// Fourteen digits: the year, then two-digit month, day, hour, minute and second. Saves
			// within the same second get the same name, and the later write replaces the earlier
			// file.
			string str = string.Format( "{0}{1:00}{2:00}{3:00}{4:00}{5:00}" , d_now.Year, 
				d_now.Month, d_now.Day, d_now.Hour, d_now.Minute, d_now.Second );
			str += ".png";
			return str;
		}
	}
	
    void OnDestroy()
    {

    }	
	
    void  savedPhotosAlbumAtPlugin( byte[] data )
    {
		string tmpDir = "/mnt/sdcard/DCIM";
		
		string dirPath = tmpDir + "/" + save_folder_name;
		
		string filePath = dirPath + "/" + writeFileName;
        try {
		    System.IO.Directory.CreateDirectory( dirPath );
		    File.WriteAllBytes( filePath , data);
        } catch {
            onAlbumSaveFinish( "false" );
            return;

        }
		
		// The finish callback receives true once the write completes.
		onAlbumSaveFinish( "true" );
    }
	
#region [android]
	private void onAlbumSaveFinish( string successFlgStr ) {
		// The result arrives as a string and is parsed back to a bool; nothing is called when no
		// handler is set.
		bool successFlg = bool.Parse( successFlgStr );
		if( OnSaveFinish != null ) {
			OnSaveFinish( successFlg );
		}
	}
#endregion
	
	}
