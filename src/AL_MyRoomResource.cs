/*
 * Releases the shared background atlas and the room system, item group, pull-down menu, status
 * bar, item-list reader and equip-item caches in one call.
 */
using UnityEngine;

public class AL_MyRoomResource {
	
	public AL_MyRoomResource (){}
	
	public static void clearCache(){
		
		CommonBGAtlas.removeAtlas();
		AL_MyRoomSystem.clearCache(); 
		AL_PlayerItemGroup.clearCache();
		AL_MyRoomPullDownMenu.clearCache();
		AL_AvatorStatusBar.clearCache();
		
		AL_PlayerItemJsonListReader.clearCache();
		
		AL_PlayerEquipItem.clearCache();
	}
}
