/*
 * Shows a character's profile. On the first frame it reads the game and character keys passed from
 * the previous scene and loads that character's JSON header. It then builds a title header with a
 * back button and puts the profile image in a vertically scrolling, zoomable view. Update runs a
 * step machine whose read_screen step does all loading once and then moves to read, where it
 * idles. Header, scroll view and background all hang off one multi-screen root, and the back
 * button returns to the character select scene.
 */
using System.Collections;
using UnityEngine;

public class AL_RoomManager_CharacterProfileRoom : AL_RoomManager{
	
	
	public enum STEP{
		read_screen=0,
		read,
		read_close,
		regst_screen,
	}
	private STEP step;

	
	public GameObject obj_sprite_scroll;
	public GameObject obj_sprite_bg;
	private int character_move_speed_a = 6;
	private int character_move_speed_b = 3;
	
	private float button_alphe = 1.0f;
	private bool button_alphe_f = false;

	private int button_num = 8;
	private float button_alphe_speed = 12*0.01f;
	private GameObject[] obj_button;
	private bool block_move = false;
	private Rect[][] button_uv;
	private Vector3[] button_pos;
	private string[] button_mess;
	private Vector3 button_pos_other = new Vector3();
	
	
	
	private string character_key = string.Empty;
	private string game_key = string.Empty;

	AL_MenuHeader menuHeader;

	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();



	void Start () { 


	}

	void Awake () {
		Application.targetFrameRate = 30;
	}

	void Update () { 
			Mode ();

	}

	/// <summary>
	/// モードチェンジのステート
	/// </summary>
	void Mode(){
		switch(step){

		case AL_RoomManager_CharacterProfileRoom.STEP.read_screen:
			character_key = (string)AL_SceneManager.Instance.getNextSceneData("KEY_CHARACTER_SELECT_ROOM_CHARACTER_KEY");
			game_key = (string)AL_SceneManager.Instance.getNextSceneData("KEY_CHARACTER_SELECT_ROOM_GAME_KEY");
		
			// Content is built before open() is called, so the screen is filled before the scene
			// opens.
			load_data( game_key , character_key);
		
			AL_SceneManager.Instance.open();
			
			step = AL_RoomManager_CharacterProfileRoom.STEP.read;
			break;
			
			
		case AL_RoomManager_CharacterProfileRoom.STEP.read:
			break;
			
			
		case AL_RoomManager_CharacterProfileRoom.STEP.read_close:
			step = AL_RoomManager_CharacterProfileRoom.STEP.regst_screen;
			break;
		}
		
		
	}
	
	
	
