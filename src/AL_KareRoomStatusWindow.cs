/*
 * Builds a tappable status panel under a parent object: a background sprite, a level counter, a
 * next-level counter and a cursor sprite, all cut from one texture loaded from FILE_PATH. Call
 * setParent before create, and call create before assigning LvNum or NextLvNum, because those
 * setters write straight into the counters that create makes. Tapping the background, or a
 * successful web API reply reaching Complete, stores the two values in scene data and moves to the
 * status-detail scene. Complete also passes on the reply's "result" table.
 */
using UnityEngine;
using System.Collections;

public class AL_KareRoomStatusWindow : MonoBehaviour, AL_webapi_UserDataDelegate { 
	
	private const string FILE_PATH = "KareRoom/Texture/kareRoomUI";

	private GameObject m_parentObj; //親obj

	
	//作成するもの
	private AL_Number m_statusNum; //数字
	private AL_Number m_nextLvNum; //数字
	private Texture m_texture;
	/// <summary>
	/// Digit sprite descriptions for the two counters; create passes each to
	/// loadFromNumberSpriteInfo together with m_texture.
	/// </summary>
	StatuswindowStatusNumInfo statusNumInfo = new StatuswindowStatusNumInfo();
	StatuswindowNextLvNumInfo nextLvNumInfo = new StatuswindowNextLvNumInfo();

	private AL_KareRoomStatusWindowDelegate m_delegate;

	/// <summary>
	/// Plain copies of the shown values, so onStatusPush and Complete can forward them without
	/// reading back from the counters.
	/// </summary>
	private int m_lvNum;
	private int m_nextLv;
	
	private string m_gameKey = string.Empty;
	private string m_characterKey = string.Empty;
	
	public AL_KareRoomStatusWindow() {

	}
	
	void OnDestroy(){
		m_parentObj = null;
		statusNumInfo = null;
		nextLvNumInfo = null;
		m_statusNum = null;
		m_nextLvNum = null;
		m_texture = null;
		m_delegate = null;
	}
	
	public AL_KareRoomStatusWindowDelegate Delegate{
		set {
			m_delegate = value;
		}
		get {
			return m_delegate;
		}
	}

	public void setParent(GameObject parentObj){
		m_parentObj = parentObj;
	}

	public string GameKey{
		set {
			m_gameKey = value;
		}
	}

	public string CharacterKey{
		set {
			m_characterKey = value;
		}
	}

	/// <summary>
	/// m_statusNum is null until create runs, so this setter throws NullReferenceException if used
	/// earlier; NextLvNum has the same rule for m_nextLvNum.
	/// </summary>
	public int LvNum{
		set {
			m_lvNum = value;
			m_statusNum.number = m_lvNum;
		}
	}

	public int NextLvNum{
		set {
			m_nextLv = value;
			m_nextLvNum.number = m_nextLv;
		}
	}
		
	// 生成
	public void create(){
		
		// ステータスウィンドウ
		GameObject statusWindowBase = new GameObject("StatusWindowBase");
		// Requires setParent to have been called; m_parentObj is otherwise null here.
		statusWindowBase.transform.parent = m_parentObj.transform;
		statusWindowBase.transform.localScale = new Vector3(1, 1, 1);
		//karewindowから見て、karedataとnextLvDataは右に見た時の場所が、statusWindowBaseは左の端の座標を取ってくるので紛らわしい
		statusWindowBase.transform.localPosition = new Vector3(0, -46.0f, 0);
		
		
		
		//相変わらず生成に必要なアトラスをまとめて生成してしまえ
		m_texture = AL_RoomManager.loadTexture(FILE_PATH);
		
		// 窓の後
		
		GameObject windowBack = AL_RoomManager.loadSimpleSprite(m_texture, new Rect(0f, 0f, 402.0f, 94.0f));
		windowBack.transform.parent = statusWindowBase.transform;
		windowBack.name = "WindowBack";
		AL_UISprite windodwUISprite = windowBack.GetComponent<AL_UISprite>();
		windodwUISprite.setPos(8f, -192f);
		// Depth 850 for the background, while the counters and cursor use 849.
		windodwUISprite.setPosZ(850);
		
		// The tap handler is wired by method name, so renaming onStatusPush silently breaks the
		// tap.
		AL_RoomManager.addButtonComponentInChild(windowBack, gameObject, "onStatusPush");
		
		//レベル数字
		GameObject statusNumRoot= new GameObject("statusNum");
		m_statusNum = statusNumRoot.AddComponent<AL_Number>();
		// The level counter uses init(2), while the next-level counter below uses init(3).
		m_statusNum.init(2);
		m_statusNum.transform.parent = statusWindowBase.transform;
		m_statusNum.pivot = AL_Number.Pivot.Center;
		m_statusNum.number = m_lvNum;
		statusNumRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 849.0f);
		// X is written as a difference: 925f-835f is 90, and the next-level counter's 1105f-835f
		// is 270.
		m_statusNum.position = new Vector2(925f-835f, -236f);
		m_statusNum.loadFromNumberSpriteInfo(statusNumInfo, m_texture);
		
