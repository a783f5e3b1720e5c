/*
 * Loads scenario text from Resources, a server-downloaded file or a raw string, splits it into
 * lines and reads it block by block as lists of playback commands. AL_SFR_Manager caches one info
 * Hashtable per source, holding an AL_SFR_S_Scenario and a table from "$:" labels to line indexes.
 * It also keeps the current info and a line cursor, m_anchor. Each read takes the lines from the
 * cursor up to the next blank line after text and feeds them to a new AL_SFR_S_Analysis, which
 * turns them into AL_SFR_S_Command objects: commands, tags, text, speaker names, identifiers and
 * waits. labelJump moves the cursor, and possibly the current scenario, to a label's line; a
 * scenario must be loaded before anything can be read.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Start and Update are empty, so the component does nothing per frame; all work happens when other
/// code calls its public methods.
/// </summary>
public class AL_SFR_Manager : MonoBehaviour {
/////////////////////////////////////////////////////////////////////////
	private static string s_dummyScenerioKey = "dummyPath";
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
/////////////////////////////////////////////////////////////////////////

	private Hashtable m_currentInfo = null;
	/// <summary>
	/// Index of the next line to read in the current scenario; the read methods advance it and
	/// labelJump sets it.
	/// </summary>
	private int m_anchor;
	public int anchor {
		// Clamps only from above: with 10 lines, setting 15 stores 9. Negative values are kept,
		// and with no scenario loaded nothing is clamped.
		set {
			m_anchor = value;

			// 不正値チェック
			AL_SFR_S_Scenario scenario = getCurrentScenario();
			if (null != scenario) {
				m_anchor = Mathf.Min( m_anchor, scenario.lineCount - 1);
			}
		}
		get { return m_anchor; }
	}

	/// <summary>
	/// Scenario info per path, or per the dummy key; each value is a Hashtable with "scenario" and
	/// "jumpLabelTable" entries built by makeScenarioInfo.
	/// </summary>
	private Hashtable m_scenarioInfoTable = new Hashtable();
	
	/**
	 * resourcesで管理されているシナリオファイルを読み込みテーブルに登録する
	 * @param path シナリオの絶対パス
	 */
	public Hashtable loadFromResource( string path )
	{
		// 文字列キーで登録検索(キャッシュ)
		if (m_scenarioInfoTable.ContainsKey(path)) {
			// A path already in the cache returns the same info without reading the resource
			// again.
			return m_scenarioInfoTable[path] as Hashtable;
		}

		// Resources.Load gives null for a missing asset, and the as cast gives null for a non-text
		// asset; both end in the warning below, and nothing is cached, so a later call tries
		// again.
		TextAsset textAsset = Resources.Load( path ) as TextAsset;
		if (null == textAsset) {
			Debug.LogWarning( "loadFromResource faild. path=" + path );
			return null;
		}
		byte[] text = textAsset.bytes;

		// テキストファイルを管理クラスへ登録
		AL_SFR_S_Scenario sc = new AL_SFR_S_Scenario();
		// setText drops a UTF-8 byte order mark, decodes the bytes and splits them into lines.
		sc.setText( text );
		text = null;
		
		// テーブルにハッシュを登録して返す
		Hashtable ht = makeScenarioInfo(sc);
		m_scenarioInfoTable.Add( path, ht );

		// Only the first scenario loaded becomes current. Later loads are only cached; in this
		// class, labelJump with a file name is what switches to them.
		if (null == m_currentInfo) {
			m_currentInfo = ht;
		}

		return ht;
	}

   /**
     * シナリオをテキストから登録する
	 */
	public Hashtable loadFromText( string text )
	{
		// Null text returns null without touching the table or the current scenario.
		if (null == text) {
			return null;
		}

		AL_SFR_S_Scenario sc = new AL_SFR_S_Scenario();
		sc.setText(text);
		Hashtable ht = makeScenarioInfo(sc);
		// Text loads are not cached by content: each call parses again and replaces the entry
		// under the dummy key.
		if (!m_scenarioInfoTable.ContainsKey(s_dummyScenerioKey)) {
			m_scenarioInfoTable.Add( s_dummyScenerioKey, ht );
		}
		else {
			m_scenarioInfoTable[s_dummyScenerioKey] = ht;
		}

		if (null == m_currentInfo) {
			m_currentInfo = ht;
		}

		return ht;
    }

	/**
	 * サーバーダウンロードしたシナリオファイルを読み込みテーブルに登録する
	 * @param path シナリオの絶対パス
	 */
	public Hashtable loadFromServerPath(string path) {

		// 文字列キーで登録検索(キャッシュ)
		if (m_scenarioInfoTable.ContainsKey(path)) {
			return m_scenarioInfoTable[path] as Hashtable;
		}

		// A null result from Load_bytes counts as a failed load and is not cached.
		byte[] text = AL_FileManager.Load_bytes(path);
		if (null == text) {
			Debug.LogWarning( "loadFromServerPath faild. path=" + path );
			return null;
		}
		
		// テキストファイルを管理クラスへ登録
		AL_SFR_S_Scenario sc = new AL_SFR_S_Scenario();
		sc.setText(text);
		text = null;

		// テーブルにハッシュを登録して返す
		Hashtable ht = makeScenarioInfo(sc);
		
		//シナリオ情報設定 追加
		m_scenarioInfoTable.Add(path, ht);

		if (null == m_currentInfo) {
			m_currentInfo = ht;
		}
		
		return ht;
	}

    /// <summary>
    /// labelジャンプ先のハッシュテーブルを生成する
    /// </summary>
    /// <param name="scenario"></param>
    /// <returns></returns>
    private Hashtable makeJumpLabelTable(AL_SFR_S_Scenario scenario)
    {
        Hashtable ht = new Hashtable();

        // Scans every line. For example, a line "$:12" at index 7 maps "12" to 7. Indexes count
        // only the lines kept after "//" lines were dropped.
        for (int i = 0;i<scenario.lineCount;i++)
        {
            string txt = scenario.getText(i);
            // eventLabelなら
            if (txt.StartsWith(AL_SFR_S_Command.EVENT_LABEL_STR))
            {
				// ジャンプ先の文字列を抽出する
				txt = txt.Split('\n')[0];	// 行末を除外する
				string label = txt.Substring( AL_SFR_S_Command.EVENT_LABEL_STR.Length, txt.Length - AL_SFR_S_Command.EVENT_LABEL_STR.Length );
				// A bare "$:" gives an empty label and is skipped.
				if (0 < label.Length) {
					if (!ht.ContainsKey( label ))
					{
						ht.Add( label, i );
					}
					else
					{
                        // With a duplicate label the error is logged, and the later line index
                        // replaces the earlier one.
                        GlobalDebugLog.Instance.error("mutiple label name! label=" + label);
                        // 複数setされてしまったらとりあえずあとから登録されたほうで
                        ht[label] = i;
					}
				}
            }
        }

        return ht;
    }

	/// <summary>
    /// シナリオのアナライズ結果をつかいやすいようにハッシュで管理又はデータ取得
	/// </summary>
	/// <param name="scenario"></param>
	/// <returns></returns>
	private Hashtable makeScenarioInfo(AL_SFR_S_Scenario scenario)
	{
		// The two keys set here are the ones getScenario and getLabelJumpTable read back.
		Hashtable ht = new Hashtable();

        // labelジャンプ情報を作成
        Hashtable jumpLableTable = makeJumpLabelTable(scenario);

        ht.Add("scenario", scenario);
        ht.Add("jumpLabelTable", jumpLableTable);

        return ht;
	}

	/// <summary>
	/// True once any load has succeeded; getCurrentCommand and getCommand return null until then.
	/// </summary>
	public bool isLoad () {
		return (null != m_currentInfo);
	}

	/// <summary>
	/// 現在のシナリオ取得
	/// </summary>
	/// <returns></returns>
	private AL_SFR_S_Scenario getCurrentScenario()
	{
		return getScenario(m_currentInfo);
	}

	/// <summary>
	/// 現在のシナリオに設定されているlabelJumpTable取得
	/// </summary>
	/// <returns></returns>
	private Hashtable getCurrentLabelJumpTable()
	{
		return getLabelJumpTable(m_currentInfo);
	}

	/// <summary>
	/// シナリオ情報からシナリオ取得
	/// </summary>
	/// <param name="scenarioInfo"></param>
	/// <returns></returns>
	private AL_SFR_S_Scenario getScenario(Hashtable scenarioInfo) {
		// A null info gives a null scenario, so the anchor setter skips its clamp before anything
		// is loaded.
		if (null == scenarioInfo) {
			return null;
		}
		return (scenarioInfo["scenario"] as AL_SFR_S_Scenario);
	}

	/// <summary>
	/// シナリオ情報から設定されているlabelJumpTable取得
	/// </summary>
	/// <param name="scenarioInfo"></param>
	/// <returns></returns>
	private Hashtable getLabelJumpTable(Hashtable scenarioInfo) {
		if (null == scenarioInfo) {
			return null;
		}
		return (scenarioInfo["jumpLabelTable"] as Hashtable);
	}

    public void All_Analysis()
    {
    }

    #region _anchor system get 反復取得
  
    /// <summary>
    /// Reads one block starting at m_anchor and returns "commandArray" with its commands and
    /// "labelJump", which is true if any line read began with "$:". For example, the lines "",
    /// "*:BG(name=a)", "hello", "" give COMMAND BG, WAIT, TEXT hello, WAIT and leave the anchor at
    /// 4.
    /// </summary>
    public Hashtable getCurrentCommand()
    {
		if (!isLoad()) {
		   return null;
		}
        Hashtable ht = new Hashtable();

        BetterList<AL_SFR_S_Command> commandArray = new BetterList<AL_SFR_S_Command>();

		AL_SFR_S_Scenario scenario = getCurrentScenario();
		// Returns null once the cursor is past the last line; getCommand has no such check.
		if (m_anchor >= scenario.lineCount) {
			return null;
		}
        // One analyzer per call, so the commands of every line in the block collect in one list.
        AL_SFR_S_Analysis al_a = new AL_SFR_S_Analysis();

        bool labelJumpFlag = false;
        bool hitText = false;
        // Repeats when a block yields no commands, as with a block holding only a "$:" line. The
        // next block's commands are then returned, with labelJump still true.
        while(true)
        {
            if (scenario.lineCount <= m_anchor)
            {
                // シナリオのラインをさし終わったらループから抜ける
                break;
            }

            while (m_anchor < scenario.lineCount)
            {
				string tmp = scenario.getText(m_anchor);
                m_anchor++;
				// getText never returns null here, so a blank line is one of length 0. Blank lines
				// before any text are skipped. The first blank line after text ends the block, and
				// the increment above has already consumed it.
				if (tmp != null && tmp.Length == 0) {
					if (hitText) {
						// テキストコマンドを一つ見つけて次のテキストを見つけたときに戻る
						break;
					}
					continue; // c.getText() が空になったら最後のほうで</command>を入れてるで！
				}
				// hitText stays true across outer passes, so a later pass stops at the first blank
				// line even if that line comes right away.
				hitText = true; // *もくっつける
				
				// ジャンプ命令がはいってたらジャンプフラグがたつ
				if (al_a.Add(tmp)) {
               		labelJumpFlag = true;
				}
                
            }
			// The analyzer's list accumulates over all lines and passes of this call, so this is
			// the full block so far.
			commandArray = al_a.get_Command(); // ここで初期化してるから宣言時に代入する必要はない
            if (0 < commandArray.size)
            {
                break;
            }
        }

        ht.Add("commandArray", commandArray);
        ht.Add("labelJump", labelJumpFlag);
        return ht;
    }
    /// <summary>
    /// Reads blocks the same way as getCurrentCommand but starts at index, and stores the index
    /// past the block into m_anchor only at the end. An index at or past the end gives an empty
    /// commandArray instead of null and stores that index unclamped.
    /// </summary>
    public Hashtable getCommand(int index)
    {
		if (!isLoad()) {
		   return null;
		}
        Hashtable ht = new Hashtable();

        BetterList<AL_SFR_S_Command> commandArray = new BetterList<AL_SFR_S_Command>();

        AL_SFR_S_Analysis al_a = new AL_SFR_S_Analysis();

        bool labelJumpFlag = false;
        bool hitText = false;
        while(true)
        {
			AL_SFR_S_Scenario scenario = getCurrentScenario();
            if (scenario.lineCount <= index)
            {
                // シナリオのラインをさし終わったらループから抜ける
                break;
            }

            while (index < scenario.lineCount)
            {
				string tmp = scenario.getText(index);
                index++;
				if (tmp != null && tmp.Length == 0) {
					if (hitText) {
						// テキストコマンドを一つ見つけて次のテキストを見つけたときに戻る
						break;
					}
					continue; // c.getText() が空になったら最後のほうで</command>を入れてるで！
				}
				hitText = true; // *もくっつける

				// ジャンプ命令がはいってたらジャンプフラグがたつ
				if (al_a.Add( tmp )) {
               		labelJumpFlag = true;
				}
            }
			commandArray = al_a.get_Command(); // ここで初期化してるから宣言時に代入する必要はない
            if (0 < commandArray.size)
            {
                break;
            }
        }
		m_anchor = index;
        ht.Add("commandArray", commandArray);
        ht.Add("labelJump", labelJumpFlag);
        return ht;
    }

    /// <summary>
    /// With a file name, that file's info is taken from the cache or loaded from Resources. It
    /// becomes current when the label is found there; the load itself also makes it current if
    /// nothing was loaded before. Without a file name, only the current table is searched. Returns
    /// false with the anchor unchanged when the label or table is missing.
    /// </summary>
    public bool labelJump(string eventID, string fileName)
    {
        string keyStr = eventID.ToString();
		if (null != fileName) {
			// The Hashtable indexer gives null for a missing key, which sends the call to
			// loadFromResource. A server-loaded file is found only under the path it was cached
			// with.
			Hashtable ht = (m_scenarioInfoTable[fileName] as Hashtable);
			if (null == ht) {
				ht = loadFromResource(fileName);
			}
			Hashtable jumpInfo_ht = getLabelJumpTable(ht);
			if (null != jumpInfo_ht) {
				if (jumpInfo_ht.ContainsKey(keyStr)) {
					// The stored index is that of the "$:" line itself, so the next read starts
					// with the label line and reports labelJump as true.
					m_anchor = (int)jumpInfo_ht[keyStr];
					m_currentInfo = ht;
					return true;
				}

				 //もし見つからなかったときは何もしない
				// この場合は必要なHashtableが作られていないとき
				Debug.Log( "label jump key not found. key=" + keyStr );
			} else {
				Debug.Log( "labelJumpTable not found.　fileName=" + fileName );
			}
		}
		else {
			Hashtable jumpInfo_ht = getCurrentLabelJumpTable();
			if (null != jumpInfo_ht) {
				if (jumpInfo_ht.ContainsKey(keyStr))
				{
					m_anchor = (int)jumpInfo_ht[keyStr];
					return true;
				}
			}
		}
		return false;
    }
    #endregion
}