	void load_data( string game_key , string character_key){
		
		// The root must exist before any setParent call below, including the one inside
		// createHeader.
		AL_MultipleScreensManager.createRoot( m_multiScreenManager);
		
		
		System.Collections.Hashtable game_path = getGamePath(game_key);
		
		
		
		string chara_folder_path;
		
		// Example: game_key "g1" and character_key "c1" give "character/g1/c1/". The code reads
		// header.json and profile_image.json from that folder and loads the profile_image sprite.
		chara_folder_path = "character/" + game_key + "/" + character_key + "/";
		
		
		System.Collections.Hashtable CharacterDatajson = getCharacterData(chara_folder_path);
		System.Collections.Hashtable CharacterImagejson = getCharacterImageData(chara_folder_path);
		Debug.Log ("chara_folder_path="+chara_folder_path );
		Debug.Log("CharacterDatajson="+CharacterDatajson);

		// A null here is only logged; execution goes on, and the full_name lookup below then
		// throws.
		if( CharacterDatajson == null){
			Debug.LogError("CharacterDatajson is null");
		}

		
		Debug.Log ("full_name="+CharacterDatajson["full_name"]);

		AL_UISprite spriteVal;
		// The header must be created before the scroll view, because the view takes its offset and
		// frame size from menuHeader.height.
		GameObject obj_header = createHeader( (string)CharacterDatajson["full_name"] );
		
		
		obj_sprite_bg = loadSimpleSpriteDownloadPath(chara_folder_path + "profile_image");
		spriteVal = obj_sprite_bg.GetComponent<AL_UISprite>();
		spriteVal.setPos(0f,0f);
		spriteVal.setScale(1f);
		spriteVal.setPosZ(30);
		obj_sprite_bg.name = "bg";
		
		
		
		obj_sprite_scroll = new GameObject();
		
		
		obj_sprite_scroll.transform.localPosition = new Vector3(0f,0f, 20);
		
		//横移動許さないスクロールビュークラスのインスタンス化
		AL_ScrollView scrollViewVal = obj_sprite_scroll.AddComponent<AL_ScrollView>();
		// Shifts the view down by the header height so the image starts just below the header.
		scrollViewVal.position = new Vector2(0, -menuHeader.height);
		// The visible height is the 1280 design height minus the header and the extra screen
		// height; a 100-unit header with no extra height gives 1180. The content height equals the
		// background sprite's height, so scrolling spans exactly the image.
		scrollViewVal.frameSize = new Vector2( 720, 1280 - menuHeader.height - AL_Screen.extra4SHeight );
		scrollViewVal.gridArrangement = UIGrid.Arrangement.Vertical;
		scrollViewVal.contentsSize = new Vector2(0 , spriteVal.getSize().y);
		scrollViewVal.maxPerLine = 1;
		scrollViewVal.depth = -10;
		scrollViewVal.direction = AL_ScrollView.ScrollDirection.Y;
		scrollViewVal.pageSize = new Vector2(720, 1280);
		scrollViewVal.pagingEnabled = false;
		scrollViewVal.dragEffect = UIDraggablePanel.DragEffect.None;
		scrollViewVal.momentumAmount = 0;
		scrollViewVal.contentsOffset = new Vector2(0,0);
		scrollViewVal.zoomEnable = true;
		scrollViewVal.addObject( obj_sprite_bg );
		
		m_multiScreenManager.setParent( obj_sprite_scroll );
		
		
		Texture texture = (Texture)Resources.Load("Common/commonBG");
	}

	GameObject createHeader(string name){

		GameObject gameObject = new GameObject("menuHeader");
		menuHeader = gameObject.AddComponent<AL_MenuHeader>();

		gameObject.transform.localScale = new Vector3(1f,1f,1f);
		gameObject.transform.localPosition = new Vector3(0f,0f,0f);

		menuHeader.enableLeftButton = true;
		menuHeader.onLeftButtonPressed = pressedHeaderBackButton;
		menuHeader.title = name;

		
		m_multiScreenManager.setParent( gameObject );

		return gameObject;
	}
	
	public void pressedHeaderBackButton(){
		
		AL_SceneManager.Instance.nextScene("CharacterSelectRoom");
		
	}
	
	
	
	//テスト用
	void button_mess1(){ }
	void button_mess2(){ }
	void button_mess3(){ }
	void button_mess4(){ }
	
	void button_mess5(){ }
	void button_mess6(){ }
	void button_mess7(){ }
	
	
	private System.Collections.Hashtable getGamePath(string game_key){
		
		// Each of these helpers returns the table from AL_FileManager.Load_json for a path built
		// from its argument.
		System.Collections.Hashtable path = AL_FileManager.Load_json("game_detail/" + game_key + "/header.json" );
		return path;
	}
	
	private System.Collections.Hashtable getCharacterData(string chara_folder_path){
		
		System.Collections.Hashtable path = AL_FileManager.Load_json( chara_folder_path + "header.json");
		
		return path;
	}
	
	private System.Collections.Hashtable getCharacterImageData(string chara_folder_path){
		
		System.Collections.Hashtable path = AL_FileManager.Load_json(chara_folder_path+"profile_image.json");
		
		return path;
	}
	
	
}
