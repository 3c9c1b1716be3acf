/*
 * Wraps the Facebook SDK for sharing a feed post and sending app invites, from a single instance
 * that survives scene loads. Awake starts a coroutine that waits for the launch script to report
 * connectivity and initializes the SDK only when online. Both public actions refuse with a
 * no-internet alert until the init callback has fired. Each action logs in first when needed,
 * using a callback that repeats the action's work. The response handlers parse the returned JSON,
 * and a successful post adds 200 points to the saved total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public class FacebookScript : MonoBehaviour
{

	private bool SdkInitialized;

	private string icon;
	private string link;

	[SerializeField]
	private string[] linkNameConversions ;

	[SerializeField]
	private string[] linkCaptionConversions ;

	[SerializeField]
	private string[] inviteTitleConversions ;


	public static FacebookScript FBScript = null;

	void Awake(){
		if (FBScript == null) {
			
			FBScript = this ;
			DontDestroyOnLoad(this.gameObject);

			StartCoroutine(InitializeSDK());

			
		} else if (FBScript != this) {
			
			Destroy(this.gameObject);
			
		}
		
	}

	IEnumerator InitializeSDK() {


		while(true){
		// internetAvailable is nullable: null means the check has not finished, so the loop polls
		// every half second. Once it has a value the loop ends, and a false result leaves the SDK
		// uninitialized for the rest of the run.
		if(LaunchTimeScript.launchScript.internetAvailable != null)
		{
				if(LaunchTimeScript.launchScript.internetAvailable.Value == true){
					FB.Init(SetInit , OnHideUnity, null);
					Debug.Log("FB initialization called") ;
				}
			break;
		}


			
		yield return new WaitForSeconds(0.5f);
		}

	}

	
	private void SetInit()
	{
		SdkInitialized = true;
		
	}
	/// <summary>
	/// The SDK calls this when its UI hides or shows the game, and a time scale of 0 freezes
	/// gameplay while the game is hidden.
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	public void PostOnFacebook(){

		if (!SdkInitialized) {
			LandingPageUIManager.landingPageManager.ShowAlert("noInternet");
			return;
		}


		if (!FB.IsLoggedIn) {
			FB.Login ("public_profile,user_friends,email", LoginCallback);
		} else {
			OnLoggedIn();
		}


	}

	private void LoginCallback(FBResult result) {

		// The callback also runs when login does not succeed, so the post goes ahead only if a
		// session now exists.
		if (FB.IsLoggedIn) {
			OnLoggedIn();				
		}
				
	}

	private void OnLoggedIn(){

		icon = "http://www.gamestudio.example/apps/traffic_madness_icon_256.png" ;

		// On any other platform, link keeps its previous value.
		if (Application.platform ==  RuntimePlatform.Android) {
			link = "https://play.google.com/store/apps/details?id=com.fenvilin.trafficmadnessfree" ;
		} else if (Application.platform ==  RuntimePlatform.IPhonePlayer) {
			link = "https://itunes.apple.com/us/app/traffic-madness!/id989123582?ls=1&mt=8" ;
		}

		string linkName = "Crazy Traffic in City!" ;
		string LinkCaption = "I'm enjoying controlling my city traffic, are you?" ;


		int index = LaunchTimeScript.launchScript.langIndex ;
		
		
		if(index != -1 ) {
			
			linkName = linkNameConversions[index] ;
			LinkCaption = linkCaptionConversions[index] ;
			
		}


		FB.Feed("" , link , linkName , LinkCaption , "" , icon , "","" , "" , "",null,LogCallback);




	}

	private void LogCallback(FBResult result) {

		Debug.Log ("result is: " + result.Text);
		if (result != null) {
			
			Debug.Log("Came in ahoo");
			
			Dictionary<string, object> responce = Json.Deserialize(result.Text) as Dictionary<string, object>;
			
			object temp = 0;
			
			// A "cancelled" key means the user closed the dialog. Only a "posted" key grants the
			// reward, and it is granted again on every such response.
			if(responce != null && responce.TryGetValue("cancelled" , out temp) ) {
				
				//cancelled
				Util.Log("Post cancelled");
				
			}
			else if(responce != null && responce.TryGetValue("posted" , out temp)) {
				//show success
				Util.Log("Posted successfully");

				ManagerScript.manager.gameData.totalScore += 200 ;
				
				LandingPageUIManager.landingPageManager.StopGlowing();


				LandingPageUIManager.landingPageManager.ShowAlert("earned200Points") ;
			}
			
		}
		else {
			
			Debug.Log("result is empty");
			
		}
	}


	public void InviteFriendOnFB() {

		if (!SdkInitialized) {
			LandingPageUIManager.landingPageManager.ShowAlert("noInternet");
			return;
		}
		
		if (!FB.IsLoggedIn) {
			FB.Login ("public_profile,user_friends,email", LoginForInviteCallback);
		} else {
			string title = "Send Invites" ;
			string message = "I'm enjoying controlling my city traffic, are you?" ;


			int index = LaunchTimeScript.launchScript.langIndex ;
			
			
			if(index != -1 ) {
				
				title = inviteTitleConversions[index] ;
				message =  linkCaptionConversions[index]  ;

				
			}

			// 100 caps the number of recipients. The invite text reuses the localized post
			// caption.
			FB.AppRequest(message, null , null , null , 100 , "" ,title , InvitedCallBack);
		}

	}

	/// <summary>
	/// Repeats the invite setup from InviteFriendOnFB once a login started there has produced a
	/// session.
	/// </summary>
	private void LoginForInviteCallback(FBResult result) {

		if (FB.IsLoggedIn) {

			string title = "Send Invites" ;
			string message = "I'm enjoying controlling my city traffic, are you?" ;

			
			int index = LaunchTimeScript.launchScript.langIndex ;

			if(index != -1 ) {
				
				title = inviteTitleConversions[index] ;
				message =  linkCaptionConversions[index]  ;
				
			}
			
			FB.AppRequest(message, null , null , null , 100 , "" ,title , InvitedCallBack);		
		}

	}

	private void InvitedCallBack(FBResult result) {
		
		if (result != null) {
			
			Debug.Log("fbResult json content: " + result.Text);
			
			Dictionary<string, object> responce = Json.Deserialize(result.Text) as Dictionary<string, object>;
			object temp = 0;
			// Invite results are only logged and grant nothing.
			if(responce != null && responce.TryGetValue("cancelled" , out temp)) {
				//cancelled
				Util.Log("Request cancelled");
				
			}
			else if(responce != null && responce.TryGetValue("request" , out temp)) {
				//show success
				
				Util.Log("Request sent");
			}
		}
	}


	}
