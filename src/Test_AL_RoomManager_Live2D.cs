using UnityEngine;

/// <summary>
/// Test room whose lifecycle methods do nothing; only its screens manager field is created.
/// </summary>
public class Test_AL_RoomManager_Live2D : AL_RoomManager {
	
	GameObject m_live2D;
	public GameObject m_cameraObj;
	public GameObject m_panel;
	GameObject m_sprite;

	private AL_MultipleScreensManager m_multiScreensManager = new AL_MultipleScreensManager();

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnDestroy(){
	}
	
}
