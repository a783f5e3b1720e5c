/*
 * Loads a downloaded texture with its UV rectangle and keeps both together with the key used. One
 * overload reads from a general image folder, the other reads small or large item images. Both
 * return null for a null or empty key or when no texture is found.
 */
using UnityEngine;

public class AL_ImageJson
{
	private string m_item_key = string.Empty;

	public string item_key {
		get{
			return m_item_key;
		}
	}
	
	public enum TYPE {
		S,
		L,
	}
	
	private TYPE m_image_type ;
	
	public TYPE image_type {
		get{
			return m_image_type;
		}
	}

	private Texture m_texture = null;
	
	public Texture texture {
		get{
			return m_texture;
		}
	}

	/// <summary>
	/// Every object built by load replaces this default with the loaded or pixel-size rect.
	/// </summary>
	private Rect m_outer = new Rect( 0, 0, 1, 1 );
	
	public Rect outer {
		get{
			return m_outer;
		}
	}

	public static AL_ImageJson load( string image_key ) {
		AL_ImageJson image_json = null;

		if( image_key == null || image_key.Length == 0 ) {
			return null;
		}
		
		string path =  string.Format( "image/{0}/image", image_key );
		Texture tex = AL_RoomManager.loadSimpleTextureDownloadPath( path );
		if( tex != null ) {
			image_json = new AL_ImageJson();
			image_json.m_texture = tex;

			Rect rect = AL_RoomManager.loadSimpleUvDownloadPath( path );
			// A width of -1 means no UV data, so the whole texture in pixels is used, e.g.
			// 0,0,256,128 for a 256x128 texture.
			if( rect.width == -1 ) {
				rect = new Rect( 0,0,tex.width,tex.height );
			}

			image_json.m_outer = rect;
			image_json.m_item_key = image_key;
		}
		
		return image_json;
	}
	
	public static AL_ImageJson load( string item_key, TYPE image_type ) {
		AL_ImageJson image_json = null;
		
		if( item_key == null || item_key.Length == 0 ) {
			return null;
		}
		
		
		string path;
		// L selects the "l" file; any other type selects "s".
		string image_path_char = (image_type == TYPE.L)? "l" : "s";
		
		path =  string.Format( "item/{0}/item_image_{1}", item_key ,image_path_char );
		
		Texture tex = AL_RoomManager.loadSimpleTextureDownloadPath( path );
		if( tex != null ) {
			image_json = new AL_ImageJson();
			
			image_json.m_texture = tex;

			Rect rect = AL_RoomManager.loadSimpleUvDownloadPath( path );
			if( rect.width == -1 ) {
				rect = new Rect( 0,0,tex.width,tex.height );
			}
			
			image_json.m_outer = rect;
			
			image_json.m_item_key = item_key;
		}
						
		return image_json;
	}
}
