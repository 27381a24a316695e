/*
 * Arranges cards in a three-row grid that scrolls horizontally, grouping them into basic,
 * legendary and ultimate sections separated by extra spacing. CreateCardPositionMappings sorts
 * cards by type into sections and by slot into rows, giving each card key a column and a row.
 * LayoutCards reads those indices to place every card, then sizes the draggable bounds and springy
 * list length from the longest row. The mapping is cached in positionIndexMappings and
 * paddingIndexes and rebuilt only when the card count changes, so both positioning methods depend
 * on it having been built first.
 */
using UnityEngine;
using System.Collections.Generic;

public class MatrixCardLayout : ScrollableCardLayout
{
    public float paddingBetweenSections = 2f;

    /// <summary>
    /// Maps a card key to (column, row); row 0 holds flying cards, row 1 items and row 2 walking
    /// cards.
    /// </summary>
    protected Dictionary<int, Pair<int, int>> positionIndexMappings;
    public AudioClip cardClickedAudio;
    private int previousCardCount = 0;
    /// <summary>
    /// Column count of the longest row across all sections, set when the mapping is built; it sets
    /// the width of the draggable area.
    /// </summary>
    private int maxCardsInRow = 0;

    /// <summary>
    /// Columns where the legendary and the ultimate sections begin, in ascending order; each one at
    /// or left of a card's column adds paddingBetweenSections to its offset.
    /// </summary>
    private List<int> paddingIndexes = new List<int>();

    protected override void LayoutCards()
    {
        CreateCardPositionMappings();
        Vector3 cardSize = CalculateCardSize();
        Vector3 neededParentScale = CalculateNeededParentScale();
        float cardWidth = cardSize.x;
        float cardHeight = cardSize.y;
        Vector2 startPosition = GetListStartPosition();
        foreach(KeyValuePair<int, CardUIEntry> entry in cardEntries)
        {
            Pair<int, int> indices = positionIndexMappings[entry.Key];
            float padding = 0;
            // Counts the section starts at or left of this column; e.g. with paddingIndexes [3, 5]
            // and padding 2, column 1 gets 0, column 3 gets 2 and column 5 gets 4.
            foreach (int index in paddingIndexes)
            {
                if (indices.First < index)
                {
                    break;
                }
                padding += paddingBetweenSections;
            }
            Vector3 position = Vector3.zero;
            // Columns run toward negative x, so each column moves one card width further that way,
            // plus any section padding.
            position.x = -indices.First * cardWidth + startPosition.x - padding;
            // Rows step downward from startPosition.y, which is one card height, so row 1 sits at
            // y 0 and row 2 at minus one card height.
            position.y = startPosition.y - indices.Second * cardHeight;
            entry.Value.transform.localPosition = position;
            entry.Value.Info.ShowCardData(false);
        }

        Vector3 draggableSize = cardSize;
        // Width covers every column of the longest row plus each section gap, in parent-scaled
        // units; height always covers three rows.
        draggableSize.x *= maxCardsInRow * neededParentScale.x;
        draggableSize.x += paddingIndexes.Count * paddingBetweenSections * neededParentScale.x;
        draggableSize.y *= 3 * neededParentScale.y;
        Vector3 draggableCenter = Vector3.zero;
        // Shifts the bounds half their width toward negative x, where the columns grow, offset by
        // the list padding.
        draggableCenter.x = -draggableSize.x * 0.5f + ListPadding * neededParentScale.x;
        draggableObject.explicitBounds = new Bounds(draggableCenter, draggableSize);
        // Scrollable length leaves out the padding at both ends and never drops below zero for a
        // short list.
        springyList.listLength = Mathf.Max(draggableSize.x - ListPadding * neededParentScale.x * 2, 0);
    }

