/*
 * Plays background music, sound effects and voice clips through AL_AudioSource components, each
 * category in its own newest-first list under a parent object, all owned by a lazily created
 * singleton. playBGM, playSE and playVoice build a file path and load an MP3 in the _createAC
 * coroutine, which then calls _playBGM, _playSE or _playVoice. The *_local methods load from
 * Resources synchronously and play at once. Entries are reused by lookup on clip name (checkFile)
 * or id name (checkFileWith_idName), and the oldest entry is dropped once a list reaches its cap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AL_SoundManager : MonoBehaviour {
	
	#region constant
	private const string baseFileName = "/sound.mp3";
	
	/// <summary>
	/// Caps are checked against Count right after an insert, so a full SE list drops its last entry
	/// and settles at SE_MAX - 1 = 4 entries.
	/// </summary>
	private const int SE_MAX = 5;
	private const int VOICE_MAX = 3;
	private const int BGM_MAX = 5;
	/// <summary>
	/// Lookup mode for checkFile and checkFileWith_idName: USE_OK finds an idle entry to reuse, and
	/// STOP finds one that is playing.
	/// </summary>
	private enum eCHECK_TYPE
	{
		USE_OK,
		STOP
	}
	
	private enum eSOUND_TYPE
	{
		BGM,
		SE,
		VOICE,
	}
	
	#endregion
	
	#region field
	private static AL_SoundManager instance;

	private float m_baseBgmVolume = 0.5f;
	private float m_baseSeVolume = 0.5f;
	private float m_baseVoiceVolume = 0.5f;
	
	/// <summary>
	/// SE管理LIST
	/// </summary>
	private List<AL_AudioSource> m_seList = new List<AL_AudioSource>();
	
	/// <summary>
	/// VOICE管理LIST
	/// </summary>
	private List<AL_AudioSource> m_voiceList = new List<AL_AudioSource>();
	
	/// <summary>
	/// BGM管理LIST
	/// </summary>
	private List<AL_AudioSource> m_bgmList = new List<AL_AudioSource>();
	
	/// <summary>
	/// バイブレーション
	/// </summary>
	private bool m_vibeFlg = true;
	
	
	private Hashtable m_idNameTable = new Hashtable();
	
	/// <summary>
	/// Keys of the Hashtables returned by the getNowPlaying*FileKeyList methods: KEY holds the file
	/// key and NAME holds the id name.
	/// </summary>
	public readonly string KEY = "KEY";
	public readonly string NAME = "NAME";
	#endregion
	/// <summary>
	/// Created when the class's static fields initialize, then parented under the singleton the
	/// first time Instance builds it.
	/// </summary>
	private static GameObject m_seObj = new GameObject("SE");
	private static GameObject m_bgmObj = new GameObject("BGM");
	private static GameObject m_voiceObj = new GameObject("VOICE");

	public float BaseBgmVolume
	{
		get {
			return m_baseBgmVolume;
		}
		set {
			m_baseBgmVolume = value;
		}
	}

	public float BaseSeVolume
	{
		get {
			return m_baseSeVolume;
		}
		set {
			m_baseSeVolume = value;
		}
	}

	public float BaseVoiceVolume
	{
		get {
			return m_baseVoiceVolume;
		}
		set {
			m_baseVoiceVolume = value;
		}
	}


	
	public bool VibeFlg {
		get { return m_vibeFlg; }
		set { m_vibeFlg = value; }
	}

	public static AL_SoundManager Instance
	{
		get { 
			// Creates the manager on first access, on a new GameObject; Awake then keeps it across
			// scene loads.
			if(instance == null) {
				instance = new GameObject("AL_SoundManager").AddComponent<AL_SoundManager>();
				
				m_seObj.transform.parent = instance.transform;
				m_bgmObj.transform.parent = instance.transform;
				m_voiceObj.transform.parent = instance.transform;
			}
			
			return instance;
		}
	}
	
	public void OnApplicationQuit()
	{
		// Clearing the reference on quit makes a later Instance call build a new object.
		instance = null;
	}
	
	
	#region public
	
	
	
	/// <summary>
	/// BGMを再生 (stopも使用可能)
	/// </summary>
	/// <param name="fileName"> 
	/// ファイル名
	/// 停止されたなら、最初から再生
	/// 違うファイル名が再生中なら、フェードアウト後に再生
	/// </param>
	public void playBGM(string fileName, string idName, float fadeTime)
	{
		// nowPlaying is an idle BGM with this clip name that can be restarted. nowStop is the BGM
		// already playing under idName, which is faded out first so the two cross-fade.
		int nowPlaying = checkFile(fileName, eCHECK_TYPE.USE_OK, m_bgmList);
		int nowStop = checkFileWith_idName(idName, eCHECK_TYPE.STOP, m_bgmList);
		
		
		//今どのBGM流している ?
		if(nowStop != -1) {
			//流しているならフェードアウト
			m_bgmList[nowStop].setFadeOutFrame(fadeTime);
		}
			//nowPlayingが見つからないなら生成
		if(nowPlaying == -1) {
			// The argument order is idName, then fileName, so registerBGM's first parameter
			// carries the id through to createAC_BGM's identifierName.
			registerBGM(idName, fileName, fadeTime);
		} else {
			m_bgmList[nowPlaying].setFadeInFrame(fadeTime);
			// Play(0) restarts the clip at once, and the fade-in set just before ramps its volume
			// up in Update.
			m_bgmList[nowPlaying].AudioData.Play(0);
		}
	}
	
	public void _playBGM(AudioClip ac, string fileName, string idName, float fadeTime)
	{
		//名前
		GameObject obj = new GameObject();
		AL_AudioSource al_as = obj.AddComponent<AL_AudioSource>();
		obj.name = "AL_AudioSource__" + idName + "__" + fileName;
		al_as.AudioData.clip = ac;
		al_as.FileKey = fileName;
		al_as.setName(idName);
		
		GameObject.DontDestroyOnLoad(al_as);
		obj.transform.parent = m_bgmObj.transform;
		
		// Newest first. When the list reaches BGM_MAX, the last entry is removed only if it is not
		// playing, so a list of playing music can grow past the cap.
		m_bgmList.Insert(0, al_as);
		
		if(m_bgmList.Count >= BGM_MAX) {
			AL_AudioSource as_ = m_bgmList[m_bgmList.Count -1];
			if(as_.AudioData.isPlaying == false) 
			{
				Destroy(as_.gameObject);//AudioSourceは消えるよ！
				m_bgmList.RemoveAt(m_bgmList.Count -1);
			}
		}
		al_as.setBaseVolume(m_baseBgmVolume);
		al_as.setFadeInFrame(fadeTime);
		
		// m_loopCnt starts at 0 on a new component and is not set here, so each finished play
		// drops it below 0 and Update replays the clip. This BGM repeats until it is stopped or
		// faded out.
		al_as.Play(ac);
	}
	
	/// <summary>
	/// 停止
	/// </summary>
	/// <param name="idName">
	/// ID名
	/// フェードアウト
	/// </param>
	public void stopBGM(string idName, float fadeTime)
	{
		int nowIndex = checkFileWith_idName(idName, eCHECK_TYPE.STOP, m_bgmList);
		//どのBGMも流れてないなら無視
		if (nowIndex == -1) {
			return;
		}
		//なら停止
		m_bgmList[nowIndex].setFadeOutFrame(fadeTime);
	}
	
	public void deleteBgmAll()
	{
		int max = m_bgmList.Count;
		// Always removes index 0, looping over the original count, because each removal shifts the
		// remaining entries down.
		for (int i =0; i < max; i++) {
			Destroy(m_bgmList[0].gameObject);
			m_bgmList.RemoveAt(0);
		}
		
	}
	
	public void stopBgmAll(int fadeTime)
	{
		foreach(AL_AudioSource tmpAL in m_bgmList)
		{
			// Here fadeTime is in milliseconds, unlike the other BGM methods: 1500 becomes a 1.5 s
			// fade.
			tmpAL.setFadeOutFrame(fadeTime/1000f);
		}
	}
	
	private void registerBGM(string fileName, string idName, float fadeTime)
	{
		createAC_BGM(AL_Global.PackageType.sound, fileName, idName, fadeTime);
	}
	
	public void createAC_BGM(AL_Global.PackageType type, string identifierName, string fileName, float fadeTime)
	{
		string path = createPath(type, fileName);
		Hashtable data	= new Hashtable();
		data.Add("type",eSOUND_TYPE.BGM);
		data.Add("path",path);
		data.Add("fileName",fileName);
		data.Add("name", identifierName);
		data.Add("fadeTime",fadeTime);
	
		// Loading continues in _createAC across frames. Values go in boxed, so fadeTime must stay
		// a float for the cast there.
		StartCoroutine("_createAC", data);
	}
	
	/// <summary>
	/// SEを再生 (stopも使用可能)
	/// </summary>
	/// <param name="fileName"> 
	/// ファイル名
	/// ループ回数
	/// ループ時間
	/// </param>
	public void playSE(string fileName, string identifierName, int loopCnt, int loopTime)
	{
		// Reuses an idle SE under the same id name, whatever its clip; otherwise the clip is
		// loaded and a new source is created.
		int nowPlaying = checkFileWith_idName(identifierName, eCHECK_TYPE.USE_OK, m_seList);
		
		//nowPlayingが無ければ生成
		if(nowPlaying == -1) {
			createAC_SE(AL_Global.PackageType.sound, fileName, identifierName, loopCnt, loopTime);
			return;
		}
		
		AL_AudioSource al_as = m_seList[nowPlaying];
		
		playSE_init(al_as, loopTime, loopCnt, identifierName);
	}
	private void _playSE(AudioClip ac, string fileName, string identifierName, int loopCnt, int loopTime)
	{
		//名前
		GameObject obj = new GameObject();
		AL_AudioSource al_as;
		
		obj.name = "AL_AudioSource__" + fileName;
		
		obj.transform.parent = m_seObj.transform;
		
		al_as = obj.AddComponent<AL_AudioSource>();
		
		m_seList.Insert(0, al_as);
		
		// Unlike BGM, the oldest SE is destroyed even if it is playing.
		if(m_seList.Count >= SE_MAX) {
			AL_AudioSource as_ = m_seList[m_seList.Count -1];
			Destroy(as_.gameObject);
			m_seList.RemoveAt(m_seList.Count -1);
		}
		
		al_as.AudioData.clip = ac;
		al_as.FileKey = fileName;
		
		al_as.setName(identifierName);
		
		al_as.AudioData.playOnAwake = true;
		playSE_init(al_as, ac, loopTime, loopCnt, identifierName);
	}
	
	private void playSE_init(AL_AudioSource audioSource, int loopTime, int loopCnt, string identifierName)
	{
		playSE_init(audioSource, audioSource.AudioData.clip, loopTime, loopCnt, identifierName);
	}
	
	private void playSE_init(AL_AudioSource audioSource, AudioClip ac, int loopTime, int loopCnt, string identifierName)
	{
		audioSource.setLoopTime(loopTime);
		// Any loopTime other than -1 forces loopCnt to 0, so the SE replays until loopTime frames
		// have passed; 120 frames at 60 fps is about two seconds. With -1, the clip plays loopCnt
		// times.
		if(loopTime != -1) {
			loopCnt = 0;
		}
		audioSource.setBaseVolume(m_baseSeVolume);
		audioSource.setLoopCnt(loopCnt);
		audioSource.setName(identifierName);
		audioSource.Play(ac);
	}
	
	private void createAC_SE(AL_Global.PackageType type, string fileName, string identifierName, int loopCnt, int loopTime)
	{
		string path = createPath(type, fileName);
		Hashtable data	= new Hashtable();
		data.Add("type",eSOUND_TYPE.SE);
		data.Add("path",path);
		data.Add("fileName",fileName);
		data.Add("name", identifierName);
		data.Add("loopCnt",loopCnt);
		data.Add("loopTime",loopTime);
	
		StartCoroutine("_createAC", data);
		
	}
	
	public void stopSE(string fileID)
	{
		int index = checkFileWith_idName(fileID, eCHECK_TYPE.STOP, m_seList);
		if(index == -1) {
			return;
		}
		// Setting loopTime to 1 makes the next Update count it down to 0, which stops the source
		// and clears PlayFlg. loopCnt 1 ends a finished clip instead of replaying it.
		m_seList[index].AudioData.Stop();
		m_seList[index].setLoopCnt(1);
		m_seList[index].setLoopTime(1);
	}
	
	public void stopAllSE()
	{
		int max = m_seList.Count;
		for(int i = 0; i < max; i++) {
			m_seList[i].AudioData.Stop();
			m_seList[i].setLoopCnt(1);
			m_seList[i].setLoopTime(1);
		}
	}
	
	/// <summary>
	/// VOICEを再生(終了時に処理があれば、内部で処理しとく。delegate funkを渡して欲しい。)
	/// </summary>
	/// <param name="fileName">
	/// ファイル名
	/// </param>
	public void playVoice(string fileName)
	{
		playVoice(fileName, null);
	}
	
	/// <summary>
	/// funk becomes the source's onPlayEnded and runs when the voice's single play completes. If
	/// the file is missing, no source is made and funk never runs.
	/// </summary>
	public void playVoice(string fileName, AL_AudioSource.playEndFunc funk)
	{
		createAC_Voice(AL_Global.PackageType.sound, fileName, funk);
	}
	
	private void _playVoice(AudioClip ac, string fileName, AL_AudioSource.playEndFunc funk)
	{
		//名前
		GameObject obj = new GameObject();
		AL_AudioSource al_as = obj.AddComponent<AL_AudioSource>();
		obj.name = "AL_AudioSource__" + fileName;
		
		obj.transform.parent = m_voiceObj.transform;
		
		m_voiceList.Insert(0, al_as);
		
		// Destroying the component runs its OnDestroy, which also destroys its AudioSource object
		// and its GameObject.
		if(m_voiceList.Count >= VOICE_MAX) {
			AL_AudioSource as_ = m_voiceList[m_voiceList.Count -1];
			m_voiceList.RemoveAt(m_voiceList.Count -1);
			Destroy(as_);
		}
		
		al_as.AudioData.clip = ac;
		al_as.onPlayEnded = funk;
		al_as.setBaseVolume(m_baseVoiceVolume);
		al_as.setLoopCnt(1);
		al_as.AudioData.playOnAwake = true;
		
		al_as.Play(ac);
	}
	
	public void stopVoice()
	{
		foreach(AL_AudioSource as_ in m_voiceList)
		{
			if(as_.AudioData != null) {
				as_.stop();
			}
		}
	}
	private void createAC_Voice(AL_Global.PackageType type, string fileName, AL_AudioSource.playEndFunc funk)
	{
		string path = createPath(type, fileName);
		
		// Only voices are checked before loading; a missing file logs an error and nothing plays.
		if(fileCheck(fileName)) {
			Hashtable data	= new Hashtable();
			data.Add("type",eSOUND_TYPE.VOICE);
			data.Add("path",path);
			data.Add("fileName",fileName);
			data.Add("funk", funk);
			StartCoroutine("_createAC", data);
		} 
	}
	
	private bool fileCheck(string path)
	{
		// Each sound is expected as a folder holding sound.mp3; for example, bell checks
		// sound/bell/sound.mp3.
		string pass = "sound/"+path + baseFileName;
		
		
		if(AL_FileManager.Exists(pass)) {
			return true;
		}
		
		//SFR 対象soundフォルダがなければエラー
		GlobalDebugLog.Instance.error("SoundFile not Found : " + pass);
		return false;
	}
	
	IEnumerator _createAC(object obj)
	{
		Hashtable data = (Hashtable)obj;
		eSOUND_TYPE type = (eSOUND_TYPE)data["type"];
		string filePath;
		string url;
		filePath = (string)data["path"];

		url = filePath;
		string fileName = (string)data["fileName"];
		
		WWW www = new WWW(url);
		
		// Requests a 2D streaming MPEG clip. After more than three frames without isReadyToPlay,
		// each later frame requests a non-streaming clip from the same download instead.
		AudioClip ac = www.GetAudioClip(false, true, AudioType.MPEG);

		int cnt = 0;
		while(ac.isReadyToPlay == false) {
			if(cnt > 3) {
				ac = www.GetAudioClip(false, false, AudioType.MPEG);
			}
			yield return 0;
			cnt++;
		}
		
		// The Hashtable keys read here must match those written by createAC_BGM, createAC_SE and
		// createAC_Voice.
		switch (type) {
			case eSOUND_TYPE.BGM :
				string idName = (string)data["name"];
				float fadeTime = (float)data["fadeTime"];
				_playBGM(ac, fileName, idName, fadeTime);
				break;
			case eSOUND_TYPE.SE :
				string identifierName = (string)data["name"];
				int loopCnt = (int)data["loopCnt"];
				int loopTime = (int)data["loopTime"];
				_playSE(ac, fileName, identifierName, loopCnt, loopTime);
				break;
			case eSOUND_TYPE.VOICE :
				AL_AudioSource.playEndFunc funk = (AL_AudioSource.playEndFunc)data["funk"];
				_playVoice(ac, fileName, funk);
				break;
		}
	}
	
	/// <summary>
	/// firstかsaveFilePathを返す
	/// </summary>
	/// <param name="type">type</param>
	/// <param name="fileName">ファイル名</param>
	private string createPath(AL_Global.PackageType type, string fileName)
	{
		// A missing file is only logged; the path is still returned and the load goes ahead with
		// it.
		string path = AL_AdventureResourceLoadManager.createPath(type, fileName);
		
		
		//first参照
		if(AL_FileManager.Exists(path + baseFileName) == false) {
			GlobalDebugLog.Instance.error("Sound File Load Error : KEY = " + fileName);
		}
		
		path = AL_FileManager.getPath_file(path + baseFileName);
		return path;
	}
	
	#endregion
	
	void Awake() 
	{
		GameObject.DontDestroyOnLoad(this);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	private void moveTop_SE(int index)
	{
		AL_AudioSource snd = m_seList[index];
		m_seList.RemoveAt(index);
		m_seList.Insert(0, snd);
	}
#region save用に拡張 2012/5/25
	
	public List<AL_AudioSource> getNowPlayingBgmDataList()
	{
		List<AL_AudioSource> data = new List<AL_AudioSource>();
		foreach(AL_AudioSource a_as in m_bgmList) {
			//ソースが再生中 かつ フェードッ中じゃない
			if(a_as.AudioData.isPlaying == true && a_as.FadeType != AL_AudioSource.eFADE_TYPE.OUT) {
				data.Add(a_as);
			}
		}
		
		return data;
	}
	
	public List<Hashtable> getNowPlayingBgmFileKeyList()
	{	
		List<Hashtable> fileNameList = new List<Hashtable>();
		foreach(AL_AudioSource a_as in m_bgmList) {
			//ソースが再生中 かつ フェードッ中じゃない
			if(a_as.AudioData.isPlaying == true || (a_as.PlayFlg == true && a_as.AudioData.volume != 0)) {
				if(a_as.FadeType != AL_AudioSource.eFADE_TYPE.OUT) {
					Hashtable hash = new Hashtable();
					hash.Add(KEY , a_as.FileKey);
					hash.Add(NAME, a_as.getName());
					fileNameList.Add(hash);
				}
			}
		}
		return fileNameList;
	}
	
	public List<Hashtable> getNowPlayingLoopSeFileKeyList()
	{	
		List<Hashtable> fileNameList = new List<Hashtable>();
		foreach(AL_AudioSource a_as in m_seList) {
			//ソースが再生中 かつ ループ中
			if(a_as.AudioData.isPlaying == true && a_as.getLoopCnt() <= 0) {
				Hashtable hash = new Hashtable();
				hash.Add(KEY , a_as.FileKey);
				hash.Add(NAME, a_as.getName());
				fileNameList.Add(hash);
			}
		}
		return fileNameList;
	}
	
#endregion
#region ロードアップで作成

#region BGM
	/// <summary>
	/// Same cross-fade as playBGM, but the clip is loaded from Resources at once. AudioSource.loop
	/// is set, so Unity loops it and AL_AudioSource's loop handling is skipped.
	/// </summary>
	public void playBGM_loacal(string idName, string filePath, float fadeTime) {
		
		int nowPlaying = checkFile(filePath, eCHECK_TYPE.USE_OK, m_bgmList);
		int nowStop = checkFileWith_idName(idName, eCHECK_TYPE.STOP, m_bgmList);
		
		
		//今どのBGM流している ?
		if(nowStop != -1) {
			//流しているならフェードアウト
			m_bgmList[nowStop].setFadeOutFrame(fadeTime);
		}
			//nowPlayingが見つからないなら生成
		if(nowPlaying == -1) {
			AL_AudioSource as_ = registerBGM_local(idName, filePath);
			if(as_ == null) {
				return;
			}
			m_bgmList.Insert(0, as_);
		
			// Here the oldest BGM is destroyed even if it is playing.
			if(m_bgmList.Count >= BGM_MAX) {
				AL_AudioSource as_2 = m_bgmList[m_bgmList.Count -1];
				Destroy(as_2.gameObject);//AudioSourceは消えるよ！
				m_bgmList.RemoveAt(m_bgmList.Count -1);
			}
			
			as_.setBaseVolume(m_baseBgmVolume);
			as_.setFadeInFrame(fadeTime);
			as_.AudioData.loop = true;
			as_.AudioData.Play(0);
		} else {
			// The base volume is reapplied because the fade-in ramps toward the source's own
			// stored base.
			m_bgmList[nowPlaying].setBaseVolume(m_baseBgmVolume);
			m_bgmList[nowPlaying].setFadeInFrame(fadeTime);
			m_bgmList[nowPlaying].AudioData.Play(0);
		}
	}

	private AL_AudioSource registerBGM_local(string idName, string filePath)
	{
		AudioClip ac = createAC_local(AL_Global.PackageType.sound, filePath);
		
		//名前
		GameObject obj = new GameObject();
		AL_AudioSource al_as = obj.AddComponent<AL_AudioSource>();
		obj.name = "AL_AudioSource__" + idName + "__" + filePath;
		al_as.AudioData.clip = ac;
		al_as.FileKey = filePath;
		al_as.setName(idName);
		
		GameObject.DontDestroyOnLoad(al_as);
		obj.transform.parent = m_bgmObj.transform;
		
		return al_as;
	}
#endregion

#region SE

	public int playSE_local(string fileName)
	{
		// Defaults: id none, one play, and no frame limit (-1).
		return playSE_local("none", fileName, 1, -1);
	}
	public int playSE_local(string idName, string fileName, int loopCnt, int loopTime)
	{
		// Reuse is by clip name among idle sources. The return value is that index, or 0 for a new
		// source placed at the front.
		int checkIndex = checkFile(fileName, eCHECK_TYPE.USE_OK, m_seList);
		AL_AudioSource as_;

		if(checkIndex == -1) {
			

			AudioClip ac = createAC_local(AL_Global.PackageType.sound, fileName);
			
			//名前
			GameObject obj = new GameObject();
			AL_AudioSource al_as;
			obj.name = "AL_AudioSource__" + fileName;
			obj.transform.parent = m_seObj.transform;
			al_as = obj.AddComponent<AL_AudioSource>();
			as_ = al_as;
			
			al_as.AudioData.clip = ac;
			al_as.FileKey = fileName;
			al_as.setName(idName);
			
			m_seList.Insert(0, al_as);
			
			if(m_seList.Count >= SE_MAX) {
				AL_AudioSource as_2 = m_seList[m_seList.Count -1];
				Destroy(as_2.gameObject);//AudioSourceは消えるよ！
				m_seList.RemoveAt(m_seList.Count -1);
			}
			
			checkIndex = 0;
		} else {
			as_ = m_seList[checkIndex];
		}
		as_.setLoopTime(loopTime);
		if(loopTime != -1) {
			loopCnt = 0;
		}
		as_.setBaseVolume(m_baseSeVolume);
		as_.setLoopCnt(loopCnt);
		as_.setName(idName);
		as_.AudioData.Play(0);
		return checkIndex;
	}
#endregion

#region Voice
	public int playVoice_local(string fileName)
	{
		return playVoice_local("none", fileName, 1, -1);
	}
	public int playVoice_local(string idName, string fileName, int loopCnt, int loopTime)
	{
		int checkIndex = checkFile(fileName, eCHECK_TYPE.USE_OK, m_voiceList);
		AL_AudioSource as_;
		if(checkIndex == -1) {
	
			AudioClip ac = createAC_local(AL_Global.PackageType.sound, fileName);
			
			//名前
			GameObject obj = new GameObject();
			AL_AudioSource al_as;
			obj.name = "AL_AudioSource__" + fileName;
			obj.transform.parent = m_seObj.transform;
			al_as = obj.AddComponent<AL_AudioSource>();
			as_ = al_as;
			
			al_as.AudioData.clip = ac;
			al_as.FileKey = fileName;
			al_as.setName(idName);
			
			m_voiceList.Insert(0, al_as);
			
			if(m_voiceList.Count >= SE_MAX) {
				AL_AudioSource as_2 = m_voiceList[m_voiceList.Count -1];
				Destroy(as_2.gameObject);//AudioSourceは消えるよ！
				m_voiceList.RemoveAt(m_voiceList.Count -1);
			}
			
			checkIndex = 0;
		} else {
			as_ = m_voiceList[checkIndex];	
		}
		
		as_.setLoopTime(loopTime);
		if(loopTime != -1) {
			loopCnt = 0;
		}
		as_.setBaseVolume(m_baseVoiceVolume);
		as_.setLoopCnt(loopCnt);
		as_.setName(idName);
		as_.AudioData.Play(0);
		return checkIndex;
	}
#endregion

	private AudioClip createAC_local(AL_Global.PackageType type, string filePath) {
		// Loads synchronously from Sound/ plus filePath under a Resources folder; the result is
		// null when no AudioClip is found there.
		AudioClip fileAC = Resources.Load("Sound/" + filePath , typeof(AudioClip)) as AudioClip;
		
		return fileAC;
	}
#region changeVolume
	public void changeBgmVolume(float vol)
	{
		// Changes only the sources playing right now and leaves m_baseBgmVolume alone, so later
		// plays and fade-ins use the old base volume.
		foreach(AL_AudioSource as_ in m_bgmList) {
			if(as_.AudioData.isPlaying == true) {
				as_.AudioData.volume = vol;
			}
		}
	}
#endregion
#endregion

#region checkFile
	
	private int checkFile(string fileName, eCHECK_TYPE checkType)
	{
		return checkFile(fileName, checkType , m_seList);
	}
	/// <summary>
	/// index取得
	/// </summary>
	/// <returns>The file.</returns>
	/// <param name="fileName">File name.</param>
	/// <param name="checkType">Check type.</param>
	/// <param name="list">List.</param>
	private int checkFile(string fileName, eCHECK_TYPE checkType, List<AL_AudioSource> list)
	{
		int index = 0;
		if(list.Count == 0) {
			return -1;
		}
		
		foreach(AL_AudioSource as_ in list)
		{
			// Matches on the clip's name, so entries are found by the loaded asset, not by the id
			// set with setName.
			if(as_.AudioData.clip.name.CompareTo(fileName) == 0) {
				if(checkType == eCHECK_TYPE.USE_OK) {
					if(as_.AudioData.isPlaying ==false) {
						return index;
					}
				} else if(checkType == eCHECK_TYPE.STOP) {
					if(as_.AudioData.isPlaying == true) {
						return index;
					}
				}
			}
			index++;
		}
		
		return -1;
	}

	/// <returns>The file with_id name.</returns>
	/// <param name="idName">Identifier name.</param>
	/// <param name="checkType">Check type.</param>
	/// <param name="list">List.</param>
	private int checkFileWith_idName(string idName, eCHECK_TYPE checkType, List<AL_AudioSource> list)
	{
		int index = 0;
		if(list.Count == 0) {
			return -1;
		}
		
		foreach(AL_AudioSource as_ in list)
		{
			if(as_.getName().CompareTo(idName) == 0) {
				
				
				if(checkType == eCHECK_TYPE.STOP) {
					// STOP also accepts PlayFlg, which stays set between a clip ending and
					// AL_AudioSource replaying or ending it.
					if(as_.AudioData.isPlaying == true || as_.PlayFlg == true) {
						return index;
					}
				} else if(checkType == eCHECK_TYPE.USE_OK) {
					if(as_.AudioData.isPlaying ==false) {
						return index;
					}
				}
			}
			index++;
		}
		
		return -1;
	}
#endregion
	public void resetSeList()
	{
		// Only empties the list; the sources' GameObjects stay in the scene and lookups no longer
		// find them.
		m_seList.Clear();
	}
	
	public void resetBgmList()
	{
		m_bgmList.Clear();
	}
	/// <summary>
	/// アプリのBGMを流す時用
	/// </summary>
	public void playAppBGM()
	{
		// The id name and the resource name are both app_bgm, and a fade of 0 brings full volume
		// on the first frame.
		playBGM_loacal("app_bgm", "app_bgm", 0);
	}
	
	/// <summary>
	/// アプリのBGMを流す時用
	/// </summary>
	public void stopAppBGM()
	{
		// A fade of 0 stops the music on the next Update.
		stopBGM("app_bgm", 0);
	}
	
	
	public void playOK()
	{
		playSE_local("app_ok");
	}
	
	public void playNG()
	{
		playSE_local("app_cancel");
	}
}
