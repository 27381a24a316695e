/*
 * Completes once the player owns at least the required number of customization items, read live
 * from GameState. The displayed progress also reads the owned count directly rather than an
 * accumulated counter.
 */
using UnityEngine;

public class UnlockCustomizationItemsAmountAchievement : AbstractAccumulateAmountAchievement 
{
	public UnlockCustomizationItemsAmountAchievement(AchievementType id, string name, string icon, string localizationId, int amountToComplete, string requiresAchievement) : base( id, name, icon, localizationId, amountToComplete, requiresAchievement, GameEvent.CustomizationItemBought )
	{
	}
	
	public override string Description
	{
		get
		{
			return UtilityFunctions.GetLocalizationFunctionForIdentifier( localization )( amountNeededForCompletion );
		}
	}

	public override string VisualProgressDescription
	{
		get
		{
			// Not capped, so owning 12 of 10 shows 12/10.
			return Singleton<GameState>.Instance.OwnedCustomizationItems.Count + "/" + amountNeededForCompletion;
		}
	}

	public override float VisualProgressRatio
	{
		get
		{
			// The ratio can exceed 1: 12 of 10 gives 1.2. A required amount of 0 makes this a
			// float division by zero, which gives infinity or NaN instead of throwing.
			return ( float )Singleton<GameState>.Instance.OwnedCustomizationItems.Count / ( float )amountNeededForCompletion;
		}
	}

	protected override void CheckForCompletion( bool eventTriggered )
	{
		// Reads the live owned count, so the check can complete whenever it runs, not only right
		// after a purchase.
		if( Singleton<GameState>.Instance.OwnedCustomizationItems.Count >= amountNeededForCompletion )
		{
			QuestCompleted();
			manager.AchievementStateChanged();
		}
	}
}
