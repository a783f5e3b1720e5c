/*
 * Builds a screen header with a 720-wide background, a left and a right image button, and a
 * centred title. All of it is drawn from one atlas that every header shares and that survives
 * scene loads until clearCache. Awake first fills a table mapping each BUTTON_TYPE to its normal
 * and pressed sprite names; makeSprite uses it to cut the atlas, and the button-type setters use
 * it to restyle the buttons. After each title change the title stays hidden until Update finds the
 * text ready and centres it. Presses play a sound and then call the optional onLeftButtonPressed
 * or onRightButtonPressed delegate.
 */
using System;
using System.Collections;
using UnityEngine;

public class AL_MenuHeader : MonoBehaviour
{
	public enum BUTTON_TYPE
	{
		BACK,
		BACK_MY_PAGE,
		BACK_ALBUM,
		SET_VOLUME,
		SAVE,
		DELETE,
	};
	
	public delegate void pressedFunc();

	public pressedFunc onLeftButtonPressed;
	public pressedFunc onRightButtonPressed;
	public const int HEIGHT = 92;

	private Transform m_trans;
	private UISprite m_spriteBG;
	private UISprite m_spriteLeftButton;
	private UISprite m_spriteRightButton;
	private GameObject m_titleAnchorObj;
	private AL_TextView m_titleText;
	/// <summary>
	/// Maps BUTTON_TYPE to a Hashtable of "normal" and "pressed" sprite names, e.g. SAVE gives
	/// SAVE_normal and SAVE_pressed.
	/// </summary>
	private Hashtable m_spriteButtonTypeTable = new Hashtable();
	private bool m_anchorUpdate = true;

	static UIAtlas s_headerAtlas  = null;

	private void Awake()
	{
		m_trans = gameObject.transform;
		
		// Must run before makeSprite, which reads the table to add the button sprites and to apply
		// the default button types.
		makeButtonSpriteNameTable();
		
		GameObject obj;
		obj = new GameObject("background");
		obj.transform.parent = m_trans;
		m_spriteBG = obj.AddComponent<UISprite>();
		m_spriteBG.pivot = UIWidget.Pivot.TopLeft;
		// Depths 1 to 3 draw the background below the left and right buttons.
		m_spriteBG.depth = 1;
		obj.transform.localPosition = new Vector3(0, 0, 0);
		obj.transform.localScale = new Vector3(1, 1, 0);
		
		obj = new GameObject("leftbutton");
		m_spriteLeftButton = obj.AddComponent<UISprite>();
		m_spriteLeftButton.pivot = UIWidget.Pivot.TopLeft;
		m_spriteLeftButton.depth = 2;
		m_spriteLeftButton.transform.parent = m_trans;
		m_spriteLeftButton.transform.localPosition = new Vector3(16, -12, -1);
		m_spriteLeftButton.transform.localScale = new Vector3(1, 1, 0);
		
		AL_RoomManager.addImageButtonComponentInChild(m_spriteLeftButton, this.gameObject, "onLeftPressed","","");
		
		obj = new GameObject("rightbutton");
		m_spriteRightButton = obj.AddComponent<UISprite>();
		m_spriteRightButton.pivot = UIWidget.Pivot.TopLeft;
		m_spriteRightButton.depth = 3;
		m_spriteRightButton.transform.parent = m_trans;
		// x = 584 leaves 16 px between this 120-wide button and the right edge of the 720-wide
		// bar, mirroring the left button at x = 16.
		m_spriteRightButton.transform.localPosition = new Vector3(584, -12, -1);
		m_spriteRightButton.transform.localScale = new Vector3(1, 1, 0);
		
		AL_RoomManager.addImageButtonComponentInChild(m_spriteRightButton, this.gameObject, "onRightPressed","","");
		
		m_titleAnchorObj = new GameObject("anchor");
		m_titleAnchorObj.transform.parent = m_trans;
		m_titleAnchorObj.transform.localPosition = Vector3.zero;
		m_titleAnchorObj.transform.localScale = new Vector3(1, 1, 1);
		
		GameObject titleObj = new GameObject("title");
		titleObj.transform.parent = m_titleAnchorObj.transform;
		m_titleText = titleObj.AddComponent<AL_TextView>();
		m_titleText.defaultColor = Color.white;
		m_titleText.defaultFontSize = 25;
		// Kept hidden until Update has centred it, so it never shows at the wrong offset.
		m_titleText.visible = false;
		m_titleText.omissionCount = 14;
		m_titleText.defaultFontStuffRateX = 0.7f;
		// x = 360 is half the background width; Update shifts the parent anchor left by half the
		// text width to centre the title.
		titleObj.transform.localPosition = new Vector3(360, -30, -1);
		titleObj.transform.localScale = new Vector3(1, 1, 1);
		
		makeSprite();
		// Only the left button is active by default; callers enable the right one when they need
		// it.
		this.enableRightButton = false;
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Runs once per title change, waiting until the text is ready so textWidth is valid.
		// Example: a 200-wide title moves the anchor to x = -100, placing the text origin at 260
		// and centring it on 360.
		if(m_anchorUpdate && m_titleText.isReady())
		{
			Vector3 cacheVec;
			float textWidth = m_titleText.textWidth;
			cacheVec.x = -textWidth*0.5f;
			cacheVec.y = 0;
			cacheVec.z = 0;
			
			m_titleAnchorObj.transform.localPosition = cacheVec;

			m_titleText.visible = true;
			m_anchorUpdate = false;
		}
	}

