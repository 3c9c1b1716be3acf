// Stand-in for the VolumetricLines renderer plug-in: StartWorking keeps the line's two ends; nothing is drawn.
using UnityEngine;

namespace VolumetricLines {

	public class VolumetricLineBehavior : MonoBehaviour {
		public Vector3 startPos, endPos;

		public void StartWorking(Vector3 start, Vector3 end) {
			startPos = start;
			endPos = end;
		}
	}
}
