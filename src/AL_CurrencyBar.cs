/*
 * Draws a currency bar made of a background sprite cut from a texture, plus right-pivoted number
 * widgets for jewels, tickets and coins. One variant adds a life count, and another hooks the bar
 * into the player wallet. AL_NumberSpriteInfo_CurrencyBar names the digit and comma sprites and
 * places them in that same texture. Awake builds the sprite and the numbers, shares one static
 * atlas across all bars until clearCache destroys it, and passes the atlas texture to the numbers
 * through the virtual setNumberTexture. Start places the numbers using virtual position
 * properties, so subclasses only override coordinates, and the count properties forward straight
 * to the number widgets.
 */
using UnityEngine;

/// <summary>
/// Digit glyphs and the comma sit to the right of the 720-wide background, starting at x = 721, so
/// the bar and its numbers can share one texture.
/// </summary>
public class AL_NumberSpriteInfo_CurrencyBar : AL_NumberSpriteInfo
{
	public AL_NumberSpriteInfo_CurrencyBar()
	{
	}

	protected override void
	init()
	{
		for (int i = 0; i<10; i++)
		{
			// Digit sprites are named by suffixing the index, e.g. i = 3 gives
			// "AL_NumberSpriteInfo_CurrencyBar3".
			setNumberSpriteName(i, "AL_NumberSpriteInfo_CurrencyBar"+i.ToString());
		}
		
		setCommaSpriteName("AL_NumberSpriteInfo_CurrencyBar_comma");
		
		m_startNumberPos.Set(721f, 0);
		m_numberSize.Set(26f, 36f);
		m_numberSpaceWidth = 1f;
		// The comma starts one row below the digits: 36 px digit height plus a 1 px gap gives y =
		// 37.
		m_startCommaPos.Set(721f, 37f);
		m_commaSize.Set(12f, 36f);
	}
}

public class AL_CurrencyBarNormal : MonoBehaviour
{
	public const int SIZE_X = 720;
	public const int SIZE_Y = 46;
	
	protected Transform m_trans;

	private GameObject m_currencyBarObj;
	private Vector2 m_barSize;
	private UISprite m_currecyBarSprite = null;
	private AL_Number m_number_Jewel_Comp = null;
	private AL_Number m_number_Ticket_Comp = null;
	private AL_Number m_number_Coin_Comp = null;
	private AL_NumberSpriteInfo_CurrencyBar m_numberInfo_CurrencyBar = new AL_NumberSpriteInfo_CurrencyBar();
	
	/// <summary>
	/// Shared by every bar instance and kept across scene loads; the first Awake builds it and only
	/// clearCache releases it.
	/// </summary>
	static UIAtlas s_currencyBarAtlas  = null;

