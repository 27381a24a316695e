/*
 * Completes when the current card selection holds at least the required number of cards of one
 * configured CardType, tracked through the RunStarted event. Each check recounts the selection
 * rather than accumulating across runs.
 */
using System.Collections.Generic;

public class PlayWithSameKindOfCardsAchievement : AbstractAccumulateAmountAchievement 
{
	protected CardDefinition.CardType type;


	public PlayWithSameKindOfCardsAchievement(AchievementType id, string name, string icon, string localizationId, int amountToComplete, string requiresAchievement, CardDefinition.CardType t) : base( id, name, icon, localizationId, amountToComplete, requiresAchievement, GameEvent.RunStarted)
	{
		type = t;
	}
	
	public override string Description
	{
		get
		{
			// Uses plain localized text with no number, unlike sibling achievements that format
			// the required amount.
			return UtilityFunctions.GetLocalizedStringForIdentifier( localization );
		}
	}

	protected override void CheckForCompletion( bool eventTriggered )
	{
		HashSet<CardDefinition> selectedCards = Singleton<GameController>.Instance.SelectedCards;
		int amountIn = 0;
		foreach (CardDefinition t in selectedCards)
		{
			if (t.Type != type)
			{
				continue;
			}
			amountIn ++;
		}
		// Example: needing 2 of the type with a three-card selection where two cards match
		// completes the achievement.
		if (amountIn >= amountNeededForCompletion)
		{
			QuestCompleted();
			manager.AchievementStateChanged();
		}
	}
}
