/*
 * Shows one present item and lets the player give it to a character. Awake takes the selected item
 * from scene data (or a test item in debug), reads the game and character keys with defaults, and
 * loads that character's header JSON. Start decides whether the present button is enabled and
 * builds the popup, header, currency bar, background and detail view. Pressing present opens a
 * yes/no popup, yes sends a PRESENT_ITEM request, and Complete on success reloads the item,
 * updates the count and either runs a pending command or leaves once none remain.
 */
using UnityEngine;
using System.Collections;

public class AL_RoomManager_KareRoomPresentDetail : MonoBehaviour , AL_webapi_UserDataDelegate
{

	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	
	// 共通のやつ

	private AL_MenuHeader m_menuHeaderComp;
	private AL_CurrencyBar m_currencyBarComp;
	
	private AL_PresentDetailView m_detailView;
	
	// 表示データ
	Hashtable m_headerJson;
	AL_ImageJson m_imageJson;
	Hashtable m_selectJson;
	Hashtable m_charaJson;

	string m_game_key;
	string m_character_key;

	AL_Popup m_popupComp;

	// テストプレイ用情報
	public string m_testItem_key;

	public bool m_debug;



	void Awake()
	{
		AL_MultipleScreensManager.createRoot( m_multiScreenManager );
		
		if (m_debug && m_testItem_key != null)
		{
			m_selectJson = AL_ObjectLoad.player_item(m_testItem_key);
		}
		else
		{
			string key = "Scene_KareRoomPresent" + "_item";
			
			m_selectJson = (Hashtable)AL_SceneManager.Instance.getNextSceneData( key );
		}

		m_game_key = AL_Global.GAME_KEY;
		// Default character used when scene data carries no character key.
		m_character_key = "CHR_DK_HIBIKI";

		string game_key = (string)AL_SceneManager.Instance.getNextSceneData( "KEY_KARE_ROOM_GAME_KEY" );

		if ( game_key != null )
			m_game_key = game_key;

		string character_key = (string)AL_SceneManager.Instance.getNextSceneData( "KEY_KARE_ROOM_CHARACTER_KEY" );

		if ( character_key != null )
			m_character_key = character_key;

		// Loaded in Awake so that getDetailText can read its fetishs when Start runs.
		m_charaJson = loadCharaJson(m_game_key, m_character_key);

	}

	// Use this for initialization
	void Start () 
	{

		int count = 0;
		string item_key = null;

		bool startPresentButtonEnable = false;

		if ( m_selectJson != null )
		{
			count = (int)m_selectJson["count"];

			item_key = (string)m_selectJson["item_key"];

			m_headerJson = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key);
			m_imageJson = AL_ImageJson.load( item_key, AL_ImageJson.TYPE.L );


			if ( m_headerJson != null )
			{
				string target_game_key =  (string)m_headerJson["target_game_key"];
				string target_character_key  =  (string)m_headerJson["target_character_key"];

				if ( target_game_key != null)
				{
					// Enabled only when the item names a target game and either names no character
					// or both keys match the current ones. If target_character_key is null, the
					// game key is not compared; if target_game_key is null, the button stays off.
					if ( target_character_key == null || ( m_game_key == target_game_key && m_character_key == target_character_key ) )
					{ 
						startPresentButtonEnable = true;
					}
				}

			}

		}

		// この辺で作り終わっとく必要あり
		m_popupComp = (new GameObject("Popup")).AddComponent<AL_Popup>();
		m_popupComp.OnButtonPressed = OnPopupButtonPressed;	

		// ヘッダー
		GameObject menuHeaderObject = new GameObject( "menuHeader" );

		// AL_RoonHeader見て作ってくれてもいい
		m_menuHeaderComp = menuHeaderObject.AddComponent<AL_MenuHeader>();
		m_menuHeaderComp.enableLeftButton = false;

		menuHeaderObject.transform.localScale = new Vector3(1,1,1);
		menuHeaderObject.transform.localPosition = new Vector3(0,0,-100);

		m_menuHeaderComp.title = "プレゼント詳細";

		m_menuHeaderComp.enableLeftButton = true;
		m_menuHeaderComp.onLeftButtonPressed = backbuttonPressed;

		m_multiScreenManager.setParent( menuHeaderObject );


		// 所持通貨
		GameObject currencyBarRoot;
		currencyBarRoot = new GameObject("currencyBarRoot");
		
		// AL_RoonHeader見て作ってくれてもいい
		m_currencyBarComp = currencyBarRoot.AddComponent<AL_CurrencyBar>();
		
