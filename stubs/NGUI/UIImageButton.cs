// Replacement of NGUI's UIImageButton, written from its callers: swaps its target sprite between
// the normal and pressed images; disable shows the disabled image and turns its collider off so
// the button takes no taps.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disableSprite;

	bool mDisable;

	public bool disable
	{
		set
		{
			mDisable = value;
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null) box.enabled = !value;
			SetSprite(value ? disableSprite : normalSprite);
		}
	}

	void Start()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnPress(bool pressed)
	{
		if (enabled && !mDisable) SetSprite(pressed ? pressedSprite : normalSprite);
	}

	void SetSprite(string name)
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		if (target != null && !string.IsNullOrEmpty(name)) target.spriteName = name;
	}
}
