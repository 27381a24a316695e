/*
 * Completes after the required number of consecutive runs started with exactly three selected
 * cards. A run with any other count resets the streak. Progress is saved as the number of runs
 * still remaining, not as the streak length.
 */
using System.Collections.Generic;

public class PlayWithThreeCardsInRowAchievement : AbstractAccumulateAmountAchievement 
{
	protected int amountRanInRow;

	public PlayWithThreeCardsInRowAchievement(AchievementType id, string name, string icon, string localizationId, int amountToComplete, string requiresAchievement) : base( id, name, icon, localizationId, amountToComplete, requiresAchievement, GameEvent.RunStarted )
	{
	}
	
	public override string Description
	{
		get
		{
			return UtilityFunctions.GetLocalizationFunctionForIdentifier( localization )( amountNeededForCompletion );
		}
	}

	protected override void CheckForCompletion( bool eventTriggered )
	{
		// Only event-driven checks move the streak, so other calls cannot count a run.
		if( !eventTriggered )
		{
			return;
		}

		HashSet<CardDefinition> selectedCards = Singleton<GameController>.Instance.SelectedCards;
		if (selectedCards.Count == 3)
		{
			amountRanInRow++;
		}
		else
		{
			amountRanInRow = 0;
		}

		if (amountRanInRow >= amountNeededForCompletion)
		{
			QuestCompleted();
			manager.AchievementStateChanged();
		}
	}

	public override void SetProgressData( int currentCount, bool isClaimed )
	{
		int currentCountTemp = currentCount;
		if( currentCount > 0 && !isClaimed )
		{
			// Saved values are remaining runs. Example: needing 5 with a saved value of 2 restores
			// a streak of 3.
			amountRanInRow = amountNeededForCompletion - currentCount;
			// The base receives CompletedCount in place of the saved value. LastSyncedProgress is
			// then overwritten with the raw saved value after the base call.
			currentCount = CompletedCount;
			LastSyncedProgress = amountNeededForCompletion - amountRanInRow;
		}

		base.SetProgressData (currentCount, isClaimed);

		LastSyncedProgress = currentCountTemp;

	}

	public override int GetProgressDataToSave()
	{
		// Returning 0 means there is nothing to restore, and SetProgressData skips restoring when
		// it receives 0.
		if( IsAchievementClaimed || amountRanInRow >= amountNeededForCompletion )
		{
			return 0;
		}
		return amountNeededForCompletion - amountRanInRow;
	}
}
