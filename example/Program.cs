// The start: the host loads scene 0 as the device would and plays a short session as a player would,
// then quits.
using System;
using UnityEngine;

public static class Program {

	static void Wait(float seconds) {
		Host.RunSeconds(seconds);
		Console.WriteLine("[player] now in " + Application.loadedLevelName + " at " + Time.time.ToString("F1") + " s");
	}

	public static void Main() {
		Scenes.Register();
		Console.WriteLine("[player] data folder: " + Application.persistentDataPath);
		Host.Start(0);
		Wait(2f);

		Console.WriteLine("[player] taps Play on the home screen");
		LandingPageUIManager.landingPageManager.LoadLevel("LevelListing");
		Wait(2f);
		Console.WriteLine("[player] looks at level 1, then goes back home");
		Host.Find("LevelListing").GetComponent<LevelListingUIManagerScript>().ShowDetailPopup(Host.Find("Level1"));
		Wait(1f);
		Host.Find("LevelListing").GetComponent<LevelListingUIManagerScript>().BackButtonClicked("HomeScene");
		Wait(2f);

		Application.Quit();
		Console.WriteLine("Total score: " + ManagerScript.manager.gameData.totalScore
			+ ", unlocked level: " + ManagerScript.manager.gameData.unlockedLevel);
		if (Host.errors.Count > 0)
			Console.WriteLine("Errors: " + Host.errors.Count);
	}
}
