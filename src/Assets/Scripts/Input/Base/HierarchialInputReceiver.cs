using UnityEngine;

/// <summary>
/// All input receivers should inherit from this class.
/// It is designed to be very flexible, e.g. agnostic to the input methods.
/// As such, it can be used for e.g. touch or VR gestures
///
/// Receivers should always be children of an input handler object, which directly receives the input event and relays it against all these children.
/// This way, many input receiver can be easily handled in a hierarchy.
/// </summary>
public abstract class HierarchialInputReceiver : BasicInput, IInputReceiver
{
	[AllowedAsNullInInspector] public BasicInput inputParent;

	protected readonly InputHandler inputHandler = new InputHandler();
	protected bool acceptInput = true;
	protected bool clickStartedOnElement;

	public float Depth { get; set; }

	public virtual bool InputEnabled
	{
		get { return acceptInput && gameObject.activeInHierarchy; }
		set { acceptInput = value; }
	}

	public bool HasActiveChild
	{
		get { return inputHandler.HasActiveElement(); }
	}

	public void SetAndRegisterInputParent(BasicInput parent)
	{
		if (inputParent == parent || inputParent == this)
			return;

		if (inputParent != null)
		{
			inputParent.UnregisterIInputReceiver(this);
		}

		inputParent = parent;

		if (parent == null)
			return;

		inputParent.RegisterIInputReceiver(this);
	}

	public void UnregisterInputParent()
	{
		if (inputParent == null)
			return;

		inputParent.UnregisterIInputReceiver(this);
		inputParent = null;
	}

	protected virtual void OnEnable()
	{
		if (inputParent == null)
			return;

		inputParent.RegisterIInputReceiver(this);
	}

	protected virtual void OnDisable()
	{
		if (inputParent == null)
			return;

		inputParent.UnregisterIInputReceiver(this);
	}

	public virtual void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
	{
		if (!InputEnabled)
			return;

		clickStartedOnElement = clickStarted;
		lastClickPosition = position;
		lastClickRay = ray;
		inputHandler.Start(InputReceivers, clickStarted, ray, position);
	}

	public virtual void OnHoldClick(Vector2 position, Ray ray)
	{
		if (!InputEnabled)
			return;

		lastClickPosition = position;
		lastClickRay = ray;
		inputHandler.Update(InputReceivers, ray, position);
	}

	public virtual void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		if (!InputEnabled)
			return;

		inputHandler.End(ray, position);
	}

	public virtual void OnMouseWheel(Ray ray, Vector2 position, float delta)
	{
		if (!InputEnabled)
			return;

		inputHandler.OnMouseWheel(InputReceivers, ray, position, delta);
	}

	public virtual bool HitTest(Ray ray)
	{
		return inputHandler.DoesRayHitAnyReceiver(InputReceivers, ray);
	}
}
