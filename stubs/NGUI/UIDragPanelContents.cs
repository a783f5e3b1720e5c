// Replacement of NGUI's UIDragPanelContents, written from its callers: links a collider to the
// draggable panel it drags, with the game's pinch and zoom callbacks. Nothing is dragged.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public delegate bool PinchInOut(bool press);
	public delegate bool Zoom(Vector2 delta);

	public UIDraggablePanel draggablePanel;
	public bool zoomEnable;
	public PinchInOut OnPinchInOut;
	public Zoom OnZoom;
}
