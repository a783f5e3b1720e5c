/*
 * Keeps per-table progress trees for character album stills and voices in memory, saves them as
 * list.json under each table's folder, and counts the entries still marked new. A lazily created
 * singleton component holds one Hashtable keyed by table name. init or setFromStringData must run
 * before the data methods, because getHashtable reads ht directly. Each tree nests game key,
 * character key and album key. An album entry carries status, a ___STEP marker (1 when new, 2 once
 * closed) and an optional ___OPTION tag. refreshData registers album keys from header files,
 * getNew_sub_hash stores per-node counts under gamekey+option, getNew reads them and setNewClose
 * clears them.
 */
using UnityEngine;
using System.Collections;

public class AL_ObjectFileData : MonoBehaviour
{
    /// <summary>
    /// Created on the first Instance access and cleared by releaseInstance.
    /// </summary>
    private static AL_ObjectFileData instance;

    /// <summary>
    /// Maps a table_name string to that table's root Hashtable; stays null until init or
    /// setFromStringData creates it.
    /// </summary>
    private Hashtable ht;

    /// <summary>
    /// Values index table_name and table_class_name by position, so a new member needs an entry at
    /// the same index in both arrays.
    /// </summary>
    public enum TYPE : int
    {
        no,
        character_album_still_newtable,
        character_album_voice_newtable,
    }

    private string[] table_name = {
        "no",
        "character.album_still",
        "character.album_voice",
    };
    
    /// <summary>
    /// Every table is stored as &lt;table name&gt;/list.json, e.g. character.album_still/list.json.
    /// </summary>
    private string filename = "list.json";

