/*
 * Holds one screen's slide state: a start point, an end point, and a progress value between them.
 * nowPosition interpolates x and y by that progress while z comes from the start point, so callers
 * set the type, start point and speed and then call addRate each frame.
 */
using UnityEngine;

public class AL_MultipleScreenTransitionObj
{
	
	/// <summary>
	/// Current slide kind; NO marks the screen as idle for the update loop.
	/// </summary>
	public AL_MultipleScreenTransition.TYPE_ANIME type;
	
	public int no;

	/// <summary>
	/// z is kept separately from the 2D interpolation; resting screens use 100 and incoming ones
	/// 99, so the two screens never share a depth while overlapping.
	/// </summary>
	public Vector3 startPos;
    private Vector2 endPos = Vector2.zero;
    /// <summary>
    /// Screen size set through setScreenSize; slide distances are one full width or height.
    /// </summary>
    public Vector2 spritesize;

	/// <summary>
	/// Progress 0 to 1 and its growth per second.
	/// </summary>
	float rate;
    float stepRate;
	
	public AL_MultipleScreenTransitionObj(int n) {
        no = n;
		type = AL_MultipleScreenTransition.TYPE_ANIME.NO;

        startPos = new Vector3(0, 0, 100);
	}
	

	public void setPosZeroClear()
	{
		startPos.x = 0;
		startPos.y = 0;
		startPos.z = 0;
	}
	
	public void setSpeedZeroClear()
	{
	}
	public void setDefaultPostion()
	{
        startPos.x = 0;
        startPos.y = 0;
        startPos.z = 100;
	}
	public void setDefaultScreen()
	{
        
	}
	public void setOutPostion()
	{
        startPos.x = -5000;
        startPos.y = 0;
        startPos.z = 100;
	}

    public void setScreenSize(Vector2 screensize)
    {
        spritesize = screensize;

    }
	/// <summary>
	/// Starts from the default (0,0,100) and then adjusts by type; NO parks the screen at x =
	/// -5000.
	/// </summary>
	public void setStartPostion( AL_MultipleScreenTransition.TYPE_ANIME t )
	{
		setDefaultScreen();
		setDefaultPostion();
		
		switch( t ){
		case( AL_MultipleScreenTransition.TYPE_ANIME.NO):
			setOutPostion();
			break;
			

		case( AL_MultipleScreenTransition.TYPE_ANIME.OUT_UP ):
		case( AL_MultipleScreenTransition.TYPE_ANIME.OUT_DOWN ):
		case( AL_MultipleScreenTransition.TYPE_ANIME.OUT_RIGHT ):
		case( AL_MultipleScreenTransition.TYPE_ANIME.OUT_LEFT ):
			setDefaultPostion();
			break;
			

        // Slide-ins start one screen away and end at the origin: with a 720x1280 size, IN_UP
        // starts at (0,-1280,99).
        case (AL_MultipleScreenTransition.TYPE_ANIME.IN_UP):
            startPos.x = 0;
            startPos.y = -spritesize.y;
            startPos.z = 99;



            break;
        case (AL_MultipleScreenTransition.TYPE_ANIME.IN_DOWN):
            startPos.x = 0;
            startPos.y = spritesize.y;
            startPos.z = 99;

			break;
        case (AL_MultipleScreenTransition.TYPE_ANIME.IN_RIGHT):
            startPos.x = spritesize.x;
            startPos.y = 0;
            startPos.z = 99;

			break;
        case (AL_MultipleScreenTransition.TYPE_ANIME.IN_LEFT):
            startPos.x = -spritesize.x;
            startPos.y = 0;
            startPos.z = 99;

			break;
			
		}
	}
	
	/// <summary>
	/// Despite the name, time is already a per-second rate. Out slides end one screen away in their
	/// direction; for NO endPos keeps its previous value.
	/// </summary>
	public void setStartSpeed( AL_MultipleScreenTransition.TYPE_ANIME t, float time)
	{
        setSpeedZeroClear();


		switch(t){
		case(AL_MultipleScreenTransition.TYPE_ANIME.OUT_RIGHT):
            endPos.x = spritesize.x;
            endPos.y = startPos.y;
			break;
		case(AL_MultipleScreenTransition.TYPE_ANIME.OUT_LEFT):
            endPos.x = -spritesize.x;
            endPos.y = startPos.y;
			break;
		case(AL_MultipleScreenTransition.TYPE_ANIME.OUT_UP):
            endPos.x = startPos.x;
            endPos.y = -spritesize.y;
			break;
		case(AL_MultipleScreenTransition.TYPE_ANIME.OUT_DOWN):
            endPos.x = startPos.x;
            endPos.y = spritesize.y;
			break;


		case(AL_MultipleScreenTransition.TYPE_ANIME.IN_UP):
		case(AL_MultipleScreenTransition.TYPE_ANIME.IN_DOWN):
		case(AL_MultipleScreenTransition.TYPE_ANIME.IN_RIGHT):
		case(AL_MultipleScreenTransition.TYPE_ANIME.IN_LEFT):
            endPos = Vector2.zero;
			break;
		}

        rate = 0.0f;
        stepRate = time;
	}
	/// <summary>
	/// Clamped to 1 so nowPosition never overshoots the end point.
	/// </summary>
	public void addRate()
	{
        rate += stepRate * Time.deltaTime;
		if (rate > 1.0f) {
			rate = 1.0f;
		}
	}

	/// <summary>
	/// With IN_RIGHT on a 720-wide screen, progress 0.5 gives (360,0,99).
	/// </summary>
	public Vector3 nowPosition
	{
		get { 
            Vector2 ret = Vector2.Lerp((Vector2)startPos, endPos, rate);
            return new Vector3(ret.x,ret.y,startPos.z);
        }
	}
	public float nowRate
	{
		get { return rate; }
	}
	
}
