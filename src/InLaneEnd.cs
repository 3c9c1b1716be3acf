/*
 * Lane-end trigger that tells the paired InLaneStart a vehicle has left, so it forgets that
 * vehicle if it was the last to enter.
 */
using UnityEngine;

public class InLaneEnd : MonoBehaviour
	{
	public Transform laneStartRef;
	private InLaneStart inLaneStartScript;
	
	// Use this for initialization
	void Start ()
		{
		transform.collider.isTrigger = true;
		inLaneStartScript = laneStartRef.GetComponent<InLaneStart>();
		}
	
	void OnTriggerEnter(Collider c)
		{
		inLaneStartScript.setLastVehicle(c.transform);
		}
	}
