/*
 * Scales the current weekly mission's completed count by a ratio while the modifier is active, and
 * restores it afterwards. Activate and MissionDataRefreshed both take a snapshot of the mission's
 * id and count, then write the scaled count. Deactivate writes the snapshot back only if the same
 * mission is still current.
 */
using UnityEngine;

//! Modifier for weekly missions to decrease the mission requirements.
public class DecreaseMissionRequirementModifier : IGameModifier, IMissionModifier
{
    /// <summary>
    /// Stays null until a current mission exists when a snapshot is taken.
    /// </summary>
    private OriginalMissionState originalMissionState;
    private float ratioFromOriginal;

    public DecreaseMissionRequirementModifier(float ratioFromOriginal)
    {
        this.ratioFromOriginal = ratioFromOriginal;
    }
    public void Activate()
    {
        this.StoreOriginalMissionState();
        this.SetModifiedMissionStateToCurrentMission();
    }

    public void Deactivate()
    {
        Mission currentMission = GameState.Instance.CurrentWeeklyMissions.CurrentActiveMission;

        // If the current mission changed after the snapshot, nothing is restored.
        if (currentMission == null || originalMissionState == null || currentMission.Id != originalMissionState.Id)
        {
            return;
        }

        currentMission.SetModifiableData(this.originalMissionState.CompletedCount);
    }

    public void MissionDataRefreshed()
    {
        // Takes a new snapshot so that scaling starts from the refreshed mission values.
        this.StoreOriginalMissionState();
        this.SetModifiedMissionStateToCurrentMission();
    }

    private void StoreOriginalMissionState()
    {
        Mission currentMission = GameState.Instance.CurrentWeeklyMissions.CurrentActiveMission;

        // With no current mission, any earlier snapshot is kept. The id checks stop it from being
        // applied to a different mission.
        if (currentMission == null)
        {
            return;
        }

        this.originalMissionState = new OriginalMissionState();
        this.originalMissionState.Id = currentMission.Id;
        this.originalMissionState.CompletedCount = currentMission.CompletedCount;
    }

    private void SetModifiedMissionStateToCurrentMission()
    {
        Mission currentMission = GameState.Instance.CurrentWeeklyMissions.CurrentActiveMission;

        if (currentMission == null || originalMissionState == null || currentMission.Id != originalMissionState.Id)
        {
            return;
        }

        // Rounds up. For example, a count of 5 with a ratio of 0.5 gives 3.
        currentMission.SetModifiableData(Mathf.CeilToInt(originalMissionState.CompletedCount * ratioFromOriginal));
    }

    private class OriginalMissionState
    {
        public string Id;
        public int CompletedCount;
    }
}
