// Replacement of NGUI's NGUITools, written from its callers: FindInParents only.
using UnityEngine;

public static class NGUITools
{
	// The component on the object itself or on the nearest parent holding one, or null.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
