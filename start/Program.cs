// The start: the host's part of the game. It sets the settings, registers the scenes and prefabs
// (Scenes.cs), loads the first scene and runs the frames, driven by input lines (README).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = "http://127.0.0.1:18080/", data = "data", scene = "Scene_StartRoomStart";
		List<string> sceneData = new List<string>();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
			case "--server": server = args[i + 1]; break;
			case "--data": data = args[i + 1]; break;
			case "--scene": scene = args[i + 1]; break;
			// Data a scene reads from the one before it (AL_SceneManager scene data), e.g. KEY_WEBVIEWROOM_TYPE=KEY_WEBVIEWROOM_TYPE_MYPAGE.
			case "--scene-data": sceneData.Add(args[i + 1]); break;
			default: Console.Error.WriteLine("usage: start [--server URL] [--data FOLDER] [--scene NAME] [--scene-data KEY=VALUE]..."); return 2;
			}
		}
		Setup(Root(), data, server);
		Load(scene, sceneData);
		Runner runner = new Runner();
		string line;
		while ((line = Console.ReadLine()) != null && runner.Run(line)) {
		}
		return runner.Failed ? 1 : 0;
	}

	/// <summary>Loads the scene with the data the scene before it would hand it (KEY=VALUE pairs).</summary>
	public static void Load(string scene, IEnumerable<string> sceneData)
	{
		foreach (string pair in sceneData) {
			int eq = pair.IndexOf('=');
			AL_SceneManager.Instance.setSceneData(pair.Substring(0, eq), pair.Substring(eq + 1));
		}
		Application.LoadLevel(scene);
	}

	/// <summary>The checkout's root: the first folder holding Resources/ above the working folder or the program.</summary>
	public static string Root()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }) {
			for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir)) {
				if (Directory.Exists(Path.Combine(dir, "Resources"))) return dir;
			}
		}
		return Directory.GetCurrentDirectory();
	}

	/// <summary>Points the engine at the game's folders and the game at its server.</summary>
	public static void Setup(string root, string data, string server)
	{
		Directory.CreateDirectory(data);
		Host.ResourcesFolder = Path.Combine(root, "Resources");
		Host.StreamingAssetsFolder = Path.Combine(root, "StreamingAssets");
		Host.DataFolder = Path.GetFullPath(data);
		AL_webapi_url.url_api = server;
		AL_webapi_url.url_web = server;
		// Each server the code names (web and API: production, dev, test, staging) is asked at this one.
		AL_webapi_URLSetting named = new AL_webapi_URLSetting_GAM_PP();
		foreach (AL_webapi_URLSetting.URL_TYPE type in new[] { named.WEB, named.API })
			foreach (string url in new[] { type.URL, type.DEV_URL, type.TEST_URL, type.STAGING_URL }) Host.Servers[url] = server;
		Scenes.Register();
	}
}
