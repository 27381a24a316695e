/*
 * Adds evolve-card upgrade steps once the evolve introduction is done, activating when the evolve
 * card upgrade dialog is entered. After an opening message, it picks the dialog entry nearest the
 * horizontal centre of the main camera's view. It then prompts a swipe on that entry, sacrifices
 * that card through the dialog, shows a closing message and records completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class TutorialSequenceUpgradeEvolveCard : CustomSequence
{
    public LegendaryAndUltimateUpgradeDialog upgradeDialog;
    public SwipeHelper swipeTargetHelper;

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

        return eventName == "TE_EnteredEvolveCardUpgradeDialog";
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);

        StartCustomSequenceCoroutine(UpgradeEvolveCardSequence());
    }

    private IEnumerator UpgradeEvolveCardSequence()
    {
        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve8"));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        //select centermost card
        UnityEngine.Camera currentCamera = UnityEngine.Camera.main;
        // Owned cards at level zero and cards of the Ultimate, Legendary, Jugg, Hero and FireHero
        // types are skipped. For the rest, distance is how far the entry's viewport x lies from
        // 0.5: entries at 0.3 and 0.55 give 0.2 and 0.05, so the second is chosen.
        float closestDistanceToCenter = float.MaxValue;
        // Stays 0 when no owned card passes the filters, so the entry at index 0 is looked up.
        int index = 0;
        IEnumerable<string> ownedCards = Singleton<GameState>.Instance.OwnedCards.GetOwnedCardIds();
        foreach (string ownedCard in ownedCards)
        {
            CardDefinition def = CardDefinitions.GetDefinitionForCardId(ownedCard);

            if (Singleton<GameState>.Instance.OwnedCards.GetCardLevel(ownedCard) == 0)
            {
                continue;
            }
            if (def.Type == CardDefinition.CardType.Ultimate || def.Type == CardDefinition.CardType.Legendary ||
                def.Type == CardDefinition.CardType.Jugg || def.Type == CardDefinition.CardType.Hero || def.Type == CardDefinition.CardType.FireHero)
            {
                continue;
            }

            UnityEngine.Transform t = upgradeDialog.GetEntryWithIndex(def.Index).transform;
            float dstToCenter = Math.Abs(0.5f - currentCamera.WorldToViewportPoint(t.position).x);
            if (dstToCenter < closestDistanceToCenter)
            {
                closestDistanceToCenter = dstToCenter;
                index = def.Index;
            }
        }

        CardUIEntry entry = upgradeDialog.GetEntryWithIndex(index);

        // When no entry exists for the chosen index, the swipe and sacrifice step is skipped and
        // the closing message follows.
        if (entry != null)
        {
            UnityEngine.Transform transf = entry.transform;
            tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
            tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve9"));
            tutorialUi.SetupForSwipe(transf, swipeTargetHelper);
            tutorialUi.MakeTutorialUIActive();
            yield return null;

            // The sacrifice is made by code once the player's swipe prompt advances the sequence.
            upgradeDialog.SacrificeCard(entry);
        }

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve10"));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        mngr.MarkCustomSequenceDone(Id);
        Deactive();
    }
}
