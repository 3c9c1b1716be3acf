// Stand-in for the iTween animation plug-in: ShakePosition shakes the target's position within the
// amount for the given time, then puts it back.
using UnityEngine;

public class iTween : MonoBehaviour {
	Vector3 origin, amount;
	float remaining;

	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		iTween shake = target.AddComponent<iTween>();
		shake.origin = target.transform.localPosition;
		shake.amount = amount;
		shake.remaining = time;
	}

	void Update() {
		remaining -= Time.deltaTime;
		if (remaining <= 0f) {
			transform.localPosition = origin;
			Destroy(this);
			return;
		}
		transform.localPosition = origin + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
	}
}
