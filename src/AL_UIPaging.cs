/*
 * Snaps a parent AL_UIDraggablePanel to whole pages. Drag records the last horizontal drag delta.
 * When a drag ends, or the component is enabled, Paging either flips one page after a flick or
 * springs to the nearest page, using SpringPanel with the panel's m_strength. nextPage and
 * prevPage step one page horizontally, and each move that changes the page index raises
 * OnPageChanged. pageSize must be set before paging, because every offset is divided by it.
 */
using UnityEngine;

public class AL_UIPaging : MonoBehaviour {
	public delegate void pagingFunc(int page);
	public SpringPanel.OnFinished onFinished;
	
	private AL_UIDraggablePanel mDrag;
	private Vector2 m_pageSize;

	private bool m_setSize = false;

	public pagingFunc OnPageChanged;//ページが変更した時に呼ばれる
	
	private float m_lastDeltaPos = 0;
	
	void OnEnable() { Paging(); }
	
	void OnDragFinished ()
	{
		if (enabled) Paging();
	}
	
	void Update()
	{

	}
	
	public Vector2 pageSize
	{
		set
		{
			m_pageSize = value;
			m_setSize = true;
		}
		get
		{
			return m_pageSize;
		}
	}

	public bool isSetSize
	{
		get
		{
			return m_setSize;
		}
	}
	
	public void Drag(Vector2 delta)
	{
		m_lastDeltaPos = delta.x;
	}
	
