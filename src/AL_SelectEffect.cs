/*
 * Shows a translucent black overlay over a target sprite while its collider is held down. init
 * adds two UIButtonMessage components to the target's collider, which send OnPressed and OnRelease
 * to this object. It also creates the hidden overlay sprite from DummyAtlas, at the target's
 * position with z lowered by 1. After a successful init, Update copies the target's scale onto the
 * overlay every frame. If the target has no collider, nothing is built and Update does nothing.
 */
using UnityEngine;

//3DMeshSpriteBackもどきEffect
public class AL_SelectEffect : MonoBehaviour {
	private Transform m_trans;
	private Transform m_targetTrans;
	private UISprite m_spriteEffect;
	private bool m_enableUpdate;

	// Use this for initialization
	void Awake () {
		m_trans = gameObject.transform;
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The flag is set only after init has built the overlay, so this never touches a missing
		// sprite or target.
		if (m_enableUpdate) {
			m_spriteEffect.transform.localScale = m_targetTrans.localScale;
		}
	}

	public void init(UISprite target) {
		if (target == null) {
			return;
		}
		m_targetTrans = target.transform;
		//BoxColliderからエフェクトが出るようにする
		BoxCollider collider = target.gameObject.GetComponentInChildren<BoxCollider>();
		if (collider != null) {
			// UIButtonMessage calls its method by name, so these strings must match OnPressed and
			// OnRelease below.
			UIButtonMessage tmpScript = collider.gameObject.AddComponent<UIButtonMessage>();
			tmpScript.trigger = UIButtonMessage.Trigger.OnPress;
			tmpScript.target = this.gameObject;
			tmpScript.functionName = "OnPressed";
			UIButtonMessage tmpScript2 = collider.gameObject.AddComponent<UIButtonMessage>();
			tmpScript2.trigger = UIButtonMessage.Trigger.OnRelease;
			tmpScript2.target = this.gameObject;
			tmpScript2.functionName = "OnRelease";
		
			GameObject effect_obj = new GameObject("effectObj");
			effect_obj.transform.parent = m_trans;
			Vector3 tmp_pos = m_targetTrans.localPosition;
			effect_obj.transform.localPosition = new Vector3(tmp_pos.x, tmp_pos.y, tmp_pos.z - 1);
		
			m_spriteEffect = effect_obj.AddComponent<UISprite>();
			m_spriteEffect.pivot = UIWidget.Pivot.TopLeft;
			m_spriteEffect.atlas = DummyAtlas.atlas;
			m_spriteEffect.spriteName = DummyAtlas.spriteName;
			m_spriteEffect.enabled = false;
		
			// The default tint is black at alpha 40/255; selectColor can replace it later.
			m_spriteEffect.color = new Color(0 / 255.0f, 0 / 255.0f, 0 / 255.0f, 40 / 255.0f);
			m_enableUpdate = true;
		}
	}

	private void OnPressed() {
		m_spriteEffect.enabled = true;
	}

	private void OnRelease() {
		m_spriteEffect.enabled = false;
	}

	public Color selectColor {
		set {
			// A color set before init has built the overlay is ignored and is not kept for later.
			if (m_spriteEffect != null) {
				m_spriteEffect.color = value;
			}
		}
	}
}