/**
 * アナライズ
 * シナリオのテキストを1行づつ
 * 命令列へ変換する
 */
public class AL_SFR_S_Analysis
{

    //collect

    BetterList<AL_SFR_S_Command> collect = new BetterList<AL_SFR_S_Command>();

    //便利機能　保存用
    System.Collections.Hashtable string_table = new System.Collections.Hashtable();

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}


    // 行単位でアナライズをしていく
    // この中でジャンプ命令かどうかを判断する
	//戻り値 true:jump 
    public bool Add(string text){

        if(text==null){
            return false;
        }

		// 中身のない行はEND命令に変換
		if (text.Length == 0) {
			// An empty string becomes an END command; the manager's read loops never pass one,
			// since they treat blank lines as block ends.
			AL_SFR_S_Command cls=new AL_SFR_S_Command();
            cls.setEnd();
            collect.Add(cls);
            return false;
		}


        int index_a,index_b;
        string text_str;

        bool loopflag=true;
        // Set by any piece starting with "$:"; such a piece adds no command of its own.
        bool jumpflag=false;

        // Splits text at newlines, keeping each newline with its piece. A newline at index 0 or at
        // the very end does not split, so the rest is handled as one piece. Scenario lines hold no
        // newline, so for them this runs once.
        while(loopflag){

            if(text.Length <= 0){
                break;
            }

            int pos=text.IndexOf("\n");

            text_str=string.Empty;
            //前からやっていく

            //クリックで止まるやつ
            if(0 < pos && pos != text.Length-1){

                pos+=1;
                text_str=text.Substring(0,pos);
                text=text.Substring(pos,text.Length - pos);
            }
            else{

                text_str=text;
                //もし最後まで来たらループFlaseにして終わるようにする
                loopflag=false;
            }

			// ジャンプコマンドの検査
            if (text_str.StartsWith(AL_SFR_S_Command.EVENT_LABEL_STR))
            {
                // ジャンプポイントを記録しておく
                jumpflag = true;
            }
			// 命令の検査
            else if (text_str.IndexOf("*") == 0)
            {
                // Lines starting with "*" go whole to setCommand, which tells "*:" from other
                // forms.
                add_command(text_str);
            }
            else{

                // Plain pieces are scanned one character at a time into str_buff. A tag or a
                // leading name flushes the buffer as text first.
                string str_buff=string.Empty;

                //uibMessageUIに合わせて<が出てきても,【が出てきても一つ流すことに
                for(int j=0;j<text_str.Length;j++){

                    string tmp_str=text_str.Substring(j,1);

                    // A "<" with a later ">" becomes one tag, so "ab<wait>cd" gives TEXT ab, TAG
                    // <wait>, TEXT cd. j moves to the ">" so the scan resumes after it. A "<" with
                    // no ">" stays in the text.
                    if(tmp_str.CompareTo("<")==0){

                        index_a=j;
                        index_b=text_str.IndexOf(">",j,StringComparison.OrdinalIgnoreCase);

                        if(index_b!=-1){

                            if(str_buff.Length > 0){
                                add_text(str_buff);
                                str_buff=string.Empty;
                            }

                            string tmp_text=text_str.Substring(index_a,((index_b - index_a) +1));

                            add_command(tmp_text);

                            j+=tmp_text.Length - 1;

                            continue;
                        }
                    }
                    // IndexOf from j returns 0 only when j is 0 and the piece starts with "【", so
                    // a name is found only at the very start. A "【" with no later "】" stays in the
                    // text.
                    index_a=text_str.IndexOf("【",j,StringComparison.OrdinalIgnoreCase);
                    if(index_a==0){
                        index_b=text_str.IndexOf("】",j,StringComparison.OrdinalIgnoreCase);
                        if(index_b!=-1){

                            if(index_a<index_b){

                                if(str_buff.Length > 0){
                                    add_text(str_buff);
                                    str_buff=string.Empty;
                                }

                                string tmp_text=text_str.Substring(index_a,((index_b - index_a) +1));


                                // For example, "【Hero】:h01" gives CHARA_NAME with label "【Hero】"
                                // and text "Hero", then IDENTIFIER "h01".
                                string chara_name=text_str.Substring(index_a+1,index_b-(index_a+1));

                                //キャラ名
                                add_charaName(tmp_text,chara_name);

                                // チャラ名解析した文字列は飛ばす

                                // CharaKey 取得
                                int chara_a;
                                string chara_key;
                                // The colon is searched from the start of the piece, not from
                                // after "】", so a colon inside the brackets would be used. The key
                                // runs to the end of the piece, with newlines removed.
                                chara_a=text_str.IndexOf(":",StringComparison.OrdinalIgnoreCase);
                                if(chara_a!=-1){
                                    chara_key = text_str.Substring(chara_a+1,text_str.Length-(chara_a+1));
                                    chara_key = chara_key.Replace("\n",string.Empty);
                                    add_identifier(chara_key);
                                }
                                // The scan ends here, so any words after the name on the same
                                // piece, other than the identifier, are not added as text.
                                break;
                            }
                           
                        }

                    }
                    str_buff+=tmp_str;
                }

                if(str_buff.Length > 0){

                    //ここにきたときに＜や【が見つからなかったやつ
                    add_text(str_buff);
                    str_buff=string.Empty;
                }
            }
        }


		// EVENT_LABEL以外でコマンドを登録しているブロックの最後は戻る心しておく
		if (0 < collect.size) {
			// collect is never cleared, so once it holds any command, every later Add ends with a
			// WAIT, even for a "$:" line.
			AL_SFR_S_Command add_command = new AL_SFR_S_Command();
			add_command.setWait();
			collect.Add( add_command );
		}

        return jumpflag;
    }


    //一つのキャラから次のキャラクター名のタグが出るまでの一区切りを命令とする

    private void add_command(string t){

        // setCommand returns -1 for input under 3 characters and the parsed number for "$:" input;
        // only non-negative results keep the command.
        AL_SFR_S_Command cls=new AL_SFR_S_Command();

        int now_id = cls.setCommand(t);
        if(now_id>=0){
            collect.Add(cls);
        }
        else{
            cls=null;
        }
    }


    /// <summary>
    /// Text that directly follows a TEXT command is appended to it; otherwise a new TEXT command is
    /// made. Because each Add ends with a WAIT, merging happens within one call. For example, in
    /// "ab&lt;&gt;cd" the too-short tag "&lt;&gt;" is dropped, and "ab" and "cd" join into one
    /// TEXT.
    /// </summary>
    private void add_text(string t){

        //最後のセルの形が命令じゃなくて

        if(0 < collect.size){
            
            AL_SFR_S_Command cmc=collect[(collect.size-1)];

            if(cmc.type == (int)AL_SFR_S_Command.TYPE.TEXT){
                cmc.setTextAdd(t);
                return;
            }            
        }
            
        // 「１」
        // のケース
        // 頭に鍵括弧があると体制を変えなければいけないので専用の命令とする

        // ひらがな割り当て
        // OpenTypeではひらがなが足りないとゴシックフォントになるので
        // StringTableからひらがなを割り出す
        System.Int32 length = t.Length;
        // Records each distinct character of text that starts a new TEXT command; text appended
        // through setTextAdd is not recorded.
        for (System.Int32 index1 = 0; index1 < length; index1++)
        {
            if (!string_table.ContainsKey(t[index1]))
            {
                string_table.Add(t[index1], "use");
            }
        }

        AL_SFR_S_Command cls=new AL_SFR_S_Command();
        cls.setText(t);
        collect.Add(cls);
    }

    //キャラ名の登録
    private void add_charaName(string label, string name){

        AL_SFR_S_Command cls=new AL_SFR_S_Command();
        cls.setCharaName(label,name);
        collect.Add(cls);
    }


    //speakerID...キャラ判定用
    //これがないとキャラ立ち絵が登録できない
    private void add_identifier(string idt){

        AL_SFR_S_Command cls=new AL_SFR_S_Command();
        cls.setIdentifier(idt);
        collect.Add(cls);
    }


    /// <summary>
    /// Joins each recorded character once, in Hashtable enumeration order, which need not match the
    /// order they were met.
    /// </summary>
    public string get_UseTextString(){

        string text=string.Empty;
        foreach (System.Collections.DictionaryEntry pair in string_table)
        {
            // 存在していないならチェック
            text += pair.Key;
        }

        return text;
    }


    /// <summary>
    /// Returns the analyzer's own list, not a copy.
    /// </summary>
    public BetterList<AL_SFR_S_Command> get_Command(){

        return collect;
    }

}

