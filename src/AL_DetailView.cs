/*
 * Builds an item detail panel at runtime in Awake. It makes one atlas whose sprites are pixel
 * regions of a shared texture, then adds a sliced background, header plates, dash lines, a sale
 * button, a minus/plus counter, an item icon with its own atlas, and text views for the name,
 * owned count, price and description. Public setters store new values and raise dirty flags, and
 * Update applies them once per frame: it centres the name once its width is known, enables the
 * counter buttons from the current count, and redraws the price line. Subclasses change the layout
 * by overriding the virtual sprite factories, position properties and setup methods, and can add
 * equip, remove, buy or try-on buttons that share the atlas. Button clicks reach this object
 * through handler names passed as strings, so OnSaleClick, OnMinusClick and OnPlusClick must keep
 * those names.
 */
using UnityEngine;

/// <summary>
/// 詳細欄
/// </summary>
public abstract class AL_DetailView : MonoBehaviour
{
	/// <summary>
	/// Cached transform of this panel. Every object created in Awake and in the add...Button
	/// helpers is parented to it, so all positions below are local offsets, most with negative y
	/// measured down from the panel's top.
	/// </summary>
	protected Transform m_trans;
	
	/// <summary>
	/// Parent of the item name view only. Update moves this anchor, not the view, to centre the
	/// name, so the view keeps its fixed local offset of (360, -23).
	/// </summary>
	private Transform m_transItemNameAnchor;
	
	/// <summary>
	/// Atlas built in code for every panel sprite except the icon. Each UIAtlas.Sprite added to it
	/// is a pixel region of the texture that setTexture puts on its material.
	/// </summary>
	private UIAtlas m_atlas;
	
	private UISlicedSprite m_spriteBG;
	private UISprite m_spriteSaleButton;
	private UISprite m_spriteMinusButton;
	private UISprite m_spritePlusButton;
	protected UISprite m_spriteIcon;
	private UISprite m_spriteThumbnailBase;
	private UISprite m_spriteHaveCountBase;
	private UISprite m_spriteSalePriceBase;
	
	private UISprite m_spriteHaveCountText;
	private UISprite m_spriteSalePriceText;
	
	private UISprite m_spriteDashLineTop;
	private UISprite m_spriteDashLineBottom;

	/// <summary>
	/// Counter showing how many units to sell. Its number is the sale count, which the minus and
	/// plus handlers keep between 1 and m_maxSaleCount.
	/// </summary>
	protected AL_Number m_numberSaleCountComp;
	
	protected AL_TextView m_itemNameView;
	
	protected AL_TextView m_haveCountView;
	protected AL_TextView m_salePriceView;
	
	protected AL_TextView m_typeTextView;
	protected AL_TextView m_detailTextView;
	
	/// <summary>
	/// Owned count last passed to haveCount; the same value becomes m_maxSaleCount.
	/// </summary>
	protected int m_haveCount;
	/// <summary>
	/// Sale price. A value of -1 means the item cannot be sold, which Update shows as text and by
	/// disabling the sale button.
	/// </summary>
	private int m_salePrice;

	/// <summary>
	/// Set by itemName. It stays true across frames until the name view reports ready, because the
	/// text width used for centring is only read then.
	/// </summary>
	private bool  m_updateItemName = false;
	/// <summary>
	/// Digit sprite layout from getNumberInfo. It is fetched first in Awake because setTexture, at
	/// the end of Awake, hands it to the counter.
	/// </summary>
	private AL_NumberSpriteInfo m_numberInfo;
	/// <summary>
	/// Image button found under the sale sprite. It is null when setSaleButtonObject added no
	/// button component, and saleButtonEnable then does nothing.
	/// </summary>
	private UIImageButton m_saleImageButton;
	/// <summary>
	/// Upper bound for the sale counter; the haveCount setter overwrites it with the owned count.
	/// </summary>
	protected int m_maxSaleCount = 1;
	/// <summary>
	/// Starts true so the first Update sets the counter buttons even if no setter ran.
	/// </summary>
	private bool m_updateButtonStatus = true;
	/// <summary>
	/// Only "JEWEL" changes the price labels; any other value, this default included, selects the
	/// money words.
	/// </summary>
	private string m_priceType = "COIN";
	/// <summary>
	/// Starts true so the price line is drawn on the first Update.
	/// </summary>
	private bool m_updateSalePrice = true;

