/*
 * Drives one adventure-scene sprite through timed animations that can run side by side. Callers
 * fill pending parameters with the set* methods and process-type flags, then call createProcess.
 * It snapshots them into a process record, starting from the sprite's current position, alpha and
 * scale, and appends it to a list. Each frame Update advances every record, blends scale,
 * position, alpha, movie alpha and shake by the elapsed fraction, and handles waits, repeats and
 * round trips. Finished records are removed after the loop and reported through the delegate,
 * which is called without a null check, so setDelegate must come before processes run.
 */
using UnityEngine;
using System.Collections.Generic;

public class AL_AdventureObj : AL_UISprite {

    /// <summary>
    /// Only stored and exposed through Type; nothing in this class branches on it.
    /// </summary>
    public enum OBJ_TYPE
    {
        BG, // 背景.
        STILL, // 静止絵.
        IMAGE, // 固定表示.
        ANIME_IMAGE, // アニメ表示.
        CHARA, // キャラ全体.
        CHARA_PARTS, // キャラパーツ.
        LIVE2D, // Live2D.
        BUTTON, // ボタン.
        ETC, // その他.
    }

    private OBJ_TYPE m_type = OBJ_TYPE.ETC; // オブジェクトタイプ.
    /// <summary>
    /// Paths appended by setTexturePath; the list is never cleared here, so repeated calls keep
    /// adding entries.
    /// </summary>
    private List<string> m_texturePathArray = new List<string>();

    private int m_page = 0;
    /// <summary>
    /// Pending duration in seconds, copied into the next process. Update divides the
    /// deltaTime-based elapsed time by it.
    /// </summary>
    private float m_time = 0.0f;
    /// <summary>
    /// Pending wait copied into the next process. In a process, float.MinValue marks no wait; any
    /// other value counts down and releases the next script command once it reaches zero.
    /// </summary>
    private float m_wait = 0.0f;

    private Vector3 m_endPos = new Vector3(0.0f, 0.0f);
    private Vector3 m_quakeOffset = new Vector3(0.0f, 0.0f);
    private Vector3 m_endScale = new Vector3(1.0f, 1.0f);

    private bool m_quakeAllFlg = false;
    public const int DEFAULT_QUAKE_WAIT_TIME = 10;
    /// <summary>
    /// Per-axis interval between shake flips and its running countdown. The countdown is shared, so
    /// every active quake process subtracts deltaTime from it each frame.
    /// </summary>
    private float m_quakeWaitTimeX = DEFAULT_QUAKE_WAIT_TIME;
    private float m_quakeWaitWorkX = DEFAULT_QUAKE_WAIT_TIME;
    private float m_quakeWaitTimeY = DEFAULT_QUAKE_WAIT_TIME;
    private float m_quakeWaitWorkY = DEFAULT_QUAKE_WAIT_TIME;
    public const int DEFAULT_PRIORITY = 10;
    private int m_priority = DEFAULT_PRIORITY;
    /// <summary>
    /// Running processes in creation order. Update visits them in this order, so when two write the
    /// same property in one frame, the later one wins.
    /// </summary>
    private List<AL_AdventureProcessData> m_processArray = new List<AL_AdventureProcessData>();
    /// <summary>
    /// Reused each frame to collect finished processes, so removal happens after the loop instead
    /// of while it iterates.
    /// </summary>
    private List<AL_AdventureProcessData> m_deleteProcessArray = new List<AL_AdventureProcessData>();
    /// <summary>
    /// Null means scale blends straight from the current value to m_endScale; otherwise this list
    /// drives it. Like the alpha and position lists, createProcess does not clear it, so it also
    /// applies to later processes until replaced.
    /// </summary>
    private List<float> m_scaleArray = null;
    private float m_endAlpha = 0.0f;
    private List<float> m_alphaArray = null;
    private bool m_endReverse = false;
    private bool m_endReverseSetFlg = false;
    private List<UnityEngine.Vector2> m_posArray = null;
    private bool m_curveFlg = false;

    /// <summary>
    /// Copied into each process and decremented at the end of every pass. A value of 2 finishes
    /// after two passes, while 0 goes to -1, -2 and so on, never hits zero, and loops until
    /// stopped.
    /// </summary>
    private int m_repeat = 0;

