/*
 * Builds a horizontally dragged mission map. CreateMapCanvasForMissionCount instantiates random
 * map pieces until their slots cover the mission count, lays them out from this object's position
 * toward negative x, and tiles background copies across the same span. SetupMissionEntries then
 * fills the slots in mission order, remembers the in-progress mission as the active index, colors
 * the road segments and shifts the pieces toward the active entry. ScrollToActiveIndex later
 * drives the shared SpringyList to bring an entry to the list's x position. Reset has to run
 * before setup, because it creates the MissionEntries list that setup appends to and destroys
 * anything from an earlier build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionMap : BasicInputReceiver
{
    /// <summary>
    /// Null until Reset runs. It holds only the entries a piece accepted, in mission order.
    /// </summary>
    public List<MissionMapEntry> MissionEntries { get; private set; }

    public MissionMapPiece[] mapPiecePrototypes;
    public GameObject mapBackground;
    public SpringyList springyList;
    public float screenSpaceScrollingWidth;
    public float backgroundPadding = 2;
    public float listWidthReduction = 30;
    public Vector3 mapPositionOffset = new Vector3(12,0,0);
    public Vector3 startScrollSpeedMinMaxTarget = new Vector3(1,5,3);

    /// <summary>
    /// The right end of the map, set by LayoutMapPieces. endPosition is the left end after the last
    /// piece.
    /// </summary>
    protected Vector3 startPosition;
    protected Vector3 endPosition;
    protected List<MissionMapPiece> mapPieces = new List<MissionMapPiece>();
    protected List<GameObject> backgroundPieces = new List<GameObject>();
    /// <summary>
    /// A flat mission index. It stays at its previous value, 0 at first, when no mission is in
    /// progress.
    /// </summary>
    protected int activeIndex;

    public void Reset()
    {
        foreach (MissionMapPiece piece in mapPieces)
        {
            Destroy(piece.gameObject);
        }
        foreach (GameObject go in backgroundPieces)
        {
            Destroy(go);
        }
        backgroundPieces.Clear();
        mapPieces.Clear();
        MissionEntries = new List<MissionMapEntry>();
    }

    /// <summary>
    /// The order matters: layout needs the pieces, and the background tiling needs the start and
    /// end positions that layout sets.
    /// </summary>
    public void CreateMapCanvasForMissionCount(int count)
    {
        CreateMapPieces(count);
        LayoutMapPieces();
        CreateBackgroundPieces();
    }
    
    public MissionMapEntry GetCurrentActiveEntry()
    {
        return MissionEntries[activeIndex];
    }

    public void SetupMissionRoadPieceColor(bool isResultScreenOffsetNeeded)
    {
        MissionManager missionManager = Singleton<GameState>.Instance.CurrentWeeklyMissions;
        for(int i = 0; i < mapPieces.Count; i++)
        {
            List<MissionMapEntry> entries = mapPieces[i].MissionEntries;
            for(int j = 0; j < entries.Count; j++)
            {
                bool isMissionDone;
                if (isResultScreenOffsetNeeded)
                {
                    // On the result screen the boundary moves down by one. With
                    // CurrentActiveMissionIndex 3, missions 0 to 2 turn green normally, but only 0
                    // and 1 do here.
                    isMissionDone = mapPieces[i].MissionEntries[j].MissionDataEntry.MissionIndex < missionManager.CurrentActiveMissionIndex - 1;
                }
                else
                {
                    isMissionDone = mapPieces[i].MissionEntries[j].MissionDataEntry.MissionIndex < missionManager.CurrentActiveMissionIndex;
                }
                mapPieces[i].greenRoadPieces[j].SetActive(isMissionDone);
                mapPieces[i].brownRoadPieces[j].SetActive(!isMissionDone);
            }
        }

        SetOffsetForMapPieces();
    }

    public void SetOffsetForMapPieces()
    {
        for (int i = 0; i < mapPieces.Count; i++)
        {
            if (i == 0)
            {
                // The offset is computed once, before any piece moves. With startPosition.x 0, the
                // active entry at x -5 and an offset of 12, min(5, 12) shifts every piece by +5.
                mapPositionOffset = new Vector3(System.Math.Min(startPosition.x - GetCurrentActiveEntry().gameObject.transform.position.x, mapPositionOffset.x), 0.0f, 0.0f);
            }
            Vector3 mapPiecePosition = mapPieces[i].gameObject.transform.position;
            // Each call adds the stored offset again, so repeated calls keep moving the pieces.
            mapPieces[i].gameObject.transform.position =  mapPiecePosition + mapPositionOffset;
        }
    }

    public void SetupMissionEntries(IList<MissionDataEntry> missions, bool isCalledFromResultScreen = false)
    {
        int currentPieceIndex = 0;
        for (int i = 0; i < missions.Count; i++)
        {
            // The code moves to the next piece, by at most one per mission, only when the current
            // piece reports no free slot.
            if (mapPieces[currentPieceIndex].MissionSlotsAvailable == 0)
            {
                currentPieceIndex++;
            }
            MissionDataEntry entry = missions[i];
            
            if (entry.Mission != null && entry.Mission.Manager.GetStateForMission(entry.Mission.Id) == MissionManager.MissionState.InProgress)
            {
                // This stores the index into missions, not a count of accepted entries.
                activeIndex = i;
            }

            MissionMapEntry mapEntry = mapPieces[currentPieceIndex].AddMission(entry);
            // When a piece declines a mission, that mission gets neither a map entry nor a place
            // in MissionEntries.
            if (mapEntry == null)
                continue;
            
            MissionEntries.Add(mapEntry);
        }
        SetupMissionRoadPieceColor(isCalledFromResultScreen);
    }

    public void ScrollToActiveIndex(Vector3 scrollSpeedParameters, int index = -1)
    {
        int correctedIndex = index == -1 ? activeIndex : index;
        MissionMapEntry entry = null;
        for (int i = 0; i < mapPieces.Count; i++)
        {
            // Converts the flat index to a slot inside one piece. With slot counts 3 and 4 and
            // index 5, piece 0 leaves 2 (continue), and piece 1 leaves -2, so slot 4 - 2 = 2.
            correctedIndex -= mapPieces[i].MissionSlotsCount;
            if (correctedIndex >= 0)
                continue;

            int index2Get = mapPieces[i].MissionSlotsCount + correctedIndex;
            entry = mapPieces[i].GetEntry(index2Get);
            break;
        }

        // An index past all slots leaves entry null, and nothing scrolls.
        if (entry == null)
            return;

        float endPosX = entry.transform.position.x - springyList.transform.position.x;
        // The target moves the list so the entry's x lands on the list's current x. Speed values
        // go to ScrollTo in z, x, y order.
        StartCoroutine(springyList.ScrollTo(springyList.transform.position - new Vector3(endPosX,0,0), scrollSpeedParameters.z, scrollSpeedParameters.x, scrollSpeedParameters.y, true));
    }

    protected void CreateBackgroundPieces()
    {
        Bounds piecebounds = mapBackground.GetComponent<MeshRenderer>().bounds;

        // Despite the name, this is added to z as a depth offset for every background copy.
        float yPos = -0.1f;
        
        Vector3 centeredStartPos = UtilityFunctions.GetCenteredPosition(piecebounds, mapBackground.transform.position) - mapBackground.transform.position;
        
        Vector3 pos = startPosition;
        pos.x += backgroundPadding;
        pos.z += yPos;
        // Tiles leftward one bounds width per copy, so the padding keeps the tiling inside the
        // map's ends by that amount.
        while (pos.x > endPosition.x - backgroundPadding)
        {
            GameObject mapPieceGo = Instantiate(mapBackground) as GameObject;
            backgroundPieces.Add(mapPieceGo);
            mapPieceGo.transform.parent = transform;
            mapPieceGo.transform.position = pos + centeredStartPos;

            pos.x -= piecebounds.size.x;
        }
    }

    protected void CreateMapPieces(int missionCount)
    {
        int missionCountLeft = missionCount;
        while(missionCountLeft > 0)
        {
            MissionMapPiece piece = Instantiate(UtilityFunctions.GetRandomEntryFromList(mapPiecePrototypes)) as MissionMapPiece;
            // The last piece may have spare slots. For 7 missions and pieces of 4 slots, two
            // pieces are made, giving 8 slots. A count of 0 or less creates no pieces.
            missionCountLeft -= piece.MissionSlotsCount;
            AddMissionMapPiece(piece);
        }
    }

    protected void AddMissionMapPiece(MissionMapPiece mapPiece)
    {
        // Registering with springyList lets dragging the list move this piece.
        springyList.AddDraggableObject(mapPiece);
        mapPiece.transform.parent = transform;
        mapPiece.SetAndRegisterInputParent(this);
        mapPiece.gameObject.SetActive(true);
        mapPieces.Add(mapPiece);
    }

    protected void LayoutMapPieces()
    {
        startPosition = transform.position;
        Vector3 currentPos = startPosition;

        foreach (MissionMapPiece mMapPiece in mapPieces)
        {
            // The piece is placed first so that its bounds are measured in world space at this
            // spot.
            mMapPiece.transform.position = currentPos;
            Bounds bounds = UtilityFunctions.TransformBoundsWithTransform(mMapPiece.GetBounds(), mMapPiece.transform);
            float halfWidth = bounds.extents.x;
            // Shifts the piece by half its width to the left of the centered position. The cursor
            // then moves left by its full width, so the pieces sit side by side.
            Vector3 newPiecePos = UtilityFunctions.GetCenteredPosition(bounds, currentPos) - halfWidth * Vector3.right;
            mMapPiece.transform.position = newPiecePos;
            currentPos.x -= halfWidth * 2;

            mMapPiece.Setup(this);
        }

        endPosition = currentPos;
        // Pieces 20 and 30 wide give a span of 50. Subtracting the reduction of 30 leaves a list
        // length of 20, clamped so it never goes below 0.
        springyList.listLength = Mathf.Max(0, (startPosition - endPosition).magnitude - listWidthReduction);
    }
}
