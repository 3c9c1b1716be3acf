/*
 * Broadcasts the pause state to every subscriber of the static OnPause event, and skips raising it
 * when nobody has subscribed.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {
	
	public delegate void OnGamePaused(bool P);
	
	public static event OnGamePaused OnPause;
	
	public void PauseTheGame(bool P)
	{
		if(OnPause!=null)
		{
			OnPause(P);
		}
	}
}
