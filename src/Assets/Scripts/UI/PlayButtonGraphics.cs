using UnityEngine;

/// <summary>
/// Keeps the play button's cupcake graphics, mission texts, mission icon and input state in step
/// with the game mode and the bonus mission state.
/// </summary>
public class PlayButtonGraphics : MonoBehaviour
{
    public GameObject bonusMissionGraphics;         // The object that is visible if bonus mission graphics is visible. (the Cupcake with a Cherry on top)
    public GameObject normalMissionGraphics;        // The object that is visible when the bonus mission is not active or not completable (Cupcake without cherry).
    public GameObject offlineGraphics;              // The object that is visible when you are not in a mission.
    public LocalizedText[] missionDescriptions;     // All infotexts that show the description of the mission.
    public Transform missionIconPos;                // The icon that indicates the mission type (OppositeColorStreak e.g.)
    public GrayOnDisableButton playButton;          // The play button

    private Icon mMissionIconInstance;              // Holds the instance of the icon for the mission type.

    private void OnEnable()
    {
        MissionManager missions = Singleton<GameState>.Instance.CurrentWeeklyMissions;
        // Stays subscribed only while enabled, so timer updates can switch the graphics while the
        // button is on screen.
        missions.BonusMissionTimerListeners += ChangeGraphics;

        if (GameController.CurrentGameMode == GameController.GameMode.Mission)
        {
            foreach (LocalizedText missionDescription in missionDescriptions)
            { 
                missionDescription.Text = missions.CurrentActiveMission.Description;
            }

            string missionEventId = missions.CurrentActiveMission.MissionEventId;
            string iconName = Singleton<GameState>.Instance.ConfigurationData.GetIconNameForMissionEvent(missionEventId);

            if (iconName != null)
            {
                // Any icon from an earlier enable is destroyed first, so re-enabling does not
                // stack icons under the anchor.
                if (mMissionIconInstance != null)
                {
                    Destroy(mMissionIconInstance.gameObject);
                }

                mMissionIconInstance = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon(iconName);

                // The icon list may hand back no icon; ChangeGraphics then skips the icon step.
                if (mMissionIconInstance != null)
                {
                    Transform missions_icon = mMissionIconInstance.transform;
                    missions_icon.localPosition = Vector3.zero;
                    UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(missionIconPos, missions_icon);
                }
            }

            // If the current mission is the next locked mission we show play button disabled.
            if (Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex == Singleton<GameState>.Instance.CurrentWeeklyMissions.NextLockMissionIndex
                && Singleton<GameState>.Instance.CurrentWeeklyMissions.NextLockMissionIndex < 1000 && Singleton<GameState>.Instance.CurrentWeeklyMissions.NextLockMissionIndex != 25)
            {
                playButton.InputEnabled = false;
            }
            else
            {
                playButton.InputEnabled = true;
            }
        }
        else
        {
            // Outside mission mode the button is always usable.
            playButton.InputEnabled = true;
        }

        // Sets the graphics right away instead of waiting for the first timer callback.
        ChangeGraphics(missions.CheckIfBonusMissionIsCompletable(false));
    }

    private void OnDisable()
    {
        Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionTimerListeners -= ChangeGraphics;
    }

    /// <summary>
    /// Changes the graphics of the play button based on the mission state.
    /// </summary>
    /// <param name="isBonusCompletable">Whether the bonus should be shown or not.</param>
    private void ChangeGraphics(bool isBonusCompletable)
    {
        if (GameController.CurrentGameMode == GameController.GameMode.Mission)
        {
            MissionManager missions = Singleton<GameState>.Instance.CurrentWeeklyMissions;
            // These two are complementary, so in mission mode exactly one cupcake is shown.
            bonusMissionGraphics.SetActive(missions.CurrentActiveMission.IsBonusMission && isBonusCompletable);
            normalMissionGraphics.SetActive(!isBonusCompletable || !missions.CurrentActiveMission.IsBonusMission);
            offlineGraphics.SetActive(false);
        }
        else
        {
            offlineGraphics.SetActive(true);
            bonusMissionGraphics.SetActive(false);
            normalMissionGraphics.SetActive(false);
        }

        if (mMissionIconInstance != null)
        {
            // The icon is shown only in mission mode, matching the offline graphics rule above.
            mMissionIconInstance.gameObject.SetActive(GameController.CurrentGameMode == GameController.GameMode.Mission);
        }
    }
}
