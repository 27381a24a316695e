/*
 * Runs the screen shown after a weekly mission reward. Show activates it and takes up to two
 * pending "reward" entries from the queue, passing the first to the mission view. When the map
 * flow ends, MapFlowDone either closes right away or, if either reward holds cards, plays the
 * new-cards sequence first. Both paths deactivate the object and call OnCompleteListener.
 * SetDoubleReward makes each awarded card appear twice.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using UnityEngine;

public class WeeklyMissionDoneUI : BasicInputReceiver
{
    public ScoreScreenWeeklyMissionView scoreScreenMissionView;
    public NewCardsSequence newCardsSequence;
    public CardView cardView;
    protected Reward receivedReward;
    protected Reward receivedRewardExtra;
    protected bool cardsReceived;
    protected bool doubleReward = false;
    public Action OnCompleteListener{ get; set;}

    public void SetDoubleReward(bool isDouble)
    {
        // Show resets this flag, so it must be set after Show and before MapFlowDone to take
        // effect.
        doubleReward = isDouble;
    }

    public void Show()
    {
        ShowMap();
        doubleReward = false;
    }

    public void MapFlowDone()
    {
        cardsReceived = false;
        // Recomputed here from the stored rewards, replacing the value ShowMap set.
        if( receivedReward.Type == ResourceType.cards )
        {
            cardsReceived = true;
        }

        if(receivedRewardExtra != null && receivedRewardExtra.Type == ResourceType.cards )
        {
            cardsReceived = true;
        }

        if( !cardsReceived )
        {
            gameObject.SetActive(false);
            if(OnCompleteListener != null)
            {
                OnCompleteListener();
            }
        }
        else
        {
            List<string> cardIds = new List<string>();
            List<CardDefinition> awardedCards = new List<CardDefinition>();
            CollectCardRewards(cardIds, awardedCards, receivedReward);
            if (receivedRewardExtra != null)
            {
                CollectCardRewards(cardIds, awardedCards, receivedRewardExtra);
            }

            Dictionary<string, int> receivedCards = new Dictionary<string, int>();
            foreach (var c in awardedCards)
            {
                receivedCards[c.ID] = 1;
                // Cards at level 1 or below are reported to analytics as newly received, with
                // "MissionReward" as the source.
                int level = Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(c.ID);
                if( level <= 1 )
                {
                    SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.ReceivedNewCard(c.Name, "MissionReward" );
                }
            }
            // The completion callback runs only after the card opening sequence reports that it
            // has finished.
            newCardsSequence.ShowCardOpenSequence(awardedCards, () =>
            {
                gameObject.SetActive(false);
                if(OnCompleteListener != null)
                {
                    OnCompleteListener();
                }
            }, null);
        }
    }

    protected void ShowMap()
    {
        PendingRewardsQueue pendingRewards = Singleton<GameController>.Instance.PendingRewards;

        gameObject.SetActive(true);

        if(pendingRewards.ContainsRewardsOfType("reward"))
        {
            cardsReceived = true;
            receivedReward = pendingRewards.PopPendingReward("reward");
            // The second pop is the optional extra reward, which the code treats as possibly null.
            receivedRewardExtra = pendingRewards.PopPendingReward("reward");

            scoreScreenMissionView.SetupMissionReward(receivedReward);
        }
    }

    private void CollectCardRewards(List<string> cardIds, List<CardDefinition> cards, Reward reward)
    {
        // Card IDs with no definition are still added to cardIds but are left out of the shown
        // cards.
        List<string> identifiers = reward.Identifiers;

        if (cardIds != null)
        {
            foreach (var id in identifiers)
            {
                cardIds.Add(id);

                CardDefinition def = CardDefinitions.GetDefinitionForCardId(id);
                if(def == null)
                {
                    continue;
                }

                cards.Add(def);
                if(doubleReward)
                {
                    // With doubleReward, identifiers "a" and "b" produce the card list a, a, b, b.
                    cards.Add(def);
                }
            }
        }
    }
}
