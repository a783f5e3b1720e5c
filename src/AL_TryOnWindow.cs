/*
 * Builds an item try-on window entirely in Awake from one texture and hides it by scaling it to
 * almost zero. The GameObject stays active so a coroutine can run on it later. open starts a
 * coroutine that reads the item's header JSON and shows the item name centred by its measured
 * width. It also fills the four status numbers from AL_PlayerEquipItem and the four "+n" item
 * values, loads the avatar image, and only then scales the window to full size. The close button
 * shrinks the window back and fires onClosedButtonPressed, while close() deactivates the
 * GameObject instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class AL_TryOnWindow : UnityEngine.MonoBehaviour
{
	public delegate void closedFunc();
	
	/// <summary>
	/// Each value serves both as an offset subtracted from m_defaultZ and as the sprite depth, e.g.
	/// with -10000 the COLLIDER child sits at z -10013.
	/// </summary>
	public enum OBJ_Z{
		BG_T,
		BG_C,
		BG_B,
		WAKU_T,
		WAKU_C,
		WAKU_B,
		TEXT_WAKU,
		CLOSE_BUTTON,
		AVATER,
		STATUS,
		TEXT,
		STATUS_NUM,
		TITLE,
		COLLIDER
	}

	public closedFunc onClosedButtonPressed;
	/// <summary>
	/// Awake places most children with this value, so setDefaultZ only affects things positioned
	/// afterwards: the name text box and the avatar in _open.
	/// </summary>
	private int m_defaultZ = -10000;

	private UserStatusNumInfo userStatusNumInfo = new UserStatusNumInfo();

	private string m_itemName = string.Empty;
	private int m_itemType;
	/// <summary>
	/// Boxed values from the JSON "avator_values" list; the first four are read as ints.
	/// </summary>
	private System.Collections.ArrayList m_itemStatus;
	/// <summary>
	/// Four boxed ints computed by getAvatarStatus and read back by reloadStatusNum.
	/// </summary>
	private System.Collections.ArrayList m_userStatus = new System.Collections.ArrayList();

	private List<UnityEngine.GameObject> m_statusNumberList = new List<UnityEngine.GameObject>();
	private List<UnityEngine.GameObject> m_itemNumberList = new List<UnityEngine.GameObject>();
	private UnityEngine.GameObject m_nameTextBox;
	private UnityEngine.GameObject m_avatar;

	/// <summary>
	/// Shared vertical offset added to the top background, title, status window, status numbers,
	/// item window, name text and close button.
	/// </summary>
	private int BASE_POS = (-36);

	void Awake()
	{
		this.gameObject.name = "TryOnWindow";
		
		// Two atlases are made from the same texture; the title, status window and digit sprites
		// use the second one.
		UnityEngine.Texture imageTex = AL_RoomManager.loadTexture("Popup/tryon");
		
		UnityEngine.GameObject atlas = AL_RoomManager.createAtlas(imageTex);
		UIAtlas atlasCompo = atlas.GetComponent<UIAtlas>();

		UnityEngine.GameObject atlas2 = AL_RoomManager.createAtlas(imageTex);
		UIAtlas atlasCompo2 = atlas2.GetComponent<UIAtlas>();
		//Collider
		UnityEngine.GameObject collider = new UnityEngine.GameObject("hit");
		UnityEngine.BoxCollider body = collider.AddComponent<UnityEngine.BoxCollider>();
		// A 720x1280 box centred at (360, -640) spans x 0..720 and y 0..-1280 from the local
		// origin.
		body.size = new UnityEngine.Vector3(720f,1280f,1f);
		body.center = new UnityEngine.Vector3(360f, -640f, -5f);
		collider.transform.localPosition = new UnityEngine.Vector3( 0, 0, m_defaultZ - (int)OBJ_Z.COLLIDER );
		collider.transform.parent = this.gameObject.transform;
		
		//BG
		UnityEngine.GameObject BG_T = AL_RoomManager.loadSimpleSprite(atlasCompo, new UnityEngine.Rect(0,0,720,146), "top");
		BG_T.GetComponent<AL_UISprite>().setPos( 0, BASE_POS, m_defaultZ - (int)OBJ_Z.BG_T );
		BG_T.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.BG_T;
		BG_T.name = "BG_Top";
		BG_T.transform.parent = this.gameObject.transform;
		UnityEngine.GameObject BG_C = AL_RoomManager.loadSimpleSprite(atlasCompo, new UnityEngine.Rect(0,147,720,1), "center");
		BG_C.GetComponent<AL_UISprite>().setPos( 0, -182 , m_defaultZ - (int)OBJ_Z.BG_C );
		// The centre strip starts at y -182 and is 882 tall, ending at -1064 where BG_B is placed;
		// subtracting extra4SHeight here and adding it to BG_B's y keeps the two matched.
		BG_C.GetComponent<AL_UISprite>().setSizeY( 882 - AL_Screen.extra4SHeight );
		BG_C.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.BG_C;
		BG_C.name = "BG_Center";
		BG_C.transform.parent = this.gameObject.transform;
		UnityEngine.GameObject BG_B = AL_RoomManager.loadSimpleSprite(atlasCompo, new UnityEngine.Rect(0,149,720,216), "bottom");
		BG_B.GetComponent<AL_UISprite>().setPos( 0, -1064 + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.BG_B );
		BG_B.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.BG_B;
		BG_B.name = "BG_Bottom";
		BG_B.transform.parent = this.gameObject.transform;
		
		//WAKU
		UnityEngine.GameObject WAKU_T = AL_RoomManager.loadSimpleSprite(atlasCompo, new UnityEngine.Rect(0,375,720,14), "wakuTopObj");
		WAKU_T.GetComponent<AL_UISprite>().setPos( 0, -180, m_defaultZ - (int)OBJ_Z.WAKU_T );
		WAKU_T.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.WAKU_T;
		WAKU_T.name = "wakuTopObj";
		WAKU_T.transform.parent = this.gameObject.transform;
		UnityEngine.GameObject WAKU_C = AL_RoomManager.loadSimpleSprite(atlasCompo, new UnityEngine.Rect(0,390,720,1), "wakuCenterObj");
		WAKU_C.GetComponent<AL_UISprite>().setPos( 0, -194 , m_defaultZ - (int)OBJ_Z.WAKU_C );
		WAKU_C.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.WAKU_C;
		// Same pairing as the background: -194 minus 693 is -887, the frame bottom's y before the
		// extra4SHeight shift.
		WAKU_C.GetComponent<AL_UISprite>().setSizeY( 693 - AL_Screen.extra4SHeight );
		WAKU_C.name = "wakuCenterObj";
		WAKU_C.transform.parent = this.gameObject.transform;
		UnityEngine.GameObject WAKU_B = AL_RoomManager.loadSimpleSprite(atlasCompo, new UnityEngine.Rect(0,392,720,14), "wakuBottomObj");
		WAKU_B.GetComponent<AL_UISprite>().setPos( 0, -887 + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.WAKU_B );
		WAKU_B.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.WAKU_B;
		WAKU_B.name = "wakuBottomObj";
		WAKU_B.transform.parent = this.gameObject.transform;
		
		UnityEngine.GameObject TITLE = AL_RoomManager.loadSimpleSprite(atlasCompo2, new UnityEngine.Rect(0,416,518,132), "titleObj");
		TITLE.GetComponent<AL_UISprite>().setPos(104, -34 + BASE_POS, m_defaultZ - (int)OBJ_Z.TITLE );
		TITLE.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.TITLE;
		TITLE.name = "titleObj";
		TITLE.transform.parent = this.gameObject.transform;
		
		UnityEngine.GameObject statusWindow = AL_RoomManager.loadSimpleSprite(atlasCompo2, new UnityEngine.Rect(0,744,408,86), "statusWindow");
		statusWindow.GetComponent<AL_UISprite>().setPos( 156, -173 + BASE_POS, m_defaultZ - (int)OBJ_Z.STATUS );
		statusWindow.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.STATUS;
		statusWindow.name = "statusWindow";
		statusWindow.transform.parent = this.gameObject.transform;
		createNum(atlasCompo2);
		
		UnityEngine.GameObject itemWindow = AL_RoomManager.loadSimpleSprite(atlasCompo, new UnityEngine.Rect(0,558,622,176),  "itemWindow");
		itemWindow.GetComponent<AL_UISprite>().setPos(49, -870 + BASE_POS + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.STATUS );
		itemWindow.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.STATUS;
		itemWindow.name = "itemWindow";
		itemWindow.transform.parent = this.gameObject.transform;
		
		//itemname
		m_nameTextBox = new UnityEngine.GameObject();

		m_nameTextBox.name = "nameTextBox";
		AL_TextView nameTextCompo = m_nameTextBox.AddComponent<AL_TextView>();

		m_nameTextBox.transform.parent = this.gameObject.transform;
		m_nameTextBox.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		nameTextCompo.defaultFontSize = 30;
		nameTextCompo.defaultColor = new UnityEngine.Color(0.4f, 0.4f, 0.4f);


		// Four label boxes in a 2x2 grid; y values are negated, and each label comes from
		// AL_AvatorStatusBar.str_types, so that array needs at least four entries.
		int[] xPos = {105, 366, 105, 366};
		int[] yPos = {979, 979, 1016, 1016};

		for(int i = 0; i < 4; i++)
		{
			UnityEngine.GameObject newText = new UnityEngine.GameObject();

			newText.name = "textBox" + i;
			AL_TextView textCompo = newText.AddComponent<AL_TextView>();

			newText.transform.parent = this.gameObject.transform;
			newText.transform.localPosition = new UnityEngine.Vector3(xPos[i], -yPos[i] + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.TEXT);
			newText.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			textCompo.defaultFontSize = 26;
			textCompo.defaultColor = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
			textCompo.drawChara(AL_AvatorStatusBar.str_types[i]);
		}

		// Two comma boxes at x 334, one per row of the grid.
		int[] xCommaPos = {334, 334};
		int[] yCommaPos = {979 ,1020};
		
		for(int i = 0; i < 2; i++)
		{
			UnityEngine.GameObject newTextComma = new UnityEngine.GameObject();
			
			newTextComma.name = "textBoxComma" + i;
			AL_TextView textCompoComma = newTextComma.AddComponent<AL_TextView>();
			
			newTextComma.transform.parent = this.gameObject.transform;
			newTextComma.transform.localPosition = new UnityEngine.Vector3(xCommaPos[i], -yCommaPos[i] + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.TEXT);
			newTextComma.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			textCompoComma.defaultFontSize = 26;
			textCompoComma.defaultColor = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
			textCompoComma.drawChara(",");
		}

		// Value boxes stay empty until _open writes "+n" into them, in the same order as
		// m_itemStatus.
		int[] xItemPos = {239, 525, 239, 525};
		int[] yItemPos = {979, 979, 1020, 1020};

		for(int i = 0; i < 4; i++)
		{
			UnityEngine.GameObject newTextNum = new UnityEngine.GameObject();
			
			newTextNum.name = "textBoxNum" + i;
			AL_TextView textCompoNum = newTextNum.AddComponent<AL_TextView>();
			
			newTextNum.transform.parent = this.gameObject.transform;
			newTextNum.transform.localPosition = new UnityEngine.Vector3(xItemPos[i], -yItemPos[i] + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.TEXT);
			newTextNum.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			textCompoNum.defaultFontSize = 26;
			textCompoNum.defaultColor = new UnityEngine.Color(0.6f, 0.6f, 0.6f);

			m_itemNumberList.Add(newTextNum);
		}
		
		// The last argument names the private onCloseButtonDown handler below as a string, so
		// renaming that method requires changing this string too.
		UnityEngine.GameObject closeButton = AL_RoomManager.createButton(atlasCompo.texture, new UnityEngine.Rect(0, 840, 233, 80), new UnityEngine.Rect(0, 0+921, 233, 80), this.gameObject, "onCloseButtonDown");

		closeButton.name = "closeButton";
		closeButton.transform.localPosition = new UnityEngine.Vector3(246, -1046 + BASE_POS + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.CLOSE_BUTTON);
		closeButton.transform.parent = this.gameObject.transform;

		closeButton.transform.Find("Background").transform.localPosition = new UnityEngine.Vector3(0, 0, m_defaultZ - (int)OBJ_Z.CLOSE_BUTTON);
		closeButton.transform.Find("Background").GetComponent<UISprite>().depth = (int)OBJ_Z.CLOSE_BUTTON;
		
		UnityEngine.BoxCollider arg = closeButton.GetComponentInChildren<UnityEngine.BoxCollider>();
		arg.center = new UnityEngine.Vector3(arg.center.x, arg.center.y, -100);


		// A near-zero scale hides the window while its GameObject stays active; StartCoroutine in
		// open needs an active GameObject.
		this.gameObject.transform.localScale = new UnityEngine.Vector3(0.0001f, 0.0001f, 1f);
	}

	/// <summary>
	/// Places four 3-digit AL_Number objects at y -173 - 43 - 36 = -252 and x 192, 293, 396 and
	/// 497. They show 888 until reloadStatusNum replaces it.
	/// </summary>
	void createNum(UIAtlas atlasCompo)
	{
		int startX = 156;
		int startY = -173;
		int[] startOffsetX = {36, 137, 240, 341};
		int offsetY = -43;

		for(int i = 0; i < 4; i++)
		{
			UnityEngine.GameObject num = new UnityEngine.GameObject("Num" + i);
			num.transform.parent = this.gameObject.transform;

			AL_Number numCompo = num.AddComponent<AL_Number>();
			numCompo.init(3);
			numCompo.pivot = AL_Number.Pivot.Center;
			numCompo.number = 888;
			numCompo.position = new UnityEngine.Vector3(startX + startOffsetX[i], startY + offsetY + BASE_POS, m_defaultZ - (int)OBJ_Z.STATUS_NUM);
			numCompo.loadFromNumberSpriteInfo(userStatusNumInfo, atlasCompo.texture);
			numCompo.zeroEnable = false;

			m_statusNumberList.Add(num);
		}
	}

	/// <summary>
	/// m_userStatus needs four entries filled by getAvatarStatus; the (int) cast unboxes each one.
	/// </summary>
	private void reloadStatusNum()
	{
		for(int i = 0; i < 4; i++)
		{
			UnityEngine.GameObject num = m_statusNumberList[i];
			num.GetComponent<AL_Number>().number = (int)m_userStatus[i];
		}
	}

	/// <summary>
	/// Replaces any previous avatar; if the texture is null it logs and returns, leaving m_avatar
	/// null.
	/// </summary>
	private void loadAvatarImage()
	{
		UnityEngine.Object.Destroy(m_avatar);
		m_avatar = null;

		UnityEngine.Texture avatarTexture = AL_ResourceLoad.avator_image_low();
		if( avatarTexture == null ){
			GlobalDebugLog.Instance.error("ERROR : AVATOR IMAGE NULL");
			return;
		}

		m_avatar = AL_RoomManager.loadSimpleSprite(avatarTexture, new UnityEngine.Rect(60, 0, 478, 684));
		m_avatar.name = "avatar";
		m_avatar.transform.parent = this.gameObject.transform;
		m_avatar.GetComponent<AL_UISprite>().setSize(478, 684); 
		m_avatar.GetComponent<AL_UISprite>().setPos(121, -204);
		if (AL_Screen.Is4SDisplay)
		{
			m_avatar.GetComponent<AL_UISprite>().setScale(0.716f);
			// 121 + 478 × (1 - 0.716) / 2 = 188.876, so the scaled avatar keeps the same
			// horizontal midpoint, 360.
			m_avatar.GetComponent<AL_UISprite>().setPos(188.87599f, -204);
		}
		
		m_avatar.GetComponent<AL_UISprite>().setPosZ(m_defaultZ - (int)OBJ_Z.AVATER);
		m_avatar.GetComponent<AL_UISprite>().depth = (int)OBJ_Z.AVATER;
	}

	public void setDefaultZ( int z)
	{
		m_defaultZ = z;
	}

	/// <summary>
	/// Unboxes the first four item values, which must be boxed ints, and combines them with
	/// m_itemType to get the four displayed status values.
	/// </summary>
	private void getAvatarStatus(System.Collections.ArrayList itemStatus)
	{
		int[] tmp = new int[4];
		for(int i = 0; i < 4; i++)
		{
			tmp[i] = (int)itemStatus[i];
		}
		int[] avatarStatus = AL_PlayerEquipItem.getTryOnAvatarStatus(m_itemType, tmp);

		m_userStatus.Clear();
		m_userStatus.Add(avatarStatus[0]);
		m_userStatus.Add(avatarStatus[1]);
		m_userStatus.Add(avatarStatus[2]);
		m_userStatus.Add(avatarStatus[3]);
	}

	public void open( string itemKey )
	{
		// Starting the coroutine by name allows one object argument, which is why _open takes an
		// object and casts it back to string.
		StartCoroutine("_open", itemKey);
	}


	private System.Collections.IEnumerator _open(object itemKeyObj)
	{
		string itemKey = (string)itemKeyObj;

		// Reads "item/<key>/header.json"; the casts on avator_values, title and avator_type throw
		// if the JSON holds other types.
		System.Collections.Hashtable table = AL_AdventureResourceLoadManager.loadHashtable( "item/" + itemKey + "/header.json" );
		m_itemStatus = (System.Collections.ArrayList)table["avator_values"];
		m_itemName = (string)table["title"];
		m_itemType = (int)table["avator_type"];

		AL_TextView textCompo = m_nameTextBox.GetComponent<AL_TextView>();
		textCompo.removeText();
		textCompo.drawChara(m_itemName);
		// Waits one frame at a time until the text view is ready, because textWidth is needed to
		// centre the name; e.g. width 200 with vScreenWidth 720 gives x 260.
		while (!textCompo.isReady())
		{
			yield return 0;
		}
		float size = textCompo.textWidth;
		float nameX = AL_Screen.vScreenWidth/2 - size/2 ;
		m_nameTextBox.transform.localPosition = new UnityEngine.Vector3(nameX, -895 + BASE_POS + AL_Screen.extra4SHeight, m_defaultZ - (int)OBJ_Z.TEXT);

		getAvatarStatus(m_itemStatus);
	
		reloadStatusNum();

		for(int i = 0; i < 4; i++)
		{
			UnityEngine.GameObject item = m_itemNumberList[i];

			AL_TextView itemTextCompo = item.GetComponent<AL_TextView>();
			itemTextCompo.removeText();
			// Prefixes a full-width plus sign, e.g. 5 becomes "＋5".
			itemTextCompo.drawChara("＋" + m_itemStatus[i]);
		}

		loadAvatarImage();

		// Full scale is restored only after every value and the avatar have been set.
		this.gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
	}
	
	public void close()
	{
		// Unlike the close button, this deactivates the GameObject, and a later open cannot start
		// its coroutine until it is active again.
		this.gameObject.SetActive(false);
	}
	
	
	private void onCloseButtonDown()
	{
		// Returns to the hidden near-zero scale while staying active, so open can be called again.
		this.gameObject.transform.localScale = new UnityEngine.Vector3(0.0001f, 0.0001f);
		if( onClosedButtonPressed != null )
        {
            onClosedButtonPressed();
        }
	}  
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
