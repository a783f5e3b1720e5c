/*
 * An item info panel variant that only displays: it loads the item_get texture with its own
 * background and new-icon rects, disables the panel collider so it takes no clicks, and turns on
 * render texture use.
 */
using UnityEngine;


public class AL_ItemGetInfoPanel : AL_ItemInfoPanel
{
	protected override void Awake()
	{
		base.Awake();
		
		// クリックされないようにしておく
		getPanelCollider().enabled = false;
		
		setEnableRenderTexture( true );
	}
	
	protected override Texture useTexture
	{
		get {	return Resources.Load( "ItemGetRoom/item_get" ) as Texture; }
	}
	
	protected override Rect bgNormalRect()
	{
		return new Rect( 0f, 377f, 720f, 194f );
	}
	
	protected override Rect newIconRect()
	{
		return new Rect( 796f, 963f, 90f, 62f );
	}
}
