/*
 * Builds the concrete achievement set, filters game events by online state and the run lifecycle,
 * and pushes changed progress to the server. CreateAchievements refills the base dictionaries, and
 * the base InitializeAchievements must follow so prerequisites are resolved and listeners
 * registered. Between RunStarted and RunEnded updateAllowed is false, so the state pushes that
 * achievements request after each progress change return early. At RunEnded the flag is restored
 * and a single push sends everything that changed. SerializeAchievementsData builds that payload
 * from achievements whose remaining count differs from the last synced value.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;
using Boomlagoon.Localization;

public class AchievementManager : AchievementManagerBase
{
    public delegate void AchievementCompletedDelegate(Achievement a);
    /// <summary>
    /// Raised for every completion through AchievementCompleted, which Achievement.QuestCompleted
    /// calls before notifying its own listeners.
    /// </summary>
    public event AchievementCompletedDelegate AchievementCompletedListeners;

    /// <summary>
    /// Defaults to false. Until it is set, events are not forwarded to achievements and RunEnded
    /// sends nothing, although updateAllowed is still toggled.
    /// </summary>
    public bool EnableAchievementsUpdate { get; set; }

    /// <summary>
    /// Starts true so progress changes made outside a run are pushed immediately.
    /// </summary>
    protected bool updateAllowed = true;

    public override void AchievementCompleted(Achievement q)
    {
        if (AchievementCompletedListeners != null)
        {
            AchievementCompletedListeners(q);
        }
    }

    /// <summary>
    /// Clearing both dictionaries first lets this run again without AddAchievement throwing on
    /// duplicate ids. Listeners from earlier activations are dropped as well, so
    /// InitializeAchievements has to run after it.
    /// </summary>
    public void CreateAchievements()
    {
        achievements.Clear();
        ingameEventListeners.Clear();

        // Titles come from Localization, so with no active language the set is left empty.
        if(Localization.ActiveLanguage == null)
        {
            return;
        }

        #region Standard
        // Each entry passes the id, the localized title, the icon id and the localization id. Then
        // come a starting count (not every class takes one), the target, the prerequisite's enum
        // name or null, and, for event-driven classes, the GameEvent to track. Starting counts are
        // 0 here, and SetProgressData overwrites them when progress is received.
        AddAchievement(new CollectDiamondsWhileRidingBirdAchievement(AchievementType.AchievementMoneyFlies, Localization.GetString(LocalizedString.AchievementTitleMoneyFlies), "achievement_icon_bird_diamonds", "AchievementMoneyFlies", 0, 10000, null));
        // This one has no prerequisite, so it is activated as soon as InitializeAchievements runs.
        AddAchievement(new RunDistanceAchievement(AchievementType.AchievementHalfMarathon, Localization.GetString(LocalizedString.AchievementTitleHalfMarathon), "achievement_icon_monsu_running", "AchievementHalfMarathon", 21097, null));
        // Prerequisite strings must match AchievementType names exactly. Here the half marathon
        // must be completed before this one activates, and this one in turn gates
        // AchievementAroundTheWorld.
        AddAchievement(new RunDistanceAchievement(AchievementType.AchievementFullMarathon, Localization.GetString(LocalizedString.AchievementTitleFullMarathon), "achievement_icon_fullmarathon", "AchievementFullMarathon", 42195, "AchievementHalfMarathon"));
        AddAchievement(new RunDistanceAchievement(AchievementType.AchievementAroundTheWorld, Localization.GetString(LocalizedString.AchievementTitleAroundtheWorld), "achievement_icon_aroundtheworld", "AchievementAroundTheWorld", 200000, "AchievementFullMarathon"));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementWinterIsComing, Localization.GetString(LocalizedString.AchievementTitleWinterIsComing), "achievement_icon_yeti", "AchievementWinterIsComing", 0, 10, null, GameEvent.EnemyFrozen));
        // This class and several below take only a target, with no starting count argument.
        AddAchievement(new UnlockCustomizationItemsAmountAchievement(AchievementType.AchievementWardrobeMalfunction, Localization.GetString(LocalizedString.AchievementTitleWardrobeMalfunction), "achievement_icon_monsu_customization", "AchievementWardrobeMalfunction", 24, null));
        AddAchievement(new PlayWithThreeCardsInRowAchievement(AchievementType.AchievementCardmonger, Localization.GetString(LocalizedString.AchievementTitleCardmonger), "achievement_icon_cardmonger", "AchievementCardmonger", 10, null));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementGottaGetThemAll, Localization.GetString(LocalizedString.AchievementTitleBigSpender), "achievement_icon_rock_cards", "AchievementGottaGetThemAll", 0, 20, null, GameEvent.BoosterPackBought));
        AddAchievement(new HeartsOwnedAchievement(AchievementType.AchievementHeartbreaker, Localization.GetString(LocalizedString.AchievementTitleHeartbreaker), "achievement_icon_hearts", "AchievementHeartbreaker", 20, null));
        // The same class serves two achievements that differ only in the card type passed last,
        // and both need 3.
        AddAchievement(new PlayWithSameKindOfCardsAchievement(AchievementType.AchievementRareSpecimen, Localization.GetString(LocalizedString.AchievementTitleRareSpecimen), "achievement_icon_rare_card", "AchievementRareSpecimen", 3, null, CardDefinition.CardType.Rare));
        AddAchievement(new PlayWithSameKindOfCardsAchievement(AchievementType.AchievementPureEpic, Localization.GetString(LocalizedString.AchievementTitlePureEpic), "achievement_icon_epic_card", "AchievementPureEpic", 3, null, CardDefinition.CardType.Epic));
        // Four achievements advance on RunEnded in parallel, since none has a prerequisite. The
        // first three share the localization id AchievementPlayRounds, and Description tells them
        // apart by passing their targets of 10, 100 and 300.
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementPlayRounds, Localization.GetString(LocalizedString.AchievementTitleAGoodStart), "achievement_icon_playrounds", "AchievementPlayRounds", 0, 10, null, GameEvent.RunEnded));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementPlayRounds100, Localization.GetString(LocalizedString.AchievementTitlePersistence), "achievement_icon_playrounds100", "AchievementPlayRounds", 0, 100, null, GameEvent.RunEnded));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementPlayRounds300, Localization.GetString(LocalizedString.AchievementTitleHalfJourney), "achievement_icon_playrounds300", "AchievementPlayRounds", 0, 300, null, GameEvent.RunEnded));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementThanks, Localization.GetString(LocalizedString.AchievementTitleThanks), "achievement_icon_thanks", "AchievementThanks", 0, 500, null, GameEvent.RunEnded));
        // The five mission tiers share one event and one localization id. Each overwrites its
        // count with the current weekly mission index rather than adding to it, so all tiers move
        // together and complete at 50, 100, 300, 500 and 1000.
        AddAchievement(new AchievementMissionComplete(AchievementType.AchievementMissionComplete50, Localization.GetString(LocalizedString.AchievementTitleAPieceOfCake), "achievement_icon_missioncomplete50", "AchievementMission", 0, 50, null, GameEvent.CheckCurrentMission));
        AddAchievement(new AchievementMissionComplete(AchievementType.AchievementMissionComplete100, Localization.GetString(LocalizedString.AchievementTitleYouNeedDoIt), "achievement_icon_missioncomplete100", "AchievementMission", 0, 100, null, GameEvent.CheckCurrentMission));
        AddAchievement(new AchievementMissionComplete(AchievementType.AchievementMissionComplete300, Localization.GetString(LocalizedString.AchievementTitleGoodJob), "achievement_icon_missioncomplete300", "AchievementMission", 0, 300, null, GameEvent.CheckCurrentMission));
        AddAchievement(new AchievementMissionComplete(AchievementType.AchievementMissionComplete500, Localization.GetString(LocalizedString.AchievementTitleNothingIsImpossible), "achievement_icon_missioncomplete500", "AchievementMission", 0, 500, null, GameEvent.CheckCurrentMission));
        AddAchievement(new AchievementMissionComplete(AchievementType.AchievementMissionComplete1000, Localization.GetString(LocalizedString.AchievementTitleCanNotStop), "achievement_icon_missioncomplete1000", "AchievementMission", 0, 1000, null, GameEvent.CheckCurrentMission));
        // The revive tiers at 10 and 30 share one localization id and GameEvent.PlayerResurrected.
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementPlayerRevive10, Localization.GetString(LocalizedString.AchievementTitleIAmBack), "achievement_icon_playerrevive10", "AchievementRevive", 0, 10, null, GameEvent.PlayerResurrected));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementPlayerRevive30, Localization.GetString(LocalizedString.AchievementTitleDefeatMe), "achievement_icon_playerrevive30", "AchievementRevive", 0, 30, null, GameEvent.PlayerResurrected));
        // The kill tiers at 1000, 10000 and 50000 all take GameEvent.StompableKilled, with no
        // prerequisites between them.
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementEnemyKills1000, Localization.GetString(LocalizedString.AchievementTitleKillingSpree), "achievement_icon_enemykills1000", "AchievementKillEnemy", 0, 1000, null, GameEvent.StompableKilled));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementEnemyKills10000, Localization.GetString(LocalizedString.AchievementTitleMonsterKill), "achievement_icon_enemykills10000", "AchievementKillEnemy", 0, 10000, null, GameEvent.StompableKilled));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementEnemyKills50000, Localization.GetString(LocalizedString.AchievementTitleHolyShit), "achievement_icon_enemykills50000", "AchievementKillEnemy", 0, 50000, null, GameEvent.StompableKilled));
        AddAchievement(new GemSuitsAchievement(AchievementType.AchievementGemSuits, Localization.GetString(LocalizedString.AchievementSuperChange), "achievement_icon_gemsuits", "AchievementSuperChange", 0, 1, null, GameEvent.CustomizationItemBought));
        // Each powerup pickup achievement is given its own collection event and needs 100.
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementMagnetCollection, Localization.GetString(LocalizedString.AchievementTitleDiamondReaper), "achievement_icon_magnetcollection", "AchievementMagnetPowerup", 0, 100, null, GameEvent.MagnetPowerupCollected));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementSpeedCollection, Localization.GetString(LocalizedString.AchievementTitleABird), "achievement_icon_speedcollection", "AchievementBoostBirdPowerup", 0, 100, null, GameEvent.SpeedBoostPowerupCollected));
        AddAchievement(new AccumulateEventAchievement(AchievementType.AchievementInvincibleCollection, Localization.GetString(LocalizedString.AchievementTitleUnstoppedable), "achievement_icon_invinciblecollection", "AchievementShieldPowerup", 0, 100, null, GameEvent.InvinciblePowerupCollected));
        // This entry and the three hero tiers below are all given GameEvent.LoadOwndCards as their
        // tracked event.
        AddAchievement(new CardCollectionAchievement(AchievementType.AchievementCardCollection, Localization.GetString(LocalizedString.AchievementTitleMasterCollection), "achievement_icon_three_cards", "AchievementCardCollection", 0, 40, null, GameEvent.LoadOwndCards));
        AddAchievement(new HeroCollectionAchievement(AchievementType.AchievementHeroCollection3, Localization.GetString(LocalizedString.AchievementTitleThreesome), "achievement_icon_herocollection3", "AchievementCharacters", 0, 3, null, GameEvent.LoadOwndCards));
        AddAchievement(new HeroCollectionAchievement(AchievementType.AchievementHeroCollection4, Localization.GetString(LocalizedString.AchievementTitleFantasticFour), "achievement_icon_herocollection4", "AchievementCharacters", 0, 4, null, GameEvent.LoadOwndCards));
        AddAchievement(new HeroCollectionAchievement(AchievementType.AchievementHeroCollection5, Localization.GetString(LocalizedString.AchievementTitleMonsuParty), "achievement_icon_herocollection5", "AchievementCharacters", 0, 5, null, GameEvent.LoadOwndCards));
        // This is a classic score ladder of 14 tiers, from 50000 up to 2000000. Every tier after
        // the first names the previous one as its prerequisite, so RequirementsDone becomes true
        // for one more tier each time a tier completes.
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore1, Localization.GetString(LocalizedString.AchievementTitleClassicScore5), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 50000, null, GameEvent.RunningResultsReceived));
        // A requirement string that fails to parse makes Initialize log an error and leave that
        // tier inactive.
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore2, Localization.GetString(LocalizedString.AchievementTitleClassicScore10), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 100000, "AchievementClassicHighScore1", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore3, Localization.GetString(LocalizedString.AchievementTitleClassicScore15), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 150000, "AchievementClassicHighScore2", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore4, Localization.GetString(LocalizedString.AchievementTitleClassicScore20), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 200000, "AchievementClassicHighScore3", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore5, Localization.GetString(LocalizedString.AchievementTitleClassicScore30), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 300000, "AchievementClassicHighScore4", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore6, Localization.GetString(LocalizedString.AchievementTitleClassicScore40), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 400000, "AchievementClassicHighScore5", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore7, Localization.GetString(LocalizedString.AchievementTitleClassicScore50), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 500000, "AchievementClassicHighScore6", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore8, Localization.GetString(LocalizedString.AchievementTitleClassicScore60), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 600000, "AchievementClassicHighScore7", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore9, Localization.GetString(LocalizedString.AchievementTitleClassicScore70), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 700000, "AchievementClassicHighScore8", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore10, Localization.GetString(LocalizedString.AchievementTitleClassicScore80), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 800000, "AchievementClassicHighScore9", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore11, Localization.GetString(LocalizedString.AchievementTitleClassicScore90), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 900000, "AchievementClassicHighScore10", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore12, Localization.GetString(LocalizedString.AchievementTitleClassicScore100), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 1000000, "AchievementClassicHighScore11", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore13, Localization.GetString(LocalizedString.AchievementTitleClassicScore150), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 1500000, "AchievementClassicHighScore12", GameEvent.RunningResultsReceived));
        AddAchievement(new ClassicModeHighScoreAchievement(AchievementType.AchievementClassicHighScore14, Localization.GetString(LocalizedString.AchievementTitleClassicScore200), "achievement_icon_lonelyrunner", "AchievementClassicScore", 0, 2000000, "AchievementClassicHighScore13", GameEvent.RunningResultsReceived));
        
        #endregion
    }
    /// <summary>
    /// Filters events before the base dispatch and turns pushes off and on around a run.
    /// </summary>
    protected override void EventOccurred(GameEvent e, object data)
    {
        // While offline every event is dropped, RunStarted and RunEnded included, so updateAllowed
        // does not change.
        if (!GameController.Instance.GameStateRequestHandler.IsOnline) return;
        if (e == GameEvent.RunStarted)
        {
            // Set before dispatch so that progress changes caused by this event are also held
            // back.
            updateAllowed = false;
        }
        if (EnableAchievementsUpdate)
        {
            base.EventOccurred(e, data);
        }
        if (e == GameEvent.RunEnded)
        {
            // Restored only after the dispatch above, so any AchievementStateChanged call made by
            // a RunEnded handler still returns early, and the changes go out in the single push
            // below.
            updateAllowed = true;
            if (EnableAchievementsUpdate)
            {
                AchievementStateChanged();
            }
        }
    }

    /// <summary>
    /// Called by achievements after progress changes. It returns without sending while a run is in
    /// progress, while offline, or when nothing differs from the last synced values.
    /// </summary>
    public override void AchievementStateChanged()
    {
        if(!updateAllowed || !GameController.Instance.GameStateRequestHandler.IsOnline)return;
        JSONArray arr = SerializeAchievementsData();
        if(arr == null) return;

        if(GameController.Instance.GameStateRequestHandler.IsOnline)
        {
            GameController.Instance.ServerHandler.UpdateAchievements(arr);
        }
    }

    /// <summary>
    /// Example: with a target of 100, a current count of 70 and a last synced value of 40, the
    /// remaining count is 30, which differs from 40, so the entry sent is the achievementId with
    /// progressToSet 30.0.
    /// </summary>
    public JSONArray SerializeAchievementsData()
    {
        JSONArray array = new JSONArray();
        bool save = false;
        Dictionary<AchievementType, float> data = new Dictionary<AchievementType, float>();
        foreach (Achievement a in GetAchievements())
        {
            if(a.RequirementsDone)
            {
                data.Add(a.AchievementId , a.GetProgressPercentage());
            }
            // Unchanged remaining counts and claimed achievements are left out of the payload.
            if(a.GetProgressDataToSave() == a.LastSyncedProgress || a.IsAchievementClaimed)continue;
            JSONObject o = new JSONObject()
            {
                {"achievementId", a.AchievementId.ToString()},
                {"progressToSet", (double)a.GetProgressDataToSave()}
            };
            array.Add(o);
            save = true;
        }
        // Null instead of an empty array tells AchievementStateChanged there is nothing to send.
        if(!save)return null;
        return array;
    }
}
