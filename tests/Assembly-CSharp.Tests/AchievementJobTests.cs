/*
 * Checks that achievement progress in the in-client handler and in the client's
 * AchievementsManager stay in step after a run and after a claim. SetServerProgress writes a count
 * straight into the handler, and that count is what is still left, so 0 marks the achievement as
 * completed. The claim tests change the handler's achievementsDict, save it and call Resync so
 * that the client reloads that state. The handler is a shared singleton, so each test sets the
 * entries it depends on before it acts.
 */
using Boomlagoon.JSON;
using Xunit;
using static JobSteps;

// Achievements: the progress a run makes reaches the server (achievement/updateProgress); a completed one is claimed (achievement/claim).
[Collection("Game")]
public class AchievementJobTests
{
    /// <summary>
    /// The tests read and change this singleton's achievementsDict directly, so what one test
    /// stores there is still present for the next test in the collection.
    /// </summary>
    private static Server.Functions.AchievementHandler Achievements { get { return Server.Functions.AchievementHandler.Instance; } }

    /// <summary>
    /// Sends a one-entry progress update through the handler's own update path; `left` is the
    /// number still to go.
    /// </summary>
    private static void SetServerProgress(AchievementType type, int left)
    {
        Achievements.OnAchievementUpdateProgress(new JSONArray { new JSONObject { { "achievementId", type.ToString() }, { "progressToSet", left } } });
    }

    [Fact]
    public void RunEndSendsAchievementProgressToTheServer()
    {
        // With 10 rounds left on the server, one Classic run should raise the client's count from
        // 0 to 1 and lower the server's remaining count from 10 to 9.
        SetServerProgress(AchievementType.AchievementPlayRounds, 10);
        AtMission(0);
        State.AchievementsManager.EnableAchievementsUpdate = true;
        Achievement rounds = State.AchievementsManager.GetAchievement(AchievementType.AchievementPlayRounds);
        Assert.Equal(0, rounds.CurrentCount);

        Run(GameController.GameMode.Classic, 10f, 0, 0, 0);

        Assert.Equal(1, rounds.CurrentCount);
        // The server counts down: 10 left minus the single run gives 9.
        Assert.Equal(9, Achievements.achievementsDict["AchievementPlayRounds"].progress);
    }

    [Fact]
    public void ClaimingACompletedAchievementPaysItsReward()
    {
        SetServerProgress(AchievementType.AchievementHeartbreaker, 0);
        // Progress 0 makes the achievement complete, and the claimed flag is cleared. Saving and
        // resyncing hands the client a completed, unclaimed achievement.
        Achievements.achievementsDict["AchievementHeartbreaker"].claimed = false;
        Achievements.SaveAchievements();
        Resync();
        Achievement heartbreaker = State.AchievementsManager.GetAchievement(AchievementType.AchievementHeartbreaker);
        Assert.True(heartbreaker.IsAchievementCompleted);
        Assert.False(heartbreaker.IsAchievementClaimed);
        Assert.Equal(ResourceType.GEMS, heartbreaker.RewardType);
        int gems = Gems;

        // Answer waits for the claim callback and returns the value it was given.
        Assert.True(Answer<bool>(done => Client.ClaimAchievements(heartbreaker, done)));

        Assert.True(heartbreaker.IsAchievementClaimed);
        Assert.Equal(gems + heartbreaker.RewardAmount, Gems);
        // The reward amount comes from the config's rewards, keyed by the achievement's name.
        Assert.Equal(DorreRioConfigManager.Instance.qqConfigRewards.rewardsDict["AchievementHeartbreaker"].rewardAmount, heartbreaker.RewardAmount);
        Assert.Equal((int)Player.GEMS, Gems);

        // A second claim of the same achievement is not asserted to succeed. The balance must stay
        // at gems + reward, so the reward is not paid twice.
        Answer<bool>(done => Client.ClaimAchievements(heartbreaker, done));
        Assert.Equal(gems + heartbreaker.RewardAmount, (int)Player.GEMS);
    }

    [Fact]
    public void AchievementTheServerHasNoProgressForPaysNothing()
    {
        // With its entry removed, the server has no record of this achievement. The claim still
        // answers true, but it pays nothing and the achievement stays unclaimed.
        Achievements.achievementsDict.Remove("AchievementThanks");
        Achievements.SaveAchievements();
        Resync();
        int gems = Gems;

        Assert.True(Answer<bool>(done => Client.ClaimAchievements(State.AchievementsManager.GetAchievement(AchievementType.AchievementThanks), done)));

        Assert.Equal(gems, Gems);
        Assert.False(State.AchievementsManager.GetAchievement(AchievementType.AchievementThanks).IsAchievementClaimed);
    }
}
