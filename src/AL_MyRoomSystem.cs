/*
 * Builds the shared room UI (menu header, currency bar and six-tab bar) on a new GameObject, hands
 * those objects to a multi-screen manager, and places the avatar sprite and the background.
 * initSystem adds the component, which runs Awake at once and creates the three UI objects. It
 * then calls init, which parents them and stores the manager. setAvatarImage and setBG do nothing
 * until init has stored that manager. The avatar atlas is a static object built lazily on first
 * read and kept across scene loads; removeAvatorAtlas and clearCache destroy it, and
 * resetAvatorAtlas rebuilds it.
 */
using UnityEngine;   

/// <summary>
/// マイルームシステムクラス
/// </summary>
public class AL_MyRoomSystem : MonoBehaviour
{
    /// <summary>
    /// Set only by init; setAvatarImage and setBG return early while it is null.
    /// </summary>
    private AL_MultipleScreensManager m_multiScreenManager;//!< マルチスクリーンマネージャー

    private AL_MenuHeader m_menuHeaderComp; //!< メニューヘッダーコンポーネント
    private AL_CurrencyBar m_currencyBarComp;   //!< 通貨バーコンポーネント
    private AL_6Tab m_6TabComp; //!< 6タブコンポーネント

    /// <summary>
    /// File name passed to AL_FileManager.Exists by isExistAvatarFile.
    /// </summary>
    private string m_avatorFileName = "avator_image";

    /// <summary>
    /// Static, so every instance shares one atlas; it is created on the first read of avatar_atlas
    /// and cleared by removeAvatorAtlas.
    /// </summary>
    private static UIAtlas s_avator_atlas = null; //!< アバターアトラス
    
    /// <summary>
    /// インスタンスの初期化
    /// </summary>
    public static AL_MyRoomSystem initSystem(AL_MultipleScreensManager screenManager)
    {
        GameObject myRoomSystemInstance = new GameObject("MyRoomSystem");
        
        myRoomSystemInstance.transform.localPosition = Vector3.zero;
        myRoomSystemInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
       
        // AddComponent runs Awake immediately, so the header, currency bar and tab objects already
        // exist when init parents them on the next line.
        AL_MyRoomSystem comp = myRoomSystemInstance.AddComponent<AL_MyRoomSystem>();
        comp.init(screenManager);
        return comp;
    }
    
    /// <summary>
    /// インスタンス破棄
    /// </summary>
    public static void destroyInstance()
    {
    }
    
    private void OnLevelWasLoaded(int level)
    {      
    }
    
