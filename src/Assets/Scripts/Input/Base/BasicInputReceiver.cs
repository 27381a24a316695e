using UnityEngine;

/// <summary>
/// Input receiver of the UI elements (buttons, dialogs, views, cards...).
/// On top of relaying input to its children like the HierarchialInputReceiver, it is hit by the ray itself
/// when the ray goes through its bounds, and it tells its listeners when it was clicked.
/// A click is a touch that both started and ended on the element.
/// </summary>
public class BasicInputReceiver : HierarchialInputReceiver
{
	public delegate void InputReceiverClicked(BasicInputReceiver ir);

	public event InputReceiverClicked InputReceiverClickedListeners;

	/// <summary>
	/// Local space bounds used for hit testing. If left empty, the bounds come from a BoundingBox or from the renderers below.
	/// </summary>
	public Bounds explicitBounds;

	protected virtual void Start()
	{
		Depth = GetBounds().TransformBoundsWithTransform(transform).center.z;
	}

	/// <summary>
	/// The bounds of the element in its local space.
	/// </summary>
	public virtual Bounds GetBounds()
	{
		if (explicitBounds.size != Vector3.zero)
		{
			return explicitBounds;
		}

		BoundingBox boundingBox = GetComponent<BoundingBox>();
		if (boundingBox != null)
		{
			return boundingBox.bounds;
		}

		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		bool first = true;
		foreach (Renderer childRenderer in GetComponentsInChildren<Renderer>())
		{
			Bounds localBounds = childRenderer.bounds.InverseTransformBoundsWithTransform(transform);
			if (first)
			{
				bounds = localBounds;
				first = false;
			}
			else
			{
				bounds.Encapsulate(localBounds);
			}
		}
		return bounds;
	}

	public override bool HitTest(Ray ray)
	{
		if (!InputEnabled)
		{
			return false;
		}

		Bounds localBounds = GetBounds();
		if (localBounds.size != Vector3.zero)
		{
			Bounds worldBounds = localBounds.TransformBoundsWithTransform(transform);
			if (worldBounds.IntersectRay(ray))
			{
				Depth = worldBounds.center.z;
				return true;
			}
		}

		return base.HitTest(ray);
	}

	public override void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		base.OnEndClick(hit, position, ray);

		if (WasElementClicked(hit))
		{
			Clicked();
		}
	}

	/// <summary>
	/// Whether the input that ended was a click on this element: it started on it and ended on it.
	/// </summary>
	protected bool WasElementClicked(bool hit)
	{
		return hit && clickStartedOnElement && InputEnabled;
	}

	/// <summary>
	/// Called when the element was clicked.
	/// </summary>
	protected virtual void Clicked()
	{
		NotifyInputReceiverClickedListeners();
	}

	protected void NotifyInputReceiverClickedListeners()
	{
		if (InputReceiverClickedListeners != null)
		{
			InputReceiverClickedListeners(this);
		}
	}
}
