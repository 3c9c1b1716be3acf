using UnityEngine;
using System.Collections;

public class ObjectDirection : MonoBehaviour {

	private Transform thisTransform;

	public Transform targetObject;

	public Vector3 localPosition;
	public Vector3 localDirection;
	public Vector3 localVector;
	public Vector3 forwardVector;
	public Vector3 targetVector;
	public float dotProduct;

	public GUIText text;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
		StartCoroutine(CheckDirection());
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log(Time.deltaTime);
	}

	/// <summary>
	/// Runs once per frame until the object is disabled, classifying the target as in front of or
	/// behind this object and storing its local position.
	/// </summary>
	IEnumerator CheckDirection()
	{
		while(true)
		{
			targetVector = targetObject.position - thisTransform.position;
		
			forwardVector = thisTransform.TransformDirection(Vector3.forward);

			dotProduct = Vector3.Dot(targetVector, forwardVector);
			// A negative dot product puts the target behind; zero, exactly sideways, counts as
			// front.
			if(dotProduct < 0f)
			{
				text.text = "back";
			}else{
				text.text = "front";
			}

			localPosition = thisTransform.InverseTransformPoint(targetObject.position);

			yield return null;
		}
	}

}
