/*
 * Sends start, hold and release straight to the world input handler instead of dispatching them to
 * child receivers, and ignores the mouse wheel.
 */
using UnityEngine;

public class SimpleWorldSelectionController : HierarchialInputReceiver
{
	public WorldInputHandler worldObjectInputHandler;

	public override bool HitTest(Ray ray)
	{
		// A hit needs both the component enabled and InputEnabled, which also requires the object
		// to be active in the hierarchy.
		return enabled && InputEnabled;
	}

	public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
	{
		worldObjectInputHandler.OnStartClick(clickStarted, position);
	}

	public override void OnHoldClick(Vector2 position, Ray ray)
	{
		worldObjectInputHandler.OnHoldClick(position);
	}

	public override void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		worldObjectInputHandler.OnEndClick(hit, position);
	}

	public override void OnMouseWheel(Ray ray, Vector2 position, float delta) { }
}
