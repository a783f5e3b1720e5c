// The game as the start joins it: the server stand-in in process on a free loopback port, a fresh
// data folder, the start's scene table and its input lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	public GameServer.Server Server = GameServer.Server.Start(0);
	public readonly List<string> Lines = new List<string>(), ServerLines = new List<string>();
	/// <summary>One data folder for the run: the game keeps its file root from the first use.</summary>
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	readonly Runner m_runner;

	public GameRun(string scene = "Scene_StartRoomStart")
	{
		Clear();
		Server.Log = ServerLines.Add;
		Host.Printed += Lines.Add;
		Program.Setup(Root(), Data, Server.Url);
		if (scene != null) Application.LoadLevel(scene);
		m_runner = new Runner();
	}

	/// <summary>The checkout, two folders above this file.</summary>
	static string Root([CallerFilePath] string file = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
	}

	/// <summary>The app is closed and launched again on the same device: objects go, files stay.</summary>
	public void Relaunch()
	{
		Host.Reset();
		Application.LoadLevel("Scene_StartRoomStart");
	}

	/// <summary>A new player: registered, resources downloaded, the prologue started.</summary>
	public static GameRun NewPlayer()
	{
		GameRun game = new GameRun("Scene_StartRoomMain");
		game.Play("wait 30", "click checkboxMain(Clone)", "click buttonMain(Clone)", "until [scene] Scene_StartRoomTitle",
			"wait 30", "touch 360 640", "until [scene] Scene_AdventureMain", "wait 30");
		return game;
	}

	/// <summary>Loads a scene as the start's --scene and --scene-data do.</summary>
	public void Load(string scene, params string[] sceneData)
	{
		Program.Load(scene, sceneData);
	}

	/// <summary>The active objects as the start's `tree` prints them now.</summary>
	public List<string> Tree()
	{
		int from = Lines.Count;
		Play("tree");
		return Lines.GetRange(from, Lines.Count - from);
	}

	/// <summary>The text of the labels under the path part, one letter per label object; labels are parted by "|".</summary>
	public string Shown(string part)
	{
		StringBuilder text = new StringBuilder();
		foreach (string line in Tree().Where(l => l.Contains(part + "/scaleObj/AL_LabelObject "))) {
			int name = line.IndexOf("/AL_LabelObject ") + 16;
			if (line.Substring(name, 2) == "00" && text.Length > 0) text.Append('|');
			text.Append(line.Substring(line.IndexOf(" \"", name + 2) + 2).TrimEnd('"'));
		}
		return text.ToString();
	}

	/// <summary>Runs input lines as a person would type them; an `until` that times out fails the test.</summary>
	public void Play(params string[] lines)
	{
		foreach (string line in lines) {
			m_runner.Run(line);
			Assert.False(m_runner.Failed, "timed out at: " + line + "\n" + string.Join("\n", Lines));
		}
	}

	public void Dispose()
	{
		Host.Reset();
		Host.Printed -= Lines.Add;
		Server.Stop();
		Clear();
	}

	/// <summary>Deletes what the game wrote: the data folder and its Android save folder.</summary>
	static void Clear()
	{
		Host.DataFolder = Data;
		foreach (string dir in new[] { Data, AL_FileManager.getPath(AL_FileManager.TYPE_PATH.SAVEDATA) }) {
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
		Host.Reset();
	}
}
