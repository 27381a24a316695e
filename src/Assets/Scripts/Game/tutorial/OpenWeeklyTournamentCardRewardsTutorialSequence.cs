/*
 * Runs on the main view becoming visible, once WeeklyMissionTutorialStart is done. It has two
 * steps, each ended by the tutorial UI callback. First a finger points at the prizes button, and
 * the sequence clicks it. Then a text about the card reward is shown for a top button click, after
 * which the prize dialog is closed and the sequence is marked done.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the player the card prizes of the weekly tournament once the mission tutorial is done.
/// </summary>
public class OpenWeeklyTournamentCardRewardsTutorialSequence : CustomSequence
{
    public WeeklyTournamentPrizesButton prizesButton;
    public WeeklyTournamentPrizeDialog prizeDialog;

    public override string SequenceRequiredDone
    {
        get { return typeof(WeeklyMissionTutorialStart).ToString(); }
    }

    public override string RequiredEventToActivate
    {
        // The event name is the prefix joined to the full type name of MainView.
        get { return CustomSequenceManager.TutorialEventViewBecameVisiblePrefix + typeof(MainView); }
    }

    public override void RefreshSequenceFromNewlyRegisteredSequence(CustomSequence seq)
    {
        base.RefreshSequenceFromNewlyRegisteredSequence(seq);
        var other = seq as OpenWeeklyTournamentCardRewardsTutorialSequence;
        prizesButton = other.prizesButton;
        prizeDialog = other.prizeDialog;
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);
        StartCustomSequenceCoroutine(PrizesSequence());
    }

    IEnumerator PrizesSequence()
    {
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialWeeklyTournaments"));
        tutorialUi.SetupFingerTap(prizesButton);
        tutorialUi.MakeTutorialUIActive();

        yield return null;

        prizesButton.ClickButton(true);

        // The callback is set again for the second step, before the text and click mode change.
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialCardReward"));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.MakeTutorialUIActive();

        yield return null;

        // Closes the dialog that the prizes button click opened in the first step.
        prizeDialog.Close();
        mngr.MarkCustomSequenceDone(Id);
        Deactive();
    }
}
