/*
 * Handles the landing screen's buttons: scene loads, tap sounds, rating and website links, the
 * store, and popups built from Resources prefabs. On Start it publishes itself as the static
 * landingPageManager. When the saved total is under 200, it also loops a shine animation on the
 * post button until StopGlowing stops every coroutine on this component. The link methods retry
 * every 0.5 s while LaunchTimeScript's internetAvailable has no value.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LandingPageUIManager : MonoBehaviour {

  public static LandingPageUIManager landingPageManager;

  [SerializeField] private Transform PostOnFBbtn;

  private Animator btnAnimator;

  private void Start() {
    
    landingPageManager = this;

    btnAnimator = PostOnFBbtn.GetComponent<Animator> ();

    if (ManagerScript.manager.gameData.totalScore < 200) {

      Debug.Log ("Start glowing");
      StartCoroutine (GlowRegularly ());

    }

  } 

  /// <summary>
  /// Loops forever with shine on for 0.5 s and off for 3 s, a 3.5 s cycle; only stopping the
  /// coroutine ends it.
  /// </summary>
  IEnumerator GlowRegularly() {
    while (true) {

      // Glow effect for half a second
      btnAnimator.SetBool ("shine", true);
      yield return new WaitForSeconds (0.5f);

      // Stop Glow for 3 seconds
      btnAnimator.SetBool ("shine", false);
      yield return new WaitForSeconds (3f);

    }
  }

  public void StopGlowing() {
    StopAllCoroutines ();
  }

	public void LoadLevel(string levelName) {
		ManagerScript.manager.LoadLevel (levelName);
	}
		
	public void PlayBtnTapSound() {
		SoundManagerScript.soundManager.ButtonTapSound ();
	}

	/// <summary>
	/// obj must be a GameObject with a Button; the tap sound plays only while that button is
	/// interactable.
	/// </summary>
	public void FilterBtnTapRequest(Object obj) {
		GameObject btn = obj as GameObject;
		bool playSound = btn.GetComponent<Button> ().interactable;
		if (playSound) {
			PlayBtnTapSound();
		}
	}

  public void RateUS() {

    // internetAvailable is a nullable bool, and null means there is no result yet. In that case
    // this method re-invokes itself by name after 0.5 s until a value arrives; false shows the
    // noInternet alert.
    if (LaunchTimeScript.launchScript.internetAvailable == null) {
      Invoke ("RateUS", 0.5f);
      return;
    }

    if (!LaunchTimeScript.launchScript.internetAvailable.Value) {
      ShowAlert ("noInternet");
      return;
    }
  
    Debug.Log ("Goto Rate Page");
    // Only iPhone and Android open a page; other platforms stop after the log.
    if (Application.platform == RuntimePlatform.IPhonePlayer) {
      Application.OpenURL ("https://itunes.apple.com/us/app/traffic-madness!/id989123582?ls=1&mt=8");
    } else if (Application.platform == RuntimePlatform.Android) {
      Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.trafficmadnessfree");
    }
  }

  public void VisitOurWebSite() {
    
    if (LaunchTimeScript.launchScript.internetAvailable == null) {
      Invoke ("VisitOurWebSite", 0.5f);
      return;
    }

    if (!LaunchTimeScript.launchScript.internetAvailable.Value) {
      ShowAlert ("noInternet");
      return;
    }

    Application.OpenURL ("http://gamestudio.example");
  }

  /// <summary>
  /// Each known msg maps to one Resources prefab, and unknown ones are only logged. The popup is
  /// parented here with worldPositionStays false and needs an AlertWinScript.
  /// </summary>
  public void ShowAlert(string msg) {
    GameObject prefab = null;
    switch (msg) {
      case "noInternet" :
        prefab = Instantiate (Resources.Load ("Pnl_InternetNotAvailable"), Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case "FBInvite":
        prefab = Instantiate (Resources.Load ("Pnl_InviteFriendInfo"), Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case "FBPost":
        prefab = Instantiate (Resources.Load ("Pnl_PostOnFBInfo"), Vector3.zero, Quaternion.identity) as GameObject;
        break;
      case "earned200Points":
        prefab = Instantiate (Resources.Load ("Pnl_Earned200Points"), Vector3.zero, Quaternion.identity) as GameObject;
        break;
      default:
        Debug.Log ("Alert not supported " + msg);
        break;
    }
    if (prefab != null) {
      prefab.transform.SetParent (this.transform, false);
      prefab.GetComponent<AlertWinScript>().ShowAlertWindow();  
    }

  }

  public void VisitStore() {

    // GetInt returns 0 for a missing key, so a player with nothing saved loads scene 15, and a
    // stored 1 loads scene 16.
    int adsRemoved = PlayerPrefs.GetInt ("paidToRemoveAds");

    if  (adsRemoved == 1) { 
      ManagerScript.manager.LoadLevel (16);
    } else if (adsRemoved == 0) {
      ManagerScript.manager.LoadLevel (15);
    }
   
  }



}