		//次までの親密数
		GameObject nextLvNumRoot = new GameObject("nextLvNum");
		m_nextLvNum = nextLvNumRoot.AddComponent<AL_Number>();
		m_nextLvNum.init(3);
		m_nextLvNum.transform.parent = statusWindowBase.transform;
		m_nextLvNum.pivot = AL_Number.Pivot.Center;
		m_nextLvNum.number = m_nextLv;
		nextLvNumRoot.transform.localPosition = new Vector3(0.0f, 0.0f, 849.0f);
		m_nextLvNum.position = new Vector2(1105f-835f, -234f);
		m_nextLvNum.loadFromNumberSpriteInfo(nextLvNumInfo, m_texture);
		
		//カーソル
		GameObject ruleBase = AL_RoomManager.loadSimpleSprite(m_texture, new Rect(402.0f, 0.0f, 46.0f, 52.0f));
		ruleBase.transform.parent = statusWindowBase.transform;
		ruleBase.name = "Cursor";
		AL_UISprite ruleBaseSprite = ruleBase.GetComponent<AL_UISprite>();
		// 925-539 gives an x of 386 for the cursor.
		ruleBaseSprite.setPos(925.0f-539.0f, -214.0f);
		ruleBaseSprite.setPosZ(849);
	}
	/// <summary>
	/// Tap handler: plays the OK sound, stores level and next-level values under the detail keys,
	/// then changes scene without any API call.
	/// </summary>
	void onStatusPush(){
		
		AL_SoundManager.Instance.playOK();
		
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_STATUS_DETAIL_LV", m_lvNum);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_STATUS_DETAIL_LV_NEXT", m_nextLv);
		AL_SceneManager.Instance.nextScene("Scene_KareRoomStatusDetail"); 
		
	}

		
	/**
	 * apiのコンプリート.
	 * 
	 * @param error_code エラーコード.
	 * @param s 通信ストリーム.
	 * @param download_flag ダウンロードが行われたか.
	 */
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
		// On a non-zero error code only an error is logged and the scene stays; on zero the reply
		// must parse to a table whose "result" entry is a Hashtable, or the cast throws.
		if (error_code == 0)
		{
			string res = s.text;
			Hashtable jsonMap = AL_jsonmap.getData(res);
			Hashtable kareData = (Hashtable)jsonMap["result"];
			
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_STATUS_DETAIL_DATA", kareData);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_STATUS_DETAIL_LV", m_lvNum);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_STATUS_DETAIL_LV_NEXT", m_nextLv);
			AL_SceneManager.Instance.nextScene("Scene_KareRoomStatusDetail");
		}
		else
		{
			GlobalDebugLog.Instance.error("API Error [GET_LOVE_DETAIL_INFO]", true);
		}
	}
	// Use this for initialization
	void Start () {
		
	}
		
	// Update is called once per frame
	void Update () {
		
	}
}
