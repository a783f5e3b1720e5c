/*
 * A singleton created lazily and kept across scene loads, whose handler is set as a font's texture
 * rebuild callback. A rebuild sets the count to 1, the next Update lowers it to 0, and sleep
 * reports true while it is nonzero.
 */
using UnityEngine;

public class FontTextureRebuildChecker : MonoBehaviour
{
	private int m_sleepCount;
	
	public FontTextureRebuildChecker()
	{}
	
	private static FontTextureRebuildChecker s_instance=null;
	
    void onTextureRebuild()
	{
		Debug.Log("onTextureRebuild");
		m_sleepCount=1;	
	}
	
	void Update()
	{
		if(m_sleepCount>0)
		{
			m_sleepCount--;
		}
	}

	public static bool sleep
	{
		get
		{
			return ((instance.m_sleepCount!=0)?true:false);
		}
	}

	public static void setCallBackMesh(TextMesh textMesh)
	{
		if(textMesh==null)
		{
			return ;
		}
		
		// Assigning replaces any callback this font had, so the font keeps only this handler.
		textMesh.font.textureRebuildCallback = instance.onTextureRebuild;
		
	}
	
	
	private static FontTextureRebuildChecker instance
	{
		get
		{
			if(s_instance==null)
			{
				s_instance = new GameObject("FontTextureRebuildChecker").AddComponent<FontTextureRebuildChecker>();
				GameObject.DontDestroyOnLoad(s_instance.gameObject);
			}
			return s_instance;
		}
	}
	
	private static void destroyInstance()
	{
		if(s_instance!=null)
		{
			GameObject.Destroy(s_instance.gameObject);
			s_instance=null;
		}
	}
}
