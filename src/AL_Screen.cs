using UnityEngine;
using System.Collections;

/// <summary>
/// The virtual 720x1280 portrait screen and how the device screen maps onto it.
/// </summary>
public class AL_Screen
{
	public const int vScreenWidth	= 720;
	public const int vScreenHeight	= 1280;

	/// <summary>
	/// Device pixels per virtual pixel: the width is fitted on screens taller than 9:16, the
	/// height on wider ones (as AL_MultipleScreensManager does).
	/// </summary>
	public static float screenScale
	{
		get{
			float baseRate = (float)vScreenHeight / (float)vScreenWidth;
			float nowRate = (float)Screen.height / (float)Screen.width;
			if(baseRate > nowRate)
			{
				return (float)Screen.height / (float)vScreenHeight;
			}
			return (float)Screen.width / (float)vScreenWidth;
		}
	}

	/// <summary>
	/// Virtual height the device does not show, e.g. 640x960 fitted by width shows 1080, so 200.
	/// </summary>
	public static float extra4SHeight
	{
		get{
			return vScreenHeight - (Screen.height / screenScale);
		}
	}

	/// <summary>
	/// 4S並み（2:3以下）の縦横比
	/// </summary>
	public static bool Is4SDisplay
	{
		get{
			return (float)Screen.height / (float)Screen.width <= 1.5f;
		}
	}

	public static void setNeverSleep()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public static void setSystemSleep()
	{
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
