using UnityEngine;

/// <summary>
/// Drives a car: it holds at its stopper until it has crossed the signal and keeps its distance to the
/// reference it follows (the car ahead, or a fixed point when the lane is empty).
/// </summary>
public class NormalVehicleMovement : MonoBehaviour, NeedReference
{

    private Transform myTransform;
    public Transform reference;//transform which car should follow
    public Transform stopper;//transform at which car holds until the signal is crossed
    private int referenceType = -1;//kind of reference last set: 0 before the signal, 2 after the junction
    private CommonVehicleFunctionality commonScript;
    private CommonVehicleFunctionality referenceScript;//script of the car ahead, for its rear distance
    //constant to calculate acceleration which is (0.5*mass of car)*(reference velocity^2 - own velocity^2)
    private float constantExpression;
    public float safeDistance = 3f;
    public float criticalDistance = 0.5f;
    public float maxForce = 4000f;
    public float force = 0.0f;
    public float maxVelocity = 4f;
    private float referenceVelocity = 0.0f;
    public float myVelocity = 0.0f;
    public float currentDistance;
    public float frontDistance;
    public bool startMoving = true;
    private bool gamePaused = false;
    private bool signalCrossed = false;


    void Start()
    {
        myTransform = transform;
        constantExpression = (0.5f) * myTransform.rigidbody.mass;
        commonScript = GetComponent<CommonVehicleFunctionality>();
        InvokeRepeating("CalculateForce", 0, 0.1f);
    }

    void FixedUpdate()
    {
        if (!startMoving || gamePaused)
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
        gamePaused = P;
        if (P)
            CancelInvoke("CalculateForce");
        else
            InvokeRepeating("CalculateForce", 0, 0.1f);
    }

    /// <summary>
    /// Distance from the front of the car to t, or infinity when t is gone or already behind the car.
    /// </summary>
    private float DistanceAhead(Transform t)
    {
        if (t == null || myTransform.InverseTransformPoint(t.position).z < 0)
            return float.PositiveInfinity;
        return Vector3.Distance(myTransform.position, t.position) - frontDistance;
    }

    #region Car Controlling Code

    /// <summary>
    /// Runs every 0.1 s and sets the force that FixedUpdate applies. Past safeDistance the car
    /// accelerates up to maxVelocity; inside it, it brakes to stop at the reference or the stopper.
    /// </summary>
    void CalculateForce()
    {
        myVelocity = myTransform.rigidbody.velocity.magnitude;

        if (!signalCrossed && stopper != null && myTransform.InverseTransformPoint(stopper.position).z < 0)
        {
            signalCrossed = true;
            commonScript.SignalHasCrossed();
        }

        currentDistance = DistanceAhead(reference);
        referenceVelocity = 0f;
        if (!float.IsInfinity(currentDistance) && referenceScript != null)
        {
            currentDistance -= referenceScript.getRearDistance();
            referenceVelocity = reference.rigidbody.velocity.magnitude;
        }

        // until the signal is crossed the stopper counts as well; a green signal lifts it out of reach
        if (!signalCrossed && DistanceAhead(stopper) < currentDistance)
        {
            currentDistance = DistanceAhead(stopper);
            referenceVelocity = 0f;
        }

        if (currentDistance > safeDistance)
        {
            if (myVelocity < maxVelocity)
                force = maxForce;
            else
                force = 0;
        }
        else if (myVelocity < 0.5f || currentDistance < criticalDistance)
        {
            force = 0f;
            myTransform.rigidbody.velocity = Vector3.zero;
        }
        else
            force = constantExpression * (Mathf.Pow(referenceVelocity, 2) - Mathf.Pow(myVelocity, 2)) / currentDistance;
    }

    void ApplyForce()
    {
        myTransform.rigidbody.AddRelativeForce(Vector3.forward * force, ForceMode.Force);
    }

    #endregion

    public void SetStopper(Transform t)
    {
        stopper = t;
    }

    public void SetReference(Transform t, int type)
    {
        // a trailer entering a lane hands over its own truck, which must not follow itself
        if (t == transform)
            return;
        reference = t;
        referenceType = type;
        referenceScript = t.GetComponent<CommonVehicleFunctionality>();
    }

    /// <summary>
    /// True while the car follows a reference in its lane before the signal.
    /// </summary>
    public bool getReferenceType()
    {
        return referenceType == 0;
    }

}
