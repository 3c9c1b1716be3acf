/*
 * Creates a message popup on a new GameObject named WP8Message, which dispatches complete and then
 * destroys itself when the popup calls back.
 */
using UnityEngine;

public class MNWP8Message : MNPopup {

	public MNWP8Message() {

	}
	
	public static MNWP8Message Create(string title, string message) {
		MNWP8Message dialog =  new GameObject("WP8Message").AddComponent<MNWP8Message>();
		dialog.title = title;
		dialog.message = message;
		dialog.init ();
		return dialog;
	}

	public new void init() {
		
	}

	public new void onPopUpCallBack() {
		dispatch ("complete");
		GameObject.Destroy (gameObject);
	}
}
