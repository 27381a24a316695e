/*
 * Achievement tied to the HeartsBought event. Completion compares the current GameTickets storage
 * amount against amountNeededForCompletion rather than any accumulated count.
 */
using UnityEngine;

public class HeartsOwnedAchievement : AbstractAccumulateAmountAchievement 
{
	public HeartsOwnedAchievement(AchievementType id, string name, string icon, string localizationId, int amountToComplete, string requiresAchievement) : base( id, name, icon, localizationId, amountToComplete, requiresAchievement, GameEvent.HeartsBought )
	{
	}
	
	public override string Description
	{
		get
		{
			// The lookup returns a formatter, which receives the required amount.
			return UtilityFunctions.GetLocalizationFunctionForIdentifier( localization )( amountNeededForCompletion );
		}
	}

	protected override void CheckForCompletion( bool eventTriggered )
	{
		// Reads live storage at check time. If the amount has dropped below the threshold by then,
		// the check does not complete.
		if( Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage >= amountNeededForCompletion )
		{
			QuestCompleted();
			manager.AchievementStateChanged();
		}
	}
}
