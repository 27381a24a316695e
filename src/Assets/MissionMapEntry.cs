/*
 * Drives one mission marker on the weekly mission map, choosing its locked, in-progress or done
 * look from the state passed to Setup. Every fifth slot is a bonus slot, and its reward graphic is
 * chosen by turning the slot's distance from the active mission into an index for the bonus reward
 * table. An in-progress bonus mission subscribes to its mission manager's timer event, so the
 * marker switches between its normal and bonus visuals as the bonus becomes completable, and
 * OnDestroy removes that subscription. Setup does nothing until MissionDataEntry has been
 * assigned.
 */
using UnityEngine;

public class MissionMapEntry : BasicUIButton
{
    public MissionDataEntry MissionDataEntry { get; set; }

    public GameObject lockedVisuals;
    public GameObject inProgressVisuals;
    public GameObject doneVisuals;
    public BonusMissionGraphics bonusMissionGraphics;
    
    public Transform iconPos;
    public Transform timerPosition;
    
    public ParticleSystem missionIconParticle;

    public ScalableText levelIndexLocked;
    public ScalableText levelIndexDone;
    public ScalableText levelIndexInProgress;
    
    public AudioClip missionCompletedSoundEffect;
    public AudioClip nextMissionSoundEffect;
    
    protected Icon icon;
    /// <summary>
    /// Stores the state and dispatches to the matching Setup method; the bonus count selects which
    /// reward the bonus graphics show.
    /// </summary>
    public void Setup(MissionManager.MissionState state, int missionIndex, int bonusMissionsCompleted)
    {
        missionState = state;
        
        if (MissionDataEntry == null)
            return;
        

        switch (missionState)
        {
            case MissionManager.MissionState.Done:
                SetupDone(missionIndex,bonusMissionsCompleted);
                break;
            case MissionManager.MissionState.InProgress:
                SetupInProgress(missionIndex,bonusMissionsCompleted);
                break;
            case MissionManager.MissionState.Locked:
                SetupLocked(missionIndex,bonusMissionsCompleted);
                break;
        }

    }
    
    public void OnDestroy()
    {
        if(MissionDataEntry != null && MissionDataEntry.Mission != null)
        {
            // Detaches the timer handler so the manager stops calling into this destroyed marker.
            MissionDataEntry.Mission.Manager.BonusMissionTimerListeners -= SetupBonusMissionInProgress;
        }
    }
    
    public void SetupLocked(int missionIndex, int bonusMissionCount)
    {
        lockedVisuals.SetActive(true);
        inProgressVisuals.SetActive(false);
        doneVisuals.SetActive(false);
        // Shows a 1-based number, for example MissionIndex 4 shows "5".
        levelIndexLocked.Text = (MissionDataEntry.MissionIndex + 1).ToString();

        if (MissionDataEntry.Mission != null)
        {
            if (MissionDataEntry.Mission.IsBonusMission)
            {
                bonusMissionGraphics.gameObject.SetActive(true);
                // For a real bonus mission, the graphic is shown in its not-done style and
                // reflects whether the bonus can currently be completed.
                bool isBonusMissionCompletable = Singleton<GameState>.Instance.CurrentWeeklyMissions.CheckIfBonusMissionIsCompletable(false);
                ResourceType type = Singleton<GameState>.Instance.ConfigurationData.GetBonusMissionReward(bonusMissionCount);
                bonusMissionGraphics.ShowGraphics(type,false,isBonusMissionCompletable,true);
            }
        }
        else if ((MissionDataEntry.MissionIndex + 1) % 5 == 0)
        {
            bonusMissionGraphics.gameObject.SetActive(true);
            int tempBonusMissionIndex = MissionDataEntry.MissionIndex + 1;
            int currentMissionIndex = Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex + 1;
            // Estimates which bonus reward this future slot will give. For example, slot 10 with
            // the active mission at 3 and one bonus done gives floor(7/5 + 1) = floor(2.4) = 2.
            float compensationActiveIndex = Mathf.Floor((tempBonusMissionIndex - currentMissionIndex)/5f + bonusMissionCount);
            ResourceType type = Singleton<GameState>.Instance.ConfigurationData.GetBonusMissionReward((int)compensationActiveIndex);
            bonusMissionGraphics.ShowGraphics(type,false,false,false);
        }
    }

    public void SetupCloud(int missionIndex, int bonusMissionCount)
    {
        
    }

