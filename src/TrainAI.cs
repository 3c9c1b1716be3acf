/*
 * Drives a train along its track by following a reference Transform. Every 0.1 s, CalculateForce
 * sets a forward force from the gap to the reference, and FixedUpdate applies it while the train
 * is not paused. Track triggers call CustomTriggerEnter to set the track number, to switch the
 * reference to the manager's transform, or to end the run. A collision with a rigidbody, or a
 * trigger from an emergency vehicle, freezes the train, tags it Crashed and reports to
 * ManagerScript. The static pause event freezes and restores the train, except after a crash.
 */
using UnityEngine;

public class TrainAI : MonoBehaviour, Destroyable
{

    private Transform myTransform;
    public Transform reference;//transform which car should follow
    /// <summary>
    /// Set by any trigger code other than -1 and -2; it selects the train sound and the track that
    /// TrafficGeneratorScript clears.
    /// </summary>
    private int trackNo;//no of train track on which train is running
    //constant to calculate acceleration which is (0.5*mass of car on which it is attached)*(reference velocity^2 - own velocity^2)
    private float constantExpression;
    /// <summary>
    /// When the gap is beyond this distance the train accelerates; at or within it the train
    /// brakes.
    /// </summary>
    public float safeDistance;
    public float criticalDistance;
    public float force = 0.0f;
    private float maxVelocity = 100f;
    private float referenceVelocity = 0.0f;
    public float myVelocity = 0.0f;
    public float currentDistance;
   	public float frontDistance;
    [SerializeField]
    private Transform[] rayDirections;//raydirections at when to cast and calculate force
    [SerializeField]
    private GameObject lights;
    /// <summary>
    /// Starts true, so no force is applied until SetReference runs or the game is unpaused.
    /// </summary>
    private bool gamePaused = true;
    // the height and tilt locks set in Start and restored on resume
    private const RigidbodyConstraints trackLocks = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
    public bool stop = true;


    void Start()
    {
        myTransform = transform;
        constantExpression = (0.5f) * myTransform.rigidbody.mass;
        myTransform.rigidbody.constraints = trackLocks;
        myTransform.rigidbody.centerOfMass = new Vector3(0, -100, 0);

		// In daytime every child of the lights object is switched off; the field is cleared either
		// way.
		if(LaunchTimeScript.launchScript.dayTime)
		{
			foreach(Transform t in lights.transform)
			{
				t.gameObject.SetActive(false);
			}
		}

		lights = null;
    }

    void FixedUpdate()
    {
        if (gamePaused)
            return;
        ApplyForce();
    }

	void OnEnable()
	{
		EventManager.OnPause += new EventManager.OnGamePaused(Pause);
	}

	void OnDisable()
	{
		EventManager.OnPause -= new EventManager.OnGamePaused(Pause);
	}

	void Pause(bool P)
	{
		Debug.Log("Train Pasue Called");
		// A crashed train stays as the crash or its removal left it.
		if(myTransform.tag == "Crashed")
			return;
		if(P)
		{
			gamePaused = true;
			CancelInvoke("CalculateForce");
			// Freezing all constraints holds the train in place while paused; unpausing restores
			// the ones set in Start.
			myTransform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}
		else
		{
			myTransform.rigidbody.constraints = trackLocks;
			InvokeRepeating("CalculateForce", 0, 0.1f);
			gamePaused = false;
		}
	}

    void OnCollisionEnter(Collision C)
    {
        if (C.rigidbody == null)
            return;// to ignore Ground Collision


        Freeze();
        int firstCarInsID = myTransform.GetInstanceID();
        int secondCarInsID = C.transform.GetInstanceID();
        
        // When both objects run this handler, only the one with the larger instance id reports,
        // which gives one report per pair.
        if (firstCarInsID>secondCarInsID)
        {
            ManagerScript.manager.CollisionOccured(firstCarInsID, secondCarInsID,C.contacts[0].point);

        }
    }

    void OnTriggerEnter(Collider C)
    {


        if (C.rigidbody != null && C.tag == "EmergencyVehicle")
        {
            Freeze();

            // The train's own point comes from casting its rays at the other collider. The other
            // point comes from the other vehicle against the train's bounds, unless the other
            // object is named trailer. Either point can be null.
            Vector3? self = CalculateCollisionPoint(C.bounds);
            Vector3? other = null;

            Debug.Log("train collided with" + C.name);

            if (C.name != "trailer")
                other = C.GetComponent<CommonVehicleFunctionality>().CalculateCollisionPoint(myTransform.collider.bounds);
            else
                Debug.Log("Ignored trailer for asking points");

            ManagerScript.manager.CollisionOccured(myTransform.GetInstanceID(), self, other);

        }
    }

