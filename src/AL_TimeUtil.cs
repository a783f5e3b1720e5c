/*
 * Reads the current time, parses yyyyMMddHHmmss strings into DateTime, and tests whether a time
 * lies between two others. The DateTime overloads format each value with FORMAT_STR, and the
 * string overloads parse those digits as long. Numeric order matches time order because the
 * fixed-width fields run from most to least significant. RangeCheckTime does the same using HHmmss
 * only.
 */
using UnityEngine;

public class AL_TimeUtil : MonoBehaviour {
	public static string FORMAT_STR = "yyyyMMddHHmmss";
	public static string TIME_FORMAT_STR = "HHmmss";
	
	public static string getNowTime(string format)
	{
		System.DateTime now = System.DateTime.Now;
		string _currDate = now.ToString(format);
		
		return _currDate;
	}
	public static System.DateTime getNowTime()
	{
		return System.DateTime.Now;
	}
	
	public static System.DateTime getDateTime(string dateStr)
	{
		// Any other length logs an error and returns the current time. Fourteen characters that
		// are not digits, or that form no valid date, make int.Parse or the DateTime constructor
		// throw.
		if(dateStr.Length != 14)
		{
			GlobalDebugLog.Instance.error("DateTime Format Error!!");
			return System.DateTime.Now;
		}
		
		int year = int.Parse(dateStr.Substring(0, 4));
		int month = int.Parse(dateStr.Substring(4, 2));
		int day = int.Parse(dateStr.Substring(6, 2)); 
		
		int hour = int.Parse(dateStr.Substring(8, 2));
		int min = int.Parse(dateStr.Substring(10, 2));
		int sec = int.Parse(dateStr.Substring(12, 2));
		
		return new System.DateTime(year, month, day, hour, min, sec);
	}
	
	public static bool RangeCheck(System.DateTime startTime, System.DateTime endTime)
	{
		return RangeCheck(startTime, endTime, System.DateTime.Now);
	}
	public static bool RangeCheck(System.DateTime startTime, System.DateTime endTime, System.DateTime checkTime)
	{
		string start = startTime.ToString (FORMAT_STR);
		string end = endTime.ToString (FORMAT_STR);
		string check = checkTime.ToString (FORMAT_STR);
		return RangeCheck (start, end, check);
	}
	
	public static bool RangeCheckTime(string startTimeStr, string endTimeStr)
	{
		System.DateTime now = System.DateTime.Now;
		string currTimeStr = now.ToString (TIME_FORMAT_STR);
		
		return RangeCheck (startTimeStr, endTimeStr, currTimeStr);
	}
	public static bool RangeCheck(string startTimeStr, string endTimeStr)
	{
		System.DateTime now = System.DateTime.Now;
		string currTimeStr = now.ToString (FORMAT_STR);
		return RangeCheck (startTimeStr, endTimeStr, currTimeStr);
	}
	
	/// <summary>
	/// All three strings must share one format for their numbers to compare. The bounds are
	/// exclusive, so a check equal to start or end gives false.
	/// </summary>
	public static bool RangeCheck(string startTimeStr, string endTimeStr, string checkTimeStr)
	{
		long checkTime = long.Parse(checkTimeStr);
		long startTime = long.Parse(startTimeStr);
		long endTime = long.Parse(endTimeStr);
		
		// A start later than the end is read as an HHmmss range that crosses midnight. For
		// example, start 220000 and end 030000 accept 233000 and 010000 but reject 120000.
		if (startTime > endTime) {
			long t = startTime;
			long endDay = long.Parse("240000");
			long startDay = long.Parse("000000");
			long e = endTime;
			
			if (checkTime > t && checkTime < endDay) {
				return true;
			} else if (checkTime > startDay && checkTime < e) {
				return true;
			}
		} else if (checkTime > startTime && checkTime < endTime) {
			return true;
		}
		return false;
	}
	
	private bool isFront(System.DateTime checkTime, System.DateTime baseTime)
	{
		string checkTimeStr = checkTime.ToString (FORMAT_STR);
		string baseTimeStr = baseTime.ToString (FORMAT_STR);
		return isFront (checkTimeStr, baseTimeStr);
	}
	/// <summary>
	/// True only when checkTime is strictly earlier than baseTime. isBack is the strict opposite,
	/// so equal times give false from both.
	/// </summary>
	private bool isFront(string checkTime, string baseTime)
	{
		long checkLong = long.Parse(checkTime);
		long baseLong = long.Parse(baseTime);
		
		if(checkLong<baseLong)
		{
			return true;
		}
		return false;
	}
	
	private bool isBack(System.DateTime checkTime, System.DateTime baseTime)
	{
		string checkTimeStr = checkTime.ToString (FORMAT_STR);
		string baseTimeStr = baseTime.ToString (FORMAT_STR);
		return isBack (checkTimeStr, baseTimeStr);
	}
	private bool isBack(string checkTime, string baseTime)
	{
		long checkLong = long.Parse(checkTime);
		long baseLong = long.Parse(baseTime);
		
		if(checkLong>baseLong)
		{
			return true;
		}
		return false;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