	protected virtual void Awake()
	{
		m_numberInfo = getNumberInfo();

		m_trans = gameObject.transform;
		
		// アトラス
		GameObject atlasObj = new GameObject("atlasObj");
		atlasObj.hideFlags = HideFlags.DontSave;
		atlasObj.transform.parent = m_trans;
		atlasObj.transform.localPosition = Vector3.zero;
		atlasObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_atlas = atlasObj.AddComponent<UIAtlas>();
		// Material with the "AL_Base" shader; its texture stays empty until setTexture runs at the
		// end of Awake.
		m_atlas.spriteMaterial = new Material(Shader.Find("AL_Base"));

		// BG
		UIAtlas.Sprite bgSprite = addBgSprite();		
		// The sprite factories are virtual, so a subclass can move or rename any region. The
		// returned names are what the widgets below refer to, so each entry must be in the atlas
		// before a widget takes its name.
		m_atlas.spriteList.Add(bgSprite);
		
		// 売却ボタン(通常)
		UIAtlas.Sprite sellNormalSprite = addSaleNormalButtonSprite();			
		m_atlas.spriteList.Add(sellNormalSprite);
		// 売却ボタン(押されてる)
		UIAtlas.Sprite sellPressedSprite = addSalePressedButtonSprite();
		// The pressed and disabled sale sprites are optional. An override may return null; that
		// sprite is then left out of the atlas, and setSaleButtonObject receives null.
		if (sellPressedSprite!=null) {
			m_atlas.spriteList.Add(sellPressedSprite);
		}
		UIAtlas.Sprite sellDisableSprite = addSaleDisableButtonSprite();
		if (sellDisableSprite!=null) {
			m_atlas.spriteList.Add(sellDisableSprite);
		}
		
		// 数量-ボタン(通常)
		UIAtlas.Sprite minusNormalSprite = addMinusNormalButtonSprite();		
		m_atlas.spriteList.Add(minusNormalSprite);
		// 数量-ボタン(押されてる)
		UIAtlas.Sprite minusPressedSprite = addMinusPressedButtonSprite();		
		m_atlas.spriteList.Add(minusPressedSprite);
		
		// 数量+ボタン(通常)
		UIAtlas.Sprite plusNormalSprite = addPlusNormalButtonSprite();		
		m_atlas.spriteList.Add(plusNormalSprite);
		// 数量+ボタン(押されてる)
		UIAtlas.Sprite plusPressedSprite = addPlusPressedButtonSprite();		
		m_atlas.spriteList.Add(plusPressedSprite);

		UIAtlas.Sprite thumbnailBaseSprite = addThumbnailBaseSprite();		
		m_atlas.spriteList.Add(thumbnailBaseSprite);
		
		UIAtlas.Sprite headerTextBaseSprite = addHeaderTextBaseSprite();		
		m_atlas.spriteList.Add(headerTextBaseSprite);
		
		UIAtlas.Sprite headerHaveCountTextSprite = addHeaderHaveCountTextSprite();		
		m_atlas.spriteList.Add(headerHaveCountTextSprite);
		
		UIAtlas.Sprite headerSaleTextSprite = addHeaderSaleTextSprite();		
		m_atlas.spriteList.Add(headerSaleTextSprite);

		// addSprite registers the dash line in the atlas directly, unlike the factory sprites
		// above, which are added by hand. Its 655x22 region also gives both dash lines their
		// scale.
		UIAtlas.Sprite dashLineSprite =  m_atlas.addSprite("dashLine", new Rect(32, 60, 655, 22));
		
		GameObject bgObj = new GameObject("background");
		bgObj.transform.parent = m_trans;
		bgObj.transform.localPosition = Vector3.zero; 
		// Scale sets the background's size: 720 wide and bgHeight tall (918 by default). The
		// source region is only 112 pixels high, so as a sliced sprite it keeps its 83-pixel top
		// and 29-pixel bottom borders and stretches the middle.
		bgObj.transform.localScale = new Vector3(720, bgHeight, 10);
		m_spriteBG = bgObj.AddComponent<UISlicedSprite>();
		m_spriteBG.pivot = UIWidget.Pivot.TopLeft;
		m_spriteBG.atlas = m_atlas;
		m_spriteBG.spriteName = bgSprite.name;
		// Lowest depth, so every other panel widget draws above the background.
		m_spriteBG.depth = -10;
		
		GameObject haveCountBaseObj = new GameObject("haveCountBase");	
		haveCountBaseObj.transform.parent = m_trans;
		// Owned-count plate. Its label sprite below is placed 34 px to the right and 11 px lower,
		// at (368, -185).
		haveCountBaseObj.transform.localPosition = new Vector3(334, -174, -5);
		m_spriteHaveCountBase = haveCountBaseObj.AddComponent<UISprite>();
		m_spriteHaveCountBase.pivot = UIWidget.Pivot.TopLeft;
		m_spriteHaveCountBase.atlas = m_atlas;
		m_spriteHaveCountBase.spriteName = headerTextBaseSprite.name;
		m_spriteHaveCountBase.depth = 2;		
		
		GameObject salePriceBaseObj = new GameObject("salePriceBase");	
		salePriceBaseObj.transform.parent = m_trans;
		// Sale-price plate, 92 px below the owned-count plate. Its label comes from the
		// overridable SalePriceTextPosition, which by default is again 34 px right and 11 px
		// lower.
		salePriceBaseObj.transform.localPosition = new Vector3(334, -266, -5);
		m_spriteSalePriceBase = salePriceBaseObj.AddComponent<UISprite>();
		m_spriteSalePriceBase.pivot = UIWidget.Pivot.TopLeft;
		m_spriteSalePriceBase.atlas = m_atlas;
		m_spriteSalePriceBase.spriteName = headerTextBaseSprite.name;
		m_spriteSalePriceBase.depth = 2;		
		
		GameObject haveCountObj = new GameObject("haveCountText");	
		haveCountObj.transform.parent = m_trans;
		haveCountObj.transform.localPosition = new Vector3(368, -185, -8);
		m_spriteHaveCountText = haveCountObj.AddComponent<UISprite>();
		m_spriteHaveCountText.pivot = UIWidget.Pivot.TopLeft;
		m_spriteHaveCountText.atlas = m_atlas;
		m_spriteHaveCountText.spriteName = headerHaveCountTextSprite.name;
		m_spriteHaveCountText.depth = 3;
		
		GameObject salePriceObj = new GameObject("salePriceText");	
		salePriceObj.transform.parent = m_trans;
		salePriceObj.transform.localPosition = SalePriceTextPosition();
		m_spriteSalePriceText = salePriceObj.AddComponent<UISprite>();
		m_spriteSalePriceText.pivot = UIWidget.Pivot.TopLeft;
		m_spriteSalePriceText.atlas = m_atlas;
		m_spriteSalePriceText.spriteName = headerSaleTextSprite.name;
		m_spriteSalePriceText.depth = 3;
		
		GameObject dashLineTopObj = new GameObject("dashLineTop");
		dashLineTopObj.transform.parent = m_trans;
		dashLineTopObj.transform.localPosition = new Vector3(32, -427.5f, -1);
		// Dash lines take their size, 655x22, from the sprite region, since scale sets a widget's
		// size here.
		dashLineTopObj.transform.localScale = new Vector3(dashLineSprite.outer.width, dashLineSprite.outer.height, 1.0f);
		m_spriteDashLineTop = dashLineTopObj.AddComponent<UISprite>();
		m_spriteDashLineTop.pivot = UIWidget.Pivot.TopLeft;
		m_spriteDashLineTop.atlas = m_atlas;
		m_spriteDashLineTop.spriteName = dashLineSprite.name;
		
		// -1 is a sentinel from dashLineBottomY: an override that returns it gets no bottom line,
		// and m_spriteDashLineBottom stays null. By default the line goes at -763 + 0.5 = -762.5,
		// matching the half-pixel offset of the top line at -427.5.
		if (dashLineBottomY!=-1)
		{			
			dashLineTopObj = new GameObject("dashLineBottom");
			dashLineTopObj.transform.parent = m_trans;
			dashLineTopObj.transform.localPosition = new Vector3(32, dashLineBottomY+0.5f, -1);
			dashLineTopObj.transform.localScale = new Vector3((int)dashLineSprite.outer.width, (int)dashLineSprite.outer.height, 1.0f);
			m_spriteDashLineBottom = dashLineTopObj.AddComponent<UISprite>();
			m_spriteDashLineBottom.pivot = UIWidget.Pivot.TopLeft;
			m_spriteDashLineBottom.atlas = m_atlas;
			m_spriteDashLineBottom.spriteName = dashLineSprite.name;
		}

		// 売却ボタン情報設定
		setSaleButtonObject(sellNormalSprite, sellPressedSprite, sellDisableSprite);
		
		// プラスマイナスボタン情報設定
		setIncDecButtonObject(minusNormalSprite, minusPressedSprite, plusNormalSprite, plusPressedSprite);
				
		
		GameObject thumbnailBaseObj = new GameObject("thumbnailBaseObj");
		thumbnailBaseObj.transform.parent = m_trans;
		thumbnailBaseObj.transform.localPosition = new Vector3(46, -106, -5);
		thumbnailBaseObj.transform.localScale = Vector3.one;
		m_spriteThumbnailBase = thumbnailBaseObj.AddComponent<UISprite>();
		m_spriteThumbnailBase.pivot = UIWidget.Pivot.TopLeft;
		m_spriteThumbnailBase.depth = 3;
		m_spriteThumbnailBase.atlas = m_atlas;
		m_spriteThumbnailBase.spriteName = thumbnailBaseSprite.name;
				
		// The icon position is overridable. The icon is scaled to 256x256 and placed in front (z
		// -20) of the thumbnail plate (z -5).
		Vector2 iconPos = iconPosition;
		GameObject iconObj = new GameObject("iconObj");	
		iconObj.transform.parent = m_trans;
		iconObj.transform.localPosition = new Vector3((float)iconPos.x, (float)iconPos.y, -20);
		iconObj.transform.localScale = new Vector3(256, 256, 1);
		m_spriteIcon = iconObj.AddComponent<UISprite>();
		
		// The icon gets its own atlas and material, so setIconTexture can swap its texture without
		// touching the shared panel texture.
		GameObject iconAtlasObj = new GameObject("atlasObj");
		iconAtlasObj.hideFlags = HideFlags.DontSave;
		iconAtlasObj.transform.parent = iconObj.transform;
		iconAtlasObj.transform.localPosition = Vector3.zero;
		iconAtlasObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_spriteIcon.atlas = iconAtlasObj.AddComponent<UIAtlas>();

		m_spriteIcon.pivot = UIWidget.Pivot.TopLeft;
		m_spriteIcon.depth = 1;
		m_spriteIcon.atlas.spriteMaterial = new Material(Shader.Find("AL_Base"));

		// Single sprite covering the whole icon texture. It is 256x256 until setIconTexture
		// resizes it to the texture's real size.
		UIAtlas.Sprite iconSprite = new UIAtlas.Sprite();
		iconSprite.name = "icon";
		iconSprite.outer = new Rect(0, 0, 256, 256);
		m_spriteIcon.atlas.spriteList.Add(iconSprite);
		m_spriteIcon.spriteName = iconSprite.name;
		
		
		{
			// Anchor at the panel origin, so Update can offset it by half the name's width while
			// the view's own position stays fixed.
			m_transItemNameAnchor = new GameObject("anchor").transform;
			m_transItemNameAnchor.parent = m_trans;
			m_transItemNameAnchor.transform.localPosition = Vector3.zero;
			m_transItemNameAnchor.transform.localScale = Vector3.one;
			
			GameObject obj = new GameObject("itemNameView");
			obj.transform.parent = m_transItemNameAnchor;
			obj.transform.localPosition = new Vector3(360, -23, -20);
			obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			m_itemNameView = obj.AddComponent<AL_TextView>();
			m_itemNameView.defaultFontSize = 32;
			// Colour channels are byte values divided by 255, giving the 0..1 floats that Color
			// expects.
			m_itemNameView.defaultColor = new Color((float)0x8c/0xff,(float)0x7a/0xff,(float)0x6f/0xff);
		}
		
		
		Vector2 haveCountPos = haveCountTextPosition;
		GameObject haveCountTextObj = new GameObject("haveCountView");	
		haveCountTextObj.transform.parent = m_trans;
		haveCountTextObj.transform.localPosition = new Vector3((float)haveCountPos.x, (float)haveCountPos.y, -20);
		haveCountTextObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_haveCountView = haveCountTextObj.AddComponent<AL_TextView>();
		m_haveCountView.defaultFontSize = 30;
		m_haveCountView.defaultColor = new Color(0.6f, 0.6f, 0.6f);
		
		Vector2 salePricePos = salePriceTextPosition;
		GameObject salePriceTextObj = new GameObject("salePriceView");	
		salePriceTextObj.transform.parent = m_trans;
		salePriceTextObj.transform.localPosition = new Vector3((float)salePricePos.x, (float)salePricePos.y, -20);
		salePriceTextObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_salePriceView = salePriceTextObj.AddComponent<AL_TextView>();
		m_salePriceView.defaultFontSize = 34;
		m_salePriceView.defaultColor =  new Color((float)0x80/0xff, (float)0x80/0xff, (float)0x80/0xff);		
				
		GameObject detailTextObj = new GameObject("detailText");	
		detailTextObj.transform.parent = m_trans;
		detailTextObj.transform.localPosition = new Vector3(48, -466, -20);
		detailTextObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_detailTextView = detailTextObj.AddComponent<AL_TextView>();
		m_detailTextView.defaultFontSize = 27;
		m_detailTextView.defaultColor = new Color(0.4f, 0.4f, 0.4f);
		// Line count for the description view; the name, count and price views keep their default.
		m_detailTextView.m_textLineCount = 30;

		// Defaults run through the setters. haveCount 1 sets the counter maximum to 1, so the
		// first Update disables both counter buttons. salePrice 0 queues a price line with the
		// sale button enabled.
		haveCount = 1;
		salePrice = 0;
		type = "";
		detailText = "";
		
		// Loads the shared texture from Resources. setTexture then sizes the button and plate
		// widgets to their sprite regions and loads the counter digits; it must run after those
		// widgets exist.
		setTexture(Resources.Load ("Common/common_detail") as Texture);
	}
	
