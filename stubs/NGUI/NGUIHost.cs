// Host side of the NGUI replacement (not part of NGUI): sends a tap on an object the way NGUI's
// camera does: OnPress(true), OnPress(false), OnClick, and OnDoubleClick when the same object was
// tapped within the last 0.25 s (8 frames).
using UnityEngine;

public static class NGUIHost
{
	static GameObject sLastClick;
	static int sLastFrame = -100;

	/// <summary>Where the finger pressed, in the pressed object's own space: a tap hits the middle of its collider.</summary>
	public static Vector3 PressPoint;

	public static void Click(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		PressPoint = box != null ? box.center : Vector3.zero;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick", null);
		if (sLastClick == go && Host.FrameCount - sLastFrame <= 8)
		{
			go.SendMessage("OnDoubleClick", null);
			sLastClick = null;
			return;
		}
		sLastClick = go;
		sLastFrame = Host.FrameCount;
	}
}
