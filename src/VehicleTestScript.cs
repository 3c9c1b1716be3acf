using UnityEngine;

/// <summary>
/// Test vehicle with front-wheel drive and steering and no speed cap.
/// </summary>
public class VehicleTestScript : MonoBehaviour {
    private Transform thisTransform;

    public WheelCollider wheelFL;           // Front-left wheel collider
    public WheelCollider wheelFR;           // Front-right collider
    public WheelCollider wheelRL;           // Rear-left collider
    public WheelCollider wheelRR;           // Rear-right collider
    public Vector3 steerVector;
    public float currSteer;
    public float frontDistance;
    public float rearDistance;

    public float maxSteer = 45.0f;          // Max steer angle
    public float maxWheelTorque;            // Maximum torque power for wheels
    public float currWheelTorque;           // Current wheel torque
    public float maxVelocity;               // Maximum velocity of trailer(truck)
    public float currVelocity;              // Current trailer velcoty
    public bool startMoving = true;        // For activate test vehicle movement

    private float inputSteer;               // Steering input
    private float inputTorque;              // Accelerator/brake input

    void Awake() {
        thisTransform = transform;
    }

    void Start() {
        // Overrides any inspector value, so switching movement off only holds if done after Start.
        startMoving = true;
    }
	
	void Update() {
        // Control movement
        if (!startMoving) {
            // While off, input is not read and the debug rays are not drawn.
            return;
        }

        // Update steer angle from input
        inputSteer = Input.GetAxis("Horizontal") * maxSteer;

        // Update torque force from input
        inputTorque = Input.GetAxis("Vertical") * maxWheelTorque;
        
        // Fire ray for visual debugging on scene
        Debug.DrawRay(thisTransform.position, thisTransform.TransformDirection(Vector3.forward * frontDistance), Color.blue);
        Debug.DrawRay(thisTransform.position, thisTransform.TransformDirection(Vector3.back * rearDistance), Color.yellow);
    }

    void FixedUpdate() {
        // Control movement
        if (!startMoving) {
            // Nothing is written while off, so the colliders keep the last torque and steer angle.
            return;
        }

        // Apply torque force from input to front wheel colliders
        wheelFL.motorTorque = wheelFR.motorTorque = inputTorque;

        // Apply steer angle from input to front wheel colliders
        wheelFL.steerAngle = wheelFR.steerAngle = inputSteer;
    }
}
