/*
 * Plays a JSON-driven animation handed over from the previous scene, and End runs the command
 * stored with it. Awake builds the screen root and Start sets the first step. Each Update ticks
 * the screen manager and a step machine whose read_screen step runs once: it passes the data to
 * the animation player with this room as delegate, then moves to read.
 */
using System.Collections;
using UnityEngine;

public class AL_RoomManager_AnimeRoom : AL_RoomManager ,AL_Animation_JsonAnimeDelegate{
	public enum STEP{
		read_screen,
		read,
		read_close,
		regst_screen,
	}
	private STEP step;

	URL_Scheme.Data animedata;


	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	void Start(){ 
		init ();
	}

	void Awake(){
		AL_MultipleScreensManager.createRoot( m_multiScreenManager );

		AL_UISprite sprite;
		Texture texture = (Texture)Resources.Load("Common/commonBG");
	}

	void init(){
		step = AL_RoomManager_AnimeRoom.STEP.read_screen;
	}

	void Update(){ 
		m_multiScreenManager.update();
		Mode ();
	}

	void Mode(){
		switch(step){
		case AL_RoomManager_AnimeRoom.STEP.read_screen:
			AL_SceneManager.Instance.open();
			Hashtable param = new Hashtable();

			animedata = (URL_Scheme.Data)AL_SceneManager.Instance.getNextSceneData("KEY_ANIMETION_DATA");
			AL_Animation_JsonAnime.Instance.setAnimation( animedata,this);


			AL_SceneManager.Instance.setSceneData("KEY_ANIMETION_DATA", null);
			step = AL_RoomManager_AnimeRoom.STEP.read;
			break;
		case AL_RoomManager_AnimeRoom.STEP.read:
			break;
		case AL_RoomManager_AnimeRoom.STEP.read_close:
			step = AL_RoomManager_AnimeRoom.STEP.regst_screen;
			break;
		}
	}

	public void End(){

		// End needs animedata, which is only set in read_screen, and it expects a "COMMAND" entry
		// of type URL_Scheme.Data.
		AL_webapi_Command.Instance.setCommand( (URL_Scheme.Data)animedata.ht["COMMAND"]  );
		AL_webapi_Command.Instance.CommandAction();

	}

	void OnGUI () {

	}
}
