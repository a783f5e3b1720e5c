using UnityEngine;

/// <summary>
/// if you wanna use draggable panel as horizontal or vertical,
/// please use this class instead of UIDraggablePanel. 
/// </summary>
[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class AL_UIDraggablePanel : UIDraggablePanel
{
	private Vector2 m_contentsSize;
	public float m_strength = 8f;
	/// <summary>
	/// Bounds come only from contentsSize, so the panel never measures its children; set
	/// contentsSize before dragging.
	/// </summary>
	public override Bounds bounds
 	{
		get
		{
			return mBounds;
		}
	}

	public Vector2 contentsSize
	{
		set
		{
			m_contentsSize = value;
			// Content grows right and down from the panel origin, so the centre is (w/2, -h/2); a
			// 400x1200 size gives centre (200,-600).
			mBounds = new Bounds(new Vector3(m_contentsSize.x*0.5f,-m_contentsSize.y*0.5f), new Vector3(m_contentsSize.x, m_contentsSize.y));
		}
		get
		{
			return m_contentsSize;
		}
	}
}
