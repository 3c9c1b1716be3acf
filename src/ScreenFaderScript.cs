using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Persistent full-screen image that hides scene changes: FadeIn turns it opaque, FadeOut clears it and
/// then turns input back on.
/// </summary>
public class ScreenFaderScript : MonoBehaviour {

	public static ScreenFaderScript screenFader;

	[SerializeField]
	private Image fadeImage;

	[SerializeField]
	private float fadeSpeed = 2f;

	// a newer fade ends the one running, so two fades never pull against each other
	private int currentFade;

	void Awake () {
		if(screenFader == null){
			screenFader = this;
			DontDestroyOnLoad(gameObject);
			return;
		}

		if(screenFader != this){
			Destroy(gameObject);
			return ;
		}
	}

	public IEnumerator FadeIn(){
		int fade = ++currentFade;
		fadeImage.enabled = true;
		Color color = fadeImage.color;
		while(fade == currentFade && color.a < 1f){
			color.a = Mathf.Clamp01(color.a + fadeSpeed*Time.deltaTime);
			fadeImage.color = color;
			yield return null;
		}
	}

	public IEnumerator FadeOut(){
		int fade = ++currentFade;
		Color color = fadeImage.color;
		while(fade == currentFade && color.a > 0f){
			color.a = Mathf.Clamp01(color.a - fadeSpeed*Time.deltaTime);
			fadeImage.color = color;
			yield return null;
		}
		if(fade != currentFade){
			yield break;
		}
		fadeImage.enabled = false;
		ManagerScript.manager.SceneIsVisible();
	}
}
