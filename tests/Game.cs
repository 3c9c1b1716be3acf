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

	// from the listing's Play button, as the player starts a level
	public static void StartLevel(int level, Action device = null, bool fresh = true) {
		if (fresh)
			Start(device);
		Data.unlockedLevel = level;
		Load("LevelListing", 11);
		GameObject item = Host.Find("Level" + level);
		Find<LevelListingUIManagerScript>("LevelListing").ShowDetailPopup(item);
		item.GetComponentsInChildren<PanalScript>()[0].PlayButtonClicked();
		Assert.True(RunUntil(() => Application.loadedLevel == level && EventSystemScript.eventSystem.gameObject.activeSelf, 5f));
	}

	// both roads green on level 1 until two cars collide
	public static void CrashLevel1(int savedPoints = 0) {
		StartLevel(1, () => UnityEngine.Random.seed = 11);
		Data.totalScore = savedPoints;
		Host.Click(Signal(0).gameObject);
		Host.Click(Signal(1).gameObject);
		Assert.True(RunUntil(() => Logged("Collider Request"), 20f));
	}

	public static TrafficSignalScript Signal(int road) { return Find<TrafficSignalScript>("Signal" + road); }

	public static Transform[] Traffic(string name) {
		return Array.FindAll(Host.Find("Traffic").GetComponentsInChildren<Transform>(), t => t.name == name + "(Clone)");
	}

	public static GameData Data { get { return ManagerScript.manager.gameData; } }

	public static bool Logged(string line) { return Host.log.Contains(line); }

	// runs frames until the condition holds; false when it never did within the time
	public static bool RunUntil(Func<bool> condition, float seconds) {
		for (int i = 0; i < seconds * 30f; i++) {
			if (condition())
				return true;
			Host.Frame();
		}
		return condition();
	}

	public static T Get<T>(object target, string field) { return (T)Scenes.Field(target, field).GetValue(target); }

	public static T Find<T>(string name) {
		GameObject go = Host.Find(name);
		return go == null ? default(T) : go.GetComponent<T>();
	}

	// loads a scene as the game does and waits until it is visible
	public static void Load(string scene, int index) {
		ManagerScript.manager.LoadLevel(scene);
		Assert.True(RunUntil(() => Application.loadedLevel == index && EventSystemScript.eventSystem.gameObject.activeSelf, 5f));
	}
}
