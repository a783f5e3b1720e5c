using UnityEngine;
using System.Collections;

/// <summary>
/// 引き継ぎ用フラグデータ: the item NEW flags and the album NEW tables, which live only on the
/// device, packed into one base64 string that the server keeps with a takeover key. Inside, the
/// save text of each table (items, album stills, album voices) is base64 encoded and the three are
/// joined with ','.
/// </summary>
public class AL_FlagDataTakeOver
{
	static AL_ObjectFileData.TYPE[] s_albumTypes = {
		AL_ObjectFileData.TYPE.character_album_still_newtable,
		AL_ObjectFileData.TYPE.character_album_voice_newtable,
	};

	public static string getBase64String()
	{
		string data = AL_base64.Encode(AL_ItemFlagData.getStringData());
		foreach(AL_ObjectFileData.TYPE type in s_albumTypes)
		{
			data += "," + AL_base64.Encode(AL_ObjectFileData.Instance.getStringData(type));
		}
		return AL_base64.Encode(data);
	}

	public static void setBase64String(string base64)
	{
		string[] data = AL_base64.Decode(base64).Split(',');
		if(data.Length != s_albumTypes.Length + 1)
		{
			Debug.LogWarning("AL_FlagDataTakeOver: takeover_data unreadable");
			return;
		}
		AL_ItemFlagData.loadFromStringData(AL_base64.Decode(data[0]));
		for(int i = 0; i < s_albumTypes.Length; i++)
		{
			AL_ObjectFileData.Instance.setFromStringData(s_albumTypes[i], AL_base64.Decode(data[i + 1]));
		}
	}
}
