// Replacement of NGUI's UISprite, written from its callers: a widget showing one named sprite of
// an atlas. MakePixelPerfect scales it to the sprite's pixel size, as callers read that scale.
using UnityEngine;

public class UISprite : UIWidget
{
	UIAtlas mAtlas;
	string mSpriteName;
	protected UIAtlas.Sprite mSprite;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; mSprite = null; if (mSpriteName != null) spriteName = mSpriteName; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; mSprite = mAtlas != null ? mAtlas.GetSprite(value) : null; }
	}

	public override Material material
	{
		get { return mMat != null ? mMat : (mAtlas != null ? mAtlas.spriteMaterial : null); }
		set { mMat = value; }
	}

	public UIAtlas.Sprite GetAtlasSprite()
	{
		if (mSprite == null && mAtlas != null && mSpriteName != null) mSprite = mAtlas.GetSprite(mSpriteName);
		// With no sprite name NGUI takes the atlas's first sprite (AL_AvatarInfo's icon is set so).
		if (mSprite == null && mAtlas != null && string.IsNullOrEmpty(mSpriteName) && mAtlas.spriteList.Count > 0)
		{
			mSprite = mAtlas.spriteList[0];
			mSpriteName = mSprite.name;
		}
		return mSprite;
	}

	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sprite = GetAtlasSprite();
		if (sprite == null) return;
		transform.localScale = new Vector3(sprite.outer.width, sprite.outer.height, 1f);
	}
}
