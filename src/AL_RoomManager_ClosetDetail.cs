/*
 * Shows the detail screen for one closet item and lets the player sell it, or wear it in or remove
 * it from one equip slot. Awake takes the slot index and the selected item's table from scene
 * data. Start loads the item's header and large image, builds the detail view, and wires its
 * buttons and a popup. Selling goes through a confirmation popup, while wearing and removing go
 * straight to the web API. Each request names this object as delegate, so the reply arrives in
 * Complete, which refreshes m_equip and the view's wear state.
 */
using System.Collections;
using UnityEngine;

public class AL_RoomManager_ClosetDetail : AL_RoomManager, AL_webapi_UserDataDelegate
{
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	private AL_MyRoomSystem m_myRoomSystem;

	private AL_AvatarDetailView m_detailView;

	private Hashtable m_itemHeader;

	private AL_ImageJson m_imageJson;

	private AL_DetailView m_testDetailView;

	private Hashtable m_selectItem;

	/// <summary>
	/// True when the selected item is the one stored in slot m_equip_index; only updateEquipStatus
	/// sets it.
	/// </summary>
	private bool m_equip;

	/// <summary>
	/// Slot index passed in by the previous scene, or -1 when none was given; it is sent with each
	/// equip and remove request.
	/// </summary>
	private int m_equip_index;

	private bool m_replaceEquipDiable;

	private AL_Popup m_popupComp;

	private void Awake()
	{
		AL_MultipleScreensManager.createRoot(this.m_multiScreenManager);
		this.m_myRoomSystem = AL_MyRoomSystem.initSystem(this.m_multiScreenManager);
		// Awake runs before Start, so both scene values are ready when Start builds the view.
		object nextSceneData = AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_CLOSET_EQUIP_INDEX");
		if (nextSceneData != null)
		{
			this.m_equip_index = (int)nextSceneData;
		}
		else
		{
			this.m_equip_index = -1;
		}
		// Slots 0, 1 and 9 set the flag later passed to the view's replaceEquipDiable; every other
		// slot, including -1, leaves it false.
		switch (this.m_equip_index)
		{
		case 0:
		case 1:
		case 9:
			this.m_replaceEquipDiable = true;
			break;
		}
		this.m_selectItem = (Hashtable)AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_CLOSET_SELECT_ITEM");
	}