	protected virtual void
	Awake()
	{
		m_trans = gameObject.transform;
		
		m_currencyBarObj = new GameObject("currencyBar");
		m_currecyBarSprite = m_currencyBarObj.AddComponent<UISprite>();
		m_currecyBarSprite.pivot = UIWidget.Pivot.TopLeft;
		m_currencyBarObj.transform.parent = m_trans;
		// The background and the numbers take different z offsets from the parent's z (+1 here,
		// -10 below), which keeps them on separate layers.
		m_currencyBarObj.transform.localPosition = new Vector3(0,0,m_trans.transform.localPosition.z+1f);
		m_barSize.x = SIZE_X;
		m_barSize.y = SIZE_Y;
		
		UIAtlas atlas = null;
		
		// Only the first bar builds the atlas: an AL_Base material, the Common/currencybar texture
		// and one 720 by 46 background sprite at the origin. Later bars reuse it, including any
		// sprite a subclass added to it.
		if(s_currencyBarAtlas == null)
		{
			GameObject go = new GameObject("currencyBarAtlas");
			atlas = go.AddComponent<UIAtlas>();
			atlas.spriteMaterial = new Material( Shader.Find("AL_Base"));
			atlas.spriteMaterial.mainTexture = Resources.Load("Common/currencybar") as Texture;

			
			UIAtlas.Sprite sp = new UIAtlas.Sprite();
			sp.name = "background_currencyBar";
			sp.outer = new Rect(0, 0, m_barSize.x, m_barSize.y);
			atlas.spriteList.Add(sp);

			s_currencyBarAtlas = atlas;

			DontDestroyOnLoad(s_currencyBarAtlas.gameObject);
		}
		else
		{
			atlas = s_currencyBarAtlas;
		}
		
		m_currecyBarSprite.atlas = atlas;
		m_currecyBarSprite.spriteName = "background_currencyBar";

		m_currecyBarSprite.MakePixelPerfect();
		GameObject obj;
		Vector3 cacheVec;
		
		cacheVec.x = 0f;
		cacheVec.y = 0f;
		cacheVec.z = (m_trans.localPosition.z-10f);
		
		obj = new GameObject("number_Jewel");
		m_number_Jewel_Comp = obj.AddComponent<AL_Number>();
		m_number_Jewel_Comp.transform.parent = m_trans;
		m_number_Jewel_Comp.transform.localPosition = cacheVec;
		m_number_Jewel_Comp.pivot = AL_Number.Pivot.Right;
		// Jewel and ticket are given 4 through init and coin 7; all three pivot right with
		// tightened digit and comma spacing, and stay at the origin until Start places them.
		m_number_Jewel_Comp.init(4);
		m_number_Jewel_Comp.numSpaceSize = -2;
		m_number_Jewel_Comp.commaSpaceSize = -1;
		m_number_Jewel_Comp.commaToNumSpaceSize = -1;
		
		obj = new GameObject("number_Ticket");
		m_number_Ticket_Comp = obj.AddComponent<AL_Number>();
		m_number_Ticket_Comp.transform.parent = m_trans;
		m_number_Ticket_Comp.transform.localPosition = cacheVec;
		m_number_Ticket_Comp.pivot = AL_Number.Pivot.Right;
		m_number_Ticket_Comp.init(4);
		m_number_Ticket_Comp.numSpaceSize = -2;
		m_number_Ticket_Comp.commaSpaceSize = -1;
		m_number_Ticket_Comp.commaToNumSpaceSize = -1;
		
		obj = new GameObject("number_Coin");
		m_number_Coin_Comp = obj.AddComponent<AL_Number>();
		m_number_Coin_Comp.transform.parent = m_trans;
		m_number_Coin_Comp.transform.localPosition = cacheVec;
		m_number_Coin_Comp.pivot = AL_Number.Pivot.Right;
		m_number_Coin_Comp.init(7);
		m_number_Coin_Comp.numSpaceSize = -2;
		m_number_Coin_Comp.commaSpaceSize = -1;
		m_number_Coin_Comp.commaToNumSpaceSize = -1;
		
		// This has to come after the number widgets exist, since the texture is passed on to them.
		setCurrencyBarTexture(atlas);
	}

	void Start()
	{
		// Positions come from virtual properties; the life bar, for instance, moves coin from x =
		// 652 to 562 to free room for its life count at 672.
		m_number_Jewel_Comp.position = number_Jewel_position;
		m_number_Jewel_Comp.commaEnable = true;
		
		m_number_Ticket_Comp.position = number_Ticket_position;
		m_number_Ticket_Comp.commaEnable = true;
		
		m_number_Coin_Comp.position = number_Coin_position;
		m_number_Coin_Comp.commaEnable = true;
	}

	/// <summary>
	/// キャッシュしているUIAtlasを破棄する
	/// </summary>
	public static void
	clearCache()
	{
		if(s_currencyBarAtlas != null)
		{
			Destroy(s_currencyBarAtlas.gameObject);
			s_currencyBarAtlas = null;
		}
	}

	protected virtual Vector2
	number_Jewel_position
	{
		get{
			return new Vector2(156, -5);
		}
	}
	
	protected virtual Vector2
	number_Ticket_position
	{
		get{
			return new Vector2(365, -5);
		}
	}
	
	protected virtual Vector2
	number_Coin_position
	{
		get{
			return new Vector2(652, -5);
		}
	}

	protected UISprite	currecyBarSprite
	{
		get{
			return m_currecyBarSprite;
		}
	}

	protected AL_NumberSpriteInfo	numberSpriteInfo
	{
		get{
			return m_numberInfo_CurrencyBar;
		}
	}

	
	// Update is called once per frame
	void Update () {
	
	}

	public void	setCurrencyBarTexture(UIAtlas atlas)
	{
		// With no atlas, the sprite and numbers keep whatever texture they already had.
		if(atlas == null)
		{
			return;
		}
		
		m_currecyBarSprite.mainTexture = atlas.spriteMaterial.mainTexture;
		m_currecyBarSprite.MakePixelPerfect();
		
		Texture texture = m_currecyBarSprite.mainTexture;
		// Goes through the virtual setNumberTexture so a subclass can load its extra numbers from
		// the same texture.
		setNumberTexture(texture);
	}
	
