/*
 * Runs a queue of download packs in a lazily created singleton component. Download adds each new
 * pack to two lists: DL_List keeps every pack for progress and error checks, and DL_List_Task
 * holds the packs still pending. Each frame, Update starts the head pending pack when none is
 * running, and recomputes size-weighted progress every 22 frames. When the pending list empties,
 * it reports progress 1 and finish to the delegate. Packs call packDownComplete to leave the
 * pending list, which frees the slot for the next one.
 */
using UnityEngine;
using System;


[RequireComponent (typeof(AL_DownloadPack))]
public class AL_Download : AL_ClassBase {
	/// <summary>
	/// Next id handed to a new pack; it is incremented after each oneDownload, so ids run 0, 1, 2
	/// in queue order.
	/// </summary>
	int uid=0;
	bool stop=false;
	/// <summary>
	/// True while no batch is open; Download clears it and Update sets it again once the pending
	/// list is empty, so finish fires once per batch.
	/// </summary>
	bool end = true;
	AL_DownloadDelegate m_delegate = null;
	AL_DownloadPack work_now = null;
	private static AL_Download instance = null;
	/// <summary>
	/// Allows Advance reports until progress reaches 1; every new download sets it back to true.
	/// </summary>
	bool advance_f = true;
	float advance=0;
	/// <summary>
	/// Throttles the progress scan: it counts frames up to 21, then the next frame scans and resets
	/// to 0, so the scan runs once every 22 frames.
	/// </summary>
	int count = 0;
	float size_all = 0;
	float size_now = 0;
	/// <summary>
	/// The first access creates a GameObject named after the class and adds this component to it;
	/// later accesses return that same component.
	/// </summary>
	public static AL_Download Instance{ 
		get{ 
			if(instance==null){ 
				GameObject go = new GameObject(typeof(AL_Download).Name);
				instance = go.AddComponent<AL_Download>(); 
			} 
			return instance;
		} 
	} 
	#region リスト
	/// <summary>
	/// Every pack queued since the last clear, finished ones included; used for progress and
	/// isError.
	/// </summary>
	public BetterList <AL_DownloadPack> DL_List = new BetterList<AL_DownloadPack>();
	/// <summary>
	/// Packs not yet finished; Update starts them from the head of this list.
	/// </summary>
	public BetterList <AL_DownloadPack> DL_List_Task = new BetterList<AL_DownloadPack>();
	#endregion

	void Awake(){
		init ();
	}
	#region Getter_and_Setter

	public AL_DownloadDelegate setDownloadDelegate {
		get {
			return m_delegate;
		}
		set {
			m_delegate = value;
		}
	}



	#endregion

	void Start () {
	}
	
	void Update () {

		AL_DownloadPack[] TaskList_Ary = DL_List_Task.ToArray();
		AL_DownloadPack[] List_Ary = DL_List.ToArray();
		#region ダウンロードの停止処理
		// While stopped, Update neither recomputes progress nor starts packs, but a pack that is
		// already loading keeps running in its own Update.
		if (stop==true) {
			return;
		}
		#endregion

		#region 進捗率算出
		if (DL_List.size > 0) {
			if (count > 20) {
				count = 0;
				size_now = 0;
				size_all = 0;
				// Weights each pack by its declared size: a complete pack counts fully, a STOP
				// pack counts zero, and a running pack counts progress × size. Example: sizes 100
				// and 300, the first done and the second at 0.5 → (100+150)/400 = 0.625.
				foreach (AL_DownloadPack p in List_Ary) {
					size_all = size_all + p.get_Size ();
					if (!p.get_Complete()) {

						if (p.get_Mode () == (int)AL_DownloadPack.MODETYPE.STOP) {
						} else {
							size_now = size_now + (p.get_Advance () * p.get_Size ());
						}
					}else{
						size_now = size_now + p.get_Size ();
					}
				}
				// If every size is 0 (the default argument), size_all stays 0 and progress reads 0
				// instead of dividing by zero.
				advance = size_all > 0 ? size_now / size_all : 0;
				if (m_delegate != null && advance_f) {
					m_delegate.Advance(advance);
					if (advance>=1){
						advance_f = false;
					}
				}
			} else {
				count++;
			}
		}
		#endregion
		#region ダウンロード

		if (DL_List_Task.size > 0) {
			if (work_now == null) {
				// Only the head of the pending list is tried, because break runs whether or not it
				// starts. packDownComplete clears work_now, so packs run one at a time in queue
				// order.
				foreach (AL_DownloadPack p in TaskList_Ary) {
					if (p.DownloadStart ()) {
						work_now = p;
					}
					break;
				}
			}
		} else {
			// The final Advance(1) and finish(0) fire once, because end is set right after and
			// only Download clears it.
			if (isComplete() && !end) {
					advance = 1;
						if (m_delegate != null && advance_f) {
							m_delegate.Advance(advance);
							advance_f = false;
						}
						if (m_delegate != null)
							m_delegate.finish(0);
			}
			end = true;
		}
		#endregion

	}

