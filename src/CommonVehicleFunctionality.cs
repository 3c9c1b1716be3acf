/*
 * Steers a vehicle's front wheels along a waypoint path given by setConfigurations, counts the
 * seconds it spends stopped before passing its signal, and handles crashes. Start launches the
 * Steer coroutine and a once-per-second Waiting check; the pause event stops and restarts both
 * unless the vehicle has crashed. Steer skips waypoints already behind the vehicle, sets a steer
 * angle from the next point's sideways offset, and destroys the vehicle when the path runs out.
 * Collisions and triggers tag it "Dead", stop steering and report to ManagerScript, while
 * AskForPoints and SignalHasCrossed report score and lane progress. setConfigurations must run
 * before Start, because StartCoroutine runs Steer's first step at once and that step reads
 * pathToFollow.
 */
using UnityEngine;
using System.Collections;


public class CommonVehicleFunctionality : MonoBehaviour
	{
	private Transform thisTransform;
	
	/// <summary>
	/// Seconds that justHorned stays set after a honk, through the delayed ClearHornStatus call.
	/// </summary>
	private int minWaitBeforeHorn = 10;
	
	/// <summary>
	/// Steer writes each point's y to the vehicle's own height, so steering and arrival distance
	/// ignore elevation.
	/// </summary>
	private Vector3[] pathToFollow;
	public float maxSteer = 45f;
	[SerializeField]
	private bool vehicleCrashed;
	[SerializeField]
	private Transform[] rayDirections;
	
	public WheelCollider wheelFL;
	public WheelCollider wheelFR;
	public int roadID;
	public int laneID;
	
	[SerializeField]
	private GameObject lights;
	public Vector3 steerVector;
	public float currSteer;
	public float waypointDistance;
	public int currWayPoint;
	/// <summary>
	/// Rigidbody speed below which CarIsStopped treats the vehicle as standing still.
	/// </summary>
	public float noMovementThreshold = 4f;
	public float rearDistance;
	public bool signalPassed;
	private NormalVehicleMovement script;
	/// <summary>
	/// One-second Waiting ticks spent stopped before the signal; AskForPoints passes it to the
	/// score manager.
	/// </summary>
	public int waited;
	
	private Vector3 forwardVector;
	private Vector3 directionVector;
	private float dotProduct;
	private bool justHorned;
	
	void Start()
		{
		thisTransform = transform;
		
		StartCoroutine(Steer());
		
		InvokeRepeating("Waiting", 1f, 1f);
		if ( LaunchTimeScript.launchScript.dayTime == true )
		{
		    foreach( Transform tr in lights.transform )  
		        tr.gameObject.SetActive(false);
		}
		lights = null;

		script = GetComponent<NormalVehicleMovement>();

		}
	
	private void OnEnable()
		{
		EventManager.OnPause += Pause;
		}
	
	private void OnDisable()
		{
		EventManager.OnPause -= Pause;
		}
	
	private void Pause(bool P)
		{
		// A crashed vehicle keeps steering, or not, as its crash left it.
		if( vehicleCrashed )
			return;
		if( P )
			{
			// Steer is stopped here too; resuming restarts it from currWayPoint, so path progress
			// is kept.
			StopAllCoroutines();
			CancelInvoke("Waiting");
			}
		else
			{
			StartCoroutine(Steer());
			// SignalHasCrossed has already cancelled Waiting for good, so it is not restarted
			// after the signal.
			if( !signalPassed )
				InvokeRepeating("Waiting", 0f, 1f);
			}
		}
	
	bool CarIsStopped()
		{
		if( thisTransform.rigidbody.velocity.magnitude < noMovementThreshold ) 
			{
			return true;
			}
		return false;
		}
	
	private void Waiting()
		{
		if( CarIsStopped() && !signalPassed )
			{
			waited++;
			if( script == null )
				{
				return;
				}
			// Random.Range with ints excludes 5 and gives 0 to 4, so a horn passes only on 0 or 1:
			// two chances in five per eligible tick.
			if( justHorned || !script.getReferenceType() || Random.Range(0, 5) > 1 )
				{
				return;
				}
				
			SoundManagerScript.soundManager.VehiclesGivingHorn();
			justHorned = true;
			Invoke("ClearHornStatus", minWaitBeforeHorn);
			}
		}
	
	private void ClearHornStatus()
		{
		justHorned = false;
		}
		
	IEnumerator Steer()
		{
		while(true)
			{
			while(currWayPoint < pathToFollow.Length)
				{
				pathToFollow[currWayPoint].y = thisTransform.position.y;
				forwardVector = thisTransform.TransformDirection(
				                                                    Vector3.forward
				                                                );
				
				directionVector = pathToFollow[currWayPoint] -  thisTransform.position;
				// A negative dot product means the waypoint lies behind the vehicle, so it is
				// skipped; the loop stops at the first point ahead.
				dotProduct = Vector3.Dot(directionVector, forwardVector);
				if(dotProduct < 0)
					{
					currWayPoint++;
					if(currWayPoint >= pathToFollow.Length)
						{
						// The path has no more points, so the vehicle object is removed.
						StopAllCoroutines();
						Destroy(thisTransform.gameObject);
						yield break;
						}
					}
				else
					break;
				}
			
			steerVector = thisTransform.InverseTransformPoint(pathToFollow[currWayPoint]);
							
			// x over magnitude is the sine of the angle to the point in local space, from -1 to 1;
			// 0.01 keeps it finite at distance zero. Example: local point (1, 0, 1) gives 1/1.424
			// ≈ 0.70, so about 31.6 degrees with maxSteer 45.
			currSteer = maxSteer * (steerVector.x/(steerVector.magnitude + 0.01f));
			wheelFL.steerAngle = wheelFR.steerAngle = currSteer;
			
			if(steerVector.magnitude <= waypointDistance)
				{
					currWayPoint++;
					if(currWayPoint >= pathToFollow.Length)
						{
						StopAllCoroutines();
						Destroy(thisTransform.gameObject);
						yield break;
						}
				}
				
			yield return null;
			}
		}
	
	/// <summary>
	/// Trailer hits count against the trailer's parent vehicle. Both vehicles get this event and
	/// both stop, but only the one with the larger instance ID reports, so each crash is reported
	/// once.
	/// </summary>
	void OnCollisionEnter(Collision C)
		 {
		if(C.rigidbody == null)
			{
			return;
			}

		Transform refer;
		if (C.transform.tag == "Trailer") 
			{
			refer = C.transform.parent.transform;
			}
		else
			{
			refer = C.transform;
			}

		thisTransform.tag = "Dead";
		
		vehicleCrashed = true;
		CancelInvoke("Waiting");
		StopAllCoroutines();
		int thisID;
		int otherID;

		thisID = thisTransform.GetInstanceID();
		otherID = refer.GetInstanceID();
		if(thisID < otherID)
			return;
		ManagerScript.manager.CollisionOccured(thisID, otherID, C.contacts[0].point);
		}
	
	/// <summary>
	/// Crashed is set and Waiting cancelled even for emergency or already dead vehicles, but those
	/// return before reporting. point is where this vehicle's rays meet the other's bounds, target
	/// where the other's rays meet this one; a collider named "trailer" leaves target null.
	/// </summary>
	void OnTriggerEnter(Collider C)
		{
		//ignoring trailer mesh collider
		if(C.rigidbody == null)
			return;
		
		
		vehicleCrashed = true;
		CancelInvoke("Waiting");
			
		if (thisTransform.tag == "EmergencyVehicle" || thisTransform.tag == "Dead")
			return;
		
		Vector3? point = CalculateCollisionPoint(C.bounds);
		Vector3? target;
		target = null;
		
		if( C.name != "trailer" )
			{
			CommonVehicleFunctionality hitObject;
			hitObject = C.GetComponent<CommonVehicleFunctionality>();
			
			target = hitObject.CalculateCollisionPoint(thisTransform.collider.bounds);
			}
		else
			Debug.Log("Ignored trailer for asking points");
		

		
		thisTransform.tag = "Dead";
		
		StopAllCoroutines();
		ManagerScript.manager.CollisionOccured(thisTransform.GetInstanceID(), point, target);
		}
	
	
	/// <summary>
	/// Casts a ray from each rayDirections transform along its forward axis and returns the nearest
	/// hit on bounds. Ray normalises its direction, so the 100-unit limit comes from the
	/// shortestDistance test; with no hit closer than that, null is returned.
	/// </summary>
	internal Vector3? CalculateCollisionPoint(Bounds bounds)
	
		{
		Ray ray;
		float rayDistance = 100;
		
		float shortestDistance = rayDistance;
		float distance = 0f;
		Vector3 point = Vector3.zero;
		
		
		for(int i = 0; i < rayDirections.Length; i++)
			{
			ray = new Ray(rayDirections[i].position,
			              			rayDirections[i].forward * rayDistance);
			Debug.DrawRay(rayDirections[i].position, rayDirections[i].forward * rayDistance);
			
			
			if(bounds.IntersectRay(ray, out distance))
				{
				if(distance < shortestDistance) 
					{
					shortestDistance = distance;
					point = ray.GetPoint(distance);
					}
				}
			}

		
		if( shortestDistance < rayDistance )
			return point;
			
		return null;
		}
	
	/// <summary>
	/// An emergency vehicle keeps its Steer coroutine and drives on after a crash.
	/// </summary>
	public void VehicleCrashed()
		{
		vehicleCrashed = true;
		CancelInvoke("Waiting");
		if( thisTransform.tag != "EmergencyVehicle" )
			StopAllCoroutines();
		}


	
	public void setConfigurations(CarConfiguration CC)
		{
		roadID = CC.roadID;
		laneID = CC.laneID;
		pathToFollow = CC.path;
		}
	
	public void AskForPoints()
		{
		// A crashed vehicle scores nothing.
		if( vehicleCrashed )
			return;
		
		bool isEmergency = false;
		if( thisTransform.tag == "EmergencyVehicle" )
			isEmergency = true;
		
		ScoreManagerScript.scoreManager.UpdateVehicleCount(roadID, waited, isEmergency);
		// An emergency vehicle has no NormalVehicleMovement, so its lane slot is given back here.
		if( isEmergency && !signalPassed )
			SignalHasCrossed();
		}
	
	public void SignalHasCrossed()
		{
		// Stopping Waiting here fixes waited at its final value before AskForPoints reads it.
		signalPassed = true;
		CancelInvoke("Waiting");
		TrafficGeneratorScript.trafficGenerator.DecrementCarCount(laneID);
		}

	public float getRearDistance()
		{
		return rearDistance;
		}
	}
