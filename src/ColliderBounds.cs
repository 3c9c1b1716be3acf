/*
 * On start, caches its own transform and logs the bounds of the attached collider; the serialized
 * fields are not read by this code.
 */
using UnityEngine;

public class ColliderBounds : MonoBehaviour
{
	private Transform myTransform;
	
	[SerializeField]
	private Bounds bounds;
	[SerializeField]
	private Vector3[] eightDirections;
	[SerializeField]
	private float distance;
	[SerializeField]
	private float minDistance;
	[SerializeField]
	private int minRayIndex;
	[SerializeField]
	private Vector3 hitPoint;
	// Use this for initialization
	void Start ()
	{
		myTransform = transform;
		
		// Collider bounds are an axis-aligned box in world space.
		Debug.Log (myTransform.collider.bounds.ToString());
	}
	
}
