/*
 * Steps individual screen slides: it converts a millisecond duration into a per-second rate, sets
 * up an AL_MultipleScreenTransitionObj's path, advances its progress, and copies the resulting
 * position onto GameObjects.
 */
using UnityEngine;

public class AL_MultipleScreenTransitionMoveAction
{
	
	/// <summary>
	/// Milliseconds per second, used by getTime.
	/// </summary>
	int m_mi = 1000;
	public AL_MultipleScreenTransitionMoveAction() {
		
	}
	void move_AnimeSub_SpeedAdd(AL_MultipleScreenTransitionObj obj)
	{

		obj.addRate();
	}
	
	
	/// <summary>
	/// 250 ms becomes 0.25 s and a rate of 4 per second; 0 is treated as 0.01 s, giving 100.
	/// </summary>
	float getTime(int time)
	{
		float second = (float)time / m_mi;
		if( second == 0.0f)
		{
			second = 0.01f;
		}
        return 1.0f / (float)second;
	}
	
	
	public void setScreenSize(AL_MultipleScreenTransitionObj obj, Vector2 screensize)
	{
		obj.setScreenSize(screensize);
	}
	/// <summary>
	/// Reads obj.type, so the set_Anime_ methods assign the type before calling this.
	/// </summary>
	public void set_initialize(AL_MultipleScreenTransitionObj obj, int time, int level)
	{
		obj.setStartPostion( obj.type );
		float _Speed = getTime(time);
		obj.setStartSpeed( obj.type, _Speed );
	}
	

	public void set_Anime_Out(AL_MultipleScreenTransitionObj obj, AL_MultipleScreenTransition.TYPE_ANIME type, int time, int level)
	{
		obj.type = type;
		set_initialize(obj, time, level);
	}
	public void move_Anime_Out( AL_MultipleScreenTransitionObj obj )
	{
		move_AnimeSub_SpeedAdd( obj );
		if( obj.nowRate >= 1.0f)
		{
			obj.type = AL_MultipleScreenTransition.TYPE_ANIME.NO;
		}
	}
	public void set_Anime_In(AL_MultipleScreenTransitionObj obj, AL_MultipleScreenTransition.TYPE_ANIME type, int time, int level)
	{
		obj.type = type;
		set_initialize(obj,time, level);
	}
	/// <summary>
	/// Returns obj.no on the frame the slide-in reaches 1, otherwise -1.
	/// </summary>
	public int move_Anime_In( AL_MultipleScreenTransitionObj obj)
	{
		move_AnimeSub_SpeedAdd( obj );
		bool checkflg = false;
		if( obj.nowRate >= 1.0f)
		{
			checkflg = true;
			
		}
		if( checkflg )
		{
			obj.type = AL_MultipleScreenTransition.TYPE_ANIME.NO;
			return obj.no;
		}
		return -1;
	}
	
	public void set_Anime_UniversalTransition(AL_MultipleScreenTransitionObj obj)
	{
		obj.setDefaultPostion();
		obj.setSpeedZeroClear();
	}
	public void set_Anime_NonUniversalTransition(AL_MultipleScreenTransitionObj obj)
	{
		obj.setOutPostion();
		obj.setSpeedZeroClear();
	}
	
	/// <summary>
	/// Indexes obj by the gobj positions, so obj needs at least gobj.Length entries.
	/// </summary>
	public void setlocalPosition(GameObject[] gobj, AL_MultipleScreenTransitionObj[] obj)
	{
		for( int i=0; i<gobj.Length; i++ )
		{
			setlocalPosition( gobj[i],obj[i]);
		}
	}
	public void setlocalPosition(GameObject gobj, AL_MultipleScreenTransitionObj obj)
	{
		gobj.transform.localPosition = obj.nowPosition;
	}
}
