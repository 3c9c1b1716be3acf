/*
 * Track trigger that sends code -1 to the entering TrainAI, which switches its follow reference to
 * the manager.
 */
using UnityEngine;

public class TrainLaneEnd : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		transform.collider.isTrigger = true;
	}
	
	void OnTriggerEnter(Collider c)
	{
		c.GetComponent<TrainAI>().CustomTriggerEnter(-1);
	}
}
