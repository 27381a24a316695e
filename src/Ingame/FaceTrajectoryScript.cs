/*
 * Turns the object along its direction of travel, measured from referenceDirection, each time it
 * has moved farther than a threshold since the last recorded position.
 */
using UnityEngine;

public class FaceTrajectoryScript : MonoBehaviour {

	public float differenceThreshold = 0.1f;
	public Vector3 referenceDirection = Vector3.left;

	private Vector3 previousPosition = Vector3.zero;

	private void Start() {
		// The threshold is squared once so it can be compared with sqrMagnitude; 0.1 becomes 0.01.
		differenceThreshold *= differenceThreshold;
		previousPosition = transform.position;
	}

	private void Update() {
		// previousPosition only advances when this passes, so slow movement adds up over frames
		// until it crosses the threshold.
		if ((transform.position - previousPosition).sqrMagnitude < differenceThreshold) {
			return;
		}

		Vector3 direction = (transform.position - previousPosition).normalized;
		float angle = Vector3.Angle(referenceDirection, direction);
		// No measurable angle means the motion matches referenceDirection, so the rotation is
		// reset to identity.
		if (Mathf.Approximately(angle, 0f)) {
			transform.rotation = Quaternion.identity;
		}
		else {
			Vector3 axis = Vector3.Cross(referenceDirection, direction);
			transform.rotation = Quaternion.AngleAxis(angle, axis);
		}

		previousPosition = transform.position;
	}
}
