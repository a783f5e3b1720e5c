/*
 * Extends NGUI's UISprite with a layout model. Position, anchor, offset, scale, mirror and alpha
 * are kept in fields and turned into the transform and alpha on every Update. One of the init
 * overloads must run first, since both record the sprite's pixel size as the base size that Update
 * scales. The setters only change fields, so their effect shows on the next Update; the
 * setLocalPos methods write the transform directly and are overwritten there.
 */
using UnityEngine;

public class AL_UISprite : UISprite {
	protected float m_rot = 0f;
	protected bool m_reverse = false;
	protected Rect m_windowRect;
	protected Vector3 m_size;
	protected Vector3 m_pos = new Vector3(0f, 0f);
	protected Vector3 m_posOffset = new Vector3(0f, 0f);
	protected Vector3 m_scale  = new Vector3(1f, 1f);
	protected Vector3 m_extraScale  = new Vector3(1f, 1f);
	protected float m_alpha = 1f;
	protected float m_alphaMag = 1f;
	private bool m_scaleFlg = true;

	protected Vector2 m_anchor = new Vector2 (0f , 0f);
	
	protected bool m_yPlusEqualUpFlg = true;
	
	private float m_screenScale = 1.0f;

	public bool Reverse {
		set { m_reverse = value; } 
		get { return m_reverse; }
	}

	public bool ScaleingFlg {
		set { m_scaleFlg = value; }
		get { return m_scaleFlg; }
	}

	public bool yPlusEqualUpFlg {
		set { m_yPlusEqualUpFlg = value; }
		get { return m_yPlusEqualUpFlg; }
	}
	public float ScreenScale {
		set { m_screenScale = value; }
	}
	
	public void init(GameObject _parent, Camera _camera) {
		this.gameObject.transform.parent = _parent.transform;
		float width = this.mSprite.outer.width;
		float height = this.mSprite.outer.height;
		float depth = 1f;
		this.gameObject.transform.localScale = new Vector3 (width, height, depth);
		// Positions are then fractions of the camera's pixel rect: with a 640-pixel-wide camera, x
		// 0.5 maps to 320.
		m_windowRect = _camera.pixelRect;
		pivot = UIWidget.Pivot.TopLeft;
		m_size = this.gameObject.transform.localScale;
	}

	public void init() {
		float width = this.mSprite.outer.width;
		float height = this.mSprite.outer.height;
		float depth = 1f;
		this.gameObject.transform.localScale = new Vector3 (width, height, depth);
		// A unit window rect makes positions plain pixel values, since Update multiplies them by a
		// width and height of 1.
		m_windowRect = new Rect (0f, 0f, 1f, 1f);
		pivot = UIWidget.Pivot.TopLeft;
		m_size = this.gameObject.transform.localScale;
		// Update reassigns alpha from m_alpha and m_alphaMag, so this zero lasts only until then.
		alpha = 0;
	}
	
