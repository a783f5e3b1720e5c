/*
 * Plays a sequence of JSON-described animation entries, where each entry can show an item image,
 * an effect sprite animation, a number display and a movie with its sound. setAnimation turns a
 * command into an Anime, whose Data entries hold the loaded header and keyframe tables, and then
 * sets the step. Update drives Mode, a state machine that runs start_movie, start_wait, start and
 * action for each entry in turn, then end. animation_move advances the current entry's keyframe
 * indexes by elapsed milliseconds and calls setStatus or setStatusNum to interpolate position,
 * scale and alpha. Once the entry's waitTime passes, it moves on to the next entry. The end step
 * destroys the created objects, calls the delegate's End, resets the counters and restores
 * application BGM when asked.
 */
using UnityEngine;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

/// <summary>
/// Callback that Mode's end step invokes once, after every entry has played and its objects have
/// been destroyed.
/// </summary>
public interface AL_Animation_JsonAnimeDelegate {
    void End();
}

public class AL_Animation_JsonAnime : AL_RoomManager{


	//SE管理クラスのインスタンスを保持
	private static AL_Animation_JsonAnime instance;

	/// <summary>
	/// Lazily creates a GameObject carrying this component. Unity's bool conversion treats a
	/// destroyed instance as false, so a new one is made after destruction.
	/// </summary>
	public static AL_Animation_JsonAnime Instance {
		get {
			if( !instance ) {
				instance = new GameObject("AL_Animation_JsonAnime").AddComponent<AL_Animation_JsonAnime>();
			}
			return instance;
		}
	}
	
	
	/// <summary>
	/// Current parsed animation. It is null until setAnimation succeeds, and it is set back to null
	/// when that call fails.
	/// </summary>
	private Anime anime;
	/// <summary>
	/// Entry being worked on. Mode and delete both overwrite it.
	/// </summary>
	private Data play;
	/// <summary>
	/// Index of the current entry in anime.data. animation_move increments it when an entry's
	/// waitTime passes, and the end step sets it back to zero.
	/// </summary>
	private int count = 0;
	/// <summary>
	/// Pixel offsets added to every keyframe position. Start sets them and the end step zeroes
	/// them.
	/// </summary>
	private int offset_x = 0;
	private int offset_y = 0;
	private AL_Animation_JsonAnimeDelegate _delegate;
	/// <summary>
	/// Sprite most recently touched. setStatus reassigns it from its target GameObject before use.
	/// </summary>
	private AL_UISprite sprite;
	/// <summary>
	/// One movie player reused by every entry.
	/// </summary>
	private AL_Movie m_moviePlayer = new AL_Movie();

    /// <summary>
    /// These overloads pass bgm as true, so application BGM is stopped at the start and restored at
    /// the end.
    /// </summary>
    public bool  setAnimation(string command, AL_Animation_JsonAnimeDelegate d)
    {
        return setAnimation(command, d, true);
    }

    public bool setAnimation(URL_Scheme.Data command, AL_Animation_JsonAnimeDelegate d)
    {
        return setAnimation(command, d, true);
    }

    /// <summary>
    /// The command string is parsed through URL_Scheme into data before playback is set up.
    /// </summary>
    public bool setAnimation(string command, AL_Animation_JsonAnimeDelegate d, bool bgm)
    {
        return setAnimation(URL_Scheme.Instance.getData(command), d, bgm);
    }

    /// <summary>
    /// Key of the movie sound started in start_movie. It is kept so the sound can be stopped when
    /// the next movie starts or when playback ends.
    /// </summary>
    private string bgm_key;


    /// <summary>
    /// When false, the end step leaves application BGM alone. The end step sets it back to true
    /// after every run.
    /// </summary>
    private bool bgm_control = true;

    /// <summary>
    /// Destroys the item, effect, movie and number objects of every non-null entry. The fields are
    /// not reset to null afterwards.
    /// </summary>
    public void delete()
    {
        if (anime != null)
        {
            for (int i = 0; i < anime.data.Length; i++)
            {
                play = anime.data[i];
                if (play != null)
                {
                    if (play.obj_item != null)
                    {
                        Destroy(play.obj_item);
                    }
                    if (play.obj_effect != null)
                    {
                        Destroy(play.obj_effect);
                    }
                    if (play.obj_movie != null)
                    {
                        Destroy(play.obj_movie);
                    }
                    if (play.obj_number != null)
                    {
                        Destroy(play.obj_number);
                    }
                }
            }
        }
    }
	
