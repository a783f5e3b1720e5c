using UnityEngine;

/// <summary>
/// 画面ブラックアウト用.
/// </summary>
public class AL_FadeWait : MonoBehaviour
{
	//***************************
	//  static
	//***************************
	
	private static AndroidJavaObject m_fadeWait;
	/// <summary>
	/// Set before the native call and cleared in waitEnd, so it follows what was requested.
	/// </summary>
	public static bool FadeWaitActiveFlg = false;
	public static void waitStart(){
		if( m_fadeWait == null ) {
			// The Java object is created once and reused on every later call.
			m_fadeWait = new AndroidJavaObject( "net.al.unityPlugin.FadeWait" );
		}
		FadeWaitActiveFlg = true;
		m_fadeWait.Call( "begin" );
	}
	
	public static void waitEnd()
	{
		FadeWaitActiveFlg = false;
		// Calling waitEnd before any waitStart only clears the flag.
		if( m_fadeWait != null ){
			m_fadeWait.Call( "end" );
		}	
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
