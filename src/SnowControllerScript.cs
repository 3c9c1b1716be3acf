/*
 * Turns this object's particle emitter off while paused and back on when play resumes.
 */
using UnityEngine;

public class SnowControllerScript : MonoBehaviour 
{
	ParticleEmitter emitter;
	void Start () 
	{
		emitter = GetComponent<ParticleEmitter>();
	}
	
	void OnEnable()
	{
		EventManager.OnPause += new EventManager.OnGamePaused(Pause);
	}
	void OnDisable()
	{
		EventManager.OnPause -= new EventManager.OnGamePaused(Pause);
	}
	
	void Pause(bool P)
	{
		if(P)
		{
			emitter.enabled = false;
		}
		else
		{
			emitter.enabled = true;
		}
	}
}