	/// <summary>
	/// Finds the panel once and takes over the drag-finished callbacks of the panel and its scroll
	/// bars; without a panel the component disables itself.
	/// </summary>
	private void getDragPanelCache()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<AL_UIDraggablePanel>(gameObject);
			
			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(AL_UIDraggablePanel) + " on a parent object in order to work", this);
				enabled = false;
			}
			else
			{
				mDrag.onDragFinished = OnDragFinished;
				
				if (mDrag.horizontalScrollBar != null)
					mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
				
				if (mDrag.verticalScrollBar != null)
					mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}
	}

	void Paging()
	{
		getDragPanelCache();
		
		if (mDrag == null || mDrag.panel == null) return;
		Vector3 localPos = mDrag.transform.localPosition;
		Vector3 goalPos = localPos;
		Vector2 contentsSize = mDrag.contentsSize;
		goalPos.z = 0f;
		localPos.x *= -1f;
		
		//ドラッグ中に指を離した時の処理
		if (m_lastDeltaPos != 0f && mDrag.scale.x != 0)
		{
			// A flick beyond 10 units picks the page start on the side of the drag. With 320-wide
			// pages at offset 400, a positive delta goes back to page 1 (before counted as 2) and
			// a negative one goes forward to page 2. Smaller nonzero deltas fall through to the
			// nearest-page snap.
			int goalPageIndex = (int)(localPos.x / m_pageSize.x);
			int beforePageIndex = goalPageIndex;
			bool next = false;
			if (m_lastDeltaPos > 10)
			{
				beforePageIndex = Mathf.CeilToInt(localPos.x / m_pageSize.x);
				next = true;
			}
			else if (m_lastDeltaPos < -10)
			{
				goalPageIndex += 1;
				next = true;
			}
			m_lastDeltaPos = 0;
			if (next)
			{
				goalPos.x = goalPageIndex * m_pageSize.x;
				// The goal is kept between 0 and the last full page start, contentsSize.x minus
				// the page width.
				float adjustMax = contentsSize.x - m_pageSize.x;
				if (adjustMax < goalPos.x)
				{
					goalPos.x = adjustMax;
				}
				if (goalPos.x < 0)
				{
					goalPos.x = 0;
				}
				int afterPageIndex = (int)(goalPos.x / m_pageSize.x);
				if (beforePageIndex != afterPageIndex && OnPageChanged != null)
				{
					OnPageChanged(afterPageIndex);
				}
				goalPos.x *= -1f;
				SpringPanel.Begin(mDrag.gameObject, goalPos, mDrag.m_strength).onFinished = onFinished;
				return;
			}
		}

		if (m_pageSize.x > 0 && mDrag.scale.x != 0 && localPos.x > 0)
		{
			Vector4 finalClip = mDrag.panel.clipRange;
			// Nearest page by rounding: offset 400 with 320-wide pages gives (400+160)/320 = 1.75,
			// so page 1 at 320, capped at contentsSize.x. At an offset of 0 or less, the current x
			// stays the goal.
			int firstSize = (int)((localPos.x + m_pageSize.x * 0.5f) / m_pageSize.x);
			goalPos.x = firstSize * m_pageSize.x;
			if (contentsSize.x < goalPos.x)
			{
				goalPos.x = contentsSize.x;
			}
			goalPos.x *= -1f;
		}

		if (m_pageSize.y > 0 && mDrag.scale.y != 0)
		{
			// Vertical offsets are used without negation and snap the same way.
			if (localPos.y > 0)
			{
				Vector4 finalClip = mDrag.panel.clipRange;
				int firstSize = (int)((localPos.y + m_pageSize.y * 0.5f) / m_pageSize.y);
				goalPos.y = firstSize * m_pageSize.y;
				if (contentsSize.y < goalPos.y)
				{
					goalPos.y = contentsSize.y;
				}
			}
		}
		SpringPanel.Begin(mDrag.gameObject, goalPos, mDrag.m_strength).onFinished = onFinished;
	}
	
	/// <summary>
	/// Truncates the offset on the scrolling axis by the page size; 0 when no panel has been found.
	/// </summary>
	public int pageIndex
	{
		get
		{
			int pageIndex = 0;
			if (mDrag != null)
			{
				Vector3 localPos = mDrag.transform.localPosition;
				if (mDrag.scale.x != 0)
				{
					localPos.x *= -1f;
					pageIndex = (int)(localPos.x / pageSize.x);
				}
				else if (mDrag.scale.y != 0)
				{
					pageIndex = (int)(localPos.y / pageSize.y);
				}
			}
			return pageIndex;
		}
	}
	
	/// <summary>
	/// Steps one page right unless a spring is already running. A goal at or beyond contentsSize.x
	/// keeps the current offset, so 960-wide content with 320-wide pages stops at offset 640. Only
	/// horizontal panels move; others spring back in place.
	/// </summary>
	public void nextPage()
	{
		getDragPanelCache();
		
		if (mDrag != null)
		{
			SpringPanel component = mDrag.GetComponent<SpringPanel>();
			if (component != null && component.enabled) return ;	// if already springing, quit
			Vector3 localPos = mDrag.transform.localPosition;
			Vector3 goalPos = localPos;
			Vector2 contentsSize = mDrag.contentsSize;
			
			if (mDrag.scale.x != 0)
			{
				localPos.x *= -1f;
				int beforePageIndex = (int)(localPos.x / m_pageSize.x);
				goalPos.x = (beforePageIndex+1) * m_pageSize.x;
				if (contentsSize.x <= goalPos.x)
				{
					goalPos.x = localPos.x;
				}
				int afterPageIndex = (int)(goalPos.x / m_pageSize.x);
				if (beforePageIndex != afterPageIndex && OnPageChanged != null)
				{
					OnPageChanged(afterPageIndex);
				}
				goalPos.x *= -1f;
			}
			SpringPanel.Begin(mDrag.gameObject, goalPos, mDrag.m_strength).onFinished = onFinished;
		}
	}
	
	/// <summary>
	/// Steps one page left in the same way; a goal below 0, as from offset 0, keeps the current
	/// offset.
	/// </summary>
	public void prevPage()
	{
		getDragPanelCache();
		
		if (mDrag != null)
		{
			SpringPanel component = mDrag.GetComponent<SpringPanel>();
			if (component != null && component.enabled) return ;	// if already springing, quit
			Vector3 localPos = mDrag.transform.localPosition;
			Vector3 goalPos = localPos;
			Vector2 contentsSize = mDrag.contentsSize;
			
			if (mDrag.scale.x != 0)
			{
				localPos.x *= -1f;
				int beforePageIndex = (int)(localPos.x / m_pageSize.x);
				goalPos.x = (beforePageIndex-1) * m_pageSize.x;
				if (goalPos.x < 0)
				{
					goalPos.x = localPos.x;
				}
				int afterPageIndex = (int)(goalPos.x / m_pageSize.x);
				if (beforePageIndex != afterPageIndex && OnPageChanged != null)
				{
					OnPageChanged(afterPageIndex);
				}
				goalPos.x *= -1f;
			}
			SpringPanel.Begin(mDrag.gameObject, goalPos, mDrag.m_strength).onFinished = onFinished;
		}
	}
}
