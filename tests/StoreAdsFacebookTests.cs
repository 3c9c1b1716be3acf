/*
 * Covers the store, banner ads and Facebook actions, using BillingStandIn to decide whether the
 * next purchase is paid. Store tests open the store from the home scene or from over a crashed
 * level and check the score and the ad-free state. The ad test follows the banner from level start
 * through level end to the ad-free purchase, and the Facebook tests cover posting, inviting and
 * the offline case.
 */
using System.IO;
using GoogleMobileAds.Api;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests {

	static StoreScript Store { get { return Game.Find<StoreScript>("Store"); } }

	/// <summary>
	/// Waits until the target scene is loaded and the event system is active again, so that the
	/// store can take input.
	/// </summary>
	static void OpenStore(int scene) {
		LandingPageUIManager.landingPageManager.VisitStore();
		Assert.True(Game.RunUntil(() => Application.loadedLevel == scene && EventSystemScript.eventSystem.gameObject.activeSelf, 5f));
	}

	[Fact]
	public void PurchasesAddPointsOnlyWhenPaidAndBackGoesHome() {
		Game.Start();
		Game.Data.totalScore = 50;
		OpenStore(15);
		Assert.Equal("50", Store.textField.text);
		Store.Buy200Points();
		// With no payment queued, neither purchase changes the score or the ad-free pref.
		Store.BuyAdFreeSupport();
		Assert.Equal(50, Game.Data.totalScore);
		Assert.Equal(0, PlayerPrefs.GetInt("paidToRemoveAds"));
		int expected = 50;
		foreach (int pack in new[] { 200, 500, 1000, 2000, 4000 }) {
			BillingStandIn.PayNextPurchase();
			// Each pack method is called by name and must add its points: 50 becomes 250, 750,
			// 1750, 3750 and then 7750, with the store text following each time.
			Store.SendMessage("Buy" + pack + "Points");
			expected += pack;
			Assert.Equal(expected, Game.Data.totalScore);
			Assert.Equal(expected + "", Store.textField.text);
		}
		Assert.True(Game.Logged("Save called"));
		BillingStandIn.PayNextPurchase();
		Store.BuyAdFreeSupport();
		Assert.Equal(1, PlayerPrefs.GetInt("paidToRemoveAds"));
		Store.GoBack();
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 0, 5f));
		Host.RunSeconds(1f);
		// After the ad-free purchase the store opens as scene 16 instead of 15 and has no ad-free
		// button.
		OpenStore(16);
		Assert.Null(Host.Find("AdFreeBtn"));
	}

	[Fact]
	public void StoreOverACrashedLevelComesBackWithTheNewScore() {
		Game.CrashLevel1();
		Host.RunSeconds(4.5f);
		GamePlayUIManagerScript ui = Game.Find<GamePlayUIManagerScript>("GamePlayUI");
		// The use-points button is disabled 4.5 seconds after the crash.
		Assert.False(Game.Get<Button>(ui, "usePointsBtn").interactable);
		ui.VisitStore();
		Assert.True(Game.RunUntil(() => Store != null && EventSystemScript.eventSystem.gameObject.activeSelf, 5f));
		// The store is shown while scene 1 stays loaded and its Signal0 object remains.
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Host.Find("Signal0"));
		BillingStandIn.PayNextPurchase();
		Store.Buy500Points();
		Store.GoBack();
		Assert.True(Game.RunUntil(() => Store == null && EventSystemScript.eventSystem.gameObject.activeSelf, 5f));
		Assert.Null(Host.Find("StoreCamera"));
		// Going back removes the store camera, shows the new total in the crash view and enables
		// the use-points button.
		Assert.Equal(Game.Data.totalScore + "", ui.crashScoreView.text);
		Assert.True(Game.Get<Button>(ui, "usePointsBtn").interactable);
		Assert.True(BannerView.AnyShown);
	}
}

public class AdsTests {

	static void CompleteLevel1() {
		Game.StartLevel(1, null, false);
		Assert.False(BannerView.AnyShown);
		// Eleven vehicle updates, with only the first passing true, finish level 1.
		for (int i = 0; i < 11; i++)
			ScoreManagerScript.scoreManager.UpdateVehicleCount(0, 0, i == 0);
	}

	[Fact]
	public void BannerIsRequestedForALevelShownAtTheEndHiddenOnLeavingAndGoneAfterTheAdFreePurchase() {
		Game.Start();
		CompleteLevel1();
		Assert.True(Game.Logged("Ad banner loaded"));
		Assert.True(BannerView.AnyShown);
		Game.Find<GamePlayUIManagerScript>("GamePlayUI").LoadLevel("HomeScene");
		// The banner is hidden as soon as the load is requested, before the scene changes.
		Assert.False(BannerView.AnyShown);
		Assert.True(Game.RunUntil(() => Application.loadedLevel == 0, 5f));
		Host.RunSeconds(1f);

		BillingStandIn.PayNextPurchase();
		Soomla.Store.IN_APP_Purchase_Script.IAP_script.BuyAdsFreeVersion();
		Host.log.Clear();
		// After the ad-free purchase a completed level must not load a banner at all.
		CompleteLevel1();
		Assert.False(Game.Logged("Ad banner loaded"));
		Assert.False(BannerView.AnyShown);
	}
}

public class FacebookTests {

	[Fact]
	public void PostEarns200PointsOnceAndACancelledPostNothing() {
		Game.Start();
		Host.RunSeconds(1f);
		Assert.NotNull(Host.Find("UnityFacebookSDKPlugin").GetComponent<Facebook.AndroidFacebook>());
		// One second after startup the Facebook component exists and the loader is gone.
		Assert.Empty(Host.Find("UnityFacebookSDKPlugin").GetComponentsInChildren<Facebook.AndroidFacebookLoader>());
		Animator glow = Game.Find<Animator>("PostOnFBBtn");
		// A cancelled post still logs the player in but gives no points. A post that goes through
		// adds 200 points, shows the earned panel and leaves the "shine" flag unchanged for 4
		// seconds.
		Facebook.AndroidFacebook.cancelDialogs = true;
		FacebookScript.FBScript.PostOnFacebook();
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(0, Game.Data.totalScore);
		Facebook.AndroidFacebook.cancelDialogs = false;
		FacebookScript.FBScript.PostOnFacebook();
		Assert.Equal(200, Game.Data.totalScore);
		Assert.True(Host.Find("Pnl_Earned200Points(Clone)").activeSelf);
		bool shine = glow.GetBool("shine");
		Host.RunSeconds(4f);
		Assert.Equal(shine, glow.GetBool("shine"));
	}

	[Fact]
	public void InviteUsesTheLocalisedTitle() {
		Game.Start(() => Host.language = SystemLanguage.German);
		Host.RunSeconds(1f);
		FacebookScript.FBScript.InviteFriendOnFB();
		Assert.True(Game.Logged("FB: Request dialog: Einladungen senden | Ich habe Spaß daran, den Verkehr meiner Stadt zu lenken, und du?"));
		Assert.True(Game.Logged("FB: Request sent"));
	}

	[Fact]
	public void WithoutInternetPostAndInviteShowTheNoInternetAlert() {
		Game.Start(() => Host.reachability = NetworkReachability.NotReachable);
		Host.RunSeconds(1f);
		FacebookScript.FBScript.PostOnFacebook();
		FacebookScript.FBScript.InviteFriendOnFB();
		// Offline, each action shows its own no-internet panel and neither one logs the player in.
		Assert.Equal(2, Host.FindAll("Pnl_InternetNotAvailable(Clone)").Count);
		Assert.False(FB.IsLoggedIn);
	}
}