    /// <summary>
    /// When true, createProcess strips the matching move, alpha and scale bits from processes
    /// already running.
    /// </summary>
    private bool m_overrideFlg = true; // 処理のオーバーライドを行うかどうか.

    // AL_SFR_Sコマンド.
    private AL_SFR_S_Command.REPEAT_TYPE m_repeatType = AL_SFR_S_Command.REPEAT_TYPE.NONE; // リピートタイプ.
    private AL_SFR_S_Command.REPEAT_TYPE m_repeatTypeAlpha = AL_SFR_S_Command.REPEAT_TYPE.NONE; // リピートタイプ.
    private AL_SFR_S_Command.REPEAT_TYPE m_repeatTypeScale = AL_SFR_S_Command.REPEAT_TYPE.NONE; // リピートタイプ.
    private AL_SFR_S_Command.EASE_TYPE m_easeType = AL_SFR_S_Command.EASE_TYPE.LINEAR; // イージングタイプ.
    private int m_easePower = 0; // イージングパワー.

    private float m_quakeTimeX = 0.0f; // クエイクタイム.
    private float m_quakeTimeY = 0.0f; // クエイクタイム.

    /// <summary>
    /// Pending bit mask built with setProcessType. Unlike the other pending fields, createProcess
    /// resets it to NONE after copying it.
    /// </summary>
    private AL_AdventureProcessData.PROCESS_TYPE m_processType;

    public enum PLAY_TYPE
    {
        PLAY, // 再生.
        PLAY_REVERSE, // 逆再生.
    }

    private AL_AdventureObj.PLAY_TYPE m_playType = AL_AdventureObj.PLAY_TYPE.PLAY;

    private AL_AdventureObjDelegate m_delegate = null;

    private string m_faceType = null;

    /// <summary>
    /// Range of the movie alpha blend. Update writes it to m_alphaMag, which is separate from
    /// m_alpha.
    /// </summary>
    private float m_startAlphaMovie = 0.0f;
    private float m_endAlphaMovie = 0.0f;

    private AL_AdventureObjectManager.SCREEN_TYPE m_screenType;

    public AL_AdventureObjectManager.SCREEN_TYPE ScreenType
    {
        get { return m_screenType; }
        set { m_screenType = value; }
    }

    string m_fileName = string.Empty;
	
	public string Filename
	{
		get{ return m_fileName; }
		set{ m_fileName = value; }
	}

    string m_nameKey = string.Empty;

    public string NameKey
    {
        get { return m_nameKey; }
        set { m_nameKey = value; }
    }

    string m_layerKey = string.Empty;

    public string LayerKey
    {
        get { return m_layerKey; }
        set { m_layerKey = value; }
    }

    private AL_SFR_S_Command.TABLE m_commandType;

    public AL_SFR_S_Command.TABLE CommandType
    {
        get { return m_commandType; }
        set { m_commandType = value; }
    }

    public OBJ_TYPE Type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    public int ProcessCount
    {
        get { return m_processArray.Count; }
    }

    public float StartAlphaMovie
    {
        get { return m_startAlphaMovie; }
        set { m_startAlphaMovie = value; }
    }

    public float EndAlphaMovie
    {
        get { return m_endAlphaMovie; }
        set { m_endAlphaMovie = value; }
    }

    public bool OverrideFlg
    {
        get { return m_overrideFlg; }
        set { m_overrideFlg = value; }
    }

    private void OnDestroy()
    {
    }

	// Use this for initialization
	public void init () {
		
        // テクスチャの横幅、縦幅からサイズを設定する.
        float x = mSprite.outer.width;
        float y = mSprite.outer.height;
        float z = 1.0f;
		
		yPlusEqualUpFlg = false;
        gameObject.transform.localScale = new Vector3( x,y,z );
		m_windowRect = new Rect ( 0,0,1,1 );
		pivot = UIWidget.Pivot.TopLeft;
		m_size = gameObject.transform.localScale;
		
        alpha = 0.0f;
	}
	
