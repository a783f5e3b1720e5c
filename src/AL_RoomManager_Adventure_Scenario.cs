/*
 * Opens the scene, builds a multi-screen manager on the 2D UI camera and plays a sprite animation
 * that Update slides sideways every frame. The "load" button starts a coroutine that reads an
 * image file and wraps it in a sprite. The "change" button swaps a second image onto that sprite,
 * so "load" must have finished first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AL_RoomManager_Adventure_Scenario : AL_RoomManager {

	int cnt;
	GameObject effObj;

	bool f;

	bool flg;

	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	void Start () {
	
		AL_SceneManager.Instance.open();

		GameObject camObj = GameObject.Find("UI Root (2D)/Camera");

		m_multiScreenManager.create( camObj );



		//test
		effObj = AL_AdventureResourceLoadManager.loadSpriteAnime("EFF_EFFECT_1");
		m_multiScreenManager.setParent( effObj );
		effObj.GetComponent<AL_UISprite>().init();
		effObj.GetComponent<AL_UISprite>().setPos(200,-500);
		effObj.GetComponent<AL_UISpriteAnime>().play();
	}
	
	/// <summary>
	/// Update draws the effect at x and then adds 10, so it shows 200, 210 … 650; the next value,
	/// 660, exceeds 650 and resets x to 0, so the loop then runs from 0 to 650.
	/// </summary>
	float x = 200f;
	void Update () {

		if (flg) {
			GlobalDebugLog.Instance.error("Upd");
		}

		
		cnt ++;
		
		effObj.GetComponent<AL_UISprite>().setPos(x,-250);
		x += 10f;
		
		if(x > 650){
			x = 0f;
		}
	}

	private Texture m_tex;
	private GameObject m_baseObj;

	private bool loadFlg;
	void load(){

		startLoadTexture();
	}

	void change(){
		m_tex = AL_AdventureResourceLoadManager.loadTexture("image/IMG_BG_005/image.jpg");

		m_baseObj.GetComponent<AL_UISprite>().setTexture(m_tex);
	}


	void startLoadTexture(){

		Texture texture1 = new Texture();


		Hashtable data = new Hashtable();
		data.Add("PATH","image/TEST");
		data.Add("TEXTURE",texture1);
		// The coroutine is started by its method name, so renaming _loadTexture breaks this call
		// without a compile error.
		StartCoroutine("_loadTexture", data );

	}

	IEnumerator _loadTexture(Hashtable data){
		
		string path = (string)data["PATH"] + "/image.jpg";

		string url = AL_FileManager.getPath_file( path );	


		WWW www = new WWW( url );
		while(true){
			yield return 0;
			if( www.isDone ){
				break;
			}
		}
		
		yield return 0;
		
		Texture2D tex = www.texture;
		
		GameObject obj = AL_RoomManager.loadSimpleSprite( tex , new Rect( 0f, 0f, tex.width, tex.height) );
		m_multiScreenManager.setParent( obj );
		m_baseObj = obj;
	}


	void OnGUI(){
		if(GUI.Button(new Rect(10,200,200,50),"load")){
			load();
		}

		if(GUI.Button(new Rect(10,300,200,50),"change")){
			change();
		}
	}


}
