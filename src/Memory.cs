using UnityEngine;
using System.Collections;

/// <summary>
/// メモリ使用量表示の切り替え
/// </summary>
public class Memory
{
	public static bool show = false;
}
