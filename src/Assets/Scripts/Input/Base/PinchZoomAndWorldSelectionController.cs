/*
 * Splits held input between pinch zoom and world selection. Start adds a pinch mover if none is
 * assigned and leaves it disabled. On each hold, two or more touches switch the mover on and feed
 * it the touches; fewer touches switch it off. Hold and release go to the world handler only while
 * pinching is off. The component registers with the general input handler in OnEnable and
 * unregisters in OnDisable.
 */
using UnityEngine;

public class PinchZoomAndWorldSelectionController : AbstractInputReceiver
{
	public WorldInputHandler worldObjectInputHandler;
	public GeneralInput inputHandler;
	public PinchTouchCameraMover pinchTouchCameraMover;

	protected bool pinchingEnabled;

	public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
	{
		worldObjectInputHandler.OnStartClick(clickStarted, position);
	}

	protected virtual void Start()
	{
		if (pinchTouchCameraMover == null)
		{
			pinchTouchCameraMover = gameObject.AddComponent<PinchTouchCameraMover>();
		}

		pinchTouchCameraMover.SetInputCameraMoverEnabled(false);
	}

	private void OnEnable()
	{
		if (inputHandler != null)
		{
			inputHandler.RegisterIInputReceiver(this);
		}
	}

	private void OnDisable()
	{
		if (inputHandler != null)
		{
			inputHandler.UnregisterIInputReceiver(this);
		}
	}

	// Hitting this should always cause a hit!
	public override bool HitTest(Ray ray)
	{
		// The hit test succeeds whenever the component is enabled, always with the lowest possible
		// depth.
		Depth = float.MinValue;
		return enabled;
	}

	public override void OnHoldClick(Vector2 position, Ray ray)
	{
		Touch[] touches = inputHandler.GetTouches();

		if (touches.Length >= 2)
		{
			if (!pinchingEnabled)
			{
				pinchTouchCameraMover.SetInputCameraMoverEnabled(true);
				pinchingEnabled = true;
			}

			pinchTouchCameraMover.UpdatePinchState(touches);
		}
		else
		{
			if (pinchingEnabled)
			{
				pinchTouchCameraMover.SetInputCameraMoverEnabled(false);
				pinchingEnabled = false;
			}
		}

		// This check follows the state update, so the frame in which a pinch ends already passes
		// the hold to the world handler.
		if (!pinchingEnabled)
		{
			worldObjectInputHandler.OnHoldClick(position);
		}
	}

	public override void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		if (hit && !pinchingEnabled)
		{
			worldObjectInputHandler.OnEndClick(hit, position);
		}

		// A release during a pinch stops the mover, but the flag stays set until a later hold sees
		// fewer than two touches.
		if (pinchingEnabled)
		{
			pinchTouchCameraMover.MovingStopped();
		}
	}

	// Probably only useful for mouse zooming.
	public override void OnMouseWheel(Ray ray, Vector2 position, float delta)
	{
		pinchTouchCameraMover.Zoom(delta);
	}
}
