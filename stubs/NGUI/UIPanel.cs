// Replacement of NGUI's UIPanel, written from its callers: the clipping rectangle and alpha of a
// group of widgets. Nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;
	public Vector2 clipSoftness = new Vector2(40f, 40f);
	public float alpha = 1f;

	public void RemoveWidget(UIWidget widget) { }
}
