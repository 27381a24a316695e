/*
 * Each LateUpdate, turns the object so that originalAxis points back at the camera, optionally
 * matches the camera's up vector, and pins the local position to offset.
 */
using UnityEngine;

public class FaceCameraScript : MonoBehaviour {
	public Camera targetCamera;
	public Vector3 originalAxis = Vector3.forward;
	public bool careAboutUpVector = true;
	public Vector3 offset = Vector3.zero;

	void Start() {
		if (targetCamera == null) {
			targetCamera = Camera.main;
		}
	}

	void LateUpdate() {
		// The negated camera forward is the direction from the view toward the viewer.
		Vector3 cameraVector = -targetCamera.transform.forward;
		transform.rotation = Quaternion.FromToRotation(originalAxis, cameraVector);
		if (careAboutUpVector) {
			transform.rotation *= Quaternion.FromToRotation(transform.up, targetCamera.transform.up);
		}
		transform.localPosition = offset;
	}
}