	private void Start()
	{
		if (this.m_selectItem != null)
		{
			string itemKey = (string)this.m_selectItem["item_key"];
			this.m_itemHeader = AL_PlayerItemJsonListReader.getItemHeaderJson(itemKey);
			this.m_imageJson = AL_PlayerItemJsonListReader.getItemImageJson(itemKey, AL_ImageJson.TYPE.L);
		}
		// Runs before the view is filled, so wearing and wearButtonEnable below read the current
		// m_equip.
		this.updateEquipStatus();
		// The instance ID keeps the popup object's name distinct for each manager.
		this.m_popupComp = new GameObject("Popup_" + base.GetInstanceID().ToString()).AddComponent<AL_Popup>();
		this.m_popupComp.OnButtonPressed = new AL_Popup.pressFunc(this.OnPopupButtonPressed);
		this.m_myRoomSystem.menuHeader.title = "アイテム詳細";
		this.m_myRoomSystem.menuHeader.enableLeftButton = true;
		this.m_myRoomSystem.menuHeader.onLeftButtonPressed = new AL_MenuHeader.pressedFunc(this.backbuttonPressed);
		this.m_myRoomSystem.setBG();
		this.m_myRoomSystem._6Tab.enabled = false;
		GameObject gameObject = new GameObject("detailViewObj");
		this.m_detailView = gameObject.AddComponent<AL_AvatarDetailView>();
		this.m_multiScreenManager.setParent(gameObject);
		gameObject.transform.localPosition = new UnityEngine.Vector3(0f, -148f, 0f);
		gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		// Without both the selected item and its header, the view keeps its defaults and no button
		// callbacks are set.
		if (this.m_selectItem != null && this.m_itemHeader != null)
		{
			this.m_detailView.itemName = (string)this.m_itemHeader["title"];
			this.m_detailView.type = (string)this.m_itemHeader["type_text"];
			this.m_detailView.salePrice = (int)this.m_itemHeader["sale_price"];
			// The raw detail text is wrapped by getAutoEnterCode at width 19 before any avatar
			// values are added.
			string text = AL_DetailText.getAutoEnterCode((string)this.m_itemHeader["detail_text"], 19);
			// Only the first four entries of avator_values are read, each cast to int.
			ArrayList arrayList = this.m_itemHeader["avator_values"] as ArrayList;
			if (arrayList != null)
			{
				text = AL_DetailText.avatarDetailText(text, new int[]
				{
					(int)arrayList[0],
					(int)arrayList[1],
					(int)arrayList[2],
					(int)arrayList[3]
				});
			}
			this.m_detailView.detailText = text;
			this.m_detailView.haveCount = (int)this.m_selectItem["count"];
			this.m_detailView.OnSalePressed = new AL_DetailView.pressedFunc(this.OnSaleButtonPressed);
			this.m_detailView.OnWearPressed = new AL_DetailView.pressedFunc(this.OnWearButtonPressed);
			this.m_detailView.OnRemovePressed = new AL_DetailView.pressedFunc(this.OnRemoveButtonPressed);
			this.m_detailView.wearing = this.m_equip;
			this.m_detailView.wearButtonEnable = !this.m_equip;
			this.m_detailView.replaceEquipDiable = this.m_replaceEquipDiable;
		}
		if (this.m_imageJson != null)
		{
			this.m_detailView.setIconTexture(this.m_imageJson.texture);
		}
		// Unity's Invoke calls the scene manager's open method by name after 0.5 seconds.
		AL_SceneManager.Instance.Invoke("open", 0.5f);
	}

	private void Update()
	{
	}

	private void backbuttonPressed()
	{
		AL_SceneManager.Instance.backScene();
	}

	private void updateEquipStatus()
	{
		// The cache is cleared first, so load reads the slot as it stands after a sale or equip
		// request.
		AL_PlayerEquipItem.clearCache();
		this.m_equip = false;
		if (this.m_selectItem == null)
		{
			return;
		}
		string text = (string)this.m_selectItem["item_key"];
		Hashtable hashtable = AL_PlayerEquipItem.load(this.m_equip_index);
		// Equipped means the slot's item_key equals the selected item's key; a missing slot table
		// counts as not equipped.
		if (hashtable != null && text == (string)hashtable["item_key"])
		{
			this.m_equip = true;
		}
	}

	private void OnPopupButtonPressed(AL_Popup popup, int index)
	{
		AL_Popup.TITLE_TYPE title_type = popup.title_type;
		if (title_type == AL_Popup.TITLE_TYPE.sale)
		{
			// Only the first button of a sale popup acts; any other index, and any popup of
			// another title type, is ignored.
			if (index == 0)
			{
				this.saleItem();
			}
		}
	}

