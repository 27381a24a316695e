/*
 * Moves the camera from all input its input handler sends: a one-finger drag pans through the
 * panning mover, two or more touches pinch-zoom through the pinch mover, and the mouse wheel
 * zooms. The receiver registers with the handler while enabled and unregisters while disabled. Its
 * hit test covers the whole screen. Three fields share the state of the current click:
 * clickStartPosition, isPanning and pinchingEnabled. The panning and pinching modes exclude each
 * other, and both are reset when the click ends.
 */
using UnityEngine;

/// <summary>
/// Takes all input of its input handler to move the camera: one finger dragged further than
/// the pan threshold pans the camera, two fingers pinch-zoom it, the mouse wheel zooms.
/// </summary>
public class PinchingAndPanningCameraMover : AbstractInputReceiver
{
    public GeneralInput inputHandler;
    public BasicCameraMover panningCameraMover;
    public PinchTouchCameraMover pinchTouchCameraMover;
    public float panThreshold = 10f;

    protected bool isPanning;
    protected bool pinchingEnabled;
    protected Vector2 clickStartPosition;

    protected virtual void Start()
    {
        if (pinchTouchCameraMover == null)
        {
            pinchTouchCameraMover = gameObject.AddComponent<PinchTouchCameraMover>();
        }
        if (panningCameraMover == null)
        {
            panningCameraMover = gameObject.AddComponent<BasicCameraMover>();
        }

        // The pinch mover starts disabled, so it ignores touches until OnHoldClick first sees two
        // fingers; enabling or disabling it also clears its remembered pinch distance.
        pinchTouchCameraMover.SetInputCameraMoverEnabled(false);
    }

    protected virtual void OnEnable()
    {
        if (inputHandler != null)
        {
            inputHandler.RegisterIInputReceiver(this);
        }
    }

    protected virtual void OnDisable()
    {
        if (inputHandler != null)
        {
            inputHandler.UnregisterIInputReceiver(this);
        }
    }

    // The whole screen moves the camera
    public override bool HitTest(Ray ray)
    {
        Depth = float.MinValue;
        return enabled;
    }

    public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
    {
        base.OnStartClick(clickStarted, position, ray);

        clickStartPosition = position;
        isPanning = false;
    }

    public override void OnHoldClick(Vector2 position, Ray ray)
    {
        // The delta must be taken before the base call, because the base call overwrites
        // lastClickPosition with the current position and the delta would then always be zero.
        Vector2 delta = position - lastClickPosition;
        base.OnHoldClick(position, ray);

        // Without an input handler there are no touches, so only panning can happen.
        Touch[] touches = inputHandler != null ? inputHandler.GetTouches() : new Touch[0];
        if (touches.Length >= 2)
        {
            if (!pinchingEnabled)
            {
                StopPanning();
                pinchTouchCameraMover.SetInputCameraMoverEnabled(true);
                pinchingEnabled = true;
            }

            // The first update of a pinch only records the finger distance; zooming starts from
            // the second update.
            pinchTouchCameraMover.UpdatePinchState(touches);
            return;
        }

        // A pinch that drops back to one finger ends here and does not start a pan by itself; the
        // pan threshold still applies from the click's start.
        if (pinchingEnabled)
        {
            pinchTouchCameraMover.MovingStopped();
            pinchTouchCameraMover.SetInputCameraMoverEnabled(false);
            pinchingEnabled = false;
        }

        // The threshold is measured from where the click started, not from the previous frame. For
        // example, with panThreshold 10 and a start at (100,100), a finger at (106,108) is exactly
        // 10 away and does not pan yet. Once panning starts it lasts until StopPanning.
        if (!isPanning && (position - clickStartPosition).magnitude > panThreshold)
        {
            isPanning = true;
        }

        if (isPanning && panningCameraMover != null)
        {
            panningCameraMover.MoveCameraBasedOnInputDelta(delta);
        }
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        StopPanning();

        if (pinchingEnabled)
        {
            pinchTouchCameraMover.MovingStopped();
            pinchTouchCameraMover.SetInputCameraMoverEnabled(false);
            pinchingEnabled = false;
        }
    }

    public override void OnMouseWheel(Ray ray, Vector2 position, float delta)
    {
        pinchTouchCameraMover.Zoom(delta);
    }

    protected void StopPanning()
    {
        if (isPanning && panningCameraMover != null)
        {
            panningCameraMover.MovingStopped();
        }
        isPanning = false;
    }
}