	/// <summary>
	/// Call once per command, after its set* calls. Start values are read now from the sprite's
	/// current state, so a new move starts from wherever the sprite is at this moment, even partway
	/// through another animation.
	/// </summary>
	public void createProcess()
	{
		AL_AdventureProcessData processData = new AL_AdventureProcessData();
		
		processData.m_time = m_time; // 時間.
		processData.m_wait = m_wait; // 待ち.
		
        processData.m_curveFlag = m_curveFlg;

        // 移動データ.
        processData.m_startPos = new Vector3( m_pos.x,m_pos.y ); // 現在座標を開始座標にする.
        processData.m_endPos = new Vector3( m_endPos.x,m_endPos.y ); // 最終座標を終了座標にする.

        // CatmullRom曲線かどうか.
        if( null != m_posArray )
        {
            if (m_curveFlg)
            {
                processData.m_moveDataSpline.init(m_posArray);
            }
            else
            {
                processData.m_moveData.init( m_posArray );
            }
        }
        else // 直線.
        {
            // With no point list, the move is a straight line from the current position to the end
            // position.
            processData.m_moveData.init( (UnityEngine.Vector2)processData.m_startPos, (UnityEngine.Vector2)processData.m_endPos );
        }
        processData.m_curveFlag = m_curveFlg;

        // アルファデータ.
        processData.m_startAlpha = m_alpha;
        processData.m_endAlpha = m_endAlpha;

        // 配列が入っているかどうか.
        if( null != m_alphaArray )
        {
            processData.m_alphaData.init( m_alphaArray );
        }
        else // 直線.
        {
            processData.m_alphaData.init( processData.m_startAlpha,processData.m_endAlpha );
        }

        // ムービー用アルファデータ.
        processData.m_startAlpha = m_startAlphaMovie;
        processData.m_endAlpha = m_endAlphaMovie;
        processData.m_movieAlphaData.init( processData.m_startAlpha,processData.m_endAlpha );

        // 拡大縮小データ.
        processData.m_startScale = m_scale;
        processData.m_endScale = m_endScale;

        // 配列が入っているかどうか.
        if( null != m_scaleArray )
        {
            processData.m_scaleData.init( m_scaleArray );
        }
        else // 直線.
        {
            processData.m_scaleData.init( (UnityEngine.Vector2)processData.m_startScale,(UnityEngine.Vector2)processData.m_endScale );
        }

        processData.m_easeType = m_easeType; // イージングタイプ.
        processData.m_easePower = m_easePower; // イージングパワー.

        processData.m_repeatCnt = m_repeat; // リピート回数.

        processData.m_quakeOffsetX = m_quakeOffset.x; // 振動量.
        processData.m_quakeOffsetY = m_quakeOffset.y; // 振動量.
        processData.m_quakeAllFlg = m_quakeAllFlg; // 振動を全て行うフラグ.

        processData.m_processType = m_processType; // 処理タイプ.

		processData.m_repeatType = m_repeatType;
		processData.m_quakeAllFlg = m_quakeAllFlg;

        // オーバーライドフラグがたっている場合はオーバーライドが必要ない処理をOFFにする.
        if( m_overrideFlg )
        {
            // Runs before the new record is added, so only older processes lose bits. An older
            // process left with no bits is retired when its pass ends.
            overrideProcessType( processData.m_processType );
        }

        // 終了時に左右反転を戻すかどうか.
        processData.m_endReverse = m_endReverse;
        processData.m_endReverseSetFlg = m_endReverseSetFlg;

        m_processArray.Add( processData );

		// Only the type mask is reset; time, wait, lists, curve, ease and repeat settings carry
		// over to the next process.
		clearProcessType();
	}

    public void setProcessType( AL_AdventureProcessData.PROCESS_TYPE type )
    {
        // ORs the flag in, so calls combine: MOVE then ALPHA gives one process that does both.
        m_processType |= type;
    }

    public void clearProcessType()
    {
        m_processType = AL_AdventureProcessData.PROCESS_TYPE.NONE;
    }

