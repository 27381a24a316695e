/// <summary>
/// Reports a long score to a leaderboard and gives its social network identifier.
/// </summary>
public interface ILeaderboardProvider
{
	void ReportScore(LeaderboardType leaderboardId, long score);
    SocialUserInformation.SocialNetworkIdentifier GetSocialNetworkIdentifier();
}
