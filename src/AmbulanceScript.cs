/*
 * Drives a vehicle forward under a speed cap using motor torque on its two front wheels, and halts
 * or resumes it on pause events. Update reads the speed and picks full or zero torque, and
 * FixedUpdate applies that torque. The startMoving flag, set in Start and switched by Pause, gates
 * both.
 */
using UnityEngine;

public class AmbulanceScript : MonoBehaviour {
    private Transform thisTransform;

    public WheelCollider wheelFL;
    public WheelCollider wheelFR;

    public Vector3 centerOfMass;
    public bool signalPassed;

    public float maxWheelTorque;
    public float currWheelTorque;
    public float maxVelocity;
    public float currVelocity;
    public bool startMoving;
    private float inputSteer;
    private float inputTorque;

    void Awake() {
        thisTransform = transform;
    }

    void Start() {
        thisTransform.rigidbody.centerOfMass = centerOfMass;
        startMoving = true;
        SoundManagerScript.soundManager.StartAmbulanceSound();
    }

    private void Pause(bool P) {
        Debug.Log("Ambulance pause called");

        if (P) {
            startMoving = false;
            // FreezeAll holds the body still while paused, because the wheels keep their last
            // motorTorque once FixedUpdate stops assigning it.
            thisTransform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        } else {
            thisTransform.rigidbody.constraints = RigidbodyConstraints.None;
            startMoving = true;
        }
    }

    void Update() {
        if (!startMoving)
            return;

        currVelocity = thisTransform.rigidbody.velocity.magnitude;

        // With maxVelocity 20, a speed of 20 gives zero torque, and full torque returns once the
        // speed drops below 20.
        if (currVelocity < maxVelocity) {
            currWheelTorque = maxWheelTorque;
        } else {
            currWheelTorque = 0;
        }

        Debug.DrawRay(thisTransform.TransformPoint(centerOfMass), thisTransform.TransformDirection(Vector3.down * centerOfMass.y), Color.red);
    }

    void FixedUpdate() {
        if (!startMoving)
            return;

        wheelFL.motorTorque = wheelFR.motorTorque = currWheelTorque;
    }

    void OnEnable() {
        EventManager.OnPause += Pause;

    }

    void OnDisable() {
        // Unsubscribing here pairs with OnEnable, so a disabled ambulance gets no pause calls.
        EventManager.OnPause -= Pause;

        CancelInvoke();
        SoundManagerScript.soundManager.StopAmbulanceSound();
    }

    /// <summary>
    /// Only the sound stops here, and the ambulance keeps moving.
    /// </summary>
    void OnBecameInvisible() {
        SoundManagerScript.soundManager.StopAmbulanceSound();

    }
}
