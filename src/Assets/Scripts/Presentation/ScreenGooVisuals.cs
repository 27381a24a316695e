/*
 * Each LateUpdate places this object at a fixed viewport point at the target's depth; the default
 * (0.2, 1.1) lies just above the top edge. It then turns the object so its down axis points at
 * GooTarget and stretches every GooVisual's scale parent along y so the mesh spans the distance to
 * the target, scaled by distanceRatio. Nothing happens while GooTarget is null.
 */
using UnityEngine;

public class ScreenGooVisuals : MonoBehaviour {
	#region serializable fields
	// Properties about the goo that will surround the one character on screen, by taking his position into account
	public GooVisual[] visuals;
	public Camera targetCam;
	// The screen space coords of where the goo will reside
	public Vector2 screenSpaceCoords = new Vector2(0.2f, 1.1f);
	#endregion

	#region public properties
	public Transform GooTarget { get; set; }
	#endregion

	void OnEnable() {
		if(targetCam == null) {
			targetCam = Camera.main;
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if(GooTarget == null) {
			return;
		}
		// The viewport depth is the absolute z distance between target and camera, which puts the
		// anchor in the target's z plane.
		var viewportPos = new Vector3(screenSpaceCoords.x, screenSpaceCoords.y, Mathf.Abs(GooTarget.transform.position.z - targetCam.transform.position.z));
		
		var worldPos = targetCam.ViewportToWorldPoint(viewportPos);
		transform.position = worldPos;

		// The sign is positive when the anchor is above the target, and the resulting scale flips
		// when it is below.
		var signSideOfTarget = Mathf.Sign(worldPos.y - GooTarget.transform.position.y);
		var targetDist = Vector3.Distance(worldPos, GooTarget.transform.position);

		// The signed angle is measured from straight down to the direction of the target, so
		// rotating by it aims the local down axis at the target.
		var angle = UtilityFunctions.GetSignedAngle(-Vector2.up, GooTarget.transform.position - transform.position);
		
		var newRotation = Quaternion.AngleAxis(angle, Vector3.forward);

		transform.rotation = newRotation;
		if(visuals != null) {
			foreach(var visual in visuals) {
				ScaleMeshY(visual, signSideOfTarget * targetDist);
			}
		}
	}
	
	void ScaleMeshY(GooVisual visual, float signedDist) {
		// The mesh height includes the mesh object's own local scale.
		var size = visual.meshFilter.sharedMesh.bounds.size;
		size = Vector3.Scale(size, visual.meshFilter.transform.localScale);
		var sign = Mathf.Sign(signedDist);
		signedDist = Mathf.Abs(signedDist) * visual.distanceRatio;
		var newScale = visual.scaleParent.localScale;
		// Values of zero are replaced with 0.0001, which prevents division by zero and a zero
		// scale.
		size.y = Mathf.Approximately(size.y, 0) ? 0.0001f : size.y;
		signedDist = Mathf.Approximately(signedDist, 0) ? 0.0001f : signedDist;
		// For example, a mesh height of 2, distance 6 and ratio 1 give a y scale of 3.
		newScale.y = sign * signedDist / size.y;
		visual.scaleParent.localScale = newScale;
	}

	#region classes
	[System.Serializable]
	public class GooVisual {
		public MeshFilter meshFilter;
		public Transform scaleParent;
		public float distanceRatio = 1;
	}
	#endregion
}
