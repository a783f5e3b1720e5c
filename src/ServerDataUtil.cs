using UnityEngine;
using System.Collections;

public class ServerDataUtil
{
	/// <summary>
	/// An item header's item_type: 1 avatar and 2 present (AL_RoomManager_CollectionDetail), 3
	/// usable.
	/// </summary>
	public enum ITEM_TYPE
	{
		ITEM_USABLE = 3,
	}
}
