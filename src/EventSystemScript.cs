/*
 * Keeps the first instance across scene loads as eventSystem and destroys later duplicates.
 */
using UnityEngine;

public class EventSystemScript : MonoBehaviour
	{
	public static EventSystemScript eventSystem;

	void Awake()
		{
		if( eventSystem == null )
			{
			eventSystem = this;
			DontDestroyOnLoad(gameObject);
			}
		else if( eventSystem != this )
			Destroy(gameObject);
		}
	}