	public void Update() {
		
		base.Update();
		
		float reverse = 1;
		float extraPosX = 0;
		
		// With ScaleingFlg off, unit scale replaces m_scale for both size and anchor, while
		// m_extraScale and ScreenScale still apply.
		Vector3 scale = m_scale;
		if( !m_scaleFlg ) {
			scale = Vector3.one;
		}
		
		// Mirroring gives a negative x scale, and extraPosX is that same negative width.
		// Subtracting it below moves the mirrored top-left pivot right by the width, so the sprite
		// covers the same area. Example: base width 100 at unit scales gives scale x -100 and
		// shifts x by +100.
		if( m_reverse ) {
			reverse = -1f;
			extraPosX = m_size.x * (scale.x * m_extraScale.x * reverse) * m_screenScale;
		}
		this.gameObject.transform.localScale = new Vector3( m_size.x * (scale.x * m_extraScale.x * reverse)* m_screenScale, m_size.y * (scale.y * m_extraScale.y) * m_screenScale, 1 );
		
		Vector2 fixedPos = new Vector2(0, 0);
		
		// The anchor is scaled by the sprite scales and subtracted, in the same units as m_pos,
		// while the offset is added unscaled.
		fixedPos.x = m_pos.x - m_anchor.x * scale.x * m_extraScale.x + m_posOffset.x;
		fixedPos.y = m_pos.y - m_anchor.y * scale.y * m_extraScale.y + m_posOffset.y;
		
		int yVal = -1;
		if ( m_yPlusEqualUpFlg ) {
			yVal = 1;
		}
		
		// Values are floored to whole pixels, and the sign of y flips afterwards when
		// yPlusEqualUpFlg is false, so 10.7 becomes -10.
		this.gameObject.transform.localPosition = new Vector3(
			Mathf.FloorToInt(fixedPos.x * m_windowRect.width * m_screenScale - extraPosX),
			Mathf.FloorToInt(fixedPos.y * m_windowRect.height * m_screenScale) * yVal,
			m_pos.z
			);
		
		alpha = m_alpha * m_alphaMag;
	}
	public void setPos(float x, float y, float z) {
		m_pos = new Vector3 (x,y,z);
	}
	public void setPos(float x, float y) {
		m_pos = new Vector3 (x,y, m_pos.z);
	}
	public void setPosX(float x) {
		m_pos = new Vector3 (x, m_pos.y, m_pos.z);
	}
	public void setPosY(float y) {
		m_pos = new Vector3 (m_pos.x, y, m_pos.z);
	}
	public void setPosZ(float z) {
		m_pos = new Vector3 (m_pos.x, m_pos.y, z);
	}
	public Vector3 getBasePos() {
		return m_pos;
	}
	public Vector3 getPos() {
		return m_pos;
	}
	/// <summary>
	/// The next Update recomputes localPosition from m_pos, so this write lasts only until then.
	/// </summary>
	public void setLocalPosX(float x) {
		this.gameObject.transform.localPosition = new Vector3(x, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
	}
	public void setLocalPosY(float y) {
		this.gameObject.transform.localPosition = new Vector3(this.gameObject.transform.localPosition.x, y, this.gameObject.transform.localPosition.z);
	}
	public void setLocalPos(float x,float y)
	{
		this.gameObject.transform.localPosition = new Vector3(x, y, this.gameObject.transform.localPosition.z);
	}
	public void addPos(float x, float y) {
		m_pos = new Vector3 (m_pos.x + x, m_pos.y + y, m_pos.z);
	}
	public void addPosX(float x) {
		m_pos = new Vector3 (m_pos.x + x, m_pos.y, m_pos.z);
	}
	public void addPosY(float y) {
		m_pos = new Vector3 (m_pos.x, m_pos.y + y, m_pos.z);
	}
	
	/// <summary>
	/// m_size is the base size that Update multiplies by every scale; init sets it from the
	/// sprite's outer rect.
	/// </summary>
	public void setSize(int x, int y) {
		m_size = new Vector3 (x,y);
	}
	public Vector3 getSize() {
		return m_size;
	}
	public void setSizeX(int x) {
		m_size = new Vector3 (x, m_size.y);
	}
	/// <summary>
	/// Floors to an int first, so 12.7 becomes 12.
	/// </summary>
	public void setSizeX(float x) {
		setSizeX(Mathf.FloorToInt(x));
	}
	public void setSizeY(int y) {
		m_size = new Vector3 (m_size.x, y);
	}
	public void setSizeY(float y) {
		setSizeY(Mathf.FloorToInt(y));
	}
	
	
	public void setOffsetX(float x) {
		m_posOffset = new Vector3(x, m_posOffset.y);
	}
	public void setOffsetY(float y) {
		m_posOffset = new Vector3(m_posOffset.x, y);
	}
	public void setOffset(float x, float y) {
		m_posOffset = new Vector3(x, y);
	}
	public void addOffsetX(float x) {
		m_posOffset = new Vector3(m_posOffset.x + x, m_posOffset.y);
	}
	public void addOffsetY(float y) {
		m_posOffset = new Vector3(m_posOffset.x, m_posOffset.y + y);
	}
	public void addOffset(float x, float y) {
		m_posOffset = new Vector3(m_posOffset.x + x, m_posOffset.y + y);
	}
	
	public void setScale(float scale) {
		setScaleX(scale);
		setScaleY(scale);
	}
	public void setScale(float scaleX, float scaleY) {
		setScaleX(scaleX);
		setScaleY(scaleY);
	}
	public void setScaleX(float scaleX) {
		m_scale.x = scaleX;
	}
	public void setScaleY(float scaleY) {
		m_scale.y = scaleY;
	}
	
	public Vector2 getScale() {
		return (Vector2)m_scale;
	}
	/// <summary>
	/// Leaves out m_extraScale and ScreenScale, unlike the size Update applies.
	/// </summary>
	public Vector2 getScaleSize() {
		return new Vector2(m_scale.x * m_size.x, m_scale.y * m_size.y);
	}
	
	public void setExtraScale(float scale) {
		setExtraScaleX(scale);
		setExtraScaleY(scale);
	}
	public void setExtraScale(float scaleX, float scaleY) {
		setExtraScaleX(scaleX);
		setExtraScaleY(scaleY);
	}
	public void setExtraScaleX(float scaleX) {
		m_extraScale.x = scaleX;
	}
	public void setExtraScaleY(float scaleY) {
		m_extraScale.y = scaleY;
	}
	
	public void setAnchor(float x, float y) {
		m_anchor = new Vector2 (x, y);
	}
	
	public void setAnchorX(float x) {
		m_anchor = new Vector2 (x, m_anchor.y);
	}
	
	public void setAnchorY(float y) {
		m_anchor = new Vector2 (m_anchor.x, y);
	}
	
	public void setRotation(float rot) {
		m_rot = rot;
	}

	public void setAtlasMaterial(Texture tex) {
		atlas.spriteMaterial.mainTexture = tex;
	}
	public void setAtlasMaterial(Material mat) {
		if (atlas == null) Debug.Log("Atlas Null!!!!!");
		atlas.spriteMaterial = mat;
	}
	public void setMaterial(Material mat) {
		material = mat;
	}
	public Material getMaterial() {
		return material;
	}
	public void setTexture(Texture tex) {
		
		if (material == null) {
			Debug.Log("Mat Null!!!");
		}
		if (tex == null) {
			Debug.Log("Tex Null!!!");
		}
		
		material.mainTexture = tex;
	}
	
	public void setShader(Shader shader) {
		material.shader = shader;
	}
	
	/// <summary>
	/// Update multiplies this by m_alphaMag to get the widget alpha, so 0.5 times 0.5 gives 0.25.
	/// </summary>
	public void setAlpha(float alpha) {
		m_alpha = alpha;
	}
	public float getAlpha() {
		return m_alpha;
	}
	public void setAlphaMag(float alphaMag) {
		m_alphaMag = alphaMag;
	}
	public float getAlphaMag() {
		return m_alphaMag;
	}
	
	public void setHidden(bool flg) {
		if (flg) {
			visibleFlag = 1;
		} else {
			visibleFlag = 0;
		}
	}
	
	public void setReverse(bool flg) {
		m_reverse = flg;
	}
};
