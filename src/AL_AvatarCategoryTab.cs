/*
 * Builds a horizontally scrolling strip of eleven category buttons, with a background sprite and
 * the arrow indicators, all under one root transform. A button press makes that button the only
 * selected one through selectCategory, then raises OnCategoryChanged. Disabling moves the root far
 * off-screen instead of changing the children, and enabling moves it back. scrollOffset lets
 * callers scroll by a positive distance, clamped to the range that can be scrolled.
 */
using UnityEngine;

public class AL_AvatarCategoryTab : MonoBehaviour
{
	public changedFunc OnCategoryChanged;
	
	private Transform m_trans;
    private Transform m_rootTrans;
    
	private AL_ScrollView m_scrollViewComp;
	private AL_AvatarCategoryButton[] m_buttonComps;
	
	private AL_AvatarCategoryArrow m_arrowsComp;
	
	private UISprite m_spriteBG;
	
	private float m_maxContentsOffset;
	
	// Use this for initialization
	void Awake () {
		m_trans = gameObject.transform;

        // Everything hangs off this root, so OnEnable and OnDisable can move the whole tab with
        // one transform.
        GameObject root = new GameObject( "rootObj" );
        m_rootTrans = root.transform;
        m_rootTrans.parent = m_trans;
        m_rootTrans.localPosition = Vector3.zero;
        m_rootTrans.localScale = Vector3.one;
        
		// The order of this array sets each button's index for selectIndex and its place in the
		// strip.
		AL_Collection.TYPE[] types = new AL_Collection.TYPE[]{ AL_Collection.TYPE.HAIR, AL_Collection.TYPE.FACE, AL_Collection.TYPE.TOPS, AL_Collection.TYPE.ONEP, AL_Collection.TYPE.BOTTOMS, AL_Collection.TYPE.SHOES, AL_Collection.TYPE.ACCE1, AL_Collection.TYPE.ACCE2, AL_Collection.TYPE.ACCE3, AL_Collection.TYPE.ROOM, AL_Collection.TYPE.ORNA };
		
		m_scrollViewComp = new GameObject( "scrollView" ).AddComponent<AL_ScrollView>();
		m_scrollViewComp.transform.parent = m_rootTrans;
		m_scrollViewComp.transform.localPosition = Vector3.zero;
		m_scrollViewComp.transform.localScale = Vector3.one;
		
		m_scrollViewComp.frameSize = new Vector2( (float)AL_Screen.vScreenWidth, 66.0f );
		// The contents width is 160 per button; with 11 buttons that is 1760.
		m_scrollViewComp.contentsSize = new Vector2( 160 * types.Length, 66.0f );
		m_scrollViewComp.maxPerLine = 1;
        m_scrollViewComp.dragEffect = UIDraggablePanel.DragEffect.None;
		
		m_scrollViewComp.direction = AL_ScrollView.ScrollDirection.X;
		m_scrollViewComp.gridArrangement = UIGrid.Arrangement.Vertical;
		m_scrollViewComp.gridSize = new Vector2( 160.0f, 66.0f );
		
		m_buttonComps = new AL_AvatarCategoryButton[ types.Length ];

        m_spriteBG = new GameObject( "bg" ).AddComponent<UISprite>();
        m_spriteBG.transform.parent = m_rootTrans;
        m_spriteBG.transform.localPosition = new Vector3( 0.0f, 10.0f, 10.0f );
        m_spriteBG.pivot = UIWidget.Pivot.TopLeft;
        m_spriteBG.atlas = AL_ShopTabAtlas.atlas;
        m_spriteBG.spriteName = AL_ShopTabAtlas.avatarBGSpriteName;
        m_spriteBG.MakePixelPerfect();
        
		for( int i = 0; i < types.Length; i++ ){
			// Each button gets a GameObject named from its category, such as "category:HAIR".
			m_buttonComps[i] = new GameObject( "category:" + types[i] ).AddComponent<AL_AvatarCategoryButton>();
			m_buttonComps[i].category = types[i];
			m_buttonComps[i].OnPressed = new AL_AvatarCategoryButton.pressedFunc( OnButtonPressed );
			
			m_scrollViewComp.addObject( m_buttonComps[i].gameObject );

			m_scrollViewComp.setScrollActiveButton( m_buttonComps[i].buttonObj );
		}
		
		m_arrowsComp = new GameObject( "arrowRoot" ).AddComponent<AL_AvatarCategoryArrow>();
		m_arrowsComp.transform.parent = m_rootTrans;
		m_arrowsComp.transform.localPosition = Vector3.zero;
		m_arrowsComp.transform.localScale = Vector3.one;
		m_arrowsComp.targetScrollView = m_scrollViewComp;
		
		// This is worked out once in Awake; on a 960-wide screen it is 1760 - 960 = 800.
		m_maxContentsOffset = m_scrollViewComp.contentsSize.x - AL_Screen.vScreenWidth;
		
		// The tab starts with the first button, HAIR, selected.
		selectIndex = 0;
	}
	
    void OnEnable()
    {
        m_rootTrans.localPosition = Vector3.zero;
    }
    
    void OnDisable()
    {
        // The root is moved to x -100000, off-screen, while the children keep their state; z
        // becomes 0.
        m_rootTrans.localPosition = new Vector3( -100000.0f, 0.0f);
    }
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnButtonPressed( AL_AvatarCategoryButton button )
	{        
		// This sets select on every button, so only buttons whose category matches stay selected.
		selectCategory = button.category;

		if( OnCategoryChanged != null ){
			OnCategoryChanged( button.category );
		}
	}
	
	//---------------------------
    public int selectIndex {
        set {
            // An index outside 0 to 10 deselects every button.
            int targetIndex = value;
            
            for( int i = 0; i < m_buttonComps.Length; i++ ){
                if( i == targetIndex ){
                    m_buttonComps[i].select = true;
                }else{
                    m_buttonComps[i].select = false;
                }
            }
        }
    }
    
    public AL_Collection.TYPE selectCategory {
        get
        {
            for( int i = 0; i < m_buttonComps.Length; i++ ){
                if( m_buttonComps[i].select ){
                    return m_buttonComps[i].category;
                }
            }
            // HAIR is returned when no button is selected.
            return AL_Collection.TYPE.HAIR;
        }
        set
        {
            AL_Collection.TYPE targetCategory = value;
            
            for( int i = 0; i < m_buttonComps.Length; i++ ){
                if( m_buttonComps[i].category == targetCategory ){
                    m_buttonComps[i].select = true;
                }else{
                    m_buttonComps[i].select = false;
                }
            }
        }
    }
    
    public float scrollOffset {
        set
        {
            float offset = value;
            // For example, a value of 1000 with a limit of 800 clamps to 800 and is stored as
            // contents offset -800.
            offset = Mathf.Clamp( offset, 0.0f, m_maxContentsOffset );
            
            m_scrollViewComp.contentsOffset = new Vector2( -offset, 0.0f );
        }
    }
	
    public int height {
        get {
            // This is a constant and is not measured from the sprites.
            return 76;
        }
    }
    
	//---------------------------
    
    public delegate void changedFunc( AL_Collection.TYPE type );
}