/**
 * 命令
 * アナライズで生成されるインスタンス
 */
public class AL_SFR_S_Command {

	/// <summary>
	/// Command names in the same order as TABLE, so Table[(int)TABLE.SE] is "SE", and TABLE.MAX
	/// equals the number of names.
	/// </summary>
	public static string[] Table = { "BG",
		                             "BG_DELETE", 
		                             "CHARA", 
		                             "CHARA_DELETE",
		                             "STILL",
		                             "STILL_DELETE",
		                             "SE", 
		                             "SE_STOP",
		                             "VOICE",
		                             "BGM",
		                             "BGM_STOP",
		                             "MOVIE",
		                             "VIBRATION",
		                             "IMAGE",
		                             "IMAGE_DELETE",
									 "LIVE2D",
									 "LIVE2D_DELETE",
		                             "EFFECT",
		                             "EFFECT_DELETE",
		                             "BLACK_OUT",
		                             "WINDOW_VIEW",
		                             "QUAKE",
		                             "QUAKE_STOP",
                                     "SELECT_ADD",
                                     "SELECT_START",
									 "GO_TO",
									 "NUMBER",
		                             "CHECK_NUM_INT",
		                             "CHECK_NUM_NUM",
		                             "TRANSITION",
		                             "TRANSITION_RULE",
		                             "FADE_OUT",
		                             "FADE_IN",
									 "PASS",
		                             "ALBUM_FLAG",
									 "SEND_VMAIL",
		                             "ALL_DELETE",
		                             "END"
									};

