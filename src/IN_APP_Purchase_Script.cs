using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Soomla.Store {

	/// <summary>
	/// Persistent buyer for the store screen: points packs are added to the total once the market
	/// reports the purchase, and the ad-free purchase removes the banner for good.
	/// </summary>
	public class IN_APP_Purchase_Script : MonoBehaviour {

		public static IN_APP_Purchase_Script IAP_script;

		private const string adsFreeItemId = "ads_free_version";
		private const string pointsItemPrefix = "points_";

		private Text pointsField;

		void Awake () {
			if(IAP_script == null){
				IAP_script = this;
				DontDestroyOnLoad(gameObject);
				return;
			}

			if(IAP_script != this){
				Destroy(gameObject);
				return ;
			}
		}

		void OnEnable(){
			StoreEvents.OnMarketPurchase += OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		}

		void OnDisable(){
			StoreEvents.OnMarketPurchase -= OnMarketPurchase;
			StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		}

		//the store screen hands over its label so a completed purchase can refresh it
		public void SetPointsFieldReference(Text field){
			pointsField = field;
		}

		public void Buy200Points(){
			StoreInventory.BuyItem(pointsItemPrefix + 200);
		}

		public void Buy500Points(){
			StoreInventory.BuyItem(pointsItemPrefix + 500);
		}

		public void Buy1000Points(){
			StoreInventory.BuyItem(pointsItemPrefix + 1000);
		}

		public void Buy2000Points(){
			StoreInventory.BuyItem(pointsItemPrefix + 2000);
		}

		public void Buy4000Points(){
			StoreInventory.BuyItem(pointsItemPrefix + 4000);
		}

		public void BuyAdsFreeVersion(){
			StoreInventory.BuyItem(adsFreeItemId);
		}

		private void OnMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra){
			if(item.ItemId == adsFreeItemId){
				PlayerPrefs.SetInt("paidToRemoveAds", 1);
				PlayerPrefs.Save();
				GoogleMobileAdsScript.ads.HideAds();
				return ;
			}

			int points = int.Parse(item.ItemId.Substring(pointsItemPrefix.Length));
			ManagerScript.manager.gameData.totalScore += points;
			ManagerScript.manager.SaveData();

			if(pointsField != null){
				pointsField.text = ManagerScript.manager.gameData.totalScore + "";
			}
		}

		private void OnMarketPurchaseCancelled(PurchasableVirtualItem item){
			Debug.Log("Purchase not completed " + item.ItemId);
		}
	}
}
