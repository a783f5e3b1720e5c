/*
 * Shows a long list in a grid while keeping only the cells near the visible area instantiated.
 * Each frame, once dragPanel, scrollView and onLineSize are set, draw turns the panel position
 * into a cell range through getItemDrawRange. It then parks holders that left that range under a
 * separate recycle object and fills each empty in-range cell with a recycled or new holder. Items
 * are grouped into lines of m_grid.maxPerLine: onLineSize supplies each line's size, onLoaded
 * fills a holder's content and onDisable is told when a holder leaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AL_UIGridReusable : MonoBehaviour
{ 
	private Transform m_trans;
	private UIGrid m_grid;
	/// <summary>
	/// Keys are the item indexes currently placed, values their holder objects; draw builds a
	/// holder only for an index missing here.
	/// </summary>
	private Hashtable m_itemTable = new Hashtable();
	private AL_ScrollView m_scrollView;
	private AL_UIDraggablePanel m_dragPanel;
	/// <summary>
	/// Top-left start of each line in content space, rebuilt by every getItemDrawRange call and
	/// read by draw when it places holders.
	/// </summary>
	private List<Vector2> m_contentsLinePosList = new List<Vector2>();
	
	public objFunc onLoaded;
	public objFunc onDisable;
	public sizeFunc onLineSize;

	private int m_maxContentsNum;
	private int m_drawContentsNum;
	/// <summary>
	/// Extra lines kept beyond the visible range; see getItemDrawRange.
	/// </summary>
	private int m_bufferCount;
	
	//remove item is non activated with this object:
	private Transform m_recycleItemMngTrans;
	
	/// <summary>
	/// The recycle container is made a sibling of the grid, so parked holders sit outside the
	/// children that refresh and eraseItemsOutOfRange walk.
	/// </summary>
	void Awake()
	{
		//FPSを30固定に設定
		Application.targetFrameRate = 30;
		m_trans = transform;
		m_grid = gameObject.GetComponent<UIGrid>();
		GameObject cacheObj = new GameObject("cacheMngObj");
		m_recycleItemMngTrans = cacheObj.transform;
		m_recycleItemMngTrans.transform.parent = m_trans.parent;
		m_recycleItemMngTrans.localPosition = Vector3.zero;
		m_recycleItemMngTrans.localScale = Vector3.one;
	}
	void Start()
	{
	}
	
	void Update()
	{
		if (m_dragPanel != null &&
			m_grid != null &&
			m_scrollView != null &&
			onLineSize != null)
		{
			draw();
		}
	}

	public AL_ScrollView scrollView
	{
		set
		{
			m_scrollView = value;
		}
	}
	
	public int maxContentsNum
	{
		get
		{
			return m_maxContentsNum;
		}
		set
		{
			m_maxContentsNum = value;
		}
	}
	
	public int drawContentsNum
	{
		get
		{
			return m_drawContentsNum;
		}
		set
		{
			m_drawContentsNum = value;
		}
	}
	
	public int bufferCount
	{
		set
		{
			m_bufferCount = value;
		}
	}

	/// <summary>
	/// Drops every placed item: each holder with content gets onDisable, tracked holders and their
	/// content are destroyed, and the table is cleared before a redraw. Destroy takes effect after
	/// the frame, so the child loop still sees a stable count. Line sizes stay cached in
	/// m_sizeArray unless the line count changes.
	/// </summary>
	public void refresh()
	{
		List<Transform> removeTransArray = new List<Transform>();
		for(int i = 0, max = m_trans.childCount; i < max;i++)
		{
			Transform posTrans = m_trans.GetChild(i);
			AL_TableItem item = posTrans.GetComponent<AL_TableItem>();
			
			if (posTrans.childCount > 0)
			{
				Transform itemTrans = posTrans.GetChild(0);
				if (onDisable != null)
				{
					onDisable(item.itemIndex, itemTrans.gameObject);
				}
				if (m_itemTable.ContainsKey(item.itemIndex))
				{
					Destroy(posTrans.gameObject);
					Destroy(itemTrans.gameObject);
				}
			}
		}
		m_itemTable.Clear();
		if (m_dragPanel != null &&
			m_grid != null &&
			m_scrollView != null )
		{
			draw();
		}
	}
	
	/// <summary>
	/// when draw range change ,these data will be changed
	/// </summary>
	private void eraseItemsOutOfRange(Rect drawRange)
	{
		// Holders outside the range are collected first and reparented after the loop, because
		// moving a child out of m_trans while indexing GetChild would shift the remaining indexes.
		List<Transform> outOfRangeTransArray = new List<Transform>();
		Hashtable drawTable = rangeToDrawItemTable(drawRange);
		for(int i = 0, max = m_trans.childCount; i < max;i++)
		{
			Transform posTrans = m_trans.GetChild(i);
			AL_TableItem item = posTrans.GetComponent<AL_TableItem>();
			if (!drawTable.ContainsKey(item.itemIndex))
			{
				if (posTrans.childCount > 0)
				{
					Transform itemTrans = posTrans.GetChild(0);
					if (onDisable != null)
					{
						onDisable(item.itemIndex, itemTrans.gameObject);
					}
					if (m_itemTable.ContainsKey(item.itemIndex))
					{
						m_itemTable.Remove(item.itemIndex);
						outOfRangeTransArray.Add(posTrans);
					}
				}
			}
		}
		
		foreach(Transform posTrans in outOfRangeTransArray)
		{
			posTrans.parent = null;
			posTrans.parent  = m_recycleItemMngTrans;
		}
	}
	
	struct CELL
	{
		public int x;
		public int y;
	}
	
	/// <summary>
	/// Line sizes are requested from onLineSize once and cached until the line count changes. The
	/// range must be computed before any placement, because getItemDrawRange also rebuilds
	/// m_contentsLinePosList, which is read below.
	/// </summary>
	private void draw()
	{
		int maxCount = maxLineCount;
		if(m_sizeArray == null || m_sizeArray.Length != maxCount)
		{
			m_sizeArray = new Vector2[maxCount];
			for(int i = 0; i < maxCount; i++)
			{
				m_sizeArray[i] = onLineSize(i);
			}
		}
		
		Vector3 position = m_dragPanel.transform.localPosition;
		Rect drawRange = getItemDrawRange(position);
		eraseItemsOutOfRange(drawRange);
		int itemIndex;
		int itemLineIndex;

		if (m_grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			if (drawRange.height != -1)
			{
				// Rows run from y through yMax inclusive and columns from 0 to maxPerLine-1. Cells
				// past maxContentsNum are skipped: with 10 items at 3 per line, cells 10 and 11 in
				// row 3 stay empty.
				for(int posY = (int)drawRange.y; posY <= (int)drawRange.yMax; posY++)
				{
					for(int posX = (int)drawRange.x; posX < drawRange.width; posX++)
					{
						itemIndex = cellIndexToItemIndex(posX, posY);
						if (itemIndex < 0 || itemIndex > maxContentsNum - 1)
						{
							continue;
						}
						itemLineIndex = itemIndexToLineIndex(itemIndex);
						Vector2 size = m_sizeArray[itemLineIndex];
						// Each cell gets an equal share of its line's width, so a 300-wide line at
						// 3 per line puts column 2 at lineStart.x + 200.
						float width = size.x / m_grid.maxPerLine;
						if (!m_itemTable.ContainsKey(itemIndex))
						{
							GameObject itemObject = null;
							// A parked holder is reused as it is, and its first child is handed to
							// m_scrollView.addObject again. Otherwise a new object goes to
							// addObject, and the returned object becomes the holder.
							if (m_recycleItemMngTrans.childCount > 0)
							{
								itemObject = m_recycleItemMngTrans.GetChild(0).gameObject;
								m_scrollView.addObject(itemObject.transform.GetChild(0).gameObject);
							}
							else
							{
								GameObject obj = new GameObject("obj");
								itemObject = m_scrollView.addObject(obj);
							}
							AL_TableItem item = itemObject.GetComponent<AL_TableItem>();
							if (item == null)
							{
								item = itemObject.AddComponent<AL_TableItem>();
							}
							item.itemIndex = itemIndex;
							
							if (itemObject != null)
							{
								Vector2 lineStartPos = m_contentsLinePosList[itemLineIndex];
								Transform addTrans = itemObject.transform;
								addTrans.localPosition = new Vector3(lineStartPos.x + posX * width, -lineStartPos.y, 0);
								addTrans.localScale = new Vector3(1, 1, 1);
								if (onLoaded != null && addTrans.childCount > 0)
								{
									onLoaded(itemIndex, addTrans.GetChild(0).gameObject);
								}
								m_itemTable.Add(itemIndex, itemObject);
							}
						}
					}
				}
			}
		}
		else if (m_grid.arrangement == UIGrid.Arrangement.Vertical)
		{
			if (drawRange.width != -1)
			{
				// Vertical mirror of the loop above: columns are lines, and cells step down by the
				// line height divided by maxPerLine, keeping the holder's existing z.
				for(int posX = (int)drawRange.x; posX <= (int)drawRange.xMax; posX++)
				{
					for(int posY = (int)drawRange.y; posY < drawRange.height; posY++)
					{	
						itemIndex = cellIndexToItemIndex(posX, posY);
						if (itemIndex < 0 || itemIndex > maxContentsNum - 1)
						{
							continue;
						}
						itemLineIndex = itemIndexToLineIndex(itemIndex);
						Vector2 size = m_sizeArray[itemLineIndex];
						float height = size.y / m_grid.maxPerLine;
						if (!m_itemTable.ContainsKey(itemIndex))
						{
							GameObject itemObject = null;
							if (m_recycleItemMngTrans.childCount > 0)
							{
								itemObject = m_recycleItemMngTrans.GetChild(0).gameObject;
								m_scrollView.addObject(itemObject.transform.GetChild(0).gameObject);
							}
							else
							{
								GameObject obj = new GameObject("obj");
								itemObject = m_scrollView.addObject(obj);
							}
							AL_TableItem item = itemObject.GetComponent<AL_TableItem>();
							if (item == null)
							{
								item = itemObject.AddComponent<AL_TableItem>();
							}
							item.itemIndex = itemIndex;

							if (itemObject != null)
							{
								Vector2 lineStartPos = m_contentsLinePosList[itemLineIndex];
								Transform addTrans = itemObject.transform;
								addTrans.localPosition = new Vector3(lineStartPos.x, -lineStartPos.y - posY * height, addTrans.localPosition.z);
								addTrans.localScale = new Vector3(1, 1, 1);
								if (onLoaded != null && addTrans.childCount > 0)
								{
									onLoaded(itemIndex, addTrans.GetChild(0).gameObject);
								}
								m_itemTable.Add(itemIndex, itemObject);
							}
						}
					}
				}
			}
		}
	}
	
	public AL_UIDraggablePanel dragPanel
	{
		get
		{
			return m_dragPanel;
		}
		set
		{
			m_dragPanel = value;
		}
	}
	
	/// <summary>
	/// Maps a cell to an item index along the fill direction. With 3 per line, horizontal cell
	/// (2,4) gives 2 + 4*3 = 14 and vertical cell (2,4) gives 2*3 + 4 = 10. Negative coordinates
	/// give -1, which draw skips.
	/// </summary>
	int cellIndexToItemIndex(int x, int y)
	{
		if (x < 0 || y < 0)
		{
			return -1;
		}
		int itemIndex;
		if (m_grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			itemIndex = x + y * m_grid.maxPerLine;
		}
		else
		{
			itemIndex = x * m_grid.maxPerLine + y;
		}
		return itemIndex;
	}
	
	/// <summary>
	/// Lines needed for all items, rounded up: 10 items at 3 per line give 3 full lines plus 1, so
	/// 4.
	/// </summary>
	private int maxLineCount
	{
		get
		{
			int cnt = m_maxContentsNum / m_grid.maxPerLine;
			if (m_maxContentsNum % m_grid.maxPerLine != 0)
			{
				cnt += 1;
			}
			return cnt;
		}
	}
	
	private int itemIndexToLineIndex(int itemIndex)
	{
		return itemIndex / m_grid.maxPerLine;
	}
	
	/// <summary>
	/// Only key membership is used. Keys past maxContentsNum can appear, but no placed holder
	/// carries such an index, so they match nothing.
	/// </summary>
	private Hashtable rangeToDrawItemTable(Rect range)
	{
		Hashtable table = new Hashtable();
		if (m_grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			for(int posY = (int)range.y; posY <= (int)range.yMax; posY++)
			{
				for(int posX = 0; posX < range.width; posX++)
				{
					int itemIndex = cellIndexToItemIndex(posX, posY);
					table.Add(itemIndex, 0);
				}
			}
		}
		else if (m_grid.arrangement == UIGrid.Arrangement.Vertical)
		{
			for(int posX = (int)range.x; posX <= (int)range.xMax; posX++)
			{
				for(int posY = 0; posY < range.height; posY++)
				{	
					int itemIndex = cellIndexToItemIndex(posX, posY);
					table.Add(itemIndex, 0);
				}
			}
		}
		return table;
	}
	
	/// <summary>
	/// Returns a rectangle in cell units, with lines along one axis and columns across, and records
	/// each line's start position as it goes. All fields start at -1 until a line containing the
	/// offset is found.
	/// </summary>
	private Rect getItemDrawRange(Vector3 position)
	{
		Rect drawRange = new Rect(-1,-1,-1,-1);
		m_contentsLinePosList.Clear();
		
		int count = maxLineCount;
		Vector2 size;
		Vector2 linePos = Vector2.zero;
		Vector2 viewSize = m_scrollView.frameSize;
		// The panel's x is negated so that both axes read as a scroll offset into the content; an
		// offset below 0 is clamped to 0 for the line search.
		position.x *= -1;
		
		if (position.x < 0)
		{
			// Pulling past the left edge is treated as being at the left edge.
			position.x = 0;
		}
		
		if (position.y < 0)
		{
			position.y = 0;
		}

		if (m_grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			drawRange.x = 0;
			drawRange.width = m_grid.maxPerLine;
			int lineIndex = 0;
			linePos.x = 0;
			for(int i = 0; i < count; i++)
			{
				size = m_sizeArray[i];

				//一行目の処理
				if (position.y >= linePos.y && position.y <= linePos.y + size.y)
				{
					drawRange.y = i;
					float heightAdd = 0;
					for(int j = i; j < count; j++)
					{
						Vector2 tSize = m_sizeArray[j];
						drawRange.height = j - drawRange.y;
						if (heightAdd > viewSize.y)
						{
							break;
						}
						heightAdd += tSize.y;
					}
				}
				m_contentsLinePosList.Add(linePos);
				linePos.y += size.y;
				lineIndex ++;
			}
			// Buffer lines are added on both sides, with the start clamped at 0: first row 5 with
			// bufferCount 2 gives y 3 and height 3 + 4 = 7.
			drawRange.y -= m_bufferCount;
			if (drawRange.y < 0)
			{
				drawRange.y = 0;
			}
			drawRange.height += m_bufferCount * 2;
		}
		else if (m_grid.arrangement == UIGrid.Arrangement.Vertical)
		{
			drawRange.y = 0;
			drawRange.height = m_grid.maxPerLine;
			int lineIndex = 0;
			linePos.y = 0;
			for(int i = 0; i < count; i++)
			{
				size = m_sizeArray[i];
				
				//一行目の処理
				if (position.x >= linePos.x && position.x <= linePos.x + size.x)
				{
					drawRange.x = i;
					float widthAdd = 0;
					for(int j = i; j < count; j++)
					{
						Vector2 tSize = m_sizeArray[j];
						drawRange.width = j - drawRange.x;
						if (widthAdd > viewSize.x)
						{
							break;
						}
						widthAdd += tSize.x;
					}
				}
				m_contentsLinePosList.Add(linePos);
				linePos.x += size.x;
				lineIndex ++;
			}
			// Vertical mirror: x is pulled back by bufferCount, not below 0, and width grows by
			// bufferCount.
			drawRange.x -= m_bufferCount;
			if (drawRange.x < 0)
			{
				drawRange.x = 0;
			}
			drawRange.width += m_bufferCount;
		}
		return drawRange;
	}
	
	/// <summary>
	/// objFunc receives an item index and its content object; sizeFunc returns the size of one
	/// line.
	/// </summary>
	public delegate void objFunc(int itemIndex, GameObject obj);
	public delegate Vector2 sizeFunc(int lineIndex);
	
	private Vector2[] m_sizeArray;
}
