/*
 * Draws an editor gizmo: a white line through the positions of this object and its descendants in
 * hierarchy order.
 */
using UnityEngine;

public class PathCreater : MonoBehaviour {

	Transform[] pathPointTransforms;

	Vector3[] pathpoints ; 

	public void OnDrawGizmos () {

		Gizmos.color = Color.white ;
		pathPointTransforms = transform.GetComponentsInChildren<Transform> ();

		for (int i = 1; i < pathPointTransforms.Length; i++) {

			Vector3 start = pathPointTransforms[i].position ;
			Vector3 end = pathPointTransforms[i-1].position ;

			Gizmos.DrawLine(end , start);
			// Index 0 is this object itself, so it gets no sphere.
			Gizmos.DrawWireSphere(start,1) ;
		}
			
	}

}