    /// <summary>
    /// Start is called first because the end step zeroes offset_x and offset_y, so a second run
    /// needs them recomputed. If Anime.setAnimation fails, anime becomes null, step is left as it
    /// was and false is returned. In that case no playback starts and End is never called.
    /// </summary>
    public bool setAnimation(URL_Scheme.Data data, AL_Animation_JsonAnimeDelegate d, bool bgm) {
        Start();
        bgm_control = bgm;
        if (bgm_control)
        {
            AL_SoundManager.Instance.stopBgmAll(1);
        }
        _delegate = d;

        anime = new Anime();
        bool flg = anime.setAnimation(data.ht,data.command_type);
        if (!flg) {
            anime = null;
            return false;
        }

        // Setting the step is what begins playback. Update picks it up on the next frame.
        step = STEP.start_movie;
        return true;
    }


    /// <summary>
    /// Centres the base-size layout. For example, with a virtual width of 1080 and an
    /// APP_BASE_SCREEN_W of 640, offset_x is (1080 - 640) / 2 = 220. The vertical offset uses the
    /// same base width and also subtracts half of extra4SHeight.
    /// </summary>
    void Start () {
		offset_x = (AL_Screen.vScreenWidth - APP_BASE_SCREEN_W)/2;
		offset_y = (AL_Screen.vScreenHeight - APP_BASE_SCREEN_W)/2 - (int)AL_Screen.extra4SHeight/2;
	}
	
	void Update () {
		Mode();
	}
	
	/// <summary>
	/// Mode does nothing in init, and stop has no case at all. Both idle until setAnimation sets
	/// start_movie.
	/// </summary>
	private STEP step = STEP.init;
	
	public enum STEP {
		init,
		start_movie,
		start_wait,
		start,
		action,
		end,
		stop,
	}
	