		currencyBarRoot.transform.localScale = new Vector3(1,1,1);
		// The currency bar sits 92 units down, under the header.
		currencyBarRoot.transform.localPosition = new Vector3(0,0- 92 ,-100);
		
		m_multiScreenManager.setParent( currencyBarRoot );

		// 背景
		// BG生成
		
		setBG();
		

		// 表示
		GameObject detailViewObject = new GameObject( "detailView" );
		m_detailView = detailViewObject.AddComponent<AL_PresentDetailView>();

		m_multiScreenManager.setParent( detailViewObject );

		// The detail view starts at y -148, below the header and currency bar.
		m_detailView.transform.localPosition = new Vector3( 0, -148 , 0);
		m_detailView.transform.localScale = new Vector3(1,1,1);

		m_detailView.OnPresentPressed = OnPresentPressed;

		m_detailView.presentButtonEnable  =startPresentButtonEnable;

		if ( m_headerJson != null)
		{
			m_detailView.itemName = (string)m_headerJson["title"];
			m_detailView.detailText = getDetailText((string)m_headerJson["detail_text"], item_key);
			m_detailView.salePrice = (int)m_headerJson["sale_price"];
		}

		if ( m_imageJson != null )
		{
			m_detailView.setIconTexture(m_imageJson.texture);
		}

		m_detailView.haveCount = count;
		
		AL_SceneManager.Instance.Invoke("open", 0.2f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}




	/// <summary>
	/// Reads character/{game}/{character}/header.json and returns whatever Load_json gives.
	/// </summary>
	Hashtable loadCharaJson(string game_key, string character_key )
	{
		
		string filename = string.Format("character/{0}/{1}/header.json", game_key, character_key);
		
		Hashtable json = AL_FileManager.Load_json( filename );
		
		return json;
	}

	/// <summary>
	/// Returns the base text, or empty for null, unchanged when there is no item key or header.
	/// Otherwise it wraps the text with getAutoEnterCode at 19 and combines it with the love point,
	/// the avatar status and the character's four fetish values.
	/// </summary>
	string getDetailText( string baseDetailText ,string item_key )
	{
		if (baseDetailText == null)
			baseDetailText = string.Empty;

		string comString =  baseDetailText;

		if (item_key != null)
		{
			Hashtable hash = AL_PlayerItemJsonListReader.getItemHeaderJson(item_key);

			if (hash != null)
			{
				int addPoint = 0;

				if ( hash.ContainsKey( "additional_love_point" )  )
				{	
					object workObj = hash["additional_love_point"];

					if ( workObj != null )
					{
						// additional_love_point may be an int or a numeric string; other types
						// leave 0, and a non-numeric string makes int.Parse throw.
						if ( workObj.GetType() == typeof( int ) )
						{
							addPoint = (int)workObj;
						}
						else if ( workObj.GetType() == typeof( string ) )
						{
							addPoint = int.Parse((string)workObj);
						}
					}

				}


				// Four slots default to 0. Entries are unboxed as float, so a boxed int or double
				// throws, and more than four entries run past the array.
				float[] fetishs = new float[4] { 0 ,0 ,0 ,0 };


				if ( m_charaJson != null && m_charaJson.ContainsKey( "fetishs" ) )
				{	
					ArrayList aryObj = m_charaJson["fetishs"] as ArrayList;

					if ( aryObj != null )
					{
						for (int i = 0; i < aryObj.Count; i++ )
						{
							fetishs[i] = (float)aryObj[i];
						}
					}
				}

				int[] statusPoint = AL_PlayerEquipItem.getAvatarStatus();



				comString = AL_DetailText.presentDetailText( AL_DetailText.getAutoEnterCode(baseDetailText, 19), addPoint, statusPoint, fetishs  );
			}
		}
		return comString;
	}


	void backbuttonPressed()
	{
		// Returns to the previous scene, normally the list.
		AL_SceneManager.Instance.backScene();
	}



	/// <summary>
	/// Needs m_selectJson non-null; this is met because the popup appears only when m_headerJson
	/// loaded, which requires a selected item.
	/// </summary>
	void present()
	{
		Hashtable sendHash = new Hashtable();

		sendHash.Add( "game_key", m_game_key );
		sendHash.Add( "character_key", m_character_key );
		sendHash.Add( "item_key", (string)m_selectJson["item_key"] );
		sendHash.Add( "count", m_detailView.saleCount );

		AL_webapi_UserData.Instance.ApiCall( this, AL_webapi_url.TYPE.PRESENT_ITEM, sendHash);

	}



