/*
 * Shows a row of two tabs drawn from one texture, each with a normal and an active sprite, and
 * reports which tab the user selects. Awake builds a private atlas with empty rects, creates a
 * sprite-plus-button object per tab, sets the texture, then fills the rects through setTabRect,
 * which also lays the tabs out left to right. The selection is not stored anywhere: it is
 * whichever tab has its button collider disabled. OnClick maps a click back to its tab and fires
 * OnTabChanged only when the selection moved.
 */
using System;
using UnityEngine;

public class AL_ItemListTab : MonoBehaviour
{
	private Transform m_trans = null;
	private UIAtlas m_atlas = null;
	private GameObject[] m_tabObj = null;
	
	public delegate void tabChangeFunc(int index);
	public tabChangeFunc OnTabChanged = null;

	private void Awake()
	{
		m_trans = gameObject.transform;

		GameObject obj = AL_RoomManager.createAtlas((Texture)null);
		obj.transform.parent = m_trans;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		m_atlas = obj.GetComponent<UIAtlas>();

		m_tabObj = new GameObject[2];

		for(int i=0; i<m_tabObj.Length; i++)
		{
			string normalSpriteName = tabSpriteName(i, false);
			string activeSpriteName = tabSpriteName(i, true);
			// Rects start empty and are filled by setTabRect once the texture is set.
			m_atlas.addSprite(normalSpriteName, new Rect(0, 0, 0, 0));
			m_atlas.addSprite(activeSpriteName, new Rect(0, 0, 0, 0));

			m_tabObj[i] = new GameObject(string.Format("tab:", i));
			m_tabObj[i].transform.parent = m_trans;
			m_tabObj[i].transform.localPosition = Vector3.zero;
			m_tabObj[i].transform.localScale = Vector3.one;
			UISprite sprite = m_tabObj[i].AddComponent<UISprite>();
			sprite.pivot = UIWidget.Pivot.TopLeft;
			sprite.atlas = m_atlas;
			sprite.spriteName = normalSpriteName;

			// OnClick later climbs from this button child to its parent to find the tab.
			AL_RoomManager.addButtonComponentInChild(m_tabObj[i], this.gameObject, "OnClick");
		}

		float width = 166f;
		setTexture(Resources.Load("MyRoom/myRoom_item_summary") as Texture);

		// Tab 0 is normal at y 487 and active at 550, while tab 1 swaps the rows and starts one
		// width (166) to the right.
		setTabRect(0, new Rect(0, 487, width, 62), new Rect(0, 550, width, 62));
		setTabRect(1, new Rect(width, 550, width, 62), new Rect(width, 487, width, 62));

		selectTab = 0;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Tabのタイトル名を返す
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="active">If set to <c>true</c> active.</param>
	private string tabSpriteName(int index, bool active)
	{
		return active ? string.Format("tab_active:{0}", index) : string.Format("tab_normal:{0}", index);
	}

	/// <summary>
	/// テクスチャの設定
	/// </summary>
	/// <param name="texture">Texture.</param>
	public void setTexture(Texture texture)
	{
		m_atlas.spriteMaterial.mainTexture = texture;
	}

	/// <summary>
	/// Tabサイズ設定
	/// </summary>
	/// <param name="normal_rect">Normal_rect.</param>
	/// <param name="active_rect">Active_rect.</param>
	/// <param name="index">Index.</param>
	public void setTabRect(int index, Rect normal_rect, Rect active_rect)
	{
		// An out-of-range index changes no rects, but the tabs are still re-laid out;
		// pixel-perfect sizing waits until a texture exists.
		if(index < m_tabObj.Length)
		{
			m_atlas.GetSprite(tabSpriteName(index, false)).outer = normal_rect;
			m_atlas.GetSprite(tabSpriteName(index, true)).outer = active_rect;
			UISprite sprite = m_tabObj[index].GetComponent<UISprite>();
			if(m_atlas.spriteMaterial.mainTexture != null)
			{
				sprite.MakePixelPerfect();
			}
		}

		// Each tab starts where the previous one ends, stepping by its floored x scale; with two
		// tabs scaled 166 wide this gives x = 0 and x = 166.
		int l = 0;
		for(int i=0; i<m_tabObj.Length; i++)
		{
			m_tabObj[i].transform.localPosition = new Vector3(l, 0, 0);
			l += Mathf.FloorToInt(m_tabObj[i].transform.localScale.x);
		}
	}

	/// <summary>
	/// Tabのアクティブ選択
	/// </summary>
	/// <value>The index of the select tab.</value>
	public int selectTab
	{
		get
		{
			// Returns the first tab with a disabled collider, or -1 when every collider is
			// enabled.
			int result = -1;
			for(int i=0; i<m_tabObj.Length; i++)
			{
				BoxCollider box = m_tabObj[i].GetComponentInChildren<BoxCollider>();
				if(!box.enabled)
				{
					return i;
				}
			}
			return result;
		}
		set
		{
			int tabIndex = value;
			for(int i=0; i<m_tabObj.Length; i++)
			{
				UISprite sprite = m_tabObj[i].GetComponent<UISprite>();
				BoxCollider box = m_tabObj[i].GetComponentInChildren<BoxCollider>();
				// Only the given index gets the active sprite and a disabled collider, so it can't
				// be clicked again; an index outside 0..1 leaves every tab normal and clickable,
				// and the getter then returns -1.
				if(i == tabIndex)
				{
					sprite.spriteName = tabSpriteName(i, true);
					box.enabled = false;
				}
				else
				{
					sprite.spriteName = tabSpriteName(i, false);
					box.enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// タッチイベントコール
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnClick(GameObject obj)
	{
		//タッチしたオブジェクトを検索
		Transform trans = obj.transform.parent;
		// A click from an object whose parent is not a tab matches nothing and is ignored.
		if(trans != null)
		{
			//Tabのボタン検索
			GameObject tabObject = trans.gameObject;
			for(int i=0; i<m_tabObj.Length; i++)
			{
				if(m_tabObj[i] == tabObject)
				{
					int oldIndex = selectTab;
					selectTab = i;
					
					// Comparing with the old index makes the callback fire only on a real switch.
					if(oldIndex != selectTab && OnTabChanged != null)
					{
						OnTabChanged(selectTab);
					}
					break;
				}
			}
		}
	}
}
