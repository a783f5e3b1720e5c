/*
 * Plays a movie screen: Start builds the multi-screen root under the named UI camera, then creates
 * an AL_Movie and plays the gacha clip. MovieStop, part of AL_MovieStopDelegate, stops that movie
 * and plays a second sample file.
 */
using UnityEngine;

#region ガチャルーム

public class AL_RoomManager_Gacha : AL_RoomManager, AL_MovieStopDelegate
{
	#region ローカル変数
	AL_Movie movie;
	AL_Webview webview;
	AL_Clickable click;
	#endregion

	AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	void Start () 
	{
		GameObject root = GameObject.Find("UI Root (2D)/Camera");
		m_multiScreenManager.createRoot(root);
		
		movie = new AL_Movie();
		
		GameObject obj = movie.Create();
		movie.Scale(1f, 1f);
		movie.setMovieFile("MovieSamples/gacya.OGG");
		movie.Play();
	}
	

	void Update () 
	{
	
	}
	
	public void MovieStop()
	{
		movie.Stop();
		movie.setMovieFile("MovieSamples/640x360_10sec.ogv");
		movie.Play();
	}
}
#endregion
