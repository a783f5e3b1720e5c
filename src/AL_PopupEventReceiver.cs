/*
 * Relays popup callbacks to the parent transform by calling the method of the same name there
 * through SendMessage. When the receiver has no parent, the message is dropped.
 */
using UnityEngine;

/**
 *  @class AL_PopupEventReceiver
 *  @brief ポップアップのイベントを受け取り、親オブジェクトへ転送します
 */
class  AL_PopupEventReceiver : MonoBehaviour
{
    /* ============================================================== */
	/* members                                                        */
    /* ============================================================== */
    Transform m_trans;
	/* ============================================================== */

    /* ============================================================== */
	/* mono behavior.                                                 */
    /* ============================================================== */
    // Initialize
    void Awake(){
        // Appending the instance ID gives each receiver its own GameObject name.
        base.name = "Receiver:" + base.GetInstanceID();
        m_trans = base.gameObject.transform;
    }
    
    public void onButtonDown(string buttonIndex){
        Transform parent = m_trans.parent;
        if( parent != null ){
            // SendMessage calls onButtonDown on every MonoBehaviour of the parent object. With the
            // default option, Unity logs an error if none of them has that method.
            parent.SendMessage("onButtonDown",buttonIndex);
        }
    }
    
    // url tap
    void onUrlTap(string url){
        Transform parent = m_trans.parent;
        if( parent != null ){
            parent.SendMessage("onUrlTap",url);
        }
    }
    
    // receiver error
    void onReceivedError(string error){
        Transform parent = m_trans.parent;
        if( parent != null ){
            parent.SendMessage("onReceivedError",error);
        }
    }

    // for debug
    void onDebugLog(string log){
        Transform parent = m_trans.parent;
        if( parent != null ){
            parent.SendMessage("onDebugLog",log);
        }
    }
    /* ------------------------------------------------------------- */
}
