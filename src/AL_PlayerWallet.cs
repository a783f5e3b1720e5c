/*
 * Keeps the player's wallet in a hashtable loaded from AL_ObjectLoad, pushes jewel, ticket and
 * coin counts to an assigned currency bar, and tracks work points (life) that regain one point per
 * recovery interval. setWalletData derives the current life from the server's full-recovery date
 * against the device clock. Update then counts each interval up while the bar shows life.
 * Assigning target requests a refresh on the next frame. A successful purchase reported through
 * Complete reloads everything via reloadWallet.
 */
using UnityEngine;
using System.Collections;

public class AL_PlayerWallet : MonoBehaviour, AL_webapi_UserDataDelegate {

	private Hashtable m_walletData;
	private AL_CurrencyBarNormal m_targetCurrencyBar;
	private bool m_updateWallet = false;

	private bool m_calcLife = false;
	private bool m_updateLife = true;
	private System.DateTime m_startDate;
	private int m_work_point_recovery_time;
	private float m_time;
	private int m_now_life;
	private int m_work_point_max = 99;
	private int m_closet_size;
	
	#region init
	private static AL_PlayerWallet s_instance = null;
	/// <summary>
	/// Lazily creates a GameObject holding this component; Unity runs Awake during AddComponent, so
	/// wallet data is loaded before the instance is returned.
	/// </summary>
	public static AL_PlayerWallet Instance
	{
		get{
			if( s_instance == null ){
				s_instance = new GameObject("playerWallet").AddComponent<AL_PlayerWallet>();
			}
			return s_instance;
		}
	}
	
	void Awake() {
		m_walletData = getWalletData();
		setWalletData();
	}
	
	void Start() {
		AL_webapi_UserData.Instance._delegate_wallet = this;
	}
	
	void Update() {
		if(m_walletData != null){
			if(m_updateWallet){
				updateWallet();
				m_updateWallet = false;
			}
			if(m_calcLife){
				// The timer is advanced once per frame, by the increment after the update below.
				if(m_time>m_work_point_recovery_time){
					m_time = 0;
					m_now_life +=1;
					m_now_life = System.Math.Min( m_now_life, m_work_point_max);
					m_updateLife = true;
				}
				if(m_updateLife){
					Debug.Log("updateLife life=" + m_now_life);
					(m_targetCurrencyBar as AL_CurrencyBarWithLifePoint).lifeNumber = m_now_life;
					m_updateLife = false;
				}
				m_time += Time.deltaTime;
			}
		}
	}
	
	void OnApplicationFocus(bool focus) {
		if(focus == true){
			// Recomputes life from the cached server date against the current clock on regaining
			// focus, so time spent in the background is counted; the hashtable itself is not
			// reloaded here.
			Invoke("setWalletData",0);
		}
	}
	
	void OnDestroy() {
		// Only clears the registration if it still points at this object, so a newer wallet is not
		// unregistered.
		if(AL_webapi_UserData.Instance._delegate_wallet == this){
			AL_webapi_UserData.Instance._delegate_wallet = null;
		}
		m_walletData = null;
	}
	
	private void setWalletData(){
		if(m_walletData != null){
			m_startDate = System.DateTime.UtcNow;
			m_work_point_recovery_time = (int)m_walletData["work_point_recovery_time"];
			int wp_max = (int)m_walletData["work_point_max"];
			// A non-positive server maximum keeps the previous value, which starts at 99.
			if(wp_max > 0){
				m_work_point_max = wp_max;
			}
			m_work_point_max = Mathf.Clamp(m_work_point_max,0,99);
			
			m_closet_size = (int)m_walletData["closet_size"];

			// The date is parsed as a fixed-width yyyyMMddHHmmss UTC string.
			string t = m_walletData["work_point_date"] as string;
			string year = t.Substring(0,4);
			string mon = t.Substring(4,2);
			string day = t.Substring(6,2);
			string hour = t.Substring(8,2);
			string min = t.Substring(10,2);
			string sec = t.Substring(12,2);
			
			System.DateTime serverTime = new System.DateTime(
				int.Parse(year),
				int.Parse(mon),
				int.Parse(day),
				int.Parse(hour),
				int.Parse(min),
				int.Parse(sec),
				System.DateTimeKind.Utc);
			
			// Ticks are 100 ns, so this is the whole seconds remaining until full recovery; a
			// negative value means already full.
			long diffTime = ( serverTime.Ticks - m_startDate.Ticks ) /10000000;
			long lostLife = 0;
			if(diffTime < 0){
				lostLife = 0;
			}else{
				// Each started interval counts as one missing point. Example: recovery 300, diff
				// 650 gives 2 plus 1 for the remainder 50, so 3 lost; m_time = 250, so the next
				// point comes 50 s later.
				lostLife = diffTime/m_work_point_recovery_time;
				if( (diffTime % m_work_point_recovery_time) != 0 ){
					lostLife += 1;
				}
				m_time = m_work_point_recovery_time - (diffTime % m_work_point_recovery_time);
			}
			if( lostLife > m_work_point_max ){
				lostLife = m_work_point_max;
			}

			m_now_life = (int)( m_work_point_max - lostLife );
			m_updateLife = true;

		}
	}

