/*
 * Shows a texture region as an NGUI sprite on a child object. The sprite is white, taking only the
 * alpha of an AL_LabelObject on the parent when one exists. Awake builds a private one-sprite
 * atlas, setSprite points that sprite at a texture rect, and the width and height getters report
 * that rect.
 */
using UnityEngine;

public class AL_IconObject : MonoBehaviour {
	
	UISprite m_sprite;
	UIAtlas m_atlas;
	GameObject m_spriteObj;
	
	// Use this for initialization
	void Awake() {
		
		m_spriteObj = new GameObject("spriteObj");
		m_spriteObj.transform.parent = gameObject.transform;
		
		m_sprite = m_spriteObj.AddComponent<UISprite>();
		m_atlas = m_spriteObj.AddComponent<UIAtlas>();
		m_atlas.spriteMaterial = new Material(Shader.Find("AL_Base"));
		
		m_sprite.pivot = UIWidget.Pivot.TopLeft;
		
		UIAtlas.Sprite sp = new UIAtlas.Sprite();
		sp.name = "icon_sprite";
		sp.outer = new Rect(0,0,0,0);
		m_atlas.spriteList.Add(sp);
		m_sprite.atlas = m_atlas;
		m_sprite.spriteName = sp.name;
		
		// とりあえず非表示にしておく.
		m_sprite.alpha = 0;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		updateColor();
	}
	
	private void updateColor()
	{
		// The child's parent is this GameObject unless it has been reparented. Assigning color
		// also sets alpha, so the zero alpha from Awake lasts only until the first Update.
		AL_LabelObject parent = m_spriteObj.transform.parent.GetComponent<AL_LabelObject>();
		if (parent != null) {
			// 色を無視して、アルファのみ親に合わせる.
			Color col = parent.getWorldColor();
			m_sprite.color = new Color(1,1,1,col.a);
		} else {
			// 色を無視.
			m_sprite.color = new Color(1,1,1,1);
		}
	}
	
	//--------------------------------------------------
	
	// 表示プロパティ.
	public bool visible {
		get { return m_sprite.enabled; }
		set { m_sprite.enabled = value; }
	}
	public void setSprite(Texture texture)
	{
		setSprite(texture, new Rect(0,0,texture.width, texture.height));
	}
	public void setSprite(Texture texture, Rect rect) {
		
		m_atlas.spriteList[0].outer = rect;
		m_atlas.spriteMaterial.mainTexture = texture;
		// Sizes the widget to the rect just stored, so a 64x32 rect gives a 64x32 sprite.
		m_sprite.MakePixelPerfect();
		
		// 深度を移動.
		m_spriteObj.transform.localPosition = new Vector3(0,0,-0.001f);
	}
	
	// 横幅.
	public float getWidth() {
		if (m_atlas.spriteMaterial.mainTexture != null) {
			return m_atlas.spriteList[0].outer.width;
		} else {
			return 0;
		}
	}
	public float getHeight() {
		if (m_atlas.spriteMaterial.mainTexture != null) {
			return m_atlas.spriteList[0].outer.height;
		} else {
			return 0;
		}
	}
}