    /// <summary>
    /// Creates the three UI objects unparented at z -100; they are attached to the screen manager
    /// only later, in init.
    /// </summary>
    private void Awake()
    {
        // メニューヘッダー
        GameObject menuHeaderObj = new GameObject("menuHeader");
        m_menuHeaderComp = menuHeaderObj.AddComponent<AL_MenuHeader>();
        m_menuHeaderComp.enableLeftButton = false;
        menuHeaderObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        menuHeaderObj.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
        
        // 通貨バー
        GameObject currencyBarRootObj = new GameObject("currencyBarRoot");
        m_currencyBarComp = currencyBarRootObj.AddComponent<AL_CurrencyBar>();
        m_currencyBarComp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // The currency bar sits 92 units below the top, under the header.
        m_currencyBarComp.transform.localPosition = new Vector3(0.0f, -92.0f, -100.0f);
        
        // 6タブ
        GameObject tab6RootObj = new GameObject("6Tab");
        m_6TabComp = tab6RootObj.AddComponent<AL_6Tab>();
        // y is minus (vScreenHeight − tab height − extra4SHeight); e.g. a virtual height of 1136,
        // a tab height of 100 and an extra height of 0 put the tab bar at y = −1036.
        tab6RootObj.transform.localPosition = new Vector3(0.0f, -(AL_Screen.vScreenHeight - m_6TabComp.height - AL_Screen.extra4SHeight), -100.0f);
        tab6RootObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Must run after Awake, because it parents objects that Awake created.
    /// </summary>
    private void init(AL_MultipleScreensManager screenManager)
    {
        screenManager.setParent(m_menuHeaderComp.gameObject);
        screenManager.setParent(m_currencyBarComp.gameObject);
        screenManager.setParent(m_6TabComp.gameObject);
        m_multiScreenManager = screenManager;

    }

    void Start()
    {
    }

    void Update()
    {
    }

    public AL_MenuHeader menuHeader
    {
        get { return m_menuHeaderComp; }
    }

    public AL_CurrencyBar currencyBar
    {
        get { return m_currencyBarComp; }
    }

    public AL_6Tab _6Tab
    {
        get { return m_6TabComp; }
    }

    public AL_PlayerWallet playerWallet
    {
        get { return m_currencyBarComp.playerWallet; }
    }

    /// <summary>
    /// アバター画像が存在しているかどうか
    /// </summary>
    public bool isExistAvatarFile()
    {
        return AL_FileManager.Exists(m_avatorFileName);
    }

    /// <summary>
    /// アバター画像の設定
    /// </summary>
    public void setAvatarImage(GameObject obj, Vector2 position)
    {
        // Without a manager nothing is positioned or created.
        if(null == m_multiScreenManager)
        {
            return;
        }

        float virtualWidth = AL_Screen.vScreenWidth;
        float virtualHeight = AL_Screen.vScreenHeight;
        float extraHeight = AL_Screen.extra4SHeight;
        Texture tex = null;

        // Scale factor is the share of the height left after the extra height; e.g. a height of
        // 1136 with an extra of 176 gives 960 / 1136 ≈ 0.845.
        float scaleF = (virtualHeight - extraHeight) / virtualHeight;

        // Fallback size of 1×1 when there is no atlas or texture, so the scale then becomes just
        // scaleF on x and y.
        Vector2 avatorSize = new Vector2(1.0f, 1.0f);

        // The first read builds the static atlas.
        UIAtlas atlas = avatar_atlas;

        if(atlas != null)
        {   
            tex = atlas.spriteMaterial.mainTexture;

            if(tex != null)
            {
                avatorSize = new Vector2((float)tex.width, (float)tex.height);
            }
        }

        // position.x is shifted by half the virtual width, e.g. a width of 640 and position.x 0
        // give x = 320; z is fixed at 1000.
        obj.transform.localPosition = new Vector3(position.x + (virtualWidth * 0.5f), position.y, 1000.0f);

        // Scale is the texture's pixel size times scaleF, e.g. a 256×512 texture with scaleF 0.845
        // gives about 216×433; the z scale is 0.
        obj.transform.localScale = new Vector3(avatorSize.x * scaleF, avatorSize.y * scaleF, 0.0f);

        UISprite sprite = obj.GetComponent<UISprite>();

        // A UISprite is added and set up only when it is missing; an existing one keeps its atlas
        // and pivot, but position and scale above are still applied.
        if(null == sprite)
        {
            sprite = obj.AddComponent<UISprite>();
            
            sprite.pivot = UIWidget.Pivot.Top;

            sprite.atlas = atlas;
            
            // Component.name renames the GameObject itself.
            sprite.name = "avatar";
        }
    }
    
    /// <summary>
    /// 背景生成
    /// </summary>
    public void setBG()
    {
        if(null == m_multiScreenManager)
        {
            return;
        }
        
        // Size comes from the manager's virtual screen, not from AL_Screen.
        float virtualWidth = m_multiScreenManager.getVirtualScreenWidth();
        float virtualHeight = m_multiScreenManager.getVirtualScreenHeight();
       
        UIAtlas bgAtlas = CommonBGAtlas.atlas;
        
        GameObject bgObject = new GameObject("bg");
        // z 5000 is the largest z used in this class, beyond the avatar at 1000 and the UI at
        // -100.
        bgObject.transform.localPosition = new Vector3(0.0f, 0.0f, 5000.0f);
        bgObject.transform.localScale = new Vector3(virtualWidth, virtualHeight, 1.0f);
        
        
        UISprite sp = bgObject.AddComponent<UISprite>();
        sp.pivot = UIWidget.Pivot.TopLeft;
        sp.atlas = bgAtlas;
        // Takes the first sprite of the common atlas, so that atlas needs at least one sprite.
        sp.spriteName = bgAtlas.spriteList[0].name;
        
        m_multiScreenManager.setParent(bgObject);
    }
    
    /// <summary>
    /// アバター用アトラスの作成
    /// </summary>
    private static UIAtlas avatar_atlas
    {
        get
        {
            // Lazy build: loads the high avatar texture, makes a UIAtlas whose material uses the
            // "AL_Base" shader, and registers one sprite named "avatar" that covers the whole
            // texture.
            if(s_avator_atlas == null)
            {
                // テクスチャを取得
                Texture texture = AL_ResourceLoad.avator_image_high();
                // 取得したテクスチャを使ってアトラスを作成
                GameObject avator_atlas = new GameObject("avator_atlas");
    
                // Survives scene loads, so the static reference stays valid until
                // removeAvatorAtlas destroys it.
                Object.DontDestroyOnLoad(avator_atlas);
                
                s_avator_atlas = avator_atlas.AddComponent<UIAtlas>();
                
                s_avator_atlas.spriteMaterial = new Material(Shader.Find("AL_Base"));
                   
                s_avator_atlas.spriteMaterial.mainTexture = texture;
                                            
                UIAtlas.Sprite atlas_sp = new UIAtlas.Sprite();
                atlas_sp.outer = new Rect(0.0f, 0.0f, (float)texture.width, (float)texture.height);

                atlas_sp.name = "avatar";
                
                s_avator_atlas.spriteList.Add(atlas_sp);
            }
            
            return s_avator_atlas;
        }
    }

    /// <summary>
    /// Destroys the atlas object and nulls the static field so the next read rebuilds it; does
    /// nothing when no atlas exists.
    /// </summary>
    public static void removeAvatorAtlas()
    {
        if(s_avator_atlas != null)
        {
            // Object.Destroy is deferred to the end of the frame, so the old object can still be
            // there while a new atlas is built in the same frame.
            Object.Destroy(s_avator_atlas.gameObject);
            s_avator_atlas = null;
        }
    }

    public static void resetAvatorAtlas()
    {
        removeAvatorAtlas();
        // Reading the property rebuilds the atlas at once from the current texture.
        UIAtlas newatlas = avatar_atlas;
    }

    public static void clearCache()
    {
        // The only cache this clears is the avatar atlas.
        AL_MyRoomSystem.removeAvatorAtlas();
    }
}
