/*
 * Hit-tests a touch against a colour-coded collision texture. Each table entry is an RGB colour,
 * and getColor returns the index of the first entry close to the pixel under the touch. The
 * texture comes from Resources or app storage, and the colour table comes from JSON.
 */
using System.Collections;
using UnityEngine;




/// <summary>
/// Clickable 点同士をつなげてポリゴン状に共通当たり判定
/// </summary>
public class AL_Clickable
{
    //いろいろな当たり判定設定用
    private Texture2D tex_collision = null;

    private ArrayList table = new ArrayList();
	
	public AL_Clickable(){}
	
	////////////////////
	// texture public //
	////////////////////
	
	public void setTexture_resource( string file_name )
	{
	    tex_collision = (Texture2D) Resources.Load( file_name );
	}
	
	public void setTexture_storage( string file_name )
	{
	    // LoadImage resizes the empty 0x0 texture to the size of the decoded image.
	    tex_collision = new Texture2D( 0, 0 );
	    tex_collision.LoadImage( AL_FileManager.Load_bytes_app( file_name ) );
	}
		
	//////////////////
	// table public //
	//////////////////

    public void setJson( string json )
    {
        setJson( AL_jsonmap.getData( json ) );
    }

	public void setJson( Hashtable json )
	{
        // Each entry of "data" holds, at index 0, a list of three integers read as red, green and
        // blue. Entries are appended, so repeated calls extend the table.
        Hashtable table_json_hashtable = (Hashtable)json["data"];
        for ( int i = 0 ; i < table_json_hashtable.Count ; i++ )
        {
            Hashtable table_sub_json = (Hashtable)table_json_hashtable[i];
            Vector3 pos;
            pos.x = 0;
            pos.y = 0;
            pos.z = 0;

            Hashtable table_sub_page_json = (Hashtable)table_sub_json[0];
            pos.x =  (int)table_sub_page_json[0];
            pos.y =  (int)table_sub_page_json[1];
            pos.z =  (int)table_sub_page_json[2];

            table.Add(pos);
        }

        table_json_hashtable = null;
    }
	
	
 


    public int getColor(int pos_x, int pos_y, int touch_x, int touch_y, float scale)
    {
        if (tex_collision)
        {
            float tex_height = tex_collision.height * scale;
            float tex_width = tex_collision.width * scale;
            int x = touch_x;
            int y = touch_y;
            x -= pos_x;
            y -= pos_y;
           if (x < 0)
                return -1;
          if (y < 0)
                return -1;
            // The bounds use the scaled size, so the coordinate is unscaled before GetPixel reads it.
            if (tex_width <= x)
                return -1;
            if (tex_height <= y)
                return -1;
            Color pixel = tex_collision.GetPixel((int)(x / scale), (int)(y / scale));
            // Channels are scaled to 0-255 to compare with the table, and a match needs every
            // channel strictly within 16. For example, pixel (200,40,40) matches entry
            // (210,32,50).
            float px = pixel.r * 255;
            float py = pixel.g * 255;
            float pz = pixel.b * 255;
            float innervalue = 16.0f;
            for (int i = 0; i < table.Count; i++)
            {
                Vector3 target = (Vector3)table[i];
                if (target.x - innervalue < px && px < target.x + innervalue
                    && target.y - innervalue < py && py < target.y + innervalue
                    && target.z - innervalue < pz && pz < target.z + innervalue)
                {
                    // Earlier entries win when colour ranges overlap; no texture, an out-of-range
                    // touch or no match gives -1.
                    return i;
                }
            }
        }
        return -1;
    }
}
