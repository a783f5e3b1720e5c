// Host side of the NGUI replacement (not part of NGUI): sends a tap on an object the way NGUI's
// camera does: OnPress(true), OnPress(false), OnClick, and OnDoubleClick when the same object was
// tapped within the last 0.25 s (8 frames); a touch on a slider presses it at the touch point.
using UnityEngine;

public static class NGUIHost
{
	static GameObject s_lastClick;
	static int s_lastFrame = -100;

	/// <summary>Where the finger pressed, in the pressed object's own space: a tap hits the middle of its collider.</summary>
	public static Vector3 PressPoint;

	/// <summary>A finger at (x, y) in Unity's screen pixels (from the bottom left) presses the slider it lands on at that point, as NGUI's
	/// camera does. The UI root here has one unit a pixel and the screen's top left at the origin, as the game's design space.</summary>
	public static void Touch(float x, float y)
	{
		foreach (GameObject go in Host.Objects)
		{
			BoxCollider box = go.GetComponent<BoxCollider>();
			if (!go.activeInHierarchy || go.GetComponent<UISlider>() == null || box == null || !box.enabled) continue;
			Vector3 p = go.transform.InverseTransformPoint(new Vector3(x, y - Screen.height, 0)) - box.center;
			if (Mathf.Abs(p.x) > box.size.x / 2 || Mathf.Abs(p.y) > box.size.y / 2) continue;
			PressPoint = p + box.center;
			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
			return;
		}
	}

	public static void Click(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		PressPoint = box != null ? box.center : Vector3.zero;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick", null);
		if (s_lastClick == go && Host.FrameCount - s_lastFrame <= 8)
		{
			go.SendMessage("OnDoubleClick", null);
			s_lastClick = null;
			return;
		}
		s_lastClick = go;
		s_lastFrame = Host.FrameCount;
	}
}
