/*
 * Supplies digit sprites from a package. The constructor loads a JSON hashtable by key, init names
 * the ten digit sprites, and addNumberSprite cuts ten equal cells from the atlas texture into the
 * atlas sprite list.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// パッケージ内の数字画像情報
/// </summary>
public class AL_NumberPackageSpriteInfo : AL_NumberSpriteInfo {

    //! numberのjson格納先
    Hashtable m_numberJson;


    public AL_NumberPackageSpriteInfo( string number_key ) {
        // jsonロード
        m_numberJson = loadNumberJson(number_key);

    }

    protected override void init() {

        for ( int i=0; i<10; ++i ) {
            setNumberSpriteName( i, "AL_NumberPackageSpriteInfo" + i.ToString() );
        }
    }

    protected override void addNumberSprite( UIAtlas atlas ) {

        if ( atlas.spriteMaterial == null ) return;

        Texture texture = atlas.spriteMaterial.mainTexture;

        if (texture == null) return;

        // jsonがない場合は処理しない
        if ( m_numberJson == null ) {
            return;
        }

        int sprite_width = texture.width;
        int sprite_height = texture.height;


        // The cell size comes from the JSON as boxed values, and these unboxing casts need them to
        // be stored as int.
        m_numberSize.x = (int)m_numberJson["UV_W"];
        m_numberSize.y = (int)m_numberJson["UV_H"];

        // Cells fill rows left to right. A texture 256 wide with cells 64 wide holds 4 per row, so
        // digit 6 is at column 2, row 1, offset (128, 64) from m_startNumberPos. A cell wider than
        // the texture gives 0, and nothing is added.
        int horizontal_num = (int)(sprite_width / m_numberSize.x);

        if ( horizontal_num > 0 ) {
            for ( int i=0; i<10; ++i ) {
                // 画像の元サイズから見たピクセル座標のカウント
                int x_count = i % horizontal_num;
                int y_count = i / horizontal_num;
                UIAtlas.Sprite s = new UIAtlas.Sprite();
                string sprite_name = getSpriteNameToNumber(i);
                if(sprite_name != null) {
                    s.name = sprite_name;
                    s.outer = new Rect( m_startNumberPos.x + x_count * m_numberSize.x, m_startNumberPos.y + y_count * m_numberSize.y, m_numberSize.x, m_numberSize.y );
                }
                atlas.spriteList.Add( s );
            }
        }
    }

    /// <summary>
    /// jsonからnumber情報を読み込む
    /// </summary>
    Hashtable loadNumberJson( string key ) {
        // A null key leaves m_numberJson null, so addNumberSprite returns without adding sprites.
        if ( key == null ) return null;

        Hashtable json =  AL_FileManager.Load_json( "number/" + key + "/number.json" );

        return json;
    }


}