	/// <summary>
	/// キャッシュしているUIAtlasを破棄する
	/// </summary>
	public static void
	clearCache()
	{
		// The next header's Awake rebuilds the atlas after this.
		if(s_headerAtlas != null)
		{
			Destroy(s_headerAtlas.gameObject);
			s_headerAtlas = null;
		}
	}

	public bool enableLeftButton
	{
		set{
			m_spriteLeftButton.enabled = value;
			// Disabling the collider along with the sprite stops a hidden button from taking
			// clicks.
			m_spriteLeftButton.GetComponentInChildren<BoxCollider>().enabled = value;
		}
	}

	public bool enableRightButton
	{
		set{
			m_spriteRightButton.enabled = value;
			m_spriteRightButton.GetComponentInChildren<BoxCollider>().enabled = value;
		}
	}

	public string title
	{
		set{
			// Old text is removed before drawing, and setting m_anchorUpdate makes Update recentre
			// once the new text is ready.
			m_titleText.removeText();
			m_titleText.drawChara(value);
			m_anchorUpdate = true;
		}
	}

	public float width
	{
		get{
			UIAtlas.Sprite sprite = m_spriteBG.GetAtlasSprite();
			// Width of the background sprite (720 as set in makeSprite), or 0 if the sprite is not
			// found.
			return sprite != null ? sprite.outer.width : 0;
		}
	}

	public float height
	{
		get{
			return (float)HEIGHT;
		}
	}

	/// <summary>
	/// アルファ値　0~1.0
	/// </summary>
	/// <value>The alpha.</value>
	public float alpha
	{
		set{
			// Applies only when a UIPanel is found on this object or below it; the title reads the
			// panel's value back, so both use the same alpha.
			UIPanel panel = m_trans.GetComponentInChildren<UIPanel>();
			if(panel != null)
			{
				panel.alpha = value;
				m_titleText.baseAlpha = panel.alpha;
			}
		}
	}
	