	public enum TABLE {
		BG,
		BG_DELETE,
		CHARA,
		CHARA_DELETE,
		STILL,
		STILL_DELETE,
		SE,
		SE_STOP,
		VOICE,
		BGM,
		BGM_STOP,
		MOVIE,
		VIBRATION,
		IMAGE,
		IMAGE_DELETE,
		LIVE2D,
		LIVE2D_DELETE,
		EFFECT,
		EFFECT_DELETE,
		BLACK_OUT,
		WINDOW_VIEW,
		QUAKE,
		QUAKE_STOP,
		SELECT_ADD,
		SELECT_START,
		GO_TO,
		NUMBER,
		CHECK_NUM_INT,
		CHECK_NUM_NUM,
		TRANSITION,
		TRANSITION_RULE,
		FADE_OUT,
		FADE_IN,
		PASS,
		ALBUM_FLAG,
		SEND_VMAIL,
		ALL_DELETE,
		END,
		MAX,
	}

	public static readonly string COMMAND_TYPE_STR = "COMMAND_TYPE";
    /// <summary>
    /// Prefix of label lines. The manager's label table and Analysis.Add test for it; setCommand
    /// checks the same two characters written out.
    /// </summary>
    public static readonly string EVENT_LABEL_STR = "$:";

	/// <summary>
	/// Single entry, indexed by TAG.COMMAND; TAG.MAX equals the entry count.
	/// </summary>
	public static string[] Tag = { "<command>"
                        	     };

