/*
 * Forwards static setVisible calls to a Java plugin object on Android. The first call creates a
 * GameObject whose Awake builds that object, and OnDestroy hides and releases it.
 */
using UnityEngine;

public class AL_BlackFade : MonoBehaviour {
	
	private static AL_BlackFade s_instance;
	
	AndroidJavaObject m_blackFade;
	
	void Awake()
	{
		// ブラックアウト.
		m_blackFade = new AndroidJavaObject("net.al.unityPlugin.BlackFade");
	}
	
	void OnDestroy()
	{
		if (m_blackFade != null) {
			m_blackFade.Call("setVisible",false);
			m_blackFade.Dispose();
			m_blackFade = null;
		}
	}
	
	private static AL_BlackFade Instance
	{
		get{
			if(s_instance == null) s_instance = (new GameObject()).AddComponent<AL_BlackFade>();
			return s_instance;
		}
	}
	
	void	setVisibleAtInstance(bool flg)
	{
		m_blackFade.Call("setVisible",flg);
	}
	
	public static void setVisible(bool flg)
	{
		Instance.setVisibleAtInstance(flg);
	}
}
