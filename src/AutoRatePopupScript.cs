/*
 * Shows a native rate-the-app dialog on every sixth launch and stops asking once the player rates
 * or declines. A single instance survives scene loads. At Start it counts launches in PlayerPrefs
 * and starts the prompt coroutine when the count passes the threshold. The dialog's result handler
 * writes -1 to the same key, so later launches return early.
 */
using UnityEngine;
using System.Collections;
using Facebook;

public class AutoRatePopupScript : MonoBehaviour {
	
	
	private static AutoRatePopupScript autoRateScript;
	
	[SerializeField]
	private string[] titleConversions ;

	[SerializeField]
	private string[] messageConversions ;

	[SerializeField]
	private string[] noThanksConversions ;

	[SerializeField]
	private string[] laterConversions ;

	[SerializeField]
	private string[] RateAppConversions;
	
	/// <summary>
	/// Start prompts when the incremented count exceeds this value, so 5 means the sixth counted
	/// launch.
	/// </summary>
	int lauchCountBeforePrompting = 5 ;
	
	[SerializeField]
	 string appleId = string.Empty;
	
	[SerializeField]
	 string androidAppUrl = "market://details?id=com.google.earth";
	
	void Awake () {
		
		if (autoRateScript == null) {
			
			autoRateScript = this ;
			
			DontDestroyOnLoad(gameObject);
			
			
		} else if (autoRateScript != this) {
			
			Destroy(gameObject);
			
		}
		
	}
	
	void  Start (){
		
		// GetInt returns 0 when the key is missing, so a fresh install starts counting from zero.
		int launchCount = PlayerPrefs.GetInt ("LauchCount") ;
		
		if (launchCount == -1) {
			
			Debug.Log("user has already rated the app, count is : " + launchCount) ;
			
			return;
		}
		
		
		
		// Example: a stored 5 becomes 6, which exceeds 5, so the count is reset to 0 and saved
		// before the delayed dialog appears. A stored 2 just saves 3.
		if ((++launchCount) > lauchCountBeforePrompting) {
			launchCount = 0 ;
			
			StartCoroutine(PromptToRate ()) ;
			
		}
		
		Debug.Log ("updated count: " + launchCount) ;
		
		PlayerPrefs.SetInt ("LauchCount", launchCount);
	}
	
	private IEnumerator PromptToRate() {
		
		yield return new WaitForSeconds (4f);
		
		
		string title = "Traffic Madness!" ;
		string message =  "Would you like to rate it now?" ;
		string yes = "Rate app" ;
		string later = "Later" ;
		string no = "No, thanks" ;
		
		
		int index = LaunchTimeScript.launchScript.langIndex ;
		
		
		// -1 keeps the English defaults. Any other index must be valid in all five localized
		// arrays.
		if(index != -1 ) {
			
			title = titleConversions[index] ;
			message =  messageConversions[index] ;
			yes = RateAppConversions[index]  ;
			later = laterConversions[index] ;
			no = noThanksConversions[index] ;
			
		}
		
		
		
		MobileNativeRateUs ratePopUp = new MobileNativeRateUs(title, message, yes, later, no) ;
		
		ratePopUp.SetAppleId(appleId);
		ratePopUp.SetAndroidAppUrl(androidAppUrl);
		
		//subscribe on result event to know what user did
		ratePopUp.OnComplete += OnRatePopUpClose;
		
		//Display native pop-up
		ratePopUp.Start();
		
	}
	
	void OnRatePopUpClose(MNDialogResult result) {
		
		//parsing result
		switch(result) {
			
		case MNDialogResult.RATED :
			//user picked Rate option
			Debug.Log("Rate Option pickied");
			
			PlayerPrefs.SetInt ("LauchCount", -1);//-1 represents the user has rated the app
			
			break;
		// Remind writes nothing, so the 0 already saved in Start stands and the dialog returns
		// after another six launches.
		case MNDialogResult.REMIND :
			//user picked Remind option
			Debug.Log("Remind Option pickied");
			
			break;
		case MNDialogResult.DECLINED :
			//user picked No, thanks option
			Debug.Log("Declined Option pickied");
			
			PlayerPrefs.SetInt ("LauchCount", -1);//-1 represents the user has rated the app
			
			break;
		}
	}
}
