// The start: the host loads scene 0 as the device would and plays a short session, then quits.
using System;
using UnityEngine;

public static class Program {

	public static void Main() {
		Scenes.Register();
		Console.WriteLine("Data folder: " + Application.persistentDataPath);
		Host.Start(0);
		Host.RunSeconds(10f);
		Application.Quit();
		Console.WriteLine("Total score: " + ManagerScript.manager.gameData.totalScore
			+ ", unlocked level: " + ManagerScript.manager.gameData.unlockedLevel);
		if (Host.errors.Count > 0)
			Console.WriteLine("Errors: " + Host.errors.Count);
	}
}