	public BUTTON_TYPE leftButtonType
	{
		set{
			// The Hashtable indexer yields null for a missing key, so an unlisted type leaves the
			// button unchanged. Hover and disabled reuse the normal sprite; only pressed differs.
			Hashtable table = (Hashtable)m_spriteButtonTypeTable[value];
			if(table != null)
			{
				UIImageButton button = m_spriteLeftButton.GetComponentInChildren<UIImageButton>();
				string normalSpriteName = (string)table["normal"];
				string pressedSpriteName = (string)table["pressed"];
				button.normalSprite = normalSpriteName;
				button.hoverSprite = normalSpriteName;
				button.disableSprite = normalSpriteName;
				button.pressedSprite = pressedSpriteName;
				m_spriteLeftButton.spriteName = normalSpriteName;
			}
		}
	}
	
	public BUTTON_TYPE rightButtonType
	{
		set{
			Hashtable table = (Hashtable)m_spriteButtonTypeTable[value];
			if(table != null)
			{
				UIImageButton button = m_spriteRightButton.GetComponentInChildren<UIImageButton>();
				string normalSpriteName = (string)table["normal"];
				string pressedSpriteName = (string)table["pressed"];
				button.normalSprite = normalSpriteName;
				button.hoverSprite = normalSpriteName;
				button.disableSprite = normalSpriteName;
				button.pressedSprite = pressedSpriteName;
				m_spriteRightButton.spriteName = normalSpriteName;
			}
		}
	}
	
	private void
	makeButtonSpriteNameTable()
	{
		addButtonSpriteNameData(m_spriteButtonTypeTable, BUTTON_TYPE.BACK);
		addButtonSpriteNameData(m_spriteButtonTypeTable, BUTTON_TYPE.BACK_MY_PAGE);
		addButtonSpriteNameData(m_spriteButtonTypeTable, BUTTON_TYPE.BACK_ALBUM);
		addButtonSpriteNameData(m_spriteButtonTypeTable, BUTTON_TYPE.SET_VOLUME);
		addButtonSpriteNameData(m_spriteButtonTypeTable, BUTTON_TYPE.SAVE);
		addButtonSpriteNameData(m_spriteButtonTypeTable, BUTTON_TYPE.DELETE);
	}
	
	private void
	addButtonSpriteNameData(Hashtable table, BUTTON_TYPE type)
	{
		Hashtable addTable = new Hashtable();
		addTable.Add("normal",type.ToString()+"_normal");
		addTable.Add("pressed",type.ToString()+"_pressed");
		
		// Hashtable.Add throws on a repeated key, so each type may be added only once per table.
		table.Add(type, addTable);
	}
	
	private void
	makeSprite()
	{
		UIAtlas atlas;

		if(s_headerAtlas == null)
		{
			GameObject obj = new GameObject("menuHeaderAtlas");
			// First header only: creates the hidden, persistent atlas with an AL_Base material,
			// the header texture, a 720 by 104 background and two sprites per button type.
			obj.hideFlags = HideFlags.HideInHierarchy;
			atlas = obj.AddComponent<UIAtlas>();
			atlas.spriteMaterial = new Material( Shader.Find("AL_Base"));
			
			s_headerAtlas = atlas;
			
			DontDestroyOnLoad(s_headerAtlas.gameObject);

			setTexture(atlas);
			
			//Sprite情報
			UIAtlas.Sprite sprite;
			
			sprite = new UIAtlas.Sprite();
			sprite.name = "background";
			sprite.outer = new Rect(0, 0, 720, 104);
			atlas.spriteList.Add(sprite);
			
			foreach(BUTTON_TYPE type in m_spriteButtonTypeTable.Keys)
			{
				addAtlasSprite(atlas, type);
			}
		}
		else
		{
			atlas = s_headerAtlas;
		}

		m_spriteBG.atlas = atlas;
		m_spriteBG.spriteName = "background";

		m_spriteLeftButton.atlas = atlas;
		m_spriteRightButton.atlas = atlas;
		
		// Button styles are set before MakePixelPerfect so the buttons are sized from their final
		// sprites.
		leftButtonType = BUTTON_TYPE.BACK;
		rightButtonType = BUTTON_TYPE.DELETE;
		
		m_spriteBG.MakePixelPerfect();
		m_spriteLeftButton.MakePixelPerfect();
		m_spriteRightButton.MakePixelPerfect();
	}
	
