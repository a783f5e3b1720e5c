/*
 * Wraps a Java-side service object for Unity on Android. The constructor creates it by class name,
 * the finalizer disposes it, and getAndroidID forwards one call to it and returns the resulting
 * string.
 */
using UnityEngine;

/**
 *  @class AL_AndroidService
 *  @brief アンドロイドのサービスクラスです
 */
public class AL_AndroidService
{
    /* ==============================================================*/
    /* params.                                                       */
    /* ==============================================================*/
	private AndroidJavaObject m_servicePlugin = null;
	/* ------------------------------------------------------------- */

	/* ==============================================================*/
	/* mono behavior.                                                */
	/* ==============================================================*/
	public AL_AndroidService()
	{
		// Creating the AndroidJavaObject runs the Java class's no-argument constructor, which
		// needs an Android player with that class available.
		m_servicePlugin = new AndroidJavaObject("com.service.AndroidServicePlugin");
	}

	// Destructor
	~AL_AndroidService()
	{
		if(m_servicePlugin != null){
			m_servicePlugin.Dispose();
			m_servicePlugin = null;
		}
	}
	/* ------------------------------------------------------------- */
	
	/* ==============================================================*/
	/* public functions.                                             */
	/* ==============================================================*/	
	/**
	 *  @fn getAndroidID
	 *  @brief androidIDを返す
	 *  @details Android端末のAndroidIDを返す
	 *  
	 *  @return string
	 */
	public string getAndroidID()
	{
		// Stays null when there is no plugin object, so callers must be ready for a null ID.
		string ret = null;

		if(m_servicePlugin != null){
			ret = m_servicePlugin.Call<string>("getAndroidID");
		}
		
		return ret;
	}
	/* ------------------------------------------------------------- */
}
