/*
 * Fills a horizontal springy list with the coin purchase tiers from the configuration data, sorted
 * by ascending PurchaseType value. Each time the list is enabled, it clears the old entries,
 * recomputes a length reduction from the visible screen width and rebuilds. The overrides below
 * supply the data, the entry setup and the placement that the SpringyListManager base works with.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A specialized implementation of the SpringyListManager which stores a list of tiers for the Coins Shop
/// </summary>
public class CoinShopListManager : SpringyListManager<CoinShopObjectEntry, PurchaseType>
{
    protected List<PurchaseType> CoinShopItems = new List<PurchaseType>();

    protected override void OnEnable()
    {
        base.OnEnable();

        ClearEntries();
        SetReduction();
        Setup();
    }

    private void SetReduction()
    {
        // Visible world width of the orthographic main camera: 2 * orthographicSize * aspect,
        // minus 0.6. With size 5 on a 16:9 screen this is 10 * 1.778 - 0.6, about 17.18.
        float screenRatio = (float)Screen.width / (float)Screen.height;
        float screenHeight = 2f * Camera.main.orthographicSize;
        listHeightReduction = screenHeight * screenRatio - 0.6f;
    }

    protected override IEnumerable<PurchaseType> GetData()
    {
        CoinShopItems = Singleton<GameState>.Instance.ConfigurationData.GetCoinPurchases();
        CoinShopItems.Sort((x, y) => {
            if (x < y)
                return -1;
            else
                return 1;
        });

        if (CoinShopItems != null)
            return CoinShopItems;
        return null;
    }

    protected override void SetupEntry(CoinShopObjectEntry entry, PurchaseType data)
    {
        entry.Setup(data);
    }

    protected override void CalculateListHeight()
    {
        // Scrollable length is the span of the entries minus the visible width, floored at zero,
        // so a list that fits on screen does not scroll.
        springyList.listLength = Mathf.Max(0f, (currentListEnd - currentListStart).magnitude - listHeightReduction);
    }

    protected override Vector3 GetListStartPosition()
    {
        Vector3 position = entryPrototype.transform.position;
        return position;
    }

    /// <summary>
    /// Centers the entry on pos along x using its bounds and adds half its width to the list
    /// length. Returns a position one full entry width further along negative x, so entries line up
    /// right to left.
    /// </summary>
    protected override Vector3 AddEntry(SpringyListDraggableObject entry, Vector3 pos)
    {
        entry.transform.parent = transform;
        entry.transform.position = pos;
        Bounds bounds = GetEntryBounds(entry);
        float halfWidth = bounds.extents.x;
        springyList.listLength += halfWidth;
        Vector3 centeredPosition = UtilityFunctions.GetCenteredPosition(bounds, pos) - halfWidth * Vector3.forward;
        Vector3 newPosition = entry.transform.position;
        newPosition.x = centeredPosition.x;
        entry.transform.position = newPosition;
        springyList.AddDraggableObject(entry);
        entry.gameObject.SetActive(true);

        return new Vector3(pos.x - 2f * halfWidth, pos.y, pos.z);
    }
}
