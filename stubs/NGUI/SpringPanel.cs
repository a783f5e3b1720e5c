// Replacement of NGUI's SpringPanel, written from its callers: moves a panel towards a target
// position a little every frame (at once for a very large strength), keeping its clipping in
// place, then turns itself off and calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	float mThreshold;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		if (mThreshold == 0f) mThreshold = Vector3.Distance(before, target) * 0.005f;
		// The share of the way covered this frame: 0.1% of the strength per millisecond.
		double perMs = System.Math.Min(1.0, strength * 0.001);
		float step = (float)(1.0 - System.Math.Pow(1.0 - perMs, System.Math.Round(Time.deltaTime * 1000f)));
		Vector3 after = before + (target - before) * step;
		bool done = Vector3.Distance(after, target) <= mThreshold;
		if (done)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			panel.clipRange = cr;
		}
		if (done && onFinished != null) onFinished();
	}
}
