/*
 * Shows a one-time tutorial step introducing the bonus mission, and names TutorialSequenceBuyCards
 * as the sequence required before it. CanActivate accepts only the hero view's visibility event in
 * mission mode, and only while the active weekly mission is a bonus mission that can be completed.
 * Activate runs a coroutine that shows text, a finger tap on the continue button and an arrow at
 * the map's active entry. It then clicks that button, marks the sequence done and deactivates.
 */
using UnityEngine;
using System.Collections;

public class TutorialSequenceFirstBonusMissionBegin : CustomSequence
{
    public BasicUIButton continueButton;
    public MissionMap map;

    public override string SequenceRequiredDone
    {
        get { return typeof(TutorialSequenceBuyCards).ToString(); }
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
        // The null check on CurrentActiveMission must come before IsBonusMission is read.
        if (eventName == "TE_ViewBecameVisible_" + typeof(HeroView) &&
            Singleton<GameState>.Instance.CurrentWeeklyMissions.CheckIfBonusMissionIsCompletable(false) &&
            Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMission != null &&
            Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMission.IsBonusMission)
        {
            return true;
        }
        return false;

    }
    public override void Activate(string eventName)
    {
        base.Activate(eventName);
        StartCustomSequenceCoroutine(IntroduceBonusMissionSequence());
    }


    protected IEnumerator IntroduceBonusMissionSequence()
    {
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.MakeTutorialUIActive();
        StartCoroutine(WaitFor(0.1f, sequence));
        yield return null;

        tutorialUi.SetupTextBottom(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialBonusMissionIntro"));
        tutorialUi.SetupFingerTap(continueButton);
        tutorialUi.SetupArrow(map.GetCurrentActiveEntry().transform);
        // The tutorial UI's callback advances this coroutine past the next yield.
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        yield return null;

        // Once resumed, the code presses the button itself and then closes the sequence.
        continueButton.ClickButton();

        mngr.MarkCustomSequenceDone(Id);

        Deactive();

    }

}
