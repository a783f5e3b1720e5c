/*
 * Turns a block of scenario commands into calls on an AL_TextView that it adds to its own
 * GameObject, and reports drawing progress to an AL_ScenarioTextViewDelegate. setTextCommand walks
 * the block's commands once. It turns plain text, character names, identifiers and inline tags
 * (bold, color, shakes, waits, speed, ruby, embedded values) into characters and queued processes
 * on the text view, and records the name and text in a pending history entry. drawStart then
 * starts drawing, and the text view reports back through the alTextView methods, which update the
 * status and pass the current identifier list on to the delegate. Awake has to run before
 * setTextCommand, because it creates the text view and the player-name table.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Callbacks for whoever drives the scenario; every list argument is the identifier list gathered
/// by the last setTextCommand, and the int method supplies the value shown for a num tag.
/// </summary>
public interface AL_ScenarioTextViewDelegate {
	//描画開始ハンドラ
	void scenarioTextViewOnTextDrawStart( List<string> scenarioScriptIdt );
	//描画終了ハンドラ
	void scenarioTextViewOnTextDrawEnded( List<string> scenarioScriptIdt );
	//コマンド実行
	void scenarioTextViewOnCommandAction(Hashtable process);
	//サイレントセット
	void scenarioTextViewOnSilentStart( List<string> scenarioScriptIdt );
	//サイレント終了
	void scenarioTextViewOnSilentEnd( List<string> scenarioScriptIdt );
	//シナリオ変数要求
	int scenarioTextViewOnReceivedKeyVariable( string keyName );
	
};

/// <summary>
/// Awake registers this object as its own text view's delegate, so the alTextView methods below
/// receive that view's callbacks.
/// </summary>
public class AL_ScenarioTextView : MonoBehaviour, AL_TextViewDelegate {
	
	///以下　外部変数
	private const string REQUEST_LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
	/// <summary>
	/// When true at Awake time, one dummy sprite showing the font texture is created; the sprite is
	/// static, so all instances share it and it is made only once.
	/// </summary>
	public static bool createFontTextureSprite = false;
	private static UISprite s_fontTextureSprite = null;
	
	//このクラスの状態
	public enum STATUS {
        WAIT,
        TEXT_DRAW_WAIT,
        TEXT_DRAW,
        TEXT_DRAW_END,
    };
    
    //持ち時間変数一覧　
	private AL_TextView m_textView = null;					//テキストをビューに表示するコンポーネント
	private AL_ScenarioTextViewDelegate m_delegate = null;	//デリゲート
	private Stack<int> m_tagStack = new Stack<int>();		//タグスタック
	private STATUS m_status = STATUS.WAIT;					//ステータス
	/// <summary>
	/// Identifiers from the current block's IDENTIFIER commands; cleared on each setTextCommand and
	/// passed to every delegate callback.
	/// </summary>
	private List<string> m_idtList = new List<string>();	//アイデンティファイアリスト
	private AL_TagAnalyzer m_tagAnalyzer = new AL_TagAnalyzer();//タグアナライザー
	private AL_CommandBlock m_textSetBlock = null;			//現在表示されているテキストのコマンド配列
	/// <summary>
	/// Maps the three shake tag types to quake types; filled in Awake and read when shake tags are
	/// queued as commands.
	/// </summary>
	private Hashtable m_quakeTypeTable = new Hashtable();	//揺れタイプテーブル
	private Hashtable m_playerNameJson = null;				//プレイヤー名Json
	private string m_charaName = string.Empty;				//キャラの名前
	/// <summary>
	/// Pending history entry for the block on screen; it moves into m_historyInfo only when the
	/// next setTextCommand starts, so the latest block enters history one call later.
	/// </summary>
	private AL_ScenarioHistoryInfo m_preHisotryInfo = new AL_ScenarioHistoryInfo();	//ヒストリー用データ
	private AL_ScenarioHistoryInfo m_historyInfo = new AL_ScenarioHistoryInfo();	//ヒストリー用データ
	private AL_MultipleScreensManager				m_multiScreenManager	= null;		//マルチスクリーン管理
	private bool m_historyEnable = true;													//ヒストリー有効
	private EmbTagJsonAnalyzer m_embTagJsonAnalyzer = new EmbTagJsonAnalyzer();
	
	
	/// <summary>
	/// Empty list handed out by historyList while history is disabled; shared by all instances.
	/// </summary>
	static private List<Hashtable> s_dummyList = new List<Hashtable>();
	
	
	/// <summary>
	/// Rotating position in REQUEST_LETTERS for requestCode.
	/// </summary>
	int m_requestLetterIndex = 0;
	bool requestCodeFlg = false;
	
	private void OnGUI()
	{
	}
	private void requestCode()
	{
		// Each call asks the font for one letter, so a full pass takes REQUEST_LETTERS.Length calls.
		StartCoroutine(this.requestTexture( REQUEST_LETTERS[m_requestLetterIndex].ToString() ));
		// Wraps to the start after the last letter, e.g. index 25 steps to 26 and is reset to 0.
		m_requestLetterIndex++;
		if(m_requestLetterIndex > REQUEST_LETTERS.Length-1) m_requestLetterIndex = 0;
	}
	/// <summary>
	/// Waits for the end of the frame, then asks the dummy text mesh's font to add the given
	/// character to its texture at size 100.
	/// </summary>
	private IEnumerator requestTexture(string code)
	{
		yield return new WaitForEndOfFrame();
		DummyTextMesh.textMesh.font.RequestCharactersInTexture( code, 100 );
	}
	
	
	public AL_MultipleScreensManager multiScreenManager
	{
		set{
			m_multiScreenManager = value;
		}
	}
	void Awake()
	{
		m_textView = gameObject.AddComponent<AL_TextView>();
		// SPEED_PER tags scale from this value, so changing it changes every percentage speed.
		m_textView.defaultSpeed		= 80;
		m_textView._delegate = this;
		
		m_quakeTypeTable.Add( AL_TagData.TYPE.SHAKE_WINDOW, AL_SFR_S_Command.QUAKE_TYPE.WINDOW );
		m_quakeTypeTable.Add( AL_TagData.TYPE.SHAKE_BACKGROUND, AL_SFR_S_Command.QUAKE_TYPE.BG );
		m_quakeTypeTable.Add( AL_TagData.TYPE.SHAKE_DISPLAY, AL_SFR_S_Command.QUAKE_TYPE.ALL );
		
		m_preHisotryInfo.clear();
		m_playerNameJson = AL_ObjectLoad.player_name();
		// Fills any missing name key with a fixed default so the family and first name lookups in
		// setTextCommand always find a string.
		if( m_playerNameJson !=null )
		{
			if( !m_playerNameJson.ContainsKey("second_name") )
				m_playerNameJson.Add("second_name", "藤崎" );
			if( !m_playerNameJson.ContainsKey("first_name") )
				m_playerNameJson.Add("first_name", "結衣" );
		}
		else
		{
			m_playerNameJson = new Hashtable();
			m_playerNameJson.Add("second_name", "藤崎" );
			m_playerNameJson.Add("first_name", "結衣" );
		}
		//Buffaloのグラフィックデバイスで三角だけ描画できない問題の回避策。
		//ダミーのsprite魔実態を追加。
		//ウィスカーパネルをalpha0でインスタンシエートすると、再現する
		if(createFontTextureSprite)
		{
			// The static check means only the first instance creates the sprite.
			if(s_fontTextureSprite == null)
			{
				GameObject atlasGo = AL_RoomManager.createAtlas( (Texture)null );
				// A 1x1 placeholder sprite; Update later resizes its outer rect to the real font
				// texture.
				atlasGo.GetComponent<UIAtlas>().addSprite( "sprite", new Rect( 0,0,1,1 ) );
				
				s_fontTextureSprite = new GameObject(){transform={localScale = Vector3.one}}.AddComponent<UISprite>();
				s_fontTextureSprite.atlas = atlasGo.GetComponent<UIAtlas>();
				s_fontTextureSprite.spriteName = "sprite";
				s_fontTextureSprite.pivot = UIWidget.Pivot.TopLeft;
				s_fontTextureSprite.enabled = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Reads false and ignores writes while no dummy sprite exists.
	/// </summary>
	public static bool fontTextureSpriteEnable
	{
		get {
			if(s_fontTextureSprite != null)
				return s_fontTextureSprite.enabled;
			return false;
		}
		set {
			if(s_fontTextureSprite != null)
				s_fontTextureSprite.enabled = value;
		}
	}
	void Start()
	{
		// Falls back to the current manager only if none was assigned through multiScreenManager
		// before Start.
		if ( m_multiScreenManager == null ) {
			m_multiScreenManager = AL_MultipleScreensManager.currentMultiScreenManager;
		}
	}
	
	void Update()
	{
		// Runs only with both a screen manager and the dummy sprite; each frame it rebinds the
		// sprite to the font's current texture, sizes it to that texture, reparents it onto the
		// main screen and shifts it by the screen height minus the texture height.
		if( m_multiScreenManager != null && s_fontTextureSprite != null )
		{
			s_fontTextureSprite.mainTexture = DummyTextMesh.textMesh.font.material.mainTexture;
			s_fontTextureSprite.GetAtlasSprite().outer = new Rect( 0,0, s_fontTextureSprite.mainTexture.width, s_fontTextureSprite.mainTexture.height );
			s_fontTextureSprite.MakePixelPerfect();
			//ダミーQuadをメインスクリーンに配置
			m_multiScreenManager.setParent( s_fontTextureSprite.gameObject );
			//メインクリーンの移動仕切れなさを引く
			s_fontTextureSprite.gameObject.transform.localPosition = new Vector3(0, -((AL_Screen.vScreenHeight - s_fontTextureSprite.mainTexture.height)) );
		}
	}
	
	public AL_ScenarioTextViewDelegate _delegate
	{
		set {
			this.m_delegate = value;
		}
		get {
			return this.m_delegate;
		}
	}
	public STATUS status
	{
		get {
			return m_status;
		}
	}
	/// <summary>
	/// Write-only pass-throughs to the text view; setBaseAlpha and setBaseColor below go through
	/// them.
	/// </summary>
	public float baseAlpha
	{
		set {
			m_textView.baseAlpha = value;
		}
	}
	public Color baseColor
	{
		set {
			m_textView.baseColor = value;
		}
	}
	
	public void setBaseAlpha( float alpha )
	{
		baseAlpha = alpha;
	}
	public void setBaseRGB( float r, float g, float b )
	{
		m_textView.setBaseRGB( r, g, b );
	}
	public void setBaseColor( Color color )
	{
		baseColor = color;
	}
	public string charaName
	{
		get {
			return m_charaName;
		}
	}
	/// <summary>
	/// While history is disabled, reads get the shared empty list, but the setter still replaces
	/// the real list.
	/// </summary>
	public List<Hashtable> historyList
	{
		get {
			if( m_historyEnable )
				return m_historyInfo.list;
			else
				return s_dummyList;
		}
		set {
			m_historyInfo.list = value;
		}
	}
	public bool historyEnable
	{
		get {
			return m_historyEnable;
		}
		set {
			m_historyEnable = value;
		}
	}
	/// <summary>
	/// Null keys make both save and load do nothing.
	/// </summary>
	public void saveHistry( string character_key, string scenario_key )
	{
		if( character_key == null || scenario_key == null )
			return;
		m_historyInfo.save( character_key, scenario_key );
	}
	public void loadHistry( string character_key, string scenario_key )
	{
		if( character_key == null || scenario_key == null )
			return;
		m_historyInfo.load( character_key, scenario_key );
	}
	/// <summary>
	/// Anchor of the last block that actually set text, or -1 before any such block.
	/// </summary>
	public int lastTextCommandIndex
	{
		get {
			return (m_textSetBlock!=null) ? m_textSetBlock.anchor: -1;
		}
	}
	
	/// <summary>
	/// Shorthand that applies every command, including waits, shakes, speed changes and silents.
	/// </summary>
	public void setTextCommand( AL_CommandBlock block )
	{
		setTextCommand( block, true );
	}
	/// <summary>
	/// With allCommand false, waits, shakes, speed and silent tags and text inside command tags are
	/// skipped and the text is drawn at once; with true they are queued on the text view and played
	/// when drawStart runs.
	/// </summary>
	public void setTextCommand( AL_CommandBlock block, bool allCommand )
	{
		List<AL_SFR_S_Command> arr = block.getTextCommandArray();
		
		// Moves the previous block's pending history into the list before this block starts its
		// own entry.
		m_historyInfo.addHistoryInfo( m_preHisotryInfo );
		m_preHisotryInfo.clear();
		m_charaName = string.Empty;
		
		m_idtList.Clear();
		bool setTextFlg = false;
		// An empty block sets WAIT and returns without any callback, leaving the old text on the
		// view.
		if( arr.Count == 0 )
		{
			m_status = STATUS.WAIT;
			return;
		}
		m_status = STATUS.TEXT_DRAW_WAIT;
		// commandFlg is on between <command> and </command>, where text is compiled as commands
		// rather than shown; textFlg is on between <text> and </text>, where other tags are shown
		// literally.
		bool commandFlg = false;
		bool textFlg = false;
		foreach( AL_SFR_S_Command com in arr )
		{
			switch( (AL_SFR_S_Command.TYPE)com.type )
			{
				case AL_SFR_S_Command.TYPE.TEXT:
					// Only the first command that makeFromText produces is queued; a null block or
					// an empty one adds nothing.
					if( commandFlg )
					{
						if( !allCommand )
							continue;
						AL_CommandBlock cBlock = AL_CommandBlock.makeFromText( com.text );
						if( cBlock != null )
						{
							List<AL_SFR_S_Command> comArr = cBlock.getCommandArray();
							if( comArr.Count >0 )
								m_textView.addCommandProcess( comArr[0].process );
						}
					}
					else
					{
						// The first plain text or tag in the block clears the previous text once;
						// setTextFlg records that this happened.
						if( !setTextFlg )
						{
							m_textView.removeText();
							setTextFlg = true;
						}
						m_textView.setChara( com.text );
					}
					break;
				case AL_SFR_S_Command.TYPE.CHARA_NAME:
					// Inside text tags the raw label is shown; otherwise the name is scanned
					// character by character for tags.
					if( textFlg )
					{
						m_textView.setChara( com.label );
					}
					else
					{
						string tagText = null;
						string charaName = string.Empty;
						// tagText stays null outside a tag; '<' starts collecting, '>' ends it and
						// appends the player name or embedded value, and other characters outside
						// a tag go straight into the name. For example, "<firstname>!" gives the
						// stored first name followed by "!". Unknown tags add nothing.
						for( int j=0; j<com.text.Length; j++ )
						{
							string cc = com.text.Substring(j,1);
							if( cc == "<" )
							{
								tagText += cc;
							}
							else if( cc == ">" )
							{
								tagText += cc;
								AL_TagData tag = m_tagAnalyzer.analyze(tagText);
								if( tag != null )
								{
									switch( tag.type)
									{
										case AL_TagData.TYPE.FAMILY_NAME:
											charaName += (string)m_playerNameJson["second_name"];
											break;
										case AL_TagData.TYPE.FIRST_NAME:
											charaName += (string)m_playerNameJson["first_name"];
											break;
										case AL_TagData.TYPE.EMB_STR:
											string text = m_embTagJsonAnalyzer.getEmbStr( tag.param[0] );
											charaName += text;
											break;
										case AL_TagData.TYPE.EMB_NUM:
											int num = m_embTagJsonAnalyzer.getEmbNum( tag.param[0] );
											charaName += num.ToString();
											break;
									}
								}
								tagText = null;
							}
							else if( tagText == null )
							{
								charaName += cc;
							}
							else
							{
								tagText += cc;
							}
						}
						// The expanded name is kept for charaName and added to the pending history
						// entry.
						m_charaName = charaName;
						m_preHisotryInfo.addCharaName( charaName );
					}
					break;
				case AL_SFR_S_Command.TYPE.IDENTIFIER:
					// Comma-separated identifiers are appended in order; "a,b" adds "a" and then
					// "b".
					string[] idts = com.text.Split( new char[]{','} );
					foreach( string idt in idts )
					{
						m_idtList.Add( idt );
					}
					break;
				case AL_SFR_S_Command.TYPE.TAG:
					// Unknown or malformed tags give null, so for them only the clearing step
					// below runs.
					AL_TagData tag2 = m_tagAnalyzer.analyze( com.label );
					//テキストを設定するよりも前にエンボスタグが出てきたら
					//おいていくと必ず横アライメントの状態が変な状態になる。
					if( !setTextFlg )
					{
						m_textView.removeText();
						setTextFlg = true;
					}
					if( tag2 != null )
					{
						//テキストタグでなく、TEXTフラグが立っていたら文字としてセットして処理終了
						if( tag2.type != AL_TagData.TYPE.TEXT && textFlg )
						{
							m_textView.setChara( com.label );
							break;
						}
						switch( tag2.type )
						{
							case AL_TagData.TYPE.COMMAND:
								if( tag2.isEndTag() )
								{
									commandFlg = false;
								}
								else
								{
									commandFlg = true;
								}
								break;
							case AL_TagData.TYPE.BR:
								if( !tag2.isEndTag() )
								{
									m_textView.setChara( "\n" );
								}
								break;
							case AL_TagData.TYPE.BOLD:
								if( tag2.isEndTag() )
								{
									m_textView.setCurrentBold( false );
								}
								else
								{
									m_textView.setCurrentBold( true );
								}
								break;
							case AL_TagData.TYPE.COLOR:
								if( tag2.isEndTag() )
								{
									m_textView.endColor();
								}
								else
								{
									// Fewer than three components leave the current color
									// unchanged.
									if( tag2.param.Count >= 3 )
									{
										int r = int.Parse(tag2.param[0]);
										int g = int.Parse(tag2.param[1]);
										int b = int.Parse(tag2.param[2]);
										m_textView.setColor( r, g, b );
									}
								}
								break;
							case AL_TagData.TYPE.WAIT:
								// This continue moves on to the next command in the foreach,
								// skipping the rest of this one.
								if( !allCommand )
									continue;
								if( !tag2.isEndTag() )
								{
									m_textView.addWaitProcess( int.Parse(tag2.param[0]) );
								}
								break;
							case AL_TagData.TYPE.SHADOW:
								if( tag2.isEndTag() )
								{
									m_textView.setCurrentShadow( false );
								}
								else
								{
									m_textView.setCurrentShadow( true );
								}
								break;
							case AL_TagData.TYPE.BORDER:
								if( tag2.isEndTag() )
								{
									m_textView.setCurrentBorder( false );
								}
								else
								{
									// The border color changes only when three components are
									// given, but the border is switched on either way.
									if( tag2.param.Count >= 3 )
									{
										int r = int.Parse(tag2.param[0]);
										int g = int.Parse(tag2.param[1]);
										int b = int.Parse(tag2.param[2]);
										m_textView.setBorderColor( r, g, b );
									}
									m_textView.setCurrentBorder( true );
								}
								break;
							case AL_TagData.TYPE.IMG:
								if( !tag2.isEndTag() )
								{
									m_textView.setImage( tag2.param[0] );
								}
								break;
							case AL_TagData.TYPE.SHAKE_WINDOW:
							case AL_TagData.TYPE.SHAKE_DISPLAY:
							case AL_TagData.TYPE.SHAKE_BACKGROUND:
								if( !allCommand )
									continue;
								// Builds a quake command for the delegate; an end tag carries only
								// the quake type and QUAKE_STOP, while a start tag adds x, y, sx
								// and sy in the order the analyzer stored them.
								if( m_quakeTypeTable.ContainsKey( tag2.type ) )
								{
									Hashtable com2 = new Hashtable();
									AL_SFR_S_Command.QUAKE_TYPE quakeType = (AL_SFR_S_Command.QUAKE_TYPE)(int)m_quakeTypeTable[ tag2.type ];
									
									com2.Add( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY_ATRIBUTE.QUAKE_TYPE], quakeType );
									
									if( tag2.isEndTag() )
									{
										com2.Add( AL_SFR_S_Command.COMMAND_TYPE_STR, AL_SFR_S_Command.TABLE.QUAKE_STOP );
									}
									else
									{
										com2.Add( AL_SFR_S_Command.COMMAND_TYPE_STR, AL_SFR_S_Command.TABLE.QUAKE );
										com2.Add( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY_ATRIBUTE.NAME], "0" );
										com2.Add( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY_ATRIBUTE.CLEAR], "0" );
										com2.Add( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY_ATRIBUTE.DEV_X], tag2.param[0] );
										com2.Add( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY_ATRIBUTE.DEV_Y], tag2.param[1] );
										com2.Add( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY_ATRIBUTE.DEV_SX], tag2.param[2] );
										com2.Add( AL_SFR_S_Command.keyName[(int)AL_SFR_S_Command.KEY_ATRIBUTE.DEV_SY], tag2.param[3] );
									}
									
									m_textView.addCommandProcess( com2 );
								}
								break;
							case AL_TagData.TYPE.FAMILY_NAME:
								m_textView.setChara( (string)m_playerNameJson["second_name"] );
								break;
							case AL_TagData.TYPE.FIRST_NAME:
								m_textView.setChara( (string)m_playerNameJson["first_name"] );
								break;
							case AL_TagData.TYPE.TEXT:
								if( tag2.isEndTag() )
								{
									textFlg = false;
								}
								else
								{
									textFlg = true;
								}
								break;
							case AL_TagData.TYPE.SPEED_VAL:
								if( !allCommand )
									continue;
								if( tag2.isEndTag() )
								{
									m_textView.addSetTextSpeedEndProcess();
								}
								else
								{
									int value = int.Parse(tag2.param[0]);
									m_textView.addSetTextSpeedProcess( value );
								}
								break;
							case AL_TagData.TYPE.SPEED_PER:
								if( !allCommand )
									continue;
								if( tag2.isEndTag() )
								{
									m_textView.addSetTextSpeedEndProcess();
								}
								else
								{
									// Percentage of the default speed: with defaultSpeed 80,
									// speedper=50 gives 50/100 = 0.5 and (int)(80*0.5) = 40.
									float per =  int.Parse(tag2.param[0])/100.0f;
									m_textView.addSetTextSpeedProcess( (int)(m_textView.defaultSpeed*per) );
								}
								break;
							case AL_TagData.TYPE.EMB_STR:
								if( !tag2.isEndTag() )
								{
									string text = m_embTagJsonAnalyzer.getEmbStr( tag2.param[0] );
									m_textView.setChara( text );
								}
								break;
							case AL_TagData.TYPE.EMB_NUM:
								if( !tag2.isEndTag() )
								{
									int num = m_embTagJsonAnalyzer.getEmbNum( tag2.param[0] );
									m_textView.setChara( num.ToString() );
								}
								break;
							case AL_TagData.TYPE.NUM:
								// Without a delegate a num tag shows nothing.
								if( m_delegate != null )
								{
									int num = m_delegate.scenarioTextViewOnReceivedKeyVariable( tag2.param[0] );
									m_textView.setChara( num.ToString() );
								}
								break;
							case AL_TagData.TYPE.RUBY:
								if( tag2.isEndTag() )
								{
									m_textView.endRuby();
								}
								else
								{
									m_textView.startRuby( tag2.param[0] );
								}
								break;
							case AL_TagData.TYPE.SILENT:
								if( !allCommand )
									continue;
								if( tag2.isEndTag() )
								{
									m_textView.addSilentEndProcess();
								}
								else
								{
									m_textView.addSilentSetProcess();
								}
								break;
						}
					}
					break;
			}
		}
		
		// A block that neither cleared nor set text also ends with status TEXT_DRAW_END and the
		// end callback, without waiting for drawing.
		if( !setTextFlg )
		{
			//setTextで行われる終了時処理をここでも行う必要がある。
			alTextViewOnTextDrawEnded();
		}
		else if( allCommand )
		{
			// The block is kept for drawStart, and its whole text goes into the pending history
			// entry.
			m_textSetBlock = block;
			m_preHisotryInfo.addText( m_textView.text );
		}
		else
		{
			// The text is drawn immediately; in this branch no text is added to history.
			drawAll();
			m_textSetBlock = block;
		}
		
	}
	
	public void drawStart()
	{
		// Status and the start callback change only when drawText reports that drawing began.
		if( m_textView.drawText() )
		{
			m_status = STATUS.TEXT_DRAW;
			if ( m_delegate != null ) {
					m_delegate.scenarioTextViewOnTextDrawStart( m_idtList );
			}
		}
	}
	public void drawAll()
	{
		m_textView.drawAll();
	}
	public bool isTextDrawEnd()
	{
		return m_textView.isTextDrawEnd();
	}
	
	public void alTextViewOnCommandAction(Hashtable process)
	{
		if( m_delegate != null ) {
			m_delegate.scenarioTextViewOnCommandAction(process);
		}
	}
	/// <summary>
	/// Reached from the text view when drawing finishes, and directly from setTextCommand when a
	/// block set no text.
	/// </summary>
	public void alTextViewOnTextDrawEnded()
	{
		m_status = STATUS.TEXT_DRAW_END;
		if ( m_delegate != null ) {
			m_delegate.scenarioTextViewOnTextDrawEnded(m_idtList);
		}
	}
	public void alTextViewOnSilentSet()
	{
		if ( m_delegate != null ) {
			m_delegate.scenarioTextViewOnSilentStart(m_idtList);
		}
	}
	public void alTextViewOnSilentEnd()
	{
		if ( m_delegate != null ) {
			m_delegate.scenarioTextViewOnSilentEnd(m_idtList);
		}
	}
	/// <summary>
	/// 選択肢選択項目を履歴保存する。
	/// </summary>
	/// <param name="text"></param>
	public void setSelectText(string text )
	{
		m_preHisotryInfo.addSelectText(text);
	}
	
	
	
	
	
	/// <summary>
	/// Resolves embedded-value paths through AL_ObjectValueAnalyzer; a missing value becomes an
	/// empty string or 0.
	/// </summary>
	private class EmbTagJsonAnalyzer {
		private Hashtable m_jsonCache = new Hashtable();
		public EmbTagJsonAnalyzer() {}
		
		public string getEmbStr( string path ) {
			string text = AL_ObjectValueAnalyzer.getValue( path );
			return ( text!=null ) ? text: string.Empty;
		}
		public int getEmbNum( string path ) {
			string text = AL_ObjectValueAnalyzer.getValue( path );
			return ( text!=null ) ? int.Parse(text): 0;
		}
	}
}
