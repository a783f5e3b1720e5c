/*
 * Drives an in-app purchase through a chain of asynchronous server calls, each answered in
 * Complete, which reads "result_code" and hands off to the next step. A purchase runs status
 * check, buy start, store purchase, receipt upload and jewel grant; a failure at the receipt step
 * sends a buy cancel. The PlayerPrefs "addon_finish" flag is 0 from the jewel request until a
 * finish, and the receipt and signature stay stored until the upload succeeds. A later status
 * check uses both to resume an interrupted purchase, and OnStatusCheckEnded is the shared callback
 * that reports each outcome.
 */
using UnityEngine;
using System.Collections;

public class AL_AddOnCheck : MonoBehaviour , AL_webapi_UserDataDelegate {

	private const string HAS_RECEIPT_KEY = "has_receipt";
	private const string HAS_SIGNATURE_KEY = "has_signature";
	private const string ADDON_FINISH_KEY = "addon_finish";

	private static AL_AddOnCheck s_instance = null;
	/// <summary>
	/// Lazily creates a host GameObject. It is not marked DontDestroyOnLoad, so a scene load
	/// destroys it, and the next access builds a fresh instance with every field reset.
	/// </summary>
	public static AL_AddOnCheck Instance {
		get {
			if (s_instance == null) {
				s_instance = new GameObject().AddComponent<AL_AddOnCheck>();
			}
			return s_instance;
		}
	}

	public delegate void statusResultFunc(bool exec);
	public delegate void buyAddonFunc(string addon_id, string jewel_set_id);
	public delegate void cancelAddonFunc(int resultCode, string addon_id);
	public delegate void sendReceiptResultFunc(int resultCode);
	
	/// <summary>
	/// Each callback field holds one pending step and is overwritten by the next request of its
	/// kind; OnStatusCheckEnded is also called after a jewel grant, a cancel or a timeout.
	/// </summary>
	private statusResultFunc	OnStatusCheckEnded	= null;
	private sendReceiptResultFunc OnSendReceiptEnded = null;
	private buyAddonFunc		OnBeginBuyAddon		= null;
	private cancelAddonFunc		OnAddonCancel		= null;

	/// <summary>
	/// Held between buyAddon and the buy start reply, then cleared once the purchase callback has
	/// been handed them.
	/// </summary>
	string m_received_addon_id		= null;
	string m_received_jewel_set_key	= null;
	int m_received_status			= 0;
	string m_send_receipt_addon_id	= null;
	/// <summary>
	/// Chooses whether the resume path through AL_AddOn.check arms the 5-second timeout; the public
	/// statusCheckStart sets it and buyAddon clears it.
	/// </summary>
	bool m_timeout_flg				= false;
	bool m_errorPopup				= false;

	/// <summary>
	/// Each new instance re-registers these handlers on the AL_AddOn singleton, so the latest
	/// instance receives them.
	/// </summary>
	void Awake() {
		AL_AddOn.Instance.onAddonFinish = OnAddonFinish;
		AL_AddOn.Instance.onAddonError	= OnAddonError;
	}
	void Start () {}
	void Update () {}
	/// <summary>
	/// Returns null when no receipt is stored; the resume path falls back to buyJewel in that case.
	/// </summary>
	public string getReceipt() {
		return PlayerPrefs.GetString(HAS_RECEIPT_KEY, null);
	}
	public string getSignature() {
		return PlayerPrefs.GetString(HAS_SIGNATURE_KEY, null);
	}

	/// <summary>
	/// A false value means no earlier purchase is pending, so the buy start call is made. True
	/// arrives after a grant, a cancel or a resume, and the queued purchase is dropped.
	/// </summary>
	void OnStatusCheckEnded_BeforeAddon(bool prev_processing) {

		if(prev_processing == false) {
			//前回処理がない場合
			buyReservationAPI(m_received_addon_id, m_received_jewel_set_key);
		} else {
			OnBeginBuyAddon = null;
		}

	}