	private void Start ()
	{

    }

	/// <summary>
	/// 数値のスプライト情報、重そうなので、欲しい時にもらう
	/// </summary>
	protected virtual AL_NumberSpriteInfo getNumberInfo()
	{
		// Red layout by default. An override can return AL_NumberSpriteInfo_CountBlue or another
		// layout; the result is read once in Awake.
		return new AL_NumberSpriteInfo_CountRed();
	}
	
	/// <summary>
	/// Digit layout read from the shared texture: ten 32x44 digits starting at (257, 979), one
	/// pixel apart, and a zero-sized comma.
	/// </summary>
	protected class AL_NumberSpriteInfo_CountRed : AL_NumberSpriteInfo
	{
		protected override void init()
		{
			for (int i = 0; i < 10; i++) {
				// Registers one sprite name per digit from 0 to 9. Both layouts use the same names
				// and differ only in where the digits start.
				setNumberSpriteName (i, "AL_NumberSpriteInfo_Count" + i.ToString ());
			}
			setCommaSpriteName ("AL_NumberSpriteInfo_Count_comma");
			m_startNumberPos.Set (257, 979);
			m_numberSize.Set (32, 44);
			m_numberSpaceWidth = 1;
			m_startCommaPos.Set (0, 0);
			m_commaSize.Set (0, 0);
		}
	}
	
