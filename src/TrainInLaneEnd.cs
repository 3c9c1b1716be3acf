/*
 * End-of-track trigger that sends code -2 to the entering TrainAI, which finishes its run.
 */
using UnityEngine;
public class TrainInLaneEnd : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		transform.collider.isTrigger = true;
	}
	
	void OnTriggerEnter(Collider c)
	{
		c.GetComponent<TrainAI>().CustomTriggerEnter(-2);
	}
}
