/*
 * Drives a character-select screen. Start picks the game key and runs the load_data coroutine,
 * which builds the header, tab bar, background, one set of sprites per character laid out on an
 * arc, sparkle effects, eight buttons and a badge, then sets step to read. While step is read,
 * each Update runs Mode, which turns swipes into character_move calls, animates the effects, eases
 * every character toward its arc slot, and fades the selected character's name, belt and banner in
 * while fading the others out. character_move rotates each character's slot number so the one
 * landing in slot 0 becomes chara_no, and the buttons fade out and back in around that change.
 * Button handlers and the web-api Complete callback write keys into AL_SceneManager and load the
 * next scene; the selected character key stored there is read back by load_data to restore the
 * selection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

public class AL_RoomManager_CharacterSelectRoom : AL_RoomManager, AL_webapi_UserDataDelegate
{
	/* instance method ---- */
	void OnDestroy() {
		// Clears the references held by each of the chara_num CharactrData entries, then those
		// held by this component; chara_num is set only once load_data has read the character
		// list.
		for( int i=0; i<chara_num; i++ ) {
			this.charactrData[i].jsondata = null;
			this.charactrData[i].jsonimagedata = null;
			this.charactrData[i].obj_sprite_char = null;
			this.charactrData[i].obj_sprite_name = null;
			this.charactrData[i].obj_sprite_back = null;
			this.charactrData[i].obj_sprite_back_name = null;
			this.charactrData[i].obj_sprite_banner = null;
			this.charactrData[i].hash_banner = null;
			this.charactrData[i].obj_sprite_button = null;
			this.charactrData[i] = null;
		}
		this.charactrData = null;
		
		this.table_pos = null;
		this.table_pri = null;
		
		this.m_newBadgeCntArray = null;

		this.effect_data = null;
		this.obj_sprite_head = null;
		this.obj_sprite_bg = null;
		this.obj_sprite_effect = null;
		this.obj_sprite_effect_oya = null;
		this.obj_button = null;
		
		this.m_newBadge = null;
		this.menuHeader = null;
		
		this.m_6TabComp = null;
	}

	/// <summary>
	/// Builds one sprite per entry of shape_type (24 here), each under its own empty parent object.
	/// Entries come in pairs: index i reads table_stime, table_scale and table_rot here, and
	/// table_postion later, at i/2, so those 12-entry tables cover all 24 effects. The shape's
	/// integer value picks the texture rect and the alpha and move keyframe rows. Example: i=13 is
	/// HALATION_A_B (7), so it uses effect_rect[7], row 7 of both tables, a 5-frame start delay,
	/// scale 0.6, no rotation and base (620,450).
	/// </summary>
	public void effect_create() {
		if( this.shape_type == null ) return;
		Texture object_effect = (Texture)Resources.Load( "CharacterSelectRoom/effect" );
		if( this.shape_type.Length <= 0 ) return;
		this.obj_sprite_effect_oya = new GameObject[this.shape_type.Length];
		this.obj_sprite_effect = new GameObject[this.shape_type.Length];
		this.effect_data = new EffectData[this.shape_type.Length];
		for( int i=0; i<this.shape_type.Length; i++ ) {
			this.effect_data[i] = new EffectData();
			this.effect_data[i].shape = this.shape_type[i];
			this.effect_data[i].time_start = this.table_stime[i/2];
			this.effect_data[i].type_alpha = (int)this.effect_data[i].shape;
			this.effect_data[i].type_move  = (int)this.effect_data[i].shape;
			this.effect_data[i].count_alpha = 0;
			
			// Starts at the first alpha keyframe's value; effect_move recomputes alpha from the
			// tables every frame after the delay.
			this.effect_data[i].now_alpha = this.table_alpha[this.effect_data[i].type_alpha][this.effect_data[i].count_alpha].y;
			
			Rect uvRect = this.effect_rect[(int)this.effect_data[i].shape];
			this.obj_sprite_effect_oya[i] = new GameObject();
			
			obj_sprite_effect[i] = obj_sprite_head = loadSimpleSprite(object_effect, uvRect);
			
			AL_UISprite tSpriteComp = obj_sprite_head.GetComponent<AL_UISprite>();
			this.obj_sprite_effect[i].transform.parent = this.obj_sprite_effect_oya[i].transform;
			tSpriteComp.pivot = UIWidget.Pivot.Center;
			tSpriteComp.setPos( 0.0f, 0.0f );
			tSpriteComp.setScale( this.table_scale[i/2] );
			tSpriteComp.setPosZ( -5.0f );
			
			// Rotates the sprite about the screen-facing Z axis by the pair's angle in degrees.
			tSpriteComp.transform.localRotation = Quaternion.AngleAxis( this.table_rot[i/2], new Vector3( 0, 0, 1 ) );
			
			m_multiScreenManager.setParent( this.obj_sprite_effect[i] );
		}
	}
	/// <summary>
	/// Advances every effect by one frame. Mode calls it only while step is read, so timings count
	/// frames at the 30 fps set in Awake. Each keyframe row is read as (frame, value, value). The
	/// current step advances once the next keyframe's frame is passed, and it wraps to step 0 with
	/// the clock reset when it reaches the last keyframe. The value is linearly interpolated
	/// between the two surrounding keyframes.
	/// </summary>
	public void effect_move() {
		if( this.shape_type == null )	return;
		if( this.effect_data == null )	return;
		for( int i=0; i<this.shape_type.Length; i++ ) {
			// Until its start delay runs out, the effect is kept fully transparent.
			if( this.effect_data[i].time_start > 0 ) {
				this.effect_data[i].time_start--;
				AL_UISprite tSpriteComp = this.obj_sprite_effect[i].GetComponent<AL_UISprite>();
				tSpriteComp.setAlpha( 0.0f );
			} else {
				if( this.effect_data[i] != null ) {
					// -----------------------
					// 位置移動
					// -----------------------
					this.effect_data[i].time_move++;
					// The alpha clock is copied from the move clock each frame. Every alpha row
					// ends on the same frame as the move row of the same index, so both loops wrap
					// together.
					this.effect_data[i].time_alpha = this.effect_data[i].time_move;
					int type = this.effect_data[i].type_move;
					int step = this.effect_data[i].count_move;
					int time = this.effect_data[i].time_move;
					// Needs at least two keyframes per row, since step+1 is read; every row here
					// has two or more.
					if( this.table_move[type][step+1].x < time ) {
						this.effect_data[i].count_move ++;
						if( this.table_move[type].Length-1 <= this.effect_data[i].count_move ) {
							this.effect_data[i].count_move = 0;
							this.effect_data[i].time_move = 0;
						}
					}
					time = this.effect_data[i].time_move;
					step = this.effect_data[i].count_move;
					
					Vector3 vec0 = this.table_move[type][step+1];
					Vector3 vec1 = this.table_move[type][step];
					
					// Worked example for row 0, keyframes (0,0,0) and (64,10,-10): at frame 32, mr
					// is 0.5, giving offsets y=5 and z=-5. At frame 65 the step would reach the
					// last index, so it wraps to 0 and the clock restarts.
					float mr = (time - vec1.x) / (vec0.x - vec1.x);
					
					float y = (vec0.y - vec1.y) * mr + vec1.y;
					float z = (vec0.z - vec1.z) * mr + vec1.z;
					
					AL_UISprite tSpriteComp = this.obj_sprite_effect[i].GetComponent<AL_UISprite>();
					// The base y and the z offset are negated, so table values count downward;
					// effect 0 with base (370,90) and the offsets above lands at (375,-85).
					tSpriteComp.setPos( this.table_postion[i/2].x + y, -( this.table_postion[i/2].y + z ) );
					
					// -----------------------
					// 透明度
					// -----------------------
					type = this.effect_data[i].type_alpha;
					step = this.effect_data[i].count_alpha;
					time = this.effect_data[i].time_alpha;
					if( this.table_alpha[type][step+1].x < time ) {
						this.effect_data[i].count_alpha ++;
						if( this.table_alpha[type].Length-1 <= this.effect_data[i].count_alpha ) {
							this.effect_data[i].count_alpha = 0;
							this.effect_data[i].time_alpha = 0;
						}
					}
					time = this.effect_data[i].time_alpha;
					step = this.effect_data[i].count_alpha;
					
					vec0 = this.table_alpha[type][step+1];
					vec1 = this.table_alpha[type][step];
					
					// Example for row 0: at frame 24 the step is 1, between (16,0.3) and (32,0.2),
					// so mr is 0.5 and alpha is 0.25.
					mr = (time - vec1.x) / (vec0.x - vec1.x);
					
					y = (vec0.y - vec1.y) * mr + vec1.y;
					
					tSpriteComp = this.obj_sprite_effect[i].GetComponent<AL_UISprite>();
					tSpriteComp.setAlpha( y );
				}
				
				if( this.effect_data[i] != null ) {
					this.effect_data[i].time_alpha = this.effect_data[i].time_move;
					this.effect_data[i].time_alpha++;
				}
			}
		}
	}
	
	/* delegate method ---- */
	public void Result( int code, AL_webapi.Work s )
	{
	}
	public void CompletePre( int error_code, AL_webapi.Work s )
	{
	}
	/// <summary>
	/// Web-api completion callback. Only when error_code is zero or negative and no download was
	/// flagged does it hand the game key, the selected character's key and the COMMUNICATION tab to
	/// the KareRoom main scene; otherwise it does nothing. It reads charactrData[chara_no], so it
	/// relies on load_data having filled the array.
	/// </summary>
	public void Complete( int error_code, AL_webapi.Work s, bool download_flag )
	{
		if( error_code <= 0 && download_flag == false) {
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", AL_KareRoomTabMenu.TAB_TYPE.COMMUNICATION);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY", game_key);
			AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY", this.charactrData[chara_no].chara_key);

			AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
		}
	}
	/* on start ---- */
	void Start() {
		// SceneManagerからゲームキーを取得
		game_key = (string)(AL_SceneManager.Instance.getNextSceneData("KEY_CHARACTER_SELECT_ROOM_GAME_KEY"));
		
		// もし空だったら、Staticなゲームキーからにする
		if( game_key == null ) {
			game_key = AL_Global.GAME_KEY;
		}
		
		// Loading runs as a coroutine so it can yield between characters; Mode does no real work
		// until the coroutine sets step to read.
		StartCoroutine( "load_data" );
		
	}
	void Awake() {
		// Every animation in this class counts frames (fade steps of 0.12, effect keyframes,
		// easing divisors), so real durations follow this frame rate. A full fade from 0 to 1
		// takes 9 frames, about 0.3 s at 30 fps.
		Application.targetFrameRate = 30;
	}
	/* on update ---- */
	void Update() {
		this.Mode();
	}
	
	/* instance method ---- */
	private void Mode() 
	{
		// step starts at read_screen (the enum's zero value), moves to read_screenWait on the
		// first frame, and stays there until load_data sets read; read_close only forwards to
		// regst_screen.
		switch( this.step )
		{
		case STEP.read_screen:
			this.step = STEP.read_screenWait;
			break;
		case STEP.read_screenWait:
			break;
		case STEP.read:
			// スワイプ処理
			if( Input.touchCount > 0 ) {
				// A drag starts on the first touch's Began phase, which records its x as the
				// anchor; frast_push stops later Began events from resetting the anchor until the
				// touch ends.
				if( Input.GetTouch(0).phase == TouchPhase.Began && !this.frast_push ) {
					this.pos_x = Input.GetTouch(0).position.x;
					this.frast_push = true;
				}
				if( Input.GetTouch(0).phase == TouchPhase.Ended ) {
					this.frast_push = false;
				}
				if( this.frast_push ) {
					// Each 200-pixel move past the anchor shifts one character and re-anchors at
					// the current x, so one long drag can shift several times. Dragging right
					// calls character_move(-1); dragging left calls character_move(1).
					if( Input.GetTouch(0).position.x > this.pos_x + 200.0f ) {
						this.pos_x = Input.GetTouch(0).position.x;
						this.character_move(-1);
					}
					if( Input.GetTouch(0).position.x < this.pos_x - 200.0f ) {
						this.pos_x = Input.GetTouch(0).position.x;
						this.character_move(1);
					}
				}
			}
			// effect
			this.effect_move();
			
			// 移動処理
			if( this.charactrData != null ) {
				for( int i=0; i<this.chara_num; i++ ) {
					if( i == this.chara_no ) {
						// Each frame a character moves a fixed fraction of its remaining distance:
						// one sixth for the selected one, one third for the others. Example: 120
						// units away at divisor 6 gives a step of 20, then about 16.7, and so on.
						// The motion stops once within 1 unit. The distance includes z, which
						// holds the scale.
						if( Vector3.Distance( this.charactrData[i].pos_tar, this.charactrData[i].pos ) > 1.0f ) {
							this.charactrData[i].pos_move = (this.charactrData[i].pos_tar - this.charactrData[i].pos) / (float)character_move_speed_a;
						}
						else {
							this.charactrData[i].pos_move = Vector3.zero;
						}
					}
					else {
						if( Vector3.Distance( this.charactrData[i].pos_tar, this.charactrData[i].pos ) > 1.0f ) {
							this.charactrData[i].pos_move = (this.charactrData[i].pos_tar - this.charactrData[i].pos) / (float)character_move_speed_b;
						}
						else {
							this.charactrData[i].pos_move = Vector3.zero;
						}
					}
					this.charactrData[i].pos = this.charactrData[i].pos + this.charactrData[i].pos_move;
					AL_UISprite tSpriteComp = this.charactrData[i].obj_sprite_char.GetComponent<AL_UISprite>();
					tSpriteComp.setPos( this.charactrData[i].pos.x, this.charactrData[i].pos.y );
					// pos.z is used as the sprite scale, taken from the z of the slot in
					// table_pos.
					tSpriteComp.setScale( this.charactrData[i].pos.z );
					if( i == this.chara_no ) {
						// While the buttons are fading out after a change, the newly selected
						// character's parts are not faded in yet.
						if( this.button_alphe_f == false ) {
							if( this.charactrData[i].obj_sprite_alpha < 1.0f ) {
								this.charactrData[i].obj_sprite_alpha += button_alphe_speed;
								if( this.charactrData[i].obj_sprite_alpha >= 1.0f ) {
									this.charactrData[i].obj_sprite_alpha = 1.0f;
								}
							}
							tSpriteComp = this.charactrData[i].obj_sprite_name.GetComponent<AL_UISprite>();
							tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
							if( this.charactrData[i].obj_sprite_back != null ) {
								tSpriteComp = this.charactrData[i].obj_sprite_back.GetComponent<AL_UISprite>();
								tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
							}
							if( this.charactrData[i].obj_sprite_banner != null ) {
								tSpriteComp = this.charactrData[i].obj_sprite_banner.GetComponent<AL_UISprite>();
								tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
								tSpriteComp = this.charactrData[i].obj_sprite_banner.GetComponent<AL_UISprite>();
								tSpriteComp.setScale( 1.0f );
							}
							if( this.charactrData[i].obj_sprite_back_name != null ) {
								tSpriteComp = this.charactrData[i].obj_sprite_back_name.GetComponent<AL_UISprite>();
								tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
								if( this.charactrData[i].obj_sprite_alpha >= 1.0f ) {
									// Once the selected character is fully opaque, the belt text
									// slides from its off-screen start toward pos_tar_name at 45
									// units per frame and snaps when less than 46 away. Example:
									// from (720,-346) to (0,-406) is about 722.5 units, so it
									// takes 16 steps of 45 and then a snap.
									Vector3 vec0 = this.charactrData[i].pos_tar_name - this.charactrData[i].pos_name;
									float s = Vector3.Distance( new Vector3( 0, 0, 0 ), vec0 );
									if( s < 46.0f ) {
										this.charactrData[i].pos_name = this.charactrData[i].pos_tar_name;
									}
									else {
										Vector3 vec1 = Vector3.Normalize( vec0 ) * 45.0f;
										this.charactrData[i].pos_name = this.charactrData[i].pos_name + vec1;
									}
									tSpriteComp.setPos( this.charactrData[i].pos_name.x, this.charactrData[i].pos_name.y );
								}
							}
						}
					}
					else {
						// Non-selected characters fade out at the same rate. When alpha reaches 0,
						// their belt text is parked back at x 720 so it slides in again the next
						// time they are selected.
						if( this.charactrData[i].obj_sprite_alpha > 0.0f ) {
							this.charactrData[i].obj_sprite_alpha -= button_alphe_speed;
							if( this.charactrData[i].obj_sprite_alpha <= 0.0f ) {
								this.charactrData[i].obj_sprite_alpha = 0.0f;
								// そのキャラ用のバナー
								if( this.charactrData[i].obj_sprite_back_name != null ) {
									tSpriteComp = this.charactrData[i].obj_sprite_back_name.GetComponent<AL_UISprite>();
									if( AL_Screen.Is4SDisplay ) {
										this.charactrData[i].pos_name = new Vector3( 720.0f, -246.0f);
									}
									else {
										this.charactrData[i].pos_name = new Vector3( 720.0f, -346.0f );
									}
									tSpriteComp.setPos( this.charactrData[i].pos_name.x, this.charactrData[i].pos_name.y );
								}
							}
							tSpriteComp = this.charactrData[i].obj_sprite_name.GetComponent<AL_UISprite>();
							tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
							if( this.charactrData[i].obj_sprite_banner != null ) {
								tSpriteComp = this.charactrData[i].obj_sprite_banner.GetComponent<AL_UISprite>();
								tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
								if( this.charactrData[i].obj_sprite_alpha <= 0.0f ) {
									tSpriteComp = this.charactrData[i].obj_sprite_banner.GetComponent<AL_UISprite>();
									// A fully faded banner is shrunk to a near-zero scale; the
									// selected branch above restores scale 1.
									tSpriteComp.setScale( 0.0001f );
								}
							}
							if( this.charactrData[i].obj_sprite_back != null ) {
								tSpriteComp = this.charactrData[i].obj_sprite_back.GetComponent<AL_UISprite>();
								tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
							}
							if( this.charactrData[i].obj_sprite_back_name != null ) {
								tSpriteComp = this.charactrData[i].obj_sprite_back_name.GetComponent<AL_UISprite>();
								tSpriteComp.setAlpha( this.charactrData[i].obj_sprite_alpha );
							}
						}
					}
				}
			}
			// button_alphe_f is raised by character_move and button_mess2. The shared button alpha
			// then drops by 0.12 per frame. Only when it reaches 0 does the badge switch to the
			// new character's count and the fade back in begin.
			if( this.button_alphe_f ) {
				this.button_alphe -= button_alphe_speed;
				if( this.button_alphe <= 0.0f ) {
					this.button_alphe = 0.0f;
					
					m_newBadge.number = m_newBadgeCntArray[chara_no];
					
					this.button_alphe_f = false;
				}
			}
			else {
				this.button_alphe += button_alphe_speed;
				if( this.button_alphe >= 1.0f ) {
					this.button_alphe = 1.0f;
				}
			}
			if( this.obj_button != null ) {
				for( int i=0; i<this.button_num; i++ ) {
					if( this.obj_button[i] != null ) {
						// Buttons 0, 2 and 3 are left as created; the others depend on first_flag.
						// During the fade-out the previous character's flag (chara_no_b) is used,
						// so the layout only switches while the buttons are invisible.
						if( i != 0 && i != 2 && i != 3) {
							bool first = this.charactrData[this.chara_no].first_flag;
							if( this.button_alphe_f ) {
								first = this.charactrData[this.chara_no_b].first_flag;
							}
							else {
								first = this.charactrData[this.chara_no].first_flag;
							}
							// With first_flag set, buttons 1 and 7 are shown, and buttons 4 to 6
							// are moved off screen to button_pos_other with alpha 0. Otherwise
							// buttons 1 and 4 to 6 are shown, button 7 is hidden, and the badge on
							// button 6 follows that button's alpha.
							if( first ) {
								if( i != 4 && i != 5 && i != 6 ) {
									AL_UIImageButton tSpriteComp = this.obj_button[i].GetComponent<AL_UIImageButton>();
									this.obj_button[i].transform.localPosition = this.button_pos[i];
									tSpriteComp.setAlpha( this.button_alphe );
								}
								else {
									AL_UIImageButton tSpriteComp = this.obj_button[i].GetComponent<AL_UIImageButton>();
									this.obj_button[i].transform.localPosition = this.button_pos_other;
									tSpriteComp.setAlpha( 0.0f );
								}
							}
							else	if( i != 7 ) {
								AL_UIImageButton tSpriteComp = this.obj_button[i].GetComponent<AL_UIImageButton>();
								this.obj_button[i].transform.localPosition = this.button_pos[i];
								tSpriteComp.setAlpha( this.button_alphe );
								if( i == 6 ) {
									m_newBadge.setAlpha( this.button_alphe );
								}
							}
							else {
								AL_UIImageButton tSpriteComp = this.obj_button[i].GetComponent<AL_UIImageButton>();
								this.obj_button[i].transform.localPosition = this.button_pos_other;
								tSpriteComp.setAlpha( 0.0f );
							}
						}
					}
				}
			}
			break;
		case STEP.read_close:
			this.step = STEP.regst_screen;
			break;
		}
	}
	/* coroutine method ---- */
	IEnumerator load_data() {
		// 輪っかのルートを作る
		AL_MultipleScreensManager.createRoot(m_multiScreenManager);
		
		// create menuHeader.
		createHeader();
		
		// var
		float virtualHeight = m_multiScreenManager.getVirtualScreenHeight();
		
		// create 6tab.
		GameObject tabObj = new GameObject( "6Tab" );
		m_6TabComp = tabObj.AddComponent<AL_6Tab>();
		// Places the tab bar at the bottom of the virtual screen: y is minus (screen height minus
		// tab height), shifted by the extra height on 4S displays, at z -900.
		tabObj.transform.localPosition = new Vector3( 0, -(virtualHeight-m_6TabComp.height)+AL_Screen.extra4SHeight, -900.0f );
		tabObj.transform.localScale = new Vector3( 1,1,1 );
		
		// menu
		// 輪っかの範囲内に入れる
		if( m_6TabComp != null ) {
			m_multiScreenManager.setParent(tabObj);
		}
		
		// Yields a frame, releases unreferenced assets and forces a collection, then yields again
		// before reading any data.
		yield return 0;
		Resources.UnloadUnusedAssets();
		GC.Collect();
		yield return 0;
		Hashtable detail = AL_FileManagerData.game_detail( game_key );
		// If the game detail, either texture, or a non-empty characters list is missing, the
		// coroutine ends early without calling open or setting step to read, so Mode stays idle.
		if( detail == null ) {
			yield break;
		}
		Texture tex_head = (Texture)Resources.Load( "CharacterSelectRoom/head" );
		Texture tex_bg = (Texture)Resources.Load( "Common/commonBG" );
		if( tex_head == null ) yield break;
		if( tex_bg == null ) yield break;
		// タイトル
		obj_sprite_head = loadSimpleSprite( tex_head, new Rect(0,0,402,66) );
		AL_UISprite sprite = obj_sprite_head.GetComponent<AL_UISprite>();
		sprite.setPos( 159, -15 ); 
		sprite.setScale( 1.00f );
		sprite.setPosZ( -205.0f );
		m_multiScreenManager.setParent( obj_sprite_head );
		
		// 背景
		obj_sprite_bg = loadSimpleSprite( tex_bg, new Rect(0,0,720,1280) );
		sprite = obj_sprite_bg.GetComponent<AL_UISprite>();
		sprite.setPos( 0, 0 );
		sprite.setScale( 1.00f );
		sprite.setPosZ( 30.0f );
		obj_sprite_bg.name = "bg";
		m_multiScreenManager.setParent( obj_sprite_bg );
		
		// パスのキープ
		ArrayList chara_list = (ArrayList)detail["characters"];
		if( chara_list == null ) yield break;
		if( chara_list.Count <= 0 ) yield break;
		// chara_num is fixed from here on; all per-character arrays and both slot tables share
		// this length.
		this.chara_num = chara_list.Count;
		this.charactrData = new CharactrData[this.chara_num];
		this.table_pos = new Vector3[this.chara_num];
		this.table_pri = new int[this.chara_num];
		for( int i=0; i<chara_num; i++ ) {
			this.charactrData[i] = new CharactrData();
		}
		
		int wake = this.chara_num;
		
		float len = 322;
		
		int l_x = 35;
		int l_y = -644;
		
		int c_x = 360;
		int c_y = -762;
		
		// Spreads the characters over a half circle of radius 322, flattened vertically by 0.8:
		// angle 0 maps to x 35 and angle 180 to x 679. The angle steps by 180/chara_num; chara_num
		// is at least 1 here, as checked above.
		float kakudo = 180.0f / wake;
		for( int b_no=0; b_no<wake; b_no++ ) {
			float kakudo_temp = kakudo * b_no;
			
			// The fraction b_no/wake nudges each angle away from 90 degrees. Between 0.3 and 0.7
			// the shift is (distance from 0.5)*2*0.8*55 degrees. The other branches are reached
			// only at or below 0.3 or at or above 0.7, and use 15 instead of 55. Example with 4
			// characters: b_no 1 gives fraction 0.25, factor 0.4 and angle 45-6=39; b_no 2 gives
			// 0.5, no shift, angle 90; b_no 3 gives 141.
			float kakudo_hosei = (float)b_no / (float)wake;
			if( kakudo_hosei > 0.3 && kakudo_hosei < 0.5 ) {
				kakudo_hosei = (0.5f-kakudo_hosei)*2.0f;
				kakudo_hosei = kakudo_hosei * 0.8f;
				kakudo_temp = kakudo_temp - (kakudo_hosei*55);
			}
			else if( kakudo_hosei >= 0.5 && kakudo_hosei < 0.7 ) {
				kakudo_hosei = (kakudo_hosei-0.5f)*2.0f;
				kakudo_hosei = kakudo_hosei * 0.8f;
				kakudo_temp = kakudo_temp + (kakudo_hosei*55);
			}
			else if( kakudo_hosei < 0.48 ) {
				kakudo_hosei = (0.5f-kakudo_hosei)*2.0f;
				kakudo_hosei = kakudo_hosei * 0.8f;
				kakudo_temp = kakudo_temp - (kakudo_hosei*15);
			}
			else if( kakudo_hosei > 0.52 ) {
				kakudo_hosei = (kakudo_hosei-0.5f)*2.0f;
				kakudo_hosei = kakudo_hosei * 0.8f;
				kakudo_temp = kakudo_temp + (kakudo_hosei*15);
			}
			
			float cos = (float)Math.Cos( (Math.PI / 180) * (kakudo_temp) );
			float sin = (float)Math.Sin( (Math.PI / 180) * (kakudo_temp) );
			// Worked example with 4 characters, b_no 1 at 39 degrees (cos 0.777, sin 0.629): x =
			// -250.2+357 = 106.8, y = 162.0-644 = -482.0 (50 higher on 4S displays), and scale z =
			// (63-8.2)/100*1.176 = 0.645. Higher points on the arc get a smaller scale.
			this.table_pos[b_no].x = ( len * cos ) * -1.0f + ( l_x + len);
			if( AL_Screen.Is4SDisplay ) {
				this.table_pos[b_no].y = ( len * sin )*0.80f + l_y + 50.0f;
			}
			else {
				this.table_pos[b_no].y = ( len * sin )*0.80f + l_y;
			}
			this.table_pos[b_no].z = ((63.0f - ( 13.0f*sin ))/100.0f)*1.176f;
			// table_pri becomes the Z of each character sprite and rises toward the middle of the
			// arc; for 4 characters it is 10 (replaced by 7 below), 11, 13, 12.
			if( b_no < wake/2 ) {
				this.table_pri[b_no] = 10 + b_no;
			}
			else {
				this.table_pri[b_no] = 10 + wake/2 - (b_no-wake/2) + 1;
			}
		}
		
		// Slot 0 is replaced by a fixed front-centre spot with scale 1.176 and Z 7, the smallest Z
		// of all slots. The character whose pos_no is 0 is the selected one.
		this.table_pos[0].x = c_x;
		if( AL_Screen.Is4SDisplay ) {
			this.table_pos[0].y = this.table_pos[0].y = c_y+100;
		}
		else {
			this.table_pos[0].y = this.table_pos[0].y = c_y;
		}
		
		this.table_pos[0].z = 1.176f;
		this.table_pri[0] = 7;
		
		// 表示するキャラクターのキーを取得する
		// SceneManagerから値を取ってくる
		string chara_set_key = (string)AL_SceneManager.Instance.getNextSceneData("KEY_CHARACTER_SELECT_ROOM_CHARACTER_KEY");
		// The handed-over key is cleared after reading, so it applies to one load only.
		// button_mess2 and button_mess7 write it before leaving, so the same character is selected
		// on return.
		AL_SceneManager.Instance.setSceneData("KEY_CHARACTER_SELECT_ROOM_CHARACTER_KEY", null);
		
		// もし空だったら、アクティブからキャラクターキーをとる
		if( chara_set_key == null ) {
			string game_status_folder_path = "game.status/" + game_key + "/" + "header.json";
			Hashtable charastatus_json = AL_FileManager.Load_json_Selecter( game_status_folder_path );
			if( charastatus_json != null ) {
				if( charastatus_json.ContainsKey("active_character_key") ) {
					chara_set_key = (string)charastatus_json["active_character_key"];
				}
			}
		}
		
		// chara_no stays at its default 0 when no key matches, which puts the first listed
		// character in front.
		for( int i=0; i<chara_num; i++ ) {
			Hashtable ct = (Hashtable)chara_list[i];
			this.charactrData[i].chara_key = (string)ct["character_key"];
			// アクティブか保存してあったキャラだったらその人をポジション０にする
			if( chara_set_key != null && this.charactrData[i].chara_key == chara_set_key ) {
				this.chara_no = i;
				this.chara_no_b = i;
			}
		}
		
		for( int i=0; i<chara_num; i++ ) {
			// Slot numbers are rotated so the selected character gets slot 0. Example with 5
			// characters and chara_no 3: character 3 gets 0, character 4 gets 1, and character 0
			// gets 2.
			this.charactrData[i].pos_no = i - this.chara_no;
			if( this.charactrData[i].pos_no < 0 ) {
				this.charactrData[i].pos_no += this.chara_num;
			}
			string charastatus_folder_path = "character.status/" + game_key + "/" + charactrData[i].chara_key + "/" + "header.json";
			
			Hashtable charastatus_json = AL_FileManager.Load_json_Selecter( charastatus_folder_path );
			
			// When the status file is missing, first_flag keeps its default false and no banner is
			// loaded below.
			if( charastatus_json == null ) {
				GlobalDebugLog.Instance.error( " not found " + charastatus_json );
			}
			else {
				// A status of 0 sets first_flag, which Mode uses to choose between showing button
				// 7 and buttons 4 to 6; such characters also get no banner below.
				int charastatuse_ = (int)charastatus_json["status"];
				
				if( charastatuse_ == 0 ) {
					this.charactrData[i].first_flag = true;
				}
				else {
					this.charactrData[i].first_flag = false;
				}				
			}
			
			
			
			string chara_folder_path = "character/" + game_key + "/" + charactrData[i].chara_key + "/";
			// Characters start exactly at their target slot (pos is copied from pos_tar before the
			// image loads), so nothing eases in on the first frame.
			this.charactrData[i].pos_tar = this.table_pos[charactrData[i].pos_no];

			// 名前部分
			charactrData[i].obj_sprite_name = AL_RoomManager.loadSimpleSpriteDownloadPath( chara_folder_path + "select_name" );
			sprite = charactrData[i].obj_sprite_name.GetComponent<AL_UISprite>();
			sprite.setPos( 0, -720+AL_Screen.extra4SHeight );
			sprite.setPosZ( 5.0f );
			sprite.setAlpha( 0.0f );
			
			// 登録しておくよ
			m_multiScreenManager.setParent( charactrData[i].obj_sprite_name );
			
			
			// 表示
			this.charactrData[i].pos = this.charactrData[i].pos_tar;
			
			charactrData[i].obj_sprite_char = AL_RoomManager.loadSimpleSpriteDownloadPath( chara_folder_path + "select_image" );
			sprite = charactrData[i].obj_sprite_char.GetComponent<AL_UISprite>();
			sprite.setPos( this.charactrData[i].pos_tar.x, this.charactrData[i].pos_tar.y );
			sprite.setPosZ( (float)this.table_pri[charactrData[i].pos_no] );
			int anc_x = (int)sprite.getSize().x / 2;
			int anc_y = (int)sprite.getSize().y / 2;
			sprite.setAnchor( anc_x, -anc_y );
			
			sprite.setScale( this.table_pos[i].z );
			// 登録しておくよ
			m_multiScreenManager.setParent( charactrData[i].obj_sprite_char );
			
			// そのキャラ用のバナー
			charactrData[i].obj_sprite_back = AL_RoomManager.loadSimpleSpriteDownloadPath( chara_folder_path + "select_belt_bg" );
			if( charactrData[i].obj_sprite_back != null ) {
				sprite = charactrData[i].obj_sprite_back.GetComponent<AL_UISprite>();
				if( AL_Screen.Is4SDisplay ) {
					sprite.setPos( 0, -306 );
				}
				else {
					sprite.setPos( 0, -406 );
				}
				sprite.setPosZ( 10.0f );
				sprite.setAlpha( 0.0f );
				m_multiScreenManager.setParent( charactrData[i].obj_sprite_back );
			}
			
			// そのキャラ用のバナー
			charactrData[i].obj_sprite_back_name = AL_RoomManager.loadSimpleSpriteDownloadPath( chara_folder_path + "select_belt_text" );
			if( charactrData[i].obj_sprite_back_name != null ) {
				sprite = charactrData[i].obj_sprite_back_name.GetComponent<AL_UISprite>();
				if( AL_Screen.Is4SDisplay ) {
					sprite.setPos( 0, -306 );
				}
				else {
					sprite.setPos( 0, -406 );
				}
				sprite.setPosZ( 9.0f );
				sprite.setAlpha( 0.0f );
				m_multiScreenManager.setParent( charactrData[i].obj_sprite_back_name );
				
				// The belt text starts off screen at x 720 and 60 units above its target; Mode
				// slides it in once the character is fully shown.
				if( AL_Screen.Is4SDisplay ) {
					charactrData[i].pos_tar_name = new Vector3( 0, -306);
					charactrData[i].pos_name = new Vector3( 720, -246 );
				}
				else {
					charactrData[i].pos_tar_name = new Vector3( 0, -406);
					charactrData[i].pos_name = new Vector3( 720, -346 );
				}
				sprite.setPos( charactrData[i].pos_name.x, charactrData[i].pos_name.y );
				charactrData[i].obj_sprite_alpha = 0.0f;
			}
			
			
			// データ取得
			if( charastatus_json != null ) {
				int charastatuse_ = (int)charastatus_json["status"];
				
				// Banners are only loaded for characters whose status is not 0.
				if( charastatuse_ != 0 ) {
					string banner_json_path = "banner_list/" + game_key + "/" + charactrData[i].chara_key + "/header.json";
					Hashtable banner_json = AL_FileManager.Load_json( banner_json_path );
					if( banner_json != null ) {
						if( banner_json.ContainsKey("banners") ) {
							ArrayList banner_arr = (ArrayList)banner_json["banners"];
							
							ArrayList stock_no = new ArrayList();
							
							for( int j=0; j<banner_arr.Count; j++ ) {
								Hashtable data = (Hashtable)banner_arr[j];
								
								string time_s = (string)data["begin_date"];
								string time_e = (string)data["end_date"];
								// Missing begin or end dates are replaced by wide default bounds,
								// so such a banner passes the range check on its own dates.
								if( time_s == null ) {
									time_s = "19900101000000";
								}
								if( time_e == null ) {
									time_e = "21001231235959";
								}
								// チェックする
								if( AL_TimeUtil.RangeCheck( time_s, time_e ) ) {
									// この中にあったら大丈夫
									stock_no.Add( j );
								}
							}
							
							if( stock_no.Count > 0 ) {
								// 乱数でバナーを取得する
								int randomIndex = UnityEngine.Random.Range( 0, stock_no.Count );
								
								Hashtable data = (Hashtable)banner_arr[(int)stock_no[randomIndex]];
								// A new Hashtable holding the banner's entries is kept for
								// OnRelease, which reads its command.
								charactrData[i].hash_banner = new Hashtable( data );
								
								// バナー用の画像の取得
								if( data != null ) {
									string banner_image_json_name = (string)data["image_key"];
									
									string image_json_path = "image/" + banner_image_json_name;
									
									charactrData[i].obj_sprite_banner = AL_RoomManager.loadSimpleSpriteDownload( banner_image_json_name );
									if( charactrData[i].obj_sprite_banner != null ) {
										sprite = charactrData[i].obj_sprite_banner.GetComponent<AL_UISprite>();
										if( AL_Screen.Is4SDisplay ) {
											sprite.setPos( 0, -848 );
										}
										else {
											sprite.setPos( 0, -1048 );
										}
										sprite.setPosZ( 2.0f );
										sprite.setAlpha( 0.0f );
										sprite.setScale( 0.0001f );
										m_multiScreenManager.setParent( charactrData[i].obj_sprite_banner );
									}
									
									charactrData[i].obj_sprite_button = AL_RoomManager.addButtonComponentInChild( charactrData[i].obj_sprite_banner, this.gameObject, "OnClick" );
									// GameObjectに名前つけるのに使った
									charactrData[i].obj_sprite_button.name = "" + i;
									
									UIButtonMessage message = charactrData[i].obj_sprite_button.AddComponent<UIButtonMessage>();
									message.trigger = UIButtonMessage.Trigger.OnClick;
									message.target = this.gameObject;
									message.functionName = "OnRelease";
								}
							}
						}
					}
				}
			}			
			
			// One frame is yielded per character.
			yield return 0;
		}
		
		
		// エフェクト
		this.effect_create();
		yield return 0;
		
		Texture tex_button = (Texture)Resources.Load( "CharacterSelectRoom/button" );
		
		// Each of the 8 buttons gets two texture rects, passed to createButton as its two images,
		// plus a position and a message name.
		this.button_uv = new Rect[this.button_num][];
		this.button_pos = new Vector3[this.button_num];
		this.button_mess = new string[this.button_num];
		this.obj_button = new GameObject[this.button_uv.Length];
		for( int i=0; i<this.button_num; i++ ) {
			this.button_uv[i] = new Rect[2];
		}
		this.button_uv[0][0] = new Rect( 419, 172, 180, 114 );
		this.button_uv[0][1] = new Rect( 419, 287, 180, 114 );
		this.button_uv[1][0] = new Rect( 0, 172, 418, 113 );
		this.button_uv[1][1] = new Rect( 0, 286, 418, 113 );
		this.button_uv[2][0] = new Rect( 810, 0, 67, 72 );
		this.button_uv[2][1] = new Rect( 810, 73, 67, 72 );
		this.button_uv[3][0] = new Rect( 878, 0, 67, 72 );
		this.button_uv[3][1] = new Rect( 878, 73, 67, 72 );
		this.button_uv[4][0] = new Rect( 0,   0, 269, 85 );
		this.button_uv[4][1] = new Rect( 0,  86, 269, 85 );
		this.button_uv[5][0] = new Rect( 270,   0, 269, 85 );
		this.button_uv[5][1] = new Rect( 270,  86, 269, 85 );
		this.button_uv[6][0] = new Rect( 540,   0, 269, 85 );
		this.button_uv[6][1] = new Rect( 540,  86, 269, 85 );
		this.button_uv[7][0] = new Rect( 600,   180, 246, 222 );
		this.button_uv[7][1] = new Rect( 600,   410, 246, 222 );
		this.button_pos[0] = new Vector3( 540,-84, 0 );
		this.button_pos[1] = new Vector3(  0,-914 + AL_Screen.extra4SHeight, 0 );
		this.button_pos[2] = new Vector3( 37,-615 + AL_Screen.extra4SHeight, 0 );
		this.button_pos[3] = new Vector3( 626,-615 + AL_Screen.extra4SHeight, 0 );
		this.button_pos[4] = new Vector3( 435,-750 + AL_Screen.extra4SHeight, 0 );
		this.button_pos[5] = new Vector3( 435,-850 + AL_Screen.extra4SHeight, 0 );
		this.button_pos[6] = new Vector3( 435,-950 + AL_Screen.extra4SHeight, 0 );
		
		this.button_pos[7] = new Vector3( 447,-775 + AL_Screen.extra4SHeight, 0 );
		
		// Hidden buttons are moved to this point, far outside the screen.
		this.button_pos_other = new Vector3( -5000, 500, 0 );
		// Each message string matches one of the button_messN methods below and is passed to
		// createButton together with this.gameObject. Within this class, button_mess5 is also
		// called from button_mess8.
		this.button_mess[0] = "button_mess1";
		this.button_mess[1] = "button_mess2";
		this.button_mess[2] = "button_mess3";
		this.button_mess[3] = "button_mess4";
		this.button_mess[4] = "button_mess5";
		this.button_mess[5] = "button_mess6";
		this.button_mess[6] = "button_mess7";
		this.button_mess[7] = "button_mess8";
		for( int i=0; i<this.button_num; i++ ) {
			this.obj_button[i] = new GameObject();
			this.obj_button[i] = AL_RoomManager.createButton( tex_button, this.button_uv[i][0], this.button_uv[i][1], this.gameObject, this.button_mess[i] );
						this.obj_button[i].transform.localPosition = this.button_pos[i];
			m_multiScreenManager.setParent( obj_button[i] );
		}
		
		yield return 0;
		
		// NEWバッジ
		GameObject badgeObj = new GameObject( "badge" );
		// The badge is a child of button 6, so it moves with that button; Mode sets the badge's
		// alpha to match the button's.
		badgeObj.transform.parent = obj_button[6].transform;
		badgeObj.transform.localPosition = new Vector3( 238, 17, -10 );
		badgeObj.transform.localScale = new Vector3( 1, 1, 1 );
		m_newBadge = badgeObj.AddComponent<AL_Badge>();
		m_newBadge.number = 0;
		m_newBadge.badgeColor = AL_Badge.Color.Blue;
		
		// Counts new stills plus voices once per character; Mode copies the entry for chara_no
		// into the badge after each change.
		m_newBadgeCntArray = new int[chara_num];
		for (int i=0; i<chara_num; ++i) {
			string characterKey = charactrData[i].chara_key;
			int stillCnt = AL_BadgeCalcManager.getNewStillCount(characterKey);
			int voiceCnt = AL_BadgeCalcManager.getNewVoiceCount(characterKey);
			m_newBadgeCntArray[i] = stillCnt + voiceCnt;
		}
		m_newBadge.number = m_newBadgeCntArray[chara_no];
		
		// 画面へSet
		AL_SceneManager.Instance.open();
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		
		// Only from this point does Mode handle input and animation.
		this.step = STEP.read;
	}
	
	
	/* event ---- */
	private GameObject createHeader()
	{
		GameObject movieObj = new GameObject( "menuHeader" );
		menuHeader = movieObj.AddComponent<AL_MenuHeader>();
		movieObj.transform.localScale = new Vector3( 1, 1, 1 );
		movieObj.transform.localPosition = new Vector3( 0, 0, -200.0f );
		
		// The left button is disabled, though its press handler is still set to
		// pressedHeaderBackButton.
		menuHeader.enableLeftButton = false;
		menuHeader.onLeftButtonPressed = this.pressedHeaderBackButton;
		
		m_multiScreenManager.setParent(movieObj);
		
		return movieObj;
	}
	private void OnPress( GameObject obj )
	{
	}
	private void OnRelease( GameObject obj )
	{
		// Wired by UIButtonMessage on a banner button. The name set in load_data gives the
		// character index, and a banner with a missing or empty command does nothing.
		int n = int.Parse( obj.name );
		Hashtable hash = this.charactrData[n].hash_banner;
		
		if( hash["command"] != null ) {
			string command = (string)hash["command"];
			if( command.Length > 0 ) {
				// container
				AL_webapi_Command.Instance.setCommand( command );
				AL_webapi_Command.Instance.CommandAction();
			}
		}
	}
	
	/** header back button event. */
	public void pressedHeaderBackButton()
	{
		AL_SceneManager.Instance.nextScene("Scene_Root");
	}
	
	private void button_mess1() {
		AL_SoundManager.Instance.playOK();
		
		// container
		AL_webapi_Command.Instance.setCommand( "playScenario(prologeScenario.B." + game_key + ")" );
		AL_webapi_Command.Instance.CommandAction();
		
	}
	private void button_mess2() {
		// button_mess2 checks block_move but does not set it. It starts the button fade and stores
		// the current character and game key, which Start and load_data read back when this scene
		// loads again.
		if( this.block_move ) {
			return;
		}
		this.button_alphe_f = true;
		
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData( "KEY_CHARACTER_SELECT_ROOM_CHARACTER_KEY", this.charactrData[this.chara_no].chara_key);
		AL_SceneManager.Instance.setSceneData( "KEY_CHARACTER_SELECT_ROOM_GAME_KEY", game_key );
		AL_SceneManager.Instance.nextScene("CharacterProfileRoom");
		
	}
	private void button_mess3() {
		// 右にキャラ動く
		this.character_move( -1 );
	}
	private void button_mess4() {
		// 左にキャラ動く
		this.character_move( 1 );
	}
	/// <summary>
	/// Rotates every character's slot by plus; callers pass only -1 or 1, and moving past either
	/// end wraps to the other end. The character landing in slot 0 becomes chara_no, and the old
	/// one is kept in chara_no_b for the button fade in Mode. The sound plays even when block_move
	/// stops the change. Example with 4 characters and plus 1: slots 0,1,2,3 become 1,2,3,0, so the
	/// character that was in slot 3 is selected.
	/// </summary>
	private void character_move( int plus ) {
		AL_SoundManager.Instance.playOK();
		// もし停止中にキャラクター変えると画面表示おかしい
		if( this.block_move ) {
			return;
		}
		this.button_alphe_f = true;
		for( int i=0; i<chara_num; i++ ) {
			this.charactrData[i].pos_no += plus;
			if( this.charactrData[i].pos_no >= chara_num ) this.charactrData[i].pos_no = 0;
			if( this.charactrData[i].pos_no < 0 ) this.charactrData[i].pos_no = chara_num-1;
			if( this.charactrData[i].pos_no == 0 ) {
				this.chara_no_b = this.chara_no;
				this.chara_no = i;
			}
			// Only targets and Z change here; Mode eases positions and scales toward the new slot
			// over the following frames, and the belt text is reset off screen so it slides in
			// again.
			this.charactrData[i].pos_tar = this.table_pos[charactrData[i].pos_no];
			AL_UISprite tSpriteComp = this.charactrData[i].obj_sprite_char.GetComponent<AL_UISprite>();
			tSpriteComp.setPosZ( (float)this.table_pri[charactrData[i].pos_no] );
			if( this.charactrData[i].obj_sprite_back_name != null ) {
				tSpriteComp = this.charactrData[i].obj_sprite_back_name.GetComponent<AL_UISprite>();
				if( AL_Screen.Is4SDisplay ) {
					this.charactrData[i].pos_name = new Vector3( 720, -246 );
				}
				else {
					this.charactrData[i].pos_name = new Vector3( 720, -346 );
				}
				tSpriteComp.setPos( this.charactrData[i].pos_name.x, this.charactrData[i].pos_name.y );
			}
		}
	}
	private void button_mess5() {
		// かれルーム
		if( this.block_move ) {
			return;
		}

		// block_move is set before leaving, so later taps and swipes in this scene are ignored
		// while the next scene loads.
		this.block_move = true;
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", AL_KareRoomTabMenu.TAB_TYPE.SCENARIO);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY", game_key);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY", charactrData[chara_no].chara_key);
		AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
		
	}
	private void button_mess6() {
		// かれルーム
		if( this.block_move ) {
			return;
		}
		this.block_move = true;
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_MODE", AL_KareRoomTabMenu.TAB_TYPE.DETO);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY", game_key);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY", charactrData[chara_no].chara_key);
		AL_SceneManager.Instance.nextScene("Scene_KareRoomMain");
		
	}
	private void button_mess7() {
		// かれルーム
		if( this.block_move ) {
			return;
		}
		this.block_move = true;
		AL_SoundManager.Instance.playOK();
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_GAME_KEY", game_key);
		AL_SceneManager.Instance.setSceneData("KEY_KARE_ROOM_CHARACTER_KEY", charactrData[chara_no].chara_key);
		// Unlike the other room buttons, this one also stores the character-select keys, so this
		// scene reopens on the same character.
		AL_SceneManager.Instance.setSceneData("KEY_CHARACTER_SELECT_ROOM_CHARACTER_KEY", charactrData[chara_no].chara_key);
		AL_SceneManager.Instance.setSceneData("KEY_CHARACTER_SELECT_ROOM_GAME_KEY", game_key);
		AL_SceneManager.Instance.nextScene("Scene_KareRoomAlbum");
	}
	/// <summary>
	/// Button 7 is shown only for characters with first_flag; it runs the same scenario-tab
	/// transition as button 4.
	/// </summary>
	private void button_mess8() {
		// かれルーム
		this.button_mess5();
	}
	
	#region loadなど
	/// <summary>
	/// Loads header.json from the given folder, logs an error when it is missing, and returns null
	/// in that case.
	/// </summary>
	private Hashtable getCharacterData( string chara_folder_path ) {
		Hashtable hash = AL_FileManager.Load_json( chara_folder_path + "header.json" );
		if( hash == null ) {
			GlobalDebugLog.Instance.error( " CharacterData nothing : null ", true );
		}
		
		return hash;
	}
	private Hashtable getCharacterImageData( string chara_folder_path ) {
		Hashtable hash = AL_FileManager.Load_json( chara_folder_path + "select_image.json" );
		if( hash == null ) {
			GlobalDebugLog.Instance.error( " CharacterImageData nothing : null ", true );
		}
		
		return hash;
	}
	#endregion
	
	/* instance variable----- */
	private const float speed_plus = 1.6f;
	
	/// <summary>
	/// Number of characters, set once by load_data.
	/// </summary>
	private int chara_num;
	/// <summary>
	/// Index into charactrData of the character in slot 0; chara_no_b holds the one selected before
	/// the last move.
	/// </summary>
	private int chara_no;
	private int chara_no_b;
	
	public GameObject obj_sprite_head;
	public GameObject obj_sprite_bg;
	public GameObject[] obj_sprite_effect;
	public GameObject[] obj_sprite_effect_oya;
	
	private CharactrData[] charactrData;
	/// <summary>
	/// Shared alpha of the changeable buttons, ramped by button_alphe_speed in Mode; button_alphe_f
	/// set to true means it is fading out.
	/// </summary>
	private float button_alphe;
	private bool button_alphe_f = false;
	private GameObject[] obj_button;
	/// <summary>
	/// Set by the room buttons before a scene change; blocks further moves and room buttons.
	/// </summary>
	private bool block_move = false;
	
	/// <summary>
	/// Easing divisors: the selected character covers 1/6 of its remaining distance per frame, the
	/// others 1/3.
	/// </summary>
	private int character_move_speed_a = 6;
	private int character_move_speed_b = 3;
	/// <summary>
	/// Sizes all button arrays; load_data and Mode index buttons 0 to 7.
	/// </summary>
	private int button_num = 8;

	private Rect[][] button_uv;
	private Vector3[] button_pos;
	private Vector3 button_pos_other;
	private string[] button_mess;
	private float button_alphe_speed = 0.12f;
	private string game_key = string.Empty;
	/// <summary>
	/// Per-character state. pos holds x, y and the scale in z, and pos_tar is the table_pos entry
	/// for pos_no. pos_name and pos_tar_name drive the sliding belt text. obj_sprite_alpha is the
	/// fade level shared by the name, belt and banner sprites.
	/// </summary>
	private class CharactrData {
		public string chara_key;
		public Hashtable jsondata;
		public Hashtable jsonimagedata;
		public GameObject obj_sprite_char;
		public GameObject obj_sprite_name;
		public GameObject obj_sprite_back;
		public GameObject obj_sprite_back_name;
		public GameObject obj_sprite_banner;
		public Hashtable hash_banner;
		public GameObject obj_sprite_button;
		public float obj_sprite_alpha;
		public int pos_no;
		public Vector3 pos;
		public Vector3 pos_move;
		public Vector3 pos_tar;
		public Vector3 pos_name;
		public Vector3 pos_tar_name;
		public bool first_flag = false;
	}
	private Vector3[] table_pos;
	private int[] table_pri;
	
	// エフェクト
	private enum SHAPE_TYPE {
		KIRAKIRA_A_A = 0,
		KIRAKIRA_A_B = 1,
		KIRAKIRA_B_A = 2,
		KIRAKIRA_B_B = 3,
		KIRAKIRA_C_A = 4,
		KIRAKIRA_C_B = 5,
		HALATION_A_A = 6,
		HALATION_A_B = 7,
		HALATION_B_A = 8,
		HALATION_B_B = 9,
		HALATION_C_A = 10,
		HALATION_C_B = 11,
	}
	/// <summary>
	/// Per-effect animation state: time_start is the remaining delay in frames, type_move and
	/// type_alpha pick rows in table_move and table_alpha, and the time and count fields hold each
	/// row's frame clock and current keyframe index.
	/// </summary>
	private class EffectData {
		public SHAPE_TYPE shape;
		public int time_start;
		public int type_move;
		public int type_alpha;
		public int time_move;
		public int time_alpha;
		
		public int count_move;
		public int count_alpha;
		
		public float now_scale;
		public float now_alpha;
	}
	private EffectData[] effect_data;
	/// <summary>
	/// Texture rects indexed by SHAPE_TYPE value; the A, B and C variants of each family reuse the
	/// same two rects.
	/// </summary>
	private Rect[] effect_rect = new Rect[12]{
		new Rect( 0, 0, 242, 691 ),
		new Rect( 243, 0, 366, 883 ),
		new Rect( 0, 0, 242, 691 ),
		new Rect( 243, 0, 366, 883 ),
		new Rect( 0, 0, 242, 691 ),
		new Rect( 243, 0, 366, 883 ),
		new Rect( 610, 0, 186, 410 ),
		new Rect( 797, 0, 216, 441 ),
		new Rect( 610, 0, 186, 410 ),
		new Rect( 797, 0, 216, 441 ),
		new Rect( 610, 0, 186, 410 ),
		new Rect( 797, 0, 216, 441 )
		};
	/// <summary>
	/// Alpha keyframes per SHAPE_TYPE value as (frame, alpha); each row's last frame matches the
	/// last frame of the same row in table_move.
	/// </summary>
	private Vector2[][] table_alpha = new Vector2[][]{
		new Vector2[4]{
			new Vector2( 0, 0.0f ),
			new Vector2( 16, 0.3f ),
			new Vector2( 32, 0.2f ),
			new Vector2( 64, 0.0f )
		},
		new Vector2[10]{
			new Vector2( 0, 0.0f ),
			new Vector2( 8, 0.0f ),
			new Vector2( 9.6f, 0.1f ),
			new Vector2( 11.2f, 1.0f ),
			new Vector2( 14.400001f, 0.4f ),
			new Vector2( 19.2f, 0.4f ),
			new Vector2( 20.800001f, 0.8f ),
			new Vector2( 28.800001f, 0.04f ),
			new Vector2( 30.4f, 0.0f ),
			new Vector2( 48.0f, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 16, 0.3f ),
			new Vector2( 32, 0.2f ),
			new Vector2( 96, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 9.6f, 1.0f ),
			new Vector2( 12.8f, 0.4f ),
			new Vector2( 14.400001f, 0.4f ),
			new Vector2( 19.2f, 0.8f ),
			new Vector2( 20.800001f, 0.34f ),
			new Vector2( 28.800001f, 0.1f ),
			new Vector2( 83.200005f, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 16, 0.3f ),
			new Vector2( 32, 0.2f ),
			new Vector2( 121.6f, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 8, 0.0f ),
			new Vector2( 9.6f, 0.1f ),
			new Vector2( 11.2f, 1.0f ),
			new Vector2( 14.400001f, 0.4f ),
			new Vector2( 19.2f, 0.4f ),
			new Vector2( 20.800001f, 0.8f ),
			new Vector2( 28.800001f, 0.04f ),
			new Vector2( 30.4f, 0.0f ),
			new Vector2( 40.0f, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 16, 1.0f ),
			new Vector2( 25, 1.0f ),
			new Vector2( 42, 0.4f ),
			new Vector2( 62, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 13, 1.0f ),
			new Vector2( 22, 0.9f ),
			new Vector2( 30, 0.7f ),
			new Vector2( 38, 0.3f ),
			new Vector2( 52, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 16, 1.0f ),
			new Vector2( 25, 1.0f ),
			new Vector2( 42, 0.5f ),
			new Vector2( 62, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.0f ),
			new Vector2( 13, 1.0f ),
			new Vector2( 22, 0.9f ),
			new Vector2( 30, 0.7f ),
			new Vector2( 38, 0.4f ),
			new Vector2( 52, 0.0f )
		},
		new Vector2[]{
			new Vector2( 0, 0.04f ),
			new Vector2( 12, 1.0f ),
			new Vector2( 23, 0.6f ),
			new Vector2( 43, 1.0f ),
			new Vector2( 66, 0.0f ),
			new Vector2( 67, 1.0f ),
			new Vector2( 76, 0.04f )
		},
		new Vector2[]{
			new Vector2( 0, 0.04f ),
			new Vector2( 12, 1.0f ),
			new Vector2( 23, 0.8f ),
			new Vector2( 25, 0.0f )
		},
	};
	/// <summary>
	/// Move keyframes per SHAPE_TYPE value as (frame, x offset, y offset), added to the pair's base
	/// in table_postion; the y offset is negated when applied.
	/// </summary>
	private Vector3[][] table_move = {
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 64, 10, -10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 48, 10, -10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 40, 0, 0 ),
			new Vector3( 96, 4, -5 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 83.200005f, 0, 0 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 121.6f, 10, -10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 40, 10, -10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 16, 2, 2 ),
			new Vector3( 25, 8, 8 ),
			new Vector3( 42, 10, 10 ),
			new Vector3( 62, 10, 10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 13, 2, 2 ),
			new Vector3( 22, 5, 5 ),
			new Vector3( 30, 8, 8 ),
			new Vector3( 38, 10, 10 ),
			new Vector3( 52, 10, 10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 16, 2, 2 ),
			new Vector3( 25, 8, 8 ),
			new Vector3( 42, 10, 10 ),
			new Vector3( 62, 10, 10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 13, 2, 2 ),
			new Vector3( 22, 5, 5 ),
			new Vector3( 30, 8, 8 ),
			new Vector3( 38, 10, 10 ),
			new Vector3( 52, 10, 10 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 12 ),
			new Vector3( 76, 12, 0 )
		},
		new Vector3[]{
			new Vector3( 0, 0, 0 ),
			new Vector3( 25, 12, 0 )
		},
	};

	/// <summary>
	/// Base positions for the 12 effect pairs, with y counted downward.
	/// </summary>
	private Vector2[] table_postion = new Vector2[]{
		new Vector2( 370, 90 ),
		new Vector2( 560, 270 ),
		new Vector2( 630, 630 ),
		new Vector2(  40, 620 ),
		new Vector2(  70, 350 ),
		new Vector2( 540, 140 ),
		new Vector2( 620, 450 ),
		new Vector2( 160, 450 ),
		new Vector2(  90, 150 ),
		new Vector2( 570, 210 ),
		new Vector2( 630, 450 ),
		new Vector2(  30, 330 )
	};

	/// <summary>
	/// 24 effects in pairs; each pair shares the index i/2 into table_stime, table_scale, table_rot
	/// and table_postion.
	/// </summary>
	private SHAPE_TYPE[] shape_type = {
		SHAPE_TYPE.KIRAKIRA_A_A,
		SHAPE_TYPE.KIRAKIRA_A_B,
		SHAPE_TYPE.KIRAKIRA_A_A,
		SHAPE_TYPE.KIRAKIRA_A_B,
		SHAPE_TYPE.KIRAKIRA_A_A,
		SHAPE_TYPE.KIRAKIRA_A_B,
		SHAPE_TYPE.KIRAKIRA_C_A,
		SHAPE_TYPE.KIRAKIRA_C_B,
		SHAPE_TYPE.KIRAKIRA_A_A,
		SHAPE_TYPE.KIRAKIRA_A_B,
		SHAPE_TYPE.KIRAKIRA_B_A,
		SHAPE_TYPE.KIRAKIRA_B_B,
		
		SHAPE_TYPE.HALATION_A_A,
		SHAPE_TYPE.HALATION_A_B,
		SHAPE_TYPE.HALATION_A_A,
		SHAPE_TYPE.HALATION_A_B,
		SHAPE_TYPE.HALATION_A_A,
		SHAPE_TYPE.HALATION_A_B,
		SHAPE_TYPE.HALATION_A_A,
		SHAPE_TYPE.HALATION_A_B,
		SHAPE_TYPE.HALATION_C_A,
		SHAPE_TYPE.HALATION_C_B,
		SHAPE_TYPE.HALATION_B_A,
		SHAPE_TYPE.HALATION_B_B
	};
	/// <summary>
	/// Start delay in frames for each effect pair.
	/// </summary>
	private int[] table_stime = {
		7,
		6,
		3,
		8,
		1,
		6,
		5,
		9,
		2,
		4,
		7,
		6
	};
	private float[] table_scale = {
		0.5f,
		0.5f,
		0.7f,
		0.6f,
		0.5f,
		0.6f,
		0.6f,
		0.5f,
		1.6f,
		1.0f,
		0.6f,
		1.0f
	};
	/// <summary>
	/// Rotation in degrees about Z for each effect pair.
	/// </summary>
	private float[] table_rot = {
		0.0f,
		180.0f,
		0.0f,
		90.0f,
		180.0f,
		90.0f,
		0.0f,
		180.0f,
		180.0f,
		0.0f,
		0.0f,
		180.0f
	};
	/// <summary>
	/// Only read does per-frame work in Mode.
	/// </summary>
	public enum STEP {
		read_screen = 0,
		read_screenWait = 1,
		read = 2,
		read_close = 3,
		regst_screen = 4
	}
	private STEP step;
	
	// マルチスクリーンのマネージャ
	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();
	
	/// <summary>
	/// x of the swipe anchor; frast_push is true while a touch is being tracked.
	/// </summary>
	private float pos_x;
	private float pos_y;
	private bool frast_push = false;

	private AL_6Tab m_6TabComp;	// 6タブ
	
	private int m_pushno = 0;
	
	private AL_Badge m_newBadge;	// NEWバッジ
	
	/// <summary>
	/// New still and voice counts per character index, the same length as charactrData.
	/// </summary>
	private int[] m_newBadgeCntArray;
	
	private AL_MenuHeader menuHeader = null;
}