	/// <summary>
	/// Same as the red layout, but it reads the digits from x 587 instead of 257.
	/// </summary>
	protected class AL_NumberSpriteInfo_CountBlue : AL_NumberSpriteInfo
	{

		protected override void init()
		{
			for (int i = 0; i < 10; i++) {
				setNumberSpriteName (i, "AL_NumberSpriteInfo_Count" + i.ToString ());
			}
			setCommaSpriteName ("AL_NumberSpriteInfo_Count_comma");
			m_startNumberPos.Set (587, 979);
			m_numberSize.Set (32, 44);
			m_numberSpaceWidth = 1;
			m_startCommaPos.Set (0, 0);
			m_commaSize.Set (0, 0);
		}
	}

	protected virtual void Update()
	{
		// Applies each of the three dirty flags at most once per frame, in the order name, counter
		// buttons, price.
		if (m_updateItemName) {
			// The text width is only read once the view is ready. Until then the flag stays set
			// and the check repeats next frame.
			if (m_itemNameView.isReady ()) {
				float textWidth = m_itemNameView.textWidth;
				// Shifts the anchor left by half the width. For example, a 200-pixel name moves it
				// to x -100, which puts the view's origin at 260 instead of 360.
				m_transItemNameAnchor.transform.localPosition = new Vector3 (textWidth * -0.5f, 0.0f, 0.0f);
				m_updateItemName = false;
			}
		}
		
		if (m_updateButtonStatus) {
			updateButtonStatus ();
			m_updateButtonStatus = false;
		}
		
		if (m_updateSalePrice) {
			// Clears the old text first, the same removeText-then-drawChara pattern that every
			// text setter here follows.
			m_salePriceView.removeText ();

			// -1 is the not-for-sale marker: the fixed text is shown and the sale button is
			// disabled. Any other value, 0 or negative included, is drawn as a price with the
			// button enabled.
			if(m_salePrice == -1)
			{
				// 売却不可
				m_salePriceView.drawChara("売却不可");
				saleButtonEnable = false;
			}
			else
			{
				// Draws the currency word, the price with group separators from N0, and the count
				// word. With priceType "JEWEL" and a price of 1500 this gives "宝石 1,500 個", using
				// the current culture's separator.
				m_salePriceView.drawChara(string.Format("{0} {1:N0} {2}", priceTypeSTR, m_salePrice, priceCountTypeSTR));
				saleButtonEnable = true;
			}

			m_updateSalePrice = false;
		}
	}
		
	public virtual int bgHeight
	{
		// Overridable background height in pixels. It is read once in Awake, so changing it later
		// does not resize the built panel.
		get{
			return 918;
		}
	}
	
	public virtual float dashLineBottomY
	{
		// Y of the bottom dash line; an override returns -1 to omit that line.
		get{
			return -763f;
		}		
	}

