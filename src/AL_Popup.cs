/*
 * Shows native Android popup windows through a Java plugin object and brings the plugin's
 * string-argument calls back into Unity. Both create methods first tear down any earlier plugin
 * object, then make a new one and call its init with the receiver child's name and the screen
 * scale. They then pass one comma-joined string of image names plus the body text or a URL. A
 * static table keyed by instance ID records which components have a popup open, and ActiveFlg
 * reads it. The entry is removed when a button is pressed or the component is destroyed, and
 * onButtonDown also fires OnButtonPressed before closing.
 */
using System;
using System.Collections;

public class AL_Popup : UnityEngine.MonoBehaviour
{
	public enum WINDOW_TYPE
	{
		NORMAL,
		GATYA
	}

	public enum TITLE_TYPE
	{
		buy,
		confirm,
		itemcnt,
		itempercent,
		lowstorage,
		maildelete,
		namecheck,
		netfoul,
		notice,
		present,
		sale,
		stillsave,
		storyexit,
		storylord,
		storyskip,
		use,
		info,
		replay,
		privacy,
		none
	}

	public enum BUTTON_TYPE
	{
		buy,
		cancel,
		close,
		delete,
		enter,
		exit,
		no,
		OK,
		play,
		present,
		restart,
		resume,
		retry,
		sale,
		save,
		skip,
		trade,
		use,
		yes,
		none
	}

	/// <summary>
	/// The index is the plugin's button number parsed in onButtonDown; 0 plays the OK sound and any
	/// other value plays the NG sound.
	/// </summary>
	public delegate void pressFunc(AL_Popup popup, int index);

	private const string HEADER_FILE_NAME	= "window_h_normal";
	private const string CENTER_FILE_NAME	= "window_c_normal";
	
	private const string TEXT_HEADER_FILE_NAME = "text_h";
	private const string TEXT_CENTER_FILE_NAME = "text_c";
	private const string TEXT_FOOTER_FILE_NAME = "text_f";

	/// <summary>
	/// True while at least one AL_Popup instance anywhere has an entry in s_popupActive.
	/// </summary>
	public static bool ActiveFlg { get{ return s_popupActive.Count > 0 ? true : false; } }

	/// <summary>
	/// Shared by every instance: the key is GetInstanceID() and the value is always true, so only
	/// the key's presence matters.
	/// </summary>
	private static Hashtable s_popupActive = new Hashtable();

	/// <summary>
	/// Passed as the height argument by callers; onReceivedError uses the small one for its retry
	/// popup.
	/// </summary>
	public const int WINDOW_HEIGHT_BIG = 1085;
	public const int WINDOW_HEIGHT_SMALL = 615;

	
	/// <summary>
	/// Indexed by (int)WINDOW_TYPE, so NORMAL picks entry 0 and GATYA picks entry 1; the order must
	/// match the enum.
	/// </summary>
	private string[] FOOTER_FILE_NAME = 
		{ 
			"window_f_normal", 
			"window_f_gatya" 
		};

	private const string FILE_TYPE	= ".png";
	private const string BUTTON_FILE_NAME_BASE	= "btn_popup_";
	private const string TITLE_FILE_NAME_BASE	= "title_popup_";
	private UnityEngine.AndroidJavaObject m_popupView = null;
	private TITLE_TYPE m_title_type = TITLE_TYPE.none;
	private int m_popupID = 0;
	public int PopupID 
	{ 
		get{return m_popupID;} 
		set{m_popupID = value;}
	}

	/// <summary>
	/// Per-instance key/value store used only through setStatus and getStatus.
	/// </summary>
	private Hashtable m_status = new Hashtable();

	public pressFunc OnButtonPressed = null;
	private AL_PopupEventReceiver m_receiver = null;
	
	// 初期化
	void Awake()
	{
		// The child's name is the first argument of the plugin's init in both create methods, so
		// it must exist before either is called.
		m_receiver = new UnityEngine.GameObject().AddComponent<AL_PopupEventReceiver>();
		m_receiver.transform.parent = this.gameObject.transform;
		m_receiver.transform.localPosition= UnityEngine.Vector3.zero;
		m_receiver.transform.localScale = UnityEngine.Vector3.one;
	}
	
	
	
	void OnGUI()
	{
	}

