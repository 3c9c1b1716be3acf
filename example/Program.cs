// The start: the host loads scene 0 as the device would and plays a short session as a player would,
// then quits.
using System;
using UnityEngine;

public static class Program {

	static void Wait(float seconds) {
		Host.RunSeconds(seconds);
		Console.WriteLine("[player] now in " + Application.loadedLevelName + " at " + Time.time.ToString("F1") + " s");
	}

	static LevelListingUIManagerScript Listing() { return Host.Find("LevelListing").GetComponent<LevelListingUIManagerScript>(); }

	static TrafficSignalScript Signal(int road) { return Host.Find("Signal" + road).GetComponent<TrafficSignalScript>(); }

	// gives the two roads the green in turn, clearing the junction between them, and the road of an
	// emergency vehicle the green as soon as its sign shows
	static void PlayLevel(float seconds) {
		int wanted = 0;
		float nextSwitch = 8f, clearUntil = 0f;
		// until the time is up, the level is completed or a crash stops it
		for (float t = 0f; t < seconds && ScoreManagerScript.scoreManager.processVehicleRequests; t += 0.5f) {
			GameObject sign = Host.Find("EmergencyIndicator(Clone)");
			if (sign != null) {
				sign.name = "EmergencyIndicator (seen)";
				Vector3 end = sign.GetComponent<VolumetricLines.VolumetricLineBehavior>().startPos;
				wanted = Mathf.Abs(end.x) < Mathf.Abs(end.z) ? 0 : 1;
				Console.WriteLine("[player] sees an emergency on road " + wanted);
				nextSwitch = t + 15f;
			} else if (t >= nextSwitch) {
				wanted = 1 - wanted;
				nextSwitch = t + 8f;
			}
			if (Signal(1 - wanted).GetState()) {
				Host.Click(Signal(1 - wanted).gameObject);
				clearUntil = t + 3f;
			} else if (t >= clearUntil && !Signal(wanted).GetState())
				Host.Click(Signal(wanted).gameObject);
			Host.RunSeconds(0.5f);
			if (t == 30f) {
				Console.WriteLine("[player] pauses the game for three seconds");
				GamePlayUIManagerScript ui = Host.Find("GamePlayUI").GetComponent<GamePlayUIManagerScript>();
				ui.PauseTheGame(true);
				Host.RunSeconds(3f);
				Console.WriteLine("[player] resumes");
				ui.PauseTheGame(false);
			}
		}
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
		Listing().ShowDetailPopup(Host.Find("Level1"));
		Wait(1f);
		Listing().BackButtonClicked("HomeScene");
		Wait(2f);

		Console.WriteLine("[player] opens level 1 from the listing");
		LandingPageUIManager.landingPageManager.LoadLevel("LevelListing");
		Wait(2f);
		Listing().ShowDetailPopup(Host.Find("Level1"));
		Host.Find("Level1").GetComponentsInChildren<PanalScript>()[0].PlayButtonClicked();
		Wait(2f);
		PlayLevel(100f);
		ScoreManagerScript score = ScoreManagerScript.scoreManager;
		Console.WriteLine("Level 1: score " + score.score + ", vehicles passed " + score.vehiclesPassed
			+ ", emergency vehicles passed " + score.emergencyVehiclesPassed);

		Application.Quit();
		Console.WriteLine("Total score: " + ManagerScript.manager.gameData.totalScore
			+ ", unlocked level: " + ManagerScript.manager.gameData.unlockedLevel);
		if (Host.errors.Count > 0)
			Console.WriteLine("Errors: " + Host.errors.Count);
	}
}
