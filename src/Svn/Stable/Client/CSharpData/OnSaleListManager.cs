/*
 * Lays out sale offers as a horizontal springy list. Each enable clears the entries, recomputes
 * listHeightReduction from the camera and rebuilds through the base Setup. These overrides feed
 * that rebuild with every configured sale item and with entry positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class onSaleListManager : SpringyListManager<onSaleObjectEntry, GameConfigurationData.onSaleItem>
{
	protected List<GameConfigurationData.onSaleItem> Datas = new List<GameConfigurationData.onSaleItem>();
	
	new private void OnEnable()
	{
		base.OnEnable();
		ClearEntries();
		SetReduction();
		Setup();
	}
	
	private void SetReduction()
	{
		// Visible world width is 2 × orthographicSize × aspect: at 1920×1080 with size 5 that is
		// about 17.78, giving a reduction of about 17.18.
		float asp = (float)Screen.width / (float)Screen.height;
		float cameraOrthSize = Camera.main.orthographicSize;
		float cameraHeight = 2 * cameraOrthSize;
		this.listHeightReduction = cameraHeight * asp - 0.6f;
	}
	
	protected override IEnumerable<GameConfigurationData.onSaleItem> GetData()
	{
		
		Datas = GameState.Instance.ConfigurationData.GetOnSaleItems();
		
		if(this.Datas != null)
		{
			return this.Datas;
		}
		return null;
	}
	
	protected override void SetupEntry(onSaleObjectEntry entry, GameConfigurationData.onSaleItem data)
	{
		entry.Setup(data);
	}
	
	protected override bool ShouldEntryBeAdded (GameConfigurationData.onSaleItem entry)
	{
		return true;
	}
	
	protected override Vector3 GetListStartPosition()
	{
		// Start x is the prototype's centered bounds position, moved right by half its width.
		Vector3 startPos = entryPrototype.transform.position;
		Bounds localBounds = UtilityFunctions.TransformBoundsWithTransform(entryPrototype.GetComponent<SpringyListDraggableObject>().GetBounds(),
			entryPrototype.transform);
		startPos.x = UtilityFunctions.GetCenteredPosition(localBounds, startPos).x
			+ localBounds.size.x * 0.5f;
		return startPos;
	}
	
	protected override Vector3 AddEntry(SpringyListDraggableObject entry, Vector3 pos)
	{
		entry.transform.parent = this.transform;
		entry.transform.position = pos;
		
		Bounds localBounds = GetEntryBounds(entry);
		// listLength grows by half an entry's width, and the returned position steps one full
		// width left: extents.x 1.5 at x 0 gives a next x of −3.
		float xSize = localBounds.extents.x;
		springyList.listLength += xSize;
		
		Vector3 centeredPos = UtilityFunctions.GetCenteredPosition(localBounds, pos)
			- xSize * Vector3.forward;
		Vector3 moveTransform = entry.transform.position;
		moveTransform.x = centeredPos.x;
		entry.transform.position = moveTransform;
		
		springyList.AddDraggableObject(entry);
		
		entry.gameObject.SetActive(true);
		
		return new Vector3(pos.x - 2 * xSize, pos.y, pos.z);
	}
}