	/// <summary>
	/// start_time measures different things depending on the step. In start_wait it counts Update
	/// calls. In start it accumulates milliseconds, which are compared against the entry's
	/// startTime.
	/// </summary>
	private float alltime = 0;
	private float start_time = 0;
    private void Mode()
    {
        switch (step)
        {
            case STEP.init:
                break;
            // Prepares the movie for the current entry. When count has passed the last entry, it
            // switches to end instead.
            case STEP.start_movie:
                {
                    if (anime.data == null)
                    {
                        return;
                    }
                    if (anime.data.Length <= count)
                    {
                        step = STEP.end;
                        return;
                    }
                    play = anime.data[count];
                    // Without a current multi-screen manager no movie is created, and the step
                    // still moves on to start_wait.
                    AL_MultipleScreensManager multipleScreensManager = AL_MultipleScreensManager.currentMultiScreenManager;
                    if (multipleScreensManager != null)
                    {
                        play = anime.data[count];
                        // For compound animations every entry reuses the movie created for entry
                        // 0. Once that movie exists, later entries skip start_wait and go straight
                        // to start, so the movie is not restarted.
                        if (anime.animtype == URL_Scheme.Command_Type.playCompoundAnimation)
                        {
                            if (anime.data[0].obj_movie != null)
                            {
                                play.obj_movie = anime.data[0].obj_movie;
                                step = STEP.start;
                                return;
                            }
                        }
                        else
                        {
                            start_time = 0.0f;
                        }
                        if (play == null)
                        {
                            return;
                        }
                        string item_key = play.item_key;
                        string effectkey = play.effectkey;
                        string moviekey = play.moviekey;
                        if (moviekey != null)
                        {
                            bool flg = true;
                            // Skips creating a second movie if this entry already has one.
                            if (play.obj_movie != null)
                            {
                                flg = false;
                            }
                            if (flg)
                            {
                                if (bgm_key != null)
                                {
                                    // Fades out the previous movie's sound before a new one
                                    // starts.
                                    AL_SoundManager.Instance.stopBGM(bgm_key, 1.0f);
                                }
                                // The created movie object is stored on the entry so that delete
                                // and animation_move can destroy it later.
                                anime.data[count].obj_movie = m_moviePlayer.Create();
                                m_moviePlayer.Loop(false);
                                m_moviePlayer.Scale(2, 2);
                                string path = AL_FileManager.getPath_http(AL_FileManager.TYPE_PATH.OTHER);
                                // With an empty moviekey no file is set or opened, although a
                                // movie object and its sound are still created.
                                if (moviekey.Length > 0)
                                {
                                    path = "movietexture/" + moviekey + "/movie.ogg";
                                    // The relative movie path is turned into a hashed file name
                                    // under data/.
                                    path = "data/" + AL_FileManager.getHashPath(path);
                                    if (m_moviePlayer != null)
                                    {
                                        m_moviePlayer.setMovieFile(path);
                                        m_moviePlayer.Open();
                                    }
                                }
                                // The movie's audio is played as BGM under moviekey and remembered
                                // in bgm_key.
                                AL_SoundManager.Instance.createAC_BGM(AL_Global.PackageType.movietexture, moviekey, moviekey, 1.0f);
                                bgm_key = moviekey;
                                
                            }
                        }
                    }
                    step = STEP.start_wait;
                    break;
                }
            // Waits until start_time exceeds 3. It grows by one per Update, so starting from zero
            // the movie plays on the fifth call. start_time is then reset for the startTime wait
            // in start.
            case STEP.start_wait:
                if (start_time > 3f)
                {
                    if (m_moviePlayer != null)
                    {
                        m_moviePlayer.Play();
                    }
                    start_time = 0.0f;
                    step = STEP.start;
                }
                else
                {
                    start_time++;
                }
                break;
            // Builds the entry's objects once its startTime has elapsed. Missing data or a null
            // entry ends the whole run.
            case STEP.start:
                {
                    if (anime.data == null)
                    {
                        step = STEP.end;
                        return;
                    }
                    if (anime.data.Length <= count)
                    {
                        step = STEP.end;
                        return;
                    }
                    play = anime.data[count];
                    if (play == null)
                    {
                        step = STEP.end;
                        return;
                    }
                    // startTime is in milliseconds because Time.deltaTime is scaled by 1000 each
                    // frame, so a startTime of 500 passes after about half a second of frames. The
                    // comparison is >=, so even a startTime of 0 waits one frame.
                    if ((int)play.animation["startTime"] >= start_time)
                    {
                        start_time = start_time + Time.deltaTime * 1000f;
                        return;
                    }
                    AL_MultipleScreensManager multipleScreensManager = AL_MultipleScreensManager.currentMultiScreenManager;
                    if (multipleScreensManager != null)
                    {
                        play = anime.data[count];
                        // For compound animations start_time is not reset here. The next entry's
                        // startTime is therefore compared against the value carried over, not
                        // against a count from zero.
                        if (anime.animtype == URL_Scheme.Command_Type.playCompoundAnimation)
                        {
                            play.obj_movie = anime.data[0].obj_movie;
                        }
                        else
                        {
                            start_time = 0.0f;
                        }
                        if (play == null)
                        {
                            return;
                        }
                        string item_key = play.item_key;

                        string effectkey = play.effectkey;
                        string numbarkey = play.numbarkey;
                        string moviekey = play.moviekey;

                        string animationkey = play.animationkey;


                        string PATH_item = "item/" + item_key + "/";
                        //パス
                        string PATH_effect = "effect/" + effectkey + "/";


                        // The item texture and header paths are built from item_key. Both files
                        // are loaded before item_key is checked for null.
                        Texture bitmap_item = AL_FileManager.Load_texture(PATH_item + "item_image_l.png");
                        Hashtable ht_effect_load_data = AL_FileManager.Load_json_Selecter(PATH_item + "header.json");



                        //アイテムアイコンあり
                        if (item_key != null)
                        {
                            // The item image is created only when the entry has at least one
                            // itemStatus keyframe. The texture is cut as a 512 by 512 rect, drawn
                            // at z -1, with its anchor set from half its size.
                            ArrayList arrayData_itemicon = (ArrayList)play.animation["itemStatus"];
                            if (arrayData_itemicon != null)
                            {
                                if (arrayData_itemicon.Count > 0)
                                {
                                    play.obj_item = AL_RoomManager.loadSimpleSprite(bitmap_item, new Rect(0.0f, 0.0f, 512, 512));
                                    if (play.obj_item != null)
                                    {
                                        this.sprite = play.obj_item.GetComponent<AL_UISprite>();
                                        this.sprite.setPosZ(-1f);
                                        this.sprite.setPos(0, 0);
                                        Vector3 size = this.sprite.getSize();
                                        this.sprite.setAnchor(size.x / 2f, -size.y / 2f);
                                    }
                                }
                            }
                        }

                        //エフェクトキーがあり
                        if (effectkey != null)
                        {
                            // The effect loads a sprite animation by effectkey, initialises it and
                            // starts it playing. It is placed at z 1, on the opposite side from
                            // the item.
                            ArrayList arrayData_effect = (ArrayList)play.animation["effectStatus"];
                            if (arrayData_effect != null)
                            {
                                if (arrayData_effect.Count > 0)
                                {
                                    play.obj_effect = AL_AdventureResourceLoadManager.loadSpriteAnime(effectkey);
                                    if (play.obj_effect != null)
                                    {
                                        AL_AdventureObj link_effect = play.obj_effect.GetComponent<AL_AdventureObj>();
                                        link_effect.init();
                                        play.obj_effect.GetComponent<AL_UISpriteAnime>().play();
                                        this.sprite = play.obj_effect.GetComponent<AL_UISprite>();
                                        this.sprite.setPosZ(1f);
                                        this.sprite.setPos(0, 0);
                                        Vector3 size = this.sprite.getSize();
                                        this.sprite.yPlusEqualUpFlg = true;
                                        this.sprite.setAnchor(size.x / 2f, -size.y / 2f);
                                    }
                                }
                            }
                        }

                        //数字あり
                        if (play.animation != null)
                        {
                            // The number display needs numberStatus keyframes, a numbarkey and a
                            // count of zero or more. Anime sets count to -1 when COUNT is missing,
                            // which skips the display.
                            ArrayList arrayData_numberstatuscountIcon = (ArrayList)play.animation["numberStatus"];
                            if (arrayData_numberstatuscountIcon != null)
                            {
                                if (arrayData_numberstatuscountIcon.Count > 0)
                                {
                                    if (numbarkey != null)
                                    {
                                        if (play.count >= 0)
                                        {
                                            Vector3 Pos = new Vector3();
                                            // The number starts at (-3000, -3000, 0). It stays
                                            // there until setStatusNum places it from
                                            // animation_move, which happens only when there are at
                                            // least two numberStatus keyframes.
                                            Pos.x = -3000f;
                                            Pos.y = -3000f;
                                            Pos.z = 0;
                                            play.obj_number = new GameObject("number_Jewel");
                                            UIPanel panel = play.obj_number.AddComponent<UIPanel>();
                                            play.number = play.obj_number.AddComponent<AL_Number>();
                                            play.number.transform.localPosition = Pos;
                                            play.number.init(4);
                                            play.number.pivot = AL_Number.Pivot.Center;
                                            play.number.m_spritePivot = AL_Number.Pivot.Center;
                                            play.number.v_align = AL_Number.H_ALIGN.Center;
                                            play.number.number = play.count;
                                            play.number.numSpaceSize = -2;
                                            play.number.commaSpaceSize = -1;
                                            play.number.commaToNumSpaceSize = -1;
                                            // Digit sprites and their texture come from the
                                            // package named by numbarkey.
                                            AL_NumberPackageData aL_NumberPackageData = AL_NumberPackageData.create(numbarkey);
                                            play.number.loadFromNumberSpriteInfo(aL_NumberPackageData.numberInfo, aL_NumberPackageData.texture);
                                        }
                                    }
                                }
                            }
                        }

                        if (play.animation != null)
                        {
                            if (play.animation != null)
                            {
                                //アニメーション初期化
                                play.animation_effectStatus_count = 0;
                                // Keyframe indexes and elapsed time restart at zero for this
                                // entry, and animation_move advances them from there.
                                play.animation_itemStatus_count = 0;
                                play.animation_numberStatus_count = 0;
                                play.animation_time = 0.0f;
                                if (play.obj_item != null)
                                {
                                    ArrayList itemArray = (ArrayList)play.animation["itemStatus"];
                                    if (itemArray != null)
                                    {
                                        if (itemArray.Count > 0)
                                        {
                                            // Passing time 0 with index 0 selects the branch of
                                            // setStatus that places the object exactly at its
                                            // first keyframe.
                                            this.setStatus(play, play.obj_item, itemArray, 0, 0);
                                        }
                                    }
                                }
                                if (play.obj_effect != null)
                                {
                                    ArrayList effectArray = (ArrayList)play.animation["effectStatus"];
                                    if (effectArray != null)
                                    {
                                        if (effectArray.Count > 0)
                                        {
                                            this.setStatus(play, play.obj_effect, effectArray, 0, 0);
                                        }
                                    }
                                }
                                alltime = Time.deltaTime;
                                if (play.obj_item != null)
                                {
                                    // Created objects are reparented under the multi-screen
                                    // manager.
                                    multipleScreensManager.setParent(play.obj_item);
                                }
                                if (play.obj_effect != null)
                                {
                                    multipleScreensManager.setParent(play.obj_effect);
                                }

                                if (play.obj_number != null)
                                {
                                    ArrayList arrayData = (ArrayList)play.animation["numberStatus"];
                                    multipleScreensManager.setParent(play.obj_number);
                                }
                            }
                        }
                    }

                    float start_time_t = Time.deltaTime * 1000f;
                    step = STEP.action;
                    break;
                }
            // Runs every frame until animation_move sends the step back to start_movie.
            case STEP.action:
                if (anime != null)
                {
                    animation_move(anime.data[count]);
                }
                break;
            // The order matters here. Objects are destroyed before End is called, then counters
            // and offsets are reset and the movie sound is stopped. Only when bgm_control is set
            // is all BGM cleared and application BGM restarted.
            case STEP.end:
                this.delete();
                if (this._delegate != null)
                {
                    this._delegate.End();
                }
                this.step = STEP.init;
                alltime = 0;
                start_time = 0;
                count = 0;
                offset_x = 0;
                offset_y = 0;

                //bgmを停止
                if (bgm_key != null)
                {
                    AL_SoundManager.Instance.stopBGM(bgm_key, 1f);
                }
                //選択アニメーションの場合は、コントロールしない
                if (bgm_control)
                {
                    //bgmコントロール、選択アニメーション以外はセレクトまで戻る
                    AL_SoundManager.Instance.deleteBgmAll();
                    AL_SoundManager.Instance.playAppBGM();
                }
                bgm_control = true;
                step = STEP.stop;
                break;
        }
    }
	/// <summary>
	/// Called every frame during action. Each keyframe index advances by at most one per frame,
	/// when the next keyframe's time is reached, and then interpolation runs from that index. For
	/// example, with keyframes at 0 and 1000 ms and an animation_time of 400, the index stays 0 and
	/// setStatus moves 40% of the way. Tracks with fewer than two keyframes, or already on their
	/// last keyframe, are not updated.
	/// </summary>
	private void animation_move (Data play) {
		play.animation_time += Time.deltaTime * 1000f;
		if( play == null ) {
			return;
		}
		if( play.animation == null ) {
			return;
		}
		if( play.obj_item != null) {
			if( play.animation.ContainsKey("itemStatus")) {
				ArrayList arrayData_itemStatus = (ArrayList)play.animation["itemStatus"];
                int count2 = play.animation_itemStatus_count;
                // When the index reaches the last keyframe, setStatus draws that keyframe's pose
                // in the same frame. From then on this condition fails, so the pose is held.
                if (arrayData_itemStatus.Count > 1 && arrayData_itemStatus.Count - 1 > play.animation_itemStatus_count) {
					Hashtable ht = (Hashtable)arrayData_itemStatus[count2];
					Hashtable ht2 = (Hashtable)arrayData_itemStatus[count2 + 1];
				    if( (int)ht2["time"] <= play.animation_time ) {
						play.animation_itemStatus_count++;
					}
					setStatus( play,play.obj_item, arrayData_itemStatus,play.animation_time,play.animation_itemStatus_count );
				}
			}
		}
		//エフェクトのスプライトを設定
		if( play.obj_effect != null) {
			if( play.animation.ContainsKey("effectStatus")) {
				ArrayList arrayData_effectStatus = (ArrayList)play.animation["effectStatus"];
                int count2 = play.animation_effectStatus_count;
                if (arrayData_effectStatus.Count > 1 && arrayData_effectStatus.Count - 1 > play.animation_effectStatus_count) {
					Hashtable ht = (Hashtable)arrayData_effectStatus[count2];
					Hashtable ht2 = (Hashtable)arrayData_effectStatus[count2 + 1];
				    if( (int)ht2["time"] <= play.animation_time ) {
						play.animation_effectStatus_count++;
					}
					setStatus( play, play.obj_effect, arrayData_effectStatus,play.animation_time,play.animation_effectStatus_count );
				}
			}
		}

			//数字のスプライトを設定
		if( play.obj_number != null ) {
			if( play.animation.ContainsKey( "numberStatus" )) {
				ArrayList arrayData_numberStatus = (ArrayList)play.animation["numberStatus"];
                int count2 = play.animation_numberStatus_count;
                if (arrayData_numberStatus.Count > 1 && arrayData_numberStatus.Count - 1 > play.animation_numberStatus_count) {

					Hashtable ht = (Hashtable)arrayData_numberStatus[count2];
					Hashtable ht2 = (Hashtable)arrayData_numberStatus[count2 + 1];
				    if( (int)ht2["time"] <= play.animation_time ) {
						play.animation_numberStatus_count++;
					}
					// Numbers use setStatusNum, which writes the AL_Number position and scale and
					// the UIPanel alpha instead of sprite properties.
					setStatusNum( play,play.obj_number, arrayData_numberStatus,play.animation_time,play.animation_numberStatus_count );
				}
			}
		} 
		

		//終了チェック
		if( play.animation != null ) {
		// When the entry's waitTime has elapsed its objects are destroyed and the next entry is
		// started; the shared compound movie is neither stopped nor destroyed, because the
		// following entries still show it and skip the step that plays it. delete removes it at
		// the end.
		if( (int)play.animation["waitTime"] <= play.animation_time ) {
			if( play.obj_item != null ) {
				Destroy( play.obj_item );
			}
			if( play.obj_effect != null ) {
				Destroy( play.obj_effect );
			}
			if( play.obj_movie != null ) {
				if (anime.animtype != URL_Scheme.Command_Type.playCompoundAnimation)
				{
					m_moviePlayer.Stop();
					Destroy(play.obj_movie);
				}
			}
			if( play.obj_number != null) {
				Destroy( play.obj_number );
			}
			// Going back to start_movie with count advanced begins the next entry. Past the last
			// entry, start_movie switches to end.
			step = STEP.start_movie;
			count++;
		}
		}
	}
		//アニメーション
	private void setStatus( Data play, GameObject go, ArrayList eff, float time, int count_ ) {
		if( eff == null  || go == null ||  play == null) {
			sprite.setScale(0.0001f);
			sprite.setAlpha(0.0f);
			return;
		}
		sprite = go.GetComponent<AL_UISprite>();
		if( eff.Count == 0) {
			sprite.setScale(0.0001f);
			sprite.setAlpha(0.0f);
			return;
		} else {
			if (eff.Count > count_)
			{
				//前の位置にいく。
				Hashtable ht = (Hashtable)eff[count_];
				float scale = 0;
				float alpha = 0;
				if (time == 0 && count_ == 0)
				{
					float pos_x = (int)ht["posX"];
					float pos_y = (int)ht["posY"];
					scale = (float)ht["scale"];
					alpha = (float)ht["alpha"];
					sprite.setPos(pos_x + offset_x, -pos_y - offset_y, -50f);
				}
				else if (eff.Count - 1 > count_)
				{
					//次の位置にいく。
					Hashtable ht2 = (Hashtable)eff[count_ + 1];
					int posx2 = (int)ht2["posX"];
					int posy2 = (int)ht2["posY"];
					int posx1 = (int)ht["posX"];
					int posy1 = (int)ht["posY"];
					float scale2 = (float)ht2["scale"];
					float alpha2 = (float)ht2["alpha"];
					float scale1 = (float)ht["scale"];
					float alpha1 = (float)ht["alpha"];
					int time2 = (int)ht2["time"];
					int time1 = (int)ht["time"];
					// This is the fraction of the way from time1 to time2. With time1 200, time2
					// 600 and time 300, rate_time is 100 / 400 = 0.25, so a posX going from 0 to
					// 400 is placed at 100.
					float rate_time = (time - time1) / (float)(time2 - time1);

					float posx = cen(posx2, posx1, rate_time);
					float posy = cen(posy2, posy1, rate_time);
					scale = cen(scale2, scale1, rate_time);
					alpha = cen(alpha2, alpha1, rate_time);
					sprite.setPos(posx + offset_x, -posy - offset_y, -50f);
				}
				else
				{
					// At the last keyframe the sprite holds that keyframe's pose.
					float pos_x = (int)ht["posX"];
					float pos_y = (int)ht["posY"];
					scale = (float)ht["scale"];
					alpha = (float)ht["alpha"];
					sprite.setPos(pos_x + offset_x, -pos_y - offset_y, -50f);
				}


				// A zero scale is swapped for 0.0001, the same tiny value used to hide sprites.
				if (scale == 0)
				{
					scale = 0.0001f;
				}

				sprite.setScale(scale);
				sprite.setAlpha(alpha);

			}
		}
	}
		//数字のアニメーション
	private void setStatusNum( Data play, GameObject go, ArrayList eff, float time, int count_ ) {
			AL_Number num = null;
			if( eff == null || go == null || play == null) {
				if( go != null) {
					num = go.GetComponent<AL_Number>();
					if( num != null) {
						num.scale = new Vector3(0.0001f,0.0001f,0.0001f);
						UIPanel panel = go.GetComponent<UIPanel>();
						panel.alpha = 0f;
					}
				}
				return;
			}
			num = go.GetComponent<AL_Number>();
			if( eff.Count == 0) {
				num.scale = new Vector3(0.0001f,0.0001f,0.0001f);
				UIPanel panel = go.GetComponent<UIPanel>();
				panel.alpha = 0f;
				return;
			} else {
				if( eff.Count > count_) {

					//前の位置にいく。
					Hashtable ht = (Hashtable)eff[count_];
					int time_1 = (int)ht["time"];
					float scale = 0.00001f;
					float alpha = 0;
					if( time == 0 && count_ == 0) {
						float pos_x = (int)ht["posX"];
						float pos_y = (int)ht["posY"];
						scale = (float)ht["scale"];
						alpha = (float)ht["alpha"];
						num.position = new Vector3( pos_x + offset_x,-pos_y - offset_y,-100);
					} else if( eff.Count - 1 > count_ ) {

						//次の位置にいく。
						Hashtable ht2 = (Hashtable)eff[count_ + 1];
						int posx2 = (int)ht2["posX"];
						int posy2 = (int)ht2["posY"];
						int posx1 = (int)ht["posX"];
						int posy1 = (int)ht["posY"];
						float scale2 = (float)ht2["scale"];
						float alpha2 = (float)ht2["alpha"];
						float scale1 = (float)ht["scale"];
						float alpha1 = (float)ht["alpha"];
						int time2 = (int)ht2["time"];
						// Uses the same fraction as setStatus, measured from the current
						// keyframe's time_1 to the next keyframe's time2.
						float rate_time = (time - time_1) / (float)(time2 - time_1);
						float posx = cen( posx2,posx1,rate_time);
						float posy = cen( posy2,posy1,rate_time);
						scale = cen(scale2,scale1,rate_time);
						alpha = cen(alpha2,alpha1,rate_time);
						num.position = new Vector3( posx + offset_x,-posy - offset_y,-100);
					} else {
						float pos_x = (int)ht["posX"];
						float pos_y = (int)ht["posY"];
						scale = (float)ht["scale"];
						alpha = (float)ht["alpha"];
						num.position = new Vector3( pos_x + offset_x,-pos_y - offset_y,-100);
					}

					if( scale == 0) {
						scale = 0.0001f;
					}
					num.scale = new Vector3(scale,scale,scale);
					UIPanel panel = go.GetComponent<UIPanel>();
					panel.alpha = alpha;
					
				}
			}
		}
	
