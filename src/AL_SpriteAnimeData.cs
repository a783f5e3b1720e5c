/*
 * Builds a sprite-animation description from a parsed JSON Hashtable: the type string picks
 * UV_SIMPLE, UV_DETAIL or PNG_SIMPLE, and the matching fields (frame count, timing, UV rectangle,
 * per-frame list) are read into private fields exposed through read-only properties. An optional
 * base path is prefixed to the file name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AL_SpriteAnimeData
{
	public enum TYPE
	{
		UNKNOWN,
		UV_SIMPLE,
		UV_DETAIL,
		PNG_SIMPLE
	}
	
	
	/// <summary>
	/// Stays UNKNOWN when the type string matches none of the three names.
	/// </summary>
	TYPE m_type;
	string m_fileName = string.Empty;
	string m_basePath = string.Empty;
	int m_imageCount;
	int m_time;
	/// <summary>
	/// The GameObject passed in, or a new empty one created by the other constructors.
	/// </summary>
	public GameObject m_obj;
	Vector2 m_startUV = new Vector2(0, 0);
	Vector2 m_uvSize = new Vector2(0, 0);
	
	List<Hashtable> m_data = new List<Hashtable>();
	

	/// <summary>
	/// Takes the type from the "Type" key; the other overloads receive it as an argument.
	/// </summary>
	public AL_SpriteAnimeData(Hashtable json)
	{
		GameObject obj = new GameObject();
		string type = (string)json["Type"];
		
        AL_SpriteAnimeDataInit(obj, json, type);
	}


    public AL_SpriteAnimeData(Hashtable json, string type)
    {
        GameObject obj = new GameObject();
       
        AL_SpriteAnimeDataInit(obj, json, type);
    }
    public AL_SpriteAnimeData(Hashtable json, string type,string basePath)
    {
        m_basePath = basePath;
        GameObject obj = new GameObject();

        AL_SpriteAnimeDataInit(obj, json, type);
    }
    public AL_SpriteAnimeData(GameObject obj,Hashtable json, string type, string basePath)
    {
        m_basePath = basePath;
        AL_SpriteAnimeDataInit(obj, json, type);
    }

  
    /// <summary>
    /// Values are unboxed with (int) or (string), so each read key must hold exactly that boxed
    /// type or the cast throws.
    /// </summary>
    public void AL_SpriteAnimeDataInit(GameObject obj, Hashtable json, string type)
    {
		m_obj = obj;
        // Setup parameter.
        if (type.CompareTo("UvSimple") == 0)
        {
            m_type = TYPE.UV_SIMPLE;
            m_time = (int)json["time"];
            m_imageCount = (int)json["imageCount"];
			setUVAnimeProparty(json);
        }
        else if (type.CompareTo("UvDetail") == 0)
        {
            m_type = TYPE.UV_DETAIL;
			setUVAnimeProparty(json);
			// For UvDetail, time stays 0; each frame's index and time are stored as strings in new
			// Hashtables.
			ArrayList detail = (ArrayList)json["data"];
            int loopNum = detail.Count;
            for (int idx = 0; idx < loopNum; ++idx)
            {
				Hashtable org = (Hashtable)detail[idx];
				Hashtable hash = new Hashtable();
				hash.Add("index", string.Format("{0}", (int)org["index"]));
				hash.Add("time", string.Format("{0}", (int)org["time"]));
				// Frame count is one past the highest index: indices 0, 3 and 1 give 4.
				m_imageCount = Mathf.Max(m_imageCount, (int)org["index"] + 1);

                m_data.Add(hash);
			}
        }
        else if (type.CompareTo("PngSimple") == 0)
        {
            m_type = TYPE.PNG_SIMPLE;
            m_time = (int)json["time"];
			m_imageCount = (int)json["imageCount"];
		}
        
        
        // Append file name
        if (AL_json.ContainsKey(json, "fileName", false))
        {
            m_fileName = m_basePath + (string)json["fileName"];
        }
    }
	
	void setUVAnimeProparty(Hashtable json)
	{
		m_startUV.x = (int)json["UV_X"];
		m_startUV.y = (int)json["UV_Y"];
		m_uvSize.x = (int)json["UV_W"];
		m_uvSize.y = (int)json["UV_H"];
	}	
	
	public TYPE type
	{
		get { return m_type; }
	}
	
	public string fileName
	{
		get { return m_fileName; }
	}
	
	public int imageCount
	{
		get { return m_imageCount; }
	}
	
	public Vector2 startUV
	{
		get { return m_startUV; }
	}

	public Vector2 uvSize
	{
		get { return m_uvSize; }
	}
	
	public int time
	{
		get { return m_time; }
	}
	
	public List<Hashtable> data
	{
		get { return m_data; }
	}	
}
