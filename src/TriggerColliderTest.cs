/*
 * Logs the object's name and time whenever a trigger overlap or physical collision begins.
 */
using UnityEngine;

public class TriggerColliderTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider C)
	{
		Debug.Log(transform.name + " trigger Entered time " + Time.time);
	}

	void OnCollisionEnter(Collision C)
	{
		Debug.Log(transform.name + " Collision Entered time " + Time.time);
	}
}