	/// <summary>
	///  テクスチャのセット
	/// </summary>
	protected void setTexture(Texture texture)
	{
		// Assigning the texture to the shared material updates every widget that uses m_atlas at
		// once.
		m_atlas.spriteMaterial.mainTexture = texture;
		// MakePixelPerfect sizes each sprite to its region of the texture. The null checks cover
		// widgets that an overriding setup method did not create. The background and dash lines
		// are skipped because they keep their explicit scales.
		if (m_spriteSaleButton != null) {
			m_spriteSaleButton.MakePixelPerfect();
		}
		if (m_spriteMinusButton != null) {
			m_spriteMinusButton.MakePixelPerfect();
		}
		if (m_spritePlusButton != null) {
			m_spritePlusButton.MakePixelPerfect();
		}
		if (m_spriteThumbnailBase != null) {
			m_spriteThumbnailBase.MakePixelPerfect();
		}
		if (m_spriteHaveCountBase != null) {
			m_spriteHaveCountBase.MakePixelPerfect();
		}
		if (m_spriteSalePriceBase != null) {
			m_spriteSalePriceBase.MakePixelPerfect();
		}
		if (m_spriteHaveCountText != null) {
			m_spriteHaveCountText.MakePixelPerfect();
		}
		if (m_spriteSalePriceText != null) {
			m_spriteSalePriceText.MakePixelPerfect();
		}
		// The counter builds its digit sprites from the same texture, using the layout from
		// getNumberInfo.
		if (m_numberSaleCountComp != null) {
			m_numberSaleCountComp.loadFromNumberSpriteInfo (m_numberInfo ,texture);
		}
	}
	
	/// <summary>
	/// アイテムアイコンのテクスチャ設定
	/// </summary>
	/// <param name='texture'>
	/// Texture.
	/// </param>
	public void setIconTexture(Texture texture)
	{
		// Sets the icon material's texture. For a non-null texture, the icon sprite's region is
		// widened to the full texture, e.g. 128x128 for a 128x128 image, so the whole image shows.
		// A null texture leaves the previous region.
		m_spriteIcon.atlas.spriteMaterial.mainTexture = texture;
		if (texture != null) {
			UIAtlas.Sprite sprite = m_spriteIcon.GetAtlasSprite ();
			sprite.outer = new Rect (0, 0, texture.width, texture.height);
		}
	}
		
	protected UIAtlas atlas
	{
		get {
			// Shared panel atlas, exposed for subclasses and the add...Button helpers.
			return m_atlas;
		}
	}

	protected virtual void setPlusMinusUI()
	{
		
	}

	protected virtual void setIncDecButtonObject(UIAtlas.Sprite minus_n_sprite, UIAtlas.Sprite minus_p_sprite, UIAtlas.Sprite plus_n_sprite, UIAtlas.Sprite plus_p_sprite)
	{		
		// Counter group at IncDecButtonPosition, (48, -806) by default: minus at its origin, plus
		// 161 px to the right, and the count between them.
		Vector2 decbtnpos = IncDecButtonPosition;
		GameObject buttonViewObj = new GameObject("buttonView");		
		buttonViewObj.transform.parent = m_trans;
		buttonViewObj.transform.localPosition = new Vector3((float)decbtnpos.x, (float)decbtnpos.y, -1);
		buttonViewObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		GameObject buttonObj = new GameObject("buttonObj [-]");
		buttonObj.transform.parent = buttonViewObj.transform;
		buttonObj.transform.localPosition = new Vector3(0, 0, 0);
		buttonObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_spriteMinusButton = buttonObj.AddComponent<UISprite>();
		m_spriteMinusButton.pivot = UIWidget.Pivot.TopLeft;
		m_spriteMinusButton.atlas = m_atlas;
		m_spriteMinusButton.spriteName = minus_n_sprite.name;
		m_spriteMinusButton.depth = 3;
		// Wires the minus sprite as an image button that calls OnMinusClick on this object by
		// name, with the normal and pressed sprite names.
		AL_RoomManager.addImageButtonComponentInChild(m_spriteMinusButton, gameObject, "OnMinusClick", minus_n_sprite.name, minus_p_sprite.name);

		GameObject buttonObj2 = new GameObject("buttonObj [+]");
		buttonObj2.transform.parent = buttonViewObj.transform;
		buttonObj2.transform.localPosition = new Vector3(161, 0, 0);
		buttonObj2.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_spritePlusButton = buttonObj2.AddComponent<UISprite>();
		m_spritePlusButton.pivot = UIWidget.Pivot.TopLeft;
		m_spritePlusButton.atlas = m_atlas;
		m_spritePlusButton.spriteName = plus_n_sprite.name;
		m_spritePlusButton.depth = 4;
		AL_RoomManager.addImageButtonComponentInChild(m_spritePlusButton, gameObject, "OnPlusClick", plus_n_sprite.name, plus_p_sprite.name);
		
		GameObject numberObj = new GameObject("count");
		numberObj.transform.parent = buttonViewObj.transform;
		numberObj.transform.localPosition = new Vector3(0, 0, -10);
		numberObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_numberSaleCountComp = numberObj.AddComponent<AL_Number>();
		m_numberSaleCountComp.init(2);
		m_numberSaleCountComp.pivot = AL_Number.Pivot.Center;
		// Number centred at (105, -9) within the group, between the minus button at 0 and the plus
		// button at 161.
		m_numberSaleCountComp.position = new Vector3(105, -9, -10);
		// Starts at 1, the lowest count the minus button allows.
		m_numberSaleCountComp.number = 1;
	}
	
