/*
 * Resolves strings of the form "obj:<name>:<key>" to the text of one field of a JSON table loaded
 * through AL_ObjectLoad. It returns null for any other form, a missing file or a missing key.
 * While cacheEnable is on, each loaded table is kept per name and reused.
 */
using UnityEngine;
using System.Collections;

public class AL_ObjectValueAnalyzer
{
	private static bool s_enableJsonCache = false;
	private static Hashtable s_jsonCacheTable = new Hashtable();
	
	public static string getValue(string path)
	{
		if(path == null) return null;
		string retVal = null;
		
		string[] splitData = path.Split(':');
		if(splitData.Length == 3){
			switch(splitData[0]){
			case "obj":
				string key = splitData[2];
				Hashtable table;
				if(s_enableJsonCache && s_jsonCacheTable.ContainsKey(splitData[1])){
					table = s_jsonCacheTable[splitData[1]] as Hashtable;
				}else{
					string filePath = AL_ObjectLoad.getPath(splitData[1], null);
					table = AL_ObjectLoad.Load_Json(filePath);
				}
				if(table != null)
				{
					if(s_enableJsonCache && !s_jsonCacheTable.ContainsKey(splitData[1])){
						s_jsonCacheTable.Add(splitData[1],table);
					}
					if(key != null && table.ContainsKey(key))
					{
						// string.Format turns the stored value into text; for example, a number 3
						// becomes "3".
						retVal = string.Format("{0}",table[key]);
					}
				}
				break;
			}
		}
		return retVal;
	}
	
	public static bool cacheEnable
	{
		set{
			s_enableJsonCache = value;
			// Turning the cache off also empties it, so tables loaded earlier are not reused after
			// it is turned on again.
			if(!s_enableJsonCache){
				s_jsonCacheTable.Clear();
			}
		}
	}
	public static void clearCache()
	{
		s_jsonCacheTable.Clear();
	}
}
