/*
 * Passes the trailer's hits to the parent vehicle, using the same filters, so the parent's
 * handlers respond as if the vehicle itself was hit.
 */
using UnityEngine;

public class TrailerScript : MonoBehaviour {
	void OnCollisionEnter(Collision C)
	{
		if(C.rigidbody != null)
		{
			transform.parent.SendMessage("OnCollisionEnter", C, SendMessageOptions.DontRequireReceiver);

		}
	}

	void OnTriggerEnter(Collider C)
	{
		if(C.rigidbody != null && C.tag == "EmergencyVehicle")
		{
			transform.parent.SendMessage("OnTriggerEnter", C, SendMessageOptions.DontRequireReceiver);

		}
	}
	
}
