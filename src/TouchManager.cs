/*
 * When the first touch ends, raycasts through it from the main camera against the touchables layer
 * and sends OnMouseUp to the hit object.
 */
using UnityEngine;
using Facebook;

public class TouchManager : MonoBehaviour
{
	private LayerMask layerMask;
	// Use this for initialization
	void Start ()
	{
		int layer = LayerMask.NameToLayer("touchables");
		
		// Layer 8 becomes mask 1 << 8 = 256.
		layerMask = 1 << layer;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.touchCount > 0) 
		{
			if(Input.GetTouch(0).phase == TouchPhase.Ended) 
			{
				RaycastHit hit;
				if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out hit, float.PositiveInfinity, layerMask))
				{
					TelltheObject(hit.transform);
				}
			}
		}
	}

	private void TelltheObject(Transform t)
	{
		t.SendMessage("OnMouseUp");
	}
}
