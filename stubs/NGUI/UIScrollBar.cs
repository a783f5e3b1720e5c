// Replacement of NGUI's UIScrollBar, written from its callers: holds its sprites and direction.
// Nothing is drawn or dragged.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public enum Direction { Horizontal, Vertical }

	public delegate void OnDragFinished();

	public UISprite background;
	public UISprite foreground;
	public Direction direction = Direction.Horizontal;
	public bool inverted;
	public OnDragFinished onDragFinished;

	public void ForceUpdate() { }
}
