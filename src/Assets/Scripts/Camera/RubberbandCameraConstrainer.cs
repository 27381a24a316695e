using UnityEngine;

/// <summary>
/// Imposes movement limits on your camera.
/// Supports standard hard limits user cannot exceed, and "soft" limits, beyond which the camera comes under tension, trying to return back to hard limits
/// (requires phisically simulated camera to use)
/// </summary>

public class RubberbandCameraConstrainer : MonoBehaviour
{
    public Camera targetCamera;

    public bool useSoftBoundaries = true;

    public Vector3 cameraLimitsCenter = new Vector3(0, 0, 0);
    public Vector3 cameraLimitsExtends = new Vector3(100, 100, 100);
    public Vector3 softCameraLimitsMargin = new Vector3(10, 10, 10);

    public float rubberbandStrength = 10;

    private void Start()
    {
        if (targetCamera != null)
        {
            SetCamera(targetCamera);
        }

        RecalculateCameraBoundParameters();
    }
    
    public void SetCamera(Camera camera)
    {
        targetCamera = camera;

        if (targetCamera != null)
        {
            Rigidbody cameraRigidBody = targetCamera.gameObject.GetComponent<Rigidbody>();

            if (cameraRigidBody == null && useSoftBoundaries)
            {
                Logger.Error("RubberbandCameraConstrainer requires a camera with attached RigidBody if soft boundaries are enabled!", false);
            }
        }
    }

    public virtual void RecalculateCameraBoundParameters()
    {

    }

    private void FixedUpdate()
    {
        if (targetCamera != null)
        {
            RestrictCamera(targetCamera);
        }
    }

    protected virtual void RestrictCamera(Camera camera)
    {
        Vector3 extends = cameraLimitsExtends * 0.5f;

        Vector3 hardMin = cameraLimitsCenter - extends;
        Vector3 hardMax = cameraLimitsCenter + extends;

        RestrictCameraHard(camera, hardMin, hardMax);

        if (useSoftBoundaries)
        {
            Vector3 softMin = hardMin + softCameraLimitsMargin;
            Vector3 softMax = hardMax - softCameraLimitsMargin;

            RestrictCameraSoft(camera, softMin, hardMin, softMax, hardMax);
        }
    }

    protected void RestrictCameraHard(Camera camera, Vector3 min, Vector3 max)
    {
        Vector3 newCameraPosition = camera.transform.position;
        newCameraPosition.x = Mathf.Clamp(newCameraPosition.x, min.x, max.x);
        newCameraPosition.y = Mathf.Clamp(newCameraPosition.y, min.y, max.y);
        newCameraPosition.z = Mathf.Clamp(newCameraPosition.z, min.z, max.z);
        camera.transform.position = newCameraPosition;
    }


    // simulate "rubber band" phisics, when the user exceeds soft limits, we pull them back to hard limits
    // "Hooke's law" camera constraints
    protected void RestrictCameraSoft(Camera camera, Vector3 minSoft, Vector3 minHard, Vector3 maxSoft, Vector3 maxHard)
    {
        Vector3 camPos = camera.transform.position;

        float xTravel = -Mathf.InverseLerp(minSoft.x, minHard.x, camPos.x);
        xTravel += Mathf.InverseLerp(maxSoft.x, maxHard.x, camPos.x);

        float yTravel = Mathf.InverseLerp(minSoft.y, minHard.y, camPos.y);
        yTravel -= Mathf.InverseLerp(maxSoft.y, maxHard.y, camPos.y);

        float zTravel = -Mathf.InverseLerp(minSoft.z, minHard.z, camPos.z);
        zTravel += Mathf.InverseLerp(maxSoft.z, maxHard.z, camPos.z);

        Vector3 movement = Vector3.zero;
        movement.x = -xTravel * rubberbandStrength;
        movement.y = yTravel * rubberbandStrength;
        movement.z = -zTravel * rubberbandStrength;

        camera.GetComponent<Rigidbody>().AddForce(movement);
    }

    // in editor drawing of camera constraints: red - hard constraints user can't exceed, yellow - soft constraints boundaries which will apply tension to the user
    protected virtual void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(cameraLimitsCenter, cameraLimitsExtends);

        if (!useSoftBoundaries) return;

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(cameraLimitsCenter, cameraLimitsExtends - softCameraLimitsMargin * 2);
    }
}
