/*
 * Loads one still image for an image key and holds its texture plus the rect used to cut it out.
 * create builds the path image/{key}/image and asks AL_RoomManager for the texture. Only if a
 * texture comes back does it also ask for the UV rect. The two read-only properties then hand both
 * values to callers.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// スチルの画像を管理するクラス.
/// </summary>
public class AL_ImageStill
{
    // 画像ファイル.
    private Texture  m_stillTexture;    // スチル元画像.
 
    // SpriteアニメーションMxNシートの時のUV情報.
    private Rect m_outer = new Rect(0, 0, 0.1f, 0.1f);    // スチルUV.
    
    /// <summary>
    ///  スチルテクスチャ.
    /// </summary>
    public Texture stillTexture
    {
        get
        {
            return m_stillTexture;
        }
    }
    
    /// <summary>
    /// スチルUV.
    /// </summary>
    public Rect outer
    {
        get
        {
            return m_outer;
        }
    }
    
    /// <summary>
    /// 生成メソッド.
    /// </summary>
    /// <returns>生成済みのAL_ImageStillクラスのインスタンス.</returns>
    /// <param name="image_key">画像キー.</param>
    public static AL_ImageStill create(string image_key)
    {
        AL_ImageStill instance = new AL_ImageStill();
        
        string imageName = string.Format( "image/{0}/image", image_key );
        
        Texture texture = AL_RoomManager.loadSimpleTextureDownloadPath( imageName );
        // When no texture is found the instance is still returned, with a null texture and the
        // default rect 0,0,0.1,0.1.
        if(texture != null)
        {
            instance.m_stillTexture = texture;
            
            Rect rect = AL_RoomManager.loadSimpleUvDownloadPath( imageName );
            // A width of -1 marks UV data as missing, so the rect then covers the whole texture in
            // pixels, e.g. 0,0,1024,768 for a 1024x768 image.
            if(rect.width == -1)
            {
                // UV情報が中途半端なので修正.
                rect = new Rect(0,0,texture.width,texture.height);
            }
            
            instance.m_outer = rect;
            texture = null;
        }
        
        return instance;
    }
    
    /// <summary>
    /// スチル情報を設定.
    /// </summary>
    /// <param name="json">スチル情報(Hashtable).</param>
    private void setImageJson (Hashtable json)
    {
        m_outer.x = (int)json["UV_X"];
        m_outer.y = (int)json["UV_Y"];
        m_outer.width = (int)json["UV_W"];
        m_outer.height = (int)json["UV_H"];
    }
}
