/*
 * Easing curves that map progress in 0..1 to an eased value, with level setting the steepness.
 * getCubicValue picks a curve from the ease type and returns the input unchanged for any other
 * type.
 */
using UnityEngine;

public class AL_Easing
{
	public static float getCubicValue(float time, int level, AL_SFR_S_Command.EASE_TYPE type)
	{
		float num = time;
		
		switch(type)
		{
		case AL_SFR_S_Command.EASE_TYPE.IN:
			num = getCubicIn(time, level);
			break;
		case AL_SFR_S_Command.EASE_TYPE.OUT:
			num = getCubicOut(time, level);
			break;
		case AL_SFR_S_Command.EASE_TYPE.IN_OUT:
			num = getCubicInOut(time, level);
			break;
		}
		
		return num;
	}
	
	public static float getCubicIn(float time, int level)
	{
		// Squaring level times raises time to the power 2^level, so level 2 turns 0.5 into 0.0625.
		for(int i =0;i < level;i++)
		{
			time *= time;
		}
		
		float returnValue = time;
		
		return returnValue;
	}
	
	public static float getCubicOut(float time, int level)
	{
		time -= 1;
		
		for(int i =0;i < level;i++)
		{
			time *= time;
		}
		
		// For level 1 or more the squared value is non-negative, and negating it gives 1 - (1 -
		// t)^(2^level); t = 0.5 at level 1 gives 0.75.
		if(time > 0)
		{
			//符号逆転
			time *= -1;
		}
		
		float returnValue = time + 1;
		
		return returnValue;
	}
	
	public static float getCubicInOut(float time, int level)
	{
		float returnValue = 0;
		
		if(time < 0.5f)
		{
			time *= 2;
			returnValue = 0.5f * getCubicIn(time, level);
		}
		else
		{
			time *= 2;
			time-=1;
			returnValue = 0.5f * getCubicOut(time, level) + 0.5f;
		}
		
		return returnValue;
	}
	
	public static float getCubicOutIn(float time, int level)
	{
		float returnValue = 0;
		
		if(time < 0.5f)
		{
			//0.5になるまでのタイム
			time *= 2;
			returnValue = 0.5f * getCubicOut(time, level);
		}
		else
		{
			time -= 0.5f;
			time *= 2;
			returnValue = 0.5f * getCubicIn(time, level) + 0.5f;
		}
		
		return returnValue;
	}
	
}
