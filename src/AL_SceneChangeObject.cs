/*
 * Drives a native Android scene-change overlay: init creates the plugin object with a white colour
 * and registers the Unity object and callback names for fade ends. open and close then request
 * fade-in or fade-out, optionally over a rectangle. init must run before open or close.
 */
using UnityEngine;

public class AL_SceneChangeObject : MonoBehaviour
{
	UnityEngine.AndroidJavaObject m_sceneChangeView = null;
	string m_objectName  = string.Empty;

	/// <summary>
	/// Splits a 0xRRGGBB int into 8-bit channels, e.g. 0xffffff gives 255, 255, 255 and then 1.0,
	/// 1.0, 1.0.
	/// </summary>
	static private float[] toColor(int color)
	{
		int r = (color >> 16) & 0xff;
		int g = (color >>  8) & 0xff;
		int b = (color >>  0) & 0xff;
		
		return toColor( r, g, b );
	}
	static private float[] toColor(int r, int g, int b)
	{
		return new float[] {
			((float)r / 255.0f),
			((float)g / 255.0f),
			((float)b / 255.0f)
		};
	}


	public void init (string objectName)
	{
		m_objectName = objectName;
		m_sceneChangeView = new AndroidJavaObject("net.al.unityPlugin.SceneChange");
		float[] rgbF = toColor(0xffffff);
		m_sceneChangeView.Call( "init",AL_Screen.screenScale, rgbF);
		m_sceneChangeView.Call( "setCallBack", objectName, "sceneChangeProcessOpenEnd" , "sceneChangeProcessCloseEnd" );
	}

	// Update is called once per frame
	void Update ()
	{
	}


	public void open(int time)
	{
		m_sceneChangeView.Call("fadeIn", time);
	}
	public void close(int time)
	{
		m_sceneChangeView.Call("fadeOut", time);
	}
	/// <summary>
	/// Starts from {x, y, width, height} = {0, 0, 720, 1280}; tab takes 112 off the height and
	/// header moves y down 92 and takes 92 off the height. With both set this gives {0, 92, 720,
	/// 1076}.
	/// </summary>
	public void close(int time, bool tab, bool header)
	{
		int[] rect = {0, 0, 720, 1280};
		if(tab)
		{
			rect[3] -= 112; 
		}
		if(header)
		{
			rect[1] += 92;
			rect[3] -= 92;
		}

		m_sceneChangeView.Call("fadeOut", time, rect);
	}

	public void close(int time, Rect rect)
	{
		// Float fields are truncated toward zero by the int casts, e.g. 10.9 becomes 10.
		int[] rect2 = {(int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height};
		
		m_sceneChangeView.Call("fadeOut", time, rect2);
	}

	void OnDestroy()
	{
		if( m_sceneChangeView != null ){
			m_sceneChangeView.Dispose();
			m_sceneChangeView = null;
		}
	}

	void Start ()
	{

	}
}
