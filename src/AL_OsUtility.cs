/*
 * A lazily created singleton component that owns an AL_AndroidService and passes results on
 * through public delegates. getUUID fetches the Android ID and hands it to onReturn, and onMemorys
 * hands its string to onMemory. Each relay does nothing when its delegate is unset.
 */
using UnityEngine;

public class AL_OsUtility : MonoBehaviour
{
    public delegate void resultFunc(string uu);  // 戻り型 voidで引数が(string型) 
    public resultFunc onReturn;
    public resultFunc onMemory;
	
	private AL_AndroidService m_androidService = null;

    private static AL_OsUtility instance = null;

    public static AL_OsUtility Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.Log("OsUtilityInit");
                
                // AddComponent runs Awake at once, so the Android service already exists when this
                // getter returns.
                instance = new GameObject ("AL_OsUtility").AddComponent<AL_OsUtility> ();
            }
            return instance;
        }

    }
    
    void Awake()
    {
		m_androidService = new AL_AndroidService();
    }

    void onSend(string str)
    {
        if (onReturn != null)
        {
            onReturn(str);
        }
    }

    void onMemorys(string str)
    {
        if (onMemory != null)
        {
            onMemory(str);
        }

    }

    public void getUUID1()
    {
    }
    

    public void getUUID()
    {
        onSend(m_androidService.getAndroidID());
    }

    public void getMEMORY()
    {
    }

	public void release()
	{
	}

	/**
	 *  @brief AndroidServiceを取得する
	 *
	 */
	public AL_AndroidService getAndroidService()
	{
		return m_androidService;
	}
}
