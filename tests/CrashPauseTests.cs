/*
 * Drives levels into a crash or a pause and checks how the game reacts. CrashTests reach a
 * collision on level 1 through Game.CrashLevel1, or by running an ambulance or a car into traffic.
 * They then check the explosion, the vehicles tagged Dead, the crash sound, the halted spawning,
 * the inert signals, the timing of the crash menu and banner, and the 200-point continue.
 * PauseTests pause level 3 with a train and an ambulance out and check that positions, counts, the
 * countdown, sounds and repeating invokes hold for five seconds, then go on after resuming.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CrashTests {

	/// <summary>
	/// Looked up by name on every use instead of cached, so after ReStartLevel reloads the scene it
	/// reaches the GamePlayUI present at that moment.
	/// </summary>
	static GamePlayUIManagerScript UI { get { return Game.Find<GamePlayUIManagerScript>("GamePlayUI"); } }

	[Fact]
	public void CrashStopsTheLevelAndUsePointsContinuesIt() {
		// RunUntil inside CrashLevel1 stops as soon as the collision is logged, so the checks
		// below see the state just after that frame.
		Game.CrashLevel1(300);
		Assert.Single(Host.FindAll("Explosion(Clone)"));
		Assert.Equal(2, Array.FindAll(Host.Find("Traffic").GetComponentsInChildren<Transform>(), t => t.tag == "Dead").Length);
		Assert.Single(SoundManagerScript.soundManager.GetComponent<AudioSource>().oneShots, c => c.name == "Sounds/Crash");
		Assert.False(TrafficGeneratorScript.trafficGenerator.IsInvoking("DecrementWaitTime"));
		Assert.False(Game.Signal(0).GetState() || Game.Signal(1).GetState());
		// A tap after the crash must leave the red signal red.
		Host.Click(Game.Signal(0).gameObject);
		Assert.False(Game.Signal(0).GetState());
		int total = Game.Data.totalScore;
		// The round's points are added to the saved total at the crash: with a round score of 4
		// the total is 304.
		Assert.Equal(300 + ScoreManagerScript.scoreManager.score, total);

		// The crash menu must not be in at 2.9 seconds but must be by 3.1, and the banner follows
		// by 4.1.
		Host.RunSeconds(2.9f);
		Assert.False(Game.Find<Animator>("CrashMenu").GetBool("slideIn"));
		Host.RunSeconds(0.2f);
		Assert.True(Game.Find<Animator>("CrashMenu").GetBool("slideIn"));
		Assert.False(GoogleMobileAds.Api.BannerView.AnyShown);
		Host.RunSeconds(1f);
		Assert.True(GoogleMobileAds.Api.BannerView.AnyShown);
		Assert.True(Game.Get<Button>(UI, "usePointsBtn").interactable);

		UI.UsePoints();
		// The continue takes 200 from saved and round points together: from a total of 304 the two
		// add up to 104 afterwards.
		Assert.Equal(total - 200, Game.Data.totalScore + ScoreManagerScript.scoreManager.score);
		Assert.True(TrafficGeneratorScript.trafficGenerator.IsInvoking("DecrementWaitTime"));
		// About two seconds after the continue, taps work again and the pause button is back.
		Host.RunSeconds(2.1f);
		Host.Click(Game.Signal(0).gameObject);
		Assert.True(Game.Signal(0).GetState());
		Assert.True(UI.pauseBtn.interactable);
		Host.RunSeconds(2f);
		Assert.Empty(Array.FindAll(Host.Find("Traffic").GetComponentsInChildren<Transform>(), t => t.tag == "Dead"));
	}

	[Fact]
	public void UnderTwoHundredPointsThePointsButtonIsOff() {
		// No saved points, below the 200 a continue needs.
		Game.CrashLevel1(0);
		Assert.False(Game.Get<Button>(UI, "usePointsBtn").interactable);
	}

	[Fact]
	public void AmbulanceIntoAQueueAtRedDuringACountdownIsACrashAndSignalsCountAgainAfterIt() {
		// Seed 11 is set before scene 0 registers, so the same vehicles spawn on every run.
		Game.StartLevel(1, () => UnityEngine.Random.seed = 11);
		Game.Data.totalScore = 300;
		Host.RunSeconds(20f);
		Host.Click(Game.Signal(0).gameObject);
		// Signal 0 is green and the emergency wait is cut to 1 through reflection, so the
		// ambulance comes on the red road.
		Scenes.Set(TrafficGeneratorScript.trafficGenerator, "currEmergencyWaitTime", 1);
		Assert.True(Game.RunUntil(() => Game.Logged("Trigger Request"), 20f));
		Assert.Equal("EmergencyVehicle", Game.Traffic("Ambulance")[0].tag);
		// Two explosions are expected, and signal 1's countdown text stays showing after the
		// crash.
		Assert.Equal(2, Host.FindAll("Explosion(Clone)").Count);
		Assert.False(TrafficGeneratorScript.trafficGenerator.IsInvoking("DecrementWaitTime"));
		Assert.NotEqual("", Game.Get<TextMesh>(Game.Signal(1), "time").text);

		// after Continue, and after a restart during a countdown, a red signal counts down and goes green by itself
		Host.RunSeconds(4f);
		UI.UsePoints();
		Assert.True(Game.RunUntil(() => Game.Signal(0).GetState() || Game.Signal(1).GetState(), 40f));
		Assert.True(Game.RunUntil(() => Game.Get<TextMesh>(Game.Signal(0), "time").text != "" || Game.Get<TextMesh>(Game.Signal(1), "time").text != "", 5f));
		UI.ReStartLevel();
		// The restart passes through scene 14 before level 1 loads again.
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 14, 5f));
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 1, 5f));
		Assert.True(Game.RunUntil(() => Game.Signal(0).GetState() || Game.Signal(1).GetState(), 40f));
	}

	[Fact]
	public void ATrainWreckStaysPutThroughAPauseAfterContinue() {
		Game.StartLevel(3, () => UnityEngine.Random.seed = 11);
		Game.Data.totalScore = 300;
		Host.RunSeconds(2.5f);
		Transform train = Game.Traffic("Train")[0], car = Game.Traffic("Car")[0];
		// The car is placed on the train's z line, 8 units off in x, so the two meet.
		car.position = new Vector3(train.position.x + 8f, car.position.y, train.position.z);
		Assert.True(Game.RunUntil(() => Game.Logged("Collider Request"), 10f));
		Host.RunSeconds(4f);
		UI.UsePoints();
		Host.RunSeconds(0.5f);
		// Half a second after the continue, a pause and resume must not move the wreck in the next
		// second.
		Vector3 wreckAt = train.position;
		UI.PauseTheGame(true);
		UI.PauseTheGame(false);
		Host.RunSeconds(1f);
		Assert.Equal(wreckAt, train.position);
	}
}

public class PauseTests {

	[Fact]
	public void PauseFreezesEverythingThatMovesOrCountsAndResumeGoesOn() {
		Game.StartLevel(3);
		Host.Click(Game.Signal(0).gameObject);
		// Signal 0 goes green and the emergency is due at once, so a train and an ambulance are
		// both out within seven seconds.
		Scenes.Set(TrafficGeneratorScript.trafficGenerator, "currEmergencyWaitTime", 1);
		Host.RunSeconds(7f);
		Transform train = Game.Traffic("Train")[0], ambulance = Game.Traffic("Ambulance")[0];
		AudioSource[] sources = SoundManagerScript.soundManager.GetComponentsInChildren<AudioSource>();
		// Sources come in hierarchy order; numbers 2 and 4 play now, stop with the pause and play
		// again after it, while number 5 stays silent.
		Assert.True(sources[2].isPlaying && sources[4].isPlaying);
		GamePlayUIManagerScript ui = Game.Find<GamePlayUIManagerScript>("GamePlayUI");
		ui.PauseTheGame(true);
		Assert.False(Game.Find<Animator>("PauseMenu").GetBool("isHidden"));
		Assert.True(Host.Find("DarkBackground").activeSelf);
		Assert.False(sources[2].isPlaying || sources[4].isPlaying);
		Vector3 trainAt = train.position, ambulanceAt = ambulance.position;
		int cars = Host.Find("Traffic").transform.childCount, wait = Game.Signal(1).timeRemaining;
		// Pausing must cancel the controller's repeating request check, and resuming must start it
		// again.
		Assert.False(TrafficSignalControllerScript.signalController.IsInvoking("ProcessTrafficSignalRequests"));
		Host.RunSeconds(5f);
		Assert.Equal(trainAt, train.position);
		Assert.Equal(ambulanceAt, ambulance.position);
		Assert.Equal(cars, Host.Find("Traffic").transform.childCount);
		Assert.Equal(wait, Game.Signal(1).timeRemaining);
		// A tap while paused must not turn signal 1 green.
		Host.Click(Game.Signal(1).gameObject);
		Assert.False(Game.Signal(1).GetState());

		ui.PauseTheGame(false);
		Assert.True(Game.Find<Animator>("PauseMenu").GetBool("isHidden"));
		Assert.True(TrafficSignalControllerScript.signalController.IsInvoking("ProcessTrafficSignalRequests"));
		Assert.True(sources[2].isPlaying && sources[4].isPlaying);
		Assert.False(sources[5].isPlaying);
		// 2.1 seconds after resuming, the train and the ambulance have moved and signal 1 has
		// counted down.
		Host.RunSeconds(2.1f);
		Assert.NotEqual(trainAt, train.position);
		Assert.NotEqual(ambulanceAt, ambulance.position);
		Assert.True(Game.Signal(1).timeRemaining < wait);
	}
}
