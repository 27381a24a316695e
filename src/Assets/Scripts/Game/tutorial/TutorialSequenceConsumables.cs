/*
 * Introduces consumables the first time the consumable dialog becomes visible once the current
 * weekly mission index is at least 5. Activation locks the listed buttons and starts a chain:
 * intro text, unlock animations for newly eligible consumables, a tap that opens the detail
 * dialog, and a free purchase. The purchase goes through the server. AfterFreeConsumable resumes
 * the chain on success, and the chain then activates the given consumable, closes the dialog and
 * shows closing text. While the buy prompt is up, the cost label is forced to the localized free
 * text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialSequenceConsumables : CustomSequence
{
    public ConsumablesDialog consumableDialog;
    public LockableToggleButton[] buttonsToLock;
    public LockableToggleButton buttonToTutorialize;
    public ConsumableBuyDialog detailDialog;
    public ShopBuyButton buyConsumableButton;
    /// <summary>
    /// Seconds waited after each unlock animation starts, plus once more after the last one.
    /// </summary>
    public float delayBetweenUnlocks;

    public LocalizedText costText;

    public ConsumablesStorage.ConsumableType consumableToGiveForFree;

    public PurchaseParticleLogic particleLogic;

	/// <summary>
	/// Controls the ForceCardBuyTextFree loop; cleared right after the player taps the buy button.
	/// </summary>
	bool forceFreeText;

	public override string SequenceRequiredDone
	{
		get { return typeof(TutorialSequenceBuyCards).ToString(); }
	}

    public override bool CanActivate(string eventName)
    {
        // CanActivate checks only the trigger event and this mission gate; at index 4 it returns
        // false even when the dialog appears.
        bool prerequisiteIsDone = (Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex >= 5);
        if(eventName == "TE_ConsumableDialogBecameVisible" && prerequisiteIsDone)
        {            
            return true;
        }
        return false;
    }
    public override void Activate(string eventName)
    {
        base.Activate(eventName);
        // The listed buttons are locked before the tutorial starts so only the tutorialized button
        // stays usable.
        foreach(var button in buttonsToLock)
        {
            button.ForceSetLock(true);
        }
        StartCustomSequenceCoroutine(IntroduceConsumables());
    }

    IEnumerator IntroduceConsumables()
    {
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialConsumables1"));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.MakeTutorialUIActive();

        yield return null;

        // Waits for every unlock animation to be started; UnlockConsumables then calls
        // AdvanceActiveCustomSequenceCoroutine itself when it finishes.
        yield return StartCoroutine(UnlockConsumables());

        StartCustomSequenceCoroutine(OpenDetailDialog());

        yield break;
    }

    IEnumerator UnlockConsumables()
    {        
        // The tutorial target is disabled while unlock animations play and is re-enabled only
        // after the final delay.
        buttonToTutorialize.InputEnabled = false;
        // Level gates are copied and sorted by ascending required mission index. With gates {A:7,
        // B:3, C:5} and mission index 5, B unlocks, then C, and A is skipped. A consumable whose
        // unlock sequence has already been shown is skipped as well.
        var consumableSortedByLevel = new List<KeyValuePair<ConsumablesStorage.ConsumableType, int>>(consumableDialog.ConsumableLevelGates);
        consumableSortedByLevel.Sort( (KeyValuePair<ConsumablesStorage.ConsumableType, int> firstPair, KeyValuePair<ConsumablesStorage.ConsumableType, int> nextPair) =>  {
            return firstPair.Value.CompareTo(nextPair.Value);
        });
        foreach(var consumableLevelPair in consumableSortedByLevel)
        {
            if(Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex >= consumableDialog.ConsumableLevelGates[consumableLevelPair.Key] &&
                !Singleton<GameState>.Instance.Consumables.IsConsumableSequenceShown(consumableLevelPair.Key))
            {
                consumableDialog.TryStartUnlockSequence(consumableLevelPair.Key);
                yield return new WaitForSeconds(delayBetweenUnlocks);
            }
        }

        yield return new WaitForSeconds(delayBetweenUnlocks);
        buttonToTutorialize.InputEnabled = true;
        AdvanceActiveCustomSequenceCoroutine();
    }

    IEnumerator OpenDetailDialog()
    {
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;

        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialConsumables2"));
        tutorialUi.SetupFingerTap(buttonToTutorialize);
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.MakeTutorialUIActive();

        yield return null;

        buttonToTutorialize.ClickButton(true);

        StartCustomSequenceCoroutine(BuyFreeConsumable());
    }

    IEnumerator BuyFreeConsumable()
    {
        forceFreeText = true;
        StartCoroutine(ForceCardBuyTextFree());

        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetupFingerTap(buyConsumableButton);
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialConsumables3"));
        tutorialUi.MakeTutorialUIActive();

        yield return null;
        tutorialUi.MakeTutorialUIActive();
		forceFreeText = false;
		
		// The consumable type is cast to ResourceType for the server request; AfterFreeConsumable
		// then advances past the next yield on success or deactivates on failure.
		Singleton<GameController>.Instance.ServerHandler.TutorialBuyConsumable((ResourceType)consumableToGiveForFree, AfterFreeConsumable);
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen (false);

        yield return null;

        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen (false);
        // The sequence is marked done only after the server reports success.
        mngr.MarkCustomSequenceDone(Id);
        particleLogic.PlayParticlesForType(PurchaseType.dashBoostConsumable1);
        Singleton<GameController>.Instance.ConsumableManager.ActivateConsumable(consumableToGiveForFree, null);
		detailDialog.Close();

		tutorialUi.MakeTutorialUIActive();
		tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialConsumables4"));
		tutorialUi.SetupForTopButtonClick();
		tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
		yield return null;
		
        Deactive();
    }

	/// <summary>
	/// Server callback for the free consumable; a failure ends the tutorial without marking it
	/// done.
	/// </summary>
	void AfterFreeConsumable(bool success)
	{
		if (success)
		{
			AdvanceActiveCustomSequenceCoroutine();
		}
		else
		{
			Deactive();
		}
	}

	/// <summary>
	/// Same per-frame override as in the card purchase tutorial, applied to the single cost label
	/// here.
	/// </summary>
	IEnumerator ForceCardBuyTextFree()
	{
		while(forceFreeText)
		{
			costText.Text= UtilityFunctions.GetLocalizedStringForIdentifier("CurrencyShopFree");
			yield return null;
		}
	}
}