	protected virtual void
	setNumberTexture(Texture texture)
	{
		m_number_Jewel_Comp.loadFromNumberSpriteInfo(m_numberInfo_CurrencyBar, texture);
		m_number_Ticket_Comp.loadFromNumberSpriteInfo(m_numberInfo_CurrencyBar, texture);
		m_number_Coin_Comp.loadFromNumberSpriteInfo(m_numberInfo_CurrencyBar, texture);
	}
	
	public Vector2	barSize
	{
		get{
			return m_barSize;
		}
	}
	
	public int jewelNumber
	{
		set{
			m_number_Jewel_Comp.number = value;
		}
		get{
			return m_number_Jewel_Comp.number;
		}
	}
	
	public int ticketNumber
	{
		set{
			m_number_Ticket_Comp.number = value;
		}
		get{
			return m_number_Ticket_Comp.number;
		}
	}
	
	public int coinNumber
	{
		set{
			m_number_Coin_Comp.number = value;
		}
		get{
			return m_number_Coin_Comp.number;
		}
	}
	
}

/// <summary>
/// Bar variant with a fourth number widget for life and its own background row in the shared atlas.
/// </summary>
public class AL_CurrencyBarWithLifePoint : AL_CurrencyBarNormal
{
	private AL_Number m_number_life_Comp = null;

	public AL_CurrencyBarWithLifePoint()
	{
	}
	
	protected override void
	Awake()
	{
		// The life widget must exist before base.Awake, because base.Awake calls
		// setCurrencyBarTexture, which reaches the overridden setNumberTexture and loads this
		// widget; if it were created later it would be null there.
		GameObject obj = new GameObject("number_Life");
		m_number_life_Comp = obj.AddComponent<AL_Number>();
		m_number_life_Comp.pivot = AL_Number.Pivot.Right;
		m_number_life_Comp.init(2);
		m_number_life_Comp.commaEnable = false;
		m_number_life_Comp.spaceSize = -2;

		base.Awake();
		
		Vector2 barSize = this.barSize;
		UIAtlas atlas = this.currecyBarSprite.atlas;
		UIAtlas.Sprite sprite = atlas.GetSprite("background_currencyBar_life");
		// The life bar uses its own sprite on the second row, y = 46 + 1 = 47, added once to the
		// cached atlas so plain bars keep the first row.
		if(sprite == null)
		{
			sprite = new UIAtlas.Sprite();
			sprite.name = "background_currencyBar_life";
			sprite.outer = new Rect(0, barSize.y+1, barSize.x, barSize.y);
			atlas.spriteList.Add(sprite);
		}
		this.currecyBarSprite.spriteName = "background_currencyBar_life";
		
		// Parented only after base.Awake has set up m_trans; commas were disabled for this widget
		// above.
		m_number_life_Comp.transform.parent = m_trans;
		m_number_life_Comp.position = new Vector2(672, -5);
	}

	protected override Vector2
	number_Jewel_position
	{
		get{
			return new Vector2(135, -5);
		}
	}
	
	protected override Vector2
	number_Ticket_position
	{
		get{
			return new Vector2(308, -5);
		}
	}
	
	protected override Vector2
	number_Coin_position
	{
		get{
			return new Vector2(562, -5);
		}
	}

	protected override void
	setNumberTexture(Texture texture)
	{
		base.setNumberTexture(texture);
		m_number_life_Comp.loadFromNumberSpriteInfo(numberSpriteInfo, texture);
	}
	
	public int lifeNumber
	{
		set{
			m_number_life_Comp.number = value;
		}
		get{
			return m_number_life_Comp.number;
		}
	}
}

/// <summary>
/// The normal bar tied to the player's wallet, which writes its counts here.
/// </summary>
public class AL_CurrencyBar : AL_CurrencyBarNormal
{
	/// <summary>
	/// Registers with the wallet only after base.Awake, so the number widgets already exist when
	/// the wallet holds this bar.
	/// </summary>
	protected override void
	Awake()
	{
		base.Awake();
		AL_PlayerWallet.Instance.target = this;
	}

	public AL_PlayerWallet playerWallet
	{
		get{
			return AL_PlayerWallet.Instance;
		}
	}
}
