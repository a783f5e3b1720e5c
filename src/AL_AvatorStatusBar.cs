/*
 * Builds a status bar from a background sprite and four numeric readouts laid across it, then lets
 * callers set each readout through write-only properties. Awake creates the readouts, builds or
 * reuses a static atlas holding the background sprite, parents and positions everything under this
 * object, and last loads the digit sprite data from the background's texture. After the first
 * build, every instance reuses the one cached atlas, which survives scene loads until clearCache
 * destroys it.
 */
using UnityEngine;

public class AL_AvatorStatusBar : MonoBehaviour {

	public const string str_gurley = "キュート";
	public const string str_elegant = "セクシー";
	public const string str_sexy = "クール";
	public const string str_active = "セレブ";

	/// <summary>
	/// Holds the four constants in their declaration order, so an index into this array follows
	/// that order.
	/// </summary>
	public static readonly string[] str_types = {
		str_gurley, str_elegant, str_sexy, str_active
	};
	
	/// <summary>
	/// Built by the first Awake that finds it null and reused by later instances; only clearCache
	/// sets it back to null.
	/// </summary>
	private static UIAtlas s_statusBarAtlas = null;

	//UI
	private Transform m_trans;
	private GameObject m_statusBarObj;
	private AL_Number m_number_status_Beauty_Comp;
	private AL_Number m_number_status_Cute_Comp;
	private AL_Number m_number_status_sexy_Comp;
	private AL_Number m_number_status_clean_Comp;
	private UISprite m_statusBarSprite;
	
	//NumberSpriteInfo
	private AL_NumberSpriteInfo_StatusBar m_numberInfo_StatusBar = new AL_NumberSpriteInfo_StatusBar();
	
	void Awake(){
		m_trans = this.gameObject.transform;

		{
			// The four readouts are created as root objects here and are parented under this
			// transform further down, once the background exists.
			GameObject obj = new GameObject("number_Beauty");
			m_number_status_Beauty_Comp = obj.AddComponent<AL_Number>();
			m_number_status_Beauty_Comp.init(3);
		}
		{
			GameObject obj = new GameObject("number_Cute");
			m_number_status_Cute_Comp = obj.AddComponent<AL_Number>();
			m_number_status_Cute_Comp.init(3);
		}
		{
			GameObject obj = new GameObject("number_Sexy");
			m_number_status_sexy_Comp = obj.AddComponent<AL_Number>();
			m_number_status_sexy_Comp.init(3);
		}
		{
			GameObject obj = new GameObject("number_Clean");
			m_number_status_clean_Comp = obj.AddComponent<AL_Number>();
			m_number_status_clean_Comp.init(3);
		}

		UIAtlas atlas;
		//Atlasが指定されていなかった場合はstatusBar_atlasを生成
		if(s_statusBarAtlas == null){
			// Only reached when no atlas is cached; its single sprite covers the 408x86 pixel
			// block at the texture's origin.
			GameObject obj = new GameObject("statusBarAtlas");
			atlas = obj.AddComponent<UIAtlas>();
			atlas.spriteMaterial = new Material(Shader.Find("AL_Base"));
			atlas.spriteMaterial.mainTexture = Resources.Load("MyRoom/myroom_menu") as Texture;

			{
				UIAtlas.Sprite sprite = new UIAtlas.Sprite();
				sprite.name = "background_statusBar";
				sprite.outer = new Rect(0, 0, 408, 86);
				
				atlas.spriteList.Add(sprite);
			}

			s_statusBarAtlas = atlas;
			//シーンが切り替わっても削除しない
			DontDestroyOnLoad(s_statusBarAtlas.gameObject);
		}
		else{
			atlas = s_statusBarAtlas;
		}

		//status bar background
		m_statusBarObj = new GameObject("statusBar");
		m_statusBarObj.transform.parent = m_trans;
		m_statusBarObj.transform.localPosition = new Vector3(0, 0, 1);
		m_statusBarObj.transform.localScale = new Vector3(1, 1, 1);
		m_statusBarSprite = m_statusBarObj.AddComponent<UISprite>();
		// With a TopLeft pivot and MakePixelPerfect sizing the sprite to its 408x86 rect, the bar
		// spans x 0 to 408 and y 0 to -86 locally, the space the readout positions below are
		// chosen in.
		m_statusBarSprite.pivot = UIWidget.Pivot.TopLeft;
		m_statusBarSprite.atlas = atlas;
		m_statusBarSprite.spriteName = "background_statusBar";
		m_statusBarSprite.MakePixelPerfect();

		//status Beauty
		m_number_status_Beauty_Comp.transform.parent = m_trans;
		m_number_status_Beauty_Comp.pivot = AL_Number.Pivot.Center;
		// The readouts share one row at y -48, with x at 50, 140, 240 and 334, each centred on its
		// point and all inside the 408-pixel width.
		m_number_status_Beauty_Comp.position = new Vector2(50, -48);

		//status Cute
		m_number_status_Cute_Comp.transform.parent = m_trans;
		m_number_status_Cute_Comp.pivot = AL_Number.Pivot.Center;
		m_number_status_Cute_Comp.position = new Vector2(140, -48);

		//status Sexy
		m_number_status_sexy_Comp.transform.parent = m_trans;
		m_number_status_sexy_Comp.pivot = AL_Number.Pivot.Center;
		m_number_status_sexy_Comp.position = new Vector2(240, -48);

		//status Clean
		m_number_status_clean_Comp.transform.parent = m_trans;
		m_number_status_clean_Comp.pivot = AL_Number.Pivot.Center;
		m_number_status_clean_Comp.position = new Vector2(334, -48);
		
		// Must run last, because it reads the texture from the background sprite, which has one
		// only after its atlas is assigned above.
		setStatusBarTexture();
	}
	
	void Start(){
	
	}
	
	void Update(){
	
	}
	
	//キャッシュされたAtlasを削除する
    public static void clearCache() {
		// Destroys the atlas object kept alive by DontDestroyOnLoad and clears the cache, so the
		// next Awake builds a fresh one; does nothing when nothing is cached.
		if(s_statusBarAtlas != null){
			Object.Destroy(s_statusBarAtlas.gameObject);
			s_statusBarAtlas = null;
		}
	}

	//status barのテクスチャから各ステータスの数字のスプライト情報を読み込む
    private void setStatusBarTexture() {
        // All four readouts take their digit sprites from the same texture as the background,
        // described by this instance's one info object.
        Texture tex = m_statusBarSprite.mainTexture;
        m_number_status_Beauty_Comp.loadFromNumberSpriteInfo(m_numberInfo_StatusBar, tex);
        m_number_status_Cute_Comp.loadFromNumberSpriteInfo(m_numberInfo_StatusBar, tex);
        m_number_status_sexy_Comp.loadFromNumberSpriteInfo(m_numberInfo_StatusBar, tex);
        m_number_status_clean_Comp.loadFromNumberSpriteInfo(m_numberInfo_StatusBar, tex);
    }

    /// <summary>
    /// Write-only: each value goes straight to its readout's number and cannot be read back through
    /// this class.
    /// </summary>
    public int beautyValue {
        set {
            m_number_status_Beauty_Comp.number = value;
        }
    }
    
    public int cuteValue {
        set {
            m_number_status_Cute_Comp.number = value;
        }
    }
    
    public int sexyValue {
        set {
            m_number_status_sexy_Comp.number = value;
        }
    }
    
    public int cleanValue {
        set {
            m_number_status_clean_Comp.number = value;
        }
    }
}
