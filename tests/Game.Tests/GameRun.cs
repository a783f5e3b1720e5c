// The game as the start joins it: the server stand-in in process on a free loopback port, a fresh
// data folder, the start's scene table and its input lines.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	public readonly GameServer.Server Server = GameServer.Server.Start(0);
	public readonly List<string> Lines = new List<string>();
	/// <summary>One data folder for the run: the game keeps its file root from the first use.</summary>
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
	readonly Runner m_runner;

	public GameRun(string scene = "Scene_StartRoomStart")
	{
		Clear();
		Host.Printed += Lines.Add;
		Program.Setup(Program.Root(), Data, Server.Url);
		Application.LoadLevel(scene);
		m_runner = new Runner();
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
