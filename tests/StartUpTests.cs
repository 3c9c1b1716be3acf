/*
 * Checks startup, pause and resume handling against a fresh data folder. A restart on the same
 * folder shows what the earlier run saved. The other tests check language detection and the
 * network check that Facebook initialisation depends on.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartUpTests {

	[Fact]
	public void FirstLaunchWritesPrefsOnceAndQuitSavesProgressForTheNextStart() {
		string folder = Game.NewDataFolder();
		Game.Start(null, folder);
		// On first launch the prefs are created with ads not paid for and a launch count of 1. The
		// player data starts with level 1 unlocked and 10 level entries, and the quit writes
		// playerData.dat.
		Assert.True(Game.Logged("Create new Player Prefs"));
		Assert.Equal(0, PlayerPrefs.GetInt("paidToRemoveAds"));
		Assert.Equal(1, PlayerPrefs.GetInt("LauchCount"));
		Assert.Equal(1, Game.Data.unlockedLevel);
		Assert.Equal(10, Game.Data.levelData.Length);
		Game.Data.totalScore = 321;
		Application.Quit();
		Assert.True(File.Exists(Path.Combine(folder, "playerData.dat")));

		Game.Start(null, folder);
		// The second start must not create the prefs again. It restores the score of 321 and
		// raises the launch count to 2.
		Assert.False(Game.Logged("Create new Player Prefs"));
		Assert.Equal(321, Game.Data.totalScore);
		Assert.Equal(2, PlayerPrefs.GetInt("LauchCount"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PauseSavesProgressAndResumeChecksTheNetworkAgain() {
		string folder = Game.NewDataFolder();
		Game.Start(null, folder);
		Game.Data.unlockedLevel = 4;
		Host.PauseApplication(true);
		Assert.True(Game.Logged("Application Paused and data is saved"));
		// Resuming resets internetAvailable to null, and the check has to set it again within half
		// a second.
		Host.PauseApplication(false);
		Assert.Null(LaunchTimeScript.launchScript.internetAvailable);
		Host.RunSeconds(0.5f);
		Assert.True(LaunchTimeScript.launchScript.internetAvailable);

		Game.Start(null, folder);
		Assert.Equal(4, Game.Data.unlockedLevel);
	}

	[Theory]
	[InlineData(SystemLanguage.German, 1)]
	[InlineData(SystemLanguage.English, -1)]
	[InlineData(SystemLanguage.Italian, -1)]
	public void SupportedSystemLanguageSetsLangIndex(SystemLanguage language, int langIndex) {
		Game.Start(() => Host.language = language);
		Assert.Equal(langIndex, LaunchTimeScript.launchScript.langIndex);
		Assert.Equal(language.ToString(), LaunchTimeScript.launchScript.systemLang);
	}

	[Theory]
	[InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, "127.0.0.1", true)]
	[InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, "198.51.100.1", false)]
	[InlineData(NetworkReachability.ReachableViaCarrierDataNetwork, "127.0.0.1", false)]
	[InlineData(NetworkReachability.NotReachable, "127.0.0.1", false)]
	public void ConnectivityFollowsTheNetworkAndThePing(NetworkReachability network, string pingAddress, bool available) {
		Game.Start(() => { Host.reachability = network; Host.pingAddress = pingAddress; });
		Host.RunSeconds(2.5f);
		Assert.Equal(available, LaunchTimeScript.launchScript.internetAvailable);
		Assert.Equal(available, Game.Logged("FB initialization called"));
	}
}
