/*
 * Slides a talk window up from below, showing five action buttons, a close button, and left and
 * right buttons that change a number between 1 and LevelMax. Awake builds everything from one
 * texture and parks the window at startPos. open() and close() set up an AL_Line between startPos
 * and endPos. Update then waits a few frames, eases the y position over 0.5 s, snaps to the end,
 * tells the delegate, and flips m_openFlg. Taps on the action and close buttons go to the
 * delegate; an action tap also closes the window.
 */
using UnityEngine;

public class TalkWindowNumInfo : AL_NumberSpriteInfo {
	protected override void init(){
		for (int i = 0; i < 10; i++) {
			// Uses the same digit names as StatuswindowNextLvNumInfo, but with its own start
			// position (0, 570) and size 36×43.
			setNumberSpriteName(i, "StatuswindowNextLvNumInfo" + i);
		}
		
		setCommaSpriteName("StatuswindowNextLvNumInfo_comma");
		
		m_startNumberPos.Set(0.0f, 570.0f);
		m_numberSize.Set(36, 43);
		
		m_startCommaPos.Set(0, 0);
		m_commaSize.Set(0, 0);
	}
	
}

public class AL_KareRoomTalkWindow : MonoBehaviour {
	private const int BUTTON_MAX = 5;
	private const float WIN_MOVE_TIME = 0.5f;
	/// <summary>
	/// Frames to wait before each slide starts, reset after each slide ends; the number display
	/// also starts at this value.
	/// </summary>
	private const int DEFAULT_WAIT_FRAME = 10;
	private AL_KareRoomTalkWindowDelegate m_delegate;


	private AL_Number m_numCompo;
	private TalkWindowNumInfo m_numInfo = new TalkWindowNumInfo();
	/// <summary>
	/// Upper bound for the right button; with the default of 1, the number can never be raised.
	/// </summary>
	private int m_numMax = 1;

	private AL_Line m_line;
	
	private float m_nowTime;
	/// <summary>
	/// startPos is the hidden y and endPos the shown y; Awake can shift both for 4S displays.
	/// </summary>
	private int startPos = -1300;
	private int endPos = -980;
	/// <summary>
	/// Not read by any method here.
	/// </summary>
	private string[] BUTTON_NAME = {"KI", "DO", "AI", "RAKU", "NAZO"};

	private int m_waitTime = DEFAULT_WAIT_FRAME;
	/// <summary>
	/// m_moveFlg blocks open, close and action taps during a slide; m_openFlg is true only after an
	/// opening slide has finished.
	/// </summary>
	private bool m_moveFlg;
	private bool m_openFlg;

	private void OnDestroy() {
		m_delegate = null;
		m_numCompo = null;
		m_numInfo = null;
		m_line = null;
	}

	//////////////////////////////////////////////////////////////////////
	public AL_KareRoomTalkWindowDelegate Delegate { get { return m_delegate; } set { m_delegate = value; } }

