/*
 * Gives the item info panel the item summary texture, loaded on each read, and two 720 by 194
 * background rects: normal at y 131 and active at y 326.
 */
using UnityEngine;


public class AL_PresentItemInfoPanel : AL_ItemInfoPanel
{
	protected override Texture useTexture
	{
		get { return Resources.Load( "KareRoom/kareRoom_item_summary" ) as Texture; }
	}

	protected override Rect bgNormalRect()
	{
		return new Rect( 0f, 9f+122f, 720f, 194f );
	}
	protected override Rect bgActiveRect()
	{
		return new Rect( 0f, 9f+317f, 720f, 194f );
	}
}
