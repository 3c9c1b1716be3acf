/*
 * Lane-start trigger that gives each entering NeedReference vehicle the lane's stopper and
 * something to follow: the last vehicle to enter, or the stopper when none is recorded. For a
 * "Trailer" collider, a trigger one is retagged "EmergencyVehicle" and a solid one has its parent
 * vehicle assigned instead; either way the parent becomes lastVehicle.
 */
using UnityEngine;

public class LaneStart : MonoBehaviour
	{
	public Transform stopper;
	
	[SerializeField]
	private Transform lastVehicle;
	// Use this for initialization
	void Start ()
		{
		transform.collider.isTrigger = true;
		}
	
	
	void AssignStopperAndReference(Collider C)
		{
		NeedReference objectForSpeed = C.GetComponent(typeof(NeedReference)) as NeedReference;
		
		if(objectForSpeed != null)
			{
			objectForSpeed.SetStopper(stopper);
			if(lastVehicle == null)
				{
				objectForSpeed.SetReference(stopper, 0);
				}
			else
			   objectForSpeed.SetReference(lastVehicle, 0);
			}
		}
	
	void OnTriggerEnter(Collider C)
		{
		if(C.tag == "Trailer")
			{
			if(C.collider.isTrigger == true)
				{
				C.tag = "EmergencyVehicle";
				}
			else
				AssignStopperAndReference(C.transform.parent.collider);
			
			lastVehicle = C.transform.parent;
			}
		else
			{
			AssignStopperAndReference(C);
			lastVehicle = C.transform;
			}
		}
	
	public void setLastVehicle(Transform T)
		{
		if(T == lastVehicle)
			lastVehicle = null;
		}
	}
