using UnityEngine;

/// <summary>
/// Zooms a camera with a two finger pinch (or the mouse wheel): the camera moves along its
/// view direction, between the given distances from where it started.
/// </summary>
public class PinchTouchCameraMover : MonoBehaviour
{
    public Camera cameraToZoom;
    public float zoomSpeed = 0.05f;
    public float maxZoomIn = 20f;
    public float maxZoomOut = 20f;

    protected bool moverEnabled = true;
    protected bool pinchStarted;
    protected float lastPinchDistance;
    protected float zoomed;

    public void SetInputCameraMoverEnabled(bool value)
    {
        moverEnabled = value;
        pinchStarted = false;
    }

    public void UpdatePinchState(Touch[] touches)
    {
        if (!moverEnabled || touches.Length < 2)
        {
            return;
        }

        float distance = (touches[0].position - touches[1].position).magnitude;
        if (pinchStarted)
        {
            Zoom(distance - lastPinchDistance);
        }

        lastPinchDistance = distance;
        pinchStarted = true;
    }

    public void MovingStopped()
    {
        pinchStarted = false;
    }

    /// <summary>
    /// Positive values zoom in, negative values zoom out.
    /// </summary>
    public void Zoom(float delta)
    {
        Camera cam = cameraToZoom != null ? cameraToZoom : Camera.main;
        if (cam == null)
        {
            return;
        }

        float move = Mathf.Clamp(zoomed + delta * zoomSpeed, -maxZoomOut, maxZoomIn) - zoomed;
        zoomed += move;
        cam.transform.position += cam.transform.forward * move;
    }
}
