/*
 * Sets each listed rigidbody's center of mass at start and freezes all of them while the game is
 * paused, when the vehicle hits any body that has a rigidbody, or when it enters an emergency
 * vehicle's trigger. The pause handler is subscribed in OnEnable and removed in OnDisable.
 * DestroyUrself takes the vehicle out of play: it updates the lane count, removes the shared
 * vehicle component, stops movement, frees the bodies, removes colliders and wheels, and destroys
 * the object four seconds later.
 */
using UnityEngine;
using UnityEngine.UI;


public class NormalVehicleOtherFunc : MonoBehaviour, Destroyable {
	
	Transform thisTransform;

	[SerializeField]
	Rigidbody[] rgdbodies;

	[SerializeField]
	Vector3[] centerOfMass;

	[SerializeField]
	GameObject[] WheelColliders;

	void Start ()
	{
		thisTransform = transform;

		// Pairs by index, so centerOfMass needs at least as many entries as rgdbodies.
		for (int i = 0; i < rgdbodies.Length; i++)
			rgdbodies[i].centerOfMass = centerOfMass[i];
		

	}
	
	void OnEnable()
	{
		EventManager.OnPause += new EventManager.OnGamePaused(Pause);
	}

	void OnDisable()
	{
		EventManager.OnPause -= new EventManager.OnGamePaused(Pause);
		CancelInvoke ();
	}

	void Pause(bool P)
	{
		if(P)
		{
			foreach(Rigidbody R in rgdbodies)
				R.constraints = RigidbodyConstraints.FreezeAll;
		}
		else
		{
			// Resuming clears every constraint, including a freeze set earlier by a collision.
			foreach(Rigidbody R in rgdbodies)
				R.constraints = RigidbodyConstraints.None;
		}
	}
	
	void OnCollisionEnter(Collision C)
	{
		// Static geometry without a rigidbody never freezes the vehicle.
		if(C.rigidbody != null)
		{
			foreach(Rigidbody R in rgdbodies)
				R.constraints = RigidbodyConstraints.FreezeAll;
		}
	}

	void OnTriggerEnter(Collider C)
	{
		if(C.rigidbody != null && C.tag == "EmergencyVehicle")
		{
			foreach(Rigidbody R in rgdbodies)
				R.constraints = RigidbodyConstraints.FreezeAll;
		}
	}

	public void DestroyUrself()
	{
		CommonVehicleFunctionality cvf = thisTransform.GetComponent<CommonVehicleFunctionality> ();

		// Only a vehicle that has not yet passed its signal lowers its lane's count in the
		// generator.
		if(!cvf.signalPassed) 
			TrafficGeneratorScript.trafficGenerator.DecrementCarCount(cvf.laneID);

		Destroy (cvf);
		thisTransform.GetComponent<NormalVehicleMovement> ().startMoving = false;

		foreach (Rigidbody rgdbody in rgdbodies)
		{
			// Releasing the constraints lets the bodies move freely during the four seconds before
			// removal.
			rgdbody.constraints = RigidbodyConstraints.None ;
			Destroy (rgdbody.collider);
		}

		foreach (GameObject wheel in WheelColliders)
			Destroy (wheel);

		Destroy (thisTransform.gameObject, 4f);
	}
	
	/// <summary>
	/// Aims eight horizontal rays from this vehicle, with directions taken from the other
	/// collider's bounds: four face centers and four corners, all at center height. It keeps the
	/// nearest hit on the bounds box. For example, with the center at (0,0,0) and max.z 2, ray 0
	/// points along (0,0,200). If no ray hits, the result is Vector3.zero.
	/// </summary>
	Vector3 CalculateCollisionPoint(Collider C)
	{
		Bounds colliderBounds = C.bounds;
		
		Vector3 center = colliderBounds.center;
		
		Vector3 min = colliderBounds.min;
		
		Vector3 max = colliderBounds.max;
		
		Vector3[] raydests = new Vector3[8];
		raydests[0] = new Vector3(center.x, center.y, max.z);
		raydests[1] = new Vector3(max.x, center.y, center.z);
		raydests[2] = new Vector3(min.x, center.y, center.z);
		raydests[3] = new Vector3(center.x, center.y, min.z);
		raydests[4] = new Vector3(max.x, center.y, max.z);
		raydests[5] = new Vector3(max.x, center.y, min.z);
		raydests[6] = new Vector3(min.x, center.y, min.z);
		raydests[7] = new Vector3(min.x, center.y, max.z);
		
		Ray R;
		float rayLength = 100;
		float dist = 0;
		// Hits 100 or more units away never count as nearest.
		float minDist = rayLength;
		float validIndex = -1;
		Vector3 point = Vector3.zero;
		
		for(int i=0; i<raydests.Length; i++)
		{
			R = new Ray(thisTransform.position, (raydests[i] - center) * rayLength);
			
			Debug.DrawRay(thisTransform.position, (raydests[i] - center) * rayLength);
			
			if(colliderBounds.IntersectRay(R,out dist))
			{
				if(dist < minDist)
				{
					minDist = dist;
					validIndex = i;
					point = R.GetPoint(dist);
				}
				
			}
		}
		
		if(validIndex == -1)
		{
			R = new Ray(thisTransform.position, C.transform.position);
			
			if(colliderBounds.IntersectRay(R,out dist))
			{
				point = R.GetPoint(dist);
			}
			
		}
		
		return point;
		
	}
	
}