	public bool getStop(){
		return stop;
	}

	/// <summary>
	/// Stopping zeroes size_all, and resuming sums the sizes again; the next progress pass also
	/// recomputes it.
	/// </summary>
	public void setStop(bool ans){
		stop = ans;
		size_all = 0;
		if (ans==false) {
			AL_DownloadPack[] TaskList_Ary = DL_List_Task.ToArray();
			AL_DownloadPack[] List_Ary = DL_List.ToArray();
			if(List_Ary!=null&&TaskList_Ary!=null){
				foreach (AL_DownloadPack p in List_Ary) {
					size_all = size_all + p.get_Size();
				}
			}
		}
	}

	/// <summary>
	/// A pack calls this when its request is done. It is dropped from the pending list and work_now
	/// is freed so Update can start the next pack, but it stays in DL_List.
	/// </summary>
	public void packDownComplete(AL_DownloadPack w){
		DL_List_Task.Remove (w);
		Destroy (w);
		work_now = null;
		System.GC.Collect ();
	}

	/// <summary>
	/// Opens or extends a batch and returns the queued pack, which begins on a later frame once it
	/// reaches the head of the pending list.
	/// </summary>
	public AL_DownloadPack Download(string url,string path = null,string pathkey = null,string temp = null,int size = 0){
		end = false;
		return	oneDownload(url,path,pathkey,temp,size);
	}

	/// <summary>
	/// Returns -1 if any pack in DL_List has not set success. That includes packs still running, so
	/// the result is meaningful after finish.
	/// </summary>
	public int isError(){
		AL_DownloadPack[] List_Ary = DL_List.ToArray();
		foreach (AL_DownloadPack p in List_Ary) {
			if(p.getSuccess() == false){
				return -1;
			}
		}
		return 0;
	}

	public	bool isComplete(){
		if (DL_List_Task == null) {
			return true;
		}
		if (DL_List_Task.size > 0) {
			return false;
		}
		return true;
	}

	bool saveData(string p,byte[] b){
		return true;
	}

	/// <summary>
	/// Each pack is reset to STOP with no request or delegate, then both lists are emptied.
	/// </summary>
	public void clear(){
		AL_DownloadPack[] TaskList_Ary = DL_List_Task.ToArray();
		AL_DownloadPack[] List_Ary = DL_List.ToArray();
		for (int i = 0; i < DL_List_Task.size; i++) {
			AL_DownloadPack d = TaskList_Ary[i];
			d.clear();
		}
		for (int i = 0; i < DL_List.size; i++) {
			AL_DownloadPack d = List_Ary[i];
			d.clear();
		}

		if (DL_List.size>0) {
			DL_List.Clear();
		}

		if (DL_List_Task.size>0) {
			DL_List_Task.Clear();
		}

		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();
	}

	void OnDestroy(){
		clear ();
		DL_List = null;
		DL_List_Task = null;
		System.GC.Collect ();
		Resources.UnloadUnusedAssets ();
	}

	bool checkVersion(){
		if (DL_List_Task.size == 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// The pack is added as a component on the TASK child that init creates in Awake. It receives
	/// the current delegate and uid and is appended to both lists.
	/// </summary>
	AL_DownloadPack oneDownload(string url,string path,string pathkey,string temp,int size){
		AL_DownloadPack w = null;
		advance_f = true;
		if (gameobj_task == null) {
			Debug.Log("gameobj_task null ");
		}
		w =	gameobj_task.AddComponent<AL_DownloadPack>();
		DL_List.Add(w);
		DL_List_Task.Add(w);
		w.DownloadSet (url,uid,m_delegate,path,pathkey,temp,size,this);
		uid++;
		return w;
	}

	public int get_TaskNum(){
		return DL_List_Task.size;
	}
}
