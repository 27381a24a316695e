/*
 * Represents one draggable piece of the mission map, holding a fixed set of slot positions and the
 * mission markers placed on them. AddMission fills the slots in order, creating a marker from the
 * prototype at the next free position, and refuses once every slot is used. Awake creates the
 * entry list, so the piece must have woken before any marker is added or looked up.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionMapPiece : SpringyListDraggableObject
{
    public List<MissionMapEntry> MissionEntries { get; private set; }
    public Transform[] missionIndicatorPositions;
    public MissionMapEntry entryPrototype;
    public GameObject[] greenRoadPieces;
    public GameObject[] brownRoadPieces;
    
    public int MissionSlotsCount{get {return missionIndicatorPositions.Length; }}
    /// <summary>
    /// Free slots left; for example, 3 positions with 1 marker gives 2.
    /// </summary>
    public int MissionSlotsAvailable{get {return missionIndicatorPositions.Length  - MissionEntries.Count; }}

    protected MissionMap parentMap;

    private void Awake()
    {
        MissionEntries = new List<MissionMapEntry>();
    }

    public void Setup(MissionMap map )
    {
        parentMap = map;
    }

    public MissionMapEntry GetEntry(int index)
    {
        // An out-of-range index returns null instead of throwing.
        if (index < 0 || index >= MissionEntries.Count)
            return null;

        return MissionEntries[index];
    }

    public MissionMapEntry AddMission(MissionDataEntry missionDataEntry)
    {
        // When full, logs an error and returns null, so callers must handle a null marker.
        if (MissionEntries.Count >= missionIndicatorPositions.Length)
        {
            Logger.Error("tried to add a mission entry to a map piece already full", false);
            return null;
        }
        MissionMapEntry entry = Instantiate(entryPrototype) as MissionMapEntry;
        entry.transform.parent = transform;
        entry.gameObject.SetActive(true);
        
        if (missionDataEntry.Mission != null)
        {
            // Only markers with a real Mission are registered for input through this piece.
            entry.SetAndRegisterInputParent(this);
        }
        entry.MissionDataEntry = missionDataEntry;
        
        // The slot index equals the current entry count, so markers take the positions in array
        // order.
        entry.transform.position = missionIndicatorPositions[MissionEntries.Count].position;
        MissionEntries.Add(entry);
        return entry;
    }
}
