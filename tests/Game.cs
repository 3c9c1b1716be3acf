using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from scene 0 on a fresh host and data folder, as the device does.
public static class Game {

	public static string NewDataFolder() { return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")); }

	public static void Start(Action device = null, string dataFolder = null) {
		Host.Reset(dataFolder ?? NewDataFolder());
		if (device != null)
			device();
		Scenes.Register();
		Host.Start(0);
		Host.RunSeconds(1f);
	}

	public static GameData Data { get { return ManagerScript.manager.gameData; } }

	public static bool Logged(string line) { return Host.log.Contains(line); }
}
