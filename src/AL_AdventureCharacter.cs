/*
 * Keeps the body, eye and mouth GameObjects that make up an adventure character and layers them by
 * depth. Assigning a part sets the z position of its AL_AdventureObj: 2 for the body and 1 for the
 * eyes and mouth. The character owns these parts and destroys each one still set when it is itself
 * destroyed.
 */
using UnityEngine;

//////////////////////////////
// アドベンチャー・ゲーム
//   表示オブジェクト拡張　
//   キャラ基本クラス
//
// SINCE 2013.09.28
//
//////////////////////////////
public class AL_AdventureCharacter : AL_AdventureObj {

    //----------------
    // フィールド
    //----------------
    GameObject m_bodyObj;
    GameObject m_eyeObj;
    GameObject m_mouthObj;

    //----------------
    // コールバック関数等
    //----------------
    void OnDestroy() {
        if (m_bodyObj != null) { GameObject.Destroy(m_bodyObj); }
        if (m_eyeObj != null) { GameObject.Destroy(m_eyeObj); }
        if (m_mouthObj != null) { GameObject.Destroy(m_mouthObj); }
        m_bodyObj = null;
        m_eyeObj = null;
        m_mouthObj = null;
    }

    //public methods

    public GameObject BodyObject {
        get { return m_bodyObj; }
        set {
            this.m_bodyObj = value;
            // A null body is accepted and only clears the reference.
            if (this.m_bodyObj == null) { return; }
            AL_AdventureObj baseObj = this.m_bodyObj.GetComponent<AL_AdventureObj>();
            AL_AdventureCharacter charBase = this.gameObject.GetComponent<AL_AdventureCharacter>();
            baseObj.setPosZ(2f);
        }
    }

    public GameObject EyeObj {
        get { return m_eyeObj; }
        set {
            // Unlike the body setter, this has no null check, so the value must be non-null and
            // carry an AL_AdventureObj component; the same holds for MouthObj.
            this.m_eyeObj = value;
            AL_AdventureCharacter charBase = this.gameObject.GetComponent<AL_AdventureCharacter>();
            AL_AdventureObj eyeBase = this.m_eyeObj.GetComponent<AL_AdventureObj>();
            eyeBase.setPosZ(1f);
        }
    }

    public GameObject MouthObj {
        get { return m_mouthObj; }
        set {
            this.m_mouthObj = value;
            AL_AdventureCharacter charBase = this.gameObject.GetComponent<AL_AdventureCharacter>();
            AL_AdventureObj mouthBase = this.m_mouthObj.GetComponent<AL_AdventureObj>();
            mouthBase.setPosZ(1f);
        }
    }

    // 更新関数
    public new void Update() {
        base.Update();
    }

}
