/*
 * Runs a short tutorial in Mission mode after the first bonus mission is completed. It activates
 * on the run-ended event when the mission just finished is a bonus mission that was completed in
 * that run. It then waits for the claim button to appear, shows two prompts and clicks the claim
 * button for the player. Each yield return null pauses the sequence until the callback set on the
 * tutorial layer, or the claim-button watcher, advances it.
 */
using UnityEngine;
using System.Collections;

public class TutorialSequenceFirstBonusMissionCompleted : CustomSequence
{
    public BasicUIButton claimButton;
    
    /// <summary>
    /// Activation also requires the bonus-mission-begin tutorial to be marked done.
    /// </summary>
    public override string SequenceRequiredDone
    {
        get
        {
            return typeof(TutorialSequenceFirstBonusMissionBegin).ToString();
        }
    }

    public override bool CanActivate(string eventName)
    {
        if (!base.CanActivate(eventName))
        {
            return false;
        }

        if (GameController.CurrentGameMode != GameController.GameMode.Mission)
        {
            return false;
        }

        if (eventName == "TE_RunEnded")
        {
            // The previous index is read: with an active mission index of 3, the mission at index
            // 2 is checked.
            Mission currentMission = Singleton<GameState>.Instance.CurrentWeeklyMissions.GetMissionByIndex(Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex - 1);
            if (currentMission == null || !currentMission.IsBonusMission || !Singleton<GameController>.Instance.MissionCompletedLastRun)
            {
                return false;
            }

            if (Singleton<GameState>.Instance.CurrentWeeklyMissions.FinishedBonusMissionCount > 0)
            {
                return true;
            }
        }

        return false;
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);

        StartCustomSequenceCoroutine(FirstBonusMissionCompletedSequence());
    }

    protected IEnumerator FirstBonusMissionCompletedSequence()
    {
        // The watcher runs alongside this coroutine and calls MoveNext on it once the claim button
        // is active in the hierarchy, so the first pause lasts until the button is shown.
        StartCoroutine(WaitClaimButtonToActivate(sequence));
        yield return null;

        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialBonusMissionCompleted"));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialBonusMissionNext"));
        tutorialUi.SetupFingerTap(claimButton);
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        // After the player taps through the finger prompt, the claim is made by code, and only
        // then is the sequence recorded as done.
        claimButton.ClickButton(true);

        mngr.MarkCustomSequenceDone(Id);
        Deactive();
    }

    protected IEnumerator WaitClaimButtonToActivate(IEnumerator co)
    {
        while (claimButton == null || !claimButton.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        co.MoveNext();
    }
}
