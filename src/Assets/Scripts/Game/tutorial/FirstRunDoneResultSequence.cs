/*
 * Runs once the in-game tutorial sequence is done and the score screen reports it is finished. It
 * shows the main-loop text with a finger on the continue button. After its yield it presses that
 * button itself, marks the sequence done and deactivates.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// After the first run: explains the result screen, then leads back to the menu where the mission tutorial starts.
/// </summary>
public class FirstRunDoneResultSequence : CustomSequence
{
    public BasicUIButton continueButton;

    public override string SequenceRequiredDone
    {
        get { return typeof(IngameTutorialSequence).ToString(); }
    }

    public override string RequiredEventToActivate
    {
        get { return CustomSequenceManager.TutorialEventScoreScreenDone; }
    }

    public override void RefreshSequenceFromNewlyRegisteredSequence(CustomSequence seq)
    {
        base.RefreshSequenceFromNewlyRegisteredSequence(seq);
        // Keeps the button reference of the newly registered instance of this sequence.
        continueButton = (seq as FirstRunDoneResultSequence).continueButton;
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);
        StartCustomSequenceCoroutine(ResultSequence());
    }

    IEnumerator ResultSequence()
    {
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialMainLoopDone"));
        tutorialUi.SetupFingerTap(continueButton);
        tutorialUi.MakeTutorialUIActive();

        yield return null;

        // Pressing the button here is what leads back to the menu after the tutorial step.
        continueButton.ClickButton(true);
        mngr.MarkCustomSequenceDone(Id);
        Deactive();
    }
}
