/*
 * Adds equip controls to the inherited detail view: a wear button, a remove button at the same
 * spot, and a "wearing" badge. The badge's enabled flag is the worn state that the wearing
 * property reads and writes. Every frame Update uses that state to decide which button is visible
 * and clickable. Button clicks play the OK sound and then call delegates that the owner assigns.
 */
using UnityEngine;

public class AL_AvatarDetailView : AL_DetailView {
	UISprite m_spriteWearButton;
	UISprite m_spriteWearing;

	UISprite m_spriteRemoveButton;

	//ButtonCallback はdlg側で管理する
	public pressedFunc OnWearPressed;
	public pressedFunc OnRemovePressed;

	bool m_replaceEquipDiable;
	bool m_wearButtonEnable = true;

	protected override void Awake () {
		base.Awake ();

		//装備ボタン
		m_spriteWearButton = addWearButton(new Vector3 (194, -660, -5), "OnWearClick");
		m_spriteRemoveButton = addRemoveButton(new Vector3 (194, -660, -5), "OnRemoveClick");

		//装備中表示
		GameObject atlas_obj = AL_RoomManager.createAtlas(atlas.spriteMaterial.mainTexture);
		atlas_obj.hideFlags = HideFlags.HideInHierarchy;
		UIAtlas tmp_atlas = atlas_obj.GetComponent<UIAtlas>();
		atlas_obj.transform.parent = m_trans;
		atlas_obj.transform.localPosition = Vector3.zero;
		atlas_obj.transform.localScale = Vector3.zero;
		
		UIAtlas.Sprite wearing_sprite = tmp_atlas.addSprite("wearing", new Rect(918, 918, 106, 106));
		GameObject wearing_obj = new GameObject("wearingObj");
		wearing_obj.transform.parent = m_trans;
		wearing_obj.transform.localPosition = new Vector3(41, -106, -30);
		
		m_spriteWearing = wearing_obj.AddComponent<UISprite>();
		m_spriteWearing.pivot = UIWidget.Pivot.TopLeft;
		m_spriteWearing.atlas = tmp_atlas;
		m_spriteWearing.spriteName = wearing_sprite.name;
		m_spriteWearing.depth = 15;

		// The badge starts hidden, so wearing reads false and Update shows the wear button until
		// the owner sets wearing.
		m_spriteWearing.enabled = false;
	}

	// Use this for initialization
	void Start () {
		m_spriteWearButton.MakePixelPerfect();
		m_spriteWearing.MakePixelPerfect();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();
		// The wearing badge drives the button swap every frame; while not worn, the wear button
		// follows wearButtonEnable.
		if (wearing) {
			m_spriteWearButton.enabled = false;
			m_spriteWearButton.GetComponentInChildren<BoxCollider>().enabled = false;

			m_spriteRemoveButton.enabled = true;
			// While replacing is disabled, the remove button is only flagged as disabled through
			// its UIImageButton and its collider is left as it is; otherwise the collider is
			// re-enabled every frame.
			if (m_replaceEquipDiable) {
				UIImageButton tmpScript = m_spriteRemoveButton.GetComponentInChildren<UIImageButton>();
				tmpScript.disable = m_replaceEquipDiable;
			} else {
				m_spriteRemoveButton.GetComponentInChildren<BoxCollider>().enabled = true;
			}
		} else {
			m_spriteWearButton.enabled = m_wearButtonEnable;
			m_spriteWearButton.GetComponentInChildren<BoxCollider>().enabled = m_wearButtonEnable;

			m_spriteRemoveButton.enabled = false;
			m_spriteRemoveButton.GetComponentInChildren<BoxCollider>().enabled = false;
		}
	}

	private void OnWearClick() {
		AL_SoundManager.Instance.playOK();
		// The delegates may be unassigned; in that case a click only plays the sound.
		if (OnWearPressed != null) {
			OnWearPressed();
		}
	}

	private void OnRemoveClick() {
		AL_SoundManager.Instance.playOK();
		if (OnRemovePressed != null) {
			OnRemovePressed();
		}
	}

	//外部から任意に変更
	public bool wearButtonEnable {
		// This takes effect at once, but Update rewrites the button every frame; the stored flag
		// is what Update applies, and only while the item is not worn.
		set {
			m_wearButtonEnable = value;
			m_spriteWearButton.enabled = value;
			m_spriteWearButton.GetComponentInChildren<BoxCollider>().enabled = value;
		}
	}

	/// <summary>
	/// There is no separate field: the badge sprite's enabled flag is the state itself.
	/// </summary>
	public bool wearing {
		get {
			return m_spriteWearing.enabled;
		}
		set {
			m_spriteWearing.enabled = value;
		}
	}

	/// <summary>
	/// This is only stored here; Update reads it only while the item is worn.
	/// </summary>
	public bool replaceEquipDiable {
		set {
			m_replaceEquipDiable = value;
		}
	}
}
