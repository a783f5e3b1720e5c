/*
 * Builds the shared atlas for the shop tab buttons once per scene and finds it again by GameObject
 * name on later reads. The atlas getter loads the shop tab texture and wraps it through
 * AL_RoomManager.createAtlas. It then registers off, on and push sprites for every button type,
 * plus an avatar background strip. The name helpers give the keys AL_ShopTabButton uses to pick
 * those sprites.
 */
using System.Collections;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Security;
using val = System.Collections.Hashtable;
using ary = System.Collections.ArrayList;
internal class AL_ShopTabAtlas   {
	const string objName = "AL_ShopTabAtlas";
	
	public static UIAtlas atlas
	{
		get {
			UIAtlas atlas = null;
			
			// The object name is the cache key: a scene object called AL_ShopTabAtlas is reused as
			// it is, without adding sprites again.
			GameObject atlasObj = GameObject.Find(objName);
			if (atlasObj == null) {
				// Create.
				Texture tex = Resources.Load("shopRoom/shopRoom_shoptab") as Texture;
				atlasObj = AL_RoomManager.createAtlas(tex);
				atlasObj.name = objName;
				
				// Add sprite.
				atlas = atlasObj.GetComponent<UIAtlas>();
				addShopButtonSprite(atlas,AL_ShopTabButton.TYPE.JEWEL);
				addShopButtonSprite(atlas,AL_ShopTabButton.TYPE.TICKET);
				addShopButtonSprite(atlas,AL_ShopTabButton.TYPE.COIN);
				addShopButtonSprite(atlas,AL_ShopTabButton.TYPE.CLOSET);
				addShopButtonSprite(atlas,AL_ShopTabButton.TYPE.AVATAR);
				addShopButtonSprite(atlas,AL_ShopTabButton.TYPE.ITEM);
				
				atlas.addSprite(avatarBGSpriteName,
					new Rect(0,276,720,86));
			} else {
				// Get.
				atlas = atlasObj.GetComponent<UIAtlas>();
			}
			
			return atlas;
		}
	}
	private static void addShopButtonSprite(UIAtlas atlas,AL_ShopTabButton.TYPE type)
	{	Rect rectIconOff = new Rect(-1,-1,-1,-1);
		Rect rectIconPush = new Rect(-1,-1,-1,-1);
		Rect rectIconOn = new Rect(-1,-1,-1,-1);
		switch (type) {
			case AL_ShopTabButton.TYPE.JEWEL:
				rectIconOff = new Rect(0,0,120,82);
				rectIconPush = new Rect(0,92,120,82);
				rectIconOn = new Rect(0,184,120,82);
				break;
			case AL_ShopTabButton.TYPE.TICKET:
				rectIconOff = new Rect(121,0,120,82);
				rectIconPush = new Rect(121,92,120,82);
				rectIconOn = new Rect(121,184,120,82);
				break;
			case AL_ShopTabButton.TYPE.COIN:
				rectIconOff = new Rect(242,0,120,82);
				rectIconPush = new Rect(242,92,120,82);
				rectIconOn = new Rect(242,184,120,82);
				break;
			case AL_ShopTabButton.TYPE.CLOSET:
				rectIconOff = new Rect(363,0,120,82);
				rectIconPush = new Rect(363,92,120,82);
				rectIconOn = new Rect(363,184,120,82);
				break;
			case AL_ShopTabButton.TYPE.AVATAR:
				rectIconOff = new Rect(484,0,120,82);
				rectIconPush = new Rect(484,92,120,82);
				rectIconOn = new Rect(484,184,120,82);
				break;
			case AL_ShopTabButton.TYPE.ITEM:
				rectIconOff = new Rect(605,0,120,82);
				rectIconPush = new Rect(605,92,120,82);
				rectIconOn = new Rect(605,184,120,82);
				break;
		}
		if (rectIconOff.width != -1 && rectIconPush.width != -1 && rectIconOn.width != -1) {
			
			atlas.addSprite(spriteName(type, false),
					   rectIconOff);
			
			atlas.addSprite(spriteName(type, true),
					   rectIconOn);
			
			atlas.addSprite(pushSpriteName(type),
					   rectIconPush);
		}
	}
	public static string spriteName(AL_ShopTabButton.TYPE type, bool active)
	{
		// An enum and a bool format as their names, so COIN selected gives button_COIN_True.
		return string.Format("button_{0}_{1}", type, active);
	}
	public static string pushSpriteName(AL_ShopTabButton.TYPE type)
	{
		return string.Format("button_{0}_push", type);
	}
	public static string avatarBGSpriteName
	{
		get { return "avatar_bg"; }
	}
	
}