    protected void CreateCardPositionMappings()
    {
        // Rebuilds only when the number of cards differs from the last build; the same count with
        // different cards keeps the old mapping.
        if(previousCardCount != cardEntries.Count)
        {
            previousCardCount = cardEntries.Count;
            positionIndexMappings = null;
        }

        if (positionIndexMappings != null)
        {
            return;
        }

        paddingIndexes.Clear();

        List<KeyValuePair<int, CardUIEntry>> entryListBasic = new List<KeyValuePair<int, CardUIEntry>>();
        List<KeyValuePair<int, CardUIEntry>> entryListLegendary = new List<KeyValuePair<int, CardUIEntry>>();
        List<KeyValuePair<int, CardUIEntry>> entryListUltimate = new List<KeyValuePair<int, CardUIEntry>>();

        positionIndexMappings = new Dictionary<int, Pair<int, int>>();
        List<KeyValuePair<int, CardUIEntry>> air = new List<KeyValuePair<int, CardUIEntry>>();
        List<KeyValuePair<int, CardUIEntry>> item = new List<KeyValuePair<int, CardUIEntry>>();
        List<KeyValuePair<int, CardUIEntry>> land = new List<KeyValuePair<int, CardUIEntry>>();
        // Useless, Common, Rare and Epic share the basic section, and Ultimate and FireHero share
        // the last one; a type not listed here is left out of every section.
        foreach (KeyValuePair<int, CardUIEntry> entry in cardEntries)
        {
            CardDefinition definition = entry.Value.Info.Definition;
            switch (definition.Type)
            {
                case CardDefinition.CardType.Useless:
                    entryListBasic.Add(entry);
                    break;
                case CardDefinition.CardType.Common:
                    entryListBasic.Add(entry);
                    break;
                case CardDefinition.CardType.Rare:
                    entryListBasic.Add(entry);
                    break;
                case CardDefinition.CardType.Epic:
                    entryListBasic.Add(entry);
                    break;
                case CardDefinition.CardType.Legendary:
                    entryListLegendary.Add(entry);
                    break;
                case CardDefinition.CardType.Ultimate:
                    entryListUltimate.Add(entry);
                    break;
                case CardDefinition.CardType.FireHero:
                    entryListUltimate.Add(entry);
                    break;
            }
        }

        // Sections are mapped in order, each starting at the column after the longest row of the
        // previous one, and those starting columns are recorded as padding indexes.
        DistributeCardsToCollectionRowsAndSort(entryListBasic, air, item, land);
        int nextIndex = MapEntriesToPositionIndicesStartingFromIndex(0, air, item, land);
        paddingIndexes.Add(nextIndex);
        DistributeCardsToCollectionRowsAndSort(entryListLegendary, air, item, land);
        nextIndex = MapEntriesToPositionIndicesStartingFromIndex(nextIndex, air, item, land);
        paddingIndexes.Add(nextIndex);
        DistributeCardsToCollectionRowsAndSort(entryListUltimate, air, item, land);
        nextIndex = MapEntriesToPositionIndicesStartingFromIndex(nextIndex, air, item, land);
        // After the last section nextIndex equals the length of the longest row, counting all
        // sections.
        maxCardsInRow = nextIndex;
    }

    private int MapEntriesToPositionIndicesStartingFromIndex(int start, List<KeyValuePair<int, CardUIEntry>> air, List<KeyValuePair<int, CardUIEntry>> item, List<KeyValuePair<int, CardUIEntry>> land)
    {
        // Each row keeps its own counter from start, so rows fill columns independently; e.g. 3
        // flying and 1 walking card from 0 give flying columns 0 to 2, walking column 0, and a
        // return of 3.
        int indexAir = start;
        int indexItem = start;
        int indexLand = start;
        for (int i = 0; i < air.Count; i++)
        {
            KeyValuePair<int, CardUIEntry> entry = air[i];
            positionIndexMappings[entry.Key] = Pair.Of<int, int>(indexAir, 0);
            indexAir++;
        }
        for (int i = 0; i < item.Count; i++)
        {
            KeyValuePair<int, CardUIEntry> entry = item[i];
            positionIndexMappings[entry.Key] = Pair.Of<int, int>(indexItem, 1);
            indexItem++;
        }
        for (int i = 0; i < land.Count; i++)
        {
            KeyValuePair<int, CardUIEntry> entry = land[i];
            positionIndexMappings[entry.Key] = Pair.Of<int, int>(indexLand, 2);
            indexLand++;
        }
        return Mathf.Max(Mathf.Max(indexAir, indexItem), indexLand);
    }

