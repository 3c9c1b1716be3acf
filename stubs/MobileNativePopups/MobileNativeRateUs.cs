// Stand-in for the mobile native pop-ups plug-in (the device's own dialogs, not here): Start logs the
// dialog and keeps it as the one on screen; the host answers it as the user would, and RATED opens the
// store address.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED }

public class MobileNativeRateUs {
	// host side: the rate dialog on screen, if any
	public static MobileNativeRateUs shown;
	public readonly string title, message, yes, later, no;
	string appleId, androidAppUrl;
	public Action<MNDialogResult> OnComplete = delegate { };

	static MobileNativeRateUs() { Host.resetting += delegate { shown = null; }; }

	public MobileNativeRateUs(string title, string message, string yes, string later, string no) {
		this.title = title;
		this.message = message;
		this.yes = yes;
		this.later = later;
		this.no = no;
	}

	public void SetAppleId(string id) { appleId = id; }

	public void SetAndroidAppUrl(string url) { androidAppUrl = url; }

	public void Start() {
		Debug.Log("Rate dialog: " + title + " | " + message + " [" + yes + "] [" + later + "] [" + no + "]");
		shown = this;
	}

	// host side: the user's answer
	public void Answer(MNDialogResult result) {
		shown = null;
		if (result == MNDialogResult.RATED)
			Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? "itms-apps://itunes.apple.com/app/id" + appleId : androidAppUrl);
		OnComplete(result);
	}
}

public class MNPopup : UnionAssets.FLE.EventDispatcher {
	public string title;
	public string message;
}

namespace UnionAssets.FLE {

	public class EventDispatcher : MonoBehaviour {
		readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

		public void addEventListener(string eventName, Action handler) {
			Action current;
			listeners.TryGetValue(eventName, out current);
			listeners[eventName] = current + handler;
		}

		public void dispatch(string eventName) {
			Action handler;
			if (listeners.TryGetValue(eventName, out handler) && handler != null)
				handler();
		}
	}
}
