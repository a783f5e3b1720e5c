/*
 * Static helpers that collect current touches by phase and map each raw screen position into a
 * shifted, scaled coordinate space using the shared scale factor, offset and screen size.
 */
using UnityEngine;
using System.Collections.Generic;

public class AL_Touch {

	/* Scale factor */
	static float    s_scaleFactor   = 1f;
    public static float scaleFactor
    {
        get { return s_scaleFactor;  }
        set {s_scaleFactor = value;}
    }
    /* Screen offset */
	static Vector2 s_screenOffset = Vector2.zero;

    public static Vector2 screenOffset
    {
        get { return s_screenOffset;  }
        set { s_screenOffset = value; }
    }


    /* screen size */
    static Vector2 s_screenSize = new Vector2(720,1280);
    public static Vector2 screenSize
    {
        get { return s_screenSize;  }
        set { s_screenSize = value; }
    }

	public static List< Vector2 > getTouches () {

		List< Vector2 > list = new List< Vector2 >();
        
        // Stationary and Moved touches are returned here; Began and Ended have their own methods,
        // and Canceled touches are in none of them.
        foreach( Touch t in Input.touches){
            if( t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved ){ 

					addTouchPos ( list, t.position );
            }
        }
		return list;
	}



	public static List< Vector2 > getTouchesBegan () {

		List< Vector2 > list = new List< Vector2 >();

		foreach( Touch t in Input.touches){
			if( t.phase == TouchPhase.Began ){

				addTouchPos ( list, t.position );
			}
		}

		return list;
	}

	public static List< Vector2 > getTouchesEnded () {

		List< Vector2 > list = new List< Vector2 >();
	
		foreach( Touch t in Input.touches){
            if (t.phase == TouchPhase.Ended) {

				addTouchPos ( list, t.position );
			}
		}
		return list;
	}

	static void addTouchPos ( List< Vector2 > list, Vector2 touchPos) {

        Vector2 pos = Vector2.zero;

        pos.x = touchPos.x * scaleFactor - screenOffset.x;

        // A touch exactly at the top pixel row maps to y 0.
        if (touchPos.y == Screen.height)
        {
			pos.y = 0;
        }
		else 
		{
            // With scale 1, zero offset and AL_Screen.extra4SHeight at 0, a touch at (360,640)
            // becomes (360,-640).
            pos.y = touchPos.y * scaleFactor - screenOffset.y - s_screenSize.y + AL_Screen.extra4SHeight;
		}
		list.Add( pos );

	}

}
