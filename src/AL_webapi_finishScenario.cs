using UnityEngine;
using System.Collections;

/// <summary>
/// シナリオ終了API: the commands its reply can leave pending.
/// </summary>
public class AL_webapi_finishScenario
{
	public class COMMAND_TYPE
	{
		public const URL_Scheme.Command_Type NONE = URL_Scheme.Command_Type.no;
	}
}
