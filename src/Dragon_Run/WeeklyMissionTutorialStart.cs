/*
 * Runs the weekly mission tutorial as a chain of coroutines. Each stage sets up the tutorial
 * overlay, registers AdvanceActiveCustomSequenceCoroutine as the tap callback, yields, and starts
 * the next stage once it is advanced. Activation begins at either the mission-map intro or the
 * failed-mission prompt, and both lead into WaitForMissionComplete. Game events that arrive while
 * the sequence is active advance or reset the chain, and missionCompleted separates a completed
 * mission from a failed run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WeeklyMissionTutorialStart : CustomSequence {

    public BasicUIButton restartScoreStepOne;
    public BasicInputReceiver restartScoreStepTwo;

    public BasicInputReceiver continueButton;

    public BasicInputReceiver claimButton;

    public MissionMap map;

    /// <summary>
    /// Set only after the mission-completed callback has resumed WaitForMissionComplete. While it
    /// is false, a score screen means the run ended without completing the mission.
    /// </summary>
    protected bool missionCompleted = false;

    public override string SequenceRequiredDone {
        get { return typeof(FirstRunDoneResultSequence).ToString(); }
    }

    public override bool CanActivate(string eventName) {
        return base.CanActivate(eventName) && GameController.CurrentGameMode == GameController.GameMode.Mission;
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);

        // A forced restart goes to the failed-mission prompt. Otherwise the intro starts only
        // right after the first-run result sequence or on main menu init, and any other event
        // starts nothing.
        if (eventName == "TE_ForceRestart") {
            StartCustomSequenceCoroutine(MissionFailed());
        } else  if(Singleton<CustomSequenceManager>.Instance.PreviousActiveSequence == typeof(FirstRunDoneResultSequence).ToString() || eventName == "TE_MainMenuInit") {
            StartCustomSequenceCoroutine(WeeklyMissionStartSequence());
        }
    }

    public override void RefreshSequenceFromNewlyRegisteredSequence(CustomSequence seq)
    {
        // seq must be this type; otherwise other is null and the first copy throws.
        WeeklyMissionTutorialStart other = seq as WeeklyMissionTutorialStart;
        restartScoreStepOne = other.restartScoreStepOne;
        restartScoreStepTwo = other.restartScoreStepTwo;
        continueButton = other.continueButton;
        claimButton = other.claimButton;
        map = other.map;
    }

    public override void CustomEventOccurredWhileActive(string e) {
        // Handle timing error fix

        if (sequence == null && e == "TE_MainMenuInit") {
            sequence = WeeklyMissionStartSequence();
            sequence.MoveNext();
        }

        // A score screen before completion means the run failed, so the tutorial restarts and this
        // object is destroyed.
        if (sequence != null && !missionCompleted && e == "TE_ScoreScreenDone") {
            Singleton<CustomSequenceManager>.Instance.RestartTutorial(this);
            GameObject.Destroy(gameObject);
        }


        // After completion, the end of the run resumes WaitForMissionComplete past its second
        // yield.
        if (sequence != null && missionCompleted && e == "TE_RunEnded") {
            sequence.MoveNext();
        }
    }


    private IEnumerator MissionFailed() {

        // Setup Tutorial UI

        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.MakeTutorialUIActive();
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialMissionFailed"));
        tutorialUi.SetupFingerTap(restartScoreStepOne);
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        
        yield return null;

        StartCustomSequenceCoroutine(MissionFailedStepTwo());
    }

    private IEnumerator MissionFailedStepTwo() {

        // Presses the first restart button on the player's behalf so the second button can be
        // pointed at.
        restartScoreStepOne.ClickButton(true);

        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.MakeTutorialUIActive();

        tutorialUi.SetupFingerTap(restartScoreStepTwo);
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);

        yield return null;

        StartCustomSequenceCoroutine(WaitForMissionComplete());

    }

    private IEnumerator WaitForMissionComplete() {
        missionCompleted = false;
        MissionManager wm = Singleton<GameState>.Instance.CurrentWeeklyMissions; // Extract from singleton for extra safety
        // Removing the handler first keeps it from being added twice if this stage is entered
        // again.
        wm.MissionCompletedListeners -= MissionCompleted;
        wm.MissionCompletedListeners += MissionCompleted;

        Singleton<GameController>.Instance.GoToRunningScene(true);
        yield return null;

        wm.MissionCompletedListeners -= MissionCompleted;

        missionCompleted = true;
        
        yield return null;

        Singleton<CustomSequenceManager>.Instance.MarkCustomSequenceDone(Id);

        StartCustomSequenceCoroutine(WeeklyMissionScoreScreenSequence());
    }

    private IEnumerator WeeklyMissionStartSequence() {
        MainMenuController mainMenu = SceneSingletonRequireExisting<MainMenuController>.Instance;
        mainMenu.ShowView((int)MainMenuController.MenuValue.MissionMap, false);

        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.MakeTutorialUIActive();

        // Passes the value of sequence at this point to WaitFor with 0.2, the same pattern
        // WaitClaimButtonToActivate uses to resume a sequence later.
        StartCoroutine(WaitFor(0.2f, sequence));

        yield return null;

        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialMissionIntro"));
        tutorialUi.SetupFingerTap(continueButton);
        tutorialUi.SetupArrow(map.GetCurrentActiveEntry().transform);
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);

        yield return null;

        StartCustomSequenceCoroutine(WaitForMissionComplete());
    }

    private IEnumerator WeeklyMissionScoreScreenSequence() {
        // The first yield is passed only when the claim button becomes active in the hierarchy.
        StartCoroutine(WaitClaimButtonToActivate(sequence));

        yield return null;
        

        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialMissionCompleted"));
        tutorialUi.SetupFingerTap(claimButton);
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.MakeTutorialUIActive();

        yield return null;

        // Reached once the claim tap fires the callback.
        Deactive();
    }

    protected void MissionCompleted(Mission m) {
        AdvanceActiveCustomSequenceCoroutine();
    }



    protected IEnumerator WaitClaimButtonToActivate(IEnumerator co) {
        // Polls once per frame; a null button keeps it waiting.
        while (claimButton == null || !claimButton.gameObject.activeInHierarchy) {
            yield return null;
        }

        // Advances the passed sequence by exactly one step.
        co.MoveNext();
    }


}
