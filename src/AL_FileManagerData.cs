/*
 * Loads game_detail/<key>/header.json as a Hashtable, logging an error when the result is null.
 */
using UnityEngine;

using System.Collections;

public class AL_FileManagerData
{

	public static Hashtable game_detail(string game_key)
	{


		var tmp = AL_FileManager.Load_json("game_detail/" + game_key + "/header.json");

		if (null == tmp) {
			GlobalDebugLog.Instance.error (" detail nothing : null ", true);
		}

		return tmp;
	}

}