	protected virtual void setSaleButtonObject(UIAtlas.Sprite sale_n_sprite, UIAtlas.Sprite sale_p_sprite, UIAtlas.Sprite disable_sprite)
	{		
		Vector2 saleButtonPos = saleButtonPosition;
		GameObject saleButtonObj = new GameObject("saleButtonObj");		
		saleButtonObj.transform.parent = m_trans;
		saleButtonObj.transform.localPosition = new Vector3((float)saleButtonPos.x, (float)saleButtonPos.y, -1);
		saleButtonObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		m_spriteSaleButton = saleButtonObj.AddComponent<UISprite>();
		m_spriteSaleButton.pivot = UIWidget.Pivot.TopLeft;
		m_spriteSaleButton.atlas = m_atlas;
		m_spriteSaleButton.spriteName = sale_n_sprite.name;
		m_spriteSaleButton.depth = 2;
		// The button component is only added when a pressed sprite exists. The disabled sprite's
		// name is then read too, so an override that returns a pressed sprite must also return a
		// disabled one.
		if( sale_p_sprite != null )
		{
			AL_RoomManager.addImageButtonComponentInChild(m_spriteSaleButton, gameObject, "OnSaleClick", sale_n_sprite.name, null, sale_p_sprite.name, disable_sprite.name);
		}
		// Looks up the image button the call above may have added; it stays null when none was
		// added.
		m_saleImageButton = m_spriteSaleButton.GetComponentInChildren<UIImageButton>();
	}
	
	protected virtual UIAtlas.Sprite addBgSprite()
	{
		UIAtlas.Sprite bgSprite = new UIAtlas.Sprite();
		bgSprite.name = "background";
		// The source region is 720x112. Awake stretches it to bgHeight using these borders, which
		// keep 83 pixels at the top and 29 at the bottom unscaled.
		bgSprite.outer = new Rect(0, 0, 720, 112);
		bgSprite.border = new Vector4(0, 83, 0, 29);
		
		return bgSprite;
	}
	
	protected virtual UIAtlas.Sprite addSaleNormalButtonSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "sale_normal";
		// The normal, pressed and disabled sale sprites are stacked 83 px apart in the texture (y
		// 478, 561, 644). Each is 330x82, with one pixel between them.
		sprite.outer = new Rect(289, 478, 330, 82);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addSalePressedButtonSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "sale_pressed";
		sprite.outer = new Rect(289, 561, 330, 82);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addSaleDisableButtonSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "sale_disable";
		sprite.outer = new Rect(289, 644, 330, 82);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addMinusNormalButtonSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "minus_normal";
		// Minus sprites sit at x 859 and plus sprites at x 928. Each is 68x68, with normal at y 51
		// and pressed at y 120.
		sprite.outer = new Rect(859, 51, 68, 68);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addMinusPressedButtonSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "minus_pressed";
		sprite.outer = new Rect(859, 120, 68, 68);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addPlusNormalButtonSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "plus_normal";
		sprite.outer = new Rect(928, 51, 68, 68);
		
