/*
 * Drives the event requests end to end through the client's NetworkRequestHandler and reads the
 * answers back from private fields of GameConfigurationData by reflection. Each test first puts
 * the server in a known state with JobSteps (AtMission, Resync) or the OpEventHandler singleton.
 * It then calls a client method through Answer, which steps frames until the callback fires, and
 * compares those fields and the wallet balances. The second claim in each test has its answer
 * ignored, so the checks after it only prove that nothing more was paid.
 */
using System.Reflection;
using Boomlagoon.JSON;
using Xunit;
using static JobSteps;

// Events: the events list and a claim (opevent/get, opevent/claim), the daily check-in (opevent/getcheckin, opevent/claimcheckin)
// and the month card (opevent/getmonthcard, opevent/claimmonthcard).
[Collection("Game")]
public class EventJobTests
{
    private static Server.Functions.OpEventHandler Events { get { return Server.Functions.OpEventHandler.Instance; } }

    /// <summary>
    /// Reads a private instance field of the client's configuration data by name and casts it to T.
    /// A wrong name makes GetField return null, so GetValue throws; a wrong T fails at the cast.
    /// </summary>
    private static T ClientField<T>(string name)
    {
        return (T)typeof(GameConfigurationData).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(State.ConfigurationData);
    }

    [Fact]
    public void ClassicRunProgressesTheWeeklyEventWhoseRewardIsClaimedOnce()
    {
        AtMission(0);
        // A classic run of distance 2000 with nothing collected; the progress check below expects
        // at least 20000 from it.
        Run(GameController.GameMode.Classic, 2000f, 0, 0, 0);

        Assert.True(Answer<bool>(done => Client.UpdateActivityProgress(Game.UserID, done)));
        // The event's entry as the client holds it after the progress update; if the key is
        // absent, the dictionary indexer throws.
        JSONObject bestClassic = ClientField<System.Collections.Generic.Dictionary<int, JSONObject>>("eventProgress")[6000003];
        Assert.True(bestClassic.GetNumber("progress") >= 20000);
        Assert.False(bestClassic.GetBoolean("claimed"));
        int gems = Gems;

        Assert.True(Answer<bool>(done => Client.ClaimActivity(Game.UserID, 6000003, (ok, cards) => done(ok))));
        Assert.Equal(gems + 20, Gems);

        // The answer of this repeated claim is ignored; the checks below require the gems to stay
        // 20 above the start on the client and on the server player alike.
        Answer<bool>(done => Client.ClaimActivity(Game.UserID, 6000003, (ok, cards) => done(ok)));
        Assert.Equal(gems + 20, Gems);
        Assert.Equal((int)Player.GEMS, Gems);
    }

    [Fact]
    public void DailyCheckInPaysTheDaysRewardAndMarksTheDaySigned()
    {
        Resync();
        Assert.True(Answer<bool>(done => Client.UpdateSigninProgress(Game.UserID, done)));
        Assert.False(State.ConfigurationData.IsSigned());
        // Read before claiming: the chain count of the first signed day, which must be 1.
        int day = ClientField<int>("signinChainCount");
        int coins = Coins;

        Assert.True(Answer<bool>(done => Client.ClaimSign(Game.UserID, false, (ok, cards) => done(ok))));

        Assert.True(State.ConfigurationData.IsSigned());
        Assert.Equal(1, day);
        Assert.Equal(coins + 500, Coins);
        Assert.True(Answer<bool>(done => Client.UpdateSigninProgress(Game.UserID, done)));
        Assert.True(State.ConfigurationData.IsSigned());
        // The chain count once the day is signed; a second claim on the same day must leave it and
        // the server's coins, still 500 above the start, unchanged.
        int nextDay = ClientField<int>("signinChainCount");

        Answer<bool>(done => Client.ClaimSign(Game.UserID, false, (ok, cards) => done(ok)));
        Assert.True(Answer<bool>(done => Client.UpdateSigninProgress(Game.UserID, done)));
        Assert.Equal(nextDay, ClientField<int>("signinChainCount"));
        Assert.Equal(coins + 500, (int)Player.COINS);
    }

    [Fact]
    public void MonthCardPaysItsDailyGemsOnlyOnceBought()
    {
        Resync();
        Assert.True(Answer<bool>(done => Client.UpdateMonthCardProgress(Game.UserID, done)));
        Assert.False(ClientField<bool>("haveMonthCard"));
        // Without a month card the claim answers false.
        Assert.False(Answer<bool>(done => Client.ClaimMonthCard(Game.UserID, done)));

        // Gives the server player the month card directly through OpEventHandler, saves the events
        // and resyncs so the client loads them.
        Events.updateProgress(OpEventDefine.MONTH_CARD, 0);
        Events.SaveOpEvents();
        Resync();
        Assert.True(Answer<bool>(done => Client.UpdateMonthCardProgress(Game.UserID, done)));
        Assert.True(ClientField<bool>("haveMonthCard"));
        Assert.False(ClientField<bool>("monthCardClaimedToday"));
        int gems = Gems;

        Assert.True(Answer<bool>(done => Client.ClaimMonthCard(Game.UserID, done)));

        Assert.Equal(gems + 8, Gems);
        Assert.True(Answer<bool>(done => Client.UpdateMonthCardProgress(Game.UserID, done)));
        Assert.True(ClientField<bool>("monthCardClaimedToday"));
        // One claim leaves 29 days on the card as the client reports it.
        Assert.Equal(29, ClientField<int>("monthCardLeftDays"));
    }
}
