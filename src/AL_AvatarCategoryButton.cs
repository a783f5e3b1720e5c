/*
 * Acts as one category tab button. It has a sprite whose name comes from its category, its
 * selected state and its pressed state, and a child button object that sends click, press and
 * release messages back here. Setters and handlers only set a dirty flag, and Update applies the
 * sprite name and the collider state once per change. A click first calls OnPressed, then marks
 * the button selected. A selected button turns off its collider, so it can't be clicked again
 * until it is deselected.
 */
using UnityEngine;

public class AL_AvatarCategoryButton : MonoBehaviour, AL_NavigationObj
{
	private Transform m_trans;
	private UISprite m_spriteButton;
	
	private bool m_select = false;
	/// <summary>
	/// This dirty flag starts true, so the first Update applies the initial sprite and collider
	/// state.
	/// </summary>
	private bool m_update = true;
	
	private bool m_push = false;
	
	private GameObject m_buttonObj;  
	private AL_Collection.TYPE m_category = AL_Collection.TYPE.HAIR;
	
	public pressedFunc OnPressed;

	// Use this for initialization
	void Awake () {
		m_trans = gameObject.transform;
		// The sprite is made in Awake while m_category is still HAIR; a category set later shows
		// up on the next Update.
		m_spriteButton = makeSprite( m_select );
		
		m_buttonObj = AL_RoomManager.addButtonComponentInChild( m_spriteButton.gameObject, gameObject, "OnClick" );
		// These two extra UIButtonMessage components on the same button object send press and
		// release to OnPress and OnRelease here.
		UIButtonMessage btnMsg = m_buttonObj.AddComponent<UIButtonMessage>();
		btnMsg.functionName = "OnPress";
		btnMsg.target = gameObject;
		btnMsg.trigger = UIButtonMessage.Trigger.OnPress;
		
		UIButtonMessage btnMsg2 = m_buttonObj.AddComponent<UIButtonMessage>();
		btnMsg2.functionName = "OnRelease";
		btnMsg2.target = gameObject;
		btnMsg2.trigger = UIButtonMessage.Trigger.OnRelease;
	}
    
    // Use this for initialization
	void Start () {
		m_spriteButton.MakePixelPerfect();
	}
	
	// Update is called once per frame
	void Update () {
        
		if( m_update ){
			// The pressed sprite wins over both the selected and the unselected look while the
			// button is held.
			if( m_push ){
				m_spriteButton.spriteName = AL_AvatarCategoryAtlas.pressedSpriteName( m_category );
			}else{
				m_spriteButton.spriteName = AL_AvatarCategoryAtlas.spriteName( m_category, m_select );
			}
            
            BoxCollider collider = m_buttonObj.GetComponent<BoxCollider>();
			// The collider is off while the button is selected and on again when it is deselected.
			collider.enabled = !m_select;
			
			m_update = false;
		}
	}
	
	//---------------------------
	UISprite makeSprite( bool on ) 
	{
		GameObject obj = new GameObject( "obj" );
		obj.transform.parent = m_trans;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
	
		UISprite sprite = obj.AddComponent<UISprite>();
		sprite.pivot = UIWidget.Pivot.TopLeft;
		sprite.atlas = AL_AvatarCategoryAtlas.atlas;
		sprite.spriteName = AL_AvatarCategoryAtlas.spriteName( m_category, on );
		sprite.depth = 1;
        
		return sprite;
	}
	
	void OnClick()
	{	
        // The callback runs before m_select changes, so a handler that reads select still sees the
        // old value.
        if( OnPressed != null ){
            OnPressed( this );
        }
		
		// A click on a button that is already selected changes nothing here.
		if( !m_select ){
			m_select = true;
			m_update = true;
		}
	}
	
	void OnPress()
	{
		m_push = true;
		m_update = true;
	}
	
	void OnRelease()
	{
		m_push = false;
		m_update = true;
	}
	
	//---------------------------
    
    public AL_Collection.TYPE category {
        get 
        {
            return m_category;
        }
        set
        {
            m_category = value;
            m_update = true;
        }
    }
    
    public bool select {
        get
        {
            return m_select;
        }
        set
        {
            m_select = value;
            m_update = true;
        }
    }
    
    public GameObject buttonObj {
        get
        {
            return m_buttonObj;
        }
    }
    
    //---------------------------
    
    public delegate void pressedFunc( AL_AvatarCategoryButton button );
}
