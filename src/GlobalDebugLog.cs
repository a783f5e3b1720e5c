/*
 * Lazily created logging component that survives scene loads through DontDestroyOnLoad. Instance
 * builds a GameObject named GlobalDebugLog on first access, and OnApplicationQuit clears the
 * static reference. Callers use log and error; the two-argument log passes only the text on to the
 * one-argument form.
 */
using UnityEngine;

public class GlobalDebugLog : MonoBehaviour
{
	private static GlobalDebugLog instance;
    public bool DrawFlg;
    public bool globalDrawFlg = true;
	private string logText = string.Empty;
	private Vector2 scrollPosition = new Vector2(0,0);
	
	public static GlobalDebugLog Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("GlobalDebugLog").AddComponent<GlobalDebugLog>();
            }
			
            return instance;
        }
    }
	
    void Awake()
    {
       	DontDestroyOnLoad(this);
    }
	
	
	
	
	public void OnApplicationQuit(){
		instance = null;
	}
	
	public void log(string text , bool normalLogflg){
		log (text);
	}

	public void error(string text)
	{
	}
	public void error(string text, bool flg)
	{
	}
	public void log(string text)
	{
	}
}
