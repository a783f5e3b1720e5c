using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シーン遷移管理. Fades out through AL_SceneChangeObject, loads the next scene, and fades in
/// when the new room calls open. Keeps the back history and the data one scene hands to the next;
/// the data outlive scene loads, so callers clear their own keys.
/// </summary>
public class AL_SceneManager : MonoBehaviour
{
	public enum eCONFIG_TYPE
	{
		CONFIG_ROOM_TYPE_ADV	= 0,	// ストーリーから（音量と文字速度のみ）
		CONFIG_ROOM_TYPE_SIMPLE	= 0,
		CONFIG_ROOM_TYPE_NORMAL,
	}

	public enum eCONFIG_KIYAKU_TYPE
	{
		CONFIG_KIYAKU_TYPE_KIYAKU,
		CONFIG_KIYAKU_ROOM_TYPE_COPY,
	}

	public enum eLACK_ALERT_TYPE
	{
		COIN,
		TICKET,
	}

	const int FADE_TIME = 300;	// ms

	/// <summary>
	/// True from nextScene until the next room's fade-in has ended.
	/// </summary>
	public static bool FadeActiveFlg = false;

	class SceneEntry
	{
		public string name;
		public Hashtable saveData = null;
		public SceneEntry(string sceneName) { name = sceneName; }
	}

	static AL_SceneManager s_instance = null;

	AL_SceneChangeObject	m_sceneChange;
	// The first scene is loaded by the player, not by nextScene, so its name is unknown.
	SceneEntry				m_nowScene		= new SceneEntry(string.Empty);
	List<SceneEntry>		m_sceneList		= new List<SceneEntry>();
	string					m_loadSceneName	= null;	// 暗転後に読むシーン
	Hashtable				m_nextSceneData	= new Hashtable();

	public static AL_SceneManager Instance
	{
		get{
			if(s_instance == null){
				GameObject obj = new GameObject("AL_SceneManager");
				DontDestroyOnLoad(obj);
				s_instance = obj.AddComponent<AL_SceneManager>();
			}
			return s_instance;
		}
	}

	void Awake()
	{
		m_sceneChange = gameObject.AddComponent<AL_SceneChangeObject>();
		m_sceneChange.init(gameObject.name);
	}

	//------------------------------------------------------------
	// 遷移
	//------------------------------------------------------------
	public void nextScene(string sceneName)
	{
		nextScene(sceneName, true);
	}

	/// <summary>
	/// addList false leaves the history as it is, so backScene from the next scene skips this one.
	/// </summary>
	public void nextScene(string sceneName, bool addList)
	{
		// A second request before the first has loaded (a duplicated reply) is dropped.
		if(m_loadSceneName != null){
			Debug.LogWarning("AL_SceneManager.nextScene " + sceneName + " ignored, loading " + m_loadSceneName);
			return;
		}
		if(addList && m_nowScene.name.Length > 0){
			m_sceneList.Add(m_nowScene);
		}
		m_nowScene = new SceneEntry(sceneName);
		changeScene(sceneName);
	}

	public void backScene()
	{
		if(m_loadSceneName != null || m_sceneList.Count == 0){
			return;
		}
		m_nowScene = m_sceneList[m_sceneList.Count - 1];
		m_sceneList.RemoveAt(m_sceneList.Count - 1);
		changeScene(m_nowScene.name);
	}

	/// <summary>
	/// The scene backScene goes to, or an empty string.
	/// </summary>
	public string getBackScene()
	{
		if(m_sceneList.Count == 0){
			return string.Empty;
		}
		return m_sceneList[m_sceneList.Count - 1].name;
	}

	/// <summary>
	/// The scene loaded last by nextScene or backScene.
	/// </summary>
	public string nowSceneName
	{
		get{ return m_nowScene.name; }
	}

	public string getPrevSceneName()
	{
		return getBackScene();
	}

	public void clearSceneList()
	{
		m_sceneList.Clear();
	}

	void changeScene(string sceneName)
	{
		m_loadSceneName = sceneName;
		FadeActiveFlg = true;
		m_sceneChange.close(FADE_TIME);
	}

	public void open()
	{
		open(FADE_TIME);
	}

	public void open(int time)
	{
		FadeActiveFlg = true;
		m_sceneChange.open(time);
	}

	// プラグインからのコールバック
	void sceneChangeProcessCloseEnd(string message)
	{
		string sceneName = m_loadSceneName;
		m_loadSceneName = null;
		if(sceneName != null){
			Application.LoadLevel(sceneName);
		}
	}

	void sceneChangeProcessOpenEnd(string message)
	{
		// A fade-in that ends after the next fade-out began leaves the flag on.
		if(m_loadSceneName == null){
			FadeActiveFlg = false;
		}
	}

	//------------------------------------------------------------
	// シーン間データ
	//------------------------------------------------------------
	public Hashtable NextSceneData
	{
		get{ return m_nextSceneData; }
	}

	public void setSceneData(string key, object data)
	{
		m_nextSceneData[key] = data;
	}

	/// <summary>
	/// null when the key is absent.
	/// </summary>
	public object getNextSceneData(string key)
	{
		return m_nextSceneData[key];
	}

	/// <summary>
	/// The value as an int (ints and enums), -1 when the key is absent.
	/// </summary>
	public int getNextSceneDataNum(string key)
	{
		object data = m_nextSceneData[key];
		if(data == null){
			return -1;
		}
		return System.Convert.ToInt32(data);
	}

	public void clearSceneData(string key)
	{
		m_nextSceneData.Remove(key);
	}

	/// <summary>
	/// Data the current scene keeps for itself; it comes back when backScene returns here.
	/// </summary>
	public Hashtable getSceneSaveData()
	{
		return m_nowScene.saveData;
	}

	public void setSceneSaveData(Hashtable data)
	{
		m_nowScene.saveData = data;
	}
}
