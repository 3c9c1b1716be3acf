/*
 * Lane-entry trigger that scores each entering vehicle through AskForPoints. A NeedReference
 * vehicle is given, with argument 2, the previous vehicle still in the lane to follow, or the
 * fixed reference when none is recorded. InLaneEnd clears lastVehicle when that vehicle leaves.
 */
using UnityEngine;

public class InLaneStart : MonoBehaviour
	{
	[SerializeField]
	private Transform lastVehicle;
	
	public Transform reference;
		
	// Use this for initialization
	void Start ()
		{
		transform.collider.isTrigger = true;
		}
	
	void OnTriggerEnter(Collider c)
		{
		c.GetComponent<CommonVehicleFunctionality>().AskForPoints();
		
		NeedReference forPath = c.GetComponent(typeof(NeedReference)) as NeedReference;
		if(forPath != null)
			{
			if(lastVehicle == null)
				{
				forPath.SetReference(reference, 2);
				}
			else if (lastVehicle != c.transform)
				{
				forPath.SetReference(lastVehicle, 2);
				}
			}
		
		lastVehicle = c.transform;
			
		}
	
	public void setLastVehicle(Transform T)
		{
		if(T == lastVehicle)
			lastVehicle = null;
		}
	}