    public void SetupDone(int missionIndex, int bonusMissionCount)
    {
        lockedVisuals.SetActive(false);
        inProgressVisuals.SetActive(false);
        doneVisuals.SetActive(true);
        levelIndexDone.Text = (MissionDataEntry.MissionIndex + 1).ToString();
        if (MissionDataEntry.Mission != null)
        {
            if (MissionDataEntry.Mission.IsBonusMission)
            {
                // Shows the graphic first; it is hidden again below if the computed reward index
                // is negative.
                bonusMissionGraphics.gameObject.SetActive(MissionDataEntry.Mission.IsBonusMission);
                int tempBonusMissionIndex = MissionDataEntry.MissionIndex + 1;
                int currentMissionIndex = Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex + 1;
                // Counts back from the bonuses completed so far to this earlier slot. For example,
                // with slot 5, the active mission at 8 and a bonus count of 1, the result is
                // floor(1 - 0.6) = 0; with a bonus count of 0 it is floor(-0.6) = -1, which hides
                // the graphic.
                float compensationActiveIndex = Mathf.Floor(bonusMissionCount - (currentMissionIndex - tempBonusMissionIndex)/5f);
                if (compensationActiveIndex >= 0)
                {
                    ResourceType type = Singleton<GameState>.Instance.ConfigurationData.GetBonusMissionReward((int)compensationActiveIndex);
                    bonusMissionGraphics.ShowGraphics(type,true,false,false);
                }
                else
                {
                    bonusMissionGraphics.gameObject.SetActive(false);
                }
            }
        }
        else if ((MissionDataEntry.MissionIndex + 1) % 5 == 0)
        {
            bonusMissionGraphics.gameObject.SetActive(true);
            int tempBonusMissionIndex = MissionDataEntry.MissionIndex + 1;
            int currentMissionIndex = Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex + 1;
            // Same back-count as for real bonus missions, applied to a done fifth slot that has no
            // Mission attached.
            float compensationActiveIndex = Mathf.Floor(bonusMissionCount - (currentMissionIndex - tempBonusMissionIndex)/5f);
            if(compensationActiveIndex >= 0)
            {
                ResourceType type = Singleton<GameState>.Instance.ConfigurationData.GetBonusMissionReward((int)compensationActiveIndex);
                bonusMissionGraphics.ShowGraphics(type,true,false,false);
            }
            else
            {
                bonusMissionGraphics.gameObject.SetActive(false);
            }
        }
    }

    public void SetupInProgress(int missionIndex, int bonusMissionCount)
    {
        lockedVisuals.SetActive(false);
        inProgressVisuals.SetActive(true);
        doneVisuals.SetActive(false);
        // Uses Mission.Index rather than MissionDataEntry.MissionIndex, so an in-progress entry
        // must have a non-null Mission.
        levelIndexInProgress.Text = (MissionDataEntry.Mission.Index + 1).ToString();
        SetupIcon(MissionManager.MissionState.InProgress);
        if (MissionDataEntry.Mission.IsBonusMission)
        {
            ResourceType type = Singleton<GameState>.Instance.ConfigurationData.GetBonusMissionReward(bonusMissionCount);
            bonusMissionGraphics.ShowGraphics(type,false,false,false);
            // Removing the handler before adding it keeps one subscription if Setup runs again on
            // the same marker.
            MissionDataEntry.Mission.Manager.BonusMissionTimerListeners -= SetupBonusMissionInProgress;
            MissionDataEntry.Mission.Manager.BonusMissionTimerListeners += SetupBonusMissionInProgress;
            // Applies the current completable state right away, so the marker is correct before
            // the first timer event arrives.
            SetupBonusMissionInProgress(MissionDataEntry.Mission.Manager.CheckIfBonusMissionIsCompletable(false));
        }
    }
    public void SetupBonusMissionInProgress(bool isBonusMissionCompletable)
    {
        // A completable bonus replaces the normal in-progress visuals with the bonus graphics;
        // otherwise the bonus graphics are hidden.
        if(isBonusMissionCompletable)
        {
            inProgressVisuals.SetActive(false);
            bonusMissionGraphics.gameObject.SetActive(true);
        }
        else
        {
            inProgressVisuals.SetActive(true);
            bonusMissionGraphics.gameObject.SetActive(false);
        }

        
    }
    public void PlaySoundAndParticles(bool lastMissionDone)
    {
        missionIconParticle.Play();
        // Picks the completion sound when the last mission is done and the next-mission sound
        // otherwise; the particles play in both cases.
        if(lastMissionDone)
        {
            UtilityFunctions.OptionalPlayAudio(missionCompletedSoundEffect, false, 1f);
        }
        else
        {
            UtilityFunctions.OptionalPlayAudio(nextMissionSoundEffect, false, 1f);
        }
    }
    
    protected void SetupIcon(MissionManager.MissionState state)
    {
        // Locked removes any existing icon and leaves the marker without one.
        if (state == MissionManager.MissionState.Locked)
        {
            if (icon != null)
            {
                Destroy(icon.gameObject);
            }
            return;
        }

        // The icon is created once and cached; later calls only recolour it. A missing icon name
        // or a failed instantiation leaves icon null, so a later call tries again.
        if (icon == null)
        {
            string missionEvent = MissionDataEntry.Mission.MissionEventId;
            string iconName = Singleton<GameState>.Instance.ConfigurationData.GetIconNameForMissionEvent(missionEvent);
            if (iconName == null)
                return;
            icon = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon(iconName);
            if (icon == null)
                return;

            icon.transform.localPosition = Vector3.zero;
            // The icon is zeroed locally and then reparented under iconPos through a helper that
            // compensates for the reparenting's local transform changes.
            UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(iconPos, icon.transform);
        }

        MeshRenderer[] renderers = icon.GetVisuals();
        if (renderers == null || renderers.Length == 0)
            return;

        // Sets the shader's _ColorRatio to 0 for Locked and 1 otherwise on each renderer's
        // material.
        float colorValue = state == MissionManager.MissionState.Locked ? 0 : 1;
        foreach (MeshRenderer rend in renderers)
        {
            rend.material.SetFloat("_ColorRatio", colorValue);
        }
    }

    private MissionManager.MissionState missionState;
}
