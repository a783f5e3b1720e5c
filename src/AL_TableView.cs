/*
 * Wraps an added AL_ScrollView and a child AL_UIGridReusable so that a delegate can supply cell
 * size, item count, buffer lines and per-line sizes. Calls to refreshView and the first Start only
 * set a flag, and the next Update runs refresh once. refresh works out how many cells to keep
 * alive and hands the numbers to the grid. Cell load and erase events from the grid go to the
 * delegate with this table as the sender.
 */
using UnityEngine;

public class AL_TableView : MonoBehaviour, AL_ScrollViewDelegate {
	private AL_ScrollView m_scrollView;
	private AL_UIGridReusable m_gridReusable;
	private AL_TableViewDelegate m_tableViewDelegate;
	private bool m_refresh = false;
	private int  m_tableID;
	private bool m_refreshContentsOffset = true;

	void Awake()
	{
		m_scrollView = gameObject.AddComponent< AL_ScrollView >();
		m_scrollView._delegate = this;
		m_scrollView.pagingEnabled = false;
		
		m_gridReusable = m_scrollView.GetComponentInChildren< AL_UIGridReusable >();
		if( m_gridReusable != null ) {
			m_gridReusable.enabled = true;
			m_gridReusable.onLoaded = onLoadItem;
			m_gridReusable.onDisable = onDisableItem;
			m_gridReusable.onLineSize = onLineSize;
		}
	}
	
	void Start () {
		m_refresh = true;
	}
	
	void Update () {
		if( m_refresh ) {
			refresh();
			m_refresh = false;
		}
	}

	void LateUpdate() {
	}
	
	/// <summary>
	/// Does nothing until a delegate is set, yet Update still clears the flag, so a delegate
	/// assigned after that frame needs a refreshView call.
	/// </summary>
	void refresh() {
		if( m_tableViewDelegate != null ) {
			// ---------------------------
			// 表示数計算
			var frameSize = m_scrollView.frameSize;
			var maxPerLine = m_scrollView.maxPerLine;
			var cellSize = m_tableViewDelegate.tableViewCellSize( this );
			var contentsBufferCount = m_tableViewDelegate.tableViewContentsBufferCount( this );
			var maxContentsNum = m_tableViewDelegate.tableViewMaxItemCount( this );
			var drawLine = 0;
			var drawItemCount = 0;

			// contentsOffset reset
			if( m_refreshContentsOffset == true ) {
				// Scroll position goes back to the start unless refreshContentsOffset was set to
				// false.
				m_scrollView.contentsOffset = Vector2.zero;
			}

			if( maxPerLine == 0 ) {
				maxPerLine = 1;
				m_scrollView.maxPerLine = maxPerLine;
			}

			switch( m_scrollView.direction ) {
			case AL_ScrollView.ScrollDirection.X:
				drawLine = (int)( frameSize.x / cellSize.x );
				break;
			case AL_ScrollView.ScrollDirection.Y:
				drawLine = (int)( frameSize.y / cellSize.y );
				break;
			}
			// Lines that fit in the frame, plus the buffer, plus one partly shown line; a 480-high
			// frame with 100-high cells and buffer 2 gives 4 + 3 = 7 lines, and 3 per line gives
			// 21 cells.
			drawLine += contentsBufferCount+1;
			drawItemCount = maxPerLine * drawLine;
			
			// ---------------------------
			// 描画設定
			m_scrollView.gridSize = cellSize;
			m_gridReusable.scrollView = m_scrollView;
			m_gridReusable.maxContentsNum = maxContentsNum;
			m_gridReusable.drawContentsNum = drawItemCount;
			m_gridReusable.bufferCount = contentsBufferCount;
			m_gridReusable.refresh();
		}
	}

	public void refreshView() {
		m_refresh = true;
	}

	public AL_TableViewDelegate _delegate {
		set { m_tableViewDelegate = value; }
		get { return m_tableViewDelegate; }
	}

	public int id {
		set { m_scrollView.id = value; }
		get { return m_scrollView.id; }
	}

	public float screenScale {
		get { return 1.0f; }
	}

	public Vector2 position {
		set { m_scrollView.position = value; }
		get { return m_scrollView.position; }
	}
	
	public bool refreshContentsOffset {
		set{ m_refreshContentsOffset = value; }
	}

	public void scrollViewDidScroll( AL_ScrollView scrollView ) {
	}
	
	private void onLoadItem( int itemIndex, GameObject obj ) {
		if( m_tableViewDelegate != null ) {
			m_tableViewDelegate.tableViewCellLoad( this, itemIndex, obj );
		}
	}
	
	private void onDisableItem( int itemIndex, GameObject obj ) {
		if( m_tableViewDelegate != null ) {
			m_tableViewDelegate.tableViewCellErased( this, itemIndex, obj );
		}
	}
	
	private Vector2 onLineSize( int lineIndex ) {
		if( m_tableViewDelegate != null ) {
			return m_tableViewDelegate.tableViewLineSize( this, lineIndex );
		}
		// Without a delegate, every line reports zero size.
		return Vector2.zero;
	}
}
