/*
 * Shows the list of items just received, with a message and an OK button, and moves on when OK is
 * pressed. Awake takes the item list, message text and optional URL command from scene data, or a
 * fixed test list in debug mode, and clears those entries. Start builds the background, header,
 * message, closet warning, OK button and a one-column scrolling table. The table pulls rows
 * through the AL_TableViewDelegate methods, loading each item's header, image and player record.
 * Item JSON caching stays on for the scene's life and is turned off in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アイテムゲット画面
/// </summary>
public class AL_RoomManager_ItemGetMain : AL_RoomManager, AL_TableViewDelegate {
	AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	AL_TextView m_detailText;
	List<Hashtable> m_itemList = new List<Hashtable>();
	/// <summary>
	/// Row height in pixels, used for the cell size, the scroll content height and the
	/// rows-per-page count.
	/// </summary>
	const int m_cellHeight = 194;
	/// <summary>
	/// Whole rows that fit in the scroll frame, set in Start by integer division.
	/// </summary>
	int m_pagePerCount;
	string m_url_text;
	URL_Scheme.Data m_url_command;
	bool debugFlg;
	
	/// <summary>
	/// True once the avatar count has reached the closet size, e.g. 50 of 50 or more; Start then
	/// shows a closet warning and raises the message.
	/// </summary>
	bool maxOfCloset {
		get {
			bool result = false;
			if(AL_PlayerWallet.Instance.avatarCount >= AL_PlayerWallet.Instance.closet_size) {
				result = true;
			}
			return result;
		}
	}



	void Awake() {
		// デバッグ中フラグ
		object obj = AL_SceneManager.Instance.getNextSceneData("KEY_ITEMGET_DEBUG_FLG");
		// The debug flag is taken only when the stored value is a bool.
		if(obj != null) {
			if(obj.GetType() == typeof(bool)) {
				debugFlg = (bool)obj;
			}
		}
		// Resetting the flag to false keeps a later visit to this scene out of debug mode.
		AL_SceneManager.Instance.setSceneData("KEY_ITEMGET_DEBUG_FLG",false);
		// アイテムゲット演出で、ロードした後に画面変更する場合があるので、このシーン内ではアイテムデータをキャッシュする
		AL_PlayerItemJsonListReader.enablePlayerItemJsonCache = true;

		// マルチスクリーン対応
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
		
		// In debug mode the list becomes six fixed items with count 1, and no message or command
		// is read.
		if(debugFlg) {
			m_itemList.Clear();
			var tbl = new Hashtable();
			tbl.Add("ITEM_KEY","ITA_ACCE1_G117");
			tbl.Add("COUNT","1");
			m_itemList.Add(tbl);
			tbl = new Hashtable();
			tbl.Add("ITEM_KEY","ITA_ACCE1_G118");
			tbl.Add("COUNT","1");
			m_itemList.Add(tbl);
			tbl = new Hashtable();
			tbl.Add("ITEM_KEY","ITA_ACCE1_G119");
			tbl.Add("COUNT","1");
			m_itemList.Add(tbl);
			tbl = new Hashtable();
			tbl.Add("ITEM_KEY","ITA_ACCE1_G120");
			tbl.Add("COUNT","1");
			m_itemList.Add(tbl);
			tbl = new Hashtable();
			tbl.Add("ITEM_KEY","ITA_ACCE1_G121");
			tbl.Add("COUNT","1");
			m_itemList.Add(tbl);
			tbl = new Hashtable();
			tbl.Add("ITEM_KEY","ITA_ACCE1_G122");
			tbl.Add("COUNT","1");
			m_itemList.Add(tbl);
		}
		else {
			// The table carries the message under TEXT, an optional URL command under COMMAND and
			// the received item tables under ArrayList; with no command, OK goes to the title
			// scene.
			var obj2 = (Hashtable)AL_SceneManager.Instance.getNextSceneData("KEY_ITEMGET_TYPE_URL_COMMAND");
			if(obj2 != null) {
				m_url_text = (string)obj2["TEXT"];
				if(obj2.ContainsKey("COMMAND")) {
					m_url_command = (URL_Scheme.Data)obj2["COMMAND"];
				}
				else {
					m_url_command = null;
				}
				ArrayList list = (ArrayList)obj2["ArrayList"];
				if(list != null) {
					m_itemList.Clear();
					foreach(Hashtable tbl in list) {
						m_itemList.Add(tbl);
					}
				}
			}
			// 終了をつげる。
			AL_SceneManager.Instance.setSceneData("KEY_ITEMGET_TYPE_URL_COMMAND",null);
		}
	}
	
	// Use this for initialization
	void Start () {
		// 画面データ取得
		var item_get = Resources.Load("ItemGetRoom/item_get") as Texture;
		var commonBG = Resources.Load("Common/commonBG") as Texture;


		// 背景
		var obj_0 = loadSimpleSprite(commonBG, new Rect(0,0,720,1280));
		var base_0 = obj_0.GetComponent<AL_UISprite>();
		base_0.setPosZ(1000);
		// マルチスクリーン対応
		m_multiScreenManager.setParent(obj_0);


		// ヘッダバー
		var obj_1 = loadSimpleSprite(item_get, new Rect(0,272,720,94));
		var base_1 = obj_1.GetComponent<AL_UISprite>();
		base_1.setPos(0, - 1186);
		base_1.setPosZ(500);
		// マルチスクリーン対応
		m_multiScreenManager.setParent(obj_1);
		// ベース
		var obj_2 = loadSimpleSprite(item_get, new Rect(0,0,720,262));
		var base_2 = obj_2.GetComponent<AL_UISprite>();
		base_2.setPos(0,0);
		// マルチスクリーン対応
		m_multiScreenManager.setParent(obj_2);
		
		// テキスト CloudSetText
		var obj_3 = new GameObject("detailText");
		// The message sits at y -183 when the closet is full, leaving room for the warning, and at
		// -197 otherwise.
		float textYpos;
		// クローゼットの最大数の場合、文言が違うので、クローゼット情報を表示する
		if(maxOfCloset) {
			// 少し文言表示位置を上げます
			textYpos = -183.0f;
			var obj_4 = new GameObject("caution");
			obj_4.transform.localPosition = new Vector3(147.0f, -228.0f, -1.0f*10.0f);
			var closetCaution = obj_4.AddComponent<AL_ClosetCaution>();
			var wallet = AL_PlayerWallet.Instance;
			closetCaution.avatarCount = wallet.avatarCount;
			closetCaution.closetSize = wallet.closet_size;
			// マルチスクリーン対応
			m_multiScreenManager.setParent(obj_4);
		}
		else {
			textYpos = -197.0f;
		}
		obj_3.transform.localPosition = new Vector3(82, textYpos, -1.0f*3.0f);
		m_detailText = obj_3.AddComponent<AL_TextView>();
		m_detailText.defaultColor = new Color(0.2f,0.2f,0.2f);
		m_detailText.defaultFontSize = 25;
		m_detailText.m_textLineCount = 30;

		// m_url_text is still null here in debug mode or when no scene data was passed.
		m_detailText.drawChara(m_url_text);

		// マルチスクリーン対応
		m_multiScreenManager.setParent(obj_3);

		// OKボタン
		var obj_4r = createButton(item_get, new Rect(730,0,232,81), new Rect(730,82,232,81), gameObject, "OnOKButtonPressed");
		// The OK button is centred horizontally using its 232 width and placed 100 above the
		// bottom once the extra screen height is taken off.
		obj_4r.transform.localPosition = new Vector3((AL_Screen.vScreenWidth - 232) * 0.5f ,- (AL_Screen.vScreenHeight - AL_Screen.extra4SHeight - 100), -20.0f * 10);
		// マルチスクリーン対応
		m_multiScreenManager.setParent(obj_4r);


		// テーブル
		var obj_7 = new GameObject("tableObj");
		// マルチスクリーン対応
		m_multiScreenManager.setParent(obj_7);
		obj_7.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		var soundListRenderer = obj_7.AddComponent<AL_TableView>();
		soundListRenderer._delegate = this;

		var scrollView = soundListRenderer.GetComponent<AL_ScrollView>();
		scrollView.position = new Vector2(0,-275);										// スクロールビューの位置
		// Frame height is screen height minus the 275 offset, the extra height and 100 more; with
		// a 1280 screen and no extra height this is 905, giving 905/194 = 4 rows per page.
		var frameHeight = (int)(AL_Screen.vScreenHeight - Mathf.Abs( scrollView.position.y ) - AL_Screen.extra4SHeight - 100);
		scrollView.frameSize = new Vector2(AL_Screen.vScreenWidth,frameHeight);			// 画面枠のサイズ
		// Content height is one row per item plus 18, e.g. six items give 194*6+18 = 1182.
		scrollView.contentsSize = new Vector2(AL_Screen.vScreenWidth,m_cellHeight * m_itemList.Count + 18);	// コンテンツのサイズ
		scrollView.maxPerLine = 1;										// 一列に出す数
		scrollView.direction = AL_ScrollView.ScrollDirection.Y;		// スクロール方向
		scrollView.gridArrangement = UIGrid.Arrangement.Horizontal;
		scrollView.createRenderTexture();
		m_pagePerCount = frameHeight / m_cellHeight;
		// バッジを取得しておく
		AL_BadgeCalcManager.refreshData();
		// The scene manager's open is invoked after 0.2 seconds, once all screen objects exist.
		AL_SceneManager.Instance.Invoke("open",0.2f);				// ライトで表示
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnDestroy() {
		AL_PlayerItemJsonListReader.enablePlayerItemJsonCache = false;				// 画面内でキャッシュされたアイテムデータがあれば、そのデータをキャッシュから抹消する
	}
	


	void OnOKButtonPressed() {
		// サウンド再生
		AL_SoundManager.Instance.playOK();
		// Debug mode returns to the test scene; otherwise a passed URL command is set and run, and
		// only without one does OK go to the title scene.
		if(debugFlg) {
			AL_SceneManager.Instance.nextScene("Scene_StartRoomTest");
		}
		else {
			// なんらかのURLコマンドがあった場合は
			if(m_url_command != null) {
				AL_webapi_Command.Instance.setCommand(m_url_command);
				AL_webapi_Command.Instance.CommandAction();
			}
			else {
				AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
			}
		}
	}


	//
	// AL_TableViewDelegate
	//

	/// <summary>
	/// 同時に表示するサウンドの数
	/// </summary>
	/// <returns>個数</returns>
	/// <param name="tableView">Table view.</param>
	public int tableViewMaxItemCount(AL_TableView tableView) {
		AL_ScrollView scrollView = tableView.GetComponent<AL_ScrollView>();
		
		// When there are fewer items than a page holds, the content height is set to the frame
		// height so the content fills the frame.
		if(m_itemList.Count < m_pagePerCount) {
			var tmp = scrollView.contentsSize;
			// コンテンツのサイズ(サウンドリストの数、ないので、3で割り算しない)
			scrollView.contentsSize = new Vector2(AL_Screen.vScreenWidth, scrollView.frameSize.y);
		}

		return m_itemList.Count;
	}
	
	
	/// <summary>
	/// サウンドボタンのサイズ
	/// </summary>
	/// <returns>幅と高さ</returns>
	/// <param name="tableView">Table view.</param>
	public Vector2 tableViewCellSize(AL_TableView tableView) {
		return new Vector2( 720, m_cellHeight );
	}
	
	/// <summary>
	/// バッファの数(スクロールしていない状態で、見えていない場所に追加的に作るサウンドボタンの数)
	/// </summary>
	/// <returns>バッファの数.</returns>
	/// <param name="tableView">Table view.</param>
	public int tableViewContentsBufferCount(AL_TableView tableView) {
		// Five extra cells are built beyond the visible ones.
		return 5;
	}
	
	
	/// <summary>
	/// 各セルへの配置
	/// </summary>
	/// <param name="tableView">Table view.</param>
	/// <param name="index">Index.</param>
	/// <param name="obj">Object.</param>
	public void tableViewCellLoad(AL_TableView tableView, int index, GameObject obj){
		// サウンドの情報取得
		Hashtable item = m_itemList[index];
		string item_key = (string)item["ITEM_KEY"];

		Hashtable header = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key);
		AL_ImageJson imgJson = AL_PlayerItemJsonListReader.getItemImageJson(item_key, AL_ImageJson.TYPE.S);
		Hashtable plItem = AL_PlayerItemJsonListReader.getPlayerItemJson(item_key);

		// Cells are reused, so an existing info panel is refilled; a new panel is made only once
		// per cell, offset 18 down, and its button is registered with the scroll view.
		var soundButton = obj.GetComponentInChildren<AL_ItemGetInfoPanel>();
		if(soundButton == null) {
			// サウンドボタン
			soundButton = new GameObject("itemPanel") {
				transform = {
					parent = obj.transform,
					localPosition = new Vector3(0,(-18), 0.0f),
					localScale = new Vector3(1.0f, 1.0f, 1.0f)
				},
			}.AddComponent<AL_ItemGetInfoPanel>();
			var scrollView = tableView.GetComponent<AL_ScrollView>();
			scrollView.setScrollActiveButton(soundButton.buttonObject);
		}

		// 個数
		int haveCount = int.Parse((string)item["COUNT"]);
		
		// サウンド情報を取得できない場合は、何も表示しない
		if(header != null) {
			// Name, type, count, price and new flag are set only when the item header loads.
			soundButton.itemName = (string)header["title"];
			soundButton.typeText = (string)header["type_text"];
			// COUNT arrives as a string and is parsed with int.Parse, which throws if it is not a
			// whole number.
			soundButton.haveCount = haveCount;
			soundButton.salePrice = (int)header["sale_price"];
			// 新規かどうかをbool値に
			if(plItem != null) {
				// The item is new when the player's total equals the count just received, e.g. 1
				// received and 1 held; 1 received with 3 held is not new. With no player record it
				// is also new.
				soundButton.newItem = ((int)plItem["count"] == haveCount) ? true : false;
			}
			else {
				soundButton.newItem = true;
			}
		}
		// サムネイル イメージ
		if(imgJson != null) {
			// The thumbnail is set whenever the small image loads, even if the header did not.
			soundButton.setThumbnailInfo(imgJson.texture, imgJson.outer);
		}

		// id ties the panel to its row index in m_itemList.
		soundButton.id = index;
	}
	
	public void tableViewCellErased(AL_TableView tableView, int index, GameObject obj){
	}

	public Vector2 tableViewLineSize(AL_TableView tableView, int index) {
		// Every line has the same 720 by 194 size as a cell.
		return new Vector2( 720, m_cellHeight );
	}
}