	public enum TAG {
		COMMAND,
		MAX,
	}

	/// <summary>
	/// Parameter names in the order of KEY, so keyName[(int)KEY.Event] is "event". The enum member
	/// differs from the string only in its capital letter.
	/// </summary>
	public static readonly string[] keyName = { "name",
	                            	"filename",
	                            	"posX", 
									"posY", 
									"endX", 
									"endY", 
									"posArray",
									"statusArray",
                            		"curve",
									"scale", 
									"endScale",
									"time",
									"repeat",
									"repeatType",
									"wait",
									"easeType",
									"easePower",
									"page",
									"face", 
									"alpha",
									"endAlpha",
									"space", 
									"endSpace",
									"priority",
									"layerMode",
									"reverse", 
									"endReverse",
									"anchorX",
									"anchorY",
									"layer",
									"count", 
									"fadeTime",
									"vector",
									"hidden",
									"type",
									"event",
									"useTicket",
                                    "passkey",
                                    "passtype",
                                    "value",
                                    "valueName",
                                    //アルバムキー
                                    "albumkey",
                                    //mailキー
                                    "mailkey",
                                    "effect",
									"text",
                                    "shakeX",
                                    "shakeY",
                                    "color",
                                    "action",
									"mouth",
									"neutral",
									"reload",
									"stepX",
									"stepY",
									"characterkey",
                                    "savekey",
                                    "item",
                                    // 以下AL_Parser負担分をSFR_Analysis へ移動
                                    "_posArray",
                                    "_alphaArray",
                                    "_scaleArray"
		};

