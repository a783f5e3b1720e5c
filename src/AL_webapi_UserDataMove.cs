/*
 * Forwards a finished web API work item to the registered room and wallet delegates, then to the
 * work's own delegate, passing whether resource list files exist.
 */
using UnityEngine;

public class AL_webapi_UserDataMove : MonoBehaviour {
	bool CallDelegateFlag = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// delegateへの反映
	public void CallDelegate_Complete(int e, AL_webapi.Work s) {
		AL_FileManager.SaveTextDebug_normal_Api("CallDelegate :   CallDelegate START"+e);

		bool downloadFlag = false;
		// Any file under resource_list marks that resources must be downloaded.
		string[] deleteFile = AL_FileManager.GetFiles ("resource_list");
		if (deleteFile != null && deleteFile.Length > 0) {
			downloadFlag=true;
		}
		// Ends the wait overlay before any delegate runs.
		AL_FadeWait.waitEnd ();
		if (m_delegate_room != null) {
			AL_FileManager.SaveTextDebug_normal_Api("CallDelegate :   m_delegate_room errcode:"+e);
			m_delegate_room.Complete (e, s, downloadFlag);
		}
		if (m_delegate_wallet != null) {
			AL_FileManager.SaveTextDebug_normal_Api("CallDelegate :   m_delegate_wallet errcode:"+e);
			m_delegate_wallet.Complete (e, s, downloadFlag);
		}
		if(s.m_delegate != null) {
			AL_FileManager.SaveTextDebug_normal_Api("CallDelegate :   CallDelegate OK errcode:"+e);
			s.m_delegate.Complete(e, s, downloadFlag);
			// After the work's own delegate runs, a pending download sends the game to the
			// revision check scene, except for the INIT_GAME call.
			if(downloadFlag && s.type != AL_webapi_url.TYPE.INIT_GAME){
				AL_SceneManager.Instance.nextScene("Scene_StartRoomCheckRevision");
			}
		}else{
			AL_FileManager.SaveTextDebug_normal_Api("CallDelegate :   CallDelegate NG");
		}
	}


	private AL_webapi_UserDataDelegate m_delegate_room;
	private AL_webapi_UserDataDelegate m_delegate_wallet;
	
	public void setDelegate_room(AL_webapi_UserDataDelegate d){
		m_delegate_room = d;
	}
	public AL_webapi_UserDataDelegate getDelegate_room(){
		return m_delegate_room;
	}
	public void setDelegate_wallet(AL_webapi_UserDataDelegate d){
		m_delegate_wallet = d;
	}
	public AL_webapi_UserDataDelegate getDelegate_wallet(){
		return m_delegate_wallet;
	}
}
