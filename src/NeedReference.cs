using UnityEngine;

/// <summary>
/// Vehicles that hold at a stopper and follow a reference; the int tells what kind of reference is set
/// (0 in the lane before the signal, 2 in the lane after the junction).
/// </summary>
public interface NeedReference {
	void SetStopper(Transform stopper);
	void SetReference(Transform reference, int referenceType);
}
