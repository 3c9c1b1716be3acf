/*
 * Drives the menu scenes through the Game and Host helpers and checks the results through scene
 * indices, sprite names, log lines and opened addresses. Each test starts the game fresh, sets
 * data or host conditions, and then advances frames or seconds until a condition holds.
 * NavigationTests covers scene changes and the Escape key, ListingTests the level grid and its
 * popups, and SoundTests the volume buttons and one-shot clips. RateAndAlertTests covers the rate
 * prompt, outside links and alert panels, and LocalisationTests the text and art that follow the
 * system language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NavigationTests {

	[Fact]
	public void LoadingALevelPassesThroughTheEmptySceneBehindTheFader() {
		Game.Start();
		// The fader path is checked in three stages: one frame after the request the event system
		// is switched off, the run reaches scene 11 by way of scene 14, and input comes back
		// afterwards.
		LandingPageUIManager.landingPageManager.LoadLevel("LevelListing");
		Host.Frame();
		Assert.False(EventSystemScript.eventSystem.gameObject.activeSelf);
		HashSet<int> seen = new HashSet<int>();
		// Add comes first so that every polled index is recorded, including the ones that are not
		// 11. Add returns false for an index already recorded, so the predicate can only pass on
		// the first poll that finds scene 11 loaded.
		Assert.True(Game.RunUntil(() => seen.Add(Application.loadedLevel) && Application.loadedLevel == 11, 5f));
		Assert.Contains(14, seen);
		Assert.True(Game.RunUntil(() => EventSystemScript.eventSystem.gameObject.activeSelf, 2f));
		Assert.Empty(Host.errors);
	}

	[Theory]
	[InlineData("LevelListing", 11)]
	[InlineData("CreditsScene", 12)]
	[InlineData("HowToPlay", 13)]
	public void BackKeyReturnsHomeAndQuitsFromHome(string scene, int index) {
		Game.Start();
		Game.Load(scene, index);
		Host.PressKey(KeyCode.Escape);
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 0, 5f));
		// The run waits a second on the home scene before the second Escape is sent.
		Host.RunSeconds(1f);
		Host.PressKey(KeyCode.Escape);
		Host.RunFrames(2);
		Assert.True(Host.quit);
		Assert.True(Game.Logged("Save called"));
	}

	[Fact]
	public void LastLevelPlayedAndInvalidScenes() {
		Game.Start();
		Game.Data.lastLevelPlayed = 3;
		Game.Load("LastLevelPlayed", 3);
		// One call passes an out-of-range number and the other a scene name that does not exist.
		// Each must log "Invalid Level number" once, giving the count of 2 below, and scene 3 must
		// stay loaded.
		ManagerScript.manager.LoadLevel(99);
		ManagerScript.manager.LoadLevel("NoSuchScene");
		Host.RunSeconds(2f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, Host.log.FindAll(l => l == "Invalid Level number").Count);
	}
}

public class ListingTests {

	[Fact]
	public void ItemsShowLocksAndPanelsAndPlayLoadsTheLevel() {
		Game.Start();
		Game.Data.unlockedLevel = 3;
		// levelData is indexed from zero, so entry 1 fills the panel of the Level2 button checked
		// below.
		Game.Data.levelData[1].SetValues(42, 17, 2);
		Game.Load("LevelListing", 11);
		// With unlockedLevel 3, buttons 1 to 3 must show the unlocked sprite and buttons 4 to 10
		// the locked one.
		for (int level = 1; level <= 10; level++)
			Assert.Equal(level <= 3 ? "Sprites/LevelUnlocked" : "Sprites/LevelLocked", Game.Find<Button>("Level" + level).image.sprite.name);

		LevelListingUIManagerScript listing = Game.Find<LevelListingUIManagerScript>("LevelListing");
		GameObject item = Host.Find("Level2");
		listing.ShowDetailPopup(item);
		PanalScript panel = item.GetComponentsInChildren<PanalScript>()[0];
		Assert.Equal("42", panel.levelScore.text);
		Assert.Equal("17", panel.normalVehicles.text);
		Assert.Equal("2", panel.emergencyVehicles.text);

		// A second call on an item whose panel is open closes it. This sets the animator's "close"
		// flag, and the panel is destroyed within 2.1 seconds, which the Unity null check
		// confirms.
		listing.ShowDetailPopup(item);
		Assert.True(panel.GetComponent<Animator>().GetBool("close"));
		Host.RunSeconds(2.1f);
		Assert.True(panel == null);

		GameObject locked = Host.Find("Level5");
		// A locked level adds no detail panel under its item and creates a LockedPanel clone in
		// its place.
		listing.ShowDetailPopup(locked);
		Assert.Empty(locked.GetComponentsInChildren<PanalScript>());
		Assert.NotNull(Host.Find("LockedPanel(Clone)"));

		listing.ShowDetailPopup(item);
		item.GetComponentsInChildren<PanalScript>()[0].PlayButtonClicked();
		// Play on the Level2 panel has to load scene 2.
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 2, 5f));
	}
}

public class SoundTests {

	static AudioSource Foreground() { return SoundManagerScript.soundManager.GetComponent<AudioSource>(); }

	[Fact]
	public void VolumeButtonsTurnSoundOffAndOnAndTheStatesSurviveARestart() {
		string folder = Game.NewDataFolder();
		Game.Start(null, folder);
		VolumnbtnScript volume = Game.Find<VolumnbtnScript>("VolumeBtn");
		// The listener has to show the VolumeButtons group within 3 seconds.
		volume.volumnClickListener();
		Host.RunSeconds(3f);
		Assert.True(Host.Find("VolumeButtons").activeSelf);
		volume.TurnForegroundVolumn();
		Assert.False(Foreground().enabled);
		Assert.Equal("SoundTexture/foregroundOff", Game.Find<Image>("ForegroundVolumeBtn").sprite.name);
		// With only the foreground off, VolumeBtn shows no sprite. It shows volumnOff only once
		// the background is off as well.
		Assert.Null(Game.Find<Image>("VolumeBtn").sprite);
		volume.TurnBackgroundVolumn();
		Assert.Equal("SoundTexture/volumnOff", Game.Find<Image>("VolumeBtn").sprite.name);
		Assert.False(Game.Data.foreMusicState || Game.Data.backMusicState);
		Application.Quit();

		// A second start on the same data folder must bring back both off states that were saved
		// before the quit.
		Game.Start(null, folder);
		Assert.False(Foreground().enabled);
		Assert.Equal("SoundTexture/volumnOff", Game.Find<Image>("VolumeBtn").sprite.name);
		Game.Find<VolumnbtnScript>("VolumeBtn").TurnForegroundVolumn();
		Assert.True(Foreground().enabled);
		// Turning only the foreground back on already switches VolumeBtn to volumnOn.
		Assert.Equal("SoundTexture/volumnOn", Game.Find<Image>("VolumeBtn").sprite.name);
		Game.Find<VolumnbtnScript>("VolumeBtn").TurnBackgroundVolumn();
		Assert.True(Game.Get<AudioSource>(SoundManagerScript.soundManager, "backgroundSrc").isPlaying);
	}

	[Fact]
	public void WaitingCarsHonkAndStillDoAfterALevelIsLeftMidHorn() {
		// Seed 11 fixes UnityEngine.Random so that the honking starts at the same point on every
		// run. Child source 3 of the sound manager is the one whose one-shots are counted.
		Game.StartLevel(1, () => UnityEngine.Random.seed = 11);
		AudioSource horn = SoundManagerScript.soundManager.GetComponentsInChildren<AudioSource>()[3];
		Assert.True(Game.RunUntil(() => horn.oneShots.Count > 0, 40f));
		Game.Find<GamePlayUIManagerScript>("GamePlayUI").LoadLevel("LevelListing");
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 11, 5f));
		// Level 1 is started again after it was left during a horn, and the horn must still play
		// new one-shots within 40 seconds.
		Game.StartLevel(1, null, false);
		int horns = horn.oneShots.Count;
		Assert.True(Game.RunUntil(() => horn.oneShots.Count > horns, 40f));
	}

	[Fact]
	public void GrillPlaysOnceAndTapSoundsOnlyForInteractableButtons() {
		Game.Start();
		LandingPageGrillScript grill = Game.Find<LandingPageGrillScript>("Grill");
		grill.PlayGrillSound();
		Host.Frame();
		// The method is called once directly and once through SendMessage, and the clip must play
		// only once.
		Host.Find("Grill").SendMessage("PlayGrillSound", null, SendMessageOptions.DontRequireReceiver);
		Assert.Single(Foreground().oneShots, c => c.name == "Sounds/Grill");

		GameObject help = Host.Find("HelpBtn");
		LandingPageUIManager.landingPageManager.FilterBtnTapRequest(help);
		help.GetComponent<Button>().interactable = false;
		// The first request is made while the button is interactable and the second after it is
		// disabled. Only the first may play a tap clip.
		LandingPageUIManager.landingPageManager.FilterBtnTapRequest(help);
		Assert.Single(Foreground().oneShots, c => c.name == "Sounds/ButtonTap");
	}
}

public class RateAndAlertTests {

	/// <summary>
	/// Sets the first-launch flag and a launch count of 5 before startup, so the startup that
	/// follows is the sixth launch.
	/// </summary>
	static void SixthLaunch() {
		PlayerPrefs.SetInt("gameLaunchedFirstTime", 1);
		PlayerPrefs.SetInt("LauchCount", 5);
	}

	[Theory]
	[InlineData(MNDialogResult.RATED, -1)]
	[InlineData(MNDialogResult.DECLINED, -1)]
	[InlineData(MNDialogResult.REMIND, 0)]
	public void RatePromptComesOnTheSixthLaunch(MNDialogResult answer, int count) {
		string folder = Game.NewDataFolder();
		Game.Start(SixthLaunch, folder);
		Assert.Null(MobileNativeRateUs.shown);
		Host.RunSeconds(4f);
		MobileNativeRateUs.shown.Answer(answer);
		Assert.Equal(count, PlayerPrefs.GetInt("LauchCount"));
		Assert.Equal(answer == MNDialogResult.RATED, Host.openedUrls.Contains("market://details?id=com.example.trafficmadnessfree"));
		Application.Quit();

		Game.Start(null, folder);
		Host.RunSeconds(5f);
		Assert.Null(MobileNativeRateUs.shown);
		// On the next start no prompt appears. A count of -1 is kept as it is, while 0 goes up to
		// 1.
		Assert.Equal(count == -1 ? -1 : 1, PlayerPrefs.GetInt("LauchCount"));
	}

	[Fact]
	public void RateUsAndWebsiteOpenTheirAddressOnlyWithInternet() {
		Game.Start();
		Host.RunSeconds(1f);
		LandingPageUIManager.landingPageManager.RateUS();
		LandingPageUIManager.landingPageManager.VisitOurWebSite();
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.trafficmadnessfree", "http://gamestudio.example" }, Host.openedUrls);

		// Without reachability neither call opens an address, and each one adds an alert window
		// under LandingPage instead.
		Game.Start(() => Host.reachability = NetworkReachability.NotReachable);
		LandingPageUIManager.landingPageManager.RateUS();
		LandingPageUIManager.landingPageManager.VisitOurWebSite();
		Assert.Empty(Host.openedUrls);
		Assert.Equal(2, Host.Find("LandingPage").GetComponentsInChildren<AlertWinScript>().Length);
	}

	[Theory]
	[InlineData("noInternet", "Pnl_InternetNotAvailable")]
	[InlineData("FBInvite", "Pnl_InviteFriendInfo")]
	[InlineData("FBPost", "Pnl_PostOnFBInfo")]
	[InlineData("earned200Points", "Pnl_Earned200Points")]
	[InlineData("unknown", null)]
	public void EachAlertShowsItsPanelUnderTheLandingPage(string alert, string panel) {
		Game.Start();
		LandingPageUIManager.landingPageManager.ShowAlert(alert);
		AlertWinScript[] shown = Host.Find("LandingPage").GetComponentsInChildren<AlertWinScript>();
		Assert.Equal(panel == null ? 0 : 1, shown.Length);
		if (panel == null)
			Assert.True(Game.Logged("Alert not supported unknown"));
		else
			Assert.True(shown[0].gameObject.activeSelf && shown[0].name == panel + "(Clone)");
	}

	[Fact]
	public void WP8MessageDispatchesCompleteAndGoesAway() {
		Game.Start();
		MNWP8Message dialog = MNWP8Message.Create("Title", "Message");
		Assert.Equal("Message", dialog.message);
		bool completed = false;
		dialog.addEventListener("complete", () => completed = true);
		// The callback must run the "complete" listener and destroy the dialog by the next frame.
		dialog.onPopUpCallBack();
		Host.Frame();
		Assert.True(completed);
		Assert.True(dialog == null);
	}
}

public class LocalisationTests {

	[Theory]
	[InlineData(SystemLanguage.German, "Spielen", true)]
	[InlineData(SystemLanguage.Spanish, "Jugar", false)]
	[InlineData(SystemLanguage.English, "Play", false)]
	public void TextsImagesAndButtonsFollowTheSystemLanguage(SystemLanguage language, string play, bool localisedArt) {
		Game.Start(() => Host.language = language);
		Assert.Equal(play, Game.Find<Text>("PlayText").text);
		string prefix = localisedArt ? "Localization/" + language + "-" : "Sprites/";
		Assert.Equal(prefix + "Title", Game.Find<Image>("Title").sprite.name);
		Assert.Equal(prefix + "HelpBtn", Game.Find<Image>("HelpBtn").sprite.name);
		Assert.Equal(localisedArt ? prefix + "HelpBtnPressed" : null, Game.Find<Button>("HelpBtn").spriteState.pressedSprite?.name);
	}
}
