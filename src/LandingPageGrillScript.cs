/*
 * Plays the grill sound when playSound is set, then removes only this component.
 */
using UnityEngine;

public class LandingPageGrillScript : MonoBehaviour {

  public bool playSound;

  public void PlayGrillSound() {
    if (playSound) {
      SoundManagerScript.soundManager.GrillSound ();
    }
    Destroy(this);
  }

}
