/*
 * Wraps a Unity AudioSource kept on its own GameObject, which Awake creates and keeps across scene
 * loads, and drives it from Update. Callers start a clip with Play and set fades and repeat rules.
 * Each frame, Update ramps the volume between 0 and the base volume, replays the clip while the
 * loop count lasts, and calls onPlayEnded once when the count runs out.
 */
using UnityEngine;

/// <summary>
/// AudioDataとStop(),Play() fadeIn/OutID,
/// loopCntはループを何回するか。 loopCheckTimeで判断
/// fadeFrameはフェード速度
/// </summary>
public class AL_AudioSource : MonoBehaviour {
	
	public delegate void playEndFunc();

	/// <summary>
	/// Invoked when the loop count reaches 0 in Update, then cleared, so it fires only once per
	/// assignment.
	/// </summary>
	public playEndFunc onPlayEnded;
	
	
	private AudioSource			m_as;
	
	/// <summary>
	/// Fade length in seconds: Update adds Time.deltaTime to m_fadeFrameCnt each frame and compares
	/// the sum against this value.
	/// </summary>
	public float				m_fadeFrame; 
	private float				m_fadeFrameCnt;
	private int					m_loopCnt;
	/// <summary>
	/// Counted down by one per Update while the source is not looping, and reaching 0 stops
	/// playback. Starting at -1 it only grows more negative, so it never stops anything.
	/// </summary>
	private int					m_loopTime;
	
	private float				m_loopCheckTime;
	private float				m_playTime;
	
	private bool				m_playFlg;
	private string				m_name;
	private string				m_fileKey;
	
	
	public AudioSource AudioData {
		get {
			return m_as;
		}
		set {
			m_as = value;
		}
	}
	public enum eFADE_TYPE
	{
		OUT = 0,
		IN,
		NONE,
	}
	
	private eFADE_TYPE			m_fadeType = eFADE_TYPE.NONE;

	public eFADE_TYPE FadeType 
	{
		get {
			return m_fadeType;
		}
	}
	public bool PlayFlg
	{
		get {
			return m_playFlg;
		}
	}
	
	private float m_baseVolume = 0.5f;

	public string FileKey 
	{
		get {
			return m_fileKey;
		}
		set {
			m_fileKey = value;
		}
	}
	
	
	// Use this for initialization
	void Awake () {
		GameObject obj = new GameObject();
		obj.AddComponent<AudioSource>();
		
		
		obj.name = "AudioSource";
		
		AudioData = obj.GetComponent<AudioSource>();
		
		GameObject.DontDestroyOnLoad(obj);
		GameObject.DontDestroyOnLoad(this);
	}
	
	public void Play(AudioClip ac) {
		// The clip length is the point after which Update treats a stopped clip as one completed
		// play.
		m_loopCheckTime = ac.length;
		
		m_playTime = 0;
		
		m_playFlg = true;
		
		AudioData.PlayOneShot(ac);
	}
	public void Stop() 
	{
		GlobalDebugLog.Instance.error("STOP");
		AudioData.Stop();
		m_playFlg = false;
		
	}
	public void setFadeInFrame(float fadeTime)
	{
		m_fadeType = eFADE_TYPE.IN;
		
		m_fadeFrameCnt = 0.0f;
		
		m_fadeFrame = fadeTime;
		
	}
	public void setFadeOutFrame(float fadeTime)
	{
		m_fadeType = eFADE_TYPE.OUT;
		
		m_fadeFrameCnt = 0.0f;
		
		m_fadeFrame = fadeTime;
	}
	public void setBaseVolume(float volume)
	{
		AudioData.volume = m_baseVolume = volume;
	}
	
	
	// Update is called once per frame
	void Update () {
		
		if(m_playFlg) {
			m_playTime += Time.deltaTime;
		}
		///////////////クロスフェード
		if(m_fadeType != eFADE_TYPE.NONE) {
			if(m_fadeType == eFADE_TYPE.IN) 
			{
				m_fadeFrameCnt += Time.deltaTime;
	
				if(m_fadeFrameCnt >= m_fadeFrame) {
					AudioData.volume = m_baseVolume;
					
					m_fadeType = eFADE_TYPE.NONE;
				}
				else {
					if(AudioData.isPlaying != true)
					{
						AudioData.Play();
					}
					
					float tmpBunsi = (float)m_fadeFrameCnt;
					float tmpBunbo = (float)m_fadeFrame;
					
					// Linear ramp: base 0.5 with a 2 s fade gives 0.5 * (0.5 / 2) = 0.125 at 0.5
					// s. A fade time of 0 jumps straight to the base volume on the first frame.
					float tmpNum = (float)m_baseVolume * (tmpBunsi / tmpBunbo);//今の進行度
					
					AudioData.volume = tmpNum;
				}
			}
			else if(m_fadeType == eFADE_TYPE.OUT) 
			{
				m_fadeFrameCnt += Time.deltaTime;
	
				if(m_fadeFrameCnt >= m_fadeFrame) {
					AudioData.volume = 0f;
					
					m_fadeType = eFADE_TYPE.NONE;
					AudioData.Stop();
				}
				else {
					float tmpBunsi = (float)m_fadeFrameCnt;
					float tmpBunbo = (float)m_fadeFrame;
					
					float tmpNum = (float)m_baseVolume * ( 1 - (tmpBunsi / tmpBunbo));//今の進行度
					
					AudioData.volume = tmpNum;
				}
			}
		}
		
		///////////////ループ処理
		if (AudioData.loop == false) {
			if(AudioData.isPlaying == false && m_playTime >= m_loopCheckTime) {
				//ループ計算
				m_loopCnt--;
				if(m_loopCnt == 0)
				{
					// Resetting to 1 makes the checks on later frames, while the clip stays
					// stopped, land on 0 again rather than going negative.
					m_loopCnt = 1;
					
					
					if(onPlayEnded != null) {
						onPlayEnded();
						onPlayEnded = null;
					}
					m_playFlg = false;
				}
				else
				{
					m_playTime = 0;
					
					Play(AudioData.clip);
				}
			}
			
			m_loopTime--;
			if(m_loopTime == 0) 
			{
				AudioData.Stop();
				m_loopTime = 1;
				m_loopCnt = 1;
				
				m_playFlg = false;
			}
			
		}
	}
	
	
	
	public void setLoopCnt(int cnt)
	{
		m_loopCnt = cnt;
	}
	public int	getLoopCnt()
	{
		return m_loopCnt;
	}
	
	public void setLoopTime(int time)
	{
		m_loopTime = time;
	}
	
	public void setName(string name) 
	{
		AudioData.gameObject.name = "AudioSource__" + name;
		m_name = name;
	}
	public string getName()
	{
		return m_name;
	}
	
	public void setFadeType(eFADE_TYPE type)
	{
		m_fadeType = type;
	}
	
	public void releaseAudioSource()
	{
		Destroy(AudioData.gameObject);
	}
	
	public void release()
	{
		if(AudioData.gameObject) {
			Destroy(AudioData.gameObject);
		}
		if(gameObject) {
			Destroy(gameObject);
		}
	}
	public void stop() 
	{
		m_playFlg = false;
		m_as.Stop();
	}
	
	
	private void OnDestroy()
	{
		if(AudioData != null && AudioData.gameObject != null) {
			Destroy(AudioData.gameObject);
			AudioData = null;
		}
		
		if(gameObject != null) {
			Destroy(gameObject);
		}
		
	}
	
	private void start()
	{
	}
}
