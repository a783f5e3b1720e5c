/*
 * Holds app-wide constants and a few derived values. These include preference keys for volume and
 * text speed, names of server configuration keys, the content package types, the game title and
 * currency name, store download links and tracking identifiers. GAME_KEY and the virtual display
 * size are read-only properties; the display size forwards to AL_Screen on every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AL_Global {

	public const string VOLUME_SAVE_KEY_FIRST_FLG	   = "FIRST_FLG";
	public const string VOLUME_SAVE_KEY_SE_VOLUME	   = "SE_VOLUME";
	public const string VOLUME_SAVE_KEY_VOICE_VOLUME   = "VOICE_VOLUME";
	public const string VOLUME_SAVE_KEY_BGM_VOLUME	   = "BGM_VOLUME";
	public const string VOLUME_SAVE_KEY_VIBE_FLG	   = "VIBE_FLG";
	
	public const string TEXT_SPEED_SAVE_KEY_FIRST_FLG  = "TEXT_FIRST_FLG";
	public const string TEXT_SPEED_SAVE_KEY_TEXT_SPEED = "TEXT_SPEED";
	
	//***********************
	//  アプリケーション情報
	//***********************
	public const string APP_SERVER_WEB_URL	 = "APP_SERVER_WEB_URL";
	public const string APP_SERVER_API_URL	 = "APP_SERVER_API_URL";
	
	/// <summary>
	/// Of these names, update_game_key lists the production, DEV and TEST web keys; STAGING is not
	/// listed there and goes to default.
	/// </summary>
	public const string APP_SERVER_WEB_PP	 = "APP_SERVER_WEB_PP";
	public const string APP_SERVER_WEB_PP_DEV = "APP_SERVER_WEB_DEV";
	public const string APP_SERVER_WEB_PP_TEST = "APP_SERVER_WEB_TEST";
	public const string APP_SERVER_WEB_PP_STAGING = "APP_SERVER_WEB_STAGING";
	
	public const string APP_SERVER_API_PP	 = "APP_SERVER_API_PP";
	public const string APP_SERVER_API_PP_DEV = "APP_SERVER_API_PP_DEV";
	public const string APP_SERVER_API_PP_TEST = "APP_SERVER_API_PP_TEST";
	public const string APP_SERVER_API_PP_STAGING = "APP_SERVER_API_STAGING";
	
	/// <summary>
	/// Member order sets the numbers, so inserting a member shifts every later value.
	/// </summary>
	public enum PackageType
	{
		game,
		game_detail,
		movie,
		movietexture,
		character,
		characterStory,
		quest,
		quest_banner,
		room_background,
		room_live2d,
		room_communication,
		rendezvous,
		album_voice_list,
		album_still_list,
		album_voice,
		album_still,
		scenario,
		shop,
		collection,
		scenario_script,
		image,		
		figure,
		sound,
		effect,
		live2d_model,
		live2d_pose,
		live2d_motion,
		item,
		capsule,
		tips,
		information,
		
		animetion,
        startAvatar,
	}
	
	//***********************
	//  ムービー情報
	//***********************
	public const Boolean	MOVIE_ENABLE			= true;
	
	//***********************
	//  ゲーム情報
	//***********************
	
	public const string	GAME_TITLE				 	= "プリズンプリンス";
	public const string CURRENCY_TYPE_NAME			= "マニー";
	
	/// <summary>
	/// Only update_game_key writes this, and every branch there, including default, assigns the
	/// same key, so GAME_KEY keeps this value.
	/// </summary>
	static string s_game_key = "GAM_PP";
	public static string GAME_KEY 
	{
		get{
			return s_game_key;
		}
	}
	
	/// <summary>
	/// Read from AL_Screen on every access, not stored.
	/// </summary>
	public static int VIRTUAL_DISPLAY_X	{ get { return AL_Screen.vScreenWidth; } }
	public static int VIRTUAL_DISPLAY_Y	{ get { return AL_Screen.vScreenHeight; } }
	
	
	
	public static void update_game_key( string server_web_name )
	{
		switch ( server_web_name ) {
		case APP_SERVER_WEB_PP:
		case APP_SERVER_WEB_PP_DEV:
		case APP_SERVER_WEB_PP_TEST: 
		default:
			s_game_key = "GAM_PP";
			break;
		}
	}
	
	public const string app_name			= "com.example.pripri";
	public const int apple_id			 	= 0;
	
	/// <summary>
	/// Assembled from apple_id and fixed query parameters on each read.
	/// </summary>
	public static string APP_DOWNLOAD_URL_iOS {get {
			string url = "https://itunes.apple.com/jp/app" + 
				"/id" + apple_id.ToString() + "?" + "l=ja&ls=1&mt=8";
			return url;
		}
	}
    public static string APP_DOWNLOAD_URL_ANDROID {
        get {
            string url = "https://play.google.com/store/apps/details?id=" + app_name + "&hl=ja";
            return url;
        }
    }
	/// <summary>
	/// Returns the Android store link regardless of platform.
	/// </summary>
	public static string APP_DOWNLOAD_URL {get {
			string download_url = string.Empty;
				download_url = APP_DOWNLOAD_URL_ANDROID;					
			return download_url;
		}
	}


    public const string OFFCIAL_SITE_URL = "http://official-site.example/";

    public const int PARTY_TRACK_ID_iOS = 0;
    public const string PARTY_TRACK_KEY_iOS = "YOUR_PARTY_TRACK_KEY_IOS";
    public const int PARTY_TRACK_ID_ANDROID = 0;
    public const string PARTY_TRACK_KEY_ANDROID = "YOUR_PARTY_TRACK_KEY_ANDROID";

    public const int PARTY_TRACK_FINISH_TUTORIAL_ID_iOS = 12410;
    public const int PARTY_TRACK_FINISH_TUTORIAL_ID_ANDROID = 12404;

		//***********************
		//   その他の定数情報
		//***********************
	
		private static Dictionary< string, int > bt;
		
}