	/// <summary>
	/// Same as the full overload with errorPopup false.
	/// </summary>
	public void createPopup(WINDOW_TYPE windowType, TITLE_TYPE titleType, int height, string text, BUTTON_TYPE buttonTypeA, BUTTON_TYPE buttonTypeB)
	{
		createPopup( windowType,  titleType,  height,  text,  buttonTypeA,  buttonTypeB, false);
	}
	// PLUGIN CALLS
	public void createPopup(WINDOW_TYPE windowType, TITLE_TYPE titleType, int height, string text, BUTTON_TYPE buttonTypeA, BUTTON_TYPE buttonTypeB, bool errorPopup)
	{
		// One plugin object per component: any earlier one is destroyed on the Java side and
		// disposed before it is replaced.
		if (m_popupView != null) {
			m_popupView.Call( "destroy" );
			m_popupView.Dispose ();
			m_popupView = null;
		}
		
		m_popupView = new UnityEngine.AndroidJavaObject(
				"net.al.unityPlugin.Popup" );
		m_popupView.Call( "init", m_receiver.name, AL_Screen.screenScale );

		string footer = FOOTER_FILE_NAME[(int)windowType];
		// Enum-to-string gives the member name, e.g. TITLE_TYPE.notice becomes
		// "title_popup_notice".
		string title = TITLE_FILE_NAME_BASE + titleType;
		
		string buttonA = null;
		string buttonB = null;
		
		if( buttonTypeA != BUTTON_TYPE.none ){
			buttonA = BUTTON_FILE_NAME_BASE + buttonTypeA;
		}
		
		if( buttonTypeB != BUTTON_TYPE.none ){
			buttonB = BUTTON_FILE_NAME_BASE + buttonTypeB;
		}

		// Ten fields in a fixed order, with the text footer before the text center; a none button
		// leaves an empty field. E.g. NORMAL, notice, OK, none, "Hi" gives
		// "window_h_normal,window_f_normal,window_c_normal,text_h,text_f,text_c,title_popup_notice,btn_popup_OK,,Hi".
		string popupArg = string.Format( "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
		                                 HEADER_FILE_NAME,
		                                 footer,
		                                 CENTER_FILE_NAME,
		                                 TEXT_HEADER_FILE_NAME,
		                                 TEXT_FOOTER_FILE_NAME,
		                                 TEXT_CENTER_FILE_NAME,
		                                 title,
		                                 (buttonTypeA != BUTTON_TYPE.none) ? buttonA : string.Empty,
		                                 (buttonTypeB != BUTTON_TYPE.none) ? buttonB : string.Empty,
		                                 text );
		// The flag only chooses which plugin method receives the same argument string and height.
		if(errorPopup){
			m_popupView.Call( "createErrorPopup", popupArg ,height);
		}
		else{
			m_popupView.Call( "createPopup", popupArg ,height);
		}

		m_title_type = titleType;
		// Hashtable.Add throws on a duplicate key, so a component that creates a second popup
		// without closing the first is only recorded once.
		if( !s_popupActive.ContainsKey( this.GetInstanceID() ) )
		{
			s_popupActive.Add( this.GetInstanceID(), true );
		}
	}

	/// <summary>
	/// Builds the same ten-field string as createPopup, but with the URL as the last field, and
	/// always calls createWebPopup; there is no error variant.
	/// </summary>
	public void createWebWindow(WINDOW_TYPE windowType, TITLE_TYPE titleType, int height, string url, BUTTON_TYPE buttonTypeA, BUTTON_TYPE buttonTypeB)
	{
		if (m_popupView != null) {
			m_popupView.Call( "destroy" );
			m_popupView.Dispose ();
			m_popupView = null;
		}
		
		m_popupView = new UnityEngine.AndroidJavaObject(
				"net.al.unityPlugin.Popup" );
		m_popupView.Call( "init", m_receiver.name, AL_Screen.screenScale );

		string footer = FOOTER_FILE_NAME[(int)windowType];
		string title = TITLE_FILE_NAME_BASE + titleType;
		
		string buttonA = null;
		string buttonB = null;
		
		if( buttonTypeA != BUTTON_TYPE.none ){
			buttonA = BUTTON_FILE_NAME_BASE + buttonTypeA;
		}
		
		if( buttonTypeB != BUTTON_TYPE.none ){
			buttonB = BUTTON_FILE_NAME_BASE + buttonTypeB;
		}

		string popupArg = string.Format( "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
		                                 HEADER_FILE_NAME,
		                                 footer,
		                                 CENTER_FILE_NAME,
		                                 TEXT_HEADER_FILE_NAME,
		                                 TEXT_FOOTER_FILE_NAME,
		                                 TEXT_CENTER_FILE_NAME,
		                                 title,
		                                 (buttonTypeA != BUTTON_TYPE.none) ? buttonA : string.Empty,
		                                 (buttonTypeB != BUTTON_TYPE.none) ? buttonB : string.Empty,
		                                 url );
		
		m_popupView.Call( "createWebPopup", popupArg ,height);

		m_title_type = titleType;
		if( !s_popupActive.ContainsKey( this.GetInstanceID() ) )
		{
			s_popupActive.Add( this.GetInstanceID(), true );
		}
	}

