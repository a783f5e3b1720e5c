/*
 * Builds one item row: a tappable background with normal and pressed sprites, a thumbnail, texts
 * for the item's name, type, count owned and sale price, and a NEW badge. Background and badge
 * atlases are created once per concrete runtime type and cached in static dictionaries, so
 * subclasses that override the texture or rects get their own atlases, while each panel has a
 * private thumbnail atlas filled by setThumbnailInfo. OnEnable and OnDisable show and hide the
 * parts together, and the badge appears half a second after enabling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AL_ItemInfoPanel : AL_UIObject {

	/// <summary>
	/// The handler receives the tapped panel itself, so one handler can serve many panels.
	/// </summary>
	public delegate void pressedFunc(AL_ItemInfoPanel obj);
	public pressedFunc OnPressed = null;

	private static UIAtlas s_bgAtlas = null;	//背景用のアトラス
	/// <summary>
	/// Keyed by GetType(), not by this base class; s_bgAtlas only carries the lookup result within
	/// one Awake.
	/// </summary>
	private static Dictionary<System.Type, UIAtlas> s_bgAtlasByType = new Dictionary<System.Type, UIAtlas>();
	private static UIAtlas s_newIconAtlas = null;	//NEWマーク用のアトラス
	private static Dictionary<System.Type, UIAtlas> s_newIconAtlasByType = new Dictionary<System.Type, UIAtlas>();

	private Transform m_trans;
	private UIAtlas m_atlas;
	private UISprite m_spriteBG;
	private UISprite m_spriteThumbnail;
	private UISprite m_spreiteNewIcon;
	private AL_TextView m_itemNameText;
	private AL_TextView m_typeText;
	private AL_TextView m_haveCountText;
	private AL_TextView m_salePriceText;

	private GameObject m_buttonObj;

	/// <summary>
	/// Every other member uses the objects built here, so a subclass overriding Awake has to call
	/// this version.
	/// </summary>
	protected virtual void Awake(){

		m_trans = this.gameObject.transform;

		UIAtlas.Sprite bgNormalSprite;
		UIAtlas.Sprite bgActiveSprite;
		UIAtlas.Sprite newIconSprite;

		//背景アトラスの生成
		s_bgAtlasByType.TryGetValue(GetType(), out s_bgAtlas);
		// TryGetValue leaves s_bgAtlas null when this type has no entry yet, and this check relies
		// on that.
		if(s_bgAtlas == null)
		{
			GameObject obj = AL_RoomManager.createAtlas(useTexture);
			obj.name = "itemBgAtlas";
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			s_bgAtlas = obj.GetComponent<UIAtlas>();
			s_bgAtlasByType[GetType()] = s_bgAtlas;
			// The virtual rects are read only when a type's atlas is first built; later panels of
			// the same type look the sprites up by these names.
			bgNormalSprite = s_bgAtlas.addSprite("bg_normal", bgNormalRect());
			bgActiveSprite = s_bgAtlas.addSprite("bg_pressed", bgActiveRect());
		}
		else
		{
			bgNormalSprite = s_bgAtlas.GetSprite("bg_normal");
			bgActiveSprite = s_bgAtlas.GetSprite("bg_pressed");
		}

		m_atlas = s_bgAtlas;
		
		//BG
		{
			GameObject bgObj = new GameObject("bgObj");
			bgObj.transform.parent = m_trans;
			bgObj.transform.localPosition = new Vector3(0, 0, 0);
			// Scale equals the sprite's pixel size, 720x194 with the base rects, so the background
			// draws at its native size.
			bgObj.transform.localScale = new Vector3(bgNormalSprite.outer.width, bgNormalSprite.outer.height, 0);
			m_spriteBG = bgObj.AddComponent<UISprite>();
			m_spriteBG.pivot = UIWidget.Pivot.TopLeft;
			m_spriteBG.atlas = m_atlas;
			m_spriteBG.spriteName = bgNormalSprite.name;

			// The returned object is kept for buttonObject and getPanelCollider; OnClick is passed
			// by name, so renaming that method must be matched here.
			m_buttonObj = AL_RoomManager.addImageButtonComponentInChild(m_spriteBG, gameObject, "OnClick", bgNormalSprite.name, bgActiveSprite.name);
		}

		//顯名
		{
			GameObject obj = new GameObject ("itemName");
			obj.transform.parent = m_trans;
			// Text, thumbnail and badge use z values of -10, -100 and -110, giving each layer its
			// own depth.
			obj.transform.localPosition = new Vector3(201, -29, -10);
			obj.transform.localScale = Vector3.one;
			m_itemNameText = obj.AddComponent<AL_TextView>();
			m_itemNameText.defaultFontSize = 27;
			m_itemNameText.m_defaultFontStuffRateX = 0.9f;
			m_itemNameText.defaultColor = new Color(0.4f, 0.4f, 0.4f);
			m_itemNameText.cacheText = true;
		}
		//タイプ
		{
			GameObject obj = new GameObject ("type");
			obj.transform.parent = m_trans;
			obj.transform.localPosition = new Vector3(203, -65, -10);
			obj.transform.localScale = Vector3.one;
			m_typeText = obj.AddComponent<AL_TextView>();
			m_typeText.defaultFontSize = 25;
			m_typeText.defaultColor = new Color (135/255.0f, 153/255.0f, 153/255.0f);
			m_typeText.omissionCount = 15;
			m_typeText.cacheText = true;
		}

		//アバターアイコン
		{
			//アトラスの生成
			UIAtlas atlas;
			{
				// Unlike the shared atlases, each panel owns this one, with no texture and an
				// empty rect until setThumbnailInfo fills both, so panels can show different
				// thumbnails.
				GameObject atlasObj = AL_RoomManager.createAtlas((Texture)null);
				atlasObj.name = "thumbnailAtlas";
				atlasObj.transform.parent = m_trans;
				atlasObj.transform.localPosition = Vector3.zero;
				atlasObj.transform.localScale = Vector3.one;
				atlas = atlasObj.GetComponent<UIAtlas>();
			}
			UIAtlas.Sprite thumbnailSprite = atlas.addSprite("thumbnail", new Rect(0, 0, 0, 0));

			//オブジェクトの生成
			GameObject obj = new GameObject ("thumbnail");
			obj.transform.parent = m_trans;
			obj.transform.localPosition = new Vector3(44, -33, -100);
			// Fixed 128x128 display size whatever rect the thumbnail uses.
			obj.transform.localScale = new Vector3(128, 128);
			m_spriteThumbnail = obj.AddComponent<UISprite>();
			m_spriteThumbnail.pivot = UIWidget.Pivot.TopLeft;
			m_spriteThumbnail.atlas = atlas;
			m_spriteThumbnail.spriteName = thumbnailSprite.name;
		}

		//所持数
		{
			GameObject obj = new GameObject ("haveCount");
			obj.transform.parent = m_trans;
			obj.transform.localPosition = new Vector3(334, -100, -10);
			obj.transform.localScale = Vector3.one;
			m_haveCountText = obj.AddComponent<AL_TextView>();
			m_haveCountText.defaultFontSize = 25;
			m_haveCountText.defaultColor = new Color (135/255.0f, 153/255.0f, 153/255.0f);
			m_haveCountText.cacheText = true;
		}
		
		//売値
		{
			GameObject obj = new GameObject ("salePrice");
			obj.transform.parent = m_trans;
			obj.transform.localPosition = new Vector3(334, -143, -10);
			obj.transform.localScale = Vector3.one;
			m_salePriceText = obj.AddComponent<AL_TextView>();
			m_salePriceText.defaultFontSize = 25;
			m_salePriceText.defaultColor = new Color (135/255.0f, 153/255.0f, 153/255.0f);
			m_salePriceText.cacheText = true;
		}

		//Newアイコン
		{
			//アトラスの生成
			s_newIconAtlasByType.TryGetValue(GetType(), out s_newIconAtlas);
			if(s_newIconAtlas == null)
			{
				{
					GameObject atlasObj = AL_RoomManager.createAtlas(useTexture);
					// Kept out of the hierarchy view, unlike the background atlas built above.
					atlasObj.hideFlags = HideFlags.HideInHierarchy;
					atlasObj.name = "ItemNewIconAtlas";
					atlasObj.transform.localPosition = Vector3.zero;
					atlasObj.transform.localScale = Vector3.one;
					s_newIconAtlas = atlasObj.GetComponent<UIAtlas>();
					s_newIconAtlasByType[GetType()] = s_newIconAtlas;
				}
				newIconSprite = s_newIconAtlas.addSprite ("newIcon", newIconRect());
			}
			else{
				newIconSprite = s_newIconAtlas.GetSprite("newIcon");
			}
			
			//オブジェクトの生成
			GameObject obj = new GameObject ("newIconObj");
			obj.transform.parent = m_trans;
			obj.transform.localPosition = new Vector3(0, 5, -110);
			obj.transform.localScale = Vector3.one;
			m_spreiteNewIcon = obj.AddComponent<UISprite>();
			m_spreiteNewIcon.pivot = UIWidget.Pivot.TopLeft;
			m_spreiteNewIcon.atlas = s_newIconAtlas;
			m_spreiteNewIcon.spriteName = newIconSprite.name;

			if(m_spreiteNewIcon != null)
				m_spreiteNewIcon.MakePixelPerfect();
		}

		// Fills the count and price texts with 0 so a panel shows values before any caller sets
		// them.
		haveCount = 0;
		salePrice = 0;
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

	/// <summary>
	/// The badge turns transparent each time the panel is enabled and the coroutine makes it opaque
	/// after a delay.
	/// </summary>
	void OnEnable(){
		m_spriteBG.enabled = true;
		m_spriteThumbnail.alpha = 1;
		m_spreiteNewIcon.alpha = 0;

		StartCoroutine (updateNewIcon(true));//newアイコンの表示更新

		m_typeText.visible = true;
		m_haveCountText.visible = true;
		m_salePriceText.visible = true;
	}

	/// <summary>
	/// Hides the same parts OnEnable shows; the text views are hidden through their visible flag
	/// rather than disabled.
	/// </summary>
	void OnDisable(){
		m_spriteBG.enabled = false;
		m_spriteThumbnail.alpha = 0;
		m_spreiteNewIcon.alpha = 0;

		m_typeText.visible = false;
		m_haveCountText.visible = false;
		m_salePriceText.visible = false;
	}

	//オブジェクトがタップされた
	private void OnClick(){
		if(OnPressed != null){
			OnPressed(this);
		}
	}

	//使用するテクスチャ
	protected virtual Texture useTexture
	{
		// Read while building both cached atlases, so an override applies to every panel of that
		// type.
		get{
			return Resources.Load("myRoom/myRoom_item_summary") as Texture;
		}
	}

	//使用するバナー背景 nomalのRect
	protected virtual Rect bgNormalRect()
    {
        return new Rect(0, 94, 720, 194);
    }

    //使用するバナー背景 ActivedのRect
    protected virtual Rect bgActiveRect()
	{
		return new Rect(0, 290, 720, 194);
	}
	
	//使用するNewアイコンのRect
	protected virtual Rect newIconRect()
	{
		return new Rect(796, 962, 90, 62);
	}

	//パネルのコライダを取得する
	protected BoxCollider getPanelCollider()
    {
        // Returns null when the button object has no BoxCollider.
        return m_buttonObj.GetComponent<BoxCollider>();
    }

	//RenderTextureの有効無効を切り替える
	protected void setEnableRenderTexture(bool enable)
    {
        // Applies one setting to all four text views; sprites and thumbnail are left as they are.
        m_itemNameText.renderTextureEnable = enable;
        m_typeText.renderTextureEnable = enable;
        m_haveCountText.renderTextureEnable = enable;
        m_salePriceText.renderTextureEnable = enable;
    }

	public GameObject buttonObject{
		get{ 
			return m_buttonObj;
		}
	}

	//顯名
	public string itemName{
		set{
			// Each text setter clears the old text before drawing the new one asynchronously.
			m_itemNameText.removeText();
			m_itemNameText.drawCharaAsync(value);
		}
	}

	//タイプ
	public string typeText{
		set{
			m_typeText.removeText();
			m_typeText.drawCharaAsync(value);
		}
	}

	//所持数
	public int haveCount{
		set{
			m_haveCountText.removeText();
			// For a value of 3 the text reads "3 個".
			m_haveCountText.drawCharaAsync(string.Format("{0} 個", value));
		}
	}

	//売値
	public int salePrice{
		set{
			int price = value;
			string str;
			
			// -1 gets fixed text in place of a price; any other value, including other negatives,
			// is printed as a number, so 250 gives "マニー 250 枚".
			if(price == -1){
				str = string.Format("売却不可");
			}
			else{
				str = "マニー" + " " + price + " 枚";
			}
			m_salePriceText.removeText();
			m_salePriceText.drawCharaAsync(str);
		}
	}

	//Newマークを表示する
	public bool newItem{
		set{
			if(m_spreiteNewIcon != null){
				// This toggles enabled, while OnEnable and the coroutine drive alpha; the badge is
				// seen only when both allow it.
				m_spreiteNewIcon.enabled = value;
			}
		}
	}

	public void setThumbnailInfo(Texture texture, Rect rect){
		// Changes only this panel's private atlas; the rect is given in the same pixel terms as
		// the other sprite rects.
		m_spriteThumbnail.atlas.spriteMaterial.mainTexture = texture;
		m_spriteThumbnail.GetAtlasSprite().outer = rect;

	}

	//newアイコンの表示を更新する
	private IEnumerator updateNewIcon(bool enable){
		//フッタに隠れて表示されないことがあるのでフレームレートの間はアイコンを見えなくする
		yield return new WaitForSeconds(0.50f);

		// The shown code starts this coroutine only with true, so after the wait the badge becomes
		// opaque.
		m_spreiteNewIcon.alpha = enable ? 1 : 0;
	}
}