	/// <summary>
	/// Reads and writes the AL_Number display, so it is valid only after Awake has created
	/// m_numCompo.
	/// </summary>
	public int NowLv { get { return m_numCompo.number; } set { m_numCompo.number = value; } }
	public int LevelMax { set { m_numMax = value; } }

/////////////////////////////////////////////////////////////////////
	void Awake() {

		if (AL_Screen.Is4SDisplay) {
			// 4s設置のため、見た目を調整
			startPos += Mathf.FloorToInt(AL_Screen.extra4SHeight);
			endPos += Mathf.FloorToInt(AL_Screen.extra4SHeight);
		}

		gameObject.transform.localScale = new Vector3(1, 1, 1);
		gameObject.transform.localPosition = new Vector3(0, startPos, 0);	
		
		Texture tex				= AL_RoomManager.loadTexture("KareRoom/Texture/KareRoomtalkWindow");
		GameObject talkWindow	= AL_RoomManager.loadSimpleSprite(tex, new Rect(0f,0f,687f,290f));
		talkWindow.transform.parent = gameObject.transform;
		talkWindow.name			= "WindowBack";
		AL_UISprite talkWindowLogic = talkWindow.GetComponent<AL_UISprite>();
		talkWindowLogic.setPos(17, 0);
		talkWindowLogic.setPosZ(820);

		// The texture holds one 126×125 cell per button every 136 px, with a second cell 135 px
		// lower handed to createButton. On screen the buttons sit every 132 px from x 32, so
		// button 4 is at x 560.
		for (int i = 0; i < BUTTON_MAX; i++) {
			GameObject actionButton = AL_RoomManager.createButton(tex, 
			                                                      new Rect(0 + i * 136, 300, 126, 125),
			                                                      new Rect(0 + i * 136, 435, 126, 125),
			                                                      this.gameObject, 
			                                                      "onActionButtonClicked");
			// The index is used as the object name because onActionButtonClicked parses it back to
			// find which button was tapped.
			actionButton.name = i.ToString();
			actionButton.transform.parent = gameObject.transform;
			actionButton.transform.localScale = new Vector3(1, 1, 1);
			actionButton.transform.localPosition = new Vector3(32 + 132 * i, -90, 0);
		}
		
		GameObject closeButton = AL_RoomManager.createButton(tex, 
		                                                     new Rect(697, 0, 141, 38),
		                                                     new Rect(848, 0, 141, 38),
		                                                     this.gameObject, 
		                                                     "onCloseButtonClicked");
		closeButton.name = "CLOSE_BUTTON";
		closeButton.transform.parent = gameObject.transform;
		closeButton.transform.localScale = new Vector3(1, 1, 1);
		closeButton.transform.localPosition = new Vector3(289, -222, 0);
		
		GameObject leftButton = AL_RoomManager.createButton(tex, 
		                                                     new Rect(697, 48, 68, 68),
		                                                     new Rect(697, 116, 68, 68),
		                                                     this.gameObject, 
		                                                     "onLeftButtonClicked");
		leftButton.name = "LEFT_BUTTON";
		leftButton.transform.parent = gameObject.transform;
		leftButton.transform.localScale = new Vector3(1, 1, 1);
		leftButton.transform.localPosition = new Vector3(165, -8, 0);
		
		GameObject rightButton = AL_RoomManager.createButton(tex, 
		                                                     new Rect(765, 48, 68, 68),
		                                                     new Rect(765, 116, 68, 68),
		                                                     this.gameObject, 
		                                                     "onRightButtonClicked");
		rightButton.name = "RIGHT_BUTTON";
		rightButton.transform.parent = gameObject.transform;
		rightButton.transform.localScale = new Vector3(1, 1, 1);
		rightButton.transform.localPosition = new Vector3(491, -8, 0);
		
		GameObject nextLvNum = new GameObject("nextLvNum");
		m_numCompo = nextLvNum.AddComponent<AL_Number>();
		m_numCompo.init(2);
		m_numCompo.transform.parent      = gameObject.transform;
		m_numCompo.pivot         = AL_Number.Pivot.Center;
		m_numCompo.number        = DEFAULT_WAIT_FRAME;
		// z 819 is just below the window back's 820, as with the other panels' number layering.
		nextLvNum.transform.localPosition = new Vector3(0.0f, 0.0f, 819.0f);
		m_numCompo.position      = new Vector2(428.0f, -20.0f);
		m_numCompo.loadFromNumberSpriteInfo(m_numInfo, tex);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (m_moveFlg == true) {
			// Starting from 10, the first nine frames return early and the slide begins on the
			// tenth, when the counter reaches 0.
			m_waitTime--;
			if (m_waitTime > 0) {
				return;
			}

			m_nowTime += Time.deltaTime;

			// The elapsed time is normalised over 0.5 s (0.25 s gives 0.5), eased with
			// getCubicOut, and mapped onto the line between the two positions.
			float now = m_nowTime / WIN_MOVE_TIME;
			now = AL_Easing.getCubicOut(now, 1);
			float nowPos = m_line.getValue(now);
			
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
			                                                 nowPos,
			                                                 gameObject.transform.localPosition.z);

			if (m_nowTime >= WIN_MOVE_TIME) {

				// The last frame's time can overshoot 0.5 s, so the window is snapped to the exact
				// end. The end is endPos after opening and startPos after closing, since m_openFlg
				// still holds the state from before the slide.
				float setEnd = endPos;
				if (m_openFlg) {
					setEnd = startPos;
					m_delegate.onCloseFinished();
				} else {
					m_delegate.onOpenFinished();
				}

				gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
				                                                 setEnd,
				                                                 gameObject.transform.localPosition.z);
				m_moveFlg = false;
				// Resets the delay for the next slide and flips m_openFlg only after the delegate
				// has been notified.
				m_waitTime = DEFAULT_WAIT_FRAME;

				m_openFlg = !m_openFlg;
			}
		}
	}

	///////////////////////////////////////////////////////////////
	public void open() {
		// Ignored while a slide is running or when the window is already open; the slide waits out
		// the current m_waitTime.
		if (m_moveFlg == true) {
			return;
		}
		// 開いていたら何もしない
		if (m_openFlg == true) {
			return;
		}
		
		m_line = null;
		m_line = new AL_Line();
		m_line.init(startPos, endPos);
		
		m_moveFlg = true;
		m_nowTime = 0.0f;
	}
	
	/// <summary>
	/// Forces an instant close whatever the state: time is set to the full duration, the wait is
	/// cleared and the window is marked open. The next Update then snaps to startPos, calls
	/// onCloseFinished and clears m_openFlg.
	/// </summary>
	public void closeNotime() {
		m_line = null;
		m_line = new AL_Line();
		m_line.init(endPos, startPos);

		m_moveFlg = true;
		m_nowTime = WIN_MOVE_TIME;
		m_waitTime = 0;

		m_openFlg = true;
	}

	/// <summary>
	/// Ignored while a slide is running or when the window is not fully open.
	/// </summary>
	public void close() {
		if (m_moveFlg == true) {
			return;
		}
		// 開いていなかったら何もしない
		if (m_openFlg == false) {
			return;
		}

		m_line = null;
		m_line = new AL_Line();
		m_line.init(endPos, startPos);
		
		m_moveFlg = true;
		m_nowTime = 0.0f;
	}

	//////////////////////////////////////////////////////////////////////
	public void onActionButtonClicked(GameObject obj) {
		if (m_moveFlg == true) {
			return;
		}
		AL_SoundManager.Instance.playOK();
		// Names "0" to "4" become actions "1" to "5", so button "2" reports "3".
		int butNum = int.Parse(obj.name);
		string action = (butNum + 1).ToString();
		
		// close() runs before the delegate call and itself does nothing if the window is not fully
		// open.
		close();
		m_delegate.onActionButtonTaped(action);
	}

	/// <summary>
	/// Not guarded by m_moveFlg, so the delegate and the NG sound fire even during a slide, while
	/// close() ignores the request.
	/// </summary>
	public void onCloseButtonClicked(GameObject obj) {
		m_delegate.onCloseButtonTaped();
		AL_SoundManager.Instance.playNG();
		close();
	}

	private void onLeftButtonClicked(GameObject obj) {
		// The number never goes below 1; taps at the limit play no sound.
		if (m_numCompo.number > 1) {
			AL_SoundManager.Instance.playOK();
			m_numCompo.number--;
		}
	}
	
	private void onRightButtonClicked(GameObject obj) {
		// The number never goes above LevelMax; with the default maximum of 1 every tap is
		// ignored.
		if (m_numCompo.number < m_numMax) {
			AL_SoundManager.Instance.playOK();
			m_numCompo.number++;
		}
	}

}
