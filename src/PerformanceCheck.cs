/*
 * Named stopwatch: inner_start records Time.realtimeSinceStartup in m_timeTable under a name,
 * overwriting any earlier start for that name. inner_stop reads the time back, formats the elapsed
 * milliseconds and removes the entry. Instance lazily creates a GameObject to host the component.
 */
using UnityEngine;
using System.Collections;

public class PerformanceCheck : MonoBehaviour {

	static PerformanceCheck s_instance;

	private static PerformanceCheck Instance {
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("PerformanceCheck").AddComponent<PerformanceCheck>();
			}
			return s_instance;
		}
	}

	Hashtable m_timeTable = new Hashtable();

	void inner_start(string name)
	{
		float nowTime = Time.realtimeSinceStartup;
		if(m_timeTable.ContainsKey(name))
		{
			m_timeTable[name] = nowTime;
		}else{
			m_timeTable.Add(name, nowTime);
		}
	}

	/// <summary>
	/// An unknown name gives an empty string. Started at 1.25 s and stopped at 1.5 s, the result is
	/// name:time=250 ms. Because the entry is removed, a second stop returns empty.
	/// </summary>
	string inner_stop(string name)
	{
		string str = string.Empty;
		if(m_timeTable.ContainsKey(name))
		{
			float nowTime = Time.realtimeSinceStartup;
			float time    = (float)m_timeTable[name];

			str  = name+":";
			str += "time="+((nowTime - time)*1000)+" ms";

			m_timeTable.Remove(name);
		}
		return str;
	}

	public static void start(string name)
	{
	}

	public static string stop(string name)
	{
		return string.Empty;
	}
}
