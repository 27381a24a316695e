/*
 * Multiplies this object's local scale once at Start so that a renderer's bounds span the camera's
 * view at the renderer's depth, on the enabled axes.
 */
using UnityEngine;

public class ScaleToFitTheScreen : MonoBehaviour {
	
	public Camera cameraToFitTheRenderer;
	public Renderer rendererToFitTheScreen;
	public bool vertical = false;
	public bool horizontal = true;

	// Use this for initialization
	void Start () {
		if (cameraToFitTheRenderer == null) {
			cameraToFitTheRenderer = Camera.main;
		}
		Setup ();
	}

	private void Setup () {
		Vector3 objectSizes = rendererToFitTheScreen.bounds.extents;
		Vector3 objectPosition = rendererToFitTheScreen.bounds.center;

		//Source: http://forum.unity3d.com/threads/camera-viewport-ortho-to-world-coords.95399/
		float distanceZ = objectPosition.z - cameraToFitTheRenderer.transform.position.z;
		
		Vector3 Min = objectPosition - objectSizes;
		
		Vector3 Max = objectPosition + objectSizes;
		
		// Viewport corners (0,0) and (1,1) at distanceZ give the view's world extent at that
		// depth.
		Vector3 topleft = cameraToFitTheRenderer.ViewportToWorldPoint ( new Vector3 (0, 0, distanceZ));
		
		Vector3 topright = cameraToFitTheRenderer.ViewportToWorldPoint (new Vector3 (1, 1, distanceZ));
		
		// The factor is visible span over renderer span: 10 units over a 5-unit renderer gives 2,
		// which doubles the scale; a disabled axis keeps 1.
		float xScale = horizontal ? Mathf.Abs (topright.x - topleft.x) / Mathf.Abs (Max.x - Min.x) : 1;

		float yScale = vertical ? Mathf.Abs (topright.y - topleft.y) / Mathf.Abs (Max.y - Min.y) : 1;

		Vector3 scale = transform.localScale;
		scale.x *= xScale;
		scale.y *= yScale;

		transform.localScale = scale;
	}
}
