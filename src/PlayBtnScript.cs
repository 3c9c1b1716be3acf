/*
 * When the panel hits the button, it plays a sound, shakes the panel and emits particles once.
 */
using UnityEngine;

public class PlayBtnScript : MonoBehaviour {

	[SerializeField]
	ParticleEmitter myParticleEmitter;

	public GameObject panel;

	public void HitWithPanel()
	{

		SoundManagerScript.soundManager.MetalHitSound();

		iTween.ShakePosition (panel, new Vector3 (1, 0, 0), 0.5f);
		myParticleEmitter.emit = true;
		// Emits for 0.3 seconds, then the component removes itself.
		Invoke ("StopParticleEmitter", 0.3f);
	}

	void StopParticleEmitter()
	{
		myParticleEmitter.emit = false;
		Destroy (this);   // Destroys the script
	}



}