	//比例配分
	private float cen( float a, float b, float time_p ) {
		return ((a - b) * time_p) + b;
	}
	
	/// <summary>
	/// Reads animation/&lt;key&gt;/header.json through Load_json, whereas Anime uses
	/// Load_json_Selecter.
	/// </summary>
	private Hashtable Load_HeaderData( string key ) {
		Hashtable ht = AL_FileManager.Load_json("animation/" + key + "/header.json");
		return ht;
	}

	/// <summary>
	/// Parsed command: the list of entries plus the command type, which decides where each entry's
	/// animation key is read from.
	/// </summary>
	private class Anime {
		public URL_Scheme.Data command;
		
		public Data[] data;
		public URL_Scheme.Command_Type animtype;

        public AL_Anime_NumberSpriteInfo_CurrencyBar m_numberInfo_CurrencyBar =
            new AL_Anime_NumberSpriteInfo_CurrencyBar();


        public Anime()
		{
			
		}


        /// <summary>
        /// Builds one Data per element of the "ArrayList" list. In the compound type, every entry
        /// takes its header from the top-level ANIMATION_KEY; otherwise each element names its own.
        /// The header's animation_key, movietexture_key and number_key choose the keyframe file,
        /// the movie and the number package. It returns false at the first entry whose header or
        /// animation.json fails to load, leaving later slots null. A missing COUNT becomes -1, and
        /// a non-numeric COUNT makes int.Parse throw.
        /// </summary>
        public bool setAnimation(Hashtable anime_data, URL_Scheme.Command_Type type)
        {
            if (anime_data == null)
            {
                return false;
            }
            var ar = (ArrayList)anime_data["ArrayList"];
            data = new Data[ar.Count];
            command = (URL_Scheme.Data)anime_data["COMMAND"];
            animtype = type;

            if (type == URL_Scheme.Command_Type.playCompoundAnimation)
            {
                for (int i = 0; i < ar.Count; i++)
                {
                    var play = (Hashtable)ar[i];
                    data[i] = new Data();
                    data[i].animetionkey = (string)anime_data["ANIMATION_KEY"];
                    data[i].header = AL_FileManager.Load_json_Selecter("animation/" + data[i].animetionkey + "/header.json");
                    if (data[i].header == null)
                    {
                        return false;
                    }
                    data[i].item_key = (string)play["ITEM_KEY"];
                    if (data[i].header != null)
                    {
                        data[i].animationkey = (string)data[i].header["animation_key"];
                        data[i].moviekey = (string)data[i].header["movietexture_key"];
                        data[i].numbarkey = (string)data[i].header["number_key"];
                        data[i].animation = Load_AnimationData(data[i].animationkey);
                        if (data[i].animation == null)
                        {
                            return false;
                        }
                    }
                    if (play["COUNT"] == null)
                    {
                        data[i].count = -1;
                    }
                    else
                    {
                        data[i].count = int.Parse((string)play["COUNT"]);
                    }
                    data[i].effectkey = (string)play["EFFECT_KEY"];

                    data[i].obj_item = null;
                    data[i].obj_movie = null;
                    data[i].obj_number = null;



                }
            }
            else
            {

                for (int i = 0; i < ar.Count; i++)
                {
                    Hashtable play = (Hashtable)ar[i];
                    data[i] = new Data();
                    data[i].animetionkey = (string)play["ANIMATION_KEY"];
                    data[i].header = AL_FileManager.Load_json_Selecter("animation/" + data[i].animetionkey + "/header.json");
                    if (data[i].header == null)
                    {
                        return false;
                    }
                    data[i].item_key = (string)play["ITEM_KEY"];
                    data[i].animationkey = (string)data[i].header["animation_key"];
                    data[i].moviekey = (string)data[i].header["movietexture_key"];
                    data[i].numbarkey = (string)data[i].header["number_key"];
                    data[i].animation = Load_AnimationData(data[i].animationkey);
                    if (data[i].animation == null)
                    {
                        return false;
                    }
                    if (play["COUNT"] == null)
                    {
                        data[i].count = -1;
                    }
                    else
                    {
                        data[i].count = int.Parse((string)play["COUNT"]);
                    }
                    data[i].effectkey = (string)play["EFFECT_KEY"];

                    data[i].obj_item = null;
                    data[i].obj_movie = null;
                    data[i].obj_number = null;

                }
 
            }
            return true;
        }

