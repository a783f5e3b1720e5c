using UnityEngine;

//////////////////////////////
// アドベンチャー・ゲーム
//   表示オブジェクト拡張　
//   背景基本クラス
//
// SINCE 2013.10.01
//
//////////////////////////////
public class AL_AdventureBG : AL_AdventureObj {
}