    /// <summary>
    /// Only the member names matter: concatenating with string.Empty turns them into the literal
    /// keys ___STEP and ___OPTION inside album entries.
    /// </summary>
    public enum TYPE_MODE : int
    {
        no,
        ___STEP,
        ___OPTION,
    }
    /// <summary>
    /// Only each inner array's length is read. getNumRefresh uses it as the key depth, 3 for both
    /// album tables, so counting treats the fourth level as album entries.
    /// </summary>
    private string[][] table_class_name = {
        new string[]{"no"},
        new string[]{
            "game_key",
            "character_key",
            "album_still_key",
        },
        new string[]{
            "game_key",
            "character_key",
            "album_voice_key",
        },
    };


    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }


    public static AL_ObjectFileData Instance
    {
        get
        {
            if ( instance == null ) {
                // Builds a fresh GameObject carrying the component on first access, or again after
                // releaseInstance.
                instance = new GameObject( "AL_ObjectFileData" ).AddComponent<AL_ObjectFileData>();
            }

            return instance;
        }
    }

    public static void releaseInstance()
    {
        if ( instance != null ) {
            Destroy( instance.gameObject );
            // Unity defers Destroy, so the field is cleared at once to make the next Instance call
            // build a new object.
            instance = null;
        }
    }
    public string getStringData( TYPE name )
    {
        // Reads the raw file text without parsing or storing it in ht; a null result becomes an
        // empty string.
        string sv_stringData = AL_FileManager.Load_string( table_name[(int)name]+"/"+filename, AL_FileManager.TYPE_PATH.OBJECT );
        if( sv_stringData == null ){
            sv_stringData = string.Empty;
        }
        return sv_stringData;
    }
    public void setFromStringData( TYPE name , string stringData )
    {
        // TYPE.no has no table, so nothing is parsed or saved for it.
        if( (int)name == (int)TYPE.no ){
            return;
        }
        
        if( ht == null ){
            ht = new Hashtable();
        }
        if( stringData == null ){
            stringData = string.Empty;
        }
        //---読み込み
        Hashtable ht3 = AL_jsonmap.getData( stringData );
        //---更新
        string type = table_name[(int)name];
        // Replaces any tree already loaded for this table, so unsaved in-memory changes to it are
        // dropped.
        if( ht.ContainsKey( type ) ){
            ht[type] = ht3;
        }else{
            ht.Add( type , ht3 );
        }
        // Writes the caller's string as given, not a reserialized tree.
        AL_FileManager.Save( type+"/"+filename , stringData , AL_FileManager.TYPE_PATH.OBJECT );
    }

    public void init()
    {
        // Only ensures the outer table exists; no file is read.
        init( TYPE.no );
    }
    public void init( TYPE name )
    {
        if( ht == null ){
            ht = new Hashtable();
        }
        
        if( (int)name != (int)TYPE.no ){
            // Each table is read from disk at most once; later calls keep the in-memory tree.
            if( ht.ContainsKey( table_name[(int)name] ) ){
                //読み込み済み
            }else{
                Hashtable ht2 = AL_FileManager.Load_json( table_name[(int)name]+"/"+filename , AL_FileManager.TYPE_PATH.OBJECT );
                if( ht2 != null ){
                    // Copies only the top level, so the nested game tables are shared with the
                    // loaded result.
                    ht.Add( table_name[(int)name] , new Hashtable( ht2 ) );
                }else{
                    // When loading returns null the table starts as an empty tree, so getHashtable
                    // returns non-null afterwards.
                    ht[ table_name[(int)name] ] = new Hashtable();
                }
            }
        }else{
            return;
        }
    }

    public void save()
    {
        if( ht != null ){
            // Writes every loaded table back to <key>/list.json whether or not it changed;
            // non-Hashtable values are skipped.
            foreach( DictionaryEntry data in ht )
            {
                if( data.Value != null ){
                    if( data.Value.GetType() == typeof( System.Collections.Hashtable ) ){
                        string sv_stringData = AL_json.getString( (Hashtable)data.Value );
                        AL_FileManager.Save( data.Key+"/"+filename , sv_stringData , AL_FileManager.TYPE_PATH.OBJECT );
                    }
                }
            }
        }
    }

    private Hashtable getHashtable( TYPE name )
    {
        // Returns null when the table was never loaded; ht itself must already exist or this
        // throws.
        return (Hashtable)ht[table_name[(int)name]];
    }
    /// <summary>
    /// Walks the key path from the table root, adding an empty Hashtable for each missing level,
    /// and reports whether any was added. For [g1, c1, a1] on an empty table it creates g1, then c1
    /// under g1, then a1 under c1, and returns true. The table must be loaded and every element
    /// must be a string.
    /// </summary>
    private bool createHashtable( ArrayList table , TYPE type )
    {
        bool isChange = false;
        Hashtable ht_temp = getHashtable( type );
        
        if( ht_temp.ContainsKey( (string)table[0] ) == false ){
            Hashtable ht3 = new Hashtable();
            ht_temp.Add( table[0] , ht3 );
            isChange = true;
        }
        for( int i=1 ; i<table.Count ; i++ ){
            ht_temp = (Hashtable)ht_temp[(string)table[i-1]];
            if( ht_temp.ContainsKey( (string)table[i] ) == false ){
                Hashtable ht4 = new Hashtable();
                ht_temp.Add( table[i] , ht4 );
                isChange = true;
            }
        }
        return isChange;
    }
    //---データ設定
    //--キャラクター・アルバム
    public void setData_character_album( TYPE type , string game_key , string character_key , string album_key , int status , string mode = null )
    {
        // Creates game, character and album nodes as needed, then updates the album entry. A
        // non-null mode overwrites ___OPTION. A status of 0 or more sets status and adds ___STEP 1
        // only when no step exists, so a closed entry (step 2) stays closed when its status
        // changes. A negative status, as refreshData passes, only registers the node and its
        // option.
        Hashtable ht_temp = getHashtable( type );
        if( ht_temp == null ){ return; }
        ArrayList ar = new ArrayList();
        ar.Add( game_key );
        ar.Add( character_key );
        ar.Add( album_key );
        bool isChange = createHashtable( ar , type );
        ht_temp  = getHashtable( type );
        
        Hashtable ht_game      = (Hashtable)ht_temp[game_key];
        Hashtable ht_character = (Hashtable)ht_game[character_key];
        Hashtable ht_album     = (Hashtable)ht_character[album_key];
        
        if( mode != null ){
            if( ht_album.ContainsKey( TYPE_MODE.___OPTION+string.Empty ) == false ){
                ht_album.Add( TYPE_MODE.___OPTION+string.Empty , mode );
            }else{
                ht_album[TYPE_MODE.___OPTION+string.Empty] = mode;
            }
        }
        
        if( 0 <= status ){
            if( ht_album.ContainsKey( "status" ) == false ){
                ht_album.Add( "status" , status );
                //new
                ht_album.Add( TYPE_MODE.___STEP+string.Empty , 1 );//new
            }else{
                ht_album[ "status" ] = status;
                //not new
                if( ht_album.ContainsKey( TYPE_MODE.___STEP+string.Empty ) == false ){
                    ht_album.Add( TYPE_MODE.___STEP+string.Empty , 1 );//new
                }
            }
        }else{
        }
        
    }

    private string getKey( TYPE type )
    {
        // Every type yields the ___STEP key.
        string key = TYPE_MODE.___STEP+string.Empty;

        switch( type )
        {
        case TYPE.character_album_still_newtable :
            key = TYPE_MODE.___STEP+string.Empty;
            break;
        case TYPE.character_album_voice_newtable :
            key = TYPE_MODE.___STEP+string.Empty;
            break;
        }
        return key;
    }
    /// <summary>
    /// Recounts new entries across the whole table and stores the counts under key+option on the
    /// root, on each game, on each character and on each album node.
    /// </summary>
    public void getNumRefresh( TYPE type , string key , string option )
    {
        Hashtable htd = getHashtable( type );
        if( htd == null ){ return; }
        
        //---num 取得用(最新の設定 を適用させる)
        int tableNo = (int)type;
        // Depth starts at 1 for the root and the limit is the key count, 3, so nodes reached at
        // depth 4 are treated as album entries.
        int mdepth = table_class_name[ tableNo ].Length;
        getNew_sub_hash( htd , 1 , mdepth , type , key , option );
    }
    //--refreshData
    public void refreshData( TYPE type , string gamekey , string option )
    {
        // Game details supply the character list; a null result stops before any update or
        // recount.
        Hashtable ht2 = AL_FileManagerData.game_detail( gamekey );
        if( ht2 == null ){ return; }
        ArrayList ar = (ArrayList)ht2["characters"];
        
        switch( type )
        {
        case TYPE.character_album_still_newtable :
            for( int i=0 ; i<ar.Count ; i++ )
            {
                Hashtable ht3      = (Hashtable)ar[i];
                // Header path per character and option, e.g.
                // album_still_list/g1/c1/opt/header.json, read with the default path type rather
                // than OBJECT. A character without a header file is skipped.
                string sv_path1 = "album_still_list" + "/" + gamekey + "/" + ht3["character_key"] + "/" + option + "/" + "header.json";
                if( sv_path1 == null ){ }
                Hashtable ht4 = AL_FileManager.Load_json( sv_path1 );
                if( ht4 != null ){
                    ArrayList arFileData = (ArrayList)ht4["spaces"];
                    for( int data_index=0 ; data_index<arFileData.Count ; data_index++ ){
                        Hashtable htFileData = (Hashtable)arFileData[ data_index ];
                        if( htFileData["album_still_key"] != null ){
                            string albumKey = (string)htFileData["album_still_key"];
                            // Status -1 registers the album key and tags it with option, leaving
                            // status and step untouched.
                            setData_character_album( type , gamekey , ht3["character_key"].ToString() , albumKey , -1 , option );
                        }
                    }
                }
            }
            break;
        // Same as the still branch, but using the voice list folder and album_voice_key.
        case TYPE.character_album_voice_newtable :
            for( int i=0 ; i<ar.Count ; i++ )
            {
                Hashtable ht3      = (Hashtable)ar[i];
                string sv_path1 = "album_voice_list" + "/" + gamekey + "/" + ht3["character_key"] + "/" + option + "/" + "header.json";
                if( sv_path1 == null ){ }
                Hashtable ht4 = AL_FileManager.Load_json( sv_path1 );
                if( ht4 != null ){
                    ArrayList arFileData = (ArrayList)ht4["spaces"];
                    for( int data_index=0 ; data_index<arFileData.Count ; data_index++ ){
                        Hashtable htFileData = (Hashtable)arFileData[ data_index ];
                        if( htFileData["album_voice_key"] != null ){
                            string albumKey = (string)htFileData["album_voice_key"];
                            setData_character_album( type , gamekey , ht3["character_key"].ToString() , albumKey , -1 , option );
                        }
                    }
                }
            }
            break;
        }
        
        // Counts are stored under gamekey+option, the same key getNew reads.
        getNumRefresh( type , gamekey , option );
    }
    //---num取得
    public int getNew( TYPE type , string pathnum , string gamekey , string option )
    {
        // Follows the slash-separated pathnum from the table root and returns the count stored
        // there by the last recount. For example, pathnum g1/c1 with option opt reads key g1opt on
        // character c1. Any missing level returns 0.
        Hashtable htd = getHashtable( type );
        if( htd == null ){ return 0; }
        if( pathnum == null ){ return 0; }//未登録
        string[] path2 = pathnum.Split(new char[] { '/' });
        Hashtable ht_temp = htd;
        for( int i=0 ; i<path2.Length ; i++ )
        {
            if( ht_temp.ContainsKey( path2[i] ) ){
                ht_temp = (Hashtable)ht_temp[ path2[i] ];
            }else{
                return 0;//未登録
            }
        }
        // Returns 0 if no recount has stored this gamekey+option at that node yet.
        if( ht_temp.ContainsKey( gamekey + option ) == false ){ return 0; }//未登録
        int num = (int)ht_temp[ gamekey + option ];
        return num;
    }
    /// <summary>
    /// Marks every matching entry under the pathnum node as closed (step 2), then rebuilds the
    /// game's counts. The table must already be loaded, since the walk starts from it directly.
    /// </summary>
    public void setNewClose( TYPE type , string pathnum , string gamekey , string option )
    {
        Hashtable htd = getHashtable( type );
        //閲覧ダイアログの場合 値は初期化する
        if( pathnum == null ){ return; }//未登録
        string[] path2 = pathnum.Split(new char[] { '/' });
        Hashtable ht_temp = htd;
        for( int i=0 ; i<path2.Length ; i++ )
        {
            if( ht_temp.ContainsKey( path2[i] ) ){
                ht_temp = (Hashtable)ht_temp[ path2[i] ];
            }else{
                return;//未登録
            }
        }
        setNewClose_sub( ht_temp , option );
        //計算しなおし
        refreshData( type , gamekey , option );
    }
    /// <summary>
    /// Recurses into child tables first, then sets ___STEP to 2 on this node if it has one. When
    /// option is given, a node whose ___OPTION differs is left alone, but a node with no ___OPTION
    /// is still closed.
    /// </summary>
    public void setNewClose_sub( Hashtable hash , string option )
    {
        bool isUpdate = false;
        if( hash != null ){
            // The recursion only changes child tables, so enumerating this table is not disturbed.
            foreach( DictionaryEntry data in hash )
            {
                if( data.Value != null ){
                    if( data.Value.GetType() == typeof( System.Collections.Hashtable ) ){
                        setNewClose_sub( (Hashtable)data.Value , option );
                    }
                }
            }
            
            if( hash.ContainsKey( TYPE_MODE.___STEP+string.Empty ) ){
                isUpdate = true;
                //option
                if( option != null ){
                    if( hash.ContainsKey( TYPE_MODE.___OPTION+string.Empty ) ){
                        if( (string)hash[TYPE_MODE.___OPTION+string.Empty] != option ){
                            isUpdate = false;
                        }
                    }
                }
                if( isUpdate == true ){
                    hash[TYPE_MODE.___STEP+string.Empty] = 2;
                }
            }
        }
    }
    //--カウント用
    public int getNew_sub_hash( Hashtable htd , int depth , int mdepth , TYPE type , string key , string option )
    {
        // Sums the leaf results below this node and stores the total on the node itself. For
        // example, character c1 with albums a1 (count 1) and a2 (count 0) stores 1 under
        // key+option on c1, and that 1 adds into g1's total.
        int num = 0;
        if( mdepth < depth ){
            num = num + getNew_sub_num( htd , type , key , option );
        }else{
            foreach( DictionaryEntry data in htd )
            {
                // Only Hashtable children are visited, so stored counts, status and markers are
                // skipped; every value must be non-null, since GetType is called on it.
                if( data.Value.GetType() == typeof( System.Collections.Hashtable ) ){
                    num = num + getNew_sub_hash( (Hashtable)data.Value , depth+1 , mdepth , type , key , option );
                }
            }
        }
        // Runs after the loop because adding a key to htd while enumerating it would throw. Leaves
        // get their 0 or 1 stored as well.
        ansNum( htd , num , key+option );
        return num;
    }
    /// <summary>
    /// Returns 1 for a new album entry: step 1, status 1 and, when option is given, an ___OPTION
    /// equal to it. Entries without ___OPTION never count when an option is passed, and other types
    /// count 0.
    /// </summary>
    public int getNew_sub_num( Hashtable htd , TYPE type , string key , string option )
    {
        int num = 0;
        switch( type )
        {
        case TYPE.character_album_still_newtable :
        case TYPE.character_album_voice_newtable :
        if( option != null ){
            if( htd.ContainsKey( TYPE_MODE.___OPTION+string.Empty ) ){
                if( (string)htd[TYPE_MODE.___OPTION+string.Empty] == option ){
                }else{
                    return 0;
                }
            }else{
                return 0;
            }
        }
            if( htd.ContainsKey( TYPE_MODE.___STEP+string.Empty ) &&
                (int)htd[TYPE_MODE.___STEP+string.Empty] == 1 &&
                htd.ContainsKey( "status" ) &&
                (int)htd[ "status" ] == 1 ){
                    
                    num = 1;
                }
            break;
        default :
            break;
        }
        return num;
    }
    /// <summary>
    /// Inserts or overwrites the count, so repeated recounts replace the earlier values.
    /// </summary>
    private void ansNum( Hashtable htd , int num , string key )
    {
        if( htd.ContainsKey( key ) ){
            htd[key] = num;
        }else{
            htd.Add( key , num );
        }
    }
}
