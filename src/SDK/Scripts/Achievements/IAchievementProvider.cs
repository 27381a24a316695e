/*
 * Reports achievement values keyed by type and gives its social network identifier.
 */
using System.Collections.Generic;

public interface IAchievementProvider
{
	void ReportAchievement(Dictionary<AchievementType, float> achievements);
    SocialUserInformation.SocialNetworkIdentifier GetSocialNetworkIdentifier();
}
