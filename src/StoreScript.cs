/*
 * Drives the store screen, which can open either over gameplay or as its own scene. Start looks
 * for the gameplay UI and, when it is present, keeps its manager and runs the screen fader's
 * FadeOut. It then shows the saved point total and passes that text field to the purchase script.
 * GoBack either fades back into gameplay or loads the home scene, and each buy button forwards to
 * the purchase singleton.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;
using UnityEngine.UI;

public class StoreScript : MonoBehaviour
{
	private GamePlayUIManagerScript script;
	
	[SerializeField]
	 private GameObject cameraObject;

	 [SerializeField]
	 internal 	Text textField ; 

	// Use this for initialization
	 IEnumerator Start ()
	{
		GameObject gamePlayUIManager = GameObject.FindGameObjectWithTag ("GamePlayUI");
		if(gamePlayUIManager != null)
		{
		 script = gamePlayUIManager.GetComponent<GamePlayUIManagerScript> ();
		 StartCoroutine (ScreenFaderScript.screenFader.FadeOut());
		}
		 textField.text = ManagerScript.manager.gameData.totalScore + "";

		Soomla.Store.IN_APP_Purchase_Script.IAP_script.SetPointsFieldReference(textField);

		yield return null ;
	}
	
	public void GoBack()
	{
		// A null manager means Start found no gameplay UI, so the store was its own scene.
		if (script != null) {
			StartCoroutine(GoBackHelper());
		} else {
			ManagerScript.manager.LoadLevel("HomeScene");
		}
	}

	IEnumerator GoBackHelper()
	{
		// Input stays off while the fader runs, and the gameplay manager is notified before the
		// store's camera and this object are removed.
		EventSystemScript.eventSystem.gameObject.SetActive (false);
		yield return StartCoroutine(ScreenFaderScript.screenFader.FadeIn());
		script.ComingBackFromStore ();
		Destroy(cameraObject);
		Destroy(this.gameObject);

	}
	
	public void PlayTapSound()
	{
		SoundManagerScript.soundManager.ButtonTapSound ();
	}
	
	public void BuyAdFreeSupport(){

		Soomla.Store.IN_APP_Purchase_Script.IAP_script.BuyAdsFreeVersion ();
	}
	
	public void Buy200Points(){
		Soomla.Store.IN_APP_Purchase_Script.IAP_script.Buy200Points ();
	}
	
	public void Buy500Points(){
		
		Soomla.Store.IN_APP_Purchase_Script.IAP_script.Buy500Points ();
	}

	public void Buy1000Points(){
		
		Soomla.Store.IN_APP_Purchase_Script.IAP_script.Buy1000Points ();
	}

	public void Buy2000Points(){
		
		Soomla.Store.IN_APP_Purchase_Script.IAP_script.Buy2000Points ();
	}

	public void Buy4000Points() {
		
		Soomla.Store.IN_APP_Purchase_Script.IAP_script.Buy4000Points ();
	}


}
