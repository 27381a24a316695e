/// <summary>
/// Names the four leaderboards: best and total, each by distance or by score.
/// </summary>
public enum LeaderboardType
{
	BestDistanceLeaderboard,
	BestScoreLeaderboard,
	TotalDistanceLeaderboard,
	TotalScoreLeaderboard
}
