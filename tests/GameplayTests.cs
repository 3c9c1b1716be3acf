/*
 * Plays levels 1, 3 and 10 and checks traffic spawning, signals, driving and scoring. Spawning and
 * driving checks fix Random.seed through the device action of Game.StartLevel, so the same
 * vehicles come each run. Others cut the emergency wait or set the vehicle weights through
 * Scenes.Set, or read private fields with Game.Get or reflection. The scoring checks call
 * UpdateVehicleCount directly through Pass instead of driving cars across, so points, bonuses,
 * difficulty steps and level completion follow from known counts and waits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrafficTests {

	static TrafficGeneratorScript Generator { get { return TrafficGeneratorScript.trafficGenerator; } }

	[Fact]
	public void LanesFillUpToTheirCapAndWaitOutTheirCooldown() {
		Game.StartLevel(1, () => UnityEngine.Random.seed = 3);
		List<float>[] spawns = { new List<float>(), new List<float>() };
		// A copy of the starting counts, so a rise from one frame to the next is counted as a
		// spawn on that lane.
		int[] last = (int[])Generator.currCarCount.Clone();
		// Twenty seconds frame by frame, at the 30 frames per second that RunUntil also counts
		// with.
		for (int frame = 0; frame < 20 * 30; frame++) {
			Host.Frame();
			for (int lane = 0; lane < 2; lane++) {
				// Each lane's count must stay between 0 and the cap on every frame.
				Assert.InRange(Generator.currCarCount[lane], 0, Generator.maxCarCount);
				if (Generator.currCarCount[lane] > last[lane])
					spawns[lane].Add(Time.time);
				last[lane] = Generator.currCarCount[lane];
			}
		}
		foreach (List<float> times in spawns) {
			// Each lane spawns one vehicle fewer than its cap in the window, with spawns at least
			// waitTime apart; 0.01 seconds of slack allows for float time.
			Assert.Equal(Generator.maxCarCount - 1, times.Count);
			for (int i = 1; i < times.Count; i++)
				Assert.True(times[i] - times[i - 1] >= Generator.waitTime - 0.01f);
		}
		Assert.Equal(new[] { 3, 3 }, Generator.currCarCount);
	}

	[Fact]
	public void WeightedPickFollowsVehicleWeights() {
		Game.StartLevel(1, () => UnityEngine.Random.seed = 5);
		// SelectedNormalVehicle is private, so reflection reaches it, and it returns an index from
		// 0 to 2.
		System.Reflection.MethodInfo pick = typeof(TrafficGeneratorScript).GetMethod("SelectedNormalVehicle",
			System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		int[] counts = new int[3];
		for (int i = 0; i < 6000; i++)
			counts[(int)pick.Invoke(Generator, null)]++;
		// The ranges center on 3000, 2000 and 1000, a 3:2:1 split of the 6000 picks, with 200, 200
		// and 150 of slack.
		Assert.InRange(counts[0], 2800, 3200);
		Assert.InRange(counts[1], 1800, 2200);
		Assert.InRange(counts[2], 850, 1150);
	}

	[Fact]
	public void EmergencyComesOnARedRoadWithItsIndicatorAndAHoldOnItsLane() {
		Game.StartLevel(1);
		// Signal 0 goes green and the emergency wait drops to 1, so the ambulance is expected on
		// the other, red road, lane 1.
		Host.Click(Game.Signal(0).gameObject);
		Scenes.Set(Generator, "currEmergencyWaitTime", 1);
		Host.RunSeconds(1.5f);
		GameObject sign = Host.Find("EmergencyIndicator(Clone)");
		// The indicator line must start near z 0, within one unit.
		Assert.InRange(sign.GetComponent<VolumetricLines.VolumetricLineBehavior>().startPos.z, -1f, 1f);
		// While the ambulance comes, lane 1 is held for at least 14.
		Assert.True(Generator.waitTimeForLane[1] >= 14);
		Host.RunSeconds(5f);
		Transform ambulance = Game.Traffic("Ambulance")[0];
		Assert.Equal("EmergencyVehicle", ambulance.tag);
		Assert.Equal(1, ambulance.GetComponent<CommonVehicleFunctionality>().laneID);
	}

	[Fact]
	public void TrainsRunOnLevelsWithTrackAndFreeItWhenTheyLeave() {
		Game.StartLevel(3);
		Host.RunSeconds(2.5f);
		TrainAI train = Game.Traffic("Train")[0].GetComponent<TrainAI>();
		// The train first follows TrainRef and later takes the manager's transform as its
		// reference.
		Assert.Equal("TrainRef", train.reference.name);
		Assert.True(Game.RunUntil(() => train.reference == ManagerScript.manager.transform, 15f));
		// The train earns 5 on leaving, and the route's first entry reads Clear again; 2.1 seconds
		// later the train's object is gone, which the null comparison shows.
		Assert.True(Game.RunUntil(() => ScoreManagerScript.scoreManager.score == 5, 10f));
		Assert.Equal("Clear", Game.Get<Array>(Generator, "trainRoute").GetValue(0).ToString());
		Host.RunSeconds(2.1f);
		Assert.True(train == null);
	}
}

public class SignalTests {

	[Fact]
	public void TapTurnsRedToGreenAndBack() {
		Game.StartLevel(1);
		TrafficSignalScript signal = Game.Signal(0);
		Transform stopper = signal.GetStopperTransform();
		// Green lifts the stopper to y 50, and red puts it back at 0.5 with the countdown reset to
		// the full wait.
		Host.Click(signal.gameObject);
		Assert.True(signal.GetState());
		Assert.Equal(50f, stopper.position.y);
		Host.Click(signal.gameObject);
		Assert.False(signal.GetState());
		Assert.Equal(0.5f, stopper.position.y);
		Assert.Equal(signal.waitingTime, signal.timeRemaining);
	}

	[Fact]
	public void RedSignalsCountDownOneAtATimeBeforeGoingGreen() {
		Game.StartLevel(1);
		TrafficSignalScript first = Game.Signal(0), second = Game.Signal(1);
		// Level 1 starts with a 24-second wait.
		Assert.Equal(24, first.waitingTime);
		// Both red signals ask to count and one turns green within 15 seconds; the other shows no
		// text until its countdown shows 9, then goes green by itself.
		Assert.True(Game.RunUntil(() => first.requestedToCount && second.requestedToCount, 25f));
		Assert.True(Game.RunUntil(() => first.GetState() || second.GetState(), 15f));
		TrafficSignalScript green = first.GetState() ? first : second, red = green == first ? second : first;
		Assert.False(red.GetState());
		Assert.Equal("", Game.Get<TextMesh>(red, "time").text);
		Assert.True(Game.RunUntil(() => Game.Get<TextMesh>(red, "time").text == "9", 3f));
		Assert.True(Game.RunUntil(() => red.GetState(), 10f));
	}

	[Fact]
	public void SignalWaitNeverDropsBelowFifteen() {
		Game.StartLevel(1);
		// A wait of 5 is raised to the floor of 15, and a countdown already running is cut to at
		// most 15.
		TrafficSignalControllerScript.signalController.ChangeSignalWaitTime(5);
		Assert.Equal(15, Game.Signal(0).waitingTime);
		Assert.True(Game.Signal(1).timeRemaining <= 15);
	}
}

public class DrivingTests {

	[Fact]
	public void CarsQueueAtRedCrossOnGreenScoreAndLeave() {
		Game.StartLevel(1, () => UnityEngine.Random.seed = 7);
		// With seed 7, and both signals red from the start, 18 seconds leave three cars queued on
		// lane 0.
		Host.RunSeconds(18f);
		CommonVehicleFunctionality[] queue = Array.FindAll(Host.Find("Traffic").GetComponentsInChildren<CommonVehicleFunctionality>(), v => v.laneID == 0);
		Assert.Equal(3, queue.Length);
		float stopLine = Game.Signal(0).GetStopperTransform().position.z;
		// The front car stops short of the stop line, which lies at larger z.
		Assert.True(queue[0].transform.position.z < stopLine);
		for (int i = 0; i < 3; i++) {
			Assert.True(queue[i].rigidbody.velocity.magnitude < 0.5f);
			Assert.False(queue[i].signalPassed);
			if (i > 0)
				Assert.True(queue[i - 1].transform.position.z - queue[i].transform.position.z >= queue[i - 1].getRearDistance() + queue[i].GetComponent<NormalVehicleMovement>().frontDistance);
		}
		Host.Click(Game.Signal(0).gameObject);
		// On green the first two cars cross, and the lane then counts only the one still waiting.
		Assert.True(Game.RunUntil(() => queue[1].signalPassed, 5f));
		Assert.True(queue[0].signalPassed);
		Assert.Equal(1, TrafficGeneratorScript.trafficGenerator.currCarCount[0]);
		Assert.True(Game.RunUntil(() => ScoreManagerScript.scoreManager.vehiclesPassed == 2, 5f));
		// The front car is destroyed within 15 seconds.
		Assert.True(Game.RunUntil(() => queue[0] == null, 15f));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AmbulanceAndTruckWithTrailerCross() {
		Game.Start();
		// Weights set after Start and before the level leave only the third vehicle kind, so no
		// plain Car spawns.
		Scenes.Set(TrafficGeneratorScript.trafficGenerator, "vehicleWeights", new[] { 0, 0, 1 });
		Game.StartLevel(1, null, false);
		// Signal 0's green brings the emergency on road 1; signal 0 then goes back to red, and
		// three seconds later road 1 turns green.
		Host.Click(Game.Signal(0).gameObject);
		Scenes.Set(TrafficGeneratorScript.trafficGenerator, "currEmergencyWaitTime", 1);
		Host.RunSeconds(1.5f);
		Host.Click(Game.Signal(0).gameObject);
		Host.RunSeconds(3f);
		Host.Click(Game.Signal(1).gameObject);
		Assert.True(Game.RunUntil(() => ScoreManagerScript.scoreManager.emergencyVehiclesPassed == 1, 20f));
		// once past, the ambulance no longer counts toward its lane: only the vehicles before the signal do
		Assert.Equal(Array.FindAll(Host.Find("Traffic").GetComponentsInChildren<CommonVehicleFunctionality>(), v => v.laneID == 1 && !v.signalPassed && v.tag != "EmergencyVehicle").Length, TrafficGeneratorScript.trafficGenerator.currCarCount[1]);
		Assert.True(ScoreManagerScript.scoreManager.vehiclesPassed >= 1);
		Assert.Empty(Game.Traffic("Car"));
		Assert.False(Game.Logged("Collider Request") || Game.Logged("Trigger Request"));
	}
}

public class ScoringTests {

	static ScoreManagerScript Score { get { return ScoreManagerScript.scoreManager; } }

	/// <summary>
	/// Emergencies pass on lane 1 before the normal vehicles on lane 0, all with the same wait.
	/// </summary>
	static void Pass(int vehicles, int emergencies, int waited = 0) {
		for (int i = 0; i < emergencies; i++)
			Score.UpdateVehicleCount(1, waited, true);
		for (int i = 0; i < vehicles; i++)
			Score.UpdateVehicleCount(0, waited, false);
	}

	[Fact]
	public void PointsFallWithWaitingAndTheFifteenthCarOnARoadEarnsTheBonus() {
		Game.StartLevel(1);
		// A wait of 15 still earns 1 point, while a wait of 40 earns none.
		Pass(1, 0, 15);
		Assert.Equal(1, Score.score);
		Pass(1, 0, 40);
		Assert.Equal(1, Score.score);
		Host.Click(Game.Signal(0).gameObject);
		Host.Click(Game.Signal(0).gameObject);
		// With no wait each car earns 2, so 14 make 28; the next adds 2 plus a 10 bonus, 1 + 28 +
		// 2 + 10 = 41, with a single bonus sound.
		Pass(14, 0);
		Assert.Equal(1 + 28, Score.score);
		Pass(1, 0);
		Assert.Equal(1 + 30 + 10, Score.score);
		Assert.Single(SoundManagerScript.soundManager.GetComponent<AudioSource>().oneShots, c => c.name == "Sounds/Bonus");
	}

	[Fact]
	public void StatViewsAndNeedleFollowTheCounts() {
		Game.StartLevel(1);
		Quaternion start = Host.Find("Needle").transform.rotation;
		Pass(2, 1);
		// Two of 10 vehicles and one of 1 emergency: only the emergency target is met, so only its
		// tick animates.
		Assert.Equal("2/10", Game.Find<Text>("StripVehicles").text);
		Assert.Equal("1/1", Game.Find<Text>("StripEmergencies").text);
		Assert.Equal("6", Game.Find<Text>("StripScore").text);
		Assert.True(Game.Find<Animator>("EmergencyTick").enabled);
		Assert.False(Game.Find<Animator>("VehicleTick").enabled);
		// Three passes, each 210/11 ≈ 19.09 degrees about the back axis, turn the needle about
		// 57.27 degrees.
		Assert.Equal((start * Quaternion.AngleAxis(3 * 210f / 11, Vector3.back)).eulerAngles, Host.Find("Needle").transform.rotation.eulerAngles);
	}

	[Fact]
	public void SignalTimeShortensAtEachDifficultyStep() {
		Game.StartLevel(1);
		Pass(3, 0);
		// The wait holds at 24 for three passes, drops to 20 on the fourth and to 15 by the
		// seventh.
		Assert.Equal(24, Game.Signal(0).waitingTime);
		Pass(1, 0);
		Assert.Equal(20, Game.Signal(0).waitingTime);
		Pass(3, 0);
		Assert.Equal(15, Game.Signal(1).waitingTime);
	}

	[Fact]
	public void CompletingALevelSavesItUnlocksTheNextAndNextLevelLoadsIt() {
		Game.StartLevel(1);
		// Ten vehicles and one emergency complete level 1 with 22 points, saved as the total and
		// as the level's latest score, and level 2 unlocks.
		Pass(10, 1);
		Assert.Equal(22, Game.Data.totalScore);
		Assert.Equal(22f, Game.Data.levelData[0].latestScore);
		Assert.Equal(10, Game.Data.levelData[0].normalVehiclesPassed);
		Assert.Equal(2, Game.Data.unlockedLevel);
		Assert.EndsWith("level 1", Game.Find<Text>("CongratsText").text);
		Assert.True(Game.Find<Animator>("CongratsImage").enabled);
		Assert.NotNull(Host.Find("Fireworks(Clone)"));
		Assert.True(GoogleMobileAds.Api.BannerView.AnyShown);
		// Once the level is done, the pause button is off and LoadNextLevel loads scene 2.
		Assert.False(Game.Find<GamePlayUIManagerScript>("GamePlayUI").pauseBtn.interactable);
		Game.Find<GamePlayUIManagerScript>("GamePlayUI").LoadNextLevel();
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 2, 5f));
	}

	[Fact]
	public void LastLevelShowsTheGameCompletedAlertAndRestartReloadsIt() {
		Game.StartLevel(10);
		// Forty-six vehicles and four emergencies complete level 10: FBBtn shows in place of
		// NextLevelBtn, the completed panel comes after three seconds, and nothing past 10
		// unlocks.
		Pass(46, 4);
		Assert.True(Host.Find("FBBtn").activeSelf);
		Assert.False(Host.Find("NextLevelBtn").activeSelf);
		Host.RunSeconds(3.1f);
		Assert.True(Host.Find("Pnl_GameCompleted(Clone)").activeSelf);
		Assert.Equal(10, Game.Data.unlockedLevel);
		// Restart removes the panel and reloads level 10 with the score back at 0.
		Game.Find<GamePlayUIManagerScript>("GamePlayUI").ReStartLevel();
		Assert.True(Game.RunUntil(() => Host.Find("Pnl_GameCompleted(Clone)") == null, 5f));
		Assert.True(Game.RunUntil(() => EventSystemScript.eventSystem.gameObject.activeSelf, 5f));
		Assert.Equal(10, Application.loadedLevel);
		Assert.Equal(0, Score.score);
	}
}
