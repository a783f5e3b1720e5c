/*
 * Shows a left and a right arrow over a horizontally scrolling view, and hides each arrow once the
 * view can scroll no further that way. Awake builds both sprites from the shared category atlas.
 * Update does nothing until targetScrollView is assigned. OnEnable and OnDisable show or hide the
 * arrows through their alpha.
 */
using UnityEngine;

public class AL_AvatarCategoryArrow : MonoBehaviour 
{
	private Transform m_trans;
	private UISprite[] m_spriteArrows;
	
	private AL_ScrollView m_targetScrollView = null;
	
	// Use this for initialization
	void Awake () {
		m_trans = gameObject.transform;
        
        // Index 0 is the left arrow and index 1 the right; Update, OnEnable and OnDisable rely on
        // this order.
        m_spriteArrows = new UISprite[2];
        for( int i = 0; i < 2; i++ ){
            m_spriteArrows[i] = new GameObject( "arrow" ).AddComponent<UISprite>();
			m_spriteArrows[i].transform.parent = m_trans;
			m_spriteArrows[i].pivot = UIWidget.Pivot.Center;
			m_spriteArrows[i].atlas = AL_AvatarCategoryAtlas.atlas;
			
            if( i == 0 ){
                m_spriteArrows[i].spriteName = AL_AvatarCategoryAtlas.leftArrowSpriteName;
                m_spriteArrows[i].transform.localPosition = new Vector3( 50, -31, -20.0f );
            }else{
                m_spriteArrows[i].spriteName = AL_AvatarCategoryAtlas.rightArrowSpriteName;
                m_spriteArrows[i].transform.localPosition = new Vector3( 676f, -31, -20.0f );
            }
            
			
			m_spriteArrows[i].MakePixelPerfect();
        }
	}
	
	public AL_ScrollView targetScrollView {
		set {
			m_targetScrollView = value;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( m_targetScrollView != null ){
			float vScreenWidth = (float)AL_Screen.vScreenWidth;
			
			// This is the farthest the contents can scroll; for example, 1760-wide contents on a
			// 960-wide screen give 800.
			float maxOffset = m_targetScrollView.contentsSize.x - vScreenWidth;
			// The scroll view stores its offset as a negative x, so negating it gives a distance
			// scrolled that grows from 0.
			float curOffset = -m_targetScrollView.contentsOffset.x;
			
			// The 1-pixel tolerance hides the left arrow even when the offset is not exactly 0.
			if( curOffset < 1.0f ){
				m_spriteArrows[0].enabled = false;
			}else{
				m_spriteArrows[0].enabled = true;
			}
			
			// With maxOffset 800, any offset of 799 or more hides the right arrow.
			if( curOffset >= maxOffset - 1.0f ){
				m_spriteArrows[1].enabled = false;
			}else{
				m_spriteArrows[1].enabled = true;
			}
		}
	}
	
	void OnEnable()
	{
		m_spriteArrows[0].alpha = 1.0f;
		m_spriteArrows[1].alpha = 1.0f;
	}
	
	void OnDisable()
	{
		m_spriteArrows[0].alpha = 0.0f;
		m_spriteArrows[1].alpha = 0.0f;
	}
}
