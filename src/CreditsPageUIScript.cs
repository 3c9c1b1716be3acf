/*
 * Button handler that plays the tap sound and then asks the shared manager to load the named
 * level.
 */
using UnityEngine;

public class CreditsPageUIScript : MonoBehaviour {
    public void LoadLevel(string levelName)
    {
        SoundManagerScript.soundManager.ButtonTapSound();
        ManagerScript.manager.LoadLevel(levelName);

    }



}
