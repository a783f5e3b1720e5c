/*
 * Builds the shop top screen as a vertical stack of header, currency bar, shop tab row, avatar
 * category tab and a bottom tab bar, and shows the shop page in a web view sized to the space
 * between them. Awake reads a category name left by the previous scene and matches it by prefix
 * against a pattern table. A match preselects the shop tab and, for avatar entries, the category
 * and its scroll offset. Shop tab changes rebuild both the URL and the web view rectangle, while
 * avatar category changes only swap the URL. When the web view reports a shop detail call, the
 * current selection is turned back into a pattern name and stored under the same scene key Awake
 * reads.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_ShopRoomTop : AL_RoomManager, AL_WebViewDelegate , AL_webapi_UserDataDelegate
{
	// 画面要素
	private AL_MenuHeader               m_menuHeaderComp;
	private AL_CurrencyBar              m_currencyBarComp;
	private AL_AvatarCategoryTab        m_avatarCategoryTab;
	private AL_ShopTab                  m_shopTabComp;
	private AL_6Tab                     m_6TabComp;
    private AL_Webview                  m_webView;
	/// <summary>
	/// Created at field initialisation so Awake can hand it to createRoot before any screen element
	/// is parented under it.
	/// </summary>
	private AL_MultipleScreensManager   m_multiScreenManager = new AL_MultipleScreensManager();

	/// <summary>
	/// Order matters because lookup returns the first entry whose pattern is a prefix of the
	/// incoming name. Avatar scroll offsets step by 160 per entry: HAIR 0, FACE 160, TOPS 320, and
	/// so on up to ORNA at 1600.
	/// </summary>
	private readonly SelectInfo[]       m_selectTable = new SelectInfo[]
    {
		new SelectInfo( "JEWEL"  , AL_ShopTabButton.TYPE.JEWEL ),
		new SelectInfo( "TICKET" , AL_ShopTabButton.TYPE.TICKET ),
		new SelectInfo( "COIN"   , AL_ShopTabButton.TYPE.COIN ),
		new SelectInfo( "CLOSET" , AL_ShopTabButton.TYPE.CLOSET ),
		new SelectInfo( "ITEM"   , AL_ShopTabButton.TYPE.ITEM ),

		new SelectInfo( "HAIR"   , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.HAIR,    0) ),
		new SelectInfo( "FACE"   , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.FACE,  160) ),
		new SelectInfo( "TOPS"   , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.TOPS,  320) ),
		new SelectInfo( "ONEP"   , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.ONEP,  480) ),
		new SelectInfo( "BOTTOMS", AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.BOTTOMS, 640) ),
		new SelectInfo( "SHOES"  , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.SHOES,  800) ),
		new SelectInfo( "ACCE1"  , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.ACCE1,  960) ),
		new SelectInfo( "ACCE2"  , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.ACCE2, 1120) ),
		new SelectInfo( "ACCE3"  , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.ACCE3, 1280) ),
		new SelectInfo( "ROOM"   , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.ROOM,  1440) ),
		new SelectInfo( "ORNA"   , AL_ShopTabButton.TYPE.AVATAR, new AvatarInfo(AL_Collection.TYPE.ORNA,  1600) )
    };

	/// <summary>
	/// Non-avatar entries use the two-argument constructor, which leaves selectAvatarInfo null;
	/// isAvatar relies on exactly that.
	/// </summary>
	private class SelectInfo
    {
		public  string                  name_pattern;
		public  AL_ShopTabButton.TYPE   selectType;
		private AvatarInfo              selectAvatarInfo;

		public SelectInfo( string pattern, AL_ShopTabButton.TYPE type )
		{
			name_pattern    = pattern;
			selectType      = type;
		}
		
		public SelectInfo( string pattern, AL_ShopTabButton.TYPE type, AvatarInfo info )
		{
			name_pattern       = pattern;
			selectType         = type;
			selectAvatarInfo   = info;
		}

		public bool isAvatar
        {
			get
            {
				return (selectAvatarInfo != null);
			}
		}

		public AvatarInfo avatorInfo
        {
			get
            {
				return selectAvatarInfo;
			}
		}
	}

	/// <summary>
	/// Holds a collection type and the category tab scroll position; both are fixed once
	/// constructed.
	/// </summary>
	private class AvatarInfo
    {
		private AL_Collection.TYPE  avatar_type;
		private int                 scroll_offset;

		public AvatarInfo( AL_Collection.TYPE type, int offset )
        {
			avatar_type   = type;
			scroll_offset = offset;
		}

		public AL_Collection.TYPE type
        {
			get
            {
				return avatar_type;
			}
		}

		public int scrollOffset
        {
			get
            {
				return scroll_offset;
			}
		}
	}

	void Awake()
	{
		AL_MyRoomResource.clearCache();
		// Registers this room as the user-data delegate, which is why Complete is implemented
		// below.
		AL_webapi_UserData.Instance._delegate_room = this;

		//---------------------------------------------
		// 前のシーンからの情報
		string category_name = (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_CATEGORYNAME");
		AL_SceneManager.Instance.setSceneData( "KEY_WEBVIEWROOM_TYPE_CATEGORYNAME", null );

		SelectInfo selectInfo = getSelectInfoFromCategoryName( category_name );
		// Null when the scene data had no name or no pattern prefixes it; this only logs, and the
		// tab components keep their own default selections.
		if (selectInfo == null)
        {
			GlobalDebugLog.Instance.error("categoryName invalid. " + category_name );
		}

		//---------------------------------------------
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);

		// ヘッダー
		{
			GameObject headerObj = new GameObject("menuHeader");
			m_menuHeaderComp = headerObj.AddComponent<AL_MenuHeader>();
			m_menuHeaderComp.title               = "ショップ";
			m_menuHeaderComp.transform.localPosition = new Vector3( 0, 0, -100 );
			m_menuHeaderComp.onLeftButtonPressed = backbuttonPressed;
			
			m_multiScreenManager.setParent(m_menuHeaderComp.gameObject);
		}
		
		// CurrencyBar
		{
			GameObject barObj = new GameObject("currencyBar");
			m_currencyBarComp = barObj.AddComponent<AL_CurrencyBar>();
			// Each element is placed at the negative sum of the heights above it: the bar under
			// the header, the shop tabs under both, and the category tab under all three.
			m_currencyBarComp.transform.localPosition = new Vector3( 0, -m_menuHeaderComp.height, -20 );
			
			m_multiScreenManager.setParent(m_currencyBarComp.gameObject);
		}

		// セレクタ
		{
			GameObject shop_tabObj = new GameObject("shopTabObj");
			m_shopTabComp = shop_tabObj.AddComponent<AL_ShopTab>();
			m_shopTabComp.transform.localPosition = new Vector3( 0, -(m_menuHeaderComp.height+m_currencyBarComp.barSize.y), -20 );
			m_shopTabComp.OnTabButtonChanged      = OnTabButtonChanged;
			m_multiScreenManager.setParent(m_shopTabComp.gameObject);
			if (selectInfo != null)
            {
				m_shopTabComp.selectType = selectInfo.selectType;
			}
		}

		// アバターカテゴリタブ
		{
			GameObject avatar_cat_tabObj = new GameObject("categoryTab");
			m_avatarCategoryTab = avatar_cat_tabObj.AddComponent<AL_AvatarCategoryTab>();
			m_avatarCategoryTab.transform.localPosition = new Vector3( 0, -(m_menuHeaderComp.height+m_currencyBarComp.barSize.y+m_shopTabComp.height), -20 );
			m_avatarCategoryTab.OnCategoryChanged       = OnAvatarCategoryChanged;
			m_multiScreenManager.setParent(m_avatarCategoryTab.gameObject);

			if ( (selectInfo != null) && (selectInfo.isAvatar) )
            {
				AvatarInfo avatorInfo                = selectInfo.avatorInfo;
				m_avatarCategoryTab.selectCategory   = avatorInfo.type;
				m_avatarCategoryTab.scrollOffset     = avatorInfo.scrollOffset;
			}
		}

        { //6Tabの設置
            GameObject _6TabObj = new GameObject("6Tab");
            m_6TabComp = _6TabObj.AddComponent<AL_6Tab>();
            // Anchored from the bottom: its top edge sits at the virtual screen height minus
            // extra4SHeight minus its own height.
            m_6TabComp.transform.localPosition = new Vector3(0, -(AL_Screen.vScreenHeight - AL_Screen.extra4SHeight-m_6TabComp.height), -100);
            m_multiScreenManager.setParent(m_6TabComp.gameObject);
        }

		m_webView = new AL_Webview();

		// 初期URL
		initUrl( m_webView, m_shopTabComp.selectType );
	}

	/// <summary>
	/// A null name returns null without scanning; otherwise the first prefix match wins, so
	/// "ACCE2_x" resolves to the ACCE2 entry.
	/// </summary>
	private SelectInfo getSelectInfoFromCategoryName(string category_name)
    {
		if (category_name != null)
        {
			for (int i = 0 ; i < m_selectTable.Length ; ++i)
            {
				if ( category_name.StartsWith( m_selectTable[i].name_pattern ) )
                {
					return m_selectTable[i];
				}
			}
		}

		return null;
	}

	private string getCategoryNameFromSelectInfo(SelectInfo info)
    {
		// Non-avatar entries pass a null avatar info, so the lookup falls back to matching the tab
		// type alone.
		return getCategoryNameFromSelectInfo( info.selectType, info.avatorInfo );
	}

	/// <summary>
	/// Reverse lookup from a selection to its pattern. With avatar info, an entry must be an avatar
	/// entry of the same collection type, e.g. AVATAR plus TOPS gives "TOPS". Without it, the first
	/// entry of the tab type is taken, so AVATAR alone gives "HAIR". Avatar info combined with a
	/// non-avatar tab type matches nothing and returns null.
	/// </summary>
	private string getCategoryNameFromSelectInfo(AL_ShopTabButton.TYPE selectType, AvatarInfo avatarInfo)
    {
		string result = null;
		for (int i = 0 ; i < m_selectTable.Length ; ++i)
        {
			if (m_selectTable[i].selectType == selectType)
            {
				if (avatarInfo != null)
                {
					if ( (m_selectTable[i].isAvatar) && (m_selectTable[i].avatorInfo.type == avatarInfo.type) )
                    {
						result = m_selectTable[i].name_pattern;
						break;
					}
				}
                else
                {
					result = m_selectTable[i].name_pattern;
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// The web view top starts below header, currency bar and shop tabs, e.g. 100+50+60 = 210, and
	/// grows by the category tab height only for the avatar tab.
	/// </summary>
	void initUrl( AL_Webview webView, AL_ShopTabButton.TYPE type )
	{
		// URL生成
		int      y   = (int)(m_menuHeaderComp.height + m_currencyBarComp.barSize.y + m_shopTabComp.height);
		string   url = getSelectURL( type );
        if ( type == AL_ShopTabButton.TYPE.AVATAR )
        {
			// The category tab is enabled only on the avatar tab, matching the extra offset added
			// to y.
			m_avatarCategoryTab.enabled = true;
            y += (int)m_avatarCategoryTab.height;
        }
		else
		{
			m_avatarCategoryTab.enabled = false;
		}
        
        //webviewの高さ
        int height = (int)(AL_Screen.vScreenHeight - y - AL_Screen.extra4SHeight-m_6TabComp.height);
		// A null URL skips Create entirely, so neither the view nor its delegate is set up.
		if(url != null)
        {
			webView.Create( url, new Rect( 0,y, AL_Screen.vScreenWidth,height ), AL_Screen.screenScale, true );
			webView._delegate = this;
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Opens the scene only once Awake has built every element.
		AL_SceneManager.Instance.open();
	}
	
	// Update is called once per frame
	void Update ()
	{
		{
			// Advances the multiple-screen manager each frame for every element parented to it.
			m_multiScreenManager.update();
		}
	}

	void backbuttonPressed()
	{
		// Marks the room type as shop before switching to the web view room scene.
		AL_SceneManager.Instance.setSceneData( "KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_SHOP" );
		AL_SceneManager.Instance.nextScene("Scene_WebViewRoom");
	}


	/// <summary>
	/// Repeats the layout math of initUrl but reuses the existing web view through setURL and
	/// setSize instead of creating a new one.
	/// </summary>
	void OnTabButtonChanged( AL_ShopTabButton.TYPE type )
	{
		AL_SoundManager.Instance.playOK();
		
		// URL生成
		int      y   = (int)(m_menuHeaderComp.height + m_currencyBarComp.barSize.y + m_shopTabComp.height);
		string   url = getSelectURL( type );
        if ( type == AL_ShopTabButton.TYPE.AVATAR )
        {
			m_avatarCategoryTab.enabled = true;
            y += (int)m_avatarCategoryTab.height;
        }
		else
		{
			m_avatarCategoryTab.enabled = false;
		}

        int height = (int)(AL_Screen.vScreenHeight - y - AL_Screen.extra4SHeight - m_6TabComp.height);

		if(url != null)
        {
			m_webView.setURL(url);
			m_webView.setSize(new Rect(0, y, AL_Screen.vScreenWidth, height), AL_Screen.screenScale);
		}
	}

	/// <summary>
	/// Only the URL is replaced here; the web view keeps the rectangle it was given when the avatar
	/// tab was selected.
	/// </summary>
	void OnAvatarCategoryChanged( AL_Collection.TYPE type )
	{
		AL_SoundManager.Instance.playOK();
		
		// URL生成
		int      y   = (int)(m_menuHeaderComp.height + m_currencyBarComp.barSize.y + m_shopTabComp.height);
		string   url = getSelectURL( type );

		if(url != null)
        {
			m_webView.setURL(url);
		}
	}

	/// <summary>
	/// Each handled collection type maps to web/shop_item with a category parameter equal to its
	/// enum name; any other type returns null.
	/// </summary>
	string getSelectURL(AL_Collection.TYPE type)
    {
		string       url = null;
		Hashtable   ht_post       = new Hashtable();
		
		switch(type)
        {
		case AL_Collection.TYPE.HAIR   :
			ht_post.Add( "category", "HAIR" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.FACE   :
			ht_post.Add( "category", "FACE" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.TOPS   :
			ht_post.Add( "category", "TOPS" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.ONEP   :
			ht_post.Add( "category", "ONEP" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.BOTTOMS:
			ht_post.Add( "category", "BOTTOMS" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.SHOES  :
			ht_post.Add( "category", "SHOES" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.ACCE1  :
			ht_post.Add( "category", "ACCE1" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.ACCE2  :
			ht_post.Add( "category", "ACCE2" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.ACCE3  :
			ht_post.Add( "category", "ACCE3" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.ROOM   :
			ht_post.Add( "category", "ROOM" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		case AL_Collection.TYPE.ORNA   :
			ht_post.Add( "category", "ORNA" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		}

		return url;
	}

	/// <summary>
	/// JEWEL goes to web/shop_jewel with no parameters. TICKET, COIN and CLOSET go to
	/// web/shop_currency, and ITEM to web/shop_item. AVATAR defers to the collection overload using
	/// the category tab's current category, and unhandled types return null.
	/// </summary>
	string getSelectURL(AL_ShopTabButton.TYPE type)
    {
		string       url = null;
		Hashtable   ht_post       = new Hashtable();
		
		switch(type)
        {
		case AL_ShopTabButton.TYPE.JEWEL:
			url = AL_Webview.MakeURL("web/shop_jewel", null);
			break;
		
		case AL_ShopTabButton.TYPE.TICKET:
			ht_post.Add( "category", "TICKET" );
			url = AL_Webview.MakeURL("web/shop_currency", ht_post);
			break;

		case AL_ShopTabButton.TYPE.COIN:
			ht_post.Add( "category", "COIN" );
			url = AL_Webview.MakeURL("web/shop_currency", ht_post);
			break;
		
		case AL_ShopTabButton.TYPE.CLOSET:
			ht_post.Add( "category", "CLOSET" );
			url = AL_Webview.MakeURL("web/shop_currency", ht_post);
			break;
		
		case AL_ShopTabButton.TYPE.AVATAR:
			url = getSelectURL( m_avatarCategoryTab.selectCategory );
			break;
		
		case AL_ShopTabButton.TYPE.ITEM:
			ht_post.Add( "category", "ITEM" );
			url = AL_Webview.MakeURL("web/shop_item", ht_post);
			break;
		}

		return url;
	}
	
	//=============================================================================
	// WebviewDelegate
	public void url(string url)
    {
		AL_webapi_Command.Instance.setCommand( url );
		
		if ( AL_webapi_Command.Instance.CommandActionCheck() == URL_Scheme.Command_Type.shopDetailCall )
        {
			AvatarInfo avatorInfo = null;
			if (m_shopTabComp.selectType == AL_ShopTabButton.TYPE.AVATAR)
            {
				// The offset is 0 because the reverse lookup compares only the collection type.
				avatorInfo = new AvatarInfo( m_avatarCategoryTab.selectCategory, 0 );
			}
			string category_name = getCategoryNameFromSelectInfo( m_shopTabComp.selectType, avatorInfo );
			// Written before CommandAction runs, under the same key Awake consumes when this
			// screen is built.
			AL_SceneManager.Instance.setSceneData( "KEY_WEBVIEWROOM_TYPE_CATEGORYNAME", category_name );
		}

		AL_webapi_Command.Instance.CommandAction();
	}
	
	/// <summary>
	/// Left empty; required by the web view delegate interface.
	/// </summary>
	public void close()
    {
	}
	
	/// <summary>
	/// Left empty; required by the user-data delegate interface registered in Awake.
	/// </summary>
	public void Complete( int error_code, AL_webapi.Work s, bool download_flag )
    {
	}
}