    // アルファだけ、拡大だけ、移動だけの新たな命令が与えられた場合、
    // 配列内の上記にあたる処理をOFFにする.
    public void overrideProcessType( AL_AdventureProcessData.PROCESS_TYPE nowProcessType )
    {
        // Each bit is subtracted only after checking that it is set, so the subtraction clears
        // just that bit; MOVE|QUAKE minus MOVE leaves QUAKE.
        int count = m_processArray.Count;

        for( int i=0; i<count; ++i )
        {
            AL_AdventureProcessData processData = m_processArray[i];

            // 移動処理と新規移動命令が被った場合、移動処理を中止する.
            if( (processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.MOVE) != 0 && 
                (nowProcessType & AL_AdventureProcessData.PROCESS_TYPE.MOVE) != 0 )
            {
                processData.m_processType -= (int)AL_AdventureProcessData.PROCESS_TYPE.MOVE;
            }

            // アルファ処理と新規アルファ命令が被った場合、アルファ処理を中止する.
            if( (processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.ALPHA) != 0 && 
                (nowProcessType & AL_AdventureProcessData.PROCESS_TYPE.ALPHA) != 0 )
            {
                processData.m_processType -= (int)AL_AdventureProcessData.PROCESS_TYPE.ALPHA;
            }

            // 拡大縮小処理と新規拡大縮小命令が被った場合、拡大縮小処理を中止する.
            if( (processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.SCALE) != 0 && 
                (nowProcessType & AL_AdventureProcessData.PROCESS_TYPE.SCALE) != 0 )
            {
                processData.m_processType -= (int)AL_AdventureProcessData.PROCESS_TYPE.SCALE;
            }
        }
    }