    private void DistributeCardsToCollectionRowsAndSort(IEnumerable<KeyValuePair<int, CardUIEntry>> entries, List<KeyValuePair<int, CardUIEntry>> air, List<KeyValuePair<int, CardUIEntry>> item, List<KeyValuePair<int, CardUIEntry>> land)
    {
        // The row lists are reused for every section, so they are emptied first; a card whose slot
        // is none of the three is left out.
        air.Clear();
        item.Clear();
        land.Clear();
        foreach (KeyValuePair<int, CardUIEntry> entry in entries)
        {
            CardDefinition definition = entry.Value.Info.Definition;
            switch (definition.Slot)
            {
                case CardDefinition.CardSlot.Flying:
                    air.Add(entry);
                    break;
                case CardDefinition.CardSlot.Walking:
                    land.Add(entry);
                    break;
                case CardDefinition.CardSlot.Item:
                    item.Add(entry);
                    break;
            }
        }

        // Sorts each row by card key ascending, so columns follow key order.
        air.Sort(delegate(KeyValuePair<int, CardUIEntry> entry1, KeyValuePair<int, CardUIEntry> entry2)
        {
            return (entry1.Key < entry2.Key) ? -1 : 1;
        });

        item.Sort(delegate(KeyValuePair<int, CardUIEntry> entry1, KeyValuePair<int, CardUIEntry> entry2)
        {
            return (entry1.Key < entry2.Key) ? -1 : 1;
        });

        land.Sort(delegate(KeyValuePair<int, CardUIEntry> entry1, KeyValuePair<int, CardUIEntry> entry2)
        {
            return (entry1.Key < entry2.Key) ? -1 : 1;
        });
    }
    
    /// <summary>
    /// Gives the same row numbers the mapping uses: flying 0, item 1, walking 2, and 0 for any
    /// other slot.
    /// </summary>
    protected int GetRowForSlot(CardDefinition.CardSlot type)
    {
        switch(type)
        {
            case CardDefinition.CardSlot.Flying: return 0;
            case CardDefinition.CardSlot.Walking: return 2;
            case CardDefinition.CardSlot.Item: return 1;
        }
        return 0;
    }
    
    protected override int CalculateCurrentActiveIndex()
    {
        // Reports no active index regardless of scroll position.
        return -1;
    }
    
    protected override void CardClicked(CardUIEntry card)
    {
        UtilityFunctions.OptionalPlayAudio(cardClickedAudio, false);
    }
    
    /// <summary>
    /// Uses the same column and row formula as LayoutCards but without section padding, so for
    /// cards after a section start the result differs from their laid-out x by the accumulated
    /// padding; the mapping must already hold this index.
    /// </summary>
    protected override Vector3 CalculateCardLocalPosition(int index)
    {
        Vector3 cardSize = CalculateCardSize();
        float cardWidth = cardSize.x;
        float cardHeight = cardSize.y;
        Vector2 startPosition = GetListStartPosition();
        Pair<int, int> indices = positionIndexMappings[index];
        Vector3 result = Vector3.zero;
        result.x = -indices.First * cardWidth + startPosition.x;
        result.y = startPosition.y - indices.Second * cardHeight;
        return result;
    }

    protected Vector2 GetListStartPosition()
    {
        Vector3 cardSize = CalculateCardSize();
        float cardWidth = cardSize.x;
        float cardHeight = cardSize.y;
        // Half a card in from the origin plus the list padding, and one card height up so the
        // three rows sit at plus one, zero and minus one card height.
        return new Vector2(-(cardWidth * 0.5f) + ListPadding, cardHeight);
    }
}
