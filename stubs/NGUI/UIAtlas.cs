// Replacement of NGUI's UIAtlas, written from its callers: a material and a list of named sprite
// rectangles; the game adds sprites at run time (addSprite). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
		public Vector4 border;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}

	public Sprite addSprite(string name, Rect outer)
	{
		return addSprite(name, outer, outer);
	}

	// Adds a sprite (a second one of a name already there is never found by GetSprite).
	public Sprite addSprite(string name, Rect outer, Rect inner)
	{
		Sprite sprite = new Sprite();
		sprite.name = name;
		sprite.outer = outer;
		sprite.inner = inner;
		spriteList.Add(sprite);
		return sprite;
	}

	// The first sprite of that name, or null.
	public Sprite GetSprite(string name)
	{
		foreach (Sprite sprite in spriteList)
		{
			if (sprite.name == name) return sprite;
		}
		return null;
	}
}
