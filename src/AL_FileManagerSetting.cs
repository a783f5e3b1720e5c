/*
 * Lazily built singleton holding three switches chosen once from Debug.isDebugBuild: debug builds
 * turn off the byte transform and name hashing and turn on debug file output, other builds do the
 * reverse.
 */
using UnityEngine;




public class AL_FileManagerSetting {


	private static	AL_FileManagerSetting		s_instance = null;

	private			bool						m_Difficult_ON = false;
	private			bool						m_Hash_ON = false;
	private			bool						m_fileout_ON = false;



	public 	AL_FileManagerSetting()
	{
		// AL_FileManager copies these values into its own static fields, so they stay fixed for
		// the run.
		if(Debug.isDebugBuild)
		{
			m_Difficult_ON = false;
			m_Hash_ON = false;
			m_fileout_ON = true;
		}else
		{
			m_Difficult_ON = true;
			m_Hash_ON = true;
			m_fileout_ON = false;
		}
	}	









	private static AL_FileManagerSetting Instance {
		get {
			if( s_instance == null ) {
				
				s_instance = new AL_FileManagerSetting();
			}
			return s_instance;
		}
	}



	public static bool Difficult_ON{
		get{
			return Instance.m_Difficult_ON;
		}
	}


	/// <summary>
	/// パスをハッシュ化する
	/// </summary>
	/// <value><c>true</c> if has H_ on; otherwise, <c>false</c>.</value>
	public static bool Hash_ON{
		get{
			return Instance.m_Hash_ON;
		}
	}



	public static bool fileout_ON{
		get{
			return Instance.m_fileout_ON;
		}
	}
}
