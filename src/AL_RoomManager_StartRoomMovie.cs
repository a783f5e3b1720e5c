/*
 * Plays the opening movie in landscape, then returns the device to portrait and loads the title
 * scene. Start forces landscape and starts the movie. Update then counts time: from 1 second on it
 * forces portrait every frame, and at 2 seconds it changes scene and clears movieEndFlg so the
 * count stops.
 */
using UnityEngine;

public class AL_RoomManager_StartRoomMovie : AL_RoomManager
{
    public enum STEP
    {
        init_screen = 0,
        openWait,
        wait,
        setScreenMode,
        setScreenModeWait,
        playMovie,
        playMovieWait,
        playEndWait,
        setScreenMode2,
        setScreenModeWait2,
        next,
        end
    }
    bool movieEndFlg;
    private float time;
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        AL_SceneManager.Instance.open(1);

        // Only left landscape is allowed before orientation is fixed to Landscape, so the movie
        // cannot rotate to other sides.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToPortrait = false;
        Screen.orientation = ScreenOrientation.Landscape;
        Handheld.PlayFullScreenMovie("OP.mp4", UnityEngine.Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
        
        // Setting the flag after the play call starts the timer in Update.
        movieEndFlg = true;
    }



    // Update is called once per frame
    void Update()
    {
        if (movieEndFlg)
        {
            // The count is in seconds, not milliseconds.
            time += UnityEngine.Time.deltaTime;
            if (time>=1) {
                Screen.orientation = ScreenOrientation.AutoRotation;
                Screen.autorotateToLandscapeLeft = false;
                Screen.autorotateToLandscapeRight = false;
                Screen.autorotateToPortraitUpsideDown = false;
                // Portrait is the only rotation allowed again, undoing the landscape setup from
                // Start.
                Screen.autorotateToPortrait = true;
                Screen.orientation = ScreenOrientation.Portrait;
            }
            if (time>=2) {
                AL_SceneManager.Instance.nextScene("Scene_StartRoomTitle");
                movieEndFlg = false;
            }
        }

    }


    

}