    /// <summary>
    /// Clears the quake bit in every running process and zeroes the delegate's X and Y shake for
    /// each one found. The sprite's own offset is reset separately through clearQuakeOffset.
    /// </summary>
    public void stopQuake()
    {
        int count = m_processArray.Count;
        
        for ( int i=0; i<count; ++i )
        {
            AL_AdventureProcessData processData = m_processArray[i];

            if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.QUAKE ) != 0 )
            {
                processData.m_processType -= (int)AL_AdventureProcessData.PROCESS_TYPE.QUAKE;
            
                m_delegate.quakeX( 0.0f );
                m_delegate.quakeY( 0.0f );
            }
        }
    }

    public void removeProcessType( AL_AdventureProcessData.PROCESS_TYPE type )
    {
        // Subtracts the flag's value from the pending mask, which clears it when that bit is
        // present.
        m_processType -= type;
    }

    public void setTime( float time )
	{
		m_time = time;
	}
	
	public void setWait( float wait )
	{
		m_wait = wait;
	}

    public void setPriority( int priority )
    {
        m_priority = priority;
    }

    public int getPriority()
    {
        return m_priority;
    }

    // 終了座標セット.
    public void setEndPosX( float x )
    {
        m_endPos = new Vector3( x,m_endPos.y );
    }

    public void setEndPosY( float y )
    {
        m_endPos = new Vector3( m_endPos.x,y );
    }

    /// <summary>
    /// Without an argument, the end X is the current X, so a move that sets only Y leaves X where
    /// it is.
    /// </summary>
    public void setEndPosX()
    {
        m_endPos = new Vector3( m_pos.x,m_endPos.y );
    }

    public void setEndPosY()
    {
        m_endPos = new Vector3( m_endPos.x,m_pos.y );
    }

    public void setQuakeOffset( Vector3 quake )
    {
        m_quakeOffset = quake;
    }

    public void setQuakeAllFlg( bool flg )
    {
        m_quakeAllFlg = flg;
    }

    public void clearQuakeOffset()
    {
        // Clears both the pending amplitude and the offset already applied to the sprite.
        m_quakeOffset = UnityEngine.Vector3.zero;
        setOffset( 0.0f,0.0f );
    }

    // 振動間隔セット.
    public void setQuakeStep( float x,float y )
    {
        // Sets both the interval and the running countdown, so the first flip comes one full
        // interval later. For example, 0.05 and 0.1 flip X every 0.05 s and Y every 0.1 s.
        m_quakeWaitTimeX = x;
        m_quakeWaitTimeY = y;

        m_quakeWaitWorkX = x;
        m_quakeWaitWorkY = y;
    }

    // 振動終了時間X軸セット.
    public void setQuakeTimeX( float x )
    {
        // Counted down in Update only while a quake process runs. At or below zero, that axis's
        // amplitude becomes zero, so later flips move it by nothing.
        m_quakeTimeX = x;
    }

    // 振動終了時間Y軸セット.
    public void setQuakeTimeY( float y )
    {
        m_quakeTimeY = y;
    }

    public void setEndScale( float scale )
    {
        m_endScale.x = scale;
        m_endScale.y = scale;
    }

    public void setEndScale()
    {
        // End equals the current scale, so a scale-flagged process keeps the size steady.
        m_endScale = m_scale;
    }

    public void setScaleArray( List<float> scaleArray )
    {
        m_scaleArray = scaleArray;
    }

    public void setEndAlpha( float alpha )
    {
        m_endAlpha = alpha;
    }

    public void setAlphaArray( List<float> alphaArray )
    {
        m_alphaArray = alphaArray;
    }
    
    public void setEndReverse( bool flg )
    {
        m_endReverse = flg;
        // The flag tells the delete step in Update that a reverse setting was given and should be
        // applied when a process finishes.
        m_endReverseSetFlg = true;
    }

    public void setPosArray( List<UnityEngine.Vector2> posArray )
    {
        // Stores the list reference itself. With the curve flag set, createProcess feeds it to the
        // spline data; otherwise it goes to the plain move data.
        m_posArray = posArray;
    }

    public void setRepeatType( AL_SFR_S_Command.REPEAT_TYPE repeatType )
    {
        m_repeatType = repeatType;
    }

    public void setCurve( bool curveFlg )
    {
        m_curveFlg = curveFlg;
    }

    public void setRepeat( int repeat )
    {
        m_repeat = repeat;
    }

    public void setEaseType( AL_SFR_S_Command.EASE_TYPE type )
    {
        m_easeType = type;
    }

    public void setEasePower( int pow )
    {
        m_easePower = pow;
    }

    public void setFace( string faceStr )
    {
        m_faceType = faceStr;
    }
	
    public void setDelegate( AL_AdventureObjDelegate d )
    {
        m_delegate = d;
    }

	// Update is called once per frame
	new public void Update () {
		
        // With no processes, only the base sprite update runs.
        if( m_processArray.Count == 0 )
        {
            base.Update();
            return;
        }

        // 処理配列をループさせて移動、クエイク等の処理を行う.
        m_deleteProcessArray.Clear();

        // The count is taken before the loop, so processes appended by delegate callbacks during
        // it are first visited next frame.
        int pCnt = m_processArray.Count;

        for ( int i=0; i<pCnt; ++i )
        {
            bool endFlg = false;

            AL_AdventureProcessData processData = m_processArray[i];

            // 待ち時間が設定されている場合、待ちを消化する.
            if( processData.m_wait != float.MinValue )
            {
                // 初回Updateではdeltatimeが重いので,0.01をいれる
                if( processData.m_elapsedTime == 0.0f )
                {
                    // This uses the same first-frame test as the elapsed-time step below, which
                    // runs later, so both advance by 0.01 on a process's first frame and again
                    // after each repeat restart.
                    processData.m_wait -= 0.01f;
                }
                else
                {
                    processData.m_wait -= UnityEngine.Time.deltaTime;
                }
                
                // The flag keeps nextCommand to one call per process, however long the wait stays
                // at or below zero.
                if( false == processData.m_nextCommandCallFlg )
                {
                    if( processData.m_wait <= 0.0f )
                    {
                        m_delegate.nextCommand();
                        processData.m_nextCommandCallFlg = true;
                    }
                }
            }
            
            // 処理経過時間から現在の処理状態を取得.
            float changeRate;

            // Example: with m_time 2 and 0.5 s elapsed, the rate is 0.25 when playing forward and
            // 0.75 in reverse; the clamp keeps overshoot within 0 to 1.
            if( processData.m_playType == AL_AdventureProcessData.PLAY_TYPE.PLAY )
            {
                changeRate = processData.m_elapsedTime / processData.m_time;
            }
            else
            {
                changeRate = 1.0f - ( processData.m_elapsedTime / processData.m_time );
            }

            if( changeRate > 1.0f )
            {
                changeRate = 1.0f;
            }
            else if( changeRate < 0.0f )
            {
                changeRate = 0.0f;
            }

            // Other ease types remap the clamped rate through AL_Easing with the stored power. The
            // end checks below test this eased value.
            if( processData.m_easeType != AL_SFR_S_Command.EASE_TYPE.LINEAR )
            {
                changeRate = AL_Easing.getCubicValue( changeRate,processData.m_easePower ,processData.m_easeType );
            }

            // 拡大縮小.
            if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.SCALE ) != 0 )
            {
                // One scalar drives both axes, so this blend scales x and y equally.
                m_scale.x = processData.m_scaleData.getValue( changeRate );
                m_scale.y = processData.m_scaleData.getValue( changeRate );
            }

            // 移動.
            if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.MOVE ) != 0 )
            {
				// 高さを保持しておく、ScreenTypeのもの.
				float posZ = m_pos.z;

                if ( processData.m_curveFlag )
				{
                    m_pos = processData.m_moveDataSpline.getPos( changeRate );
				}
				else
				{
                    m_pos = processData.m_moveData.getPos( changeRate );
				}
				
				// 高さ書き戻し.
				m_pos.z = posZ;
            }

            // アルファ.
            if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.ALPHA ) != 0 )
            {
                m_alpha = processData.m_alphaData.getValue( changeRate );
            }

            // 動画アルファ.
            if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.ALPHA_MOVIE ) != 0 )
            {
                m_alphaMag = processData.m_movieAlphaData.getValue( changeRate );
            }
            
            // クエイク.
            if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.QUAKE ) != 0 )
            {
                // Both countdowns fall every frame; when one reaches zero, the current amplitude
                // is applied and its sign is flipped.
                m_quakeWaitWorkX -= UnityEngine.Time.deltaTime;
                m_quakeWaitWorkY -= UnityEngine.Time.deltaTime;

                m_quakeTimeX -= UnityEngine.Time.deltaTime;
                m_quakeTimeY -= UnityEngine.Time.deltaTime;

                // X軸についてクエイク終了タイムが経過した.
                if( m_quakeTimeX <= 0.0f )
                {
                    processData.m_quakeOffsetX = 0.0f;
                }

                // Y軸についてクエイク終了タイムが経過した.
                if( m_quakeTimeY <= 0.0f )
                {
                    processData.m_quakeOffsetY = 0.0f;
                }

                if( m_quakeWaitWorkX <= 0.0f )
                {
                    // 全体の振動を行うフラグがたっているかどうか.
                    if ( processData.m_quakeAllFlg )
                    {
                        // With the whole-screen flag, the delegate receives the shake instead of
                        // the sprite's own offset.
                        m_delegate.quakeX( processData.m_quakeOffsetX );
                    }
                    else
                    {
                        setOffsetX( processData.m_quakeOffsetX );
                    }
                    
                    m_quakeWaitWorkX = m_quakeWaitTimeX;

                    // Flipping the sign alternates direction: an offset of 5 gives +5, then -5,
                    // then +5 at each interval.
                    processData.m_quakeOffsetX = -processData.m_quakeOffsetX;
                }

                if( m_quakeWaitWorkY <= 0.0f )
                {
                    // 全体の振動を行うフラグがたっているかどうか.
                    if ( processData.m_quakeAllFlg )
                    {
                        m_delegate.quakeY( processData.m_quakeOffsetY );
                    }
                    else
                    {
                        setOffsetY( processData.m_quakeOffsetY );
                    }

                    m_quakeWaitWorkY = m_quakeWaitTimeY;

                    processData.m_quakeOffsetY = -processData.m_quakeOffsetY;
                }
            }

			// バイブレーション.
			if ( (processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.VIBRATION) != 0 )
			{
                if ( AL_SoundManager.Instance.VibeFlg )
                {
                    Handheld.Vibrate();
                }
                
				// Vibration is one-shot: the bit is removed and the pass is ended at once. The
				// device vibrates only when the sound manager's VibeFlg allows it.
				processData.m_processType -= AL_AdventureProcessData.PROCESS_TYPE.VIBRATION;
                endFlg = true;
			}

            // 処理経過時間を加算.
            // 初回Updateではdeltatimeが重いので,0.01をいれる
            if( processData.m_elapsedTime == 0.0f )
            {
                processData.m_elapsedTime += 0.01f;
            }
            else
            {
                processData.m_elapsedTime += UnityEngine.Time.deltaTime;
            }

            // A forward pass ends when the rate reaches 1; a reverse pass ends when it reaches 0.
            if( processData.m_playType == AL_AdventureProcessData.PLAY_TYPE.PLAY && ( 1 <= changeRate ) )
            {
                endFlg = true;
            }

            if( processData.m_playType == AL_AdventureProcessData.PLAY_TYPE.PLAY_REVERSE && ( 0 >= changeRate ) )
            {
                endFlg = true;
            }

            if( endFlg == true )
            {
                --processData.m_repeatCnt;

                // Movie alpha processes are retired after any pass, whatever their repeat count.
                if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.ALPHA_MOVIE ) != 0 )
                {
                    m_deleteProcessArray.Add( processData );
                }
                else if( processData.m_repeatCnt == 0 || processData.m_processType == AL_AdventureProcessData.PROCESS_TYPE.NONE )
                {
                    if ( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.QUAKE ) != 0 )
                    {
                        processData.m_processType -= AL_AdventureProcessData.PROCESS_TYPE.QUAKE;
                        m_posOffset = new UnityEngine.Vector3( 0.0f,0.0f );

                        m_delegate.quakeEnd();
                    }

                    processData.m_processType = AL_AdventureProcessData.PROCESS_TYPE.NONE;

                    // With wait time left, the record stays in the list with type NONE. It ends
                    // again on each later frame, because its rate stays at its end value, and is
                    // deleted once the wait runs out.
                    if( processData.m_wait <= 0.0f )
                    {
                        m_deleteProcessArray.Add( processData );
                    }
                }
                else
                {
                    // 経過時間初期化.
                    processData.m_elapsedTime = 0.0f;

                    if( processData.m_repeatType == AL_SFR_S_Command.REPEAT_TYPE.ROUNDTRIP )
                    {
                        if( processData.m_playType == AL_AdventureProcessData.PLAY_TYPE.PLAY )
                        {
                            processData.m_playType = AL_AdventureProcessData.PLAY_TYPE.PLAY_REVERSE;
                        }
                        else
                        {
                            processData.m_playType = AL_AdventureProcessData.PLAY_TYPE.PLAY;
                        }
                    }
                    
                    // リピートが無くなった時.
                    if ( 0 == processData.m_repeatCnt )
                    {
                        m_delegate.endProcess();
                    }
                }
            }
        }

        // 削除処理.
        foreach ( AL_AdventureProcessData processData in m_deleteProcessArray )
        { 
            if( ( processData.m_processType & AL_AdventureProcessData.PROCESS_TYPE.ALPHA_MOVIE ) != 0 )
            {
                processData.m_processType -= AL_AdventureProcessData.PROCESS_TYPE.ALPHA_MOVIE;
                // m_endAlpha holds the movie end value set in createProcess, so the movie alpha
                // settles exactly on it.
                m_alphaMag= processData.m_endAlpha;
                m_delegate.endProcessMovieAlpha();
            }
            else
            {
                // 終了時に左右反転を戻すかどうか.
                if( processData.m_endReverseSetFlg )
                {
                    setReverse( m_endReverse );
                }

                // The delegate's nextCommand is also called here, in addition to any call made
                // when the wait ran out.
                m_delegate.endProcess();
                m_delegate.nextCommand();
            }

            m_processArray.Remove( processData );
        }
        
        base.Update();
	}

    /// <summary>
    /// Fast-forwards every process with repeats left: elapsed equals the duration, so the next
    /// Update sees the rate at its end in either direction, and zero wait lets it be deleted.
    /// Endless processes, with counts of zero or below, are left running.
    /// </summary>
    public void processEnd()
    {
        int pCnt = m_processArray.Count;

        for ( int i=0; i<pCnt; ++i )
        {
            AL_AdventureProcessData processData = m_processArray[i];

            if( processData.m_repeatCnt > 0 )
            {
                processData.m_elapsedTime = processData.m_time;
                processData.m_wait = 0.0f;
            }
        }
    }

    public void setTexturePath( string texPath )
    {
        m_texturePathArray.Add( texPath );
    }

    public List<string> getTexturePathList()
    {
        return m_texturePathArray;   
    }

    void releaseTexture()
    {
        // Only clears the material's texture; the stored paths stay in the list.
        material.mainTexture = null;
    }

    void reloadTexture()
    {
        foreach( string path in m_texturePathArray )
        {

        }
    }

    // 継続する処理の配列を返す.
    public List<AL_AdventureProcessData> getLoopProcessDataList()
    {
        List<AL_AdventureProcessData> endlessProcessRetArray = new List<AL_AdventureProcessData>();
        int pCnt = m_processArray.Count;

        for ( int i=0; i<pCnt; ++i )
        {
            AL_AdventureProcessData processData = m_processArray[i];

            if( processData.m_repeatCnt <= 0 )
            {
                endlessProcessRetArray.Add( processData );
            }
        }

        return endlessProcessRetArray;
    }
}
