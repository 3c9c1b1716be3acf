using UnityEngine;

/// <summary>
/// Drives a truck and trailer: the four mid wheels get torque and the two front wheels steer.
/// </summary>
public class TruckScript : MonoBehaviour {
    private Transform thisTransform;

    public Rigidbody truckRgdbody;
    public Rigidbody trailerRgdbody;

    public WheelCollider wheelFL;           // Front wheel collider
    public WheelCollider wheelFR;           // Front right collider
    public WheelCollider wheelML1;          // Mid-1 left collider
    public WheelCollider wheelMR1;          // Mid-1 right collider
    public WheelCollider wheelML2;          // Mid-2 left collider
    public WheelCollider wheelMR2;          // Mid-2 right collider
    public Vector3 truckCenterOfMass;
    public Vector3 trailerCenterOfMass;
    public float frontDistance;
    public float rearDistance;

    public float maxSteer = 45.0f;          // Max steer angle
    public float maxWheelTorque;            // Maximum torque power for wheels
    public float currWheelTorque;           // Current wheel torque
    public float maxVelocity;               // Maximum velocity of trailer(truck)
    public float currVelocity;              // Current trailer velcoty

    private float inputSteer;               // Steering input
    private float inputTorque;              // Accelerator/brake input

    void Awake() {
        thisTransform = transform;
    }

    void Start() {
        // Offset vector for center of mass of truck/trailer
        truckRgdbody.centerOfMass = truckCenterOfMass;
        // Offsets are in each body's local space; both bodies must be assigned.
        trailerRgdbody.centerOfMass = trailerCenterOfMass;
    }
	
	void Update() {
        // Magnitude ignores direction, so reversing counts against the cap too.
        currVelocity = truckRgdbody.velocity.magnitude;

        // Control acceleration and deacceleration
        if (currVelocity < maxVelocity) {
            // The axis runs from -1 to 1, so half throttle with maxWheelTorque 400 gives 200.
            inputTorque = Input.GetAxis("Vertical") * maxWheelTorque;
        } else {
            // At or above maxVelocity all torque drops to zero, brake and reverse input included.
            inputTorque = 0;
        }

        // Update steer angle from input
        inputSteer = Input.GetAxis("Horizontal") * maxSteer;

        // Fire ray for visual debugging on scene
        Debug.DrawRay(thisTransform.position, thisTransform.TransformDirection(Vector3.forward * frontDistance), Color.green);
        Debug.DrawRay(thisTransform.position, thisTransform.TransformDirection(Vector3.back * rearDistance), Color.green);

        Debug.DrawRay(thisTransform.TransformPoint(truckCenterOfMass), thisTransform.TransformDirection(Vector3.down * truckCenterOfMass.y), Color.green);
        Debug.DrawRay(thisTransform.TransformPoint(trailerCenterOfMass), thisTransform.TransformDirection(Vector3.down * trailerCenterOfMass.y), Color.green);
    }

    /// <summary>
    /// Uses whatever the latest Update stored, once per physics step.
    /// </summary>
    void FixedUpdate() {
        // Apply torque force from input to rear wheel colliders
        wheelML1.motorTorque = wheelMR1.motorTorque = wheelML2.motorTorque = wheelMR2.motorTorque = inputTorque;

        // Apply steer angle from input to front wheel colliders
        wheelFL.steerAngle = wheelFR.steerAngle = inputSteer;
    }
}
