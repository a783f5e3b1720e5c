/*
 * Holds the item index that one grid holder currently shows.
 */
using UnityEngine;

class AL_TableItem : MonoBehaviour
{
	private int m_itemIndex;

	public int itemIndex
	{
		get
		{
			return m_itemIndex;
		}
		set
		{
			m_itemIndex = value;
		}
	}
}
