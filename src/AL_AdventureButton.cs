/*
 * Wires a clickable button to a callback chosen at runtime. The owner sets a target GameObject and
 * a method name, and a click sends that method, through SendMessage, the name of the child
 * UIImageButton's GameObject. If a child AL_UISpriteAnime exists, the click plays it first and
 * OnAnimeEnd sends the message when it finishes; otherwise the message goes out at once. Press and
 * release swap the optional AlreadyIcon sprite and set the child text view to the on or off color.
 * The save key, flags, text and effect key are only stored here for other code to read.
 */
using UnityEngine;

//////////////////////////////
// アドベンチャー・ゲーム　ボタン
//
// SINCE 2013.12.20
//
//////////////////////////////
public class AL_AdventureButton : MonoBehaviour {
    //--------------------------------
    // フィールド
    //--------------------------------
    GameObject m_callBackObject;
    /// <summary>
    /// Method name passed to SendMessage; it stays empty until the owner assigns CallBackMethod.
    /// </summary>
    string m_callBackMethod = string.Empty;
    //アプデ通知のため追加 2016/08/09
    Color m_textOnColor;
    Color m_textOffColor;
    /// <summary>
    /// Holds the collider size saved by the last setHitTest(false). It starts at zero, so enabling
    /// only restores a real size after a disable call has saved one.
    /// </summary>
    Vector3 m_size = Vector3.zero;

    // button情報
    string m_saveKey;
    bool m_ticket;
    bool m_choice;
    string m_text;
    string m_textEvent;
    string m_effKey;

    public GameObject CallBackObject {
        set { this.m_callBackObject = value; }
    }

    public string CallBackMethod {
        set { this.m_callBackMethod = value; }
    }

    //アプデ通知のため追加 2016/08/09
    public UnityEngine.Color TextOnColor {
        get { return m_textOnColor; }
        set { this.m_textOnColor = value; }
    }

    public UnityEngine.Color TextOffColor {
        get { return m_textOffColor; }
        set { this.m_textOffColor = value; }
    }

    public string SaveKey {
        get { return m_saveKey; }
        set { this.m_saveKey = value; }
    }

    public bool Ticket {
        get { return m_ticket; }
        set { this.m_ticket = value; }
    }

    public bool Choice {
        get { return m_choice; }
        set { this.m_choice = value; }
    }

    public string Text {
        get { return m_text; }
        set { this.m_text = value; }
    }

    public string TextEvent {
        get { return m_textEvent; }
        set { this.m_textEvent = value; }
    }

    public string EffKey {
        get { return m_effKey; }
        set { this.m_effKey = value; }
    }

    /// <summary>
    /// Turns clicking off by saving the first child BoxCollider's size and shrinking it to zero,
    /// and back on by restoring the saved size; calls are expected to alternate false then true.
    /// </summary>
    public void setHitTest(bool flg) {
        BoxCollider collider = gameObject.GetComponentInChildren<BoxCollider>();

        if (flg == true) {
            collider.size = m_size;
        } else {
            m_size = collider.size;
            collider.size = Vector3.zero;
        }
    }

    //--------------------------------
    // コールバック関数
    //--------------------------------
    void onButtonClick() {
        // When an animation is present, the callback waits until the animation reports its end
        // through OnAnimeEnd.
        AL_UISpriteAnime compo = this.gameObject.GetComponentInChildren<AL_UISpriteAnime>();
        if (compo != null) {
            compo.OnAnimeEnd = this.OnAnimeEnd;
            compo.play();
        } else {
            UIImageButton btn = this.gameObject.GetComponentInChildren<UIImageButton>();
            m_callBackObject.SendMessage(m_callBackMethod, btn.gameObject.name);
        }
    }

    void onButtonPress() {
        // The icon is optional and skipped if absent, but an AL_TextView child is expected,
        // because its color is set unconditionally on every press and release.
        Transform alreadyIcon = this.gameObject.transform.FindChild("AlreadyIcon");
        if (alreadyIcon != null) {
            GameObject alreadyIconObj = alreadyIcon.gameObject;
            UISprite alreadyIconSprite = alreadyIconObj.GetComponent<UISprite>();
            alreadyIconSprite.spriteName = "AlreadyIconON";
        }

        // 色の変更　アプデ通知追加のため 2016/08/09
        AL_TextView textView = this.gameObject.GetComponentInChildren<AL_TextView>();
        textView.setBaseColor(m_textOnColor);
    }

    void onButtonRelease() {
        Transform alreadyIcon = this.gameObject.transform.FindChild("AlreadyIcon");
        if (alreadyIcon != null) {
            GameObject alreadyIconObj = alreadyIcon.gameObject;
            UISprite alreadyIconSprite = alreadyIconObj.GetComponent<UISprite>();
            alreadyIconSprite.spriteName = "AlreadyIconOFF";
        }

        // 色の変更　アプデ通知追加のため 2016/08/09
        AL_TextView textView = this.gameObject.GetComponentInChildren<AL_TextView>();
        textView.setBaseColor(m_textOffColor);
    }

    /// <summary>
    /// Called back by the animation when playback ends; it sends no message if no callback object
    /// has been set.
    /// </summary>
    void OnAnimeEnd(AL_UISpriteAnime anime) {
        UIImageButton btn = this.gameObject.GetComponentInChildren<UIImageButton>();
        if (m_callBackObject != null) {
            m_callBackObject.SendMessage(m_callBackMethod, btn.gameObject.name);
        }
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    void OnDestroy() {
        this.m_callBackObject = null;
    }

}