	// パラメータにわかりやすいキーを仕掛ける
	public enum KEY {
		name,
		filename,
		posX, 
		posY, 
		endX, 
		endY, 
		posArray,
		statusArray,
		curve,
		scale, 
		endScale,
		time,
		repeat,
		repeatType,
		wait,
		easeType,
		easePower,
		page,
		face,
		alpha,
		endAlpha,
		space, 
		endSpace,
		priority,
		layerMode,
		reverse, 
		endReverse,
		anchorX,
		anchorY,
		layer,
		count, 
		fadeTime,
		vector,
		hidden,
		type,
		Event,
		useTicket,
        passkey,
        passtype,
        value,
        valueName,
        albumkey,
        mailkey,
        effect,
		text,
        shakeX,
        shakeY,
        color,
        action,
		mouth,
		neutral,
		reload,
		stepX,
		stepY,
		characterkey,
        savekey,
        item,
		_posArray,
        _alphaArray,
        _scaleArray,
		// Other names the readers use for the same keys.
		label = Event, style = type, value2 = valueName, curveFlg = curve, pos = space, endPos = endSpace, ease = easeType, power = easePower, screen = page
	}

	// Keys of the restored save data. MOVE+1 and MOVE+2 are _alphaArray and _scaleArray.
	public enum KEYS {
		NAME = KEY.name, FILE = KEY.filename, SCREEN_O = KEY.page, POS_X = KEY.posX, POS_Y = KEY.posY, SCALE = KEY.scale, ALPHA = KEY.alpha,
		PRIORITY = KEY.priority, REVERSE = KEY.reverse, LIVE2D_RESET = KEY.neutral, CURVE = KEY.curve, MOVE = KEY._posArray,
		EASE_TYPE = KEY.easeType, EASE_POWER = KEY.easePower, ANIMATION_TIME = KEY.time, DELAY = KEY.wait,
		SAVE_KEY = KEY.savekey, TEXTEVENT = KEY.Event, SHOW = KEY.text, EFF_KEY = KEY.effect
	}

	// Keys of the QUAKE command built from a shake tag's x, y, sx and sy.
	public enum KEY_ATRIBUTE {
		NAME = KEY.name, CLEAR = KEY.count, QUAKE_TYPE = KEY.type, DEV_X = KEY.shakeX, DEV_Y = KEY.shakeY, DEV_SX = KEY.stepX, DEV_SY = KEY.stepY
	}



	// 命令 --------------------------------------

	// type Command - curve
	public enum TYPE {
		/// <summary>
		/// The setters below choose the type: setCommand gives COMMAND, or TAG for "&lt;" input;
		/// setText gives TEXT; setCharaName gives CHARA_NAME; setIdentifier gives IDENTIFIER;
		/// setWait gives WAIT; setEnd gives END. None of them uses ERROR.
		/// </summary>
		COMMAND,
		TAG,
		TEXT,
		WAIT,
		CHARA_NAME,
        IDENTIFIER,
		END,
		ERROR,
	}

	// The type values AL_CommandBlock sorts by.
	public static class COMMAND_TYPE {
		public const int COMMAND = (int)TYPE.COMMAND, TAG_LINE = (int)TYPE.TAG, TAG_TEXT = (int)TYPE.TEXT, TAG_NAME = (int)TYPE.CHARA_NAME, TAG_POSITION = (int)TYPE.IDENTIFIER;
	}


