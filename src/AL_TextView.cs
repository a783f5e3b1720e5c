/*
 * Lays out text as one label object per character, then reveals the characters over time or all at
 * once. Characters are added through drawChara, drawCharaAsync, setChara or setImage, which stack
 * them into lines on the shared m_scaleObj child. drawSetText then waits until every label is
 * ready, packs each line horizontally and places ruby labels above their base characters. Update
 * reveals one character per interval. Before each index it runs the wait, speed, silent and
 * command entries that the add*Process methods queued for that index. removeText returns
 * everything to the starting state, either parking labels in a shared cache or destroying them a
 * moment later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// テキストリクエストを開始するインターフェース
/// </summary>
public class AL_TextView : MonoBehaviour, AL_LabelObjectDelegate {
	/// <summary>
	/// Invoked by drawSetText with this view once layout has finished and m_setStatus has become 2,
	/// before any pending drawAll is applied.
	/// </summary>
	public TextViewFunc OnTextDrawingIsReady = null;
	
	//初期表示テキスト
	public string m_presetText=null;

	//現在設定しているテキスト
	private string m_settingText = null;
	
	//コールバック用
	public AL_TextViewDelegate m_delegate = null;

	//表示行数
	public int m_textLineCount = 17;
	
	//トランスフォーム
	private Transform m_trans = null;
	
	//表示中の文字のLabelObjectリスト
	private List<AL_LabelObject> m_codeList = new List<AL_LabelObject>();
	
	//標準文字色
    private Color m_defaultColor = Color.black;
	
	//標準フォントサイズ
	private int m_defaultFontSize = 36;
	
	//標準フォントストレッチX
	public float m_defaultFontStuffRateX = 1.0f;
	
	//標準フォントストレッチY
	public float m_defaultFontStuffRateY = 1.0f;
	
	//文字列表示モード（一文字ずつ表示、テキストまとめて表示）
	private eTextStatus m_textStatus;
	
	//文字列IDのインデックス
	private int m_textDrawIndex;
	
	//経過時間計算用
	private float m_ElapsedTime;
	
	//文字列表示間隔
	private float m_textTime;
	
	//標準文字列表示間隔
	private float m_defaultTextTime;

	//LabelObject関連
	//自描画モードか　文字のLabelObjectを生成して都度表示するか
	private bool m_selfDraw = true;
	
	/// <summary>
	/// 現在の表示設定
	/// </summary>
	private Color m_drawColor = Color.black;
	/// <summary>
	/// Font size given to characters, images and ruby labels added from now on; resetFontSetting
	/// and the defaultFontSize setter put it back to the default.
	/// </summary>
	private int m_drawFontSize;
	/// <summary>
	/// Applied as each label's root color by drawSetText, and reapplied in Update to every
	/// character and its ruby labels on each frame in which m_updateBaseColor is set.
	/// </summary>
	private Color m_baseColor = Color.white;
	private Color m_borderColor = Color.black;
	private bool m_updateBaseColor = false;
	/// <summary>
	/// These three flags are copied into each label when addChara creates it, so changing them
	/// affects only characters added afterwards.
	/// </summary>
	public bool m_currentBold = false;
	public bool m_currentShadow = false;
	public bool m_currentBorder = false;
	
	/// <summary>
	/// Seconds left in a WAIT pause; Update counts it down while the status is eTextStatus_DrawWait
	/// and resumes revealing once it reaches zero or below.
	/// </summary>
	private float m_drawWaitTime = 0.0f;
	
	//文字の描画中に参照される文字列処理の保存先ハッシュ
	//テキストの段数の％キー段数前の文字数を指す
	//値に文字列処理の情報が保持される
	private Hashtable m_textProcessTable = new Hashtable();
	
	//文字色の変更スタック
	private Stack m_stackColor = new Stack();
	
	//文字の描画表示速度の変更スタック
	private Stack<float> m_stackTextTime = new Stack<float>();
	
	//文字列表示間隔最大値、最小値
	private static readonly int MIN_SPEED = 1;               //MIN_WAIT_FRAME_TIMEに対応
    /// <summary>
    /// Speed and wait time map linearly onto each other: speed 1 gives 0.2 seconds per character
    /// and speed 255 gives 0 seconds.
    /// </summary>
    private static readonly int MAX_SPEED = 255;               //MAX_WAIT_FRAME_TIMEに対応
    private static readonly float MIN_WAIT_FRAME_TIME = 0.2f;
    private static readonly float MAX_WAIT_FRAME_TIME = 0.0f;
	/// <summary>
	/// Static measurement cache shared by every view. The key is the font size's digits followed by
	/// the measured string, for example "36A", and the value is a boxed Vector2 of width and
	/// height.
	/// </summary>
	private static Hashtable s_charHeightTable = new Hashtable();
	
	//コードリスト生成前に用意される改行箇所
	//表示時はレイアウト的に必要な改行の段数と合わせて再計算
	private int m_drawLineCount = 0;
	
	//前読み用LabelObject
	private AL_LabelObject m_preLoadLabel=null;
	
	//表示一時停止用Queue
	private Queue<List<AL_LabelObject>> m_removeQueue = new Queue<List<AL_LabelObject>>();
	
	//ルビ表示格納用
	private List<AL_LabelObject> m_rubyCharaAreaList = new List<AL_LabelObject>();
	/// <summary>
	/// One Hashtable per endRuby call, with the keys rubyName, rubyAreaList (the base characters)
	/// and rubyLabelList (the small ruby labels).
	/// </summary>
	private List<Hashtable> m_rubyDataList = new List<Hashtable>();
	/// <summary>
	/// Maps a base character label to the ruby labels that should appear with it; setRubyPosition
	/// fills it, and Update and the label delegate callbacks read it.
	/// </summary>
	private Hashtable m_rubyInfoTable = new Hashtable();
	
	//Ruby描画中に参照される格納先
	private string m_currentRubyName = null;
	
	//行のサイズ
	private float m_breakSize = 0;
	
	//開始値
	private Vector2 m_startPos = new Vector2(0,0);
	
	//文字間最大X値
	private float m_textWidth = 0;
	
	//文字間最大Y値
	private float m_textHeight = 0;
	
	//文章列の省略文字数
	private int m_omissionCount = 0;
	
	//Scaleを設定できるようにGameObject継承
	//HOMEでScaleを叩くとFontMesh作成時のScale値が取れないのでscaleObj追加
	public GameObject m_scaleObj;
	/// <summary>
	/// Applied to this view's own transform in Update whenever m_updateScale is set, rather than to
	/// m_scaleObj.
	/// </summary>
	private Vector3 m_scale = new Vector3(1,1,1);
	private bool m_updateScale = true;
		
	//レンダーテクスチャへの描画フラグ
	public bool m_renderTextureEnable = false;
	/// <summary>
	/// Layer recorded in Awake, restored by updateRenderTarget when render-texture drawing is
	/// turned off.
	/// </summary>
	private int m_backupLayer;
	public bool m_updateRenderTarget = false;

  //文章のキャッシュを行うか
  private bool m_cacheText = false;
  /// <summary>
  /// Static root shared by all views; its children are inactive labels waiting to be reused by
  /// getCacheLabelObj.
  /// </summary>
  private static Transform s_cacheMngTrans = null;
	
	//デフォルトの文字色を設定済みか
	private bool m_setDefaultColor;	
	
	//文字列表示状態管理
	private class TextProcessProparty {
		/// <summary>
		/// Keys inside each queued process Hashtable: TYPE holds a TEXT_PROCESS_TYPE, VALUE holds a
		/// number stored as a string, and PROCESS holds the command table passed to the delegate.
		/// </summary>
		public static readonly string TYPE = "TEXT_PROCESS_TYPE"; //なんの属性か
		public static readonly string VALUE = "value"; //属性の値
		public static readonly string PROCESS = "process"; //プロセスの中身
	}
	
	/// <summary>
	/// WAIT and TEXT_SPEED_SET interrupt the reveal loop, while the other kinds take effect in
	/// place; see callProcessList.
	/// </summary>
	private enum TEXT_PROCESS_TYPE {
		WAIT = 0,
		COMMAND,
		TEXT_SPEED_SET,
		TEXT_SPEED_END,
		SILENT_SET,
		SILENT_END,
	}
	
	/// <summary>
	/// Signature of OnTextDrawingIsReady.
	/// </summary>
	public delegate void TextViewFunc(AL_TextView view);
	
	/// <summary>
	/// Wait is the state before revealing starts, Move reveals characters, DrawWait pauses for a
	/// WAIT process, and End means every character has been released.
	/// </summary>
	public enum eTextStatus {
		eTextStatus_Wait = 0,
		eTextStatus_Move,
		eTextStatus_End,
		eTextStatus_DrawWait,
	}
	
	/// <summary>
	/// Layout progress used by isReady, drawText, drawAll and drawSetText: 0 means layout has not
	/// started, 1 means drawSetText is running, and 2 means positions are final.
	/// </summary>
	private int m_setStatus = 0;
	private int m_count = 0;
	
	/// <summary>
	/// Bundles the arguments of drawChara_Coroutine, because starting a coroutine by name passes
	/// only one object.
	/// </summary>
	private struct DrawCharaParam {
		public string code;
		public Color color;
		public int fontSize;
	}
	
	/// <summary>
	/// 表示完了
	/// </summary>
	/// <returns></returns>
	public bool isReady() {
		// True only after drawSetText has positioned every label and ruby label.
		return m_setStatus == 2 ? true : false;
	}
	
	/// <summary>
	/// 一文字の幅取得
	/// </summary>
	/// <param name="fontSize"></param>
	/// <param name="code"></param>
	/// <returns></returns>
	public static float getCharaWidth(int fontSize, string code) {
		return getCharaSize(fontSize, code).x;
	}
	
	/// <summary>
	/// 一文字の高さ取得
	/// </summary>
	/// <param name="fontSize"></param>
	/// <returns></returns>
	public static float getCharHeight(int fontSize) {
		// Measures a capital A at the given size, which stands in as the line height for every
		// string.
		return getCharaSize(fontSize, "A").y;
	}
	
	/// <summary>
	/// 文字列のサイズ取得
	/// </summary>
	/// <param name="fontSize"></param>
	/// <param name="code"></param>
	/// <returns></returns>
	private static Vector2 getCharaSize(int fontSize, string code) {
		Vector2 size = Vector2.zero;
		
		// A null string is measured as "A", so the cache key becomes the size followed by A.
		if(code == null) {
			code = "A";
		}
		
		string key = fontSize.ToString() + code;
		
		// On a miss, a temporary label is created, measured and destroyed, and the result is kept
		// for the lifetime of the static table, so each size and string pair is built only once.
		if(!s_charHeightTable.ContainsKey(key)) {
			//ない時は作ってサイズを取得
			//FontのParentにManagerを置いているので
			GameObject obj = new GameObject();
			AL_LabelObject label = obj.AddComponent<AL_LabelObject>();
			label.setTextDirect(code);
			label.setFontSize(fontSize);
			
			size.x = label.getTextWidth();
			size.y = label.getTextHeight();
			
			GameObject.Destroy(obj);
			
			s_charHeightTable.Add(key, size);
		}else{
			size = (Vector2)s_charHeightTable[key];
		}
		
		return size;
	}
	
	/// <summary>
	/// 文字列の速さから表示間隔に変換
	/// </summary>
	/// <param name="waitStr"></param>
	/// <returns></returns>
	public static float speedToWaitTime(float speed) {
		// Clamped to the range 1 to 255 first. For example, speed 128 gives ratio 127/254 = 0.5
		// and a wait of 0.2 + (0 - 0.2) * 0.5 = 0.1 seconds.
		speed = Mathf.Clamp(speed, MIN_SPEED, MAX_SPEED);
		
		float ratio = (speed - MIN_SPEED) / (MAX_SPEED - MIN_SPEED);
		float waitFrame = MIN_WAIT_FRAME_TIME + ((MAX_WAIT_FRAME_TIME - MIN_WAIT_FRAME_TIME) * ratio);
		
		return waitFrame;
	}
	
	/// <summary>
	/// 表示間隔を表記上の文字列の速さに変換
	/// </summary>
	/// <param name="time"></param>
	/// <returns></returns>
	public static float waitTimeToSpeed(float time) {
		// Inverse of speedToWaitTime with no clamping. For example, 0.1 seconds gives (0.1 - 0.2)
		// * 254 / -0.2 + 1 = 128.
		float speed = ((time - MIN_WAIT_FRAME_TIME) * (MAX_SPEED - MIN_SPEED) / (MAX_WAIT_FRAME_TIME - MIN_WAIT_FRAME_TIME)) + MIN_SPEED;
		
		return speed;
	}
	
	// Use this for initialization
	void Awake () {
		//コンポーネントを取得
		m_trans = this.gameObject.transform;
		
		//レイアウト用のGameObject生成
		m_scaleObj = new GameObject("scaleObj");
		// Every character, image and ruby label is parented under this child, so
		// updateRenderTarget can shift them all together by moving one object.
		m_scaleObj.transform.parent = m_trans;
		m_scaleObj.transform.localPosition = Vector3.zero;
		m_scaleObj.transform.localScale = new Vector3(1,1,1);
		
		// Kept so that turning render-texture drawing off can move the hierarchy back to the
		// original layer.
		m_backupLayer = this.gameObject.layer;
		
		//初期表示状態
		m_textStatus = eTextStatus.eTextStatus_Wait;
	}
	
	// Use this for initialization
	void Start () {
		// The current draw style starts from the defaults before any preset text is laid out.
		m_drawColor = m_defaultColor;
		m_drawFontSize = m_defaultFontSize;
		//初期表示テキストがセットされていたら、表示開始
		if(m_presetText != null) {
			if(m_selfDraw){
				// In self-draw mode the preset text is laid out and drawAll is requested
				// immediately, so it appears without a timed reveal.
				drawChara(m_presetText, m_defaultColor, m_defaultFontSize, true);
			}else{
				setText(m_presetText);
			}
		}
		m_trans.localScale = m_scale;
	}
	
	void OnDestroy() {
		// Labels are handed to the cache or queued for destruction here, together with all layout
		// and process state.
		removeText();
		
		GameObject.Destroy(m_preLoadLabel);
	}
	
	// Update is called once per frame
	void Update () {
		//レンダーテクスチャに描画するかどうか
		if(m_updateRenderTarget) {
			// Render target and scale changes are only flagged by their setters and are applied
			// here on the next frame.
			updateRenderTarget();
			m_updateRenderTarget = false;
		}
	
		if(m_updateScale) {
			m_trans.localScale = m_scale;
			m_updateScale = false;
		}
		
		//文字列を指定した間隔で順に表示していく
		if(m_setStatus == 2) {
			// A negative interval would make the reveal loop below run forever, so it is floored
			// at zero.
			if(m_textTime < 0) {
				m_textTime = 0.0f;
			}
			switch(m_textStatus) {
				//表示終了
			case eTextStatus.eTextStatus_Wait:
				break;
				
				//文字が表示中
			case eTextStatus.eTextStatus_Move:
				//経過時間を元に、予定の表示時間を超えているかを判定
				m_ElapsedTime += Time.deltaTime;
				//コードリストから現在の段数から表示単位を割り出して表示
				//文字列系の制御コードがTextProcessTableにあるかをチェックし、
				//あれば表示前のプロセス処理を行う
				int num = m_codeList.Count;
				// Catches up on every character that is due this frame. With an interval of 0 the
				// whole list is released in one frame, because m_ElapsedTime stays at least 0.
				while (m_ElapsedTime >= m_textTime && m_textDrawIndex < num) {
					m_ElapsedTime -= m_textTime;
					// Runs the processes queued for the current index before that character
					// appears. A false result means a WAIT or speed change stopped the loop, so
					// the character is left for a later frame.
					if(!updateTextProcess()) {
						return;
					}
					if(m_textDrawIndex < num) {
						//文字列を表示
						AL_LabelObject obj = m_codeList[m_textDrawIndex];
						// drawStart begins the label's own reveal; the view then moves on to the
						// next index.
						obj.drawStart();
						//表示をすすめる
						++m_textDrawIndex;
					}else{
						m_ElapsedTime = 0;
						break;
					}
				}
				//最後まで表示しきったら表示終了
				if(num == 0 || m_codeList[num - 1].status == AL_LabelObject.eStatus.eStatus_End) {
					// Processes keyed one past the last character, such as a trailing command, run
					// here before the text is marked finished.
					if(!updateTextProcess()) {
						return;
					}
					m_textStatus = eTextStatus.eTextStatus_End;
					
					// Fires any entries still left in the table, then empties it so nothing runs
					// twice.
					allProcess();
					
					textDrawEnded();
				}
				break;
				
				//表示終了
			case eTextStatus.eTextStatus_End:
				break;
				
			case eTextStatus.eTextStatus_DrawWait:
				// The state returns to Move once the pause is used up; time keeps building up in
				// m_ElapsedTime only while in Move.
				if(m_drawWaitTime <= 0.0f) {
					m_textStatus = eTextStatus.eTextStatus_Move;
				}else{
					m_drawWaitTime -= Time.deltaTime;
				}
				break;
			}
			
			// The base color goes to each character and to the ruby labels linked to it, so fading
			// the base color fades both together.
			if(m_updateBaseColor){
				foreach(AL_LabelObject label in m_codeList) {
					label.setRootColor(m_baseColor);
					
					List<AL_LabelObject> rubyLabelList = m_rubyInfoTable[label] as List<AL_LabelObject>;
					if (rubyLabelList != null) {
						foreach (AL_LabelObject rubyLabel in rubyLabelList) {
							rubyLabel.setRootColor(m_baseColor);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 文字列表示状態を切り替える処理があった時に、その処理をするか
	/// </summary>
	/// <returns></returns>
	private bool updateTextProcess() {
		// The table is keyed by character index; a missing index yields null, which
		// callProcessList treats as nothing to do.
		List<Hashtable> processList = m_textProcessTable[m_textDrawIndex] as List<Hashtable>;
		// When the default interval is 0, text is meant to appear at once, so waits and speed
		// changes are skipped while commands and silent markers still fire.
		if(!callProcessList(processList, m_defaultTextTime == 0.0f)) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// 全ての文字列処理情報を削除
	/// </summary>
	/// <param name="processList"></param>
	/// <returns></returns>
	private void allProcess() {
		//最後の文字までの文字数
		int codeNum = m_codeList.Count;
		
		// The bound is inclusive because processes added after the last character are keyed at
		// m_codeList.Count.
		for(int i=0; i<=codeNum; ++i) {
			List<Hashtable> processList = m_textProcessTable[i] as List<Hashtable>;
			callProcessList(processList, true);
		}
		
		//表示の終わらないプロセスはないか
		m_textProcessTable.Clear();
	}
	
	/// <summary>
	/// 文字列処理情報の削除
	/// </summary>
	/// <param name="processList"></param>
	/// <returns></returns>
	private bool callProcessList(List<Hashtable> processList, bool drawAll) {
		// Entries run in the order they were added for this index; an entry without a TYPE key is
		// ignored.
		if(processList != null) {
			foreach(Hashtable process in processList) {
				//キーが含まれているか
				if(!process.ContainsKey(AL_TextView.TextProcessProparty.TYPE)) {
					continue;
				}
				switch((AL_TextView.TEXT_PROCESS_TYPE)process[AL_TextView.TextProcessProparty.TYPE]) {
				//文字間の時間で表示が止まる
				case AL_TextView.TEXT_PROCESS_TYPE.WAIT:
					// In drawAll mode a wait is dropped rather than paused on.
					if(drawAll) {
						break;
					}
					// VALUE holds milliseconds as text, so "500" becomes a 0.5 second pause.
					m_drawWaitTime = int.Parse(process[AL_TextView.TextProcessProparty.VALUE] as string) / 1000.0f;
					m_textStatus = eTextStatus.eTextStatus_DrawWait;
					
					// Removing the handled entries up to this one before returning means the next call
					// resumes past this wait instead of waiting again. The list is then left with the
					// remaining entries for that index.
					processList.RemoveRange(0, processList.IndexOf(process) + 1);
					return false;
					
				// Commands are passed to the delegate unchanged and are dropped when no delegate
				// is set.
				case AL_TextView.TEXT_PROCESS_TYPE.COMMAND:
					if(m_delegate != null){
						Hashtable command = process[AL_TextView.TextProcessProparty.PROCESS] as Hashtable;
						m_delegate.alTextViewOnCommandAction(command);
					}
					break;
				case AL_TextView.TEXT_PROCESS_TYPE.TEXT_SPEED_SET:
					if(drawAll) {
						break;
					}
					// The current interval is pushed so that a later TEXT_SPEED_END can restore
					// it, which lets speed changes nest.
					m_stackTextTime.Push(m_textTime);
					// VALUE is a speed from 1 to 255, not a time; for example, "128" gives 0.1
					// seconds per character.
					m_textTime = speedToWaitTime(int.Parse(process[AL_TextView.TextProcessProparty.VALUE] as string));
					
					// The handled entries are removed and false is returned, which stops the
					// reveal loop for this frame; the next call resumes with the entries left for
					// this index.
					processList.RemoveRange(0, processList.IndexOf(process) + 1);
					return false;
				case AL_TextView.TEXT_PROCESS_TYPE.TEXT_SPEED_END:
					if(drawAll) {
						break;
					}
					// An unmatched end falls back to the default interval instead of popping an
					// empty stack.
					if(m_stackTextTime.Count > 0) {
						m_textTime = m_stackTextTime.Pop();
					}else{
						m_textTime = m_defaultTextTime;
					}
					break;
				// The silent markers only notify the delegate and do not change timing.
				case AL_TextView.TEXT_PROCESS_TYPE.SILENT_SET:
					if(m_delegate != null){
						m_delegate.alTextViewOnSilentSet();
					}
					break;
				case AL_TextView.TEXT_PROCESS_TYPE.SILENT_END:
					if(m_delegate != null){
						m_delegate.alTextViewOnSilentEnd();
					}
					break;
				}
			}
			// After a full pass the list is emptied, so each entry fires once.
			processList.Clear();
		}
		return true;
	}
	
	/// <summary>
	/// デリゲートを紐付ける
	/// </summary>
	public AL_TextViewDelegate _delegate
	{
		get {return m_delegate;}
		set{m_delegate = value;}
	}

	/// <summary>
	/// Sets x and y to the same value and leaves z unchanged; the scale is applied in the next
	/// Update.
	/// </summary>
	public void setScale(float scale) {
		m_scale.x = scale;
		m_scale.y = scale;
		m_updateScale = true;
	}
	
	public void setScaleX(float scale) {
		m_scale.x = scale;
		m_updateScale = true;
	}
	
	public void setScaleY(float scale) {
		m_scale.y = scale;
		m_updateScale = true;
	}
	
	public void setScaleXY(float x, float y) {
		m_scale.x = x;
        m_scale.y = y;
		m_updateScale = true;
	}
	
	/// <summary>
	/// 初期表示間隔
	/// </summary>
	public int defaultSpeed
	{
		// The getter converts the stored wait time back to a speed and truncates it, so a value
		// set and then read back can differ slightly because of float rounding.
		get {return (int)waitTimeToSpeed(m_defaultTextTime);}
		set{
			m_defaultTextTime = speedToWaitTime(value);
		}
	}
	
	/// <summary>
	/// デフォルトのテキストカラー
	/// </summary>
	public Color defaultColor
	{
		get {return m_defaultColor;}
		set{
			m_defaultColor = value;
		}
	}
	
	/// <summary>
	/// デフォルトのフォントサイズ
	/// </summary>
	public int defaultFontSize
	{
		get {return m_defaultFontSize;}
		set{
			m_defaultFontSize = value;
			// Changing the default size also changes the size used for the next characters, even
			// inside a styled run.
			m_drawFontSize = m_defaultFontSize;
		}
	}
	
	/// <summary>
	/// デフォルトのフォントストレッチXサイズ
	/// </summary>
	public float defaultFontStuffRateX
	{
		get {return m_defaultFontStuffRateX;}
		set{
			m_defaultFontStuffRateX = value;
		}
	}
	
	/// <summary>
	/// デフォルトのフォントストレッチYサイズ
	/// </summary>
	public float defaultFontStuffRateY
	{
		get {return m_defaultFontStuffRateY;}
		set{
			m_defaultFontStuffRateY = value;
		}
	}
	
	/// <summary>
	/// ベースのアルファ値
	/// </summary>
	/// <returns></returns>
	public float baseAlpha
	{
		get { return m_baseColor.a; }
		set{
			// Only the alpha changes; Update pushes the new color to the labels because the update
			// flag is set.
			m_baseColor.a = value;
			m_updateBaseColor = true;
		}
	}
	
	/// <summary>
	/// ベースの色
	/// </summary>
	/// <returns></returns>
	public Color baseColor
	{
		get { return m_baseColor; }
		set{
			m_baseColor = value;
			m_updateBaseColor = true;
		}
	}
	
	/// <summary>
	/// ベースのアルファ値を変える
	/// </summary>
	/// <param name="alpha"></param>
	public void setBaseAlpha(float alpha) {
		baseAlpha = alpha;
	}
	
	/// <summary>
	/// ベースの色のRGBのみ変える
	/// </summary>
	/// <param name="r"></param>
	/// <param name="g"></param>
	/// <param name="b"></param>
	public void setBaseRGB(float r, float g, float b) {
		// Alpha is kept, and only the RGB channels are replaced.
		m_baseColor.r = r;
		m_baseColor.g = g;
		m_baseColor.b = b;
		m_updateBaseColor = true;
	}
	
	/// <summary>
	/// ベースのカラーを変える
	/// </summary>
	/// <param name="color"></param>
	public void setBaseColor(Color color) {
		baseColor = color;
	}
	
	
	/// <summary>
	/// 表示アクティブフラグ
	/// </summary>
	public bool visible
	{
		get { return m_visible; }
		set{
			// Applies to every character label and to every ruby label recorded by endRuby, not
			// only to labels created later.
			m_visible = value;
			foreach(AL_LabelObject label in m_codeList) {
				label.visible = m_visible;
			}
			foreach(Hashtable rubyData in m_rubyDataList) {
				foreach(AL_LabelObject rubyLabel in (List<AL_LabelObject>)rubyData["rubyLabelList"]) {
					rubyLabel.visible = m_visible;
				}
			}
		}
	}
	private bool m_visible = true;
	
	/// <summary>
	/// 横幅
	/// </summary>
	public float textWidth {
		get {
			// Computed lazily and only once layout is ready, as the largest local x plus label
			// width over all characters, then cached until removeText sets it back to 0.
			if(m_textWidth == 0 && m_codeList.Count > 0){
				float textWidth = 0;
				if(isReady()) {
					foreach(AL_LabelObject label in m_codeList) {
						float width = label.gameObject.transform.localPosition.x + label.getTextWidth();
						textWidth = Mathf.Max(textWidth, width);
					}
					m_textWidth = textWidth;
				}
			}
			return m_textWidth;
		}
	}
	
	/// <summary>
	/// 縦幅
	/// </summary>
	public float textHeight {
		get {
			return m_textHeight;
		}
	}
		
	/// <summary>
	/// 表示テキスト
	/// </summary>
	public string text
	{
		// Holds the concatenation of every string passed to drawChara, drawCharaAsync or setChara
		// since the last removeText, or the whole string given to setText.
		get {return m_settingText;}
	}
	
	/// <summary>
	/// 文字列省略
	/// </summary>
	public int omissionCount
	{
		get {return m_omissionCount;}
		set{m_omissionCount = value;}
	}
	
	public bool renderTextureEnable
	{
		get{ return m_renderTextureEnable; }
		set{
			bool inval = value;
			// Changes are ignored while a previous change is still waiting for Update to apply it,
			// and setting the current value again does nothing.
			if(!m_updateRenderTarget && m_renderTextureEnable != inval) {
				m_renderTextureEnable = inval;
				m_updateRenderTarget = true;
			}
		}
	}

  public bool cacheText { 
    set {
      m_cacheText = value;
      // The shared cache root is created by the first view that turns caching on and is then
      // reused by all views.
      if (m_cacheText && s_cacheMngTrans == null) {
        s_cacheMngTrans = new GameObject("TextLabelCache").transform;
        s_cacheMngTrans.transform.localPosition = Vector3.zero;
        s_cacheMngTrans.transform.localScale = Vector3.one;
      }
    }
  }

	/// <summary>
	/// レンダテクスチャに更新
	/// </summary>
	private void updateRenderTarget() {
		if(m_renderTextureEnable)
		{
			//生成したTextObjectの親階層を探し見つかったらScrollViewのRenderTextureに描画
			Transform parent = this.transform.parent;
			// Walks up the parents to the nearest AL_ScrollView and moves this whole hierarchy
			// onto that scroll view's render layer.
			while(parent!=null){
				AL_ScrollView scroll = parent.GetComponent<AL_ScrollView>();
				if(scroll!=null){
					AL_Layer.MoveToLayer(this.gameObject.transform, scroll.renderLayer);
					// Places m_scaleObj at the world origin as seen in the scroll view's parent
					// space.
					m_scaleObj.transform.localPosition = parent.transform.InverseTransformPoint(Vector3.zero);
					break;
				}
				parent = parent.transform.parent;
			}
		}
		else
		{
			// Turning the flag off restores the layer saved in Awake and undoes the offset and any
			// scale on m_scaleObj.
			AL_Layer.MoveToLayer(this.gameObject.transform, m_backupLayer);
			m_scaleObj.transform.localScale = Vector3.one;
			m_scaleObj.transform.localPosition = Vector3.zero;
		}

		// Each label is told the new mode as well, so its own rendering follows.
		foreach(AL_LabelObject label in m_codeList){
			label.renderTextureEnable = m_renderTextureEnable;
		}
	}
	
	/// <summary>
	/// 表示テキストをリセット
	/// </summary>
	public void removeText()
	{
		// Stops an unfinished drawCharaAsync, so that it cannot go on adding characters to the
		// cleared state.
		StopCoroutine("drawChara_Coroutine");
		
    // In cache mode, labels are parked under the shared cache root, unloaded and deactivated
    // instead of destroyed.
    if (m_cacheText && s_cacheMngTrans != null) {
      foreach (AL_LabelObject label in m_codeList) {
        label.transform.parent = s_cacheMngTrans;
        label.Unload();
        // Image labels carry an AL_IconObject added by setImage; it is removed so that a reused
        // label becomes plain text again.
        AL_IconObject icon = label.GetComponent<AL_IconObject>();
        if (icon != null) {
          Destroy(icon);
        }
        label.gameObject.SetActive(false);
      }
      foreach (Hashtable rubyData in m_rubyDataList) {
        List<AL_LabelObject> rubyLabelList = (List<AL_LabelObject>)rubyData["rubyLabelList"];
        if (rubyLabelList != null && rubyLabelList.Count > 0) {
          foreach (AL_LabelObject rubyLabel in rubyLabelList) {
            rubyLabel.transform.parent = s_cacheMngTrans;
            rubyLabel.setText(string.Empty);
            rubyLabel.gameObject.SetActive(false);
          }
        }
      }
      m_codeList.Clear();
    } else {
      // Without caching, the character and ruby labels are collected into one batch before the
      // lists are cleared.
      List<AL_LabelObject> removeList = new List<AL_LabelObject>();
      removeList.AddRange(m_codeList);
      
      m_codeList.Clear();
      foreach(Hashtable rubyData in m_rubyDataList){
        List<AL_LabelObject> rubyLabelList = (List<AL_LabelObject>)rubyData["rubyLabelList"];
        if (rubyLabelList != null && rubyLabelList.Count > 0) {
          removeList.AddRange(rubyLabelList);
        }
      }
      
      foreach(AL_LabelObject label in removeList) {
        if(label != null){
          // They are moved far off screen and hidden at once, since destruction waits until
          // removeQueue runs.
          label.transform.localPosition = new Vector3(-100000, -100000, 0);
          label.visible = false;
        }
      }

      m_removeQueue.Enqueue(removeList);

      // Each call queues one batch and schedules one removeQueue call 0.1 seconds later, so
      // batches are destroyed in the order they were removed.
      Invoke("removeQueue", 0.1f);
    }
		
		//デフォルトに戻しておく
		m_drawLineCount = 0;
		// Resets the layout, process and ruby state, so the next text starts at the top left with
		// a fresh line count.
		m_textWidth = 0;
		m_textHeight = 0;
		m_textProcessTable.Clear();
		m_rubyInfoTable.Clear();
		m_settingText = null;
		m_textStatus = eTextStatus.eTextStatus_Wait;
		m_textDrawIndex = 0;
		m_startPos.x = 0;
		m_startPos.y = 0;
		m_currentRubyName = null;
		m_rubyCharaAreaList.Clear();
		// Stopping drawSetText and setting m_setStatus to 0 makes the next drawText or drawAll run
		// layout again from the start.
		StopCoroutine("drawSetText");
		m_setStatus = 0;
		m_rubyDataList.Clear();
		m_drawAllFlag = false;
		
		// Clears the color and speed stacks and the bold, shadow and border flags, so styles do
		// not carry over to the next text.
		resetFontSetting();
	}
	
  public void removeQueue() {
    // Destroys one queued batch per call, matching the single Invoke made for that batch.
    if (m_removeQueue.Count > 0) {
	    List<AL_LabelObject> removeList = m_removeQueue.Dequeue();
	    foreach(AL_LabelObject label in removeList) {
	      Destroy(label.gameObject);
	    }
	  }
	}

	/// <summary>
	/// 文字表示の状態を初期化
	/// </summary>
	private void resetFontSetting() {
		m_stackColor.Clear();
		m_stackTextTime.Clear();
		m_drawColor = m_defaultColor;
		m_drawFontSize = m_defaultFontSize;
		m_borderColor = Color.black;
		setCurrentBold(false);
		setCurrentShadow(false);
		setCurrentBorder(false);
	}

	/// <summary>
	/// テキストキャッシュから取得
	/// </summary>
	/// <returns></returns>
	private AL_LabelObject getCacheLabelObj() {
		AL_LabelObject labelObj = null;
		// Takes the first child of the shared cache root; callers reparent it under their own
		// m_scaleObj, which removes it from the pool.
		if(s_cacheMngTrans!=null && s_cacheMngTrans.childCount>0 ){
			labelObj = s_cacheMngTrans.GetChild(0).GetComponent<AL_LabelObject>();
		}
		return labelObj;
	}

	/// <summary>
	/// 一文字を表示
	/// </summary>
	/// <param name="code">文字</param>
	/// <param name="color">表示色</param>
	/// <param name="fontSize">フォントサイズ</param>
	/// <returns></returns>
	private AL_LabelObject addChara(string code, Color textColor, int fontSize) {

		//今何文字目かのカウント
		int charaNum = m_codeList.Count;
		
    AL_LabelObject label = null;
  
    // A cached label is reactivated when caching is on and one is available; otherwise a new
    // GameObject is created.
    if (m_cacheText) {
			label = getCacheLabelObj();                                            //キャッシュからオブジェクトを取得
      if (label != null) {                                                   //取得できた場合
        label.gameObject.SetActive(true);                                      //GameObjectをアクティブにする。
      }
    }
    if (label == null) {
			label = new GameObject().AddComponent<AL_LabelObject>();
  	}
  	
		//リストに設定
		m_codeList.Add(label);

		//文字列コンポーネント生成
		label.gameObject.name = "AL_LabelObject " + (string.Format("{0:00}", charaNum) + code);
		// The label takes the view's current layer, so text added while drawing to a render
		// texture lands on the same layer.
		label.gameObject.layer = this.gameObject.layer;
    // Parenting under m_scaleObj makes the view's scale and render-target offset apply to the
    // character.
    label.transform.parent = m_scaleObj.transform;
		label.visible = m_visible;
		
		//制御用Delegate
		label.setDelegate(this);
		
		//デフォルトサイズ
		label.setFontSize(fontSize);
		
		//表示文字列
		label.setText(code);
		
		//文字色
		label.setTextColor(textColor);
		
		//影
		label.setShadow(m_currentShadow);
		
		//太字
		label.setBold(m_currentBold);
		
		//縁取り
		label.setBorder(m_currentBorder, m_borderColor);
		
		//Transform初期化
		label.gameObject.transform.localPosition = new Vector3(0,0,0);
		// Position starts at zero; the caller sets y for the line, and drawSetText sets x after
		// the widths are known.
		label.gameObject.transform.localScale = new Vector3(1,1,1);

		//ルビ情報に格納
		if(m_currentRubyName != null){
			// While a ruby run is open, each new character is recorded as part of the base text
			// for that ruby.
			m_rubyCharaAreaList.Add(label);
		}
		
		return label;
	}
	
	/// <summary>
	/// 文字列を表示
	/// </summary>
	/// <param name="text">文字列</param>
	/// <param name="textColor">表示色</param>
	/// <param name="fontSize">フォントサイズ</param>
	/// <param name="effect">表示エフェクト</param>
	/// <param name="breakSize">描画高さ</param>
	/// <returns></returns>
	private List<AL_LabelObject> addText(string text, Color textColor, int fontSize, UILabel.Effect effect, ref float breakSize) {
		
		int textStartNumber = m_codeList.Count;

		List<AL_LabelObject> labelList = new List<AL_LabelObject>();
		// Creates one label per UTF-16 character in order, appending to m_codeList; an empty
		// string adds nothing and returns an empty list.
		for(int i=0; i<text.Length; ++i) {
			string code = text.Substring(i, 1);
			AL_LabelObject label = addChara(code, textColor, fontSize);
			labelList.Add(label);
		}
		
		return labelList;
	}
	
	/// <summary>
	/// 文字列として画像を表示
	/// </summary>
	/// <param name="path">標準ならimage/基本名でよい</param>
	public void setImage(string path) {
		// Images are placed only in self-draw mode, and nothing is added when the image fails to
		// load.
		if(m_selfDraw) {
			AL_ImageJson image = AL_ImageJson.load(path);
			
			if(image == null) {
				return;
			}
			
			//一文字の縦幅を取得
			if(m_breakSize == 0) {
				// When no line height is known yet, one is measured from a temporary "A" label at
				// its default size and scaled by the Y stretch.
				GameObject obj = new GameObject();
				AL_LabelObject label = obj.AddComponent<AL_LabelObject>();
				label.setText("A");
				m_breakSize = label.getTextHeight() * m_defaultFontStuffRateY;
				GameObject.Destroy(obj);
			}
			
			//行数が最大文字数を超えていたら、改行
			if(m_textLineCount > 0 && m_drawLineCount>= m_textLineCount) {
				m_drawLineCount = 0;
				m_startPos.y += m_breakSize;
				m_startPos.x = 0;
			}
			
      AL_LabelObject imageLabel = null; 

      if (m_cacheText) {
        imageLabel = getCacheLabelObj();                                            //キャッシュからオブジェクトを取得
        if (imageLabel != null) {                                                   //取得できた場合
          imageLabel.gameObject.SetActive(true);                                      //GameObjectをアクティブにする。
        }
      }
      if (imageLabel == null) {
        imageLabel = new GameObject().AddComponent<AL_LabelObject>();
      }
			
			//作成のみ
			imageLabel.gameObject.name = "AL_LabelObject " + (string.Format("{0:00}", m_codeList.Count) + " img");
			imageLabel.gameObject.layer = this.gameObject.layer;
			m_codeList.Add(imageLabel);
			imageLabel.setDelegate(this);
			imageLabel.setFontSize(m_drawFontSize);
			imageLabel.setTextColor(m_drawColor);
			
			// The label still goes into m_codeList, so it is revealed, laid out and removed like a
			// character, with the sprite shown through the icon component.
			AL_IconObject iconObj = imageLabel.gameObject.AddComponent<AL_IconObject>();
			iconObj.setSprite(image.texture, image.outer);
			
			imageLabel.gameObject.transform.parent = m_scaleObj.transform;
			// The image sits at the current line's height; its x is filled in by drawSetText like
			// any other entry.
			imageLabel.gameObject.transform.localPosition = new Vector3(0, -m_startPos.y, 0);
			imageLabel.gameObject.transform.localScale = new Vector3(1,1,1);
			
			//visible
			imageLabel.visible = m_visible;
		}
	}
	
	/// <summary>
	/// 制限文字列取得
	/// </summary>
	/// <param name="code"></param>
	/// <returns></returns>
	private string getOmissionCode(string code) {
		// Keeps the total length at m_omissionCount including the ellipsis; for example, a limit
		// of 5 turns "abcdefg" into "abcd…". Newlines are removed only when the text was
		// shortened.
		if(code.Length > m_omissionCount) {
			code = code.Substring(0, m_omissionCount-1) + "…";
			code = code.Replace("\n", string.Empty);
		}
		return code;
	}

	/// <summary>
	/// 文字列を表示間隔で表示（デフォルトの文字を表示）
	/// </summary>
	/// <param name="code"></param>
	public void drawChara(string code) {
		// The default color is copied into the draw color only on the first call, so colors set
		// through setColor before or between calls are kept.
		if(!m_setDefaultColor){
			m_drawColor = m_defaultColor;
			m_setDefaultColor = true;
		}
		
		//表示文字数の制限
		if(code != null && m_omissionCount > 0) {
			// The limit applies to each call's string separately, not to the accumulated text.
			code = getOmissionCode(code);
		}
		
		//表示
		drawChara(code, m_drawColor, m_drawFontSize, true);
	}
	
	/// <summary>
	/// 文字列を表示間隔で表示しない（デフォルトの文字を表示）
	/// </summary>
	/// <param name="code"></param>
	public void setChara(string code) {
		if(!m_setDefaultColor){
			m_drawColor = m_defaultColor;
			m_setDefaultColor = true;
		}
		// The same layout as drawChara, but the characters stay hidden until drawText or drawAll
		// is called.
		drawChara(code, m_drawColor, m_drawFontSize, false);
	}
	
	/// <summary>
	/// 表示文字列
	/// </summary>
	/// <param name="code">文字の一区切り</param>
	/// <param name="color"></param>
	/// <param name="fontSize"></param>
	/// <param name="draw"></param>
	private void drawChara(string code, Color color, int fontSize, bool draw) {
		if(code == null) {
			return;
		}
		
		//自前で描画するかどうか
		if(m_selfDraw) {
			// The starting line position is remembered, so that only the height added by this call
			// is added to m_textHeight.
			float startY = m_startPos.y;
			// 行の高さ取得
			if(m_breakSize == 0) {
				// The line height is fixed by the first call that needs it and is reused until it
				// is set elsewhere.
				m_breakSize = getCharHeight(fontSize) * m_defaultFontStuffRateY;
			}
			
			//１行分を表示する文字列 pタグで処理は終わらないから
			string normalText = string.Empty;
			
			//行の高さを算出　instctでLineを使用する時の対策
			if(m_textHeight == 0 && code.Length > 0) {
				// The first non-empty text counts as one full line of height; later line breaks
				// add to it.
				m_textHeight = m_breakSize;
			}
			
			// m_drawLineCount counts characters on the current line across calls, and
			// m_textLineCount is the number per line. For example, with 3 per line, "abcde" puts
			// "abc" on one line and "de" on the next.
			for(int i = 0; i < code.Length; ++i) {
				//デフォルトの文字を作成
				string c = code.Substring(i, 1);
				
				//デフォルトの１行数をオーバーして、現在の文字が改行ではない
				//これは文字列の総文字数が１行に収まりきらないモード
				if(m_textLineCount > 0 && m_drawLineCount>= m_textLineCount) {
					// A full line is flushed at y = -m_startPos.y, and the cursor moves down one
					// line height; lines go downward in negative y.
					m_drawLineCount = 0;
					var labelList1 = addText(normalText, color, fontSize, UILabel.Effect.None, ref m_breakSize);
					foreach (AL_LabelObject label in labelList1) {
						Vector3 pos = label.gameObject.transform.localPosition;
						label.gameObject.transform.localPosition = new Vector3(pos.x, -m_startPos.y, pos.z);
					}
					normalText = string.Empty;
					m_startPos.y += m_breakSize;
					m_startPos.x = 0;

					// When the character that overflows the line is itself a newline, it is
					// consumed, so one break is produced instead of two.
					if (c.CompareTo("\n") == 0) {
						continue;
					}
				}
				
				//文字列が改行
				//これは表示する文字列の中に改行コードが入っているか
				if(c.CompareTo("\n") == 0) {
					// An explicit newline flushes the pending characters and starts a new line
					// even if the current one is not full.
					m_drawLineCount = 0;

					var labelList2 = addText(normalText, color, fontSize, UILabel.Effect.None, ref m_breakSize);
					foreach (AL_LabelObject label in labelList2) {
						Vector3 pos = label.gameObject.transform.localPosition;
						label.gameObject.transform.localPosition = new Vector3(pos.x, -m_startPos.y, pos.z);
					}
					normalText = string.Empty;
					m_startPos.y += m_breakSize;
					m_startPos.x = 0;
				}
				//一文字作成
				else {
					// Ordinary characters are buffered and only become labels when the line is
					// flushed.
					normalText += c;
					m_drawLineCount++;
				}
			}

			//一時格納した文字列を追加
			var labelList3 = addText(normalText, color, fontSize, UILabel.Effect.None, ref m_breakSize);
			
			// The remaining partial line is placed at the current height, and the cursor stays on
			// that line for the next call.
			foreach (AL_LabelObject label in labelList3) {
				Vector3 pos = label.gameObject.transform.localPosition;
				label.gameObject.transform.localPosition = new Vector3(pos.x, -m_startPos.y, pos.z);
			}
			normalText = string.Empty;
			
			//全文字分の高さ
			m_textHeight += m_startPos.y - startY;
		}
		
		//表示を終えた文字列の文字列を保持しておく
		m_settingText += code;
		
		//DrawCharaで表示した時は文字表示してしまう
		if(draw) {
			// Only the characters are created here; drawAll starts layout when needed and shows
			// everything as soon as layout finishes.
			drawAll();
		}
	}
	
	/// <summary>
	/// 文字列を表示間隔で表示（デフォルトの文字を表示）
	/// </summary>
	/// <param name="code"></param>
	public void drawCharaAsync(string code) {
		
		// A new asynchronous string cancels one still being built.
		StopCoroutine("drawChara_Coroutine");
		
		//文字列がnullの時は何もしない
		if(code == null) {
			return;
		}
		
		if(!m_setDefaultColor){
			m_drawColor = m_defaultColor;
			m_setDefaultColor = true;
		}
		
		//表示文字数の制限
		if(m_omissionCount > 0) {
			code = getOmissionCode(code);
		}
		
		//表示
		DrawCharaParam param = new DrawCharaParam();
		param.code = code;
		param.color = m_drawColor;
		// This uses the default font size rather than the current draw size.
		param.fontSize = defaultFontSize;
		// Starting by name is what lets removeText and the next call stop it with StopCoroutine.
		StartCoroutine("drawChara_Coroutine", param);
	}
	
	/// <summary>
	/// 表示文字列
	/// </summary>
	/// <param name="param">文字列、表示色、フォントサイズ</param>
	private IEnumerator drawChara_Coroutine(DrawCharaParam param) {
		
		// Same layout rules as drawChara, but creation is spread across frames and each width
		// overflow waits half a second.
		string code = param.code;
		Color color = param.color;
		int fontSize = param.fontSize;
		float startY = m_startPos.y;
		
		//自前で描画するかどうか
		if(m_selfDraw) {
			
			// 行の高さ取得
			if(m_breakSize == 0) {
				m_breakSize = getCharHeight(fontSize) * m_defaultFontStuffRateY;
			}
			
			//描画負荷分散
			yield return 1;
			
			//１行分を表示する文字列 pタグで処理は終わらないから
			string normalText = string.Empty;
			
			//行の高さを算出　instctでLineを使用する時の対策
			if(m_textHeight == 0 && code.Length > 0) {
				m_textHeight = m_breakSize;
			}
			
			for(int i = 0; i < code.Length; ++i) {
				//デフォルトの文字を作成
				string c = code.Substring(i, 1);
				
				//デフォルトの１行数をオーバーして、現在の文字が改行ではない
				//これは文字列の総文字数が１行に収まりきらないモード
				if(m_textLineCount > 0 && m_drawLineCount>= m_textLineCount) {
					
					m_drawLineCount = 0;
					
					// The labels are created before the pause and positioned after it, so they sit
					// at y 0 until the wait ends.
					var labelList1 = addText(normalText, color, fontSize, UILabel.Effect.None, ref m_breakSize);

					//行ず回うち用待機
					yield return new WaitForSeconds(0.5f);
					
					// The flushed line is placed at the current line height, and the cursor then
					// moves down one line.
					foreach (AL_LabelObject label in labelList1) {
						Vector3 pos = label.gameObject.transform.localPosition;
						label.gameObject.transform.localPosition = new Vector3(pos.x, -m_startPos.y, pos.z);
					}
					normalText = string.Empty;
					m_startPos.y += m_breakSize;
					m_startPos.x = 0;
					
					if (c.CompareTo("\n") == 0) {
						continue;
					}
				}
				
				//文字列が改行
				//これは表示する文字列の中に改行コードが入っているか
				if (c.CompareTo("\n") == 0) {
					m_drawLineCount = 0;
					
					var labelList2 = addText(normalText, color, fontSize, UILabel.Effect.None, ref m_breakSize);
					
					//描画負荷分散
					yield return 1;
					
					foreach (AL_LabelObject label in labelList2) {
						// Unity's null check skips labels destroyed while the coroutine was
						// suspended.
						if(label!=null){
							Vector3 pos = label.gameObject.transform.localPosition;
							label.gameObject.transform.localPosition = new Vector3(pos.x, -m_startPos.y, pos.z);
						}
					}
					normalText = string.Empty;
					m_startPos.y += m_breakSize;
					m_startPos.x = 0;
				}
				//一文字作成
				else {
					normalText += c;
					m_drawLineCount++;
				}
			}
			
			//一時格納した文字列を追加
			var labelList3 = addText(normalText, color, fontSize, UILabel.Effect.None, ref m_breakSize);
			
			//描画負荷分散
			yield return 1;
			
			foreach (AL_LabelObject label in labelList3) {
				if(label!=null){
					Vector3 pos = label.gameObject.transform.localPosition;
					label.gameObject.transform.localPosition = new Vector3(pos.x, -m_startPos.y, pos.z);
				}
			}
			normalText = string.Empty;
			
			//全文字分の高さ
			m_textHeight += m_startPos.y - startY;
		}
		
		//表示を終えた文字列の文字列を保持しておく
		m_settingText += code;
		
		// The characters are revealed at once, like drawChara with draw set to true.
		drawAll();
	}
	
	/// <summary>
	/// 先読み文字列を作成する
	/// </summary>
	/// <param name="text"></param>
	public void setPreLoadText(string text) {
		// Creates a label holding the given text and keeps a reference to it; its GameObject is
		// queued for destruction immediately.
		GameObject obj = new GameObject();
		m_preLoadLabel = obj.AddComponent<AL_LabelObject>();
		m_preLoadLabel.setText(text);
		GameObject.Destroy(obj);
	}
	
	/// <summary>
	/// 指定した文字列を表示した時の行数を返却
	/// </summary>
	/// <param name="text"></param>
	/// <returns>行数</returns>
	public int getDrawLineCount(string code) {
		// Uses the same wrapping rules as drawChara without creating labels, starting from an
		// empty line. For example, with 3 characters per line, "abcde" gives 2, "ab\ncd" gives 2,
		// and an empty string gives 0.
		int drawLineCount = 0; //引数の文字列を表示した時の行数
		
		int charLineCount = 0; //行に表示中の文字数
		
		//自前で描画するかどうか
		if(m_selfDraw) {
			// 行の高さ取得
			float breakSize = getCharHeight(m_drawFontSize);
			
			//１行分を表示する文字列 pタグで処理は終わらないから
			string normalText = string.Empty;

			//初期化
			Vector2 startPos = Vector2.zero;
			float textHeight = 0;
			
			//行の高さを算出　instctでLineを使用する時の対策
			if(code.Length > 0) {
				textHeight = breakSize;
				// Any non-empty string takes at least one line.
				drawLineCount = 1;
			}
			
			
			for(int i = 0; i < code.Length; ++i) {
				//デフォルトの文字を作成
				string c = code.Substring(i, 1);
				
				//デフォルトの１行数をオーバーして、現在の文字が改行ではない
				//これは文字列の総文字数が１行に収まりきらないモード
				if(m_textLineCount > 0 && charLineCount >= m_textLineCount) {
					// A full line adds a line; a newline at that point is consumed, just as in
					// drawChara.
					drawLineCount++;
					charLineCount = 0;
					startPos.y += breakSize;
					startPos.x = 0;
					
					if (c.CompareTo("\n") == 0) {
						//文字列（normalText）をここで一発書いちゃうと改行が入っちゃうので、処理ＮＧ
						continue;
					}
				}
				
				//文字列が改行
				//これは表示する文字列の中に改行コードが入っているか
				if(c.CompareTo("\n") == 0) {
					// An explicit newline always adds a line, so a trailing newline counts one
					// more line.
					drawLineCount++;
					charLineCount = 0;
					startPos.y += breakSize;
					startPos.x = 0;
				}
				//一文字作成
				else {
					normalText += c;
					charLineCount++;
				}
			}
			
			//全文字分の高さ
			textHeight += startPos.y;
		}
		return drawLineCount;
	}
	
	/// <summary>
	/// 文字列を設定
	/// </summary>
	/// <param name="text"></param>
	public void setText(string text) {
		//自前で描画するかどうか
		if(m_selfDraw) {
			// In self-draw mode this method does nothing; text must go through drawChara, setChara
			// or drawCharaAsync.
			Debug.Log("If selfDraw enable. setText is Disable");
			return;
		}
		
		Debug.Log("setText="+text);

		// Unlike the drawChara paths, this replaces any existing text instead of appending to it.
		removeText();

		// 色
		Color color = m_defaultColor;
		// エフェクト
		UILabel.Effect effect = UILabel.Effect.None;

		if(text != null) {
			float breakSize = 0;
			addText(text, color, m_drawFontSize, effect, ref breakSize);
			
			int count1 = 0;
			float totalWidth = 0;
			float totalHeight = 0;
			// Labels are placed left to right by their widths, starting a new row after each
			// m_textLineCount labels; a value of 0 disables wrapping.
			foreach (AL_LabelObject label in m_codeList) {
				Transform trans = label.gameObject.transform;
				trans.localPosition = new Vector3(totalWidth, -totalHeight, trans.localPosition.z);
				totalWidth += label.getTextWidth();
				
				count1 ++;
				if(m_textLineCount != 0 && m_textLineCount <= count1){
					count1 = 0;
					totalWidth = 0;
					totalHeight += breakSize;
				}
			}
		}
		
        m_settingText = text;
	}
	
	/// <summary>
	/// スタック積んで色を変える
	/// </summary>
	/// <param name="r"></param>
	/// <param name="g"></param>
	/// <param name="b"></param>
	public void setColor(int r, int g, int b) {
	// The previous color is pushed, so endColor can restore it; channels are in the range 0 to 255
	// and are clamped, so 300 becomes 1.
	m_stackColor.Push(m_drawColor);
    m_drawColor = new Color(
        Mathf.Clamp((float)r / 255f, 0f, 1f),
        Mathf.Clamp((float)g / 255f, 0f, 1f),
        Mathf.Clamp((float)b / 255f, 0f, 1f)
        );
	}
	
	/// <summary>
	/// スタック積んで色を変える
	/// </summary>
	/// <param name="color"></param>
	public void setColor(Color color) {
		// Pushes the current color, as the integer overload does, so colors nest.
		m_stackColor.Push(m_drawColor);
		m_drawColor = color;
	}
	
	/// <summary>
	/// 今後設定していく文字の縁取り色を変える
	/// </summary>
	/// <param name="r"></param>
	/// <param name="g"></param>
	/// <param name="b"></param>
	public void setBorderColor(int r, int g, int b) {
    // Border color is not stacked; it stays until it is changed again or resetFontSetting puts it
    // back to black.
    m_borderColor = new Color(
        Mathf.Clamp((float)r / 255f, 0f, 1f),
        Mathf.Clamp((float)g / 255f, 0f, 1f),
        Mathf.Clamp((float)b / 255f, 0f, 1f)
        );
	}
	
	/// <summary>
	/// 今後設定していく文字の縁取り色を変える
	/// </summary>
	/// <param name="color"></param>
	public void setBorderColor(Color color) {
		m_borderColor = color;
	}
	
	/// <summary>
	/// スタックに積んである色を戻す
	/// </summary>
	public void endColor() {
		// Calling endColor with nothing pushed is ignored.
		if(m_stackColor.Count <= 0) {
			return;
		}
		
		// The stack is non-generic, so the stored Color comes back boxed and is unboxed here.
		Color color = (Color)m_stackColor.Pop();
		m_drawColor = color;
	}
	
	/// <summary>
	/// 次の文章を太字にするかどうか
	/// </summary>
	/// <param name="bold"></param>
	public void setCurrentBold(bool bold) {
		m_currentBold = bold;
	}
	
	/// <summary>
	/// 次の文章に影をつけるかどうか
	/// </summary>
	/// <param name="shadow"></param>
	public void setCurrentShadow(bool shadow) {
		m_currentShadow = shadow;
	}
	
	/// <summary>
	/// 次の文章の縁取りをするかどうか
	/// </summary>
	/// <param name="border"></param>
	public void setCurrentBorder(bool border) {
		m_currentBorder = border;
	}
	
	/// <summary>
	/// テキスト表示開始
	/// </summary>
	/// <returns></returns>
	public bool drawText() {
		// Each start resets the interval to the default, which drops any speed left over from an
		// earlier reveal.
		m_textTime = m_defaultTextTime;
		
		bool drawing = false;
		
		// Layout is started if it has not begun; Update reveals characters only once m_setStatus
		// reaches 2.
		if(m_setStatus == 0) {
			StartCoroutine("drawSetText");
		}
		
		// Only the first call after removeText starts a reveal; later calls return false without
		// changing the state.
		if(m_textStatus == eTextStatus.eTextStatus_Wait) {
			//0msecなら作成した文字表示してしまう
			if(m_textTime == 0) {
				// With an instant default speed, everything is shown through drawAll, and false
				// tells the caller no timed reveal is running.
				drawAll();
				return false;
			}
			//初めてデータが取れたので処理中フラグを解除する。
			m_textStatus = eTextStatus.eTextStatus_Move;
			// True means characters will now be revealed over time by Update.
			drawing = true;
		}
    
		return drawing;
	}
	
	/// <summary>
	/// 現在までに追加された文字を全て表示
	/// </summary>
	public void drawAll() {
		// Repeated calls do nothing once the text has reached End.
		if(m_textStatus == eTextStatus.eTextStatus_End) {
			return;
		}
		
		//他の処理も返却する
		m_textStatus = eTextStatus.eTextStatus_End;
		// When layout is finished, each label is shown fully at once.
		if(m_setStatus == 2) {
			foreach (AL_LabelObject label in m_codeList) {
				label.drawAll();
			}
		}else{
			// Otherwise layout is started if needed, and the flag makes drawSetText show every
			// label when it finishes.
			if(m_setStatus == 0) {
				StartCoroutine("drawSetText");
			}
			m_drawAllFlag = true;
		}
		
		// Queued processes are run with waits and speed changes skipped, so commands and silent
		// markers still reach the delegate.
		allProcess();
		
		// The end notification is sent through Invoke rather than called directly.
		Invoke("textDrawEnded", 0);
	}
	
	private bool m_drawAllFlag = false;
	
	/// <summary>
	/// 行末整理
	/// </summary>
	/// <returns></returns>
	private IEnumerator drawSetText() {
		// The guard and the immediate switch to 1 stop a second copy from running if drawText and
		// drawAll both start this.
		if(m_setStatus == 0){
			m_setStatus = 1;
			//行末情報再取得
			yield return 0;
			
			// Running width of the current row.
			float totalWidth = 0;
			// Starts at -1, so that the first label begins at x 0.
			float oldPosY = -1;
			
			foreach (AL_LabelObject label in m_codeList) {
				// Each label is waited on until it is ready, so that getTextWidth returns its
				// final width.
				while(!label.isReady()) {
					yield return 1;
				}
				label.setRootColor(m_baseColor);

				float width = label.getTextWidth();
				Vector3 pos = label.gameObject.transform.localPosition;
				// A change in y means a new row, so x goes back to 0. For example, widths 10 and
				// 12 at y 0 followed by width 8 at y -40 give x values 0, 10 and 0.
				if(oldPosY != pos.y) {
					//違う段にきたらクリア
					totalWidth = 0;
				}
				label.gameObject.transform.localPosition = new Vector3(totalWidth, pos.y, pos.z);
				oldPosY = pos.y;
				totalWidth += width;
			}
			
			// Ruby labels are positioned only after all base characters have their final x.
			foreach(Hashtable rubyData in m_rubyDataList) {
				List<AL_LabelObject> rubyLabelList = (List<AL_LabelObject>)rubyData["rubyLabelList"];
				foreach(AL_LabelObject label in rubyLabelList) {
					while(!label.isReady()) {
						yield return 1;
					}
				}
				setRubyPosition(rubyData);
			}
			
			//終了応答
			m_setStatus = 2;
			// The ready callback runs before a pending drawAll, so listeners see the text still
			// hidden.
			if(OnTextDrawingIsReady!=null){
				OnTextDrawingIsReady(this);
			}
			// Completes a drawAll that was requested while layout was still running.
			if(m_drawAllFlag) {
				foreach (AL_LabelObject obj in m_codeList) {
					obj.drawAll();
				}
				m_drawAllFlag = false;
			}
		}
	}
	
	/// <summary>
	/// 文字列の表示終了
	/// </summary>
	private void textDrawEnded() {
		// Without a delegate, the end of drawing is not reported.
		if(m_delegate!=null){
			m_delegate.alTextViewOnTextDrawEnded();
		}
	}

	/// <summary>
	/// 文字列処理情報を取得
	/// </summary>
	/// <returns></returns>
	private List<Hashtable> getCurrentProcessList() {
		// The key is the current character count, which is the index of the next character to be
		// added.
		return m_textProcessTable[m_codeList.Count] as List<Hashtable>;
	}
	
	/// <summary>
	/// 文字列処理情報を追加
	/// </summary>
	/// <param name="processList"></param>
	private void addCurrentProcessList(List<Hashtable> processList) {
		// Hashtable.Add throws on a duplicate key; getNewCurrentProcessList checks for an existing
		// list first.
		m_textProcessTable.Add(m_codeList.Count, processList);
	}
	
	private List<Hashtable> getNewCurrentProcessList() {
		// Processes added before the same character share one list and run in the order they were
		// added.
		List<Hashtable> processList = getCurrentProcessList();
		if(processList == null) {
			processList = new List<Hashtable>();
			addCurrentProcessList(processList);
		}
		return processList;
	}
	
	/// <summary>
	/// 文字列処理情報を追加（文字の表示待機）
	/// </summary>
	/// <param name="waitFrame"></param>
	public void addWaitProcess(int waitFrame) {
		// For example, after "ab" has been added, addWaitProcess(500) is keyed at 2 and pauses 0.5
		// seconds before "c" appears.
		List<Hashtable> processList = getNewCurrentProcessList();
		
		Hashtable process = new Hashtable();
		process.Add (AL_TextView.TextProcessProparty.TYPE, AL_TextView.TEXT_PROCESS_TYPE.WAIT);
		process.Add (AL_TextView.TextProcessProparty.VALUE, string.Format("{0}", waitFrame));
		
		processList.Add(process);
	}
	
	/// <summary>
	/// 文字列処理情報を追加（文字速度を変える）
	/// </summary>
	/// <param name="time"></param>
	public void addSetTextSpeedProcess(int time) {
		// The value is a speed from 1 to 255 that is converted to an interval only when it runs,
		// and it stays in effect until a matching end process.
		List<Hashtable> processList = getNewCurrentProcessList();
		
		Hashtable process = new Hashtable();
		process.Add (AL_TextView.TextProcessProparty.TYPE, AL_TextView.TEXT_PROCESS_TYPE.TEXT_SPEED_SET);
		process.Add (AL_TextView.TextProcessProparty.VALUE, string.Format("{0}", time));
		
		processList.Add(process);
	}
	
	/// <summary>
	/// 文字列処理情報追加（文字速度を戻す）
	/// </summary>
	public void addSetTextSpeedEndProcess() {
		// Restores the speed that was active before the most recent speed process, or the default
		// if none was pushed.
		List<Hashtable> processList = getNewCurrentProcessList();
		
		Hashtable process = new Hashtable();
		process.Add (AL_TextView.TextProcessProparty.TYPE, AL_TextView.TEXT_PROCESS_TYPE.TEXT_SPEED_END);
		
		processList.Add(process);
	}
	
	/// <summary>
	/// 文字列処理情報を追加（文字列播音開始）
	/// </summary>
	public void addSilentSetProcess() {
		List<Hashtable> processList = getNewCurrentProcessList();
		
		Hashtable process = new Hashtable();
		process.Add (AL_TextView.TextProcessProparty.TYPE, AL_TextView.TEXT_PROCESS_TYPE.SILENT_SET);
		
		processList.Add(process);
	}
	
	/// <summary>
	/// 文字列処理情報追加（文字列播音終了）
	/// </summary>
	public void addSilentEndProcess() {
		List<Hashtable> processList = getNewCurrentProcessList();
		
		Hashtable process = new Hashtable();
		process.Add (AL_TextView.TextProcessProparty.TYPE, AL_TextView.TEXT_PROCESS_TYPE.SILENT_END);
		
		processList.Add(process);
	}
	
	/// <summary>
	/// 文字列処理情報を追加（カスタム処理を通知）
	/// </summary>
	/// <param name="commandProcess"></param>
	public void addCommandProcess(Hashtable commandProcess) {
		List<Hashtable> processList = getNewCurrentProcessList();
		
		Hashtable process = new Hashtable();
		process.Add (AL_TextView.TextProcessProparty.TYPE, AL_TextView.TEXT_PROCESS_TYPE.COMMAND);
		process.Add (AL_TextView.TextProcessProparty.PROCESS, commandProcess);
		
		processList.Add(process);
	}
	
	/// <summary>
	/// 文字列の表示終了しているか
	/// </summary>
	/// <returns></returns>
	public bool isTextDrawEnd() {
		int num = m_codeList.Count;
		// Finished when there are no characters or when the last label has reached eStatus_End;
		// Update uses the same check.
		return num == 0 || m_codeList[num - 1].status == AL_LabelObject.eStatus.eStatus_End ? true : false;
	}
	
	/// <summary>
	/// ルビ表示開始処理
	/// </summary>
	/// <param name="name"></param>
	public void startRuby(string name) {
		// Characters added until endRuby are recorded as the base text for this ruby string.
		m_currentRubyName = name;
	}
	
	/// <summary>
	/// ルビ表示終了処理
	/// </summary>
	public void endRuby() {
		// A ruby with no base characters creates no labels and is dropped.
		if(m_rubyCharaAreaList.Count > 0){
			List<AL_LabelObject> rubyLabelList = new List<AL_LabelObject>();
			// One small label is made for each character of the ruby string, reusing cached labels
			// when caching is on.
			for(int i=0; i<m_currentRubyName.Length; ++i) {
				
				AL_LabelObject label = null;
			
		        if (m_cacheText) {
		          label = getCacheLabelObj();                                            //キャッシュからオブジェクトを取得
		          if (label != null) {                                                   //取得できた場合
		            label.gameObject.SetActive(true);                                      //GameObjectをアクティブにする。
		          }
		        }
		        if (label==null) {									
			        label = new GameObject().AddComponent<AL_LabelObject>();
				}
				label.gameObject.name = "rubyObject";
				label.gameObject.layer = this.gameObject.layer;
				label.gameObject.transform.parent = m_scaleObj.transform;
				rubyLabelList.Add(label);
				// Ruby labels use 35% of the current size, truncated; for example, 36 gives 12.
				label.setFontSize((int)(m_drawFontSize*0.35f));
				label.setText(m_currentRubyName[i].ToString());
				label.setTextColor(m_drawColor);
	
				label.gameObject.transform.localScale = new Vector3(1,1,1);
			}
			Hashtable rubyData = new Hashtable();
			List<AL_LabelObject> rubyCharaAreaList = new List<AL_LabelObject>();
			// The base list is copied, because m_rubyCharaAreaList is cleared below for the next
			// ruby.
			rubyCharaAreaList.AddRange(m_rubyCharaAreaList);
			rubyData.Add ("rubyName", m_currentRubyName);
			rubyData.Add ("rubyAreaList", rubyCharaAreaList);
			rubyData.Add ("rubyLabelList", rubyLabelList);
			
			m_rubyDataList.Add(rubyData);
		}
		
		// Closes the ruby run, so later characters are no longer attached.
		m_currentRubyName = null;
		m_rubyCharaAreaList.Clear();
	}
	
	private void setRubyPosition(Hashtable rubyData) {
		//ルビ用ラベルの位置合わせ
		string rubyName = (string)rubyData["rubyName"];
		List<AL_LabelObject> rubyCharaAreaList = (List<AL_LabelObject>)rubyData["rubyAreaList"];
		List<AL_LabelObject> rubyLabelList = (List<AL_LabelObject>)rubyData["rubyLabelList"];
		// Called from drawSetText after all base and ruby labels are ready, so their widths and
		// positions are final.
		if(rubyCharaAreaList.Count > 0){			
			//ルビ表示済み順のラベルリストからルビ表示ラベル生成
			float rubyNameTotalWidth = 0;
			float rubyNameTotalHeight = 0;
			// The ruby's total width is the sum of its label widths times the X stretch, and its
			// height is the tallest label.
			foreach(AL_LabelObject rubyLabelCtl in rubyLabelList) {
				rubyNameTotalWidth += rubyLabelCtl.getTextWidth() * m_defaultFontStuffRateX;
				rubyNameTotalHeight = Mathf.Max(rubyNameTotalHeight, rubyLabelCtl.getTextHeight());
			}
			
			Vector3 firstPos = new Vector3();
			Vector3 endPos = new Vector3();
			Vector3 setPos = new Vector3();
			Transform trans;
			
			AL_LabelObject rubyArea = rubyCharaAreaList[0];
			trans = rubyArea.gameObject.transform;
			firstPos = trans.localPosition;
			
			rubyArea = rubyCharaAreaList[rubyCharaAreaList.Count-1];
			trans = rubyArea.gameObject.transform;
			endPos = trans.localPosition;
			
			float charaAreaWidth = 0;
			foreach(AL_LabelObject rubyArea1 in rubyCharaAreaList) {
				charaAreaWidth += rubyArea1.getTextWidth() * m_defaultFontStuffRateX;
			}
			
			float stretch = 0;
			
			// A shorter ruby is spread out evenly. For example, a base of 72 with a ruby of three
			// 12-wide characters gives a gap of (72 - 36) / 4 = 9, placing the labels at x + 9, x
			// + 30 and x + 51.
			if(charaAreaWidth > rubyNameTotalWidth) {
				//ルビを表示する文字列よりもルビの振られている文字列の方が長い
				//全体隙間を空ける
				stretch = (charaAreaWidth - rubyNameTotalWidth) / (rubyLabelList.Count+1);
				setPos.x = (firstPos.x + stretch);
			}else{
				//ルビの振られている文字列よりも、ルビを表示する文字列のほうが長い
				stretch = 0;
				// A longer ruby is centered over the base, so it starts half the excess to the
				// left of the first base character.
				setPos.x = (firstPos.x + (charaAreaWidth - rubyNameTotalWidth) * 0.5f);
			}
			
			// The ruby row is raised above the first base character by half the ruby height.
			setPos.y = (firstPos.y + rubyNameTotalHeight*0.5f);
			
			
			//true時は添え字を表示する
			//m_baseの描画更新処理をする為
			bool addRubyInfoTable = false;
			foreach(AL_LabelObject rubyLabel in rubyLabelList) {
				trans = rubyLabel.gameObject.transform;
				trans.localPosition = new Vector3(setPos.x, setPos.y, 0);
				
				//テキストキャッシュ対策
				addRubyInfoTable = false;
				// Each ruby label is linked to the last base character whose x is at or left of
				// it, scanning from the end down to index 1.
				for(int i=rubyCharaAreaList.Count-1; i!=0; --i) {
					AL_LabelObject rubyCharaArea = rubyCharaAreaList[i];
					Transform currentTrans = rubyLabel.gameObject.transform; 
					if (currentTrans.localPosition.x >= rubyCharaArea.gameObject.transform.localPosition.x) {
						List<AL_LabelObject> rubyInfoList = m_rubyInfoTable[rubyCharaArea] as List<AL_LabelObject>;
						if (rubyInfoList == null) {
							rubyInfoList = new List<AL_LabelObject>();
							m_rubyInfoTable.Add(rubyCharaArea, rubyInfoList);
						}
						addRubyInfoTable = true;
						rubyInfoList.Add(rubyLabel);
						break;
					}
				}
				// A label not linked by the scan, including every label when there is one base
				// character, goes to the first base character.
				if(!addRubyInfoTable) {
					//テキストキャッシュ対策
					AL_LabelObject rubyCharaArea = rubyCharaAreaList[0];
					List<AL_LabelObject> rubyInfoList = m_rubyInfoTable[rubyCharaArea] as List<AL_LabelObject>;
					if (rubyInfoList == null) {
						rubyInfoList = new List<AL_LabelObject>();
						m_rubyInfoTable.Add(rubyCharaArea, rubyInfoList);
					}
					rubyInfoList.Add(rubyLabel);
				}
				
				// Advances by the label's width plus the gap, so spacing matches the calculation
				// above.
				setPos.x += (rubyLabel.getTextWidth() * m_defaultFontStuffRateX) + stretch;
			}
		}
	}
	
	public void alLabelObject_OnStart(AL_LabelObject label) {
		//ルビ示管理
		List<AL_LabelObject> rubyLabelList = m_rubyInfoTable[label] as List<AL_LabelObject>;
		if (rubyLabelList != null) {
			foreach (AL_LabelObject rubyLabel in rubyLabelList) {
				rubyLabel.drawStart();
			}
		}
	}
	
	public void alLabelObject_OnAll(AL_LabelObject label) {
		//ルビ示管理
		List<AL_LabelObject> rubyLabelList = m_rubyInfoTable[label] as List<AL_LabelObject>;
		if (rubyLabelList != null) {
			foreach (AL_LabelObject rubyLabel in rubyLabelList) {
				rubyLabel.drawAll();
			}
		}
	}

	/// <summary>
	/// Texture rebuilds of a label need no handling here.
	/// </summary>
	public void allabelObject_OnTextureRebuild(AL_LabelObject label){
	}
}
