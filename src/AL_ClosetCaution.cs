/*
 * Builds a caution readout under this object from the ItemGetRoom/item_get texture: a caption
 * sprite, two AL_Number counters with a slash between them, and a bracket sprite on each side.
 * Awake creates an atlas from that texture, registers the four fixed sprites by pixel rect, and
 * then creates one child object per element at hard-coded x offsets. Both counters share one
 * AL_NumberSpriteInfo_Caution instance for their digit layout. After Awake, callers only push
 * values in through the write-only avatarCount and closetSize setters.
 */
using UnityEngine;

public class AL_ClosetCaution : MonoBehaviour
{
	Transform m_trans;
	UISprite m_spriteCautionText;
	AL_Number m_numberCautionBunshi;
	AL_Number m_numberCautionBunbo;
	UISprite m_spriteClosing_f;
	UISprite m_spriteClosing_b;
	UISprite m_spriteSlash;
	
	#region AL_NumberSpriteInfo_Caution
	/// <summary>
	/// Digit layout for the counters: ten digit sprites of 15 by 24 pixels starting at texture
	/// position (730, 173), and a comma with zero size. Ten 15-pixel widths from x 730 end at x
	/// 880, which is where the slash, front-bracket and back-bracket rects begin in the same
	/// 24-pixel row.
	/// </summary>
	private class AL_NumberSpriteInfo_Caution : AL_NumberSpriteInfo
	{		
		#region 初期化
		/// <summary>
		/// 初期化
		/// </summary>
		protected override void init()
		{
			// 個数
			const int NUMBER = 10;
			for(int i=0; i<NUMBER; ++i){
				setNumberSpriteName( i, "AL_NumberSpriteInfo_Caution" + i );
			}
			setCommaSpriteName( "AL_NumberSpriteInfo_Caution_comma" );
			
			m_startNumberPos.Set(730, 173);
			m_numberSize.Set(15f, 24f);
			
			m_startCommaPos.Set(0, 0);
			m_commaSize.Set(0, 0);
		}
		#endregion
	}
	#endregion
	

	/// <summary>
	/// This is a field initializer, so the object already exists when Awake passes it to
	/// loadFromNumberSpriteInfo for both counters.
	/// </summary>
	AL_NumberSpriteInfo_Caution m_numberInfo = new AL_NumberSpriteInfo_Caution();
	
