// Replacement of NGUI's UIWidget, written from its callers: the base of the drawn UI elements,
// holding pivot, depth, colour and its panel. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, Left, Center }

	public Pivot pivot = Pivot.Center;
	public int depth;
	public Color color = Color.white;
	public int visibleFlag;

	protected Material mMat;
	UIPanel mPanel;

	public float alpha
	{
		set { Color c = color; c.a = value; color = c; }
	}

	// The panel it belongs to: the nearest UIPanel up the hierarchy.
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
			return mPanel;
		}
		set { mPanel = value; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Texture mainTexture
	{
		get { return material != null ? material.mainTexture : null; }
		set { if (material != null) material.mainTexture = value; }
	}

	public virtual void MakePixelPerfect() { }

	protected void Update() { }
}
