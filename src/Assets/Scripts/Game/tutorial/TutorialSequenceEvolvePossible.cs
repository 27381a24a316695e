/*
 * Prompts the player to evolve a card when an evolvable card can be merged. This only happens on
 * "TE_EnteredSecondResultScreen" and only after the evolve introduction sequence. CanActivate
 * stores the first mergeable evolvable definition in cardDef, and the coroutine later opens the
 * evolve dialog for that card. Along the way it shows the evolve reminder, asks for a tap on the
 * dialog button, switches the view and shows a final message before marking itself done.
 */
using Boomlagoon.Monsu.Analytics;
using System.Collections;
using UnityEngine;

public class TutorialSequenceEvolvePossible : CustomSequence
{
    public CardView cardView;
    public EvolvableCardOffer evolveReminder;
    public BasicUIButton evolveDialogButton;
    public CardEvolveDialog evolveDialog;

    /// <summary>
    /// Set as a side effect of CanActivate and read by the coroutine, so the coroutine only has a
    /// card to show after a successful CanActivate call.
    /// </summary>
    private EvolvableCardDefinition cardDef;

    public override string SequenceRequiredDone
    {
        get
        {
            return typeof(TutorialSequenceIntroduceEvolve).ToString();
        }
    }
    public override bool CanActivate(string eventName)
    {
        if (!base.CanActivate(eventName))
        {
            return false;
        }
        if (eventName != "TE_EnteredSecondResultScreen")
        {
            return false;
        }

        var defs = CardDefinitions.GetEvolvableDefinitions();
        // The first mergeable definition wins; if none can be merged, the sequence stays inactive.
        foreach (var def in defs)
        {
            if (Singleton<GameState>.Instance.CanCardBeMerged(def))
            {
                cardDef = def;
                return true;
            }
        }
        return false;
    }
    public override void Activate(string eventName)
    {
        base.Activate(eventName);
        StartCustomSequenceCoroutine(EvolveIntroduceSequence());
    }
    IEnumerator EvolveIntroduceSequence()
    {
        evolveReminder.Setup(true);
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextBottom(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve6"));
        tutorialUi.SetupFingerTap(evolveDialogButton);
        tutorialUi.MakeTutorialUIActive();

        yield return null;
        // After the tap, the view is switched and the tutorial layer is shown again before the
        // evolve dialog opens for the stored card.
        SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(1, true);
        tutorialUi.MakeTutorialUIActive();

        evolveDialog.ShowForCard(cardDef);

        // Short delay before the explanatory text, letting the dialog appear first.
        StartCoroutine(WaitFor(0.2f, sequence));
        yield return null;
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);

        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve4"));
        tutorialUi.SetupForTopButtonClick();

        yield return null;

        mngr.MarkCustomSequenceDone(Id);
        Deactive();
    }
}