        /// <summary>
        /// Loads the keyframe table from animation/&lt;key&gt;/animation.json. Its itemStatus,
        /// effectStatus and numberStatus lists, together with startTime and waitTime, drive Mode.
        /// </summary>
        private Hashtable Load_AnimationData(string key)
        {
            Hashtable ht = AL_FileManager.Load_json("animation/" + key + "/animation.json");
            return ht;
        }
    }
	/// <summary>
	/// Per-entry state: resource keys, loaded tables, created objects and playback progress.
	/// </summary>
	private class Data {
		public GameObject obj_item;
		public GameObject obj_effect;
		public GameObject obj_movie;
		public GameObject obj_number;
		public AL_Number number;
		
		public string item_key;
		public string moviekey;
		public string effectkey;
		public string animationkey;
		public string numbarkey;
		/// <summary>
		/// Set to -1 when no COUNT was given, which suppresses the number display.
		/// </summary>
		public int count;
		
		
		public Hashtable animation;
		public Hashtable header;
		
		/// <summary>
		/// Folder key for header.json. animationkey, read from that header, names the folder for
		/// animation.json.
		/// </summary>
		public string animetionkey;
		
		/// <summary>
		/// Milliseconds since the entry's objects were created. It is compared with keyframe times
		/// and with waitTime.
		/// </summary>
		public float animation_time;
		/// <summary>
		/// Current keyframe index for each track, each one advanced by animation_move.
		/// </summary>
		public int animation_effectStatus_count;
		public int animation_itemStatus_count;
		public int animation_numberStatus_count;
	}
}
