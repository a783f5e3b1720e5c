// Replacement of NGUI's UIDraggablePanel, written from its callers: the settings of a panel
// dragged by its contents; MoveRelative moves the contents and keeps the clipping in place.
// bounds is virtual and mBounds protected because the game's subclass sets them itself.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect { None }

	public delegate void OnDragFinished();

	public DragEffect dragEffect;
	public Vector3 scale = Vector3.one;
	public float momentumAmount = 35f;
	public bool repositionClipping;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;
	public OnDragFinished onDragFinished;

	protected Bounds mBounds;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public virtual Bounds bounds { get { return mBounds; } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel p = panel;
		if (p == null) return;
		Vector4 cr = p.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		p.clipRange = cr;
	}
}
