// Stand-in for Google Mobile Ads (an ad service, not here): a banner view keeps whether it is shown
// and serves no ad content. Loading a banner shows it, as the service does.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api {

	public enum AdPosition { Top, Bottom }

	public class AdSize {
		public static readonly AdSize Banner = new AdSize(320, 50);
		public readonly int width, height;

		public AdSize(int width, int height) { this.width = width; this.height = height; }
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView {
		static readonly List<BannerView> banners = new List<BannerView>();
		bool shown;

		static BannerView() { Host.resetting += delegate { banners.Clear(); }; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { banners.Add(this); }

		// host side: whether any banner is on screen
		public static bool AnyShown { get { return banners.Exists(b => b.shown); } }

		public void LoadAd(AdRequest request) {
			Debug.Log("Ad banner loaded");
			Show();
		}

		public void Show() {
			shown = true;
			Debug.Log("Ad banner shown");
		}

		public void Hide() { shown = false; }

		public void Destroy() {
			shown = false;
			banners.Remove(this);
		}
	}
}
