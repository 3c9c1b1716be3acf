/*
 * Shows Transform's space conversions: Update copies this object's position, axes and the six
 * conversions of referencePosition into public fields for viewing, while Start computes a line
 * drawn as a red gizmo.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	private Transform myTransform;

	public Vector3 myPosition;
	public Vector3 referencePosition;
	public Vector3 myLocalPosition;
	public Vector3 forwardDirection;
	public Vector3 rightDirection;
	public Vector3 transformPoint;
	public Vector3 inverseTransformPoint;
	public Vector3 transformDirection;
	public Vector3 inverseTransformDirection;
	public Vector3 transformVector;
	public Vector3 inverseTransformVector;

	private Vector3 startPos;
	private Vector3 endPos;
	// Use this for initialization
	void Start () {
		myTransform = transform;

		Vector3 forwardPart = myTransform.forward * 0.2f;
		Vector3 rightPart = myTransform.right * 0.5f;
		// The world offset becomes a local direction, then is placed as a local point; with unit
		// scale this lands 0.2 forward and 0.5 right of the object, and other scales stretch it.
		startPos = myTransform.TransformPoint(myTransform.InverseTransformDirection(forwardPart + rightPart));
		endPos = myTransform.TransformPoint(myTransform.InverseTransformDirection(forwardPart - rightPart));

		Debug.Log(startPos + " " + endPos);
	}

	void Update ()
	{
		myPosition = myTransform.position;
		myLocalPosition = myTransform.localPosition;

		forwardDirection = myTransform.forward;
		rightDirection = myTransform.right;

		transformPoint = myTransform.TransformPoint(referencePosition);
		inverseTransformPoint = myTransform.InverseTransformPoint(referencePosition);

		// Direction conversions apply rotation only, vector conversions add scale, and point
		// conversions also add position.
		transformDirection = myTransform.TransformDirection(referencePosition);
		inverseTransformDirection = myTransform.InverseTransformDirection(referencePosition);

		transformVector = myTransform.TransformVector(referencePosition);
		inverseTransformVector = myTransform.InverseTransformVector(referencePosition);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(startPos, endPos);
	}
}
