// Replacement of NGUI's UISlicedSprite, written from its callers: a sprite stretched to its
// scale, so MakePixelPerfect keeps the scale.
public class UISlicedSprite : UISprite
{
	public override void MakePixelPerfect() { }
}
