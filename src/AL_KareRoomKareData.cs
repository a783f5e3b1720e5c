/*
 * Defines two digit-sprite layouts and a panel component that shows a current level and a
 * next-level number over a base sprite. The caller sets useAtlas, and optionally Lv and NextLv,
 * before Unity runs Start. Start then builds the base sprite and two AL_Number displays from that
 * atlas. Lv and NextLv can be set before or after Start: the value is cached in a field and also
 * pushed to the display once it exists. setKareImage and setKareNameImage adopt sprite objects
 * built elsewhere and pin them at fixed offsets inside this panel.
 */
using UnityEngine;

public class KareDataStatusNumInfo : AL_NumberSpriteInfo {
	protected override void init(){
		for (int i = 0; i < 10; i++) {
			// Digit i gets the prefix plus i, so digit 3 is looked up as "KareDataStatusNumInfo3".
			setNumberSpriteName(i, "KareDataStatusNumInfo" + i);
		}
		
		setCommaSpriteName("KareDataStatusNumInfo_comma");
		
		// Start position, digit size and a zero comma size are stored in base-class fields for the
		// base class to read.
		m_startNumberPos.Set(0.0f, 290.0f);
		m_numberSize.Set(52, 60);
		
		m_startCommaPos.Set(0, 0);
		m_commaSize.Set(0, 0);
	}
	
}

public class KareDataNextLvNumInfo : AL_NumberSpriteInfo {
	protected override void init(){
		for (int i = 0; i < 10; i++) {
			setNumberSpriteName(i, "KareDataNextLvNumInfo" + i);
		}
		
		setCommaSpriteName("KareDataStatusNumInfo_comma");
		
		// The next-level digits start at x 520 instead of 0 and are smaller (38×50 against 52×60),
		// but they reuse the status comma sprite name.
		m_startNumberPos.Set(520.0f, 290.0f);
		m_numberSize.Set(38, 50);
		
		m_startCommaPos.Set(0, 0);
		m_commaSize.Set(0, 0);
	}
	
}

public class AL_KareRoomKareData : MonoBehaviour {
    /// <summary>
    /// Both layouts are handed to loadFromNumberSpriteInfo in Start, one for each AL_Number.
    /// </summary>
    KareDataNextLvNumInfo nextLvNumInfo = new KareDataNextLvNumInfo();
	KareDataStatusNumInfo statusNumInfo = new KareDataStatusNumInfo();
	private UIAtlas m_atlas;
	/// <summary>
	/// m_Lv and m_nextLv keep values set before Start, so Start can apply them to the displays it
	/// creates.
	/// </summary>
	private int m_Lv;
	private int m_nextLv;

	private AL_Number m_nextLvNum;
	private AL_Number m_nowLv;


	private void OnDestroy() {
		m_atlas = null;
		m_nextLvNum = null;
		m_nowLv = null;
		nextLvNumInfo = null;
		statusNumInfo = null;
	}

	/////////////////////////////////////////////////////////////////////
	public UIAtlas useAtlas { set { m_atlas = value; } }

	/// <summary>
	/// Before Start, m_nowLv is still null, so only the cache is updated; Start later copies m_Lv
	/// into the display.
	/// </summary>
	public int Lv { set {
			m_Lv = value;
			if (m_nowLv != null) {
				m_nowLv.number = m_Lv;
			}
	} }

	public int NextLv { set {
		m_nextLv = value;
		if (m_nextLvNum!=null) {
			m_nextLvNum.number = m_nextLv;
		}
		
	} }

	/////////////////////////////////////////////////////////////////////
	void Start () {
		// m_atlas must already be set through useAtlas: it is used here and its texture is read
		// below, so a null atlas makes Start throw.
		GameObject obj			= AL_RoomManager.loadSimpleSprite(m_atlas, new Rect(0f,0f,720f,290f), "KARE_BASE");
		AL_UISprite objLogic	= obj.GetComponent<AL_UISprite>();
		objLogic.setPosZ(99);
		obj.transform.parent = gameObject.transform;
		obj.name = "BASE";

		GameObject statusNum = new GameObject("statusNum");
		m_nowLv = statusNum.AddComponent<AL_Number>();
		m_nowLv.init(2);
		m_nowLv.transform.parent = gameObject.transform;
		m_nowLv.pivot = AL_Number.Pivot.Center;
		// Applies any level set before Start; later changes arrive through the Lv setter.
		m_nowLv.number = m_Lv;
		statusNum.transform.localPosition = new Vector3(0.0f, 0.0f, 99.0f);
		m_nowLv.position = new Vector2(536.0f, -136.0f);
		// The current-level display uses the larger status digits and the next-level display uses
		// the smaller ones, both from the same atlas texture.
		m_nowLv.loadFromNumberSpriteInfo(statusNumInfo, m_atlas.texture);

		GameObject nextLvNum = new GameObject("nextLvNum");
		m_nextLvNum = nextLvNum.AddComponent<AL_Number>();
		m_nextLvNum.init(3);
		m_nextLvNum.transform.parent = gameObject.transform;
		m_nextLvNum.pivot         = AL_Number.Pivot.Center;
		m_nextLvNum.number        = m_nextLv;
		nextLvNum.transform.localPosition = new Vector3(0.0f, 0.0f, 99.0f);
		m_nextLvNum.position      = new Vector2(542.0f, -222.0f);
		m_nextLvNum.loadFromNumberSpriteInfo(nextLvNumInfo, m_atlas.texture);
	}


	/////////////////////////////////////////////////////////////////////
	public void setKareImage(GameObject obj) {
		// The object passed in must already carry an AL_UISprite; it is moved to (10, -9) at the
		// same z of 99 as the base, then reparented and renamed.
		AL_UISprite kareImgLogic = obj.GetComponent<AL_UISprite>();
		kareImgLogic.setPos(10, -9);
		kareImgLogic.setPosZ(99);
		obj.transform.parent = gameObject.transform;
		obj.name = "KARE_IMAGE";		
	}

	/// <summary>
	/// Same steps as setKareImage, but the name image is placed at (232, -38).
	/// </summary>
	public void setKareNameImage(GameObject obj) {
		AL_UISprite kareImgLogic = obj.GetComponent<AL_UISprite>();
		kareImgLogic.setPos(232, -38);
		kareImgLogic.setPosZ(99);
		obj.transform.parent = gameObject.transform;
		obj.name = "KARE_NAME_IMAGE";		
	}



	// Update is called once per frame
	void Update () {

	}
}
