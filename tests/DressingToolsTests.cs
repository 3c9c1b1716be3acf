/*
 * Checks the dressing that follows the time of day and the weather, tapping signals by touch, and
 * the developer helper scripts. Day or night comes from the device clock at launch, so the first
 * check works out the expected side from DateTime.Now. The others set dayTime or the music flag
 * between Game.Start and a StartLevel with fresh false, so the level loads with that setting. The
 * developer tools are assembled by hand on empty objects, with fields filled by Scenes.Add, and
 * checked through host frames, the stub physics and the log.
 */
using System;
using UnityEngine;
using Xunit;

public class DressingTests {

	/// <summary>
	/// Hours 6 through 18 count as day, so 18:59 is day and 19:00 is night.
	/// </summary>
	static bool DayByTheClock { get { return DateTime.Now.Hour >= 6 && DateTime.Now.Hour <= 18; } }

	[Fact]
	public void EnvironmentMaterialsTakeTheDayTexturesOnlyByDay() {
		Game.Start();
		Assert.Equal(DayByTheClock, LaunchTimeScript.launchScript.dayTime);
		// Resources.Load gives the shared material asset, so the texture and shader that scripts
		// put on it can be read here.
		Material road = (Material)Resources.Load("EnvironmentMaterials/Road", typeof(Material));
		Assert.Equal(DayByTheClock ? "EnvironmentTextures/DayTime/Road" : "EnvironmentTextures/NightTime/Road", road.mainTexture.name);
		Assert.Equal(DayByTheClock ? "Mobile/Diffuse" : "Mobile/Unlit (Supports Lightmap)", road.shader.name);

		SetTextures textures = new GameObject("Textures").AddComponent<SetTextures>();
		// A frame runs before the direct calls so the new component gets its start-up first.
		Host.Frame();
		// false selects the night texture with the unlit shader, and true the day texture with the
		// diffuse one.
		textures.SetMaterialTextures(false);
		Assert.Equal("EnvironmentTextures/NightTime/Road", road.mainTexture.name);
		Assert.Equal("Mobile/Unlit (Supports Lightmap)", road.shader.name);
		textures.SetMaterialTextures(true);
		Assert.Equal("EnvironmentTextures/DayTime/Road", road.mainTexture.name);
		Assert.Equal("Mobile/Diffuse", road.shader.name);
	}

