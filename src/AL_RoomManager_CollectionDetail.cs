/*
 * Shows a read-only detail screen for one collection item, given by key through scene data. Awake
 * reads the key and an optional title. Start loads the item's header, the player's copy and its
 * large image, and fills the view. The detail text gets avatar values for item type 1 and a love
 * point bonus for type 2, and the held count falls back to 0 when the player has no entry.
 */
using System.Collections;
using UnityEngine;

public class AL_RoomManager_CollectionDetail : AL_RoomManager
{
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	private AL_MyRoomSystem m_myRoomSystem;

	private AL_ColldectionDetailView m_detailView;

	private string m_selectItemKey;

	/// <summary>
	/// Default title, which Awake replaces only with a non-empty title from scene data.
	/// </summary>
	private string m_title = "コレクション詳細";

	private void Awake()
	{
		AL_MultipleScreensManager.createRoot(this.m_multiScreenManager);
		this.m_myRoomSystem = AL_MyRoomSystem.initSystem(this.m_multiScreenManager);
		this.m_selectItemKey = (string)AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_ITEMDETAIL_ITEMKEY");
		string text = (string)AL_SceneManager.Instance.getNextSceneData("KEY_MYROOM_ITEMDETAIL_TITLE");
		if (text != null && text.Length > 0)
		{
			this.m_title = text;
		}
	}

	private void Start()
	{
		Hashtable itemHeader = null;
		Hashtable playerItem = null;
		AL_ImageJson imageJson = null;
		// Without a key, all three stay null and the view keeps its defaults except for a held
		// count of 0.
		if (this.m_selectItemKey != null)
		{
			itemHeader = AL_PlayerItemJsonListReader.getItemHeaderJson(this.m_selectItemKey);
			playerItem = AL_PlayerItemJsonListReader.getPlayerItemJson(this.m_selectItemKey);
			imageJson = AL_ImageJson.load(this.m_selectItemKey, AL_ImageJson.TYPE.L);
		}
		this.m_myRoomSystem.menuHeader.title = this.m_title;
		this.m_myRoomSystem.menuHeader.enableLeftButton = true;
		this.m_myRoomSystem.menuHeader.onLeftButtonPressed = new AL_MenuHeader.pressedFunc(this.backbuttonPressed);
		this.m_myRoomSystem.setBG();
		this.m_myRoomSystem._6Tab.enabled = false;
		GameObject gameObject = new GameObject("detailViewObj");
		this.m_detailView = gameObject.AddComponent<AL_ColldectionDetailView>();
		this.m_multiScreenManager.setParent(gameObject);
		gameObject.transform.localPosition = new UnityEngine.Vector3(0f, -148f, 0f);
		gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		if (itemHeader != null)
		{
			this.m_detailView.itemName = (string)itemHeader["title"];
			this.m_detailView.type = (string)itemHeader["type_text"];
			this.m_detailView.salePrice = (int)itemHeader["sale_price"];
			string text = AL_DetailText.getAutoEnterCode((string)itemHeader["detail_text"], 19);
			// Type 1 adds the four avator_values, type 2 adds additional_love_point, and any other
			// type keeps the wrapped text.
			int num = (int)itemHeader["item_type"];
			if (num != 1)
			{
				if (num == 2)
				{
					int additionalLovePoint = 0;
					// The bonus may arrive as an int or a numeric string; any other type, or a
					// missing key, leaves it at 0.
					if (itemHeader.ContainsKey("additional_love_point"))
					{
						object obj = itemHeader["additional_love_point"];
						if (obj.GetType() == typeof(int))
						{
							additionalLovePoint = (int)obj;
						}
						else if (obj.GetType() == typeof(string))
						{
							additionalLovePoint = int.Parse((string)obj);
						}
					}
					text = AL_DetailText.presentDetailText(text, additionalLovePoint);
				}
			}
			else if (itemHeader.ContainsKey("avator_values"))
			{
				ArrayList arrayList = itemHeader["avator_values"] as ArrayList;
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
			}
			this.m_detailView.detailText = text;
		}
		// A player item entry supplies the count; with no entry the count is 0.
		this.m_detailView.haveCount = ((playerItem != null) ? ((int)playerItem["count"]) : 0);
		if (imageJson != null)
		{
			this.m_detailView.setIconTexture(imageJson.texture);
		}
		// Unity's Invoke calls the scene manager's open method by name after 0.2 seconds.
		AL_SceneManager.Instance.Invoke("open", 0.2f);
	}

	private void Update()
	{
	}

	private void backbuttonPressed()
	{
		// When returning to the web view scene opened as gacha, the gacha type is stored under
		// KEY_WEBVIEWROOM_TYPE before going back.
		if (AL_SceneManager.Instance.getPrevSceneName() == "Scene_WebViewRoom" && (string)AL_SceneManager.Instance.getNextSceneData("KEY_WEBVIEWROOM_TYPE_6TAB") == "KEY_WEBVIEWROOM_TYPE_GACHA")
		{
			AL_SceneManager.Instance.setSceneData("KEY_WEBVIEWROOM_TYPE", "KEY_WEBVIEWROOM_TYPE_GACHA");
		}
		AL_SceneManager.Instance.backScene();
	}
}