    private void Freeze()
    {
        gamePaused = true;
        myTransform.tag = "Crashed";
        CancelInvoke("CalculateForce");

        myTransform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;

        SoundManagerScript.soundManager.StopTrainSound(trackNo);
    }

    /// <summary>
    /// Casts a 100-unit ray from each rayDirections transform and keeps the nearest hit on the
    /// bounds; for example, hits at 12 and 7 return the point at 7. It returns null when no ray
    /// hits within that length.
    /// </summary>
    private Vector3? CalculateCollisionPoint(Bounds bounds)
    {
        float raylength = 100f;

        float colliderDistance = 0.0f;
        float distance = raylength;
        Vector3 collisionPoint = Vector3.zero;

        Ray ray;

        for (int i = 0; i < rayDirections.Length; i++)
        {
            ray = new Ray(rayDirections[i].position, rayDirections[i].forward * raylength);
            Debug.DrawRay(rayDirections[i].position, rayDirections[i].forward * raylength);

            if (bounds.IntersectRay(ray, out colliderDistance))
            {
                if (colliderDistance < distance)
                {
                    distance = colliderDistance;
                    collisionPoint = ray.GetPoint(colliderDistance);

                }
            }
        }
        if (distance < raylength)
            return collisionPoint;
        else
            return null;

    }

    /// <summary>
    /// Releases the train to fall with gravity and no constraints, frees its track, removes its
    /// collider so it triggers nothing further, and destroys it after 4 seconds.
    /// </summary>
    public void DestroyUrself()
    {
        myTransform.rigidbody.useGravity = true;
        myTransform.rigidbody.constraints = RigidbodyConstraints.None;
        TrafficGeneratorScript.trafficGenerator.ClearTrainTrack(trackNo);
        Destroy(myTransform.collider);
        Destroy(myTransform.gameObject, 4);
    }

    public void CustomTriggerEnter(int code)
    {
        if (code == -1)//trigger code for reference
            reference = ManagerScript.manager.transform;
        else if (code == -2)
        {
            TrafficGeneratorScript.trafficGenerator.ClearTrainTrack(trackNo);
            ScoreManagerScript.scoreManager.AddTrainScore();
            SoundManagerScript.soundManager.DampStopTrainSound(trackNo);
            Destroy(gameObject, 2f);
        }
        else
        {
            trackNo = code;
            SoundManagerScript.soundManager.DampStartTrainSound(trackNo);
        }

    }



    #region Train Controlling Code


    void CalculateForce()
    {


        myVelocity = myTransform.rigidbody.velocity.magnitude;
        // The target speed is 0, so braking always aims to bring the train to a stop.
        referenceVelocity = 0f;
        // The gap is the centre-to-reference distance minus frontDistance; for example, 50 units
        // apart with a frontDistance of 10 gives 40.
        currentDistance = Vector3.Distance(myTransform.position, reference.position) - frontDistance;
        if (currentDistance > safeDistance)
        {
            if (stop)
            {
                stop = false;
                SoundManagerScript.soundManager.DampStartTrainSound(trackNo);

            }
            // A fixed force of 1e7 is applied until the speed reaches maxVelocity (100), after
            // which the force is zero.
            if (myVelocity < maxVelocity)
                force = 1e7f;
            else
                force = 0;
        }
        else
        {
            // While the train is still moving and inside criticalDistance, the method returns
            // early and the previous force stays in effect.
            if (currentDistance <= criticalDistance && !stop)
                return;
            if (!stop)
            {
                stop = true;
                SoundManagerScript.soundManager.DampStopTrainSound(trackNo);
            }
            // Below speed 3, or with a gap under 2 units, the train is stopped outright. Otherwise
            // the work-energy braking force applies; for example, mass 1000, speed 10 and a gap of
            // 20 give 0.5*1000*(0-100)/20 = -2500.
            if (myVelocity < 3f || currentDistance < 2.0f)
            {
                force = 0f;
                myTransform.rigidbody.velocity = Vector3.zero;
            }
            else
                force = constantExpression * (Mathf.Pow(referenceVelocity, 2) - Mathf.Pow(myVelocity, 2)) / currentDistance;
        }
    }

    void ApplyForce()
    {

        myTransform.rigidbody.AddRelativeForce(Vector3.forward * force, ForceMode.Force);
        
    }

    #endregion
    /// <summary>
    /// Starts the 0.1 s force updates if they are not already running and clears the pause, which
    /// sets the train moving.
    /// </summary>
    public void SetReference(Transform t)
    {
        reference = t;
        if (!IsInvoking("CalculateForce"))
            InvokeRepeating("CalculateForce", 0, 0.1f);
        gamePaused = false;
    }

}