	// 便利パラメータ
	// TransitionType
	public enum TRANSITION_TYPE {
		push,
		slide,
		fade,
	}

	// VectorType
	public enum VECTOR_TYPE {
		LEFT,
		UP,
		RIGHT,
		DOWN,
	}

	// repeat
	public enum REPEAT_TYPE {
		  /// <summary>
		  /// Starts at 1; 0 is NONE, the value before one is set.
		  /// </summary>
		  RESTART = 1,
          ROUNDTRIP,
		  NONE = 0,
	}

	// easeType
	public enum EASE_TYPE {
		NONE,
		IN,
		OUT,
		IN_OUT,
		/// <summary>
		/// LINEAR is the same value as NONE, 0.
		/// </summary>
		LINEAR = NONE,
	}
	
	// imageLayerType
	public enum IMAGE_LAYER_TYPE {
		FRONT_CHARA,
		BACK_CHARA,
	}

	// spaceType
	public enum SPACE_TYPE {
		LEFT,
		CENTER,
		RIGHT,
	}
	
	// WindowMoveType
	public enum WINDOW_MOVE_TYPE {
		ALPHA,
		MOVE,
	}

	// CompareType
	public enum COMPARE_TYPE {
		HIGH,
		HIGH_EQUAL,
		EQUAL,
		LOW_EQUAL,
		LOW,
	}

	// CalcType
	public enum CALC_TYPE {
		PLUS,
		MINUS,
		MULTIPLIED,
		DIVIDED,
		EQUAL,
	}

	// QuakeType
	public enum QUAKE_TYPE {
		ALL,
		BG,
		WINDOW,
	}

	// ActiveType
	public enum SCREEN_TYPE {
	    ACTIVE,
		NON_ACTIVE,
	}

	// AlbumType
	public enum ALBUM_TYPE {
		VOICE,
		STILL,
	}

	///命令のタイプ(共通点)
	public int type;

	/// 短いコメントの役目の文字列がはいるときが多い
	public string label;

	/// CommandCode
	public System.Collections.Hashtable process = new System.Collections.Hashtable();

	/// TEXTとしてコマンドが含んでいるテキスト
	public string text;
	
    /// <summary>
    /// Cuts everything from the first newline, then sorts by the first characters. "$:" parses the
    /// rest as an int ID and returns it. "*:" passes the rest to add_command, and any other form
    /// that does not start with "&lt;" goes there whole, so "*BG(...)" gets the label "*BG". A
    /// "&lt;" start makes a TAG. A non-numeric "$:" ID makes int.Parse throw a FormatException.
    /// </summary>
    public int setCommand(string c){


		type = (int)TYPE.COMMAND;

        string str = c;

        // コメントを消去
        int pos = str.IndexOf ( "\n" );
        if ( pos >= 0 ) {
            str = str.Substring(0, pos);
        }

		//シンプルに $: のみ
		if ( str.Length < 3 ) {

			// Under 3 characters there is no room for a prefix plus content, and -1 tells Analysis
			// to drop the command.
			Debug.Log ( "AL_SFR_S_Command setCommand ERROR" );
			
			return -1;
		}

        //イベントラベル
        string check_tmp  = str.Substring(0,2);
        if(check_tmp.CompareTo("$:")==0){

            //int型のIDに置き換え
            return int.Parse(
                                str.Substring(2,(str.Length-2))
                            );	
        }

        //↑と同じようなやつだけど$じゃなくてアスタリスク
		else if ( check_tmp.CompareTo("*:") == 0 ) {

			// レギュラーで分類して引数辞書と命令の分類をする
			add_command ( str.Substring ( 2, ( str.Length - 2 ) ) );
		} 
		// <はバグを生むから別で
		else if ( str.Substring ( 0, 1 ).CompareTo ( "<" ) == 0 ) {

			add_tag ( str );
		} 
		// () がなくても分類する
		else {
			add_command ( str );
		}
        return 0;
    }

    //<tag>
    private void add_tag(string com){
        
        type=(int)TYPE.TAG;

        label=com;
    }


	/// <summary>
	/// edit_commandから受け取った文字列を自分で合うように処理する
	/// </summary>
	static public AL_SFR_S_Command makeCommand(string com) {
		AL_SFR_S_Command new_command = new AL_SFR_S_Command();
		// Null when add_command finds no "(" or no ")"; otherwise the new command is typed
		// COMMAND.
		if ( !new_command.add_command ( com ) ) {
			return null;
		}
		new_command.type = (int)TYPE.COMMAND;
		return new_command;
	}

