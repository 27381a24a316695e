/*
 * Fills a springy list with one entry per configured black market item and rebuilds it on each
 * enable. Entries are laid out from right to left: each one is centered on its slot, and the next
 * slot starts one entry width further left.
 */
using JetBrains.Annotations;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlackMarketListManager : SpringyListManager<BlackMarketObjectEntry, GameConfigurationData.BlackMarketItem>
{
    protected List<GameConfigurationData.BlackMarketItem> BlackMarketItemDatas =
        new List<GameConfigurationData.BlackMarketItem>();
    
    protected override void OnEnable()
    {
        base.OnEnable();
        // Old entries are cleared before Setup so that items are not duplicated when the list is
        // re-enabled.
        ClearEntries();
        SetReduction();
        Setup();
    }

    void SetReduction()
    {
        var screenratio = (float)Screen.width/(float) Screen.height;
        var size = 2f*Camera.main.orthographicSize;
        // This is the visible world width minus 0.6. For example, orthographicSize 5 at 1920x1080
        // gives 10 × 1.78 − 0.6, about 17.2.
        listHeightReduction = size*screenratio - 0.6f;
    }

    [UsedImplicitly]
    protected override IEnumerable<GameConfigurationData.BlackMarketItem> GetData()
    {
        BlackMarketItemDatas = Singleton<GameState>.Instance.ConfigurationData.GetBlackMarketItems();
        return BlackMarketItemDatas;
    }

    protected override void SetupEntry(BlackMarketObjectEntry entry, GameConfigurationData.BlackMarketItem data)
    {
        entry.Setup(data);
    }

    protected override bool ShouldEntryBeAdded(GameConfigurationData.BlackMarketItem entry)
    {
        return true;
    }

    [UsedImplicitly]
    protected override Vector3 GetListStartPosition()
    {
        var entryPosition = entryPrototype.transform.position;
        Bounds objectTr = UtilityFunctions.TransformBoundsWithTransform(
            entryPrototype.GetComponent<SpringyListDraggableObject>().GetBounds(), entryPrototype.transform);
        // The starting x is the prototype's centered x plus half its width.
        entryPosition.x = UtilityFunctions.GetCenteredPosition(objectTr, entryPosition).x + (objectTr.size.x*.5f);
        return entryPosition;
    }

    protected override Vector3 AddEntry(SpringyListDraggableObject entry, Vector3 pos)
    {
        entry.transform.parent = transform;
        entry.transform.position = pos;
        Bounds entryBounds = GetEntryBounds(entry);
        float extents = entryBounds.extents.x;
        // Only half of each entry's width is added to the list length.
        springyList.listLength += extents;
        //position string in center
        Vector3 centeredEntryPosition = UtilityFunctions.GetCenteredPosition(entryBounds, pos) - (extents * Vector3.forward);
        Vector3 newPos = entry.transform.position;
        newPos.x = centeredEntryPosition.x;
        entry.transform.position = newPos;

        springyList.AddDraggableObject(entry);
        entry.gameObject.SetActive(true);

        // The next position moves left by the full width. For example, extents 1.5 moves x from 0
        // to −3.
        return new Vector3(pos.x - (2 * extents), pos.y, pos.z);
    }
}
