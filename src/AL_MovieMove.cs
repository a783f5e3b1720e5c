/*
 * Polls its AL_Movie every frame and calls the stop delegate once when playback goes from playing
 * to stopped. play_check remembers that the movie was playing on an earlier frame.
 */
using UnityEngine;

public class AL_MovieMove : MonoBehaviour {

	private AL_Movie movie;
	private AL_MovieStopDelegate m_delegate;
	private bool play_check;

	void Start () {
	
	}

	void Update () {

		if(movie != null){

			if(!movie.isPlaying()){
				if(play_check){
					play_check = false;
					if(m_delegate != null){
						m_delegate.MovieStop();
					}
				}
			}else{
				play_check = true;
			}
		}
	}

	void OnDestroy()
	{
		movie = null;
		m_delegate = null;
	}

	public void setMovie(AL_Movie m){
		movie = m;
	}

	public void setDelegate(AL_MovieStopDelegate d){
		m_delegate = d;
	}

	public AL_MovieStopDelegate getDelegate(){
		return m_delegate;
	}

}