	/// <summary>
	/// label is the text before the first "(". Arguments run to the last ")", so inner parentheses
	/// stay in the values. With no "=" after the "(", only the label is set.
	/// </summary>
	private bool add_command(string com){

        int labelindex = com.IndexOf("(");
        int argindex = com.LastIndexOf(")");
        
		// パースできていない
		if ( labelindex < 0 || argindex < 0 ) {
			AL_FileManager.SaveTextDebug( "AL_SFR_S_Command add_command Error com = " + com );
			return false;
        }

        label = com.Substring(0,labelindex);

		// 引数あるか
		int checkArgIndex = com.IndexOf("=",(labelindex+1));
		if ( checkArgIndex >= 0 ) {
	        //configを作る前にxやyなどの大量に乗る文字を変換しておく
	        //作成
	        //argstrは命令さんの中身
	        string arg_str = com.Substring((labelindex+1),(argindex-(labelindex+1)));

            //ここでPostArrayをやらないといけない
            string[] aplit_arg_ary;

            string text = arg_str;

            System.Collections.Generic.List<string> aplit_list = new System.Collections.Generic.List<string>();

            // Splits arguments at the last comma before the next "=", so values may hold commas:
            // "a=1,2,b=3" becomes "a=1,2" and "b=3".
            while (0 < text.Length)
            {

                int _a = text.IndexOf("=");
                int _c = text.IndexOf("=", (_a + 1));
                if (-1 == _c)
                {
                    aplit_list.Add(text);
                    break;
                }
                // Searches backward from the second "=" over the characters after the first "=",
                // so a comma before the first key's "=" is never chosen.
                int _b = text.LastIndexOf(",", _c, (_c - _a));
                if (-1 == _b) {
                    aplit_list.Add(text);
                    break;
                }

                string tmp_text = text.Substring(0, _b);
                aplit_list.Add(tmp_text);
                text = text.Substring((_b + 1), (text.Length - (_b + 1)));
            }

            aplit_arg_ary=aplit_list.ToArray();


            for(int i=0;i<aplit_arg_ary.Length;i++){
                string[] str_ary = aplit_arg_ary[i].Split(new char[]{'='});

                // Keys and values are not trimmed, so "a=1, b=2" stores the key " b". With a
                // repeated key, the first value is kept.
                if(!process.ContainsKey(str_ary[0]))
                {
                    process.Add(str_ary[0],str_ary[1] );
                }
            }
		}
		return true;
    }

    //おまけ</tag>
    private void add_close(string com){

        // A "</command...>" string is stored in process under itself minus its first and last
        // characters ("/command" for "</command>") with the value "close"; any other string makes
        // a TAG labelled "</".
        if(com.IndexOf("</command")>=0){
            process.Add(com.Substring(1,(com.Length-2)),"close");
        }
        else{
            type=(int)TYPE.TAG;
            label="</";
        }
    }

    public void setText(string t){
        type=(int)TYPE.TEXT;
        text=t;
    }

    /// <summary>
    /// Appends without changing the type.
    /// </summary>
    public void setTextAdd(string t)
    {
        text+=t;
    }

    /// <summary>
    /// label keeps the bracketed form and text the bare name, as built by add_charaName.
    /// </summary>
    public void setCharaName(string label,string name){
        type=(int)TYPE.CHARA_NAME;
        this.label=label;
        this.text=name;
    }

    public void setIdentifier(string idt){
        type=(int)TYPE.IDENTIFIER;
        text=idt;
    }

    public void setWait(){
        type=(int)TYPE.WAIT;
    }

    public void setEnd(){
        type=(int)TYPE.END;
    }


}

/* シナリオの管理 */
public class AL_SFR_S_Scenario {

    /// <summary>
    /// Kept lines without their newlines; filled only by splitLineText.
    /// </summary>
    private string[] m_text;

	public AL_SFR_S_Scenario () {

	}

    /// <summary>
    /// 改行で区切って配列に有効な物を入れ込む
    /// </summary>
    /// <param name="b"></param>
    /// <returns></returns>
    public bool setText(byte[] b)
    {
        if (null == b)
        {
            return false;
        }

        //UTF8の3バイト分
        if (3 <= b.Length)
        {
            if (b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF)
            {
                byte[] b1 = b;
                b = new byte[b1.Length - 3];
                System.Array.Copy(b1, 3, b, 0, b.Length);
            }
        }
        string text = System.Text.Encoding.UTF8.GetString(b);
        // Only CRLF is turned into LF; a lone CR stays part of its line.
        text = text.Replace("\r\n", "\n");

        // 最後に\nをつける
        if (!text.EndsWith("\n"))
        {
            // The trailing newline makes Split yield a final empty line, so the last block ends on
            // a blank line like the others. For example, "a\nb" gives the lines "a", "b", "". An
            // empty file gives two blank lines.
            text += "\n";
        }
        splitLineText(text);

        return true;
    }

    public bool setText(string text)
    {
        if (null == text)
        {
            return false;
        }

        string s = text;

        // Unlike the byte version, no byte order mark is removed here.
        s = s.Replace("\r\n", "\n");

        // 最後に\nをつける
        if (!s.EndsWith("\n"))
        {
            s += "\n";
        }
        splitLineText(s);

        return true;
    }

    private void splitLineText(string text)
    {
        string[] arry = text.Split('\n');
        System.Collections.ArrayList arylist = new System.Collections.ArrayList();
        for (int i = 0; i < arry.Length; i++)
        {
            // 開始が"//"だったらコメントなので無視する
            if (arry[i].StartsWith("//"))
            {
                continue;
            }
            arylist.Add(arry[i]);
        }
        m_text = new string[arylist.Count];
        for (int i = 0; i < arylist.Count; i++)
        {
            m_text[i] = (string)arylist[i];
        }
    }

    public int lineCount {
        get {
        	// Counts the final empty line that setText adds.
        	return m_text.Length;
		}
	}
    public string getText(int no)
    {
        if (no < 0 || m_text.Length <= no)
        {
            // An out-of-range index gives an empty string, which the manager's read loops treat as
            // a blank line.
            return string.Empty;
        }

        return m_text[no];
    }
}
