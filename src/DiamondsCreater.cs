/*
 * Editor-style grid spawner that fills DrawRect with copies of PrototypeObject under an
 * "ObjectRoot" child, after removing whatever that child already holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiamondsCreater : MonoBehaviour {

	public bool NeedDrawItems = true;
	public Rect DrawRect;
	public float VerticalSpace;
	public float HorizontalSpace;
	public GameObject PrototypeObject;
	
	private Queue UsedObjects = new Queue();
	private Queue UnusedObjects = new Queue();
	public Transform ObjectsRoot
	{
		get{
			// Reuses the existing child when present, otherwise creates it at the local origin, so
			// every caller gets the same root.
			Transform t = transform.Find("ObjectRoot");
			if (t == null)
			{
				t = new GameObject("ObjectRoot").transform;
				t.parent = transform;
				t.localPosition = Vector3.zero;
			}
			return t;
		}
	}


	//To draw Gems we apply some needed deal. Draw gems to floor. When game start, some of them will not
	//be draw ,because they are below shool in O-collision mode.
	public void DrawItems()
	{
		Clean();
		// A zero size or spacing returns right after Clean, leaving an empty root and avoiding a
		// division by zero in the loop bounds.
		if(DrawRect.width == 0 || DrawRect.height == 0 || VerticalSpace == 0 || HorizontalSpace == 0){
			return;
		}
		// The column count rounds up, e.g. width 5 with VerticalSpace 2 gives 2.5, so i runs 0, 1,
		// 2 and places items at xMin, xMin+2 and xMin+4.
		for (int i = 0; i < DrawRect.width/VerticalSpace; i++)
		{
			for (int j = 0; j < DrawRect.height/HorizontalSpace; j++)
			{
				GameObject go =  (GameObject) GameObject.Instantiate(PrototypeObject);
				go.transform.parent = ObjectsRoot;
				go.transform.localPosition =new Vector3(DrawRect.xMin+i*VerticalSpace, DrawRect.yMin+j*HorizontalSpace , 0);
			}
		}
	}

	private void Clean()
	{
		// Iterating from the last child down keeps the remaining indices valid while children are
		// destroyed immediately.
		for (int i = ObjectsRoot.childCount - 1; i >= 0; i--) 
		{
			DestroyImmediate(ObjectsRoot.GetChild(i).gameObject);
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(Vector3.zero, new Vector3(DrawRect.width, DrawRect.height, 0));
	}

	private void SetObject(bool flag)
	{
	}
}
