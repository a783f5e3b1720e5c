/*
 * Releases the shared background atlas plus the header, tab and currency-bar caches in one call.
 */
using UnityEngine;

public class AL_CommonResource {
	
	public AL_CommonResource (){}
	
	public static void clearCache(){
		CommonBGAtlas.removeAtlas();
		AL_MenuHeader.clearCache();
		AL_6Tab.clearCache();
		AL_CurrencyBarNormal.clearCache();
	}
	
}