	[Theory]
	[InlineData(true, 0.35f)]
	[InlineData(false, 0.15f)]
	public void LightAndHeadlightsFollowTheTimeOfDay(bool day, float intensity) {
		Game.Start();
		LaunchTimeScript.launchScript.dayTime = day;
		// fresh false keeps the host, and with it the dayTime just set, instead of starting again.
		Game.StartLevel(3, null, false);
		Host.RunSeconds(2f);
		// The light's intensity is 0.35 by day and 0.15 by night, as the inline data gives.
		Assert.Equal(intensity, Game.Find<Light>("Directional Light").intensity);
		foreach (string vehicle in new[] { "Car", "Van", "Truck", "Train" })
			foreach (Transform v in Game.Traffic(vehicle))
				Assert.Equal(!day, v.GetComponentsInChildren<Light>()[0].gameObject.activeSelf);
		// At least one train must exist, so the loop above checked trains and did not pass on an
		// empty list.
		Assert.NotEmpty(Game.Traffic("Train"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RainSoundsOnlyWithForegroundSoundAndWeatherStopsWithPause(bool foreground) {
		Game.Start();
		// The flag is set before the level loads, so the rain sound starts with the level or not.
		Game.Data.foreMusicState = foreground;
		Game.StartLevel(2, null, false);
		AudioSource rain = Host.Find("RainSound").GetComponent<AudioSource>();
		// A missing AudioSource counts as silent, so with the flag off either no source or a
		// stopped one passes.
		Assert.Equal(foreground, rain != null && rain.isPlaying);
		ManagerScript.manager.PauseTheGame(true);
		// Pausing must disable the rain emitter and stop the sound; resuming must restore both as
		// they were.
		Assert.False(Game.Find<ParticleEmitter>("Rain").enabled);
		Assert.False(rain != null && rain.isPlaying);
		ManagerScript.manager.PauseTheGame(false);
		Assert.True(Game.Find<ParticleEmitter>("Rain").enabled);
		Assert.Equal(foreground, rain != null && rain.isPlaying);
		// No errors may be logged along the way, also when RainSound has no AudioSource.
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SnowStopsAndStartsWithPause() {
		Game.StartLevel(4);
		ManagerScript.manager.PauseTheGame(true);
		Assert.False(Game.Find<ParticleEmitter>("Snow").enabled);
		ManagerScript.manager.PauseTheGame(false);
		Assert.True(Game.Find<ParticleEmitter>("Snow").enabled);
	}
}

public class TouchTests {

	// the level camera looks down from above the junction: Signal0 stands at (3, -6) on the ground, here on screen
	static readonly Vector2 overSignal0 = new Vector2(800f * (3f / 150f + 0.5f), 480f * (-6f / 90f + 0.5f));

	[Fact]
	public void ATouchLiftedOverASignalTapsIt() {
		Game.StartLevel(1);
		TrafficSignalScript signal = Game.Signal(0);
		// A touch that moves over the signal but lifts elsewhere does nothing; only lifting over
		// the signal turns it green.
		Host.Touch(overSignal0, TouchPhase.Moved);
		Host.Frame();
		Host.Touch(new Vector2(10f, 10f), TouchPhase.Ended);
		Host.Frame();
		Assert.False(signal.GetState());
		Host.Touch(overSignal0, TouchPhase.Ended);
		Host.Frame();
		Assert.True(signal.GetState());
	}
}

public class DeveloperToolTests {

	/// <summary>
	/// Each wheel is a child of the vehicle, where the stub physics looks for torque and steer.
	/// </summary>
	static WheelCollider Wheel(GameObject vehicle, string name) { return Scenes.Make(name, vehicle.transform).AddComponent<WheelCollider>(); }

	[Fact]
	public void TruckAndTestVehicleTurnAxesIntoTorqueAndSteer() {
		Game.Start();
		GameObject truck = new GameObject("Truck");
		Rigidbody body = truck.AddComponent<Rigidbody>();
		// Scenes.Add fills the named fields pair by pair: two bodies, six wheels, a torque cap of
		// 400 and a speed cap of 5.
		TruckScript driver = Scenes.Add<TruckScript>(truck, "truckRgdbody", body, "trailerRgdbody", Scenes.Make("Trailer", truck.transform).AddComponent<Rigidbody>(),
			"wheelFL", Wheel(truck, "FL"), "wheelFR", Wheel(truck, "FR"), "wheelML1", Wheel(truck, "ML1"), "wheelMR1", Wheel(truck, "MR1"),
			"wheelML2", Wheel(truck, "ML2"), "wheelMR2", Wheel(truck, "MR2"), "maxWheelTorque", 400f, "maxVelocity", 5f);
		GameObject car = new GameObject("TestCar");
		car.AddComponent<Rigidbody>();
		VehicleTestScript test = Scenes.Add<VehicleTestScript>(car, "wheelFL", Wheel(car, "FL"), "wheelFR", Wheel(car, "FR"),
			"wheelRL", Wheel(car, "RL"), "wheelRR", Wheel(car, "RR"), "maxWheelTorque", 300f);
		// Half throttle and full left give 0.5 × 400 = 200 and 0.5 × 300 = 150 of torque, and −1
		// steers both vehicles to −45 degrees.
		Host.SetAxis("Vertical", 0.5f);
		Host.SetAxis("Horizontal", -1f);
		Host.RunFrames(2);
		Assert.Equal(200f, driver.wheelMR2.motorTorque);
		Assert.Equal(-45f, driver.wheelFL.steerAngle);
		Assert.Equal(150f, test.wheelFR.motorTorque);
		Assert.Equal(-45f, test.wheelFL.steerAngle);
		// The stub physics adds motorTorque / radius for each wheel, 150 / 0.5 = 300 per wheel, as
		// drive, so the test car has moved.
		Assert.True(car.transform.position.magnitude > 0f);
		// At a speed of 6, above the cap of 5, the truck must cut its torque to 0.
		body.velocity = truck.transform.forward * 6f;
		Host.RunFrames(2);
		Assert.Equal(0f, driver.wheelML1.motorTorque);
	}

	[Fact]
	public void DirectionPointsAndBoundsToolsReportWhatTheySee() {
		Game.Start();
		// A target 5 ahead on z of the Direction object at the origin reads as front, and one at
		// −5 as back.
		GameObject target = Scenes.Make("Target", null, 0f, 0f, 5f);
		ObjectDirection direction = Scenes.Add<ObjectDirection>(new GameObject("Direction"), "targetObject", target.transform,
			"text", new GameObject("Label").AddComponent<GUIText>());
		new GameObject("Points").AddComponent<TestScript>();
		// A box of size (2, 4, 6) at (1, 2, 3) with no rotation or scale has its center there and
		// extents of half its size, (1, 2, 3).
		Scenes.Add<BoxCollider>(Scenes.Make("Box", null, 1f, 2f, 3f), "size", new Vector3(2f, 4f, 6f)).gameObject.AddComponent<ColliderBounds>();
		Host.Frame();
		Assert.Equal("front", direction.text.text);
		target.transform.position = new Vector3(0f, 0f, -5f);
		Host.Frame();
		Assert.Equal("back", direction.text.text);
		Assert.True(Game.Logged("(0.5, 0.0, 0.2) (-0.5, 0.0, 0.2)"));
		Assert.True(Game.Logged("Center: (1.0, 2.0, 3.0), Extents: (1.0, 2.0, 3.0)"));
		// The graphic must refuse a raycast at the screen origin when no camera is given.
		Assert.False(new GameObject("Graphic").AddComponent<GraphicIgnoreRaycast>().IsRaycastLocationValid(Vector2.zero, null));
	}

	[Fact]
	public void TriggerColliderTestLogsEntriesAndPathCreaterWalksItsChildren() {
		Game.Start();
		// A trigger gate at z 3 and a solid wall at z 6; a box moving at 10 along z passes both
		// within the second.
		Scenes.Add<BoxCollider>(Scenes.Make("Gate", null, 0f, 0f, 3f), "isTrigger", true).gameObject.AddComponent<TriggerColliderTest>();
		Scenes.Make("Wall", null, 0f, 0f, 6f).AddComponent<BoxCollider>().gameObject.AddComponent<TriggerColliderTest>();
		GameObject mover = new GameObject("Mover");
		mover.AddComponent<BoxCollider>();
		// The Rigidbody matters: the stub skips pairs in which neither collider has a body, and it
		// keeps velocity along the forward axis, here +z.
		mover.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
		Host.RunSeconds(1f);
		// The gate logs a trigger entry and the wall a collision, each followed by the time.
		Assert.Contains(Host.log, l => l.StartsWith("Gate trigger Entered time "));
		Assert.Contains(Host.log, l => l.StartsWith("Wall Collision Entered time "));

		PathCreater path = Scenes.Make("Path").AddComponent<PathCreater>();
		Scenes.Make("Point1", path.transform, 0f, 0f, 1f);
		Scenes.Make("Point2", path.transform, 0f, 0f, 2f);
		path.OnDrawGizmos();
		// The path's own transform comes first, then its points in child order.
		Assert.Equal(new[] { "Path", "Point1", "Point2" }, Array.ConvertAll(Game.Get<Transform[]>(path, "pathPointTransforms"), t => t.name));
	}
}