	private void saleItem()
	{
		if (this.m_selectItem == null)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY, (string)this.m_selectItem["item_key"]);
		hashtable.Add(AL_webapi_UserData.APIKEY_NAME_COUNT_KEY, this.m_detailView.saleCount);
		// Sells saleCount units as the view holds them when the popup button is pressed; the reply
		// comes back in Complete.
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.SALE_ITEM, hashtable);
	}

	private void equip()
	{
		if (this.m_selectItem == null)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add(AL_webapi_UserData.APIKEY_NAME_EQUIP_INDEX, this.m_equip_index);
		hashtable.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY, (string)this.m_selectItem["item_key"]);
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.EQUIP_AVATOR_ITEM, hashtable);
	}

	private void unEquip()
	{
		if (this.m_selectItem == null)
		{
			return;
		}
		Hashtable hashtable = new Hashtable();
		hashtable.Add(AL_webapi_UserData.APIKEY_NAME_EQUIP_INDEX, this.m_equip_index);
		// Same request as equip, but with an empty item key in place of the selected one.
		hashtable.Add(AL_webapi_UserData.APIKEY_NAME_ITEM_KEY, string.Empty);
		AL_webapi_UserData.Instance.ApiCall(this, AL_webapi_url.TYPE.EQUIP_AVATOR_ITEM, hashtable);
	}

	private void OnSaleButtonPressed()
	{
		// The total is saleCount times sale_price, so selling 3 items priced at 50 shows 150 next
		// to the count of 3.
		string message = string.Format("{0}を{1}個、\n{2}{3}で売却しますか？", new object[]
		{
			(string)this.m_itemHeader["title"],
			this.m_detailView.saleCount,
			this.m_detailView.saleCount * (int)this.m_itemHeader["sale_price"],
			"マニー"
		});
		// The sale button is passed before cancel, and OnPopupButtonPressed sells only on index 0.
		this.m_popupComp.createPopup(AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.sale, 615, message, AL_Popup.BUTTON_TYPE.sale, AL_Popup.BUTTON_TYPE.cancel);
	}

	private void OnWearButtonPressed()
	{
		this.equip();
	}

	private void OnRemoveButtonPressed()
	{
		this.unEquip();
	}

	public void Complete(int error_code, AL_webapi.Work s, bool download_flag)
	{
		// Set only when a sale or equip reply was handled, so the queued command chain below
		// advances only after those replies.
		bool flag = false;
		switch (s.type)
		{
		case AL_webapi_url.TYPE.SALE_ITEM:
			if (error_code == 0)
			{
				Hashtable data = AL_jsonmap.getData(s.text);
				// Stays -1 when the JSON, its result table or result_code is absent, which skips
				// the local update.
				int num = -1;
				if (data != null)
				{
					Hashtable hashtable = (Hashtable)data["result"];
					if (hashtable != null && hashtable.ContainsKey("result_code"))
					{
						num = (int)hashtable["result_code"];
					}
				}
				if (num == 0)
				{
					// Subtracts the units just sold, so 5 held and 2 sold leaves 3, and then
					// resets the sale count to 1 for the next sale.
					int haveCount = this.m_detailView.haveCount;
					haveCount -= this.m_detailView.saleCount;
					this.m_detailView.haveCount = haveCount;
					this.m_detailView.saleCount = 1;
					// Drops the item group and item JSON caches so they are reread after the
					// change in stock, then reloads the wallet.
					AL_PlayerItemGroup.clearCache();
					AL_PlayerItemJsonListReader.clearCache();
					this.m_myRoomSystem.playerWallet.reloadWallet();
					// Selling the last unit leaves this screen, but the equip state below is still
					// refreshed in the same call.
					if (this.m_detailView.haveCount <= 0)
					{
						AL_SceneManager.Instance.backScene();
					}
					this.updateEquipStatus();
					this.m_detailView.wearing = this.m_equip;
					this.m_detailView.wearButtonEnable = !this.m_equip;
				}
				flag = true;
			}
			break;
		case AL_webapi_url.TYPE.EQUIP_AVATOR_ITEM:
			if (error_code == 0)
			{
				this.updateEquipStatus();
				// The avatar atlas is reset after each successful equip or remove.
				AL_MyRoomSystem.resetAvatorAtlas();
				this.m_detailView.wearing = this.m_equip;
				this.m_detailView.wearButtonEnable = !this.m_equip;
			}
			// Unlike the sale branch, an equip reply advances the command chain even when
			// error_code is nonzero.
			flag = true;
			break;
		}
		// Continues the queued command chain when a command is pending.
		if (flag && AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.no)
		{
			AL_webapi_Command.Instance.CommandAction();
		}
	}
}
