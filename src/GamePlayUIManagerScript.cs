/*
 * Drives the in-game overlay panels: pause, crash, buy-shields, level-complete and alerts. It does
 * this by enabling Animators, setting their bool parameters and dimming the scene with a dark
 * background image. Most entry points are public so UI events can call them, and they hand
 * game-state work to the ManagerScript, ScoreManagerScript, SoundManagerScript and
 * GoogleMobileAdsScript singletons. The pause button's interactable flag is shared across the
 * panels: pause, crash and congratulation views turn it off, while closing pause or crash turns it
 * back on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GamePlayUIManagerScript : MonoBehaviour {

  [SerializeField] private Animator pauseMenuAnimator;
  [SerializeField] private Animator crashMenuAnimator;
  [SerializeField] private Animator buyShieldsAnimator;
  [SerializeField] private Animator congratsImageAnimator;
  [SerializeField] private Animator congratsTextAnimator;
  [SerializeField] private Animator vehicleTickAnimator;
  [SerializeField] private Animator emergencyTickAnimator;
  [SerializeField] private Image darkBground;
  [SerializeField] internal Button pauseBtn;
  [SerializeField] private Button usePointsBtn;
  [SerializeField] private GameObject nextLevelBtn;
  [SerializeField] private GameObject fbBtn;
  [SerializeField] private GameObject videeAdImg;

  public Text gamePlayScoreView;
  public Text crashScoreView;
  public Text crashShieldView;
  public Text congratsText;

  private void OpenPauseMenu () {
    pauseBtn.interactable = false;
    darkBground.gameObject.SetActive (true);
    // The animator is enabled on opening, and closing only flips isHidden, so it stays enabled and
    // can animate the menu back out.
    pauseMenuAnimator.enabled = true;
    pauseMenuAnimator.SetBool ("isHidden", false);
    SoundManagerScript.soundManager.PauseMenuSound();
  }

  private void ClosePauseManu() {
    pauseBtn.interactable = true;
    darkBground.gameObject.SetActive (false);
    pauseMenuAnimator.SetBool ("isHidden", true);
  }

  /// <summary>
  /// Waits delay seconds, then deactivates obj; obj must be a GameObject, because the as-cast
  /// yields null for anything else.
  /// </summary>
  IEnumerator ToggleOff(Object obj, float delay) {
    yield return new WaitForSeconds (delay);
    GameObject img = obj as GameObject;
    img.SetActive (false);
  }

  /// <summary>
  /// Locks the pause button at once and shows the saved total. After 3 s it dims the screen and
  /// slides the crash menu in, and 1 s later it shows ads, about 4 s after the call.
  /// </summary>
  public IEnumerator CrashHasOccured() {

    pauseBtn.interactable = false;

    // Show total score
    crashScoreView.text = ManagerScript.manager.gameData.totalScore + string.Empty;

    // Wait for 3 seconds before showing.
    yield return new WaitForSeconds (3f);
    darkBground.gameObject.SetActive(true);
    crashMenuAnimator.enabled = true;
    crashMenuAnimator.SetBool ("slideIn", true);
    yield return new WaitForSeconds (1f);
    GoogleMobileAdsScript.ads.ShowAds ();
  }

  public void HideCrashPanel() {
    pauseBtn.interactable = true;
    darkBground.gameObject.SetActive (false);
    crashMenuAnimator.SetBool ("slideIn", false);
  }

  public void ShowBuyShieldPanel() {
    // slideOut moves the crash menu aside so the buy-shields panel can slide in; the crash menu's
    // slideIn flag is left true.
    crashMenuAnimator.SetBool ("slideOut", true);
    buyShieldsAnimator.enabled = true;
    buyShieldsAnimator.SetBool ("isHidden", false);
  }

  public void SayCongratulations() {

    pauseBtn.interactable = false;

    // The current scene's build index is used as-is, both for the noOfLevels comparison and as the
    // number written into the text.
    int nextLevel = Application.loadedLevel;

    // From the last level upward there is no next level to load, so the next-level button gives way to
    // the Facebook button.
    if (nextLevel >= ManagerScript.noOfLevels) {
      nextLevelBtn.SetActive (false);
      fbBtn.SetActive (true);
    }

    // The number goes before the text for Arabic and after it otherwise; e.g. "Level " with index
    // 4 becomes "Level 4".
    if (LaunchTimeScript.launchScript.systemLang == SystemLanguage.Arabic.ToString()) {
      congratsText.text = nextLevel + congratsText.text; 
    } else {
      congratsText.text = congratsText.text + nextLevel;
    }

    congratsImageAnimator.enabled = true;
    congratsTextAnimator.enabled = true;

  }

  /// <summary>
  /// The UI is updated first, and then ManagerScript receives the same flag, for both opening and
  /// closing.
  /// </summary>
  public void PauseTheGame(bool P) {

    if (P) {
      OpenPauseMenu();
    } else {
      ClosePauseManu();
    }

    ManagerScript.manager.PauseTheGame(P);

  }

  public void ShowVehicleTick() {
    vehicleTickAnimator.enabled = true;
  }

  public void ShowEmergencyTick() {
    emergencyTickAnimator.enabled = true;
  }

  public void ToogleBtnLightOff(Object obj) {
    StartCoroutine (ToggleOff(obj, 0.4f));
  }


  public void ReStartLevel() {
    GoogleMobileAdsScript.ads.HideAds ();
    ManagerScript.manager.LoadLevel (Application.loadedLevel);
  }

  public void EnablePointsButton(bool e) {
    usePointsBtn.interactable = e;
  }

  /// <summary>
  /// DeductPoints returns the remaining total shown on the crash panel, while the gameplay label
  /// reads scoreManager.score. The game resumes through the ContinueGame coroutine. HideCrashPanel
  /// runs 0.5 s later through Invoke by name, so renaming it breaks this call.
  /// </summary>
  public void UsePoints() {

    int updateScore = ScoreManagerScript.scoreManager.DeductPoints ();
    crashScoreView.text = updateScore + string.Empty;
    gamePlayScoreView.text = ScoreManagerScript.scoreManager.score + string.Empty;

    StartCoroutine (ManagerScript.manager.ContinueGame());

    Invoke ("HideCrashPanel", 0.5f);

  }

  public void WatchVideoAd() {}

  public void ShowCountDown() {}

  /// <summary>
  /// Traffic stops and a 2 s music crossfade begins before the load is requested; ads are hidden
  /// afterwards.
  /// </summary>
  public void LoadLevel(string levelName) {
    TrafficGeneratorScript.trafficGenerator.StopGeneratingTraffic();
    SoundManagerScript.soundManager.CrossFadeToTitleMusic(2f);
    ManagerScript.manager.LoadLevel (levelName);
    GoogleMobileAdsScript.ads.HideAds ();
  }

  /// <summary>
  /// Loads the next build index; e.g. from index 5 it loads 6.
  /// </summary>
  public void LoadNextLevel() {
    int currentLevel = Application.loadedLevel;
    ManagerScript.manager.LoadLevel (++currentLevel);
  }

  public void PostOnFB() {
    FacebookScript.FBScript.PostOnFacebook();
  }

  /// <summary>
  /// Only "gameCompleted" maps to a Resources prefab; any other msg is just logged. The instance is
  /// parented here with worldPositionStays false so it keeps its local layout, and it must carry an
  /// AlertWinScript.
  /// </summary>
  public void ShowAlert(string msg) {
    GameObject prefab = null;
    switch (msg) {
    case "gameCompleted":
      prefab = Instantiate (Resources.Load ("Pnl_GameCompleted"), Vector3.zero, Quaternion.identity) as GameObject;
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

    EventSystemScript.eventSystem.gameObject.SetActive(false);
    SoundManagerScript.soundManager.StopEmergencySound ();


    // Fade In
    StartCoroutine (VisitStoreHelper ());

    // Hide Ads
    GoogleMobileAdsScript.ads.HideAds ();

  }

  /// <summary>
  /// Waits for the whole FadeIn before loading scene index 16 additively, so this scene and its
  /// state stay loaded underneath it.
  /// </summary>
  IEnumerator VisitStoreHelper() {
    yield return StartCoroutine (ScreenFaderScript.screenFader.FadeIn ());
    Application.LoadLevelAdditive (16);
  }

    /// <summary>
    /// Refreshes the crash score from the saved total. The points button is turned on only when
    /// HavePointsToResume is true; a false result leaves the button as it was.
    /// </summary>
    public void ComingBackFromStore() {

    // Update score
    crashScoreView.text = ManagerScript.manager.gameData.totalScore + string.Empty;

    // Update Points Button here.
    if (ScoreManagerScript.scoreManager.HavePointsToResume()) {
      EnablePointsButton(true);
    }
      
    // Fade the screen back out
    StartCoroutine(ScreenFaderScript.screenFader.FadeOut());

    GoogleMobileAdsScript.ads.ShowAds();

  }

  public void PlayBtnTapSound() {
    SoundManagerScript.soundManager.ButtonTapSound();
  }

}
