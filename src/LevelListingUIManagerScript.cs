/*
 * Shows a detail popup beside a tapped level button in a vertical scroll list, scrolling the list
 * when the popup would not fit. Start caches the scroll view's world-space top and bottom, a
 * factor that turns world distance into normalized scroll position, and the screen aspect ratio.
 * ShowDetailPopup depends on all of these. Tapping the same button again closes its popup, while
 * tapping another closes the old popup and opens a new one; lastObject, panel and animator carry
 * the open popup between calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelListingUIManagerScript : MonoBehaviour {

	public ScrollRect scrollRect;
	public float unitFactor;
	public float top, bottom;
	public float aspectRatio;
	public float topDist, bottomDist;
	public float requiredDist;
	private bool direction;
	public GameObject canNotPlayPanel, canPlayPanel;
	private int unlockedLevel;
	private Animator animator;
	private GameObject newObject, lastObject, panel;
	private int levelNo;

	public float length;

	void Start() {

		unlockedLevel = ManagerScript.manager.gameData.unlockedLevel;

		RectTransform rect = scrollRect.GetComponent<RectTransform> ();
		top = rect.TransformPoint (rect.rect.max).y;
		bottom = rect.TransformPoint (rect.rect.min).y;
		// Turns a world distance into a change of verticalNormalizedPosition; e.g. top 5 and
		// bottom -5 give 0.1, so a 2-unit shortfall scrolls by 0.2.
		unitFactor = 1 / (top + Mathf.Abs (bottom));

		aspectRatio = (float)Screen.width / (float) Screen.height;
	}

  public void BackButtonClicked(string levelName) {
    SoundManagerScript.soundManager.ButtonTapSound ();
    ManagerScript.manager.LoadLevel (levelName);
  }

  public void ButtonTapSound() {
    SoundManagerScript.soundManager.ButtonTapSound ();
  }

	public void ShowDetailPopup(Object obj) {

		// Stops any running scroll and the DrawLine loop so the new popup can start its own.
		StopAllCoroutines ();

		if (lastObject != null) {
			// The old popup plays its close animation and is destroyed 2 s later, which leaves
			// time for the animation.
			animator.SetBool ("close", true);
			Destroy (panel, 2f);
		}

		newObject = obj as GameObject;

		// A repeat tap on the open button only closes it, and lastObject is cleared so the next
		// tap opens a popup again.
		bool isClosePopupRequest = (newObject == lastObject) ? true : false;
		lastObject = newObject;

		if (isClosePopupRequest) {
			lastObject = null;
			return;
		}


		RectTransform newObjectTransform = newObject.GetComponent<RectTransform> ();
		newObjectTransform.SetAsLastSibling ();

		// The level number is read from the button's local z position; e.g. z 7.9 floors to level
		// 7.
		levelNo = Mathf.FloorToInt(newObjectTransform.localPosition.z);

		// Unlocked levels get the playable panel filled with level data, which reserves 36 ×
		// aspect of room, against 30 × aspect for the locked panel.
		if (levelNo <= unlockedLevel) {
			panel = Instantiate (canPlayPanel, newObjectTransform.localPosition, Quaternion.identity) as GameObject;
			panel.GetComponent<PanalScript> ().PopulatePanalFields (levelNo);
			requiredDist = 36f * aspectRatio;
		} else {
			panel = Instantiate (canNotPlayPanel, newObjectTransform.localPosition, Quaternion.identity) as GameObject;
			requiredDist = 30f * aspectRatio;
		}

		panel.transform.SetParent (newObject.transform, false);
		RectTransform rect = panel.GetComponent<RectTransform> ();
		rect.anchorMax = newObjectTransform.pivot;
		rect.anchorMin = newObjectTransform.pivot;

		float y = newObjectTransform.TransformPoint (newObjectTransform.pivot).y;

		topDist = top - y;
		bottomDist = y - bottom;

		// The popup opens toward the side with more room. If that side is still short of
		// requiredDist, the list scrolls by the shortfall times unitFactor; e.g. topDist 20,
		// requiredDist 24 and unitFactor 0.01 scroll up by 0.04.
		if (topDist > bottomDist) {
			direction = true;
			if (topDist < requiredDist) {
			  StopAllCoroutines ();
				StartCoroutine (SmoothVerticalScrollUp (unitFactor * (requiredDist - topDist)));
			}
		} else {
			direction = false;
			if (bottomDist < requiredDist) {
				StopAllCoroutines ();
				StartCoroutine (SmoothVerticalScrollDown (unitFactor * (requiredDist - bottomDist)));
			}
		}

		animator = panel.GetComponent<Animator> ();
		animator.SetBool ("direction", direction);
		animator.SetBool ("close", false);

		StartCoroutine (DrawLine(newObjectTransform.TransformPoint(newObjectTransform.pivot)));
	}

	/// <summary>
	/// Eases toward the target with a 0.1 s SmoothDamp and stops after exactly 50 frames, whether
	/// or not the target has been reached.
	/// </summary>
	IEnumerator SmoothVerticalScrollUp(float amount) {
		float target = scrollRect.verticalNormalizedPosition + amount;
		float v = 0;
		for (int i = 0; i < 50; i++) {
			scrollRect.verticalNormalizedPosition = Mathf.SmoothDamp (scrollRect.verticalNormalizedPosition, target, ref v, 0.1f);
			yield return null;
		}
		Debug.Log ("ScrollUp complete");
	}

	/// <summary>
	/// Mirrors the upward scroll but subtracts amount.
	/// </summary>
	IEnumerator SmoothVerticalScrollDown(float amount) {
		float target = scrollRect.verticalNormalizedPosition - amount;
		float v = 0;
		for (int i = 0; i < 50; i++) {
			scrollRect.verticalNormalizedPosition = Mathf.SmoothDamp (scrollRect.verticalNormalizedPosition, target, ref v, 0.1f);
			yield return null;
		}
		Debug.Log ("ScrollDown complete");
	}

	/// <summary>
	/// Each frame draws a red debug line from the button pivot, requiredDist up or down following
	/// direction, until StopAllCoroutines ends it.
	/// </summary>
	IEnumerator DrawLine(Vector3 startpos) {
		Vector3 endpos = startpos;
		float factor;
		if (direction) {
			factor = 1.0f;
		} else {
			factor = -1.0f;
		}

		while (true) {
			endpos.y = startpos.y + (requiredDist * factor);
			Debug.DrawLine (startpos, endpos, Color.red);
			yield return null;
		}
	}

}
