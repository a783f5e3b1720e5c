/*
 * Holds one collection item's key, fixed by the constructor, and two settable flags, notAcquired
 * and unowned, exposed as an AL_I_ItemState.
 */
using UnityEngine;

public class AL_CollectionItemInfo : AL_I_ItemState {
	private bool	m_notAcquired;
	private bool	m_unowned;
	private AL_ImageJson	m_imageJson;
	private string	m_item_key;
	
	public AL_CollectionItemInfo(string item_key) {
		m_item_key = item_key;
	}
	
	public bool notAcquired {
		get {
			return m_notAcquired;
		}
		set {
			m_notAcquired = value;
		}
	}
	
	public bool unowned {
		get {
			return m_unowned;
		}
		set {
			m_unowned = value;
		}
	}
	
	public string item_key {
		get {
			return m_item_key;
		}
	}
}
