using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Persistent banner ad: requested when a level loads, shown on a crash or a completion, hidden when
/// the level is left. Players who paid to remove ads never get a banner.
/// </summary>
public class GoogleMobileAdsScript : MonoBehaviour {

	public static GoogleMobileAdsScript ads;

	[SerializeField]
	private string adUnitId = "ca-app-pub-0000000000000000/0000000000";

	private BannerView bannerView;

	void Awake () {
		if(ads == null){
			ads = this;
			DontDestroyOnLoad(gameObject);
			return;
		}

		if(ads != this){
			Destroy(gameObject);
			return ;
		}
	}

	private bool AdsRemoved(){
		return PlayerPrefs.GetInt("paidToRemoveAds") == 1;
	}

	//the banner is loaded hidden, ready for ShowAds
	public void RequestAds(){
		if(AdsRemoved()){
			return ;
		}

		if(bannerView != null){
			bannerView.Destroy();
		}
		bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
		bannerView.Hide();
	}

	public void ShowAds(){
		if(bannerView != null && !AdsRemoved()){
			bannerView.Show();
		}
	}

	public void HideAds(){
		if(bannerView != null){
			bannerView.Hide();
		}
	}
}
