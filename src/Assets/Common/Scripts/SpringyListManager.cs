/*
 * Abstract base that builds a scrolling list. It clones entryPrototype for each data item from
 * GetData that passes ShouldEntryBeAdded, and lets subclasses fill and sort the clones. It then
 * stacks the clones top to bottom under this transform and registers each with springyList. Setup
 * clears and rebuilds everything in that fixed order, and the measured span sets
 * springyList.listLength.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class SpringyListManager<T, U> : BasicInputReceiver where T : Component {
	public T entryPrototype;
	public SpringyList springyList;
	
	protected List<T> entries = new List<T>();
	
	protected Vector3 currentListStart;
	protected Vector3 currentListEnd;

	public float listHeightReduction = 5.0f;

	public virtual void Setup() {
		ClearEntries();
		InitializeEntries();
		SortEntries();
		LayoutEntries();
		CalculateListHeight();
	}

	public List<T> GetEntries() {
		return entries;
	}

	/// <summary>
	/// Needs at least one entry, since an empty list clamps index to -1. The list moves by the
	/// world height difference, e.g. an entry at y 2 with a target of 5 scrolls the list up by 3.
	/// </summary>
	public void ScrollEntryToWorldHeight(int index, float y) {
		index = Mathf.Max(0, index);
		index = Mathf.Min(entries.Count - 1, index);

		T entry = entries[index];
		Transform transform = entry.transform;

		float diff = y - transform.position.y;

		Vector3 newPosition = springyList.transform.localPosition + (diff * Vector3.up);

		StartCoroutine(springyList.ScrollTo(newPosition, 1f, true));
	}

	protected virtual void InitializeEntries() {
		IEnumerable<U> dataEnum = GetData();

		if (dataEnum == null) {
			return;
		}

		foreach (U entry in dataEnum) {
			if (!ShouldEntryBeAdded(entry)) {
				continue;
			}
			T instantiatedEntry = InstantiateEntryForData(entry);
			SetupEntry(instantiatedEntry, entry);
			entries.Add(instantiatedEntry);
		}
	}

	protected virtual T InstantiateEntryForData(U data) {
		return Instantiate(entryPrototype) as T;
	}

	protected virtual void LayoutEntries() {
		currentListStart = GetListStartPosition();

		Vector3 drawPosition = currentListStart;
		for (int i = 0; i < entries.Count; i++) {
			drawPosition = AddEntry(entries[i].GetComponent<SpringyListDraggableObject>(), drawPosition);
		}
		currentListEnd = drawPosition;
	}

	/// <summary>
	/// The span minus listHeightReduction, floored at 0. For example, three entries 2 units tall
	/// give 6 - 5 = 1.
	/// </summary>
	protected virtual void CalculateListHeight() {
		springyList.listLength = Mathf.Max(0, (currentListEnd - currentListStart).magnitude - listHeightReduction);
	}

	protected virtual bool ShouldEntryBeAdded(U entry) {
		return true;
	}

	protected abstract IEnumerable<U> GetData();
	
	protected abstract void SetupEntry(T entry, U data);

	protected virtual void SortEntries() {
	}

	/// <summary>
	/// Destroys the clones from any earlier Setup, so rebuilding does not leave old entries behind.
	/// </summary>
	protected void ClearEntries() {
		foreach (T entry in entries) {
			Destroy(entry.gameObject);
		}
		
		entries.Clear();
	}

	protected virtual Bounds GetEntryBounds(SpringyListDraggableObject entry) {
		return UtilityFunctions.TransformBoundsWithTransform(entry.GetBounds(), entry.transform);
	}

	/// <summary>
	/// Starts at the prototype's position, with y raised to the top edge of its bounds.
	/// </summary>
	protected virtual Vector3 GetListStartPosition() {
		Vector3 pos = entryPrototype.transform.position;

		Bounds bounds = UtilityFunctions.TransformBoundsWithTransform(entryPrototype.GetComponent<SpringyListDraggableObject>().GetBounds(), entryPrototype.transform);
		pos.y = UtilityFunctions.GetCenteredPosition(bounds, pos).y + bounds.size.y/2f;

		return pos;
	}

	/// <summary>
	/// Parents and places the entry, adjusts its y from the bounds center less half its height, and
	/// returns pos lowered by the entry's full height. For example, a 2-unit entry at y 10 returns
	/// y 8.
	/// </summary>
	protected virtual Vector3 AddEntry(SpringyListDraggableObject entry, Vector3 pos) {
		entry.transform.parent = transform;
		entry.transform.position = pos;
		Bounds bounds = GetEntryBounds(entry);
		float extents = bounds.extents.y;
		Vector3 centered = UtilityFunctions.GetCenteredPosition(bounds, pos) - extents * Vector3.up;

		Vector3 newPos = entry.transform.position;
		newPos.y = centered.y;
		entry.transform.position = newPos;
		
		springyList.AddDraggableObject(entry);
		entry.gameObject.SetActive(true);
		
		return new Vector3(pos.x, pos.y - extents * 2, pos.z);
	}
}
