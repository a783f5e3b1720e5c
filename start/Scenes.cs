// The start's scene table: what each of the game's Unity scene files holds (the UI root and the
// object with the scene's room manager), and the prefabs the code loads by path.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>Scene name -> the class of its room manager; a scene may also be started by its class name.</summary>
	public static readonly Dictionary<string, string> Table = new Dictionary<string, string> {
		{ "Scene_Root", "ButtonGui" },
		{ "Scene_StartRoomStart", "AL_RoomManager_StartRoomStart" },
		{ "Scene_StartRoomMain", "AL_RoomManager_StartRoomMain" },
		{ "Scene_StartRoomMovie", "AL_RoomManager_StartRoomMovie" },
		{ "Scene_StartRoomTitle", "AL_RoomManager_StartRoomTitle" },
		{ "Scene_StartRoomCheckRevision", "AL_RoomManager_StartRoomCheckRevision" },
		{ "Scene_StartRoomTutorial", "AL_RoomManager_StartRoomTutorial" },
		{ "Scene_StartRoomName", "AL_RoomManager_StartRoomName" },
		{ "Scene_StartRoomTest", "AL_RoomManager_StartRoomTest" },
		{ "Scene_AdventureMain", "AL_RoomManager_AdventureMain" },
		{ "Scene_WebViewRoom", "AL_RoomManager_WebViewRoom" },
		{ "Scene_MyRoomMain", "AL_RoomManager_MyRoomMain" },
		{ "Scene_MyRoomClosetTop", "AL_RoomManager_ClosetTop" },
		{ "Scene_MyRoomClosetCategory", "AL_RoomManager_ClosetCategory" },
		{ "Scene_MyRoomClosetDetail", "AL_RoomManager_ClosetDetail" },
		{ "Scene_MyRoomItemTop", "AL_RoomManager_ItemTop" },
		{ "Scene_MyRoomItemDetail", "AL_RoomManager_ItemDetail" },
		{ "Scene_MyRoomCollectionTop", "AL_RoomManage_CollectionTop" },
		{ "Scene_MyRoomCollectionDetail", "AL_RoomManager_CollectionDetail" },
		{ "Scene_MyRoomMailTop", "AL_RoomManager_MailTop" },
		{ "Scene_ShopRoomTop", "AL_RoomManager_ShopRoomTop" },
		{ "Scene_ShopRoomAvatarDetail", "AL_RoomManager_ShopAvatarDetail" },
		{ "Scene_ShopRoomItemDetail", "AL_RoomManager_ShopItemDetail" },
		{ "Scene_ItemGet", "AL_RoomManager_ItemGetMain" },
		{ "CharacterSelectRoom", "AL_RoomManager_CharacterSelectRoom" },
		{ "CharacterProfileRoom", "AL_RoomManager_CharacterProfileRoom" },
		{ "Scene_KareRoomMain", "AL_RoomManager_KareRoomMain" },
		{ "Scene_KareRoomPresent", "AL_RoomManager_KareRoomPresent" },
		{ "Scene_KareRoomPresentDetail", "AL_RoomManager_KareRoomPresentDetail" },
		{ "Scene_KareRoomStatusDetail", "AL_RoomManager_KareStatusDetail" },
		{ "Scene_KareRoomLackAlert", "AL_RoomManager_KareRoomLackAlert" },
		{ "Scene_KareRoomQuestDetail", "AL_RoomManager_KareRoomQuestDetail" },
		{ "Scene_KareRoomAlbum", "AL_RoomManager_KareRoomAlbum" },
		{ "Scene_KareRoomAlbumEventFullScreen", "AL_RoomManager_KareRoomAlbumEventFullScreen" },
		{ "Scene_AnimeRoom", "AL_RoomManager_AnimeRoom" },
		{ "Scene_ConfigRoomMain", "AL_RoomManager_ConfigRoomMain" },
		{ "Scene_ConfigRoomVolume", "AL_RoomManager_ConfigRoomVolume" },
		{ "Scene_ConfigRoomTextSpeed", "AL_RoomManager_ConfigRoomTextSpeed" },
		{ "Scene_ConfigRoomKiyaku", "AL_RoomManager_ConfigRoomKiyaku" },
		{ "Scene_ConfigRoomTakeover", "AL_RoomManager_ConfigRoomTakeover" },
	};

	/// <summary>Test scenes, each started by the name of its class.</summary>
	static readonly string[] TestScenes = {
		"AL_RoomManager_StartRoomTestError", "Test_AL_RoomManager_Live2D", "Test_AL_RoomManager_Text",
		"SampleWebView", "AL_RoomManager_Gacha", "AL_RoomManager_Adventure_Scenario", "ButtonTest",
	};

	/// <summary>The text object a test scene's file held, found by name (GameObject.Find).</summary>
	static readonly Dictionary<string, string> TestTexts = new Dictionary<string, string> {
		{ "AL_RoomManager_StartRoomTestError", "TESTTES" }, { "SampleWebView", "label" },
	};

	public static void Register()
	{
		foreach (KeyValuePair<string, string> scene in Table) {
			string manager = scene.Value;
			Host.RegisterScene(scene.Key, () => Build(manager));
		}
		foreach (string manager in TestScenes) {
			Host.RegisterScene(manager, () => Build(manager));
		}
		Host.RegisterPrefab("Prefabs/buttonMain", () => Button<AL_UIImageButton>("buttonMain"));
		Host.RegisterPrefab("Prefabs/checkboxMain", () => Button<AL_UICheckbox>("checkboxMain"));
		Host.RegisterPrefab("Prefabs/TextMeshPrefab", TextMeshPrefab);
	}

	/// <summary>UI Root (2D) > Camera > Anchor > Panel, then the object holding the room manager.</summary>
	static void Build(string manager)
	{
		GameObject root = new GameObject("UI Root (2D)");
		GameObject camera = Child(root, "Camera");
		camera.AddComponent<Camera>();
		Child(Child(camera, "Anchor"), "Panel").AddComponent<UIPanel>();
		string text;
		if (TestTexts.TryGetValue(manager, out text)) new GameObject(text, typeof(TextMesh));
		Component room = new GameObject(manager).AddComponent(manager);
		Test_AL_RoomManager_Text t = room as Test_AL_RoomManager_Text;
		if (t != null) {	// its scene file links the scenario, the text view and the tap button
			t.m_ScenarioObj = new GameObject("Scenario", typeof(AL_Scenario));
			t.m_scenarioTextView = new GameObject("ScenarioTextView").AddComponent<AL_ScenarioTextView>();
			UIButtonMessage tap = new GameObject("Button", typeof(BoxCollider)).AddComponent<UIButtonMessage>();
			tap.target = room.gameObject;
			tap.functionName = "press";
		}
	}

	/// <summary>A text mesh with its renderer and font material (AL_TextMaterialManager copies that material).</summary>
	static GameObject TextMeshPrefab()
	{
		GameObject obj = new GameObject("TextMeshPrefab", typeof(TextMesh));
		obj.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Text"));
		return obj;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		return obj;
	}

	/// <summary>A button as AL_RoomManager.createButton expects it: message, image button, collider, Background sprite.</summary>
	static GameObject Button<T>(string name) where T : UIImageButton
	{
		GameObject obj = new GameObject(name);
		obj.AddComponent<UIButtonMessage>();
		obj.AddComponent<BoxCollider>();
		UISlicedSprite background = Child(obj, "Background").AddComponent<UISlicedSprite>();
		obj.AddComponent<T>().target = background;
		return obj;
	}
}