	void Awake()
	{
		m_trans = gameObject.transform;
		
		Texture tex = Resources.Load("ItemGetRoom/item_get") as Texture;
		GameObject uiAtlas = AL_RoomManager.createAtlas(tex);
		// The atlas object is parented to this transform, so it is destroyed along with it.
		// HideInHierarchy only keeps it out of the editor's hierarchy view.
		uiAtlas.hideFlags = HideFlags.HideInHierarchy;
		uiAtlas.transform.parent = m_trans;
		uiAtlas.transform.localPosition = Vector3.zero;
		uiAtlas.transform.localScale = Vector3.one;
		
		UIAtlas atlas = uiAtlas.GetComponent<UIAtlas>();
		UIAtlas.Sprite captionText 	= atlas.addSprite("caution_text", new Rect(730, 207,  276, 24));
		UIAtlas.Sprite closing_f 	= atlas.addSprite("closing_f",    new Rect(890, 173,   10, 24));
		UIAtlas.Sprite closing_b 	= atlas.addSprite("closing_b",    new Rect(900, 173,   10, 24));
		UIAtlas.Sprite slash 		= atlas.addSprite("slash", 		  new Rect(880, 173,   10, 24));

		
		#region キャプション作成
		GameObject captionObj = new GameObject("cautionTextObj");
		captionObj.transform.parent = m_trans;
		captionObj.transform.localPosition = new Vector3(0, 0);
		
		m_spriteCautionText = captionObj.AddComponent<UISprite>();
		m_spriteCautionText.pivot   = UIWidget.Pivot.TopLeft;
		m_spriteCautionText.atlas   = atlas;
		m_spriteCautionText.spriteName   = captionText.name;
		m_spriteCautionText.MakePixelPerfect();
		#endregion
		
		#region 分子作成
		GameObject bunshiObj = new GameObject("numberBunshi");
		bunshiObj.transform.parent = m_trans;
		bunshiObj.transform.localPosition = Vector3.zero;
		
		m_numberCautionBunshi = bunshiObj.AddComponent<AL_Number>();
		// 個数を設定
		m_numberCautionBunshi.init(3);
		m_numberCautionBunshi.loadFromNumberSpriteInfo(m_numberInfo, tex);
		// The counter shows 888 until avatarCount is assigned. With Pivot.Right it is anchored at
		// x 338, so its digits extend leftward toward the front bracket at x 295.
		m_numberCautionBunshi.number = 888;
		m_numberCautionBunshi.pivot = AL_Number.Pivot.Right;
		m_numberCautionBunshi.position = new Vector2(338, 0);
		#endregion
		
		#region 分母作成
		GameObject bunboObj = new GameObject("numberBunsho");
		bunboObj.transform.parent = m_trans;
		bunboObj.transform.localPosition = Vector3.zero;

		m_numberCautionBunbo = bunboObj.AddComponent<AL_Number>();
		// 個数を設定
		m_numberCautionBunbo.init(3);
		m_numberCautionBunbo.loadFromNumberSpriteInfo(m_numberInfo, tex);
		m_numberCautionBunbo.number = 888;
		// Anchored on its left at x 367, just after the slash sprite (x 355, 10 wide), so its
		// digits extend rightward toward the back bracket at x 415. It shows 888 until closetSize
		// is assigned.
		m_numberCautionBunbo.pivot = AL_Number.Pivot.Left;
		m_numberCautionBunbo.position = new Vector2(367, 0);
		#endregion
		
		#region 閉じ鍵開き作成
		GameObject closingFObj = new GameObject("closing_f_Obj");
		closingFObj.transform.parent = m_trans;
		closingFObj.transform.localPosition = new Vector3(295, 0);

		m_spriteClosing_f = closingFObj.AddComponent<UISprite>();
		m_spriteClosing_f.pivot   = UIWidget.Pivot.TopLeft;
		m_spriteClosing_f.atlas   = atlas;
		m_spriteClosing_f.spriteName   = closing_f.name;
		m_spriteClosing_f.MakePixelPerfect();
		
		GameObject closingBObj = new GameObject("closing_b_Obj");
		closingBObj.transform.parent = m_trans;
		closingBObj.transform.localPosition = new Vector3(415, 0);
		
		m_spriteClosing_b = closingBObj.AddComponent<UISprite>();
		m_spriteClosing_b.pivot   = UIWidget.Pivot.TopLeft;
		m_spriteClosing_b.atlas   = atlas;
		m_spriteClosing_b.spriteName   = closing_b.name;
		m_spriteClosing_b.MakePixelPerfect();

		GameObject slashObj = new GameObject("slash_obj");
		slashObj.transform.parent = m_trans;
		slashObj.transform.localPosition = new Vector3(355, 0);
		
		m_spriteSlash = slashObj.AddComponent<UISprite>();
		m_spriteSlash.pivot   = UIWidget.Pivot.TopLeft;
		m_spriteSlash.atlas   = atlas;
		m_spriteSlash.spriteName   = slash.name;
		m_spriteSlash.MakePixelPerfect();
		#endregion
	}

	/// <summary>
	/// アバター数
	/// </summary>
	public int avatarCount
	{
		// Write-only, and usable only after Awake has created the left counter.
		set
		{
			m_numberCautionBunshi.number = value;
		}
	}

	/// <summary>
	/// クロゼットサイズ
	/// </summary>	
	public int closetSize
	{
		// Write-only. Like avatarCount, it needs Awake to have created the right-hand counter
		// first.
		set
		{
			m_numberCautionBunbo.number = value;
		}
	}

}
