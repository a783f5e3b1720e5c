/*
 * Plain data holders for saving and restoring an adventure scene. They cover per-object display
 * state with its animation processes, button definitions, and a save record of scenario position,
 * playing sounds, fades, shown objects, log, quake settings and window state. There are no
 * methods, and every field is public.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ひとつのオブジェクトに対してのデータクラス
public class AdventureObjectData {
	/// <summary>
	/// Kept as an int, like ScreenType below, rather than the enum types the live sprite uses.
	/// </summary>
	public int			CommandType;
	
	public string		Filename = null;
	public string		NameKey = null;
	public int			ScreenType;
	public string		LayerKey = null;
	
	public float		PosX;
	public float		PosY;
	public float		PosZ;
	
	public float		Scale;
	public float		Alpha;
	
	public int			Priority;
	public bool			Reverse;

    // キャラクター用
    public string       Neutral;
	
	/// <summary>
	/// Each entry describes one animation, using separate on/off flags instead of a bit mask.
	/// </summary>
	public List<AdventureProcessData>	processDataList;
}

public class AdventureProcessData {
	
	public bool							MoveFlg;
	public bool							MoveCurveFlg;
	public bool							AlphaFlg;
	public bool							ScaleFlg;
	
	public int 							EaseType;
	public int							EasePower;
	public float						ProcessTime;
	public int							ScreenType;
	
	/// <summary>
	/// Key lists for move, alpha and scale, each entry stored as a Vector2.
	/// </summary>
	public List<UnityEngine.Vector2> 	MoveData;
	public List<UnityEngine.Vector2> 	AlphaData;
	public List<UnityEngine.Vector2> 	ScaleData;
}

public class AdventureButtonData
{
	public string text;
	public string eventText;
	public string effect;
	public string savekey;
}

public class AdventureSaveData
{
    // ストーリーインデックス.
    public int scenarioIndex = 0;
	public int lastTextIndex = 0;

	//セーブ時間判断
	public bool isSaveTimingMiddle = false;
	
	// 再生中のBGM.
	public List<System.Collections.Hashtable> bgmList;
	
	// 再生中のSE.
	public List<System.Collections.Hashtable> seList;
	
	// 現在のフェード色.
	public Color ActiveFadeColor;
	public Color NonActiveFadeColor;
	
	// 表示されている画像データ.
	public List<System.Collections.Hashtable> objList;	
	
	// ログ.
	public List<System.Collections.Hashtable> logList;
	
	public int ScreenType = 0;
	public bool isbuttonMode = false;
	public List<GameObject> buttonList;

	public int quakeType = 0;
	public int quakeStepX = 0;
	public int quakeStepY = 0;
	public int quakeshakeX = 0;
	public int quakeshakeY = 0;
	
	public int windowHidden = 0;
}