	private void
	addAtlasSprite(UIAtlas atlas, BUTTON_TYPE type)
	{
		Hashtable table = (Hashtable)m_spriteButtonTypeTable[type];
		if(table == null)
		{
			return;
		}
		string normalSpriteName = (string)table["normal"];
		string pressedSpriteName = (string)table["pressed"];
		
		if(normalSpriteName == null || pressedSpriteName == null)
		{
			return;
		}
		
		switch(type)
		{
		case BUTTON_TYPE.BACK:
			// Each button frame is 120 by 68, and the pressed frame sits 130 px right of the
			// normal one. The three BACK types are stacked every 70 px at x 730; the others sit in
			// rows at y 106 and 176 starting from x 0.
			atlas.addSprite(normalSpriteName, new Rect(730, 0, 120, 68));
			atlas.addSprite(pressedSpriteName, new Rect(860, 0, 120, 68));
			break;
		case BUTTON_TYPE.BACK_MY_PAGE:
			atlas.addSprite(normalSpriteName, new Rect(730, 70, 120, 68));
			atlas.addSprite(pressedSpriteName, new Rect(860, 70, 120, 68));
			break;
		case BUTTON_TYPE.BACK_ALBUM:
			atlas.addSprite(normalSpriteName, new Rect(730, 140, 120, 68));
			atlas.addSprite(pressedSpriteName, new Rect(860, 140, 120, 68));
			break;
		case BUTTON_TYPE.SET_VOLUME:
			atlas.addSprite(normalSpriteName, new Rect(0, 106, 120, 68));
			atlas.addSprite(pressedSpriteName, new Rect(130, 106, 120, 68));
			break;
		case BUTTON_TYPE.SAVE:
			atlas.addSprite(normalSpriteName, new Rect(260, 106, 120, 68));
			atlas.addSprite(pressedSpriteName, new Rect(390, 106, 120, 68));
			break;
		case BUTTON_TYPE.DELETE:
			atlas.addSprite(normalSpriteName, new Rect(0, 176, 120, 68));
			atlas.addSprite(pressedSpriteName, new Rect(130, 176, 120, 68));
			break;
		default:
			break;
		}
	}

	private void
	setTexture(UIAtlas atlas)
	{
		//テクスチャのセット
		UnityEngine.Object obj = Resources.Load("Common/common_header");
		// If the load fails, the material keeps no main texture.
		if(obj != null)
		{
			atlas.spriteMaterial.mainTexture = obj as Texture;
		}
	}

	private void
	addButtonComponent(GameObject obj, string functionName)
	{
		GameObject buttonObj = new GameObject("button");
		buttonObj.transform.parent = obj.transform;
		buttonObj.transform.localPosition = Vector3.zero;
		buttonObj.transform.localScale = new Vector3(1, 1, 0);
		
		BoxCollider collider = buttonObj.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		collider.center = new Vector3(0.5f, -0.5f, 0);
		collider.size = new Vector3(1, 1, 1);
		UIButtonMessage buttonComp = buttonObj.AddComponent<UIButtonMessage>();
		buttonComp.target = this.gameObject;
		buttonComp.functionName = functionName;
		buttonComp.trigger = UIButtonMessage.Trigger.OnClick;
	}

	private void
	onLeftPressed()
	{
		// The left press plays the NG sound and the right press OK, before any callback; with no
		// callback set, only the sound plays.
		AL_SoundManager.Instance.playNG();
		if(onLeftButtonPressed != null)
		{
			onLeftButtonPressed();
		}
	}

	private void
	onRightPressed()
	{
		AL_SoundManager.Instance.playOK();
		if(onRightButtonPressed != null)
		{
			onRightButtonPressed();
		}
	}
}
