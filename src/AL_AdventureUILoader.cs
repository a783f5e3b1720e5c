using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// アドベンチャ UIローダ
/// </summary>
public class AL_AdventureUILoader : MonoBehaviour
{
	// ロードタイプ
	protected enum UI_TYPE
	{
		text,
		menu,
		log,
		select
	}
	
	//------------------------------------------------------------
	// Define
	//------------------------------------------------------------
	public const string BASE_PATH = "ADV_UI/";

	// キー
	protected string m_uiKey = string.Empty;
	
	// Resourceにあるか検索テーブル
	private Hashtable m_textureTable = new Hashtable();

	//------------------------------------------------------------
	// Public Function
	//------------------------------------------------------------
	/// <summary>
	/// Jsonのロード
	/// </summary>
	/// <returns>The json.</returns>
	/// <param name="type">Type.</param>
	protected Hashtable loadJson( UI_TYPE type )
	{
		// The path keeps the .json extension. If no asset is found at that path, text is null and
		// the next line throws.
		TextAsset text = Resources.Load(BASE_PATH + m_uiKey + "/" + type + ".json", 
		                                typeof(TextAsset)) as TextAsset;

		Hashtable data = AL_jsonmap.getData(text.text);

		return data;
	}
	
	/// <summary>
	/// テクスチャのロード
	/// </summary>
	/// <returns>The texture.</returns>
	/// <param name="fileName">File name.</param>
	protected Texture loadTexture(string fileName)
	{
		string key = BASE_PATH + m_uiKey + "/" + fileName;
		
		// Nothing in this class ever adds to the table, so the cache only helps when entries are
		// put there from outside.
		if( m_textureTable.ContainsKey(key) )
		{
			// キー内にテクスチャがあれば、テーブルから参照
			return (Texture)m_textureTable[key];
		}

		// 通常ロード
		Texture texture = AL_RoomManager.loadTexture(key);

		return texture;
	}

	/// <summary>
	/// UV座標の取得
	/// </summary>
	/// <returns>The UV.</returns>
	/// <param name="data">Data.</param>
	protected Rect getUV(Hashtable data)
	{
		Vector2 uv_xy = getUV_XY(data);
		Vector2 uv_wh = getUV_WH(data);

		int uv_x = Mathf.FloorToInt(uv_xy.x);
		int uv_y = Mathf.FloorToInt(uv_xy.y);
		int uv_w = Mathf.FloorToInt(uv_wh.x);
		int uv_h = Mathf.FloorToInt(uv_wh.y);

		return new Rect(uv_x, uv_y, uv_w, uv_h);
	}

	/// <summary>
	/// UV座標の取得
	/// </summary>
	/// <returns>The UV x.</returns>
	/// <param name="data">Data.</param>
	protected Vector2 getUV_XY(Hashtable data)
	{
		int uvx = (int)data["UV_X"];
		int uvy = (int)data["UV_Y"];

		return new Vector2(uvx, uvy);
	}

	/// <summary>
	/// サイズ取得
	/// </summary>
	/// <returns>The U.</returns>
	/// <param name="data">Data.</param>
	protected Vector2 getUV_WH(Hashtable data)
	{
		int uvw = (int)data["UV_W"];
		int uvh = (int)data["UV_H"];
		
		return new Vector2(uvw, uvh);
	}

	/// <summary>
	/// 座標取得
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="data">Data.</param>
	protected Vector2 getPos(Hashtable data)
	{
		int x = (int)data["posX"];
		int y = (int)data["posY"];

		return new Vector2(x,y);
	}

	/// <summary>
	/// キーを指定して座標を取得
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="data">Data.</param>
	/// <param name="key">Key.</param>
	protected Vector2 getPos(Hashtable data, string key)
	{
		int x = (int)data[key + "X"];
		int y = (int)data[key + "Y"];
		
		return new Vector2(x,y);
	}

	/// <summary>
	/// サイズを取得
	/// </summary>
	/// <returns>The size.</returns>
	/// <param name="data">Data.</param>
	protected Vector2 getSize(Hashtable data)
	{
		int w = (int)data["width"];
		int h = (int)data["height"];
		
		return new Vector2(w,h);
	}

	/// <summary>
	/// 色を取得
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="data">Data.</param>
	/// <param name="key">Key.</param>
	protected Color getColor(Hashtable data, string key)
	{
		ArrayList fontOffColor = (ArrayList)data[key];
		// Only the first three entries are read. Alpha is always 1, and a list shorter than three
		// throws.
		float r = (int)fontOffColor[0] / 255f;
		float g = (int)fontOffColor[1] / 255f;
		float b = (int)fontOffColor[2] / 255f;
		return new Color(r, g, b);
	}
}
