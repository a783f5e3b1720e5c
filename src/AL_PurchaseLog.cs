/*
 * Keeps a timestamped purchase log in memory and mirrors it to a UTF-8 file in the persistent data
 * folder. A hidden lazily created singleton loads the file on creation and survives scene loads.
 * Appends only mark the log dirty, so Update writes at most once per frame, and quitting writes
 * once more. getText returns the whole log, and clearText empties it and rewrites the file at
 * once.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class AL_PurchaseLog : MonoBehaviour {

	private const string m_fileName = "purchase.log";

	private StringBuilder m_stringBuilder = new StringBuilder();

	private static AL_PurchaseLog s_instance = null;
	private static AL_PurchaseLog Instance {
		get {
			if(s_instance == null) {
				s_instance = (new GameObject()).AddComponent<AL_PurchaseLog>();
				DontDestroyOnLoad(s_instance.gameObject);
			}
			return s_instance;
		}
	}

	private bool m_saveFlg = false;

	void Awake() {

		// Any existing file is read whole into the builder, so a log from an earlier session
		// carries on across launches.
		load();
	}
	void Start () {}
	void Update () {
		// Batching writes here means several lines added in one frame cost a single file write.
		if(m_saveFlg == true) {
			save();

			m_saveFlg = false;
		}
	}

	private string getSaveFilePath() {
		string str = Application.persistentDataPath + "/" + m_fileName;
		return str;
	}

	void OnApplicationQuit() {
		save();


	}


	private void load() {

		string resultStr = string.Empty;
		
		if(File.Exists(getSaveFilePath()) == true) {
			byte[] b_data			= File.ReadAllBytes(getSaveFilePath());
			if(b_data != null) {
				resultStr			= System.Text.Encoding.UTF8.GetString(b_data);
			}
		}

		m_stringBuilder = new StringBuilder(resultStr);

	}
	
	private void save() {
		string str = m_stringBuilder.ToString();
		if(str == null) {
			str = string.Empty;
		}
		
		
		byte[] result_data	= System.Text.Encoding.UTF8.GetBytes(str);
		
		// The whole log is rewritten each time rather than appended.
		File.WriteAllBytes(getSaveFilePath(), result_data);



	}

	private void _addLineText(string text) {
		m_stringBuilder.AppendLine(text);
		
		m_saveFlg = true;

	}
	public static void AddLineText(string text) {
		// Each line is prefixed with the time in "yyyy/MM/dd _ HH:mm:ss" form and a double
		// underscore, and is also echoed to the Unity console.
		string txt = AL_TimeUtil.getNowTime("yyyy/MM/dd _ HH:mm:ss") + "__" + text;
		Instance._addLineText(txt);
		Debug.Log(txt);
	}

	private string _getText() {
		return m_stringBuilder.ToString();
	}
	public static string getText() {
		return Instance._getText();
	}


	private void _clearText() {
		m_stringBuilder = new StringBuilder();

		// The empty file is written at once, and the dirty flag is cleared so Update does not
		// write it again.
		save();
		
		m_saveFlg = false;
	}
	public static void clearText() {
		Instance._clearText();
	}
	
}
