/*
 * Draws one shop tab as a child NGUI sprite and keeps its picture in step with press, selection
 * and type. Press and release messages set a dirty flag, which Update consumes to choose the push,
 * on or off sprite. A click raises OnPressed, and selecting a tab disables its collider.
 */
using UnityEngine;

public class AL_ShopTabButton : MonoBehaviour
{
	public enum TYPE
	{
		JEWEL,// 宝石
		TICKET,// チケット
		COIN,// コイン
		CLOSET,// アバターtab
		AVATAR,// アバター
		ITEM,// アイテム
	};
	public delegate void pressedFunc(AL_ShopTabButton obj);
	
	public pressedFunc OnPressed;
	
	TYPE m_type;
	bool m_select;
	
	UISprite m_spriteButton;
	GameObject m_buttonObj;
	bool m_press;
	
	bool m_update = true;
	
	// Use this for initialization
	void Awake ()
	{
		m_spriteButton = new GameObject("button").AddComponent<UISprite>();
		m_spriteButton.transform.parent = this.gameObject.transform;
		m_spriteButton.pivot = UIWidget.Pivot.TopLeft;
		m_spriteButton.atlas = AL_ShopTabAtlas.atlas;
		// Awake runs before the type property can be set, so this first name uses the default
		// JEWEL. Update replaces it once setting type marks the sprite dirty.
		m_spriteButton.spriteName = AL_ShopTabAtlas.spriteName(m_type, false);
		
		// ボタンコンポーネント付加.
		m_buttonObj = AL_RoomManager.addButtonComponentInChild(m_spriteButton.gameObject, this.gameObject, "OnClick");
		
		// Push.
		UIButtonMessage btnMessage = m_buttonObj.AddComponent<UIButtonMessage>();
		btnMessage.trigger = UIButtonMessage.Trigger.OnPress;
		btnMessage.target = this.gameObject;
		btnMessage.functionName = "OnPress";
		
		// Press cancel.
		UIButtonMessage btnMessage2 = m_buttonObj.AddComponent<UIButtonMessage>();
		btnMessage2.trigger = UIButtonMessage.Trigger.OnRelease;
		btnMessage2.target = this.gameObject;
		btnMessage2.functionName = "OnRelease";
	}
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_update) {
			// ボタン画像.
			if (m_press) {
				m_spriteButton.spriteName = AL_ShopTabAtlas.pushSpriteName(m_type);
			} else {
				m_spriteButton.spriteName = AL_ShopTabAtlas.spriteName(m_type, m_select );
			}
		
			m_spriteButton.MakePixelPerfect();
			
			m_update = false;
		}
	}
	
	void OnPress()
	{
		m_press = true;
		m_update = true;
	}
	void OnRelease()
	{
		m_press = false;
		m_update = true;
	}
	void OnClick()
	{
		if (OnPressed != null) {
			OnPressed(this);
		}
	}
	
	public bool select
	{
		get { return m_select; }
		set {
			// Relies on a BoxCollider on the button object; with it disabled, the selected tab
			// takes no more touches.
			m_select = value;
			m_update = true;
			
			// 非選択時はタッチ出来ないようにする.
			m_buttonObj.GetComponent<BoxCollider>().enabled = !m_select;
		}
		
	}
	public TYPE type
	{
	    set { 
			m_type = value; 
			m_update = true;
		}		
		get { return m_type; }
	}
}