	private void updateWallet(){
		if(m_targetCurrencyBar != null){
			m_targetCurrencyBar.jewelNumber  = Mathf.Clamp((int)m_walletData["jewel"], 0, 9999);
			m_targetCurrencyBar.ticketNumber = Mathf.Clamp((int)m_walletData["ticket"],0, 9999);
			m_targetCurrencyBar.coinNumber   = Mathf.Clamp((int)m_walletData["coin"], 0, 9999999);
		}
	}


	private static Hashtable getWalletData(){
		Hashtable result = null;
		result = AL_ObjectLoad.player_wallet(null);
		return result;
	}

	#endregion

	public AL_CurrencyBarNormal target{
		set{
			m_targetCurrencyBar = value;
			m_updateWallet = true;
			// Exact type comparison: subclasses of AL_CurrencyBarWithLifePoint do not enable life
			// counting.
			if( m_targetCurrencyBar.GetType() == typeof(AL_CurrencyBarWithLifePoint) ){
				m_calcLife = true;
			}else{
				m_calcLife = false;
			}
		}
	}

	public int closet_size{
		get{
			return m_closet_size;
		}
	}

	public int avatarCount {
        get {
            //キャッシュがないとき
            if (m_cache_avatarCount == -1) {
				int count;
                var json_101 = AL_ObjectLoad.player_item_typejson(string.Format("{0}",AL_PlayerItemGroup.TYPE.AVATAR));
                if( json_101 == null ){
                    count = 0;
                }
                else {
                    count = 0;
                    // Sums every "count" field two hashtable levels below the avatar item json.
                    foreach (string key2 in json_101.Keys) {
                        var idx_101_2 = json_101[key2] as Hashtable;
                        if (idx_101_2 != null) {
                            foreach (string key3 in idx_101_2.Keys) {
                                var idx_101_3 = idx_101_2[key3] as Hashtable;
                                System.Int32 json_01_count = (int)idx_101_3["count"];
                                count += json_01_count;
                            }
                        }
                    }
                }
                //このタイミングでアバター総所持数をカウントしてキャッシュ
                m_cache_avatarCount = count;
            }
            return m_cache_avatarCount;
        }
    }
	#region webapi

	int m_cache_avatarCount = -1;
    /// <summary>
    /// Reloads the hashtable, recomputes life and forces both the currency and life display to
    /// refresh on the next Update.
    /// </summary>
    public void reloadWallet() {
        m_walletData = getWalletData();
        setWalletData();
        m_updateWallet = true;
        m_updateLife = true;
        m_cache_avatarCount = -1;
    }

	public void Complete(int error_code, AL_webapi.Work s, bool download_flag) {
		// Only successful purchase-type calls are handled; other types and errors are ignored.
		if(error_code == 0){
			switch (s.type) {
			case AL_webapi_url.TYPE.BUY_CAPSULE:
			case AL_webapi_url.TYPE.BUY_JEWEL_SET:			// 課金
			case AL_webapi_url.TYPE.BUY_SHOP_SET:
			case AL_webapi_url.TYPE.BUY_JEWEL:
				Hashtable json = AL_jsonmap.getData(s.text);
				int result_code = 0;
				if (json != null) {
					Hashtable result = (Hashtable) json ["result"];
					if (result != null) {
						// ポップアップ表示制御フラグ
						if (result.ContainsKey ("result_code") && result ["result_code"] != null) {
							result_code = (int)result ["result_code"];
						}
					}
				}
				// A missing or null result_code counts as 0, so the wallet reloads unless the
				// server reports a nonzero code.
				if (result_code == 0) {
					// 所持通貨更新
					reloadWallet ();
				}
				// 残りのコマンドチェック
				if (AL_webapi_Command.Instance.CommandActionCheck () != 0) {
					AL_webapi_Command.Instance.CommandAction ();
				}
				break;
			}
		}
	}
	#endregion
}
