/*
 * Holds the settings of one object's scripted animation as plain public fields, with no methods of
 * its own. Flags in PROCESS_TYPE choose which effects run together. Each effect keeps its own
 * start and end values and its own AL_Line curve data. Timing, easing, repeat and quake values sit
 * beside them. AL_AdventureObjData is a small record of four private floats: position, alpha and
 * scale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//キャラオブジェクト用保存データ
public class AL_AdventureObjData
{
    float  x;
    float  y;
    float  alpha;
    float  scale;
};

//オブジェクトのデータクラス
public class AL_AdventureProcessData
{
    /// <summary>
    /// Each value is a distinct power of two, so effects can be combined with bitwise OR. For
    /// example, MOVE | ALPHA is 3, and NONE (0) means no effect is set.
    /// </summary>
    [Flags]
    public enum PROCESS_TYPE
    {
        NONE    = 0  ,
        MOVE    = 1  , //移動
        ALPHA   = 2  , //透明化
        SCALE   = 4  , //拡大帽
        QUAKE   = 8  , //揺れ
        ALPHA_MOVIE = 16 , //ムービー用の透明化(普通透明化とかぶって戻れない)
        VIBRATION = 32//地震
    };

    public enum PLAY_TYPE
    {
        PLAY            = 0 , //プレイ
        PLAY_REVERSE    = 1   //逆再生
    };

    public PROCESS_TYPE m_processType = PROCESS_TYPE.NONE;//アニメーションの種類
    
    public  Vector3   m_startPos    = new Vector3(0f,0f);//スタート位置
    public  Vector3   m_endPos      = new Vector3(0f,0f);//終了位置
    public AL_Line    m_moveData    = new AL_Line();      //アニメーションデータ
    public AL_Spline  m_moveDataSpline    = new AL_Spline();      //アニメーションデータ   
    
    public bool        m_endReverse = false;//終了時に巻き戻す.
    /// <summary>
    /// Lets a reader tell an explicit false in m_endReverse apart from the default false.
    /// </summary>
    public bool        m_endReverseSetFlg = false;//endReverseの指定があったかどうかのフラグ.
    public  PLAY_TYPE  m_playType   = PLAY_TYPE.PLAY;
    public  bool       m_curveFlag  = false;//曲線を行うかどうかを決める.
    public  AL_SFR_S_Command.EASE_TYPE  m_easeType   = AL_SFR_S_Command.EASE_TYPE.NONE;
    public  int        m_easePower  = 1;//イージングの補正値.

    public  float          m_time = 0;//アニメーションを演出する時間
    public  float          m_wait = 0;//待ち時間.
    public  float          m_elapsedTime = 0;//アニメーションの経過時間.
    /// <summary>
    /// Applies to movement only. Alpha and scale have their own counters and repeat types below, so
    /// each channel can loop on its own schedule.
    /// </summary>
    public  int            m_repeatCnt = 1;//繰り返す回数.(-1なら無限ループ)
    public AL_SFR_S_Command.REPEAT_TYPE  m_repeatType = AL_SFR_S_Command.REPEAT_TYPE.RESTART;//通常(最初に戻る) or 帰る(逆再生)
    public  List<Vector3>  m_posArray = new List<Vector3>();//座標配列
    public Vector3 m_startScale = new Vector3(1f , 1f);
    public Vector3 m_endScale = new Vector3(1f , 1f);
    public AL_Line m_scaleData = new AL_Line();
    /// <summary>
    /// Same -1 convention as m_repeatCnt, but counted separately for the alpha fade.
    /// </summary>
    public int  m_repeatCntAlpha = 1;//繰り返す回数.(-1なら無限ループ)
    public int  m_repeatCntScale = 1;//繰り返す回数.(-1なら無限ループ)
	public AL_SFR_S_Command.REPEAT_TYPE  m_repeatTypeAlpha = AL_SFR_S_Command.REPEAT_TYPE.RESTART;
	public AL_SFR_S_Command.REPEAT_TYPE  m_repeatTypeScale = AL_SFR_S_Command.REPEAT_TYPE.RESTART;
    public List<AL_AdventureObjData>  m_statusArray = new List<AL_AdventureObjData>();
    
    public bool          m_nextCommandCallFlg = false;//次のコマンドを呼んでいいか
    
    public float         m_startAlpha = 1f;
    public float         m_endAlpha = 1f;
    public AL_Line       m_alphaData  = new AL_Line();
    /// <summary>
    /// Kept apart from m_startAlpha and m_endAlpha so that a movie fade and an ordinary fade each
    /// keep their own values.
    /// </summary>
    public float         m_startAlphaMovie = 1f;
    public float         m_endAlphaMovie = 1f;
    public AL_Line       m_movieAlphaData  = new AL_Line();

    //クエイク処理用
    public float        m_quakeOffsetX     = 0;//ゆれオフセット座標.
    public float        m_quakeOffsetY     = 0;//ゆれオフセット座標.
    public bool         m_quakeAllFlg      = false;//画面全体の震動の場合.

    /// <summary>
    /// Defaults to true, so an object's running process can be replaced unless this is cleared.
    /// </summary>
    public bool         m_overrideFlg = true; //新しいコマンドに上書きされるかどうか.
};