	// 購入OK通知
	void OnPresentPressed()
	{
		// If either JSON failed to load, pressing present does nothing.
		if (m_charaJson != null && m_headerJson != null)
		{
			// メッセージを作る
			string mes = string.Format("{0}に\n{1}を{2}個、\nプレゼントしますか？", m_charaJson["full_name"], (string)m_headerJson["title"], m_detailView.saleCount);

			// 購入確認をする
			m_popupComp.createPopup(  AL_Popup.WINDOW_TYPE.NORMAL, AL_Popup.TITLE_TYPE.present,
			                        615, mes,
			                        AL_Popup.BUTTON_TYPE.yes,
			                        AL_Popup.BUTTON_TYPE.no );
		}
	}

	// ポップアップから通知OK
	void OnPopupButtonPressed( AL_Popup popup, int index )
	{
		// Only present-titled popups are handled, and index 0 is the first listed button, yes.
		switch (popup.title_type)
		{
		case AL_Popup.TITLE_TYPE.present :

			
			// 購入した
			if ( index == 0 )
			{
				present();
			}
			
			break;
		}
	}
	
	// 通信完了時(AL_webapi_UserDataDelegate)
	public  void Complete( int error_code ,AL_webapi.Work s ,bool download_flag)
	{
		if ( s.type == AL_webapi_url.TYPE.PRESENT_ITEM )
		{
			// 通信成功
			if (error_code == 0 )
			{
				// Stays -1 if the response has no result or result_code, so nothing below runs.
				int iRet = -1;
				// レスポ解析（対象にいない場合は-1を返します）
				
				Hashtable json = AL_jsonmap.getData( s.text );
				
				Hashtable result = (Hashtable)json[ "result" ];
				
				if (result != null && result.ContainsKey("result_code") ) 
				{
					iRet = (int)result[ "result_code" ];
				}
				
				// 正常終了
				if ( iRet == 0 )
				{
					
					string key = (string)m_selectJson["item_key"];
					// Reloads the item so the count reflects what the server consumed, then saves
					// it back under the same scene-data key.
					m_selectJson = AL_PlayerItemJsonListReader.getPlayerItemJson( key );
					
					string sceneDataKey = "Scene_KareRoomPresent" + "_item";
					
					AL_SceneManager.Instance.setSceneData(sceneDataKey, m_selectJson);
					
					// 購入個数
					int count = (int)m_selectJson["count"];
					
					// 消費後の個数
					if ( m_detailView.haveCount != count )
					{
						m_detailView.haveCount = count;
					}
					
					// 購入後に数量は必ず1にする 親は保持している個数
					m_detailView.saleCount = 1;
					
					// A pending command takes priority; only without one does the screen close
					// once no items are left.
					if ( AL_webapi_Command.Instance.CommandActionCheck() != URL_Scheme.Command_Type.no )
					{
						AL_webapi_Command.Instance.CommandAction();
					}
					else
					{
						if ( m_detailView.haveCount <= 0 )
						{
							AL_SceneManager.Instance.backScene();
						}
					}

				}
			}
		}
	}


	/// <summary>
	/// Same background construction as the list screen: a 720×1280 sprite from Common/commonBG at z
	/// 5000, scaled to the virtual screen.
	/// </summary>
	public void setBG()
	{
		if (m_multiScreenManager == null)
		{
			return;
		}
		
		float virtualScreenWidth = m_multiScreenManager.getVirtualScreenWidth();
		float virtualScreenHeight = m_multiScreenManager.getVirtualScreenHeight();
		
		GameObject goAtlas = new GameObject("atlas");
		
		goAtlas.hideFlags = HideFlags.DontSave;
		
		goAtlas.transform.localPosition = new Vector3(0, 0, 0);
		goAtlas.transform.localScale = new Vector3(1, 1, 1);
		
		// アトラス
		UIAtlas atlas = goAtlas.AddComponent<UIAtlas>();
		
		atlas.spriteMaterial = new Material( Shader.Find( "AL_Base" ) );
		atlas.spriteMaterial.mainTexture = Resources.Load("Common/commonBG" ) as Texture;
		
		
		// スプライト登録
		UIAtlas.Sprite sp = new UIAtlas.Sprite();
		
		sp.name = "background";
		
		sp.outer = new Rect(0, 0, 720, 1280);
		
		atlas.spriteList.Add(sp);
		
		// BG生成
		GameObject go = new GameObject("bg");
		
		go.transform.localPosition = new Vector3(0, 0, 5000);
		go.transform.localScale = new Vector3(virtualScreenWidth, virtualScreenHeight, 1);
		
		UISprite us = go.AddComponent<UISprite>();
		
		us.pivot = UIWidget.Pivot.TopLeft;
		
		us.atlas = atlas;
		us.spriteName = "background";
		
		
		m_multiScreenManager.setParent(go);
	}

	
}
