// Replacement of NGUI's UIGrid, written from its callers: when it starts it places its children
// in cells, in rows (Horizontal) or columns (Vertical) of maxPerLine (0: one line).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}