	/// <summary>
	/// Stored so OnTimeOut can tell whether this check found an unfinished purchase; any code other
	/// than NORMAL shows a popup that carries the status and id to the button handler.
	/// </summary>
	void OnStatusCheckAPI_Ended(int status, string addon_id) {
		m_received_status = status;

		switch(status) {
		case (int)AL_webapi_url.RESULT_CODE.NORMAL:
			if(OnStatusCheckEnded != null) {

				OnStatusCheckEnded(false);
			}
			break;

		default:
			AL_Popup popup			= (new GameObject()).AddComponent<AL_Popup>();
			popup.setStatus("status", status);
			popup.setStatus("addon_id", addon_id);
			popup.PopupID			= 1;			
			popup.OnButtonPressed	= OnPopupButtonAddonCheckPressed;

			popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.confirm, 615, "途中の課金情報がありますので\n前回の課金処理を続行します。", AL_Popup.BUTTON_TYPE.OK, AL_Popup.BUTTON_TYPE.none);

			break;
		}
	}

	/// <summary>
	/// Only statuses 1 and 2 start a resume; for any other status the popup is closed and the fade
	/// wait starts, but no request follows.
	/// </summary>
	void OnPopupButtonAddonCheckPressed(AL_Popup popup, int index) {
		int status = (int)popup.getStatus("status");
		string addon_id = (string)popup.getStatus("addon_id");

		Destroy(popup.gameObject);

		AL_FadeWait.waitStart();

		switch(status) {
		case 1:
			m_send_receipt_addon_id	= addon_id;
			
			// Stopping by name clears any earlier timer; with m_timeout_flg false no timer runs,
			// so a store check that never answers is never given up.
			StopCoroutine("timeOutCheck");
			if(m_timeout_flg == true) {
				StartCoroutine("timeOutCheck", 5f);
			}

			AL_PurchaseLog.AddLineText("get receipt start");
			AL_AddOn.Instance.onAddonBuyComplete	= onAddonBuyComplete;
			AL_AddOn.Instance.onAddonFailed			= OnBuyAddOnFailed;

			AL_AddOn.Instance.check();
			break;

		case 2:
			m_send_receipt_addon_id	= addon_id;

			// Status 2 re-uploads the stored receipt, or goes straight to the grant when either
			// stored value is missing.
			string receipt_str	= getReceipt();
			string signature_str = getSignature();
			if(receipt_str != null && signature_str != null) {
 				sendReceipt_Android(addon_id, 
				                    receipt_str,
									signature_str,
				                    onSendReceiptEnded);

			} else {
				buyJewel();
			}
			break;
		}

	}


	//課金開始
	void OnBeginBuyAddonStart(string addon_id, string jewel_set_id) {

		AL_AddOn.Instance.onAddonBuyComplete	= onAddonBuyComplete;
		AL_AddOn.Instance.onAddonFailed			= OnBuyAddOnFailed;

		AL_AddOn.Instance.buyAddOn(addon_id);
	}
	//領収書受け取り完了
	void onAddonBuyComplete(Hashtable resultData) {
		
		// The store answered, so the pending timeout is stopped before the receipt is uploaded.
		StopCoroutine("timeOutCheck");
		
		string addon_id		= (string)resultData["addon_id"];
		string receipt_str	= (string)resultData["receipt"];
		string signature_str = (string)resultData["signature"];

		m_send_receipt_addon_id	= addon_id;

		sendReceipt_Android(addon_id, receipt_str, signature_str, onSendReceiptEnded);
	}
	//課金失敗
	void OnBuyAddOnFailed(string addon_id) {
		// The whole accumulated purchase log goes with the cancel request; the BUY_CANCEL reply
		// clears it.
		AL_PurchaseLog.AddLineText("AddonBuyFailed addon_id=" + addon_id);

		string logstr = AL_PurchaseLog.getText();
		
		StopCoroutine("timeOutCheck");
		cancelAddon(addon_id, logstr, OnBuyCancelEnded);
	}


	//SendReceipt終了
	void onSendReceiptEnded(int resultCode) {


		// On success the jewel grant follows; any other code cancels the purchase whose id was
		// saved before upload.
		if(resultCode == (int)AL_webapi_url.RESULT_CODE.NORMAL) {

			buyJewel();
		} else {
			OnBuyAddOnFailed(m_send_receipt_addon_id);
		}


		// Cleared after either branch, so a later timeout sees no receipt in flight.
		m_send_receipt_addon_id	= null;
	}
	//決済取消End
	void OnBuyCancelEnded(int resultCode, string addon_id) {
		Debug.Log("AddonActivity ###### OnBuyCancelEnded");
	}
	//課金開始End
	void OnBuyReservationAPI_Ended(int resultCode) {
		// Any code other than NORMAL leaves the purchase and changes to the title scene.
		switch(resultCode) {
		case (int)AL_webapi_url.RESULT_CODE.NORMAL:
			//課金処理へ
			if(OnBeginBuyAddon != null) {
				OnBeginBuyAddon(m_received_addon_id, m_received_jewel_set_key);
				m_received_addon_id			= null;
				m_received_jewel_set_key	= null;
				OnBeginBuyAddon 			= null;
			}
			break;
			
		default:
			
			
			AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
			break;
		}
		
	}

	/// <summary>
	/// Marks the store transaction as finished, so a later status check does not force a resume.
	/// </summary>
	void OnAddonFinish(string str) {
		Debug.Log("Addon ##################### OnAddonFinish");
		PlayerPrefs.SetInt(ADDON_FINISH_KEY, 1);
		PlayerPrefs.Save();
	}
	void OnAddonError(string error) {
		// The flag lets only one error popup show at a time; it is reset when that popup's button
		// is pressed.
		if(m_errorPopup == false) {
			AL_Popup popup = (new GameObject()).AddComponent<AL_Popup>();
			popup.OnButtonPressed = OnPopupButtonAddonErrorPressed;
			popup.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.confirm, 615, "購入できませんでした。", AL_Popup.BUTTON_TYPE.OK, AL_Popup.BUTTON_TYPE.none);

			m_errorPopup = true;
		}
	}
	void OnPopupButtonAddonErrorPressed(AL_Popup popup, int index) {
		Destroy(popup.gameObject);
		m_errorPopup = false;
	}



	void OnTransactionCheckEnded() {}
	/// <summary>
	/// If the last check found an unfinished purchase and a receipt upload is pending, it is
	/// cancelled with no callback. Without a pending upload the purchase is marked finished and
	/// true is reported; if the check was clean, false is reported.
	/// </summary>
	void OnTimeOut() {
		Debug.Log("time out");
		if(m_received_status != 0) {
			if(m_send_receipt_addon_id != null) {
				string logstr				= AL_PurchaseLog.getText();
				cancelAddon(m_send_receipt_addon_id, logstr, null);
			} else {
				PlayerPrefs.SetInt(ADDON_FINISH_KEY, 1);
				PlayerPrefs.Save();
				if(OnStatusCheckEnded != null) {
					OnStatusCheckEnded(true);
				}
			}
		} else {
			if(OnStatusCheckEnded != null) {
				OnStatusCheckEnded(false);
			}
		}
	}



	/////////////////////////////////////////////////////
	public void statusCheckStart(statusResultFunc resultFunc) {
		statusCheckStart(resultFunc, true);
	}
	private void statusCheckStart(statusResultFunc resultFunc, bool timeout_flg) {
		OnStatusCheckEnded	= resultFunc;

		Hashtable h			= new Hashtable();
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.STATUS_CHECK, h);

		AL_PurchaseLog.AddLineText("statusCheckStart");

		m_timeout_flg		= timeout_flg;
	}



	
	/////////////////////////////////////////////////////
	public void buyAddon(string addon_id, string jewel_set_key) {
		buyAddon(addon_id, jewel_set_key, OnBeginBuyAddonStart);
	}

	/// <summary>
	/// The purchase waits for a status check, so an unfinished earlier purchase is handled first.
	/// </summary>
	public void buyAddon(string addon_id, string jewel_set_key, buyAddonFunc beginBuyAddonFunc) {
		OnBeginBuyAddon				= beginBuyAddonFunc;
		m_received_addon_id			= addon_id;
		m_received_jewel_set_key	= jewel_set_key;

		statusCheckStart(OnStatusCheckEnded_BeforeAddon, false);
	}


	/////////////////////////////////////////////////////
	void buyJewel(){
		// Set to 0 before the request and back to 1 only by a finish, so a lost reply makes the
		// next status check report status 1.
		PlayerPrefs.SetInt(ADDON_FINISH_KEY, 0);
		PlayerPrefs.Save();


		AL_PurchaseLog.AddLineText("buy_jewel API start");

		Hashtable h	= new Hashtable();

		string logstr = AL_PurchaseLog.getText();
		if(logstr == null) {
			logstr = string.Empty;
		}
		h.Add("buy_log", logstr);

		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.BUY_JEWEL, h);

	}
	/////////////////////////////////////////////////////
	private void buyReservationAPI(string addon_id, string jewel_set_key){
		AL_PurchaseLog.AddLineText("statusUpdateStart addon_id=" + addon_id + " jewel_set_key=" + jewel_set_key);

		Hashtable h	= new Hashtable();
		h.Add("addon_id", addon_id);
		h.Add("jewel_set_key", jewel_set_key);
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.BUY_START, h);
	}

	/////////////////////////////////////////////////////
	public void cancelAddon(string addon_id, string buy_log, cancelAddonFunc cancelResultFunc) {
		// Null id or log becomes an empty string; the given callback replaces any earlier cancel
		// callback.
		if(addon_id == null) {
			addon_id = string.Empty;
		}
		
		if(buy_log == null) {
			buy_log = string.Empty;
		}

		AL_PurchaseLog.AddLineText("buyCancelStart addon_id=" + addon_id );

		OnAddonCancel	= cancelResultFunc;
		
		Hashtable h		= new Hashtable();
		h.Add("addon_id", addon_id);
		h.Add("buy_log", buy_log);
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.BUY_CANCEL, h);
	}






	/////////////////////////////////////////////////////
	private void sendReceipt_Android(string addon_id,
	                                 string receipt,
	                                 string signature,
	                                 sendReceiptResultFunc resultFunc) {
		AL_PurchaseLog.AddLineText("Addon sendReceipt_Android Start addon_id=" + addon_id + " reciept=" + receipt + " signature=" + signature);

		// The receipt and signature are persisted before sending, so a failed upload can be
		// repeated from status 2.
		OnSendReceiptEnded = resultFunc;

		PlayerPrefs.SetString(HAS_RECEIPT_KEY, receipt);
		PlayerPrefs.SetString(HAS_SIGNATURE_KEY, signature);


		Hashtable h	= new Hashtable();
		h.Add("addon_id", addon_id);
		
		h.Add("receipts", receipt);
		h.Add("signature", signature);
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.SEND_RECEIPT, h);

	}





	/////////////////////////////////////////////////////
	private IEnumerator timeOutCheck(float time) {
		// Started by name so the StopCoroutine("timeOutCheck") calls can end it before OnTimeOut
		// runs.
		yield return new WaitForSeconds(time);
		OnTimeOut();
	}

	/////////////////////////////////////////////////////
	public void finishAllTransaction(AL_AddOn.finishFunc finishFunc) {
		// Marks the finish flag first, then asks the store layer to close every open transaction.
		PlayerPrefs.SetInt(ADDON_FINISH_KEY, 1);
		PlayerPrefs.Save();
		AL_AddOn.Instance.finishAllTransaction(finishFunc);
	}










	/// <summary>
	/// Shared reply handler for every API call made here. When error_code is not 0 nothing runs, so
	/// the pending callbacks stay unanswered; a reply missing "result" or "result_code" is treated
	/// as -1.
	/// </summary>
	public void Complete(int error_code, AL_webapi.Work s, bool download_flag) {

		if (error_code == 0) {
			Hashtable hash = null;
			Hashtable h = null; 
			if(s.text != null){
				hash = AL_jsonmap.getData (s.text);
				if(hash != null)
				{
					h = (Hashtable)hash ["result"];
				}
			}
			switch (s.type) {
			case AL_webapi_url.TYPE.STATUS_CHECK:
				

				int result_code			= -1;
				string addon_id			= null;
				if (h != null) {
					if (h.ContainsKey ("result_code") == true) {
						result_code		= (int)h ["result_code"];
					}
			
					if (h.ContainsKey ("addon_id") == true) {
						addon_id		= (string)h ["addon_id"];
					}
				}

				// The pending server command, if any, is run.
				if (AL_webapi_Command.Instance.CommandActionCheck () != URL_Scheme.Command_Type.no) {
					AL_webapi_Command.Instance.CommandAction ();
				}

				AL_PurchaseLog.AddLineText("statusCheckEnded result_code=" + result_code + " addon_id=" + addon_id);

				// A clean server status is overridden when the local finish flag is 0; a missing
				// flag reads as 1, so the check stays clean. For example, a reply of 0 with the
				// flag at 0 becomes status 1, which resumes through the store check.
				if(result_code == 0) {
					if(PlayerPrefs.GetInt(ADDON_FINISH_KEY, 1) == 0) {
						result_code = 1;
					}
				}


				OnStatusCheckAPI_Ended(result_code, addon_id);

				break;
			case AL_webapi_url.TYPE.BUY_START:
				int buy_result_code		= -1;
				
				if (h != null && h.ContainsKey ("result_code") == true) {
					buy_result_code		= (int)h ["result_code"];
				}

				if (AL_webapi_Command.Instance.CommandActionCheck () != URL_Scheme.Command_Type.no) {
					AL_webapi_Command.Instance.CommandAction ();
				}

				AL_PurchaseLog.AddLineText("statusUpdateEnded result_code=" + buy_result_code);


				OnBuyReservationAPI_Ended(buy_result_code);
				break;
			case AL_webapi_url.TYPE.BUY_CANCEL:

				int cancel_result_code	= -1;
				string cancel_addon_id	= null;
				// The log is cleared as soon as the reply arrives, and the cancel's own log line
				// starts a fresh log.
				AL_PurchaseLog.clearText();
				if(h != null) {
					if(h.ContainsKey("result_code") == true) {
						cancel_result_code = (int)h["result_code"];
					}
					if(h.ContainsKey("addon_id") == true) {
						cancel_addon_id = (string)h["addon_id"];
					}
				}
				
				if (AL_webapi_Command.Instance.CommandActionCheck () != URL_Scheme.Command_Type.no) {
					AL_webapi_Command.Instance.CommandAction ();
				}
				

				// The store transaction for the returned id is finished before the callbacks, and
				// true is reported to the status callback.
				AL_AddOn.Instance.finish(cancel_addon_id);

				AL_PurchaseLog.AddLineText("buyCancelEnded");

				//終わり元いた画面へ
				if(OnAddonCancel != null) {
					OnAddonCancel(cancel_result_code, cancel_addon_id);
				}

				StopCoroutine("timeOutCheck");
				
				if(OnStatusCheckEnded != null) {
					OnStatusCheckEnded(true);
				}
				
				break;
			case AL_webapi_url.TYPE.SEND_RECEIPT:
				

				int send_receipt_result_code = -1;

				AL_PurchaseLog.clearText();
				if(h != null) {
					if(h.ContainsKey("result_code") == true) {
						send_receipt_result_code = (int)h["result_code"];
					}
				}
				
				if (AL_webapi_Command.Instance.CommandActionCheck () != URL_Scheme.Command_Type.no) {
					AL_webapi_Command.Instance.CommandAction ();
				}
				

				AL_PurchaseLog.AddLineText("sendReceipt Ended result_code=" + send_receipt_result_code);


				// Only a successful upload removes the stored receipt; otherwise it stays for a
				// later resume.
				if(send_receipt_result_code == (int)AL_webapi_url.RESULT_CODE.NORMAL) {
					//レシート消去
					PlayerPrefs.SetString(HAS_RECEIPT_KEY, null);
					PlayerPrefs.SetString(HAS_SIGNATURE_KEY, null);
				}

				if(OnSendReceiptEnded != null) {
					OnSendReceiptEnded(send_receipt_result_code);

					// Cleared after the call, so each upload result is delivered once.
					OnSendReceiptEnded = null;
				}

				break;

			case AL_webapi_url.TYPE.BUY_JEWEL:
				// The id is read from the reply: the request carries only the log.
				string addon_id_buyjewel			= (string)h["addon_id"];
				AL_AddOn.Instance.finish(addon_id_buyjewel);
				if (AL_webapi_Command.Instance.CommandActionCheck () != URL_Scheme.Command_Type.no) {
					AL_webapi_Command.Instance.CommandAction ();
				}
				AL_PurchaseLog.AddLineText("buy_jewel Complete addon_id=" + addon_id_buyjewel);
				StopCoroutine("timeOutCheck");
				
				// The grant ends the purchase: the timer stops and true is reported, and in the
				// buyAddon flow this drops any queued purchase callback.
				if(OnStatusCheckEnded != null) {
					OnStatusCheckEnded(true);
				}
				break;
			}
		}		
	}
}