	// CALLBACKS

	public void onButtonDown(string buttonIndex)
	{
		// int.Parse throws FormatException if the string is not a plain integer, and the sound,
		// callback and close steps below are then skipped.
		int buttonPusshed = int.Parse(buttonIndex);

		if (buttonPusshed == 0)
		{
			AL_SoundManager.Instance.playOK();
		}
		else
		{
			AL_SoundManager.Instance.playNG();
		}

		// The handler runs while m_popupView is still set; the plugin view is destroyed only
		// afterwards.
		if( OnButtonPressed != null ){
			OnButtonPressed( this, buttonPusshed );
		}
		GlobalDebugLog.Instance.error("Android Popup Plugin Message onButtonDown : " + buttonIndex);
		// CLOSE
		if( m_popupView != null ){
			m_popupView.Call( "destroy" );
			m_popupView.Dispose ();
			m_popupView = null;
		}
		// Clears only the active flag; the AL_Popup component and its GameObject stay alive.
		if( s_popupActive.ContainsKey( this.GetInstanceID() ) )
		{
			s_popupActive.Remove( this.GetInstanceID() );
		}
	}

	
	/// <summary>
	/// Plays the OK sound, then hands the tapped URL to AL_webapi_Command as a command and runs it.
	/// </summary>
	public void onUrlTap(string url)
	{
		AL_SoundManager.Instance.playOK();
		
		GlobalDebugLog.Instance.error("Android Popup Plugin Message Tap URL : " + url);
		
		AL_webapi_Command.Instance.setCommand(url);
		AL_webapi_Command.Instance.CommandAction();
	}

	/// <summary>
	/// Null keys are ignored; an existing key is overwritten rather than added twice.
	/// </summary>
	public void setStatus(string key, object data)
	{
		if( key != null )
		{
			if( m_status.ContainsKey( key ) )
			{
				m_status[key] = data;
			} else {
				m_status.Add( key, data );
			}
		}
	}

	/// <summary>
	/// Reacts only to the exact string "ReceivedError" by creating a separate error-style AL_Popup
	/// on a new GameObject with a single retry button.
	/// </summary>
	public void onReceivedError(string error)
	{
		if( error == "ReceivedError" )
		{
			AL_Popup alPopup = (new UnityEngine.GameObject("popup")).AddComponent<AL_Popup>();
			alPopup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.netfoul, AL_Popup.WINDOW_HEIGHT_SMALL, "通信に失敗しました。\n電波の良いところで再度お試しください", AL_Popup.BUTTON_TYPE.retry, AL_Popup.BUTTON_TYPE.none, true);
			// OnRetryPressed belongs to this instance, so a retry reaches this popup's plugin
			// view, not the error popup's.
			alPopup.OnButtonPressed = OnRetryPressed;
		}
	}
	/// <summary>
	/// Destroys the error popup's GameObject, then asks this component's plugin object to call
	/// "reloadWebURL".
	/// </summary>
	void OnRetryPressed(AL_Popup popup, int index)
	{
		UnityEngine.Object.Destroy( popup.gameObject );
		m_popupView.Call( "reloadWebURL" );
	}
	/// <summary>
	/// Returns null both for a missing key and for a key stored with a null value.
	/// </summary>
	public object getStatus(string key)
	{
		if( key == null || !m_status.ContainsKey( key ) ){ return null; }
		return m_status[key];
	}
	
	public TITLE_TYPE title_type { get { return m_title_type; } }


	// 処理しても虚無

	public void init(string objectName, float scale)
	{
		// nothing
	}
	
	// 終了時
	void OnDestroy()
	{
		// Removing the entry here keeps ActiveFlg from staying true after the component is gone,
		// even if no button was pressed.
		if( s_popupActive.ContainsKey( this.GetInstanceID() ) )
		{
			s_popupActive.Remove( this.GetInstanceID() );
		}
		if( m_popupView != null ){
			m_popupView.Call( "destroy" );
			m_popupView.Dispose ();
			m_popupView = null;
		}
	}

	/// <summary>
	/// Forwards a plugin log line to GlobalDebugLog at error level.
	/// </summary>
	private void onDebugLog(string log)
	{
		GlobalDebugLog.Instance.error( log );
	}
	
	void Start () {
	}
	
	void Update () {
	}
}
