/*
 * Singleton bridge between game code and an Android Java class for in-app add-on purchases.
 * Requests (buy, finish, check, checkend, finishAllTransaction) go through the nested
 * android_addon wrapper as static Java calls. The on... handlers take a string result, reset
 * move_now and hand the result to the delegate fields that game code sets. A purchase in progress
 * is recorded by saving 1 under "buyaddon", and onFailed, onEnd and onClose save 0 again.
 */
using UnityEngine;
using System;
using System.Collections;

public class AL_AddOn : MonoBehaviour
{
	public delegate void checkFunc();
	public delegate void resultFunc(string key);
	public delegate void buyResultFunc(Hashtable result);
	public delegate void finishFunc();
	private checkFunc onTransactionCheckEnded;
	public resultFunc onAddonComplete;
	public resultFunc onAddonFailed;
	public resultFunc onAddonCheckFailed;
	public resultFunc onAddonFinish;
	public resultFunc onAddonError;
	public buyResultFunc onAddonBuyComplete;
	private finishFunc onFinishAllTransactionEnded;
	private GameObject GetObj;
	
	/// <summary>
	/// Each request is a CallStatic on the Java object created in the constructor, so one wrapper
	/// serves every call.
	/// </summary>
	private class android_addon
	{
		private AndroidJavaObject obj = null;
		private AndroidJavaClass objc = null;
		
		public android_addon()
		{
			obj = new AndroidJavaObject("net.add.mf.MainActivity");
		}
		
		public void buy(string key)
		{
			AL_FileManager.SaveTextDebug("buy item key="+key);
			obj.CallStatic("buy", key);
		}
		
		public void finish(string key)
		{
			obj.CallStatic("finish", key);
		}
		
		public void check()
		{
			obj.CallStatic("check");
		}
		
		public void checkend()
		{
			obj.CallStatic("checkend");
		}
		
		public void finishAllTransaction()
		{
			obj.CallStatic("finishAllTransaction");
		}

	}
	
	private android_addon m_addOn = null;
	
	private static AL_AddOn instance;	
	private static bool move_now = false;	
	/// <summary>
	/// Created on first access as a new GameObject that is kept across scene loads; Awake builds
	/// the Java wrapper as soon as the component is added.
	/// </summary>
	public static AL_AddOn Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("AL_AddOn").AddComponent<AL_AddOn>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	
	void Awake()
	{
		m_addOn = new android_addon();
	}
	
	public bool checkMove()
	{
		return move_now;
	}
	
	/// <summary>
	/// Ignored while move_now is true. The wait indicator starts and the purchase flag is saved
	/// before the Java call is made.
	/// </summary>
	public void buyAddOn(string addon_id)
	{
		if(move_now == false)
		{
			AL_FadeWait.waitStart();
			AL_PurchaseLog.AddLineText("buyAddOn addon_id=" + addon_id);
 			AL_SaveLoadManager.save("buyaddon",1);
		
			m_addOn.buy(addon_id);
		}
	}
	
	/// <summary>
	/// A null id is sent to Java as an empty string.
	/// </summary>
	public void finish(string addon_id)
	{
		if (addon_id == null)
		{
			addon_id = string.Empty;
		}
		m_addOn.finish(addon_id);
	}
	
	public void check()
	{
		AL_FadeWait.waitStart();
		m_addOn.check();
	}

	public void checkend()
	{
		m_addOn.checkend();
	}
	
	public void restore()
	{

	}

	void release()
	{
		move_now = false;
	}

	/// <summary>
	/// Splits the result on '&amp;' into id, receipt and signature, with missing parts left empty:
	/// "item1&amp;R&amp;S" fills all three, while "item1" alone leaves receipt and signature empty.
	/// Unlike onFailed, it neither ends the wait indicator nor clears the saved flag.
	/// </summary>
	public void onComplete( string str )
	{
		move_now = false;
		if (onAddonBuyComplete != null)
		{
			Hashtable result = new Hashtable();
			string addon_id = string.Empty;
			string receipt = string.Empty;
			string signature = string.Empty;
			string[] params_arr = str.Split('&');
			addon_id = params_arr[0];
			if (params_arr.Length >= 2)
			{
				receipt = params_arr[1];
			}
			if (params_arr.Length >= 3)
			{
				signature = params_arr[2];
			}
			result.Add("addon_id", addon_id);
			result.Add("receipt", receipt);
			result.Add("signature", signature);
			onAddonBuyComplete(result);
		}
	}

	/// <summary>
	/// A null key is replaced with a fixed key string before onAddonFailed runs; the wait indicator
	/// then ends and the purchase flag is cleared.
	/// </summary>
	public void onFailed( string str )
	{
		move_now = false;
		if (str == null)
		{
			str = "no_thing_item_key";
		}
		AL_FadeWait.waitEnd();
		if (onAddonFailed != null && str != null)
		{
			onAddonFailed(str);
		}
		AL_SaveLoadManager.save("buyaddon",0);
	}
	
	void onError( string mess)
	{
		if (mess == null)
		{
			mess = string.Empty;
		}
		if (onAddonError != null)
		{
			onAddonError(mess);
		}
	}
	
	void onCheckFailed ( string addon_id )
	{
		if (onAddonCheckFailed != null)
		{
			onAddonCheckFailed(addon_id);
		}
	}
	
	void onFinish ( string str )
	{
		Debug.Log("Addon ##################### onFinish");
		if (onAddonFinish != null)
		{
			onAddonFinish(str);
		}
	}
	
	public void onEnd( string str )
	{
		Debug.Log("AddonActivity ########## onEnd ");
		move_now = false;
		AL_SaveLoadManager.save("buyaddon",0);
	}
	
	public void onClose( string str )
	{
		move_now = false;
		AL_SaveLoadManager.save("buyaddon",0);
	}
	
	public void onService( string str )
	{

	}
	
	void OnTransactionCheckEnded()
	{
		if (onTransactionCheckEnded != null)
		{
			onTransactionCheckEnded();
		}
	}

	/// <summary>
	/// The callback is stored until OnFinishAllTransaction invokes it; a later call replaces it.
	/// </summary>
	public void finishAllTransaction(finishFunc func)
	{
		onFinishAllTransactionEnded = func;
		Debug.Log("finishAllTransaction m_addOn="+m_addOn);
		m_addOn.finishAllTransaction();
	}
	
	void OnFinishAllTransaction()
	{
		if (onFinishAllTransactionEnded != null)
		{
			onFinishAllTransactionEnded();
		}
	}
}
