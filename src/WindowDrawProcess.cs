using UnityEngine;
using System.Collections;

/// <summary>
/// テキストウィンドウの表示・非表示処理の状態 (AL_RoomManager_AdventureMain).
/// </summary>
public struct WindowDrawProcess
{
	public bool		nowHidden;				// 非表示中
	public bool		nowProcess;				// 処理中
	public bool		nextCommandCallFlg;		// 待ち終了で次のコマンドを呼んだ
	public float	allTime;				// 秒
	public float	nowTime;
	public float	wait;					// 秒
	public AL_Line	line;
	public AL_SFR_S_Command.WINDOW_MOVE_TYPE type;
}
