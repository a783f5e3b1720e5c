using UnityEngine;
using System.Collections;

/// <summary>
/// Digit layout for the badge: digits 16 by 22 from (0, 44) of the badge texture.
/// </summary>
public class AL_NumberSpriteInfo_Badge : AL_NumberSpriteInfo
{
	protected override void
	init()
	{
		for (int i = 0; i<10; i++)
		{
			setNumberSpriteName(i, "AL_NumberSpriteInfo_Badge"+i.ToString());
		}
		setCommaSpriteName("AL_NumberSpriteInfo_Badge_comma");
		m_startNumberPos.Set(0f, 44f);
		m_numberSize.Set(16f, 22f);
		m_numberSpaceWidth = 1f;
		m_startCommaPos.Set(0f, 0f);
		m_commaSize.Set(0f, 0f);
	}
}

/// <summary>
/// 個数バッジ. A red or blue 44x44 circle (top-left at the object) with the count on it; hidden
/// while the count is 0 or the component is disabled. Texture Common/badge: red circle at (0, 0),
/// blue at (44, 0), digits below.
/// </summary>
public class AL_Badge : MonoBehaviour
{
	public enum Color
	{
		Red,
		Blue,
	}

	const int SIZE = 44;

	// Shared by every badge and kept across scene loads.
	static UIAtlas s_badgeAtlas = null;

	Transform	m_trans;
	UISprite	m_bgSprite;
	AL_Number	m_numberComp;
	Color		m_color		= Color.Red;
	int			m_number	= 0;
	float		m_alpha		= 1.0f;
	bool		m_shown		= true;		// enabled
	AL_NumberSpriteInfo_Badge m_numberInfo = new AL_NumberSpriteInfo_Badge();

	void Awake()
	{
		m_trans = gameObject.transform;

		if(s_badgeAtlas == null)
		{
			GameObject go = new GameObject("badgeAtlas");
			go.hideFlags = HideFlags.HideInHierarchy;
			s_badgeAtlas = go.AddComponent<UIAtlas>();
			s_badgeAtlas.spriteMaterial = new Material(Shader.Find("AL_Base"));
			s_badgeAtlas.spriteMaterial.mainTexture = Resources.Load("Common/badge") as Texture;
			s_badgeAtlas.addSprite("badge_Red", new Rect(0, 0, SIZE, SIZE));
			s_badgeAtlas.addSprite("badge_Blue", new Rect(SIZE, 0, SIZE, SIZE));
			DontDestroyOnLoad(go);
		}

		GameObject obj = new GameObject("background");
		obj.transform.parent = m_trans;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = new Vector3(1, 1, 1);
		m_bgSprite = obj.AddComponent<UISprite>();
		m_bgSprite.pivot = UIWidget.Pivot.TopLeft;
		m_bgSprite.atlas = s_badgeAtlas;

		obj = new GameObject("number");
		m_numberComp = obj.AddComponent<AL_Number>();
		m_numberComp.transform.parent = m_trans;
		m_numberComp.pivot = AL_Number.Pivot.Center;
		m_numberComp.v_align = AL_Number.H_ALIGN.Center;
		m_numberComp.init(3);
		m_numberComp.loadFromNumberSpriteInfo(m_numberInfo, s_badgeAtlas.spriteMaterial.mainTexture);
		// 円の中心、背景より手前
		m_numberComp.position = new Vector3(SIZE / 2, -SIZE / 2, -1);

		updateView();
	}

	void OnEnable()
	{
		m_shown = true;
		updateView();
	}

	void OnDisable()
	{
		m_shown = false;
		updateView();
	}

	void updateView()
	{
		if(m_bgSprite == null)
		{
			return;
		}
		float alpha = (m_shown && m_number > 0) ? m_alpha : 0.0f;

		m_bgSprite.spriteName = "badge_" + m_color.ToString();
		m_bgSprite.MakePixelPerfect();
		m_bgSprite.alpha = alpha;

		m_numberComp.number = Mathf.Min(m_number, 999);
		m_numberComp.alpha = alpha;
	}

	public Color badgeColor
	{
		set{
			m_color = value;
			updateView();
		}
	}

	public int number
	{
		set{
			m_number = value;
			updateView();
		}
		get{
			return m_number;
		}
	}

	/// <summary>
	/// アルファ値　0~1.0
	/// </summary>
	public void setAlpha(float alpha)
	{
		m_alpha = alpha;
		updateView();
	}
}