		return sprite;
	}
	
	
	protected virtual UIAtlas.Sprite addPlusPressedButtonSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "plus_pressed";
		sprite.outer = new Rect(928, 120, 68, 68);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addThumbnailBaseSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "thumbnail_base";
		sprite.outer = new Rect(0, 424, 288, 288);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addHeaderTextBaseSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "headerText_base";
		// One plate region, shared by the owned-count and sale-price plates.
		sprite.outer = new Rect(289, 181, 343, 46);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addHeaderHaveCountTextSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "haveCountText";
		sprite.outer = new Rect(720, 1, 80, 24);
		
		return sprite;
	}
	
	protected virtual UIAtlas.Sprite addHeaderSaleTextSprite()
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = "salePriceText";
		sprite.outer = new Rect(884, 2, 78, 22);
		
		return sprite;
	}

	protected virtual Vector3 SalePriceTextPosition()
	{
		return new Vector3(368, -277, -8);
	}
	
	/// <summary>
	/// 装着ボタンを設置する　スプライトが登録されていなかったら使い
	/// </summary>
	/// <returns>
	/// 装着ボタンのスプライトがセットされているUISprite
	/// </returns>
	protected UISprite addWearButton(Vector3 position, string functionName)
	{
		
		// Reuses the sprite if an earlier call registered it, so calling this more than once adds
		// no duplicate atlas entries.
		UIAtlas.Sprite normal = atlas.GetSprite("equip_normal");
		if(normal == null)//ボタンが生成されて無いかったら
		{
			//アトラスにボタンを追加する
			normal = new UIAtlas.Sprite();
			normal.name = "equip_normal";
			normal.outer = new Rect(331,727,330,82);
			atlas.spriteList.Add(normal);
		}
		
		UIAtlas.Sprite pressed = atlas.GetSprite("equip_pressed");
		if(atlas.GetSprite("equip_pressed") == null)//ボタンが生成されて無いかったら
		{
			//アトラスにボタンを追加する
			pressed = new UIAtlas.Sprite();
			pressed.name = "equip_pressed";
			pressed.outer = new Rect(331,810,330,82);
			atlas.spriteList.Add(pressed);
		}
		
		Rect rect = normal.outer;
		GameObject buttonObj = new GameObject("wearButton");
		buttonObj.transform.parent = m_trans;
		buttonObj.transform.localPosition = position;
		buttonObj.transform.localScale = new Vector3(rect.width,rect.height,1);//サイズをボタンのサイズに合わす為スケールをボタンのサイズ
		UISprite buttonSprite = buttonObj.AddComponent<UISprite>();
		buttonSprite.pivot = UIWidget.Pivot.TopLeft;
		buttonSprite.atlas = atlas;
		buttonSprite.spriteName = normal.name;
		// Depth 8 puts the added button above the sale button (2) and the counter buttons (3, 4).
		buttonSprite.depth = 8;
		// functionName is the handler name wired to this object, in the same way as "OnSaleClick";
		// it must match a method on the subclass.
		AL_RoomManager.addImageButtonComponentInChild(buttonSprite, gameObject, functionName, normal.name, pressed.name);
		
		return buttonSprite;
	}
	
	/// <summary>
	/// 取り外しボタンを設置する　スプライトが登録されていなかったら使い
	/// </summary>
	/// <returns>
	/// 取り外しボタンのスプライトがセットされているUISprite
	/// </returns>
	protected UISprite addRemoveButton(Vector3 position, string functionName)
	{
		// Unlike the equip and buy buttons, this one also registers a disabled sprite. Its three
		// regions are 83 px apart at x 620.
		UIAtlas.Sprite normal = atlas.GetSprite("remove_normal");
		if(normal == null)
		{
			//アトラスにボタンを追加する
			normal = new UIAtlas.Sprite();
			normal.name = "remove_normal";
			normal.outer = new Rect(620,478,330,82);
			atlas.spriteList.Add(normal);
		}

		UIAtlas.Sprite pressed = atlas.GetSprite("remove_pressed");
		if(pressed == null)
		{
			//アトラスにボタンを追加する
			pressed = new UIAtlas.Sprite();
			pressed.name = "remove_pressed";
			pressed.outer = new Rect(620,561,330,82);
			atlas.spriteList.Add(pressed);
		}

		UIAtlas.Sprite disable = atlas.GetSprite("remove_disable");
		if(disable == null)
		{
			//アトラスにボタンを追加する
			disable = new UIAtlas.Sprite();
			disable.name = "remove_disable";
			disable.outer = new Rect(620,644,330,82);
			atlas.spriteList.Add(disable);
		}

		Rect rect = normal.outer;
		GameObject buttonObj = new GameObject("removeButton");
		buttonObj.transform.parent = m_trans;
		buttonObj.transform.localPosition = position;
		buttonObj.transform.localScale = new Vector3(rect.width,rect.height,1);//サイズをボタンのサイズに合わす為スケールをボタンのサイズ
		UISprite buttonSprite = buttonObj.AddComponent<UISprite>();
		buttonSprite.pivot = UIWidget.Pivot.TopLeft;
		buttonSprite.atlas = atlas;
		buttonSprite.spriteName = normal.name;
		buttonSprite.depth = 8;
		// Same argument form as the sale button, passing the disabled sprite name as well.
		AL_RoomManager.addImageButtonComponentInChild(buttonSprite, gameObject, functionName, normal.name, null, pressed.name, disable.name);
		
		return buttonSprite;
	}
	
	/// <summary>
	/// 購入ボタンを設置する　スプライトが登録されていなかったら使い
	/// </summary>
	/// <returns>
	/// 購入ボタンのスプライトがセットされているUISprite
	/// </returns>
	protected UISprite addBuyButton(Vector3 position, string functionName)
	{
		
		// Buy sprites sit at x 0, equip at 331 and try-on at 662; all share rows y 727 (normal)
		// and 810 (pressed).
		UIAtlas.Sprite normal = atlas.GetSprite("buy_normal");
		if(normal == null)
		{
			//アトラスにボタンを追加する
			normal = new UIAtlas.Sprite();
			normal.name = "buy_normal";
			normal.outer = new Rect(0,727,330,82);
			atlas.spriteList.Add(normal);
		}
		
		UIAtlas.Sprite pressed = atlas.GetSprite("buy_pressed");
		if(atlas.GetSprite("buy_pressed") == null)//ボタンが生成されて無いかったら
		{
			//アトラスにボタンを追加する
			pressed = new UIAtlas.Sprite();
			pressed.name = "buy_pressed";
			pressed.outer = new Rect(0,810,330,82);
			atlas.spriteList.Add(pressed);
		}
		
		Rect rect = normal.outer;
		GameObject buttonObj = new GameObject("buyButton");
		buttonObj.transform.parent = m_trans;
		buttonObj.transform.localPosition = position;
		buttonObj.transform.localScale = new Vector3(rect.width,rect.height,1);//サイズをボタンのサイズに合わす為スケールをボタンのサイズ
		UISprite buttonSprite = buttonObj.AddComponent<UISprite>();
		buttonSprite.pivot = UIWidget.Pivot.TopLeft;
		buttonSprite.atlas = atlas;
		buttonSprite.spriteName = normal.name;
		buttonSprite.depth = 8;
		AL_RoomManager.addImageButtonComponentInChild(buttonSprite, gameObject, functionName, normal.name, pressed.name);
		
		return buttonSprite;
	}

	protected UISprite addTryOnButtton(Vector3 position,string functionName)
	{
		// Same check-then-register pattern as the other helpers, using the try-on regions at x
		// 662.
		UIAtlas.Sprite normal = atlas.GetSprite("tryon_normal");
		if(normal == null)
		{
			normal = new UIAtlas.Sprite();
			normal.name = "tryon_normal";
			normal.outer = new UnityEngine.Rect(662,727,330,82);			
			atlas.spriteList.Add(normal);
		}
		
		UIAtlas.Sprite pressed = atlas.GetSprite("tryon_pressed");
		if(pressed == null)
		{
			pressed = new UIAtlas.Sprite();
			pressed.name = "tryon_pressed";
			pressed.outer = new UnityEngine.Rect(662,810,330,82);
			atlas.spriteList.Add(pressed);
		}
		
		Rect rect = normal.outer;
		GameObject buttonObj = new GameObject("tryOnButton");
		buttonObj.transform.parent = m_trans;
		buttonObj.transform.localPosition = position;
		buttonObj.transform.localScale = new Vector3(rect.width,rect.height,1);//サイズをボタンのサイズに合わす為スケールをボタンのサイズ
		UISprite buttonSprite = buttonObj.AddComponent<UISprite>();
		buttonSprite.pivot = UIWidget.Pivot.TopLeft;
		buttonSprite.atlas = atlas;
		buttonSprite.spriteName = normal.name;
		buttonSprite.depth = 8;
		AL_RoomManager.addImageButtonComponentInChild(buttonSprite, gameObject, functionName, normal.name, pressed.name);
		
		return buttonSprite;
	}
	
	
	protected virtual Vector2 IncDecButtonPosition
	{
		get{
			// Default layout positions, each overridable. All are read once in Awake or in the
			// setup methods, so later changes do not move widgets.
			return new Vector2(48, -806);
		}
	}
	
	protected virtual Vector2 saleButtonPosition
	{
		get{
			return new Vector2(346, -802);
		}
	}
	
	protected virtual Vector2 iconPosition
	{
		get{
			return new Vector2(62, -122);
		}
	}
	
	protected virtual Vector2 haveCountTextPosition
	{
		get{
			return new Vector2(359, -229);
		}
	}
	
	protected virtual Vector2 salePriceTextPosition
	{
		get{
			return new Vector2(359, -322);
		}
	}
	
	public delegate void pressedFunc ();
	/// <summary>
	/// Callback for the sale button; when it is left null, clicks only play the sound.
	/// </summary>
	public pressedFunc  OnSalePressed;
	
	protected virtual void OnSaleClick()
	{
		// The sound plays on every click, before the callback and whether or not one is set.
		AL_SoundManager.Instance.playOK();
		if (OnSalePressed != null) {
			OnSalePressed ();
		}
	}
	
	private void updateButtonStatus()
	{
		// Skips when an override did not create the counter or its buttons. The collider and image
		// button lookups rely on addImageButtonComponentInChild having created both under each
		// sprite.
		if (m_spriteMinusButton != null && m_spritePlusButton != null && m_numberSaleCountComp != null) {
			BoxCollider minusCollider = m_spriteMinusButton.GetComponentInChildren<BoxCollider> ();
			BoxCollider plusCollider  = m_spritePlusButton.GetComponentInChildren<BoxCollider> ();
			UIImageButton minusButton = m_spriteMinusButton.GetComponentInChildren<UIImageButton> ();
			UIImageButton plusButton  = m_spritePlusButton.GetComponentInChildren<UIImageButton> ();
			// Both buttons are re-enabled first, then the limits disable one or both: at count 1
			// minus is off, at the maximum plus is off, and with a maximum of 1 both are off.
			minusCollider.enabled = true;
			plusCollider.enabled = true;
			minusButton.enabled = true;
			plusButton.enabled = true;
			if (m_numberSaleCountComp.number == 1) {
				minusCollider.enabled = false;
				minusButton.enabled = false;
			}
			if (m_numberSaleCountComp.number == m_maxSaleCount) {
				plusCollider.enabled = false;
				plusButton.enabled = false;
			}
		}
	}
	
	protected virtual void OnMinusClick()
	{
		int nowSaleCount = m_numberSaleCountComp.number;
		// Clamps at 1. From 1 the count stays 1, so no sound plays, but the status refresh is
		// still queued.
		m_numberSaleCountComp.number = Mathf.Max(nowSaleCount - 1, 1);
		if (m_numberSaleCountComp.number != nowSaleCount) {
			AL_SoundManager.Instance.playOK ();
		}
		m_updateButtonStatus = true;
	}
	
	protected virtual void OnPlusClick()
	{	
		int nowSaleCount = m_numberSaleCountComp.number;
		// Clamps at m_maxSaleCount. With 5 owned, a click at 5 leaves the count at 5 and plays no
		// sound.
		m_numberSaleCountComp.number = Mathf.Min(nowSaleCount + 1, m_maxSaleCount);
		if (m_numberSaleCountComp.number != nowSaleCount) {
			AL_SoundManager.Instance.playOK ();
		}
		m_updateButtonStatus = true;
	}
	
	public int saleCount		
	{
		get{
			// Reads the counter directly; the setter writes it and queues a button status refresh
			// for the next Update.
			return m_numberSaleCountComp.number;
		}
		set {
			m_numberSaleCountComp.number = value;
			m_updateButtonStatus = true;
		}
	}
	
	public string itemName
	{
		set {
			m_itemNameView.removeText();
			m_itemNameView.drawChara(value);
			// Centring waits for Update, since the new text's width is not read here.
			m_updateItemName = true;
		}
	}
	
	public virtual int haveCount
	{
		set {
			m_haveCountView.removeText();
			m_haveCountView.drawChara(value.ToString () + haveCountUnit);
			// The owned count also becomes the most that can be sold; for example, owning 7 lets
			// the counter reach 7.
			m_maxSaleCount = value;
			m_haveCount = value;
			m_updateButtonStatus = true;
		}
	
		get {
			return m_haveCount;
		}
	}
	
	public string haveCountUnit
	{
		get{
			// Unit appended to the owned count, so 3 is drawn as "3個".
			return "個";
		}
	}
	
	public string type
	{
		set {
		}
	}
	
	public string detailText
	{
		set {
			// Replaces the description text right away, without a dirty flag.
			m_detailTextView.removeText();
			m_detailTextView.drawChara(value);
		}
	}

	public string priceType
	{
		set {
			// Only stores the type and queues a redraw. The label properties below read it when
			// Update formats the price.
			m_priceType = value;
			m_updateSalePrice = true;
		}
	}

	public string priceTypeSTR
	{
		get{
			// "JEWEL" selects the jewel words; every other value selects the money words.
			return m_priceType == "JEWEL" ? "宝石" : "マニー";
		}
	}

	public string priceCountTypeSTR
	{
		get{
			return m_priceType == "JEWEL" ? "個" : "枚";
		}
	}

	public int salePrice
	{
		get{
			return m_salePrice;
		}
		set {
			// Stored here and drawn on the next Update; -1 marks the item as not sellable.
			m_salePrice = value;
			m_updateSalePrice = true;
		}
	}
	
	public bool saleButtonEnable
	{
		set {
			// Does nothing when no sale image button exists; otherwise false sets the button's
			// disable flag.
			if(m_saleImageButton != null)
			{
				m_saleImageButton.disable = !value;
			}	
		}
	}
}
