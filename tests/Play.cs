using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host, as its start command does, and drives it with typed commands.</summary>
public static class Play
{
	public static readonly List<string> Log = new List<string>();
	public static string PrefsFile;
	static HostOptions options;

	/// <summary>A start on a save holding these keys (key, value pairs); none for a fresh install.</summary>
	public static void Start(bool android = false, string downloads = null, params string[] saved)
	{
		Log.Clear();
		Engine.Log = s => Log.Add(s);
		PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		List<string> lines = new List<string>();
		for (int i = 0; i + 1 < saved.Length; i += 2) lines.Add(saved[i] + "\t" + saved[i + 1]);
		File.WriteAllLines(PrefsFile, lines);
		GameHost.Start(options = new HostOptions { Prefs = PrefsFile, Android = android, Downloads = downloads, Seed = 7, DataFolder = Path.Combine(Path.GetTempPath(), "game-data-tests") });
	}

	/// <summary>Starts again on the same save file, as a relaunch does (on a phone of that screen height, at that seed).</summary>
	public static void Restart(int height = 800, int seed = 7)
	{
		options.Height = height;
		options.Seed = seed;
		GameHost.Start(options);
	}

	/// <summary>A start after the tutorial, with the update notice already seen.</summary>
	public static void StartInGame(params string[] saved)
	{
		Start(false, null, new[] { "tutorial", "1", "updateExp", "120" }.Concat(saved).ToArray());
	}

	public static void Run(params string[] commands)
	{
		foreach (string c in commands)
		{
			string error = GameHost.Do(c);
			Assert.True(error == null, c + ": " + error);
		}
	}

	public static T Get<T>() where T : Component { return GameObject.Find("GameController").GetComponent<T>(); }

	public static bool Logged(string text) { return Log.Any(l => l.Contains(text)); }
}
