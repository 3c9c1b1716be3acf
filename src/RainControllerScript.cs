/*
 * Pauses and resumes rain: it switches the parent's particle emitter and, when the sound setting
 * allows, a looping rain sound placed one unit to the right of the sound manager.
 */
using UnityEngine;

public class RainControllerScript : MonoBehaviour {
	
	ParticleEmitter emitter;
	
	AudioSource audioSrc;

	// Use this for initialization
	void Start () {
		// The emitter sits on the parent object, not on this one.
		emitter = transform.parent.GetComponent<ParticleEmitter>();

		GameData g = ManagerScript.manager.gameData;
		
		// With the setting off, no AudioSource is created and audioSrc stays null, which is why
		// Pause checks it.
		if(!g.foreMusicState) return;
		
		
		Transform SoundManPos = SoundManagerScript.soundManager.transform;
		
		transform.position = SoundManPos.position + SoundManPos.right;
		
		audioSrc = gameObject.AddComponent<AudioSource>();
		audioSrc.loop = true;	
		audio.volume = 1;
		audioSrc.clip = Resources.Load("Sounds/RainSound", typeof(AudioClip)) as AudioClip;
		audioSrc.Play();

	}

	void OnEnable()
	{
		EventManager.OnPause += new EventManager.OnGamePaused(Pause);
	}
	void OnDisable()
	{
		EventManager.OnPause -= new EventManager.OnGamePaused(Pause);

		Resources.UnloadUnusedAssets ();
	}

	void Pause(bool P)
	{
		if(P)
		{
			// The emitter is toggled whether or not sound exists.
			if(audioSrc != null) audioSrc.Pause();

			emitter.enabled = false;
		}
		else
		{
			if(audioSrc != null) audioSrc.Play();

			emitter.enabled = true;
		}
	}
}
