/*
 * Turns parsed adventure-script commands into scene changes. setCommand reads the COMMAND_TYPE of
 * a Hashtable, and each handler either creates, animates, moves or destroys scene objects, or
 * hands sound, choice, variable, movie and web API work to other managers. Objects are kept in two
 * screen tables, one per screen, and each table is split into priority-ordered layer lists;
 * reSetObjects turns that order into Z depth. A handler finishes by asking the delegate for the
 * next command, either at once or, for timed animations, through endProcess once m_nowProcessCnt
 * falls to zero. init must run first, because it builds the tables and the fixed helper objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Implements four delegate interfaces so this manager can be passed as this to scene objects, the
/// JSON animation player, the user-data web API and the multi-screen manager; their calls arrive
/// through the public methods further down.
/// </summary>
public class AL_AdventureObjectManager : MonoBehaviour , AL_AdventureObjDelegate , AL_Animation_JsonAnimeDelegate  , AL_webapi_UserDataDelegate , AL_MultipleScreensManagerDelegate
{

    /// <summary>
    /// Fade length in milliseconds when a fade command has no time. commandFade divides it by 1000,
    /// so the default overlay fade lasts 0.03 s.
    /// </summary>
    private const int DEFAULT_FADE_TIME = 30;

    /// <summary>
    /// Default duration in milliseconds for transitions and text-window moves when the command
    /// omits time; 1000 ms is one second.
    /// </summary>
    private const int DEFAULT_TRANSITION_TIME = 1000;

    /// <summary>
    /// Name given to objects whose command has no name key (see getName). Every unnamed command in
    /// one layer therefore addresses the same registry entry, the first match checkObj finds.
    /// </summary>
    private const string NO_NAME_OBJ = "NO_NAME_OBJ";

    /// <summary>
    /// Registry key of the bare object in the FADE layer that carries timed vibration processes.
    /// </summary>
    private const string VIBRATION_OBJ = "Vibration";

    /// <summary>
    /// Registry key of the screen-wide quake object, kept in the UI layer.
    /// </summary>
    private const string QUAKE_ALL_OBJ = "QUAKE_ALL";

    /// <summary>
    /// Keys of every registry entry: KEY holds the object name and DATA the GameObject. They are
    /// public because the lists returned by getSaveObjList hold these same entries.
    /// </summary>
    public const string KEY = "KEY" ;

    public const string DATA = "DATA" ;

    /// <summary>
    /// Registry names of the two full-screen fade overlays, one per screen table; commandFade picks
    /// one by m_nowScreenType.
    /// </summary>
    private const string FADE_ACTIVE = "FADE_ACTIVE" ;

    private const string FADE_NON_ACTIVE = "FADE_NON_ACTIVE" ;

    /// <summary>
    /// Order matches LAYER_KEY and DEPTH_INDEX_START_TABLE index for index, so a LAYER_TYPE cast to
    /// int picks both its key string and its Z start. NONE maps to the null terminator.
    /// </summary>
    public enum LAYER_TYPE {
        BG = 0 ,
        STILL ,
        BACK_OBJ ,
        CHARACTER ,
        FRONT_OBJ ,
        FADE ,
        TEXT ,
        UI ,
        NONE
    } ;

    /// <summary>
    /// Values index m_hashArray. In a command, ACTIVE and NON_ACTIVE are relative to the screen
    /// currently shown, and getScreenType converts them to a table index.
    /// </summary>
    public enum SCREEN_TYPE {
        ACTIVE = 0 ,
        NON_ACTIVE = 1
    } ;

    /// <summary>
    /// Camera component of the object passed to init.
    /// </summary>
    private Camera m_camera ;

    public bool CreateWaitFlg{
        get {
            return m_createWaitFlg;
        }
    }
    /// <summary>
    /// True while createChara, createLive2D or a reset coroutine is running, and read through
    /// CreateWaitFlg. Each of those coroutines clears it on its early-exit paths as well as at its
    /// normal end.
    /// </summary>
    private bool m_createWaitFlg = false ;

    /// <summary>
    /// Game, scenario and character keys, set by the owner. commandSelectAdd joins all three into
    /// the save-data path for remembered choices, and the pass and album API calls send the game
    /// and scenario keys.
    /// </summary>
    private string m_gameKey = string.Empty;

    public string GameKey {
        set {
            m_gameKey = value;
        }
    }

    private string m_scenarioKey = string.Empty;

    public string ScenarioKey {
        set {
            m_scenarioKey = value;
        }
    }

    private string m_characterKey = string.Empty;

    public string CharacterKey {
        set {
            m_characterKey = value;
        }
    }


    /// <summary>
    /// Layer key strings in LAYER_TYPE order. The trailing null ends every LAYER_KEY[i] != null
    /// loop, so a new layer must be inserted before it, with DEPTH_INDEX_START_TABLE extended to
    /// match.
    /// </summary>
    private string[] LAYER_KEY = {
        "BG" ,
        "STILL" ,
        "BACK_OBJ" ,
        "CHARACTER" ,
        "FRONT_OBJ" ,
        "FADE" ,
        "TEXT" ,
        "UI" ,
        null
    } ;

    /// <summary>
    /// Starting Z per layer, parallel to LAYER_KEY. reSetObjects subtracts each entry's list
    /// position: 1 per step for ordinary objects and 10 for characters. BG entries therefore get
    /// 3500, 3499, 3498, and the third character gets 2000 - 20 = 1980.
    /// </summary>
    private int[] DEPTH_INDEX_START_TABLE = {
        3500,//BG
        3000,//STILL
        2500,//BACK_OBJ
        2000,//CHARACTER
        1500,//FRONT_OBJ
        1499,//FADE
        1000,//TEXT
        500,//UI
        0
    } ;

    private GameObject m_parentObj ;

    public GameObject ParentObj {
        set {
            m_parentObj = value;
        }
    }

    /// <summary>
    /// Builds the selection buttons and supplies their layout metrics (space, size, centre, button
    /// rect); it is created in init.
    /// </summary>
    private AL_AdventureSelectLoader m_selectLoaderCompo ;

    /// <summary>
    /// UI key from init, passed to every createButton call.
    /// </summary>
    private string m_uiKey ;

    /// <summary>
    /// Receiver of button presses; createButton gets it together with the message name
    /// onSelectButtonDown.
    /// </summary>
    private GameObject m_buttonCallbackObj ;

    public GameObject ButtonCallbackObj {
        set {
            m_buttonCallbackObj = value;
        }
    }

    /// <summary>
    /// Owns the two screens, their transitions and their screen offsets. It is created here but is
    /// given a camera only in init.
    /// </summary>
    private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

    /// <summary>
    /// Resource loader component that lives on the DataLoder object created in init.
    /// </summary>
    private AL_AdventureResourceLoadManager m_loader;

    /// <summary>
    /// Script-side receiver. Almost every command path ends in one of its calls, most often
    /// nextCommand, which is how the script advances. Most paths call it without a null check, so
    /// it must be set before setCommand is used.
    /// </summary>
    private AL_AdventureObjectManagerDelegate m_delegate ;

    public AL_AdventureObjectManagerDelegate Delegate {
        get {
            return m_delegate;
        }
        set {
            m_delegate = value ;
        }
    }

    /// <summary>
    /// Movie phase flag: false while objects fade out before a movie, true while the movie plays.
    /// endProcessMovieAlpha uses it to tell the end of the fade-out from the end of the fade back
    /// in.
    /// </summary>
    private bool m_isPlaying = false ;

    /// <summary>
    /// True when the objects were destroyed for a movie instead of kept (reload off). In that case
    /// MovieStop has nothing to fade back in and reports the end at once.
    /// </summary>
    private bool m_deleteFlg = false ;

    /// <summary>
    /// Movie fade length in milliseconds, kept from commandMovie so MovieStop fades objects back in
    /// over the same time.
    /// </summary>
    private float m_fadeTime = 0 ;

    /// <summary>
    /// The physical table currently shown. transitionEnded flips it, and getScreenType swaps ACTIVE
    /// and NON_ACTIVE through it.
    /// </summary>
    private SCREEN_TYPE m_nowScreenType = SCREEN_TYPE.ACTIVE ;

    public SCREEN_TYPE NowScreenType {
        get {
            return m_nowScreenType;
        }
    }

    /// <summary>
    /// Object registry. Index 0 and 1 are screen tables (SCREEN_TYPE cast to int), and each maps a
    /// layer key to a list of {KEY, DATA} entries that setObject keeps in descending priority
    /// order. init fills it, so any lookup before init fails on the empty list.
    /// </summary>
    private List<System.Collections.Hashtable> m_hashArray = new List<System.Collections.Hashtable>();

    /// <summary>
    /// Movie parameters stored by commandMovie and read by playMovie, which may run later, after
    /// the fade-out completes. A missing item, effect or count stays as the literal text null.
    /// </summary>
    private string m_movieKey ;

    private string m_itemKey ;

    private string m_effectKey ;

    private string m_count ;

    /// <summary>
    /// Whether objects are kept (true, the default) or destroyed (false) across a movie.
    /// </summary>
    private bool m_reloadFlg ;

    private GameObject m_textWindowObj;

    /// <summary>
    /// Selection buttons created by commandSelectAdd, laid out by commandSelectStart and removed by
    /// deleteButton.
    /// </summary>
    private List<GameObject> m_buttonList = new List<GameObject>();

    /// <summary>
    /// Count of running timed processes. createProcess and addProcessCount raise it, and endProcess
    /// lowers it and calls nextCommand once it is at or below zero.
    /// </summary>
    private int m_nowProcessCnt ;

    /// <summary>
    /// Count of outstanding ALPHA_MOVIE fades. endProcessMovieAlpha acts only when it returns to
    /// zero; these fades never touch m_nowProcessCnt.
    /// </summary>
    private int m_nowMovieAlphaProcessCnt ;

    /// <summary>
    /// Holds the script's integer variables, used by the NUMBER, CHECK_NUM_* and PASS commands and
    /// by getVariable and setVariable.
    /// </summary>
    private AL_AdventureVariableManager m_variableManager = new AL_AdventureVariableManager() ;

    /// <summary>
    /// Horizontal slot values indexed by SPACE_TYPE cast to int. setSpace and setEndSpace subtract
    /// half the object width from the chosen value to get its x.
    /// </summary>
    private int[] spacePos = {
        200 ,360 ,520
    } ;

    /// <summary>
    /// When set, SE and VOICE commands play nothing and only advance the script.
    /// </summary>
    private bool m_skipflg ;

    public bool SkipFlg {
        set {
            m_skipflg = value;
        }
    }

    /// <summary>
    /// Screen-wide quake target created in init; a QUAKE with type ALL runs its process on this
    /// object.
    /// </summary>
    private GameObject m_quakeAllObj;

    /// <summary>
    /// Edge length in pixels of the Live2D render texture. init lowers it to 1024 on 4S displays or
    /// low-memory devices.
    /// </summary>
    private int m_live2DRenderSize = 2048;

    /// <summary>
    /// Edge length in pixels of the square texture the character body is captured into.
    /// </summary>
    private int m_charaRenderSize = 2048;

    /// <summary>
    /// Drops references when the component is destroyed; it does not destroy the objects they point
    /// to.
    /// </summary>
    void OnDestroy()
    {
        m_selectLoaderCompo = null;
        m_parentObj = null;
        m_buttonCallbackObj = null;
        m_variableManager = null;
        m_loader = null;

        m_delegate = null;

        m_hashArray = null;

        m_textWindowObj = null;
    }

    /// <summary>
    /// Entry point for one parsed command. The COMMAND_TYPE entry chooses the handler. The delete
    /// commands share commandDataDelete and pass the layer key to search, and BLACK_OUT is handled
    /// exactly like FADE_OUT. A type with no case here runs nothing.
    /// </summary>
    public void setCommand( System.Collections.Hashtable data ) {

        AL_SFR_S_Command.TABLE type = getCommandType(data) ;
        switch( type ) {
        case AL_SFR_S_Command.TABLE.BG :
            commandBG( data ,false ) ;
            break ;

        case AL_SFR_S_Command.TABLE.BG_DELETE :
            commandDataDelete(data, LAYER_KEY[(int)LAYER_TYPE.BG]);
            break;

        case AL_SFR_S_Command.TABLE.STILL :
            commandBG(data, true);
            break ;

        case AL_SFR_S_Command.TABLE.STILL_DELETE :
            commandDataDelete(data, LAYER_KEY[(int)LAYER_TYPE.STILL]);
            break ;

        // CHARA and LIVE2D share commandChara, and both of their delete commands look in the
        // CHARACTER layer.
        case AL_SFR_S_Command.TABLE.CHARA :
            commandChara(data, false);
            break ;

        case AL_SFR_S_Command.TABLE.CHARA_DELETE :
            commandDataDelete(data, LAYER_KEY[(int)LAYER_TYPE.CHARACTER]);
            break ;

        case AL_SFR_S_Command.TABLE.LIVE2D:
            commandChara(data, true);
            break;

        case AL_SFR_S_Command.TABLE.LIVE2D_DELETE:
            commandDataDelete(data, LAYER_KEY[(int)LAYER_TYPE.CHARACTER]);
            break;

        // IMAGE and EFFECT share commandImage. Both deletes name FRONT_OBJ, and _commandDataDelete
        // falls back to BACK_OBJ because commandImage can move images there.
        case AL_SFR_S_Command.TABLE.IMAGE:
            commandImage( data ,false ) ;
            break ;

        case AL_SFR_S_Command.TABLE.IMAGE_DELETE :
            commandDataDelete(data, LAYER_KEY[(int)LAYER_TYPE.FRONT_OBJ]);
            break ;

        case AL_SFR_S_Command.TABLE.EFFECT :
            commandImage(data ,true ) ;
            break ;

        case AL_SFR_S_Command.TABLE.EFFECT_DELETE :
            commandDataDelete(data, LAYER_KEY[(int)LAYER_TYPE.FRONT_OBJ]);
            break ;

        case AL_SFR_S_Command.TABLE.BGM :
            commandBGM( data ) ;
            break ;

        case AL_SFR_S_Command.TABLE.BGM_STOP :
            commandBGM_STOP( data ) ;
            break ;

        case AL_SFR_S_Command.TABLE.SE :
            commandSE( data ,false ) ;
            break ;

        case AL_SFR_S_Command.TABLE.VOICE :
            commandSE( data ,true ) ;
            break ;

        case AL_SFR_S_Command.TABLE.SE_STOP :
            commandSE_STOP( data ) ;
            break ;

        case AL_SFR_S_Command.TABLE.SELECT_ADD :
            commandSelectAdd( data ) ;
            break ;

        case AL_SFR_S_Command.TABLE.SELECT_START :
            commandSelectStart() ;
            break ;

        case AL_SFR_S_Command.TABLE.QUAKE :
            commandQuake(data);
            break ;

        case AL_SFR_S_Command.TABLE.QUAKE_STOP :
            commandQuakeStop(data);
            break ;

        case AL_SFR_S_Command.TABLE.CHECK_NUM_INT :
            commandCheckNumInt(data);
            break;

        case AL_SFR_S_Command.TABLE.CHECK_NUM_NUM:
            commandCheckNumNum(data);
            break;

        case AL_SFR_S_Command.TABLE.NUMBER:
            commandNumber(data);
            break;

        case AL_SFR_S_Command.TABLE.TRANSITION :
            commandTransition( data ) ;
            break ;

        case AL_SFR_S_Command.TABLE.TRANSITION_RULE :
            commandTransitionRule( data ) ;
            break ;

        case AL_SFR_S_Command.TABLE.FADE_IN:
            commandFade(data, true);
            break;

        case AL_SFR_S_Command.TABLE.BLACK_OUT:
        case AL_SFR_S_Command.TABLE.FADE_OUT:
            commandFade(data, false);
            break;

        case AL_SFR_S_Command.TABLE.WINDOW_VIEW :
            commandWindow( data ) ;
            break ;

        case AL_SFR_S_Command.TABLE.GO_TO:
            commandGoto(data);
            break;

        case AL_SFR_S_Command.TABLE.ALL_DELETE :
            commandAllDelete();
            break ;

        case AL_SFR_S_Command.TABLE.MOVIE:
            commandMovie(data);
            break;

        case AL_SFR_S_Command.TABLE.VIBRATION:
            commandVibration(data);
            break;

        case AL_SFR_S_Command.TABLE.PASS:
            commandPass(data);
            break;

        case AL_SFR_S_Command.TABLE.ALBUM_FLAG:
            commandAlbumFlag(data);
            break;

        case AL_SFR_S_Command.TABLE.SEND_VMAIL:
            commandSendMail(data);
            break;

        case AL_SFR_S_Command.TABLE.END :
            commandEnd( data ) ;
            break ;
        }
    }

    /// <summary>
    /// Reports the end of the scenario. Unlike the other handlers, it does not request the next
    /// command.
    /// </summary>
    private void commandEnd(System.Collections.Hashtable data ) {
        if (Delegate != null) {
            Delegate.adventureEnded();
        }
    }

    public void allReleaseResouce() {
    }

    public void allReloadResouce() {
    }

    /// <summary>
    /// Public form: destroys the character, front and back objects, then advances the script.
    /// </summary>
    public void commandAllDelete() {
        commandAllDelete(true);
    }

    /// <summary>
    /// Destroys every object in the CHARACTER, FRONT_OBJ and BACK_OBJ layers of both tables, then
    /// empties those six lists so no entry points at a destroyed object. BG, STILL and the fade,
    /// vibration and quake helpers are left alone. nextFlg is false when the movie flow calls this,
    /// because that flow advances later on its own.
    /// </summary>
    private void commandAllDelete(bool nextFlg) {
        List<System.Collections.Hashtable> deleteList = getAllDeleteList();
        int deleteListCount = deleteList.Count;
        for (var i = 0; i < deleteListCount; i++) {
            Hashtable deleteData = deleteList[i];
            GameObject deleteObj = (GameObject)deleteData[AL_AdventureObjectManager.DATA];
            AL_AdventureObj deleteComponent = deleteObj.GetComponent<AL_AdventureObj>();
            // Object.Destroy is deferred to the end of the frame. The registry lists are emptied
            // below in one step per layer, not entry by entry.
            UnityEngine.Object.Destroy(deleteObj);
        }
        deleteList.Clear();
        deleteList = null;

        releaseList( SCREEN_TYPE.ACTIVE , "CHARACTER") ;
        releaseList( SCREEN_TYPE.ACTIVE , "FRONT_OBJ") ;
        releaseList( SCREEN_TYPE.ACTIVE , "BACK_OBJ") ;
        releaseList( SCREEN_TYPE.NON_ACTIVE , "CHARACTER") ;
        releaseList( SCREEN_TYPE.NON_ACTIVE , "FRONT_OBJ") ;
        releaseList( SCREEN_TYPE.NON_ACTIVE , "BACK_OBJ") ;
        Resources.UnloadUnusedAssets();

        if (nextFlg) {
            Delegate.nextCommand() ;
        }
    }

    /// <summary>
    /// Collects the registry entries that a movie or ALL_DELETE affects: CHARACTER, FRONT_OBJ and
    /// BACK_OBJ of table 0, then the same three of table 1. The returned list is new, but its
    /// entries are the registry's own Hashtables.
    /// </summary>
    private List<System.Collections.Hashtable> getAllDeleteList() {
        List<System.Collections.Hashtable> charaList = getObjList( SCREEN_TYPE.ACTIVE ,"CHARACTER") ;
        List<System.Collections.Hashtable> frontObjList = getObjList( SCREEN_TYPE.ACTIVE , "FRONT_OBJ") ;
        List<System.Collections.Hashtable> backObjList = getObjList( SCREEN_TYPE.ACTIVE , "BACK_OBJ") ;
        List<System.Collections.Hashtable> charaNonObjList = getObjList( SCREEN_TYPE.NON_ACTIVE ,"CHARACTER") ;
        List<System.Collections.Hashtable> frontObjNonObjList = getObjList( SCREEN_TYPE.NON_ACTIVE , "FRONT_OBJ") ;
        List<System.Collections.Hashtable> backObjNonObjList = getObjList( SCREEN_TYPE.NON_ACTIVE , "BACK_OBJ") ;
        List<System.Collections.Hashtable> deleteList = new List<System.Collections.Hashtable>() ;
        deleteList.AddRange( charaList ) ;
        deleteList.AddRange( frontObjList ) ;
        deleteList.AddRange( backObjList );
        deleteList.AddRange(charaNonObjList);
        deleteList.AddRange(frontObjNonObjList);
        deleteList.AddRange(backObjNonObjList);
        return deleteList ;
    }

    /// <summary>
    /// Starts a movie in two phases. The parameters are stored, sound effects are stopped, and
    /// every character, front and back object gets an ALPHA_MOVIE fade from 1 to 0 over fadeTime.
    /// endProcessMovieAlpha starts playback once all those fades report back; with no such objects
    /// the movie plays at once.
    /// </summary>
    private void commandMovie(System.Collections.Hashtable data) {

        Delegate.movieStart();

        string key = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];
        m_movieKey = key;

        int fadeTime = 0;
        if (checkKey(data, AL_SFR_S_Command.KEY.fadeTime))
        {
            string fadeTimeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.fadeTime]];
            // fadeTime is in milliseconds. For example, "500" becomes 500 here and 0.5 s when it
            // is passed to setTime below.
            fadeTime = int.Parse(fadeTimeWork);
        }

        bool reloadFlg = true ;
        if (checkKey(data, AL_SFR_S_Command.KEY.reload))
        {
            // reload is stored as a bool in the command table, unlike the string-valued keys
            // around it.
            reloadFlg = (bool)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.reload]];
        }
        m_reloadFlg = reloadFlg ;

        string itemFilename = "null";
        if (checkKey(data, AL_SFR_S_Command.KEY.item))
        {
            itemFilename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.item] ];
        }
        m_itemKey = itemFilename;

        string effectFilename = "null";
        if (checkKey(data, AL_SFR_S_Command.KEY.effect))
        {
            effectFilename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.effect]];
        }
        m_effectKey = effectFilename;

        string count = "null";
        if (checkKey(data, AL_SFR_S_Command.KEY.count))
        {
            count = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.count]];
        }
        m_count = count;

        // Only sound effects are stopped before the fade; BGM is not touched here.
        AL_SoundManager.Instance.stopAllSE();

        List<System.Collections.Hashtable> deleteList = getAllDeleteList();
        int deleteListCount = deleteList.Count;

        m_fadeTime = fadeTime;

        // m_fadeTime is stored before either branch so MovieStop can reuse it after playback.
        if (deleteListCount == 0)
        {
            playMovie();
        }
        else
        {

            for (var i = 0; i < deleteListCount; i++)
            {
                Hashtable deleteData = deleteList[i];
                GameObject deleteObj = (GameObject)deleteData[AL_AdventureObjectManager.DATA];
                AL_AdventureObj deleteComponent = deleteObj.GetComponent<AL_AdventureObj>();
                deleteComponent.setTime(fadeTime / (float)1000);
                deleteComponent.setProcessType(
                    AL_AdventureProcessData.PROCESS_TYPE.ALPHA_MOVIE
                    );
                deleteComponent.StartAlphaMovie = 1f;
                deleteComponent.EndAlphaMovie = 0;
                deleteComponent.OverrideFlg = false;
                m_nowMovieAlphaProcessCnt++;
                deleteComponent.createProcess();
            }
        }
    }

    /// <summary>
    /// Builds the call string for the JSON animation player. With movie key m1 and no item, count
    /// or effect, it reads playCompoundAnimation(m1,null,{{null,null,null}}). If the player rejects
    /// the string, MovieStop runs at once so the scene is restored and the script still advances.
    /// </summary>
    private void playMovie() {
        string str = "playCompoundAnimation(";
        str += m_movieKey;
        str += ",";
        str += "null";
        str += ",";
        str += "{";
        str += "{";
        str += m_itemKey;
        str += ",";
        str += m_count;
        str += ",";
        str += m_effectKey;
        str += "}";
        str += "}";
        str += ")";
        bool ans = AL_Animation_JsonAnime.Instance.setAnimation(str, this, false);
        if (ans == false) {
            MovieStop();
        }
    }

    /// <summary>
    /// Public stop entry; it runs the same restore path as a rejected animation.
    /// </summary>
    public void End()
    {
        MovieStop();
    }

    /// <summary>
    /// Restores the scene after a movie. If objects were kept, each gets an ALPHA_MOVIE fade from 0
    /// back to 1 over m_fadeTime, and endProcessMovieAlpha reports the end once all of them finish.
    /// If none exist, or they were destroyed because reload was off, the end is reported
    /// immediately.
    /// </summary>
    private void MovieStop() {
        if (m_deleteFlg == false) {
            allReloadResouce();
            List<System.Collections.Hashtable> deleteList = getAllDeleteList();
            int deleteListCount = deleteList.Count;
            if (deleteListCount == 0) {
                m_isPlaying = false ;
                callMovieEndDelegate();
            }
            else {
                for( var i = 0 ; i < deleteListCount ; i++ ) {
                    Hashtable deleteData = deleteList[i];
                    GameObject deleteObj = (GameObject)deleteData[AL_AdventureObjectManager.DATA];
                    AL_AdventureObj deleteComponent = deleteObj.GetComponent<AL_AdventureObj>();
                    deleteComponent.setTime( m_fadeTime / (float)1000 );
                    deleteComponent.setProcessType(
                        AL_AdventureProcessData.PROCESS_TYPE.ALPHA_MOVIE
                        );
                    deleteComponent.StartAlphaMovie = 0;
                    deleteComponent.EndAlphaMovie = 1f;

                    deleteComponent.OverrideFlg = false;
                    m_nowMovieAlphaProcessCnt++;
                    deleteComponent.createProcess();
                }
            }
        }
        else {
            callMovieEndDelegate();
        }
    }

    /// <summary>
    /// Called as each movie fade finishes. At zero, a false m_isPlaying means the fade-out has just
    /// ended: objects are kept (reload on) or destroyed (reload off, recorded in m_deleteFlg), and
    /// the movie starts. A true m_isPlaying means the fade back in has ended, and the movie end is
    /// reported.
    /// </summary>
    public void endProcessMovieAlpha() {
        m_nowMovieAlphaProcessCnt--;
        if (m_nowMovieAlphaProcessCnt <= 0)
        {

             if( m_isPlaying == false ) {
                if (m_reloadFlg) {
                    allReleaseResouce();
                    m_deleteFlg = false ;
                }
                else {
                    // nextFlg false: the script must not advance until the movie itself has ended.
                    commandAllDelete(false);
                    m_deleteFlg = true;
                }

                m_isPlaying = true ;
                playMovie();
             }
             else {
                m_isPlaying = false ;
                callMovieEndDelegate();
             }
        }
    }

    /// <summary>
    /// The movie end pairs movieEnd with nextCommand so the script resumes.
    /// </summary>
    private void callMovieEndDelegate() {
        Delegate.movieEnd();
        Delegate.nextCommand();
    }

    /// <summary>
    /// Starts a screen transition of the given type, with time defaulting to 1000 ms and direction
    /// to RIGHT. The end arrives in transitionEnded, which swaps the shown table and advances.
    /// </summary>
    private void commandTransition( System.Collections.Hashtable data ) {
        if (checkKey(data, AL_SFR_S_Command.KEY.type) == false) {
            GlobalDebugLog.Instance.error("commandTransition error : type is null");
        }
        AL_SFR_S_Command.TRANSITION_TYPE type = (AL_SFR_S_Command.TRANSITION_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type] ];
        int time = DEFAULT_TRANSITION_TIME ;
        if (checkKey(data, AL_SFR_S_Command.KEY.time)) {
            string timeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time] ];
            time = int.Parse(timeWork);
        }
        AL_SFR_S_Command.VECTOR_TYPE vector = AL_SFR_S_Command.VECTOR_TYPE.RIGHT;
        if (checkKey(data, AL_SFR_S_Command.KEY.vector))
        {
            vector = (AL_SFR_S_Command.VECTOR_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.vector]];
        }
        addProcessCount();
        // Transition mode stays on until transitionEnded switches it off.
        Delegate.setTransitionMode(true);
        m_multiScreenManager.startTransition(type ,vector ,time) ;
    }
 
    /// <summary>
    /// Transition driven by a rule image. If image.json exists, its UV rectangle and image_type are
    /// used. Otherwise the image is loaded as png, then as jpg, and the rectangle is the texture's
    /// full pixel size, such as 0,0,720,1280. If neither loads, the error is logged and the script
    /// moves on without a transition.
    /// </summary>
    private void commandTransitionRule( System.Collections.Hashtable data) {
        string filename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename] ];
		int time = DEFAULT_TRANSITION_TIME ;
		if( checkKey(data , AL_SFR_S_Command.KEY.time ) ) {
			string timeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time] ];
			time = int.Parse(timeWork) ;
		}
		string path = AL_AdventureResourceLoadManager.createPath( AL_Global.PackageType.image ,filename ) ;
		Hashtable header_json = AL_AdventureResourceLoadManager.loadHashtable( path + "/image.json" ) ;
		Rect uv = new Rect(0,0,1,1) ;
		string suffix = null ;
		if (header_json != null)
		{
			int u0 = (int)header_json["UV_X"] ;
			int v0 = (int)header_json["UV_Y"] ;
			int u1 = (int)header_json["UV_W"] ;
			int v1 = (int)header_json["UV_H"] ;
			// Rect takes x, y, width and height, so UV_W and UV_H are used as sizes, not end
			// points.
			uv = new Rect( u0 , v0 , u1 , v1 ) ;
			suffix = (string)header_json["image_type"] ;
		}
		else
		{
            Texture texture = AL_AdventureResourceLoadManager.loadTexture( path + "/image.png") ;
            suffix = "png" ;
            if (texture == null)
            {
                texture = AL_AdventureResourceLoadManager.loadTexture(path + "/image.jpg");
                suffix = "jpg";
            }
			if (texture == null)
			{
				GlobalDebugLog.Instance.error( "Data Load Error : " + filename ) ;
				Delegate.nextCommand();
				return ;
			}
			uv = new Rect(0 , 0 , texture.width , texture.height) ;
		}
		addProcessCount();
        Delegate.setTransitionMode(true);
        m_multiScreenManager.startUniversalTransition(
                            path + "/image." + suffix ,
                            uv ,
                            time );
    }

    /// <summary>
    /// Switches to the other screen instantly with a zero-length fade, and does nothing if type
    /// already matches. Unlike commandTransition, it neither counts a process nor turns on
    /// transition mode.
    /// </summary>
    public void screenChange( SCREEN_TYPE type ) {
        if (m_nowScreenType == type) {
            return;
        }
        m_multiScreenManager.startTransition(AL_SFR_S_Command.TRANSITION_TYPE.fade, AL_SFR_S_Command.VECTOR_TYPE.DOWN, 0);
    }

    /// <summary>
    /// Coroutine that builds a Live2D character. It frees memory over two frames, reads header.json
    /// (pose and default idle motion keys) and texture.json (texture names), and loads each png. It
    /// then builds a model that renders into a square texture of m_live2DRenderSize, shows that
    /// texture through a new atlas and sprite, and registers the result in the CHARACTER layer. If
    /// either JSON file is missing, it advances without creating anything.
    /// </summary>
    private IEnumerator createLive2D(System.Collections.Hashtable data)
    {
        m_createWaitFlg = true;
        Resources.UnloadUnusedAssets();
        // Each yield return 0 resumes on the next frame, so the unload, the collection and the
        // loads are spread over several frames.
        yield return 0;
        System.GC.Collect();
        yield return 0;

        AL_AdventureObjectManager.SCREEN_TYPE screenType = getScreenType(data);

        string filename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];
        string basePath = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.live2d_model, filename);
        Texture2D tex = new Texture2D(m_live2DRenderSize, m_live2DRenderSize, TextureFormat.ARGB32, false);
        yield return 0;
        var headerJson = AL_AdventureResourceLoadManager.loadHashtable(basePath + "/header.json"); ;
        if (headerJson == null)
        {
            Delegate.nextCommand();
            m_createWaitFlg = false;
            yield break;
        }
        var poseKey = (string)headerJson["live2d_pose_key"];
        var defMotKey = (string)headerJson["default_idle_motion_key"];
        var textureJson = AL_AdventureResourceLoadManager.loadHashtable(basePath + "/texture.json"); ;
        if (textureJson == null)
        {
            Delegate.nextCommand();
            m_createWaitFlg = false;
            yield break;
        }

        var texPathArray = (ArrayList)textureJson["tex"];
        int texCount = texPathArray.Count;

        // setNeutral, setAction, setMouth and _resetLive2D find this child with FindChild by the
        // name Live2DModelObject, so the name must not change.
        GameObject subObj = new GameObject();
        subObj.name = "Live2DModelObject";

        Texture2D[] textures = new Texture2D[texCount];

        for (int i = 0; i < texCount; i++)
        {
            textures[i] = AL_AdventureResourceLoadManager.loadTexture2D(basePath + "/" + (string)texPathArray[(i)] + ".png");
            textures[i].filterMode = FilterMode.Bilinear;
            textures[i].anisoLevel = 5;
            yield return 0;
        }
        AL_LAppModelWrapperBase model = subObj.AddComponent<AL_LAppModelWrapperBase>();
        model.renderTargetTexture = tex;
        model.modelMocFile = AL_AdventureResourceLoadManager.loadByteArray(basePath + "/model.moc");
        model.textures = textures;
        model.initMotionObj();

        string defauleMotionPath = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.live2d_motion, defMotKey);
        model.setIdleMotion(defauleMotionPath + "/motion.mtn");
        model.DefaultMotPath = defauleMotionPath + "/motion.mtn";
        yield return 0;
        var physicsData = AL_AdventureResourceLoadManager.loadCharaArray(basePath + "/physics.json");
        model.setPhysicsData(physicsData);

        string poseBasePath = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.live2d_pose , poseKey);
        var poseJsonText = AL_AdventureResourceLoadManager.loadCharaArray(poseBasePath + "/pose.json");
        model.setPoseData(poseJsonText);

        GameObject mainObj = new GameObject();
        var spriteCompo = mainObj.AddComponent<AL_AdventureLive2D>();
        spriteCompo.BasePath = basePath;
        spriteCompo.TextureData = tex;
        spriteCompo.Live2dCompo = subObj.GetComponent<AL_LAppModelWrapperBase>();

        var atlasObject = AL_AdventureResourceLoadManager.createLive2DAtlas(tex);
        UIAtlas atlasCompo = (UIAtlas)atlasObject.GetComponent("UIAtlas");

        spriteCompo.atlas = atlasCompo;
        spriteCompo.spriteName = "Live2DSprite";

        subObj.transform.parent = mainObj.transform;
        atlasObject.transform.parent = mainObj.transform;
        // The displayed sprite size is fixed at 2048 and does not follow m_live2DRenderSize.
        int spriteSize = 2048;
        spriteCompo.init();
        spriteCompo.setSize(spriteSize, spriteSize);

        spriteCompo.setDelegate(this);
        spriteCompo.Filename = filename;
        spriteCompo.ScaleingFlg = false;
        bool isLoopProcess = setTime(spriteCompo, data);
        commonSetting(spriteCompo, data);
        // Factor 5 gives characters a default priority of 10 × 5 = 50, or 5 times the script
        // value.
        int priority = setPriority(spriteCompo, data, 5);



        setNeutral(spriteCompo, data);
        setAction(spriteCompo, data);
        setMouth(spriteCompo, data);

        spriteCompo.Type = AL_AdventureObj.OBJ_TYPE.LIVE2D;
        setSpace(spriteCompo, data);
        setEndSpace(spriteCompo, data);
        // Registered under NameKey, which commonSetting has just set from the command's name, then
        // Z is rebuilt for the CHARACTER layer only.
        setObject(screenType, LAYER_KEY[(int)LAYER_TYPE.CHARACTER], spriteCompo.NameKey, mainObj, priority);
        reSetObjects(LAYER_KEY[(int)LAYER_TYPE.CHARACTER]);

        // With a time, the creation animates and endProcess advances later; without one, the
        // script advances now.
        if (isLoopProcess)
        {
            createProcess(spriteCompo);
            m_createWaitFlg = false;
        }
        else {
            m_createWaitFlg = false; 
            Delegate.nextCommand();
        }
    }

    /// <summary>
    /// Coroutine that builds a sprite character. The body (a tree of parts) is loaded and handed to
    /// a capture object that renders it into a texture. A sprite using that texture, sized to the
    /// body, is what appears on screen, and the capture object becomes its child. Face parts, flip
    /// and slot position are applied before the character is registered in the CHARACTER layer.
    /// </summary>
    private IEnumerator createChara(System.Collections.Hashtable data)
    {
        m_createWaitFlg = true;

        Resources.UnloadUnusedAssets();
        yield return 0;
        System.GC.Collect();
        yield return 0;

        AL_AdventureObjectManager.SCREEN_TYPE screenType = getScreenType(data);

        string objName = getName(data);
        string filename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];
        GameObject bodyObj = null;

        // リソース読み込み
        bodyObj = m_loader.loadCharacterBody(filename);
        if (bodyObj == null)
        {
            m_createWaitFlg = false;
            Delegate.nextCommand();
            yield break;
        }
        bodyObj.name = "chara_Body";
        bodyObj.GetComponent<AL_AdventureObj>().Type = AL_AdventureObj.OBJ_TYPE.CHARA_PARTS;
        // The body itself is never registered, so reSetObjects does not touch its Z; it is fixed
        // at 10 here.
        bodyObj.GetComponent<AL_AdventureObj>().setPosZ(10);
        yield return 0;
        GameObject captureObj = AL_AdventureResourceLoadManager.loadTextureObj(new Vector2(m_charaRenderSize, m_charaRenderSize));
        Texture captureTexture = captureObj.GetComponent<AL_CaptureObj>().captureTexture;
        captureObj.GetComponent<AL_CaptureObj>().setParent(bodyObj);
        Vector3 size = bodyObj.GetComponent<AL_AdventureObj>().getSize();
        GameObject gameObj = m_loader.loadSpriteChara(
                captureTexture ,
                new Rect(0 , 0 , size.x , size.y)) ;
        AL_AdventureCharacter spriteCompo = gameObj.GetComponent<AL_AdventureCharacter>();
        // On 4S displays and low-memory devices, the character sprite gets an extra scale of 2.
        if (AL_Screen.Is4SDisplay || Al_systeminfo.isLowMemory())
        {
            spriteCompo.setExtraScale(2.0f);
        }
        spriteCompo.setDelegate(this);
        spriteCompo.init() ;
        spriteCompo.Filename = filename ;
        spriteCompo.Type = AL_AdventureObj.OBJ_TYPE.CHARA;
        spriteCompo.BodyObject = bodyObj;

        gameObj.name = objName ;
        captureObj.transform.parent = gameObj.transform;
        
        // 動作設定
        bool isLoopProcess = setTime(spriteCompo, data);
        commonSetting(spriteCompo, data);
        int priority = setPriority(spriteCompo, data, 5);
        yield return 0;
        //表情
        setFace(spriteCompo, data, captureObj);
        setReverse(spriteCompo, data);
        setEndReverse(spriteCompo, data);
        spriteCompo.Type = AL_AdventureObj.OBJ_TYPE.CHARA;
        setSpace(spriteCompo, data);
        setEndSpace(spriteCompo, data);
        yield return 0;

        // Registered after the face and positions are set; setObject inserts by priority, and
        // reSetObjects then gives CHARACTER entries Z in steps of 10.
        setObject(screenType, LAYER_KEY[(int)LAYER_TYPE.CHARACTER], objName, gameObj, priority);
        reSetObjects(LAYER_KEY[(int)LAYER_TYPE.CHARACTER]);

        if (isLoopProcess)
        {
            createProcess(spriteCompo) ;

            m_createWaitFlg = false;
        }
        else {
            m_createWaitFlg = false;
            Delegate.nextCommand();
        }
    }

	/// <summary>
	/// Routes CHARA and LIVE2D commands. An unknown name starts the matching create coroutine. A
	/// known name with a different filename starts a reset coroutine that swaps the model in place,
	/// with Filename updated before it starts. Otherwise the new timing, motion, face and position
	/// settings are applied to the existing object.
	/// </summary>
	private void commandChara(Hashtable data, bool isLive2D) {

		AL_AdventureObjectManager.SCREEN_TYPE screenType = getScreenType(data) ;
		String objName = getName(data) ;
		string filename = data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]] as string;

		// checkObj looks through both tables, so a character is found whichever screen it was
		// registered on.
		GameObject obj = checkObj( screenType , LAYER_KEY[(int)LAYER_TYPE.CHARACTER] , objName ) ;
		if (obj == null) {
            if (isLive2D)
            {
                // StartCoroutine by name passes a single argument, so the command table goes whole
                // here; the reset paths pack several values into one Hashtable for the same
                // reason.
                StartCoroutine("createLive2D", data);
            }
            else
            {
                StartCoroutine("createChara", data);
            }
            return;
		} else {
            AL_AdventureObj objCompo;
            if (isLive2D)
            {
                objCompo = obj.GetComponent<AL_AdventureLive2D>();

                if (checkKey(data, AL_SFR_S_Command.KEY.filename) && ((AL_AdventureLive2D)objCompo).Filename != filename)
                {
                    Hashtable resetDataTable = new Hashtable();
                    resetDataTable.Add("obj", obj);
                    resetDataTable.Add("name", filename);
                    resetDataTable.Add("data", data);
                    ((AL_AdventureLive2D)objCompo).Filename = filename;
                    StartCoroutine("_resetLive2D", resetDataTable);
                    return;
                }
            }
            else
            {
                objCompo = obj.GetComponent<AL_AdventureCharacter>();

                if (checkKey(data, AL_SFR_S_Command.KEY.filename) && ((AL_AdventureCharacter)objCompo).Filename != filename)
                {
                    GlobalDebugLog.Instance.error("_resetChara");
                    Hashtable resetDataTable = new Hashtable();
                    resetDataTable.Add("gameObj", obj);
                    resetDataTable.Add("filename", filename);
                    resetDataTable.Add("name", objName);
                    resetDataTable.Add("data", data);
                    ((AL_AdventureCharacter)objCompo).Filename = filename;
                    StartCoroutine("_resetChara", resetDataTable);
                    return;
                }
            }

            // The existing entry is not registered again on this path. A priority key therefore
            // changes the object's own priority, but not its position in the layer list or its Z.
            bool isLoopProcess = setTime(objCompo, data);
			commonSetting(objCompo , data) ;
			int priority = setPriority(objCompo , data , 5) ;

			if (isLive2D == false)
			{
                AL_AdventureCharacter charCompo = (AL_AdventureCharacter)objCompo;
                AL_CaptureObj captureCompo = obj.GetComponentInChildren<AL_CaptureObj>() ;
				setFace(charCompo, data, captureCompo.gameObject);
				setReverse(objCompo, data);
				setEndReverse(objCompo, data);
				objCompo.Type = AL_AdventureObj.OBJ_TYPE.CHARA ;
			}
			else
			{
                setNeutral(objCompo, data);
                setAction(objCompo, data);
                setMouth(objCompo, data);
				objCompo.Type = AL_AdventureObj.OBJ_TYPE.LIVE2D;
			}

			setSpace(objCompo, data);
			setEndSpace(objCompo, data);
			
			if( isLoopProcess ) {
				createProcess( objCompo ) ;
			} else {
				Delegate.nextCommand();
			}
		}

	}

    /// <summary>
    /// Swaps a sprite character's body in place. The sprite is parked at x 100000 while the old
    /// capture children and atlas are removed and memory is freed. The new body is then captured
    /// and shown with its size, settings and face. The saved x is put back before commonSetting,
    /// which may move it again.
    /// </summary>
    IEnumerator _resetChara(Hashtable table)
    {
        m_createWaitFlg = true;
        // Pairs with the counter decrease at the end of this coroutine.
        addProcessCount();
        GameObject gameObj = (GameObject)table["gameObj"];
        AL_UISprite spriteCompo = gameObj.GetComponent<AL_UISprite>();
        float x = spriteCompo.getPos().x;
        spriteCompo.setPosX(100000);

        yield return 0;

        string filename = (string)table["filename"];
        string name = (string)table["name"];
        Hashtable data = (Hashtable)table["data"];

        AL_CaptureObj captureCompo = gameObj.GetComponentInChildren<AL_CaptureObj>();

        captureCompo.deleteObj();
        // Removes the AtlasObject child before the new body is loaded; _commandDataDelete removes
        // the same child on CHARA_DELETE.
        var atlasObj = gameObj.transform.FindChild("AtlasObject").gameObject;
        UnityEngine.Object.Destroy(atlasObj);
        yield return 0;

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;
        GameObject bodyObj = m_loader.loadCharacterBody(filename);
        // On failure, the old sprite returns to its x, the counter raised at the start is lowered,
        // and the script moves on.
        if (bodyObj == null)
        {
            GlobalDebugLog.Instance.error("Character Reset Error : " + filename);
            spriteCompo.setPosX(x);
            m_createWaitFlg = false;
            m_nowProcessCnt--;
            Delegate.nextCommand();
            yield break;
        }
        bodyObj.name = "chara_Body";
        bodyObj.GetComponent<AL_AdventureObj>().Type = AL_AdventureObj.OBJ_TYPE.CHARA_PARTS;
        bodyObj.GetComponent<AL_AdventureObj>().setPosZ(10);
        yield return 0;

        var size = bodyObj.GetComponent<AL_AdventureObj>().getSize();

        captureCompo.setParent(bodyObj);
        Texture captureTexture = captureCompo.captureTexture;
        m_loader.changeSpriteChara(
                gameObj,
                captureTexture,
                new Rect(0, 0, size.x, size.y));
        AL_AdventureCharacter compo = gameObj.GetComponent<AL_AdventureCharacter>() ;
        compo.Filename = filename;
        compo.BodyObject = null;
        compo.BodyObject = bodyObj;
        compo.setSize((int)Mathf.FloorToInt(size.x), (int)Mathf.FloorToInt(size.y));

        bool isLoopProcess = setTime(compo, data);
        spriteCompo.setPosX(x);
        commonSetting(compo, data);
        int priority = setPriority(compo, data, 5);
        yield return 0;
        setFace(compo, data, captureCompo.gameObject);
        setReverse(compo, data);
        setEndReverse(compo, data);
        compo.Type = AL_AdventureObj.OBJ_TYPE.CHARA;

        setSpace(compo, data);
        setEndSpace(compo, data);
        m_createWaitFlg = false;

        if (isLoopProcess)
        {
            createProcess(compo);
        }
        else {
            Delegate.nextCommand();
        }
        // Pairs with the addProcessCount at the start of this coroutine. Without a process the
        // script has already advanced, so the counter is only lowered.
        if (isLoopProcess)
        {
            endProcess();
        }
        else
        {
            m_nowProcessCnt--;
        }
    }

    /// <summary>
    /// Swaps a Live2D character's model in place. The old model child and its atlas child are
    /// destroyed and memory is freed. A new model is then created from the new filename's package,
    /// rendering into a fresh texture, and the command's settings and motions are applied before a
    /// new atlas is attached. The model's scale is matched to the sprite's current x scale.
    /// </summary>
    IEnumerator _resetLive2D(Hashtable table)
    {
        m_createWaitFlg = true;
        addProcessCount();
        GameObject gameObj = (GameObject)table["obj"];
        // In this table, the key name carries the new filename, as commandChara stores it.
        string filename = (string)table["name"];

        AL_AdventureLive2D compo = gameObj.GetComponent<AL_AdventureLive2D>() ;

        //Model削除
        var live2dobj = gameObj.transform.FindChild("Live2DModelObject").gameObject;
        compo.Live2dCompo = null;
        UnityEngine.Object.Destroy(live2dobj);
        yield return 0;

        //アトラス削除
        var atlasObj = gameObj.transform.FindChild("live2DAtlasGameObject").gameObject;
        UnityEngine.Object.Destroy(atlasObj);
        yield return 0;

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        Texture2D tex = new Texture2D(m_live2DRenderSize, m_live2DRenderSize, TextureFormat.ARGB32, false);
        yield return 0;
        string path = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.live2d_model, filename);

        GameObject newlive2dobj = AL_AdventureResourceLoadManager.createLive2DObject(path, tex);

        newlive2dobj.transform.parent = gameObj.transform;
        
        compo.Live2dCompo = newlive2dobj.GetComponent<AL_LAppModelWrapperBase>();

        yield return 0;

        Hashtable data = (Hashtable)table["data"];
        bool isLoopProcess = setTime(compo, data);
        commonSetting(compo, data);
        int priority = setPriority(compo, data, 5);

        setNeutral(compo, data);
        setAction(compo, data);
        setMouth(compo, data);

        compo.Type = AL_AdventureObj.OBJ_TYPE.LIVE2D;
        setSpace(compo, data);
        setEndSpace(compo, data);
        yield return 0;
        //Atlas再生成
        var atlasObject = AL_AdventureResourceLoadManager.createLive2DAtlas(tex);
        UIAtlas atlasCompo = atlasObject.GetComponent<UIAtlas>();

        compo.atlas = null;

        compo.atlas = atlasCompo;

        compo.spriteName = "Live2DSprite";
        atlasObject.transform.parent = gameObj.transform;
        float scale = compo.getScale().x;

        compo.Live2dCompo.setScale(scale);
        m_createWaitFlg = false;

        if (isLoopProcess)
        {
            createProcess(compo);
        }
        else
        {
            Delegate.nextCommand();
        }
        // Two more frames pass and memory is freed again before the count raised at the start is
        // released. With a process, the release goes through endProcess, which advances only when
        // no other process remains.
        yield return 0;
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;
        if (isLoopProcess)
        {
            endProcess();
        }
        else
        {
            m_nowProcessCnt--;
        }
    }

	/// <summary>
	/// Starts or stops the mouth animation of a sprite character found by name in either table. An
	/// object without an AL_AdventureCharacter, a mouth part or a mouth animation is ignored. true
	/// sets the animation playing; false calls stop(0), as createFaceParts does for a new mouth.
	/// </summary>
	public void characterMouthAction( bool flg , String key ) {

		GameObject gameObj = checkObj( SCREEN_TYPE.ACTIVE , LAYER_KEY[(int)LAYER_TYPE.CHARACTER] , key ) ;
		if( gameObj == null ) {
			gameObj = checkObj( SCREEN_TYPE.NON_ACTIVE , LAYER_KEY[(int)LAYER_TYPE.CHARACTER] , key ) ;
			if( gameObj == null ) {
				return ;
			}
		}
		AL_AdventureCharacter objCompo = gameObj.GetComponent<AL_AdventureCharacter>() ;
		if( objCompo == null ) {
			return ;
		}
		if (objCompo.MouthObj == null)
		{
			return;
		}
		AL_UISpriteAnime mouthCompo = objCompo.MouthObj.GetComponent<AL_UISpriteAnime>() ;
		if( mouthCompo == null ) {
			return ;
		} 
		if( flg ) {
			mouthCompo.m_playing = flg ;
		} else {
			mouthCompo.stop(0);
		}
	}

    /// <summary>
    /// Coroutine behind every *_DELETE command. It finds the object by name (default NO_NAME_OBJ)
    /// in the given layer, removes its registry entry and destroys it; for CHARA_DELETE, the atlas
    /// and capture children are cleared first. Cache release and memory cleanup follow over three
    /// frames. The script advances whether or not an object was found.
    /// </summary>
    IEnumerator _commandDataDelete(Hashtable _data)
    {
        string layerKey = (string)_data["layerKey"];
        Hashtable data = (System.Collections.Hashtable)_data["data"];

        string keyName = NO_NAME_OBJ;
        if (checkKey(data, AL_SFR_S_Command.KEY.name))
        {
            keyName = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.name]];
        }
        GameObject deleteObj = checkObj(SCREEN_TYPE.ACTIVE, layerKey, keyName);
        SCREEN_TYPE screenType = SCREEN_TYPE.ACTIVE;
        if (deleteObj == null)
        {
            deleteObj = checkObj(SCREEN_TYPE.NON_ACTIVE, layerKey, keyName);
            screenType = SCREEN_TYPE.NON_ACTIVE;
        }

        // commandImage can register images in BACK_OBJ, so a FRONT_OBJ delete that finds nothing
        // retries in BACK_OBJ on both tables.
        if ((deleteObj == null) && (layerKey.CompareTo(LAYER_KEY[(int)LAYER_TYPE.FRONT_OBJ]) == 0))
        {
            layerKey = LAYER_KEY[(int)LAYER_TYPE.BACK_OBJ];
            deleteObj = checkObj(SCREEN_TYPE.ACTIVE, layerKey, keyName);
            if (deleteObj == null)
            {
                deleteObj = checkObj(SCREEN_TYPE.NON_ACTIVE, layerKey, keyName);
            }
        }

        if (deleteObj != null)
        {
            AL_SFR_S_Command.TABLE type = (AL_SFR_S_Command.TABLE)(int)data["COMMAND_TYPE"];
            if (type == AL_SFR_S_Command.TABLE.CHARA_DELETE)
            {
                var atlasObj = deleteObj.transform.FindChild("AtlasObject").gameObject;
                UnityEngine.Object.Destroy(atlasObj);
                AL_CaptureObj captureCompo = deleteObj.GetComponentInChildren<AL_CaptureObj>();
                captureCompo.deleteObj();
                UnityEngine.Object.Destroy(captureCompo.gameObject);
            }
            // removeObject scans both tables by name, so the screen argument does not limit where
            // the entry is removed.
            removeObject(getScreenType(screenType), layerKey, keyName);
            UnityEngine.Object.Destroy(deleteObj);

        }
        yield return 0;
        AL_AdventureResourceLoadManager.releaseCache();
        yield return 0;
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
        yield return 0;

        Delegate.nextCommand();
    }
    /*
     * リストから該当名称のものを削除する
     */
    private void commandDataDelete( Hashtable data ,string layerKey ) {

        // StartCoroutine by name takes one argument, so the layer key and the command travel
        // together in one table. Deletion and the advance both happen in _commandDataDelete.
        Hashtable table = new Hashtable();
        table.Add("layerKey", layerKey);
        table.Add("data", data);
        StartCoroutine("_commandDataDelete", table);
    }

    /// <summary>
    /// Handles IMAGE (static) and EFFECT (animated). An existing name is looked up in BACK_OBJ,
    /// then in FRONT_OBJ; a new name is loaded and initialised. The target layer comes from the
    /// layer key (default FRONT_OBJ), and a changed layer means the entry is removed and registered
    /// again. Registration happens after the process starts or the script advances, and Z is then
    /// rebuilt for every layer.
    /// </summary>
    private void commandImage(Hashtable data, bool animeFlg) {

        AL_AdventureObjectManager.SCREEN_TYPE screenType = getScreenType(data) ;
		string objName = getName( data ) ;
        GameObject gameObj;
		LAYER_TYPE layerType = LAYER_TYPE.NONE ;

		gameObj = checkObj( screenType , LAYER_KEY[(int)LAYER_TYPE.BACK_OBJ] , objName ) ;
		if( gameObj == null ) {
			gameObj = checkObj( screenType , LAYER_KEY[(int)LAYER_TYPE.FRONT_OBJ] , objName ) ;
			if( gameObj != null ) {
				layerType = LAYER_TYPE.FRONT_OBJ ;
			}
		} else {
			layerType = LAYER_TYPE.BACK_OBJ ;
		}

        AL_AdventureObj objCompo;

        LAYER_TYPE nextLayer = LAYER_TYPE.FRONT_OBJ;
        bool createFlg = false ;
		//レイヤーチェンジ
		if( layerType == LAYER_TYPE.NONE ) {
			createFlg = true ;
			
			string filename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];

            if (animeFlg) {
                gameObj = AL_AdventureResourceLoadManager.loadSpriteAnime(filename);
            } else {
                gameObj = m_loader.loadSprite(filename);
            }
            if (gameObj == null) {
                Delegate.nextCommand();
                return;
            }
            gameObj.name = objName;
            objCompo = gameObj.GetComponent<AL_AdventureObj>();
            objCompo.setDelegate(this);
            objCompo.Filename = filename;
            if (animeFlg) {
                AL_UISpriteAnime ac = gameObj.GetComponent<AL_UISpriteAnime>();
                ac.play();
                objCompo.Type = AL_AdventureObj.OBJ_TYPE.ANIME_IMAGE;
            }
            else {
                objCompo.Type = AL_AdventureObj.OBJ_TYPE.IMAGE;
            }
            objCompo.init();
            nextLayer = setLayer(objCompo, data);
        }else {
			objCompo = gameObj.GetComponent<AL_AdventureObj>() ;
			nextLayer = setLayer(objCompo , data) ;
			// For example, an image in BACK_OBJ given layer FRONT_OBJ is removed here and added
			// again below under FRONT_OBJ.
			if( layerType != nextLayer ) {
				removeObject( SCREEN_TYPE.ACTIVE , layerType , objName) ;
				createFlg = true ;
			}
			
		}
		



		bool isLoopProcess = setTime(objCompo , data) ;
		commonSetting(objCompo , data) ;
        // Priority factor 1: a default of 10, or the script value unchanged.
        int priority = setPriority(objCompo , data);
		if( isLoopProcess ) {
			createProcess( objCompo ) ;
		} else {
			Delegate.nextCommand();
		}
		if( createFlg ) {
			setObject( screenType , LAYER_KEY[(int)nextLayer] , objName , (gameObj) , priority) ;
			reSetObjects() ;
		}
	}

    /// <summary>
    /// Handles BG and STILL, which differ only in layer. A new name loads a sprite and registers it
    /// with a fixed priority of 10. An existing name with a filename key keeps its object, swaps
    /// the texture on its atlas material, then frees memory.
    /// </summary>
    private void commandBG( Hashtable data ,bool isStill) {

        AL_AdventureObjectManager.SCREEN_TYPE screenType = getScreenType(data);
        string objName = getName( data ) ;
		string layer = LAYER_KEY[(int)LAYER_TYPE.BG] ;
		if( isStill ) {
			layer = LAYER_KEY[(int)LAYER_TYPE.STILL] ;
		}
		GameObject gameObj = checkObj( screenType , layer , objName ) ;

		bool createFlg = false ;

        AL_AdventureObj objCompo;
        if ( gameObj == null ) {
			createFlg = true ;
			string filename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];
            gameObj = m_loader.loadSprite(filename);
            if (gameObj == null) {
                Delegate.nextCommand();
                return;
            }
			gameObj.name = objName ;
			objCompo = gameObj.GetComponent<AL_AdventureObj>() ;
            objCompo.setDelegate(this);
			objCompo.init() ;
            objCompo.Filename = filename;

        }
        else {
			objCompo = gameObj.GetComponent<AL_AdventureObj>() ;
			if (checkKey(data, AL_SFR_S_Command.KEY.filename)) {
				string filename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];
				string path = AL_AdventureResourceLoadManager.createPath( AL_Global.PackageType.image ,filename ) ;
                // The texture comes from the download path of the image package and replaces the
                // atlas material's main texture.
                var tex = AL_RoomManager.loadSimpleTextureDownloadPath(path + "/image");
				objCompo.Filename = filename ;
                objCompo.atlas.spriteMaterial.mainTexture = tex;
                System.GC.Collect();
                Resources.UnloadUnusedAssets();
            }
        }

		bool isLoopProcess = setTime(objCompo , data) ;
		commonSetting(objCompo , data);
		if( isLoopProcess ) {
			createProcess( objCompo ) ;
		} else {
			Delegate.nextCommand();
		}

		if( createFlg ) {
			setObject(screenType , layer , objName , gameObj, 10 ) ;
			reSetObjects( layer ) ;
		}
	}

	/// <summary>
	/// Plays BGM on the channel given by name. fadeTime arrives in ms, so "1500" becomes 1.5 s. The
	/// script advances without waiting for the fade.
	/// </summary>
	private void commandBGM( Hashtable data ) {
        string key = getName(data);
        string filename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];
        float fadeTime = 0.0f;
        if (checkKey(data, AL_SFR_S_Command.KEY.fadeTime))
        {
            string fadeTimeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.fadeTime]];
            fadeTime = int.Parse(fadeTimeWork);
            fadeTime /= 1000.0f;
        }

        AL_SoundManager.Instance.playBGM(filename,key,fadeTime);
		Delegate.nextCommand();
	}

	private void commandBGM_STOP( Hashtable data ) {
        string key = getName(data);
        float fadeTime = 0.0f;
        if (checkKey(data, AL_SFR_S_Command.KEY.fadeTime))
        {
            string fadeTimeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.fadeTime]];
            fadeTime = int.Parse(fadeTimeWork);
            fadeTime /= 1000.0f;
        }
        AL_SoundManager.Instance.stopBGM(key,fadeTime);
        Delegate.nextCommand();
	}

	/// <summary>
	/// Plays an SE or a voice without waiting for it to finish. count defaults to 1. time in ms
	/// becomes frames by integer division by 33, so "1000" gives 30, and -1 means no time was
	/// given. A voice reports voiceStart now and voiceEnd from its end callback.
	/// </summary>
	private void commandSE(Hashtable data , bool isVoice ) {

        if (m_skipflg) {
            Delegate.nextCommand();             
            return;
        }

		String filename = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]] ;
		String key = getName(data) ;
		int count = 1 ;
		if( checkKey( data , AL_SFR_S_Command.KEY.count ) ) {
			String countWork = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.count] ] ;
			count = int.Parse(countWork) ;
		}
		int frame = -1;
        if (checkKey(data, AL_SFR_S_Command.KEY.time)) {
            string timeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time]];
            frame = int.Parse(timeWork);
            frame /= 33;
        }
        if (isVoice) {
            //ボイス再生
            Delegate.voiceStart();
            AL_SoundManager.Instance.playVoice(filename, this.onVoiceEnded);
        } else {
            //ＳＥ再生
            AL_SoundManager.Instance.playSE(filename, key, count, frame);
        } 

		Delegate.nextCommand();
	}

    private void onVoiceEnded () {
        Delegate.voiceEnd();
    }

	private void commandSE_STOP( Hashtable data ) {
		String key = getName(data) ;
		AL_SoundManager.Instance.stopSE( key ) ;
		Delegate.nextCommand();
	}
	
	/// <summary>
	/// Forwards a text-window show or hide to the delegate. When a key is absent, hidden defaults
	/// to false, move type to ALPHA, time to 1000 ms and wait to -1. A process is counted before
	/// the handover, and this handler does not advance the script itself.
	/// </summary>
	private void commandWindow( Hashtable data ) {


		bool hiddenFlg = false ;
		if( checkKey(data, AL_SFR_S_Command.KEY.hidden)) {
			hiddenFlg = (bool)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.hidden]] ;
		}
		AL_SFR_S_Command.WINDOW_MOVE_TYPE type = AL_SFR_S_Command.WINDOW_MOVE_TYPE.ALPHA;
        if (checkKey(data, AL_SFR_S_Command.KEY.type))
        {
            type = (AL_SFR_S_Command.WINDOW_MOVE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type]];
        }
        int time = DEFAULT_TRANSITION_TIME;
        if (checkKey(data, AL_SFR_S_Command.KEY.time))
        {
            string timeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time]];
            time = int.Parse(timeWork);
        }
		int wait = -1 ;
        if (checkKey(data, AL_SFR_S_Command.KEY.wait))
        {
            string waitWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.wait]];
            wait = int.Parse(waitWork);
        }
		addProcessCount();
		Delegate.setWindowProcessData(
                    hiddenFlg ,
                    type ,
                    time ,
                    wait) ;
	}
	
	/// <summary>
	/// Jumps to a label, in another file when filename is given (null otherwise). It then asks the
	/// delegate to fetch the command at the new position instead of calling nextCommand.
	/// </summary>
	private void commandGoto(Hashtable data) {
        string file = null;
        if( checkKey(data , AL_SFR_S_Command.KEY.filename ) ) {
            file = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.filename]];
        }
        string label = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.label]];
		Delegate.jumpCommand( file , label );
		Delegate.getCommand();
	}

    /// <summary>
    /// Adds one choice button. With a non-empty savekey, the scenario's select save data (path
    /// built from the game, character and scenario keys) is loaded, and the button is marked as
    /// remembered when that key is present. An optional animated effect is attached as a child
    /// named ButtonEff.
    /// </summary>
    private void commandSelectAdd(Hashtable data) {
		String text = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.text]] ;
		String pram = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.label]] ;
		String style = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.style]] ;
        bool memoryFlg = false;
        string saveKey = string.Empty;
        if (checkKey(data, AL_SFR_S_Command.KEY.savekey))
        {
            saveKey = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.savekey]];
            if (saveKey.Length != 0){
                string sceneKey = m_gameKey + m_characterKey + m_scenarioKey;
                string savedataLoad = AL_AdventureResourceLoadManager.createPathScenarioSelectSavedata(sceneKey);
                Hashtable savedataHash = AL_FileManager.Load_json(savedataLoad);
                if (savedataHash != null)
                {
                    if (savedataHash.ContainsKey(saveKey)) {
                        memoryFlg = true;
                    }
                }
            }
        }

        string effectFilename = string.Empty;
        GameObject buttonEffectGameObject = null;
        if (checkKey(data, AL_SFR_S_Command.KEY.effect))
        {
            effectFilename = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.effect]];
            if (effectFilename.Length != 0) {
                buttonEffectGameObject = AL_AdventureResourceLoadManager.loadSpriteAnime(effectFilename,false);
                if (buttonEffectGameObject != null)
                {
                    buttonEffectGameObject.name = "ButtonEff";
                    buttonEffectGameObject.GetComponent<AL_AdventureObj>().init();
                }
            }
        }

		bool selfFlg = false;
		GameObject gameObj = m_selectLoaderCompo.createButton( m_uiKey , saveKey, selfFlg, memoryFlg ,text , pram , m_buttonCallbackObj , "onSelectButtonDown" , effectFilename ) ;
		m_buttonList.Add( gameObj ) ;
        m_multiScreenManager.setParent(gameObj);
        // The button is parked far off screen until commandSelectStart gives it its place in the
        // list.
        gameObj.transform.localPosition = new Vector3(100000, 100000);
        if (buttonEffectGameObject != null)
        {
            buttonEffectGameObject.transform.parent = gameObj.transform;
            buttonEffectGameObject.GetComponent<AL_AdventureObj>().setPosZ(-10);
        }
        Delegate.nextCommand();
	}

	/// <summary>
	/// Lays the buttons out as a vertical list centred on the loader's centre, one every space
	/// units. listHeight = h·n + (space − h)(n − 1) = space(n − 1) + h, so h 80, space 100 and 3
	/// buttons give 280, and the first button sits 140 above the centre. y is stored negated, so a
	/// higher i places a button lower. Each ButtonEff is centred on the button area and moved
	/// forward to Z −99.
	/// </summary>
	public void commandSelectStart() {
        int buttonCount = m_buttonList.Count;
        int space = m_selectLoaderCompo.getSpace();
        float buttonHeight = m_selectLoaderCompo.getSize().y;
        float buttonWidth = m_selectLoaderCompo.getSize().x;

        float listHeight = buttonHeight * buttonCount + (space - buttonHeight) * (buttonCount - 1);

        float centerX = m_selectLoaderCompo.getCenter().x;
        float centerY = m_selectLoaderCompo.getCenter().y;

        float startX = centerX - buttonWidth / 2;
        float startY = centerY - listHeight / 2;

        float buttonX = m_selectLoaderCompo.getButtonPos().x;
        float buttonY = m_selectLoaderCompo.getButtonPos().y;

        float buttonSizeX = m_selectLoaderCompo.getButtonSize().x;
        float buttonSizeY = m_selectLoaderCompo.getButtonSize().y;

        for (var i = 0; i < buttonCount; i++)
        {
            GameObject gameObj = m_buttonList[i];
            int x = Mathf.FloorToInt(startX);
            int y = Mathf.FloorToInt(startY + (space * i));
            gameObj.transform.localPosition = new Vector3(x, -y, 1);

            Transform effectObj = gameObj.transform.FindChild("ButtonEff");
            if (effectObj != null)
            {
                AL_AdventureObj eff = effectObj.gameObject.GetComponent<AL_AdventureObj>();
                eff.setPos(buttonX + ((buttonSizeX / 2) - (eff.getSize().x / 2)), -buttonY + ((buttonSizeY / 2) - (eff.getSize().y / 2)));
                eff.setPosZ(-99);
            }
        }

		Delegate.startButtonMode() ;
        Delegate.nextCommand();
    }

	/// <summary>
	/// Stops quakes on the same targets QUAKE uses (ALL, BG or WINDOW, default ALL) and zeroes
	/// their offsets, then advances at once.
	/// </summary>
	private void commandQuakeStop(Hashtable data) {
		AL_SFR_S_Command.QUAKE_TYPE type = AL_SFR_S_Command.QUAKE_TYPE.ALL;
        if (checkKey(data, AL_SFR_S_Command.KEY.type))
        {
            type = (AL_SFR_S_Command.QUAKE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type]];
        }

		List<GameObject> gameObjList = getQuakeList( data , type ) ;
		int gameObjListCount = gameObjList.Count ;

		for( var i = 0 ; i < gameObjListCount ; i++ ) {
			AL_AdventureObj compo = gameObjList[i].GetComponent<AL_AdventureObj>() ;
			compo.stopQuake();
			compo.setQuakeOffset(new Vector3(0, 0));
			compo.clearQuakeOffset();
		}
		Delegate.nextCommand();
	}
   
	/// <summary>
	/// Starts a quake process on each target. With time, the quake lasts time/1000 s. Otherwise
	/// count sets the length: count 0 quakes without end (quake times int.MaxValue, a one-second
	/// cycle, repeat 0). count 5 with stepX 10 and stepY 20 gives 0.05 s on x, 0.1 s on y and a
	/// cycle of max(10,20)·5/1000 = 0.1 s.
	/// </summary>
	private void commandQuake(Hashtable data) {
		AL_SFR_S_Command.QUAKE_TYPE type = AL_SFR_S_Command.QUAKE_TYPE.ALL;
        if (checkKey(data, AL_SFR_S_Command.KEY.type))
        {
            type = (AL_SFR_S_Command.QUAKE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type]];
        }

        bool quakeAllFlg = false;
        // Compared as an int: type value 0 sets the quake-all flag on every target.
        if ((int)type == 0) {
            quakeAllFlg = true;
        }

		//Time
		bool timeFlg = false;
		int timeVal = 0;
		if( checkKey(data , AL_SFR_S_Command.KEY.time ) ) {
		    string timeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time] ];
		    timeVal = int.Parse(timeWork) ;
			timeFlg = true;
		}
		int count = 0 ;
		if (!timeFlg && checkKey(data , AL_SFR_S_Command.KEY.count)) {
		    string countWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.count]];
            count = int.Parse(countWork);
		}

        int stepX = 10;
        if (checkKey(data, AL_SFR_S_Command.KEY.stepX))
        {
            string stepXWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.stepX]];
            stepX = int.Parse(stepXWork);
        }
        int stepY = 10;
        if (checkKey(data, AL_SFR_S_Command.KEY.stepY))
        {
            string stepYWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.stepY]];
            stepY = int.Parse(stepYWork);
        }

        int shakeX = 0;
		if( checkKey(data , AL_SFR_S_Command.KEY.shakeX ) ) {
			string shakeXWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.shakeX]] ;
			shakeX = int.Parse(shakeXWork) ;
		}
        int shakeY = 0;
		if( checkKey(data , AL_SFR_S_Command.KEY.shakeY ) ) {
			string shakeYWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.shakeY]] ;
			shakeY = int.Parse(shakeYWork) ;
		}

		List<GameObject> gameObjList = getQuakeList( data , type ) ;
		int gameObjListCount = gameObjList.Count ;

		for( var i = 0 ; i < gameObjListCount ; i++ ) {
			AL_AdventureObj compo = gameObjList[i].GetComponent<AL_AdventureObj>() ;

            compo.setQuakeAllFlg(quakeAllFlg);

			compo.setDelegate(this) ;

			setWait( compo , data ) ;
			setRepeat( compo , data ) ;

			if (timeFlg) {
				compo.setTime(timeVal / 1000f);
				compo.setQuakeTimeX(timeVal / 1000f);
                compo.setQuakeTimeY(timeVal / 1000f);
            }
			else {
                if (count == 0) {
                    compo.setQuakeTimeX(int.MaxValue);
                    compo.setQuakeTimeY(int.MaxValue);
                    compo.setTime(1f);
                    compo.setRepeat(0);

                } else {
                    compo.setQuakeTimeX(stepX * count / 1000f);
                    compo.setQuakeTimeY(stepY * count / 1000f);

                    int max = (stepX > stepY ? stepX : stepY);
                    compo.setTime(max * count / 1000f);
                }
			}
            // Steps are passed as seconds, so the default 10 becomes 0.01.
            compo.setQuakeStep(stepX / 1000f, stepY / 1000f);

            compo.setQuakeOffset(new Vector3(shakeX, shakeY));


			compo.setProcessType( AL_AdventureProcessData.PROCESS_TYPE.QUAKE ) ;
			createProcess(compo);
		}
	}

    /// <summary>
    /// Picks the quake targets: ALL gives the single quake-all object, BG gives every BG entry of
    /// both tables, and WINDOW gives the text window from setTextView. Any other type yields an
    /// empty list.
    /// </summary>
    private List<GameObject> getQuakeList( Hashtable data , AL_SFR_S_Command.QUAKE_TYPE type )  {

        GameObject workObj = null;
        List<GameObject> gameObjList = new List<GameObject>() ;

            switch (type) {
                case AL_SFR_S_Command.QUAKE_TYPE.ALL:
                    workObj = m_quakeAllObj ;
                    gameObjList.Add(workObj);
                    break;
                case AL_SFR_S_Command.QUAKE_TYPE.BG:
                    //背景
                    List<Hashtable> bgList = getObjList(SCREEN_TYPE.ACTIVE, "BG");
                    foreach (Hashtable hash in bgList) {
                        gameObjList.Add((GameObject)hash[AL_AdventureObjectManager.DATA]);
                    }
                    List<Hashtable> bgList_v2 = getObjList(SCREEN_TYPE.NON_ACTIVE, "BG");
                    foreach (Hashtable hash in bgList_v2)
                    {
                        gameObjList.Add((GameObject)hash[AL_AdventureObjectManager.DATA]);
                    }

                    break;
                case AL_SFR_S_Command.QUAKE_TYPE.WINDOW:
                    workObj = m_textWindowObj;
                    gameObjList.Add(workObj);
                    break;
            }
		return gameObjList ;
	}

	/// <summary>
	/// Applies a calculation of the given type to a named variable with an integer value, then
	/// advances. A non-integer value makes int.Parse throw.
	/// </summary>
	private void commandNumber( Hashtable data ) {

		String name = getName(data) ;
        AL_SFR_S_Command.CALC_TYPE type = (AL_SFR_S_Command.CALC_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type]];
        String valueWork = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.value]];
        int value = int.Parse(valueWork);

		m_variableManager.varNUMBER( name , type , value ) ;
		Delegate.nextCommand();
	}

	/// <summary>
	/// Compares a variable with an integer, jumping to label when true and advancing otherwise. A
	/// name that starts with obj: is read through AL_ObjectValueAnalyzer instead of the variable
	/// store; when that returns null, 0 is compared.
	/// </summary>
	private void commandCheckNumInt( Hashtable data ) {

		String name = getName(data) ;
		AL_SFR_S_Command.COMPARE_TYPE type = (AL_SFR_S_Command.COMPARE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type]];
		String valueWork = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.value]];
		int value = int.Parse(valueWork);
		
		int intValue = 0;
		String objValue = null;
		bool objFlg = false;
		if( name.StartsWith( "obj:" ) ) {
			objFlg = true ;
			objValue = AL_ObjectValueAnalyzer.getValue(name);
			if( objValue != null ) {
				intValue = int.Parse(objValue);
			}
		}
		bool ans ;
		if( objFlg ) {
			ans = m_variableManager.checkINT_INT(  intValue , type , value ) ;
		} else {
			ans = m_variableManager.checkNUM_INT( name , type , value ) ;
		}

		if( ans ) {
			String label = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.label]];
			Delegate.jumpCommandNumbar( null , label );
		} else {
			Delegate.nextCommand();
		}
	}

    /// <summary>
    /// Compares a variable with another given by value2, passed to the variable store as text. The
    /// script jumps on true and advances on false.
    /// </summary>
    private void commandCheckNumNum(Hashtable data) {

        string name = getName(data);
        AL_SFR_S_Command.COMPARE_TYPE type = (AL_SFR_S_Command.COMPARE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type]];
		string value2Work = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.value2]];

		bool ans = m_variableManager.checkNUM_NUM( name , type , value2Work ) ;
		if( ans ) {
			string label = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.label]];
			Delegate.jumpCommandNumbar( null , label );
		} else {
			Delegate.nextCommand();
		}
	}

	/// <summary>
	/// Runs the full-screen fade overlay of the shown screen. FADE_IN starts the overlay opaque
	/// (alpha 1) and ends clear, while FADE_OUT and BLACK_OUT start clear and end opaque. A color
	/// key replaces the RGB but never the start alpha. Time defaults to 30 ms, and the fade is one
	/// ALPHA process counted by createProcess.
	/// </summary>
	private void commandFade(Hashtable data ,bool isIn) {

		string name = FADE_ACTIVE ;
		if( m_nowScreenType == SCREEN_TYPE.NON_ACTIVE ) {
			name = FADE_NON_ACTIVE ;
		}
		// getObj searches both tables, so asking for ACTIVE still finds the NON_ACTIVE overlay by
		// its name.
		GameObject gameObj = getObj( SCREEN_TYPE.ACTIVE , LAYER_KEY[(int)LAYER_TYPE.FADE] , name ) ;
		AL_AdventureObj objCompo = gameObj.GetComponent<AL_AdventureObj>() ;
		
		Color color ;
		float alpha = 0 ;
		if( isIn ) {
			alpha = 1 ;
		} 
		color = new Color( objCompo.color.r ,objCompo.color.g ,objCompo.color.b , alpha ) ;
		
		if( checkKey(data , AL_SFR_S_Command.KEY.color )) {
			color = (Color)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.color]];
		}
		
		objCompo.color = new Color( color.r , color.g , color.b , alpha ) ;
		int fadeTime = DEFAULT_FADE_TIME ;
        if (checkKey(data, AL_SFR_S_Command.KEY.time))
        {
            string fadeTimeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time]];
            fadeTime = int.Parse(fadeTimeWork);

        }
		int waitTime = fadeTime ;
		if( checkKey(data , AL_SFR_S_Command.KEY.wait ) ) {
			string waitTimeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.wait]] ;
			waitTime = int.Parse(waitTimeWork) ;
		}
		
		if( isIn ) {
			objCompo.setEndAlpha( 0 );
		} else {
			objCompo.setEndAlpha( 1 );
		}
		
		objCompo.setDelegate( this );
		objCompo.setTime( fadeTime / (float)1000 ) ;
		setWait( objCompo , data ) ;
		objCompo.setRepeat( 1 ) ;
		objCompo.setProcessType( AL_AdventureProcessData.PROCESS_TYPE.ALPHA ) ;
		createProcess(objCompo) ;
	}

    /// <summary>
    /// With no wait, or a wait of 0, the device vibrates now if the sound manager's vibration flag
    /// is on, and the script advances. Otherwise a VIBRATION process with a delay of wait/1000 s
    /// runs on the vibration object.
    /// </summary>
    private void commandVibration(Hashtable data) {
        GameObject gameObj = getObj(SCREEN_TYPE.ACTIVE, LAYER_KEY[(int)LAYER_TYPE.FADE], VIBRATION_OBJ);
        AL_AdventureObj objCompo = gameObj.GetComponent<AL_AdventureObj>();

        int wait = 0;
        if (checkKey(data, AL_SFR_S_Command.KEY.wait))
        {
            string waitTimeWork = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.wait]];
            wait = int.Parse(waitTimeWork);
        }
        int time = 0;
        if (wait == 0)
        {
            if (AL_SoundManager.Instance.VibeFlg)
				UnityEngine.Handheld.Vibrate();
            nextCommand();
        }
        else {
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.VIBRATION);
            objCompo.setTime(time);
            objCompo.setWait(wait / (float)1000);
            objCompo.setDelegate(this);
            objCompo.setRepeat(1);
            createProcess(objCompo);
        }
    }



	/// <summary>
	/// Lets the loader clear its buttons, then destroys each button in the list. Index 0 is removed
	/// count times, so the list ends empty.
	/// </summary>
	public void deleteButton() {
        m_loader.deleteButton();
        int buttonCount = m_buttonList.Count;
        for (var i = 0; i < buttonCount; i++)
        {
            var obj = m_buttonList[0];
            m_buttonList.RemoveAt(0);
            Destroy(obj);
        }
	}

	/// <summary>
	/// closeMenu turns button hit tests back on and openMenu turns them off, so choices cannot be
	/// pressed while a menu is open.
	/// </summary>
	public void closeMenu() {
        setButtonHitTest(true);
    }

    public void openMenu() {
        setButtonHitTest(false);
    }

    private void setButtonHitTest(bool flg)
    {
        int buttonCount = m_buttonList.Count;

        for (var i = 0; i < buttonCount; i++)
        {
            GameObject gameObj = m_buttonList[i];
            gameObj.GetComponent<AL_AdventureButton>().setHitTest(flg);
        }
    }

    /// <summary>
    /// Overload that takes a LAYER_TYPE and maps it to the layer key.
    /// </summary>
    private void removeObject(SCREEN_TYPE screenType , LAYER_TYPE deleteLayer , string name ) {
		String layerName = LAYER_KEY[(int)deleteLayer] ;
		removeObject(screenType , layerName , name ) ;
	}

    /// <summary>
    /// Removes the first entry named name from the layer list of each table, so at most one entry
    /// per table goes. screenType plays no part in the search.
    /// </summary>
    private void removeObject(SCREEN_TYPE screenType, string layerKey , string name)
    {
        for (var j = 0; j < 2; j++)
        {
			Hashtable hash = m_hashArray[j] ;

			List<System.Collections.Hashtable> hashList = (List<System.Collections.Hashtable>)hash[layerKey];
			
			int findIndex = 0 ;
			Boolean isFindFlg = false ;
			foreach( Hashtable tmpHash in hashList ) {
				String tmpKey = (String)tmpHash[KEY] ;
				if( tmpKey.CompareTo(name) == 0 ) {
					isFindFlg = true ;
					break ;
				}
				findIndex++ ;
			}
			if( isFindFlg ) {
				hashList.RemoveAt( findIndex ) ;
			}
		}
	}

    /// <summary>
    /// Registers obj under key in a layer. The logical screen is mapped to a table index and stored
    /// on the object together with the layer key. The entry is inserted before the first stored
    /// entry with a lower priority, so [50, 30, 10] plus a new 30 becomes [50, 30, new 30, 10]. Z
    /// is not touched here; callers follow with reSetObjects.
    /// </summary>
    private void setObject(AL_AdventureObjectManager.SCREEN_TYPE screenType, string layerName, string key, GameObject obj, int priority)
    {
        AL_AdventureObj objCompo = obj.GetComponent<AL_AdventureObj>();
        objCompo.LayerKey = layerName;
        screenType = getScreenType(screenType);
        objCompo.ScreenType = screenType;
        Hashtable hash = m_hashArray[(int)screenType];

        List<System.Collections.Hashtable> hashList = (List<System.Collections.Hashtable>)hash[layerName];

        Hashtable addHash = new Hashtable();
        addHash.Add(KEY, key);
        addHash.Add(DATA, obj);

		int insertIndex = 0 ;
        foreach (Hashtable storeHash in hashList)
        {
            GameObject storeObj = (GameObject)storeHash[DATA];
            AL_AdventureObj storeObjCompo = storeObj.GetComponent<AL_AdventureObj>();
            int storePriority = storeObjCompo.getPriority();
            if (priority > storePriority)
            {
                break;
            }
            insertIndex++;
        }
		hashList.Insert( insertIndex , addHash );
	}

    /// <summary>
    /// Turns a command's screen choice into a table index. While m_nowScreenType is NON_ACTIVE,
    /// ACTIVE maps to table 1 and NON_ACTIVE to table 0; otherwise the value passes through
    /// unchanged.
    /// </summary>
    private AL_AdventureObjectManager.SCREEN_TYPE getScreenType(AL_AdventureObjectManager.SCREEN_TYPE screenType)
    {
        AL_AdventureObjectManager.SCREEN_TYPE objScreenType = screenType;
        if (m_nowScreenType == SCREEN_TYPE.NON_ACTIVE)
        {
            if (screenType == SCREEN_TYPE.ACTIVE)
            {
                objScreenType = SCREEN_TYPE.NON_ACTIVE;
            }
            else
            {
                objScreenType = SCREEN_TYPE.ACTIVE;
            }
        }
        return objScreenType;
    }

    /// <summary>
    /// Stores the text window used as the WINDOW quake target.
    /// </summary>
    public void setTextView(GameObject textViewObj) {
        m_textWindowObj = textViewObj;
    }

    public void setParent( GameObject obj ) {
        m_multiScreenManager.setParent(obj);
    }

    /// <summary>
    /// Same lookup as checkObj.
    /// </summary>
    private GameObject getObj( SCREEN_TYPE screenType , string layerName , string key) {
        GameObject gameObj = checkObj( screenType , layerName , key) ;
        return gameObj ;
    }

    /// <summary>
    /// Finds an object by name in one layer and returns the first match, or null. It searches table
    /// 0, then table 1, whatever screen is passed.
    /// </summary>
    private GameObject checkObj( SCREEN_TYPE screen, string layerName , string key) {
        SCREEN_TYPE screenType = getScreenType(screen);
		for( var i = 0 ; i < 2 ; i++ ) {
			Hashtable hash = m_hashArray[i] ;
			List<System.Collections.Hashtable> hashList = (List<System.Collections.Hashtable>)hash[layerName] ;

			foreach( Hashtable tmpHash in hashList ) {
				String tmpKey = (String)tmpHash[KEY] ;
				if( tmpKey.CompareTo(key) == 0 ) {
					return (GameObject)tmpHash[DATA] ;
				}
			}
		}
		return null ;
	}

	/// <summary>
	/// Empties one layer list of a table, indexed directly by screenType without mapping; the
	/// objects themselves are not destroyed.
	/// </summary>
	private void releaseList( SCREEN_TYPE screenType ,string layerName) {
        Hashtable hash = m_hashArray[(int)screenType];
        List<System.Collections.Hashtable> hashList = (List<System.Collections.Hashtable>)hash[layerName];
        hashList.Clear();
    }

    /// <summary>
    /// All entries of every layer, table 0 first, then table 1.
    /// </summary>
    private List<Hashtable> getObjList() {
        List<Hashtable> mergeList = new List<Hashtable>();
        List<Hashtable> activeList = getObjList(SCREEN_TYPE.ACTIVE);
        mergeList.AddRange(activeList);
        List<Hashtable> nonActiveList = getObjList(SCREEN_TYPE.NON_ACTIVE);
        mergeList.AddRange(nonActiveList);
        return mergeList;
    }

    /// <summary>
    /// All layers of one table, in LAYER_KEY order up to the null terminator.
    /// </summary>
    private List<System.Collections.Hashtable> getObjList(SCREEN_TYPE screenType) {
        List<Hashtable> hashList = new List<Hashtable>();
		for( var i = 0 ; LAYER_KEY[i] != null ; i++ ) {
			List<Hashtable> layerList = getObjList(screenType , LAYER_KEY[i] ) ;
            hashList.AddRange(layerList);
		}
        return hashList ;
	}
    /// <summary>
    /// Returns the registry's own list, so a caller that changes it changes the registry.
    /// screenType is used directly as the table index.
    /// </summary>
    private List<System.Collections.Hashtable> getObjList(SCREEN_TYPE screenType, string layerName) {
        Hashtable hash = m_hashArray[(int)screenType];
        return (List<System.Collections.Hashtable>)hash[layerName];
	}


    /// <summary>
    /// Collects the Live2D objects in the CHARACTER layer of both tables.
    /// </summary>
    public List<GameObject> getLive2DList() {
        List<GameObject> ret = new List<GameObject>();
        List<Hashtable> activeHashList = getObjList(SCREEN_TYPE.ACTIVE ,LAYER_KEY[(int)LAYER_TYPE.CHARACTER]) ;
        List<Hashtable> nonActiveHashList = getObjList(SCREEN_TYPE.NON_ACTIVE, LAYER_KEY[(int)LAYER_TYPE.CHARACTER]);
        List<Hashtable> hashList = new List<Hashtable>(activeHashList);
        hashList.AddRange(nonActiveHashList);

        foreach (Hashtable hash in hashList) {
			if (((GameObject)hash[DATA]).GetComponent<AL_AdventureObj>().Type == AL_AdventureObj.OBJ_TYPE.LIVE2D)
			{
				ret.Add((GameObject)hash[DATA]);
			}
		}
		return ret ;
	}

	/**
	 * セーブするようにListを作成
	 */
	public List<System.Collections.Hashtable> getSaveObjList() {
		// Collects entries for saving: BACK_OBJ, BG, CHARACTER, FRONT_OBJ and STILL of table 0,
		// then the same layers of table 1. The FADE, TEXT and UI layers, which hold the helper
		// objects, are left out.
		List<System.Collections.Hashtable> ret = new List<System.Collections.Hashtable>() ;

		ret.AddRange( getObjList( SCREEN_TYPE.ACTIVE ,LAYER_KEY[(int)LAYER_TYPE.BACK_OBJ]) ) ;
		ret.AddRange( getObjList( SCREEN_TYPE.ACTIVE ,LAYER_KEY[(int)LAYER_TYPE.BG]) ) ;
		ret.AddRange( getObjList( SCREEN_TYPE.ACTIVE ,LAYER_KEY[(int)LAYER_TYPE.CHARACTER]) ) ;
		ret.AddRange( getObjList( SCREEN_TYPE.ACTIVE ,LAYER_KEY[(int)LAYER_TYPE.FRONT_OBJ]) ) ;
		ret.AddRange( getObjList( SCREEN_TYPE.ACTIVE ,LAYER_KEY[(int)LAYER_TYPE.STILL]) ) ;

		ret.AddRange(getObjList(SCREEN_TYPE.NON_ACTIVE, LAYER_KEY[(int)LAYER_TYPE.BACK_OBJ]));
		ret.AddRange(getObjList(SCREEN_TYPE.NON_ACTIVE, LAYER_KEY[(int)LAYER_TYPE.BG]));
		ret.AddRange(getObjList(SCREEN_TYPE.NON_ACTIVE, LAYER_KEY[(int)LAYER_TYPE.CHARACTER]));
		ret.AddRange(getObjList(SCREEN_TYPE.NON_ACTIVE, LAYER_KEY[(int)LAYER_TYPE.FRONT_OBJ]));
		ret.AddRange(getObjList(SCREEN_TYPE.NON_ACTIVE, LAYER_KEY[(int)LAYER_TYPE.STILL]));
		return ret;
	}

    /// <summary>
    /// Returns the live button list itself.
    /// </summary>
    public List<GameObject> getButtonObjList() {
        return m_buttonList;
    }

    /// <summary>
    /// Rebuilds Z and screen placement for every layer.
    /// </summary>
    public void reSetObjects() {
        reSetObjects((string)null);
    }

    /// <summary>
    /// Walks each table and each layer (or only layerName) in list order. An entry's Z is the layer
    /// start minus its position: CHARA steps by 10, CHARA_PARTS keep their Z but still use up a
    /// position, and everything else steps by 1. An object not yet on a screen is attached to the
    /// active screen when its table is the shown one, and to the other screen otherwise.
    /// </summary>
    public void reSetObjects(string layerName)
    {
        for (var j = 0; j < 2; j++)
        {
            Hashtable hash = m_hashArray[j];

            for (var i = 0; LAYER_KEY[i] != null; i++)
            {

                if (layerName != null && layerName != LAYER_KEY[i])
                {
                    continue;
                }

                List<System.Collections.Hashtable> hashList = (List<System.Collections.Hashtable>)hash[LAYER_KEY[i]];

                int workDepth = 0;
                foreach (Hashtable tmpHash in hashList)
                {
                    GameObject obj = (GameObject)tmpHash[DATA];

                    AL_AdventureObj objCompo = obj.GetComponent<AL_AdventureObj>();

                    AL_AdventureObj.OBJ_TYPE type = objCompo.Type;
                    if (type == AL_AdventureObj.OBJ_TYPE.CHARA)
                    {
                        objCompo.setPosZ(DEPTH_INDEX_START_TABLE[i] - (workDepth * 10));
                    }else if( type == AL_AdventureObj.OBJ_TYPE.CHARA_PARTS) {
                    }
                    else
                    {
                        objCompo.setPosZ(DEPTH_INDEX_START_TABLE[i] - workDepth);
                    }
                    if (m_multiScreenManager.isInScreen(obj) == false)
                    {
                        if (j == (int)m_nowScreenType)
                        {
                            m_multiScreenManager.setActiveScreen(obj);
                        }
                        else
                        {
                            m_multiScreenManager.setNonActiveScreen(obj);
                        }
                    }
                    workDepth++;
                }
            }
        }
    }

    /// <summary>
    /// Sets the object's duration in seconds from time (ms) and reports whether the command
    /// animates. A missing key or "0" gives 0 and false; "750" gives 0.75 s and true. On false,
    /// callers advance at once instead of starting a process.
    /// </summary>
    private bool setTime(AL_AdventureObj objCompo ,Hashtable data) {
		string workTime = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time]];
		if( workTime == null ) {
			objCompo.setTime(0);
			return false ;
		} 
		int time = int.Parse(workTime) ;
		if( time == 0 ) {
			objCompo.setTime(0);
			return false ;
		}
		objCompo.setTime(time / (float)1000) ;
		return true ;
	}

    /// <summary>
    /// Sets the delay before the process: wait in ms becomes seconds, so "200" gives 0.2. Without
    /// wait, it is float.MinValue when time is given and 0 otherwise.
    /// </summary>
    private void setWait( AL_AdventureObj objCompo ,Hashtable data ) {
		int time = 0 ;
		//シナリオ制御時は待ち時間がないと次に進まないので注意
		if( data.ContainsKey( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.wait]) == false ) {
			if( data.ContainsKey( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.time]) ) {
				objCompo.setWait(float.MinValue);
			} else {
				objCompo.setWait(0) ;
			}
			return ;
		}
		String workTime = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.wait]] ;
		time = int.Parse(workTime) ;
		objCompo.setWait(time / (float)1000) ;
	}

    /// <summary>
    /// A start position from posX or posY moves the object now and uses overrideProcessType, while
    /// the end setters below use setProcessType.
    /// </summary>
    private void setStartX(AL_AdventureObj objCompo, Hashtable data)  {
        if (checkKey(data, AL_SFR_S_Command.KEY.posX)) {
            String workPos = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.posX]];
            int pos = int.Parse(workPos);
            objCompo.setPosX(pos);
            objCompo.overrideProcessType(AL_AdventureProcessData.PROCESS_TYPE.MOVE );
		}
	}

    private void setStartY(AL_AdventureObj objCompo, Hashtable data)
    {
        if (checkKey(data, AL_SFR_S_Command.KEY.posY))
        {
            String workPos = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.posY]];
            int pos = int.Parse(workPos);
            objCompo.setPosY(pos);
            objCompo.overrideProcessType(AL_AdventureProcessData.PROCESS_TYPE.MOVE);
        }
    }

    /// <summary>
    /// Without endX, the no-argument setEndPosX is called; with it, MOVE is added to the process
    /// types. setEndY works the same way.
    /// </summary>
    private void setEndX(AL_AdventureObj objCompo, Hashtable data) {
        if (checkKey(data, AL_SFR_S_Command.KEY.endX)) {
            string workPos = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endX]];
			int pos = int.Parse(workPos);
			objCompo.setEndPosX(pos) ;
            objCompo.setProcessType( AL_AdventureProcessData.PROCESS_TYPE.MOVE );
		} else {
			objCompo.setEndPosX();
		}
	}

	private void setEndY(AL_AdventureObj objCompo, Hashtable data)
    {
        if (checkKey(data, AL_SFR_S_Command.KEY.endY))
        {
            string workPos = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endY]];
			int pos = int.Parse(workPos);
			objCompo.setEndPosY(pos) ;
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.MOVE);
		} else {
			objCompo.setEndPosY() ;
		}
	}

	/// <summary>
	/// scale, alpha and endAlpha are read by the indexer, so a missing key gives null and nothing
	/// changes. Decimals are parsed with the invariant culture, so "0.5" parses the same on any
	/// device locale.
	/// </summary>
	private void setScale(AL_AdventureObj objCompo, Hashtable data) {

		String scaleStr = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.scale]] ;
		if( scaleStr == null ) {
			return ;
		}
		float scale = float.Parse(scaleStr , System.Globalization.CultureInfo.InvariantCulture) ;
		objCompo.setScale(scale) ;
		objCompo.overrideProcessType( AL_AdventureProcessData.PROCESS_TYPE.SCALE ) ;
	}

    /// <summary>
    /// With endScale, SCALE is added and the end scale set; without it, the no-argument setEndScale
    /// is called.
    /// </summary>
    private void setEndScale(AL_AdventureObj objCompo, Hashtable data) {
        if (checkKey(data, AL_SFR_S_Command.KEY.endScale)) {
            String workScale = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endScale]];
            float scale = float.Parse(workScale, System.Globalization.CultureInfo.InvariantCulture);
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.SCALE);
            objCompo.setEndScale(scale);
		} else {
			objCompo.setEndScale();
		}
	}

    /// <summary>
    /// reverse and endReverse are bool entries, applied only when present; only the
    /// sprite-character paths call these.
    /// </summary>
    private void setReverse(AL_AdventureObj objCompo, Hashtable data) {
        if (checkKey(data, AL_SFR_S_Command.KEY.reverse))
        {
            bool flg = (bool)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.reverse]];
            objCompo.setReverse(flg);
        }
    }

    private void setEndReverse(AL_AdventureObj objCompo, Hashtable data) {
        if (checkKey(data, AL_SFR_S_Command.KEY.endReverse))
        {
            bool flg = (bool)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endReverse]];
            objCompo.setEndReverse(flg);
        }
    }

    private void setAlpha(AL_AdventureObj objCompo, Hashtable data) {
		String alphaStr = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.alpha]] ;
		if( alphaStr == null ) {
			return ;
		}
		float alpha = float.Parse(alphaStr, System.Globalization.CultureInfo.InvariantCulture) ;
		objCompo.setAlpha(alpha) ;
		objCompo.overrideProcessType( AL_AdventureProcessData.PROCESS_TYPE.ALPHA )  ;
	}

    private void setEndAlpha(AL_AdventureObj objCompo, Hashtable data) {
		
		String alphaStr = (String)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endAlpha]] ;
		if( alphaStr == null ) {
			return ;
		}
		float alpha = float.Parse(alphaStr, System.Globalization.CultureInfo.InvariantCulture) ;
		objCompo.setEndAlpha(alpha) ;
		objCompo.setProcessType( AL_AdventureProcessData.PROCESS_TYPE.ALPHA ) ;
	}

    /// <summary>
    /// Always hands the array to the object, so a command without posArray passes null; MOVE is
    /// added only when an array is given.
    /// </summary>
    private void setPosArray(AL_AdventureObj objCompo, Hashtable data) {
		List<Vector2> posArray = (List<Vector2>)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.posArray]] ;
		objCompo.setPosArray(posArray) ;
		if( posArray == null ) {
			return ;
		}
		objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.MOVE );
	}

    /// <summary>
    /// curveFlg is a bool entry and is reset to false when absent.
    /// </summary>
    private void setCurve(AL_AdventureObj objCompo, Hashtable data) {
        bool curveFlg = false;
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.curveFlg]))
        {
            curveFlg = (bool)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.curveFlg]];
        }
        objCompo.setCurve(curveFlg);
    }

    /// <summary>
    /// The underscore-keyed arrays run last in commonSetting, after setPosArray and setStatusArray,
    /// so their values are set on top of those.
    /// </summary>
    private void set_PosArray(AL_AdventureObj objCompo , System.Collections.Hashtable data) {
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY._posArray]))
        {
            List<Vector2> posArray = (List<Vector2>)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY._posArray]];
            objCompo.setPosArray(posArray);
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.MOVE);
        }
    }
    private void set_AlphaArray(AL_AdventureObj objCompo , System.Collections.Hashtable data) {
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY._alphaArray]))
        {
            List<Vector2> posArray = (List<Vector2>)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY._alphaArray]];
            List<float> alphaArray = arrayConvertVector2toFloat(posArray);
            objCompo.setAlphaArray(alphaArray);
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.ALPHA);
        }
    }
    private void set_ScaleArray(AL_AdventureObj objCompo, System.Collections.Hashtable data)
    {
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY._scaleArray]))
        {
            List<Vector2> posArray = (List<Vector2>)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY._scaleArray]];
            List<float> alphaArray = arrayConvertVector2toFloat(posArray);
            objCompo.setScaleArray(alphaArray);
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.SCALE);
        }
    }

    /// <summary>
    /// Keeps only x from each Vector2: [(0.5,0),(1,0)] becomes [0.5, 1].
    /// </summary>
    private List<float> arrayConvertVector2toFloat(List<Vector2> vec2List) {
        List<float> retList = new List<float>();
        foreach (Vector2 alpha in vec2List) {
            retList.Add(alpha.x);
        }
        return retList;
    }

    /// <summary>
    /// Reads a nested table with pos, alpha and scale lists and sets all three, adding MOVE, ALPHA
    /// and SCALE. All three entries are cast directly from the table.
    /// </summary>
    private void setStatusArray(AL_AdventureObj objCompo, System.Collections.Hashtable data)
    {
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.statusArray]))
        {
            System.Collections.Hashtable statusArray = (System.Collections.Hashtable)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.statusArray]] ;
            
            List<Vector2> posList = (List<Vector2>)statusArray["pos"];
            objCompo.setPosArray(posList);
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.MOVE);

            List<float> alphaList = (List<float>)statusArray["alpha"];
            objCompo.setAlphaArray(alphaList);
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.ALPHA);

            List<float> scaleList = (List<float>)statusArray["scale"];
            objCompo.setScaleArray(scaleList);
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.SCALE);
        }
    }

    /// <summary>
    /// repeat defaults to 1 when the key is absent.
    /// </summary>
    private void setRepeat(AL_AdventureObj objCompo, Hashtable data) {
        String workRepeat = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.repeat]];
        int repeat = 1;
        if (workRepeat != null)
        {
            repeat = int.Parse(workRepeat);
        }
        objCompo.setRepeat(repeat);
    }

    /// <summary>
    /// RESTART when absent; repeatType is stored as an int.
    /// </summary>
    private void setRepeatType(AL_AdventureObj objCompo, Hashtable data)
    {
        AL_SFR_S_Command.REPEAT_TYPE repeatType = AL_SFR_S_Command.REPEAT_TYPE.RESTART;
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.repeatType]))
        {
            repeatType = (AL_SFR_S_Command.REPEAT_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.repeatType]];
        }
        objCompo.setRepeatType(repeatType);
    }

    /// <summary>
    /// The anchors are set only when their key is present; otherwise the object keeps its current
    /// anchor.
    /// </summary>
    private void setAnchorX(AL_AdventureObj objCompo, Hashtable data) {
        int workX = 0;
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.anchorX]))
        {
            string anchorXStr = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.anchorX]];
            workX = int.Parse(anchorXStr);
            objCompo.setAnchorX(workX);
        }
    }

    private void setAnchorY(AL_AdventureObj objCompo, Hashtable data) {
        int workY = 0;
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.anchorY]))
        {
            string anchorYStr = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.anchorY]];
            workY = int.Parse(anchorYStr);
            objCompo.setAnchorY(workY);
        }
	}

    /// <summary>
    /// Places the object in a slot: x = spacePos[slot] − width/2, using the scaled width, or the
    /// raw width for Live2D. For example, a scaled width of 300 in slot 1 gives 360 − 150 = 210.
    /// </summary>
    private void setSpace( AL_AdventureObj objCompo ,Hashtable data ) {
		if( data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.pos]) ) {
			AL_SFR_S_Command.SPACE_TYPE spaceType = (AL_SFR_S_Command.SPACE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.pos]] ;
			float objScale = objCompo.getScaleSize().x;
			if (objCompo.Type == AL_AdventureObj.OBJ_TYPE.LIVE2D){
				objScale = objCompo.getSize().x;
			}
			float pos = spacePos[(int)spaceType] - (objScale/2) ;
			objCompo.setPosX(pos) ;
		}
	}

    /// <summary>
    /// End slot for a move. The width is size × endScale (default 1), or the raw width for Live2D,
    /// so width 400, endScale "0.5" and slot 2 give 520 − 100 = 420. MOVE is added.
    /// </summary>
    private void setEndSpace(AL_AdventureObj objCompo, Hashtable data) {
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endPos]))
        {
            AL_SFR_S_Command.SPACE_TYPE spaceType = (AL_SFR_S_Command.SPACE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endPos]];
            float endScale = 1f;
            if (checkKey(data, AL_SFR_S_Command.KEY.endScale))
            {
                string endScaleStr = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.endScale]];
                endScale = float.Parse(endScaleStr, System.Globalization.CultureInfo.InvariantCulture);
            }
            
            float objScale = objCompo.getSize().x * endScale;
			if (objCompo.Type == AL_AdventureObj.OBJ_TYPE.LIVE2D){
				objScale = objCompo.getSize().x;
			}
			float pos = spacePos[(int)spaceType] - (objScale/2) ;
			objCompo.setEndPosX(pos) ;
            objCompo.setProcessType(AL_AdventureProcessData.PROCESS_TYPE.MOVE);
        }
    }

    /// <summary>
    /// Default factor 1: images use the script priority unchanged.
    /// </summary>
    private int setPriority(AL_AdventureObj objCompo, Hashtable data)
    {
        return setPriority(objCompo, data, 1);
    }

    /// <summary>
    /// Stores priority (default 10) times work on the object and returns it for registration.
    /// Characters pass 5, so "3" gives 15 and no key gives 50.
    /// </summary>
    private int setPriority(AL_AdventureObj objCompo, Hashtable data, int work) {
        int priority = 10;

        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.priority]))
        {
            string ans = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.priority]];
            priority = int.Parse(ans);
        }
        objCompo.setPriority(priority * work);
        return priority * work;
    }

	/// <summary>
	/// ease is an int cast to EASE_TYPE, and NONE when absent.
	/// </summary>
	private void setEaseType(AL_AdventureObj objCompo, Hashtable data) {
		AL_SFR_S_Command.EASE_TYPE type = AL_SFR_S_Command.EASE_TYPE.NONE ;
		if( data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.ease]) ) { 
			type =  (AL_SFR_S_Command.EASE_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.ease]];
		}
		objCompo.setEaseType(type) ;
	}
	
	/// <summary>
	/// power defaults to 1, and values at or below 0 also become 1.
	/// </summary>
	private void setEasePower(AL_AdventureObj objCompo, Hashtable data) {
		int power = 1 ;
		if( data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.power]) ) { 
			string work = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.power]] ;
			power = int.Parse(work);
			if( power <= 0) {
				power = 1 ;
			}
		}
		objCompo.setEasePower(power) ;
	}
	
	/// <summary>
	/// Only reads the layer and sets nothing on the object. The value is cast straight to
	/// LAYER_TYPE, and commandImage uses it as a LAYER_KEY index.
	/// </summary>
	private LAYER_TYPE setLayer( AL_AdventureObj objCompo ,Hashtable data ) {
		LAYER_TYPE layerType = LAYER_TYPE.FRONT_OBJ ;
		if( data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.layer]) ) {
			layerType =  (LAYER_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.layer]];
		}
		return layerType ;
	}

    /// <summary>
    /// Applies a face when the command has a face key. The figure package of the character's file
    /// supplies pattern.json, whose face entry may hold eyeData and mouthData. Each present part is
    /// built with a priority two below the character and type CHARA_PARTS. It replaces the capture
    /// object's part of the same name and is handed to the capture object through setParent. A
    /// missing pattern file or face name leaves the face unchanged.
    /// </summary>
    private void setFace(AL_AdventureCharacter objCompo, Hashtable data ,GameObject renderTargetObj) {
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.face]))
        {
            string objName = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.name]];
            string charaID = ((AL_AdventureCharacter)objCompo).Filename ;

            string path = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.figure, charaID);
            Hashtable faceData = AL_AdventureResourceLoadManager.loadHashtable(path + "/pattern.json");
            if (faceData == null) {
                return;
            }
            string faceStr = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.face]];

            SCREEN_TYPE screenType = getScreenType(data);

            if (faceData.ContainsKey(faceStr) ==false  ) {
                return;
            }
            Hashtable hash = (Hashtable)faceData[faceStr] ;
            if (AL_json.ContainsKey(hash , "eyeData" , false ) )
            {
                GameObject tmpEye = createFaceParts(objCompo, faceData, charaID, objName, faceStr, "eyeData") ;
                tmpEye.GetComponent<AL_AdventureObj>().setPriority(objCompo.getPriority()-2);
                tmpEye.GetComponent<AL_AdventureObj>().Type = AL_AdventureObj.OBJ_TYPE.CHARA_PARTS;
                renderTargetObj.GetComponent<AL_CaptureObj>().deleteObj("eyeData");
                renderTargetObj.GetComponent<AL_CaptureObj>().setParent(tmpEye);
            }
            if (AL_json.ContainsKey(hash , "mouthData" , false ) )
            {
                GameObject tmpMouth = createFaceParts(objCompo, faceData, charaID, objName, faceStr, "mouthData");
                tmpMouth.GetComponent<AL_AdventureObj>().setPriority(objCompo.getPriority()-2);
                tmpMouth.GetComponent<AL_AdventureObj>().Type = AL_AdventureObj.OBJ_TYPE.CHARA_PARTS;
                renderTargetObj.GetComponent<AL_CaptureObj>().deleteObj("mouthData");
                renderTargetObj.GetComponent<AL_CaptureObj>().setParent(tmpMouth);
            }
        }
    }

    /// <summary>
    /// Builds one face part as an animated sprite from the part table's UvDetail, positioned at its
    /// posX and posY. Eyes are stored as EyeObj and keep playing. The mouth becomes MouthObj and is
    /// stopped at once, leaving characterMouthAction to start it. The face name is then recorded on
    /// the character.
    /// </summary>
    private GameObject createFaceParts(AL_AdventureCharacter objCompo ,Hashtable json , string charaID , string nameKey , string faceStr , string partsName) {
        Hashtable partsTable = (Hashtable)((Hashtable)json[faceStr])[partsName];
        GameObject tmpPartsObject = AL_AdventureResourceLoadManager.loadSpriteAnime(partsTable, "UvDetail", charaID, AL_Global.PackageType.figure, true);
        tmpPartsObject.name = partsName;
        AL_AdventureObj tmpPartsComponent = tmpPartsObject.GetComponent<AL_AdventureObj>();
        tmpPartsComponent.init();
        AL_UISpriteAnime tmpAnime = tmpPartsObject.GetComponent<AL_UISpriteAnime>();
        tmpAnime.play();
        int posX = (int)partsTable["posX"];
        int posY = (int)partsTable["posY"];
        tmpPartsComponent.setPos(posX, posY);

        if (partsName.CompareTo("eyeData") == 0)
        {
            objCompo.EyeObj = tmpPartsObject ;
        }
        else {
            objCompo.MouthObj = tmpPartsObject ;
            tmpAnime.stop(0);
        }
        objCompo.setFace(faceStr);
        return tmpPartsObject;
	}

    /// <summary>
    /// Sets and plays a new idle motion from the live2d_motion package, and records it as
    /// LastMotion and LastMotionKey. compo must be an AL_AdventureLive2D with a Live2DModelObject
    /// child.
    /// </summary>
    private void setNeutral(AL_AdventureObj compo, Hashtable data) {
        if (checkKey(data, AL_SFR_S_Command.KEY.neutral))
        {
            string motkey = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.neutral]];
            GameObject gameObj = compo.gameObject;
            GameObject live2d = gameObj.transform.FindChild("Live2DModelObject").gameObject;
            AL_LAppModelWrapperBase baseObj = live2d.GetComponent<AL_LAppModelWrapperBase>();

            string path = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.live2d_motion, motkey);
            baseObj.setIdleMotion(path + "/motion.mtn");
            baseObj.playIdleMotion();

            var live2dCompo = (AL_AdventureLive2D)compo;
            live2dCompo.LastMotion = path + "/motion.mtn";
            live2dCompo.LastMotionKey = motkey;
        }
    }

    /// <summary>
    /// Plays a one-off motion; the index is stored only when playMotion does not return -1.
    /// </summary>
    private void setAction(AL_AdventureObj compo, Hashtable data)
    {
        if (checkKey(data, AL_SFR_S_Command.KEY.action))
        {
            string actionkey = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.action]];
            GameObject gameObj = compo.gameObject;
            GameObject live2d = gameObj.transform.FindChild("Live2DModelObject").gameObject;
            AL_LAppModelWrapperBase baseObj = live2d.GetComponent<AL_LAppModelWrapperBase>();

            string path = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.live2d_motion, actionkey);
            int index = baseObj.playMotion(path + "/motion.mtn");
            if (index != -1) {
                baseObj.NowActionIndex = index;
            }
        }
    }

    /// <summary>
    /// Plays a mouth motion from the live2d_motion package on the model child.
    /// </summary>
    private void setMouth(AL_AdventureObj compo, Hashtable data)
    {
        if (checkKey(data, AL_SFR_S_Command.KEY.mouth))
        {
            string mouthkey = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.mouth]];
            GameObject gameObj = compo.gameObject;
            GameObject live2d = gameObj.transform.FindChild("Live2DModelObject").gameObject;
            AL_LAppModelWrapperBase baseObj = live2d.GetComponent<AL_LAppModelWrapperBase>();

            string path = AL_AdventureResourceLoadManager.createPath(AL_Global.PackageType.live2d_motion, mouthkey);
            baseObj.playMouthMotion(path + "/motion.mtn");
        }
    }

    private void setMouseAction(AL_AdventureObj compo, Hashtable data)
    {
    }

    /// <summary>
    /// Applies the settings shared by all visual commands. clearProcessType runs first so process
    /// types from the previous command do not carry over; each setter below may then add or
    /// override one. The movie alphas are reset to 1, and the underscore arrays are applied last.
    /// </summary>
    private void commonSetting(AL_AdventureObj compo ,Hashtable data) {

		compo.clearProcessType();
		setWait(compo , data) ;
		setStartX(compo , data) ;
		setStartY(compo , data) ;
		setEndX(compo , data) ;
		setEndY(compo , data) ;
		setScale(compo , data) ;
		setEndScale(compo , data) ;
		setAlpha(compo , data) ;
		setEndAlpha(compo , data) ;
		setPosArray(compo , data) ;
		setRepeat(compo , data) ;
        setRepeatType(compo, data);
        setCurve(compo, data);
		setAnchorX(compo , data) ;
		setAnchorY(compo , data) ;
		setEaseType(compo , data) ;
		setEasePower(compo , data) ;
        setStatusArray(compo, data);
        compo.CommandType = getCommandType(data);
		compo.StartAlphaMovie = 1f;
		compo.EndAlphaMovie = 1f;
		compo.NameKey = getName(data) ;

        set_PosArray(compo ,data);
        set_AlphaArray(compo, data);
        set_ScaleArray(compo , data);
	}

    /// <summary>
    /// Returns the name key, or NO_NAME_OBJ when the command has none.
    /// </summary>
    private string getName(Hashtable data) {
        string name = NO_NAME_OBJ;
        if (checkKey(data, AL_SFR_S_Command.KEY.name))
        {
            name = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.name]];
        }
        return name;
    }

    /// <summary>
    /// COMMAND_TYPE is stored as an int and cast to the command table.
    /// </summary>
    private AL_SFR_S_Command.TABLE getCommandType(Hashtable data) {
        AL_SFR_S_Command.TABLE ret = (AL_SFR_S_Command.TABLE)(int)data["COMMAND_TYPE"];
        return ret;
    }

    /// <summary>
    /// Creates the two full-screen overlays, 720×1280, black with alpha 0: one in table 0 under
    /// FADE_ACTIVE and one in table 1 under FADE_NON_ACTIVE. Z and screen placement are then set
    /// for the FADE layer.
    /// </summary>
    private void createFadeObject() {
        var obj = AL_AdventureResourceLoadManager.sLoadSpriteLocal(
                            "ADV_UI/dummy_",
                            new Rect(0, 0, 1, 1));
        AL_AdventureObj objComponent = obj.GetComponent<AL_AdventureObj>();
        objComponent.init();
        obj.transform.localScale = new Vector3(720f, 1280f);
        objComponent.setSize(720, 1280);

        obj.name = FADE_ACTIVE;
        setObject(SCREEN_TYPE.ACTIVE, LAYER_KEY[(int)LAYER_TYPE.FADE]
                        , FADE_ACTIVE
                        , obj
                        , 10);

        objComponent.color = new Color(0, 0, 0, 0);

        objComponent.setAlpha(0f);

        var obj2 = AL_AdventureResourceLoadManager.sLoadSpriteLocal(
                            "ADV_UI/dummy_",
                            new Rect(0, 0, 1, 1));
        objComponent = obj2.GetComponent<AL_AdventureObj>();
        objComponent.init();
        obj2.transform.localScale = new Vector3(720f, 1280f);
        objComponent.setSize(720, 1280);

        obj2.name = FADE_NON_ACTIVE;
        setObject(SCREEN_TYPE.NON_ACTIVE, LAYER_KEY[(int)LAYER_TYPE.FADE]
                        , FADE_NON_ACTIVE
                        , obj2
                        , 10);
        reSetObjects(LAYER_KEY[(int)LAYER_TYPE.FADE]);

        objComponent.color = new Color(0, 0, 0, 0);
        objComponent.setAlpha(0f);

    }

	/// <summary>
	/// Counts the process before starting it, so endProcess advances only after every started
	/// process has ended.
	/// </summary>
	private void createProcess(AL_AdventureObj compo) {
        addProcessCount();
        compo.createProcess();
	}



    private void addProcessCount() {
        m_nowProcessCnt++;
    }

    /// <summary>
    /// True when the command table holds the key's name; the value may still be null.
    /// </summary>
    private bool checkKey(Hashtable data ,AL_SFR_S_Command.KEY key) {
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)key])) {
            return true;
        }
        return false;
    }

	public Hashtable getVariable() {
		return m_variableManager.getValue() ;
	}

	public int getVariable( string key ) {
		return m_variableManager.getValue(key) ;
	}

	/// <summary>
	/// val must be an integer string, or int.Parse throws.
	/// </summary>
	public void setVariable(string key , string val) {
		m_variableManager.setValue( key , int.Parse(val) ) ;
	}

    /// <summary>
    /// Logical screen from the screen key, ACTIVE when absent. setObject and checkObj map it to a
    /// table with the other overload.
    /// </summary>
    private SCREEN_TYPE getScreenType(Hashtable data)
    {
        AL_AdventureObjectManager.SCREEN_TYPE screenType = AL_AdventureObjectManager.SCREEN_TYPE.ACTIVE;
        if (data.ContainsKey(AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.screen]))
        {
            screenType = (AL_AdventureObjectManager.SCREEN_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.screen]];
        }
        return screenType;
    }

	/// <summary>
	/// Public forward to the delegate, also used by commandVibration.
	/// </summary>
	public void nextCommand() {
		Delegate.nextCommand() ;
	}

	/// <summary>
	/// Counterpart of createProcess and addProcessCount. If the count was 0, a QUAKE on two BG
	/// objects raises it to 2, and the script advances only after the second call.
	/// </summary>
	public void endProcess() {
		m_nowProcessCnt--;
        if (m_nowProcessCnt <= 0)
        {
            Delegate.nextCommand();
		}
	}
    /// <summary>
    /// Shifts the whole multi-screen view; quakeEnd recentres it.
    /// </summary>
    public void quakeX(float x) {
        m_multiScreenManager.setScreenOffsetX(x);
    }

    public void quakeY(float y) {
        m_multiScreenManager.setScreenOffsetY(y);
    }

    public void quakeEnd()
    {
        m_multiScreenManager.setScreenOffset(0f , 0f);
    }

    /// <summary>
    /// When a transition finishes, transition mode goes off, the shown table switches and the
    /// script advances. From then on, getScreenType maps ACTIVE to the other table.
    /// </summary>
    public void transitionEnded() {
        Delegate.setTransitionMode(false);

        if (m_nowScreenType == SCREEN_TYPE.NON_ACTIVE) {
            m_nowScreenType = SCREEN_TYPE.ACTIVE;
        }
        else {
            m_nowScreenType = SCREEN_TYPE.NON_ACTIVE;
        }
        Delegate.nextCommand();
    }

    /// <summary>
    /// Calls processEnd on every registered object in both tables.
    /// </summary>
    public void drawAll()
    {
        List<Hashtable> hashList = getObjList();
        foreach (Hashtable hash in hashList)
        {
            GameObject obj = hash[DATA] as GameObject;
            AL_AdventureObj objCompo = obj.GetComponent<AL_AdventureObj>();
            objCompo.processEnd();
        }
    }
    /// <summary>
    /// The name is lowercase, so Unity does not call it as a frame message; the owner has to call
    /// it to drive the screens.
    /// </summary>
    public void update() {
        m_multiScreenManager.update();
    }

    public float getScreenScale() {
        return m_multiScreenManager.screenScale ;
    }
    
    public void test() {
    }

    /// <summary>
    /// Must run before any command. It builds both tables with an empty list per layer, creates the
    /// screens on the camera with this manager as their delegate, creates the loader and select
    /// loader, and keeps the UI key. It then registers the fade, vibration and quake-all helpers.
    /// The Live2D render size drops to 1024 on 4S displays or low-memory devices.
    /// </summary>
    public void init(GameObject cameraObject, string key) {
        for (var i = 0; i < 2; i++)
        {
            Hashtable hash = new Hashtable();
            for (var j = 0; LAYER_KEY[j] != null; j++)
            {
                List<System.Collections.Hashtable> list = new List<System.Collections.Hashtable>();
                hash.Add(LAYER_KEY[j], list);
            }
            m_hashArray.Add(hash);
        }

        m_multiScreenManager.create(cameraObject) ;
        m_multiScreenManager._delegate = this ;
        m_camera = cameraObject.GetComponent<Camera>();

        GameObject tmpObj = new GameObject("DataLoder", new Type[] {typeof(AL_AdventureResourceLoadManager)});
        m_loader = tmpObj.GetComponent<AL_AdventureResourceLoadManager>();

        GameObject selectObj = new GameObject("SelectLoader");
        m_selectLoaderCompo = selectObj.AddComponent<AL_AdventureSelectLoader>();


        m_uiKey = key;

        createFadeObject();

        createVibtationObject();

        createQuakeAllObject();

        if (AL_Screen.Is4SDisplay || Al_systeminfo.isLowMemory()) {
            m_live2DRenderSize = 1024;
        }
    }

    /// <summary>
    /// Registers an empty object in the FADE layer of table 0 to carry VIBRATION processes.
    /// </summary>
    private void createVibtationObject() {
        GameObject vibObj = new GameObject("VibrationObj");
        AL_AdventureObj objComponent = vibObj.AddComponent<AL_AdventureObj>();
        setObject(SCREEN_TYPE.ACTIVE, LAYER_KEY[(int)LAYER_TYPE.FADE]
                        , VIBRATION_OBJ
                        , vibObj
                        , 10);
    }

    /// <summary>
    /// Registers the quake-all target in the UI layer of table 0 and keeps it in m_quakeAllObj for
    /// getQuakeList.
    /// </summary>
    private void createQuakeAllObject()
    {
        m_quakeAllObj = new GameObject("QuakeAllObj");
        AL_AdventureObj objComponent = m_quakeAllObj.AddComponent<AL_AdventureObj>();
        setObject(SCREEN_TYPE.ACTIVE, LAYER_KEY[(int)LAYER_TYPE.UI]
                        , QUAKE_ALL_OBJ
                        , m_quakeAllObj
                        , 10);
    }

    ~AL_AdventureObjectManager() {
    }

    /// <summary>
    /// Sends a scenario pass to the web API. The key sent is PSS_ + scenario key + _ + passkey, so
    /// scenario s01 and passkey a give PSS_s01_a. values comes from the named variable or from
    /// value, and value wins when both exist. If passkey, passtype, or both name and value are
    /// missing, the error is logged and the script advances; otherwise Complete continues the flow.
    /// </summary>
    public void commandPass(Hashtable data)
    {
        Debug.Log("------ commandPass ------");
        foreach (string key in data.Keys)
        {
            Debug.Log("{" + key + "} : {" + data[key] + "}");
        }
        Hashtable hash = new Hashtable();
        hash.Add("game_key", m_gameKey);
        hash.Add("scenario_key", m_scenarioKey);
        bool errorFlg = false;
        if (checkKey(data, AL_SFR_S_Command.KEY.passkey))
        {
            string passkeySrc = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.passkey]];
            string passkey = "PSS_" +m_scenarioKey+ "_" + passkeySrc;
            hash.Add("pass_key", passkey);

        }
        else
        {
            Debug.Log("Command Format Error [PASS passkey] : null");
            errorFlg = true;
        }
        if (checkKey(data, AL_SFR_S_Command.KEY.passtype))
        {
            string passtype = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.passtype]];
            hash.Add("pass_type", passtype);
        }
        else
        {
            Debug.Log("Command Format Error [PASS passtype] : null");
            errorFlg = true;
        }
        bool nameCall = false;
        bool valueCall = false;
        if (checkKey(data , AL_SFR_S_Command.KEY.name)) {
            string varName = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.name]];
            int varValue = m_variableManager.getValue(varName);
            hash.Add("values", varValue.ToString());
            nameCall = true;
        }
        if (checkKey(data, AL_SFR_S_Command.KEY.value))
        {
            string value = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.value]];
            if (nameCall)
            {
                hash["values"] = value;
            }
            else {
                hash.Add("values", value);
            }
            valueCall = true;
        }
        if ((nameCall == false) && (valueCall == false))
        {
            Debug.Log("Command Format Error [PASS command, value or name not found]");
            errorFlg = true;
        }

        if (errorFlg == false)
        {

            foreach (string key in hash.Keys)
            {
                Debug.Log("{" + key + "} : {" + hash[key] + "}");
            }


            Debug.Log("                         ");
            Debug.Log("                         ");
            Debug.Log("                         ");
            Delegate.apiStart();
            AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.SET_SCENARIO_PASS, hash);
        }
        else {
            Delegate.nextCommand();
        }
    }

    /// <summary>
    /// Sets an album flag on the server. The type chooses the still or voice API and the request
    /// key for albumkey. If any field is missing, the error is only logged and no call is made.
    /// </summary>
    public void commandAlbumFlag(Hashtable data)
    {
        Hashtable hash = new Hashtable();
        hash.Add("game_key", m_gameKey);
        hash.Add("scenario_key", m_scenarioKey);
        bool errorFlg = false;
        AL_SFR_S_Command.ALBUM_TYPE type = AL_SFR_S_Command.ALBUM_TYPE.STILL;
        if (checkKey(data, AL_SFR_S_Command.KEY.type))
        {
            type = (AL_SFR_S_Command.ALBUM_TYPE)(int)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.type]];
        }
        else
        {
            GlobalDebugLog.Instance.error("Command Format Error [ALBUM_FLAG type] : null");
            errorFlg = true;
        }
        if (checkKey(data, AL_SFR_S_Command.KEY.characterkey))
        {
            string characterKey = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.characterkey]];
            hash.Add("character_key", characterKey);
        }
        else
        {
            GlobalDebugLog.Instance.error("Command Format Error [ALBUM_FLAG characterkey] : null");
            errorFlg = true;
        }
        string albumkey = string.Empty;
        if (checkKey(data, AL_SFR_S_Command.KEY.albumkey))
        {
            albumkey = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.albumkey]];
        }
        else
        {
            GlobalDebugLog.Instance.error("Command Format Error [ALBUM_FLAG albumkey] : null");
            errorFlg = true;
        }
        if (errorFlg == false) {
            Delegate.apiStart();
            if (type == AL_SFR_S_Command.ALBUM_TYPE.STILL)
            {
                hash.Add("album_still_key", albumkey);
                AL_webapi_UserData.Instance.ApiCall(
                        this,
                        AL_webapi_url.TYPE.SET_ALBUM_STILL_FLAG,
                        hash);
            }
            else {
                hash.Add("album_voice_key", albumkey);
                AL_webapi_UserData.Instance.ApiCall(
                        this,
                        AL_webapi_url.TYPE.SET_ALBUM_VOICE_FLAG,
                        hash);
            }


        }
    }

    /// <summary>
    /// Sends a vmail request with the given key. If the key is missing, the error is only logged
    /// and no call is made.
    /// </summary>
    public void commandSendMail(Hashtable data)
    {
        Hashtable hash = new Hashtable();
        bool errorFlg = false;
        if (checkKey(data, AL_SFR_S_Command.KEY.mailkey))
        {
            string mailkey = (string)data[AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY.mailkey]];
            hash.Add("vmail_key", mailkey);
        }
        else
        {
            GlobalDebugLog.Instance.error("Command Format Error [SEND_VMAIL vmail_key] : null");
            errorFlg = true;
        }
        if (errorFlg == false) {
            Delegate.apiStart();
            AL_webapi_UserData.Instance.ApiCall(
                this,
                AL_webapi_url.TYPE.SEND_VMAIL,
                hash);
        }
    }

    /// <summary>
    /// Handles a web API result. On success with no pending server command, the script resumes.
    /// Otherwise the result text must hold result.command: an animation command is played as a
    /// movie, with m_isPlaying set so a later fade back in ends it instead of restarting it, and
    /// any other command is run by the command handler. A non-zero error_code is not handled here.
    /// </summary>
    public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
    {
        if (error_code == 0)
        {
            if (AL_webapi_Command.Instance.CommandActionCheck() == URL_Scheme.Command_Type.no)
            {
                Delegate.apiEnd();
                Delegate.nextCommand();
            }
            else {
                var hash = AL_jsonmap.getData(s.text);
                if (hash == null) {
                    GlobalDebugLog.Instance.error("API RESULT ERROR");
                    Delegate.apiEnd();
                    Delegate.nextCommand();
                    return;
                }
                var json = (System.Collections.Hashtable)hash["result"];
                string command = (string)json["command"];
                if (command.StartsWith("playCompoundAnimation") || command.StartsWith("playSerialAnimation"))
                {
                    Delegate.apiEnd();
                    Delegate.movieStart();
                    m_isPlaying = true;
                    AL_webapi_Command.Instance.Clear();
                    AL_Animation_JsonAnime.Instance.setAnimation(command, this, false);
                }
                else {
                    Delegate.apiEnd();
                    AL_webapi_Command.Instance.CommandAction();
                }

            }
        }
    }

    public void Send()
    {
    }

    public void Result(int code, AL_webapi.Work s)
    {
    }

    public void CompletePre(int error_code, AL_webapi.Work s)
    {
    }

    public void Advance(float ans) {
    }
}
