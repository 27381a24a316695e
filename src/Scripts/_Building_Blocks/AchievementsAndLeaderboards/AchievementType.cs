/// <summary>
/// Lists achievements in three commented blocks. No member has an explicit value, so each one's
/// number is its position counted from zero: AchievementMoneyFlies is 0, AchievementPlayRounds 13,
/// AchievementGemSuits 26, and AchievementClassicHighScore1 through AchievementClassicHighScore14
/// run from 35 to 48, giving 49 members. Inserting or removing a member shifts the number of every
/// member after it, which matters wherever these numbers are stored or compared.
/// </summary>
public enum AchievementType
{
	//flags to be set via rest
	AchievementMoneyFlies,
	AchievementHalfMarathon,
	AchievementFullMarathon,
	AchievementAroundTheWorld,
	AchievementWinterIsComing,
	AchievementWardrobeMalfunction,
	AchievementCardmonger,
	AchievementGottaGetThemAll,
	AchievementHeartbreaker,
	AchievementGifted,
	AchievementRareSpecimen,
	AchievementPureEpic,
	AchievementThanks,
	
	AchievementPlayRounds,
	AchievementPlayRounds100,
	AchievementPlayRounds300,
	
	AchievementMissionComplete50,
	AchievementMissionComplete100,
	AchievementMissionComplete300,
	AchievementMissionComplete500,
	AchievementMissionComplete1000,
	
	AchievementPlayerRevive10,
	AchievementPlayerRevive30,
	
	AchievementEnemyKills1000,
	AchievementEnemyKills10000,
	AchievementEnemyKills50000,
	
	//flags set automatically
	AchievementGemSuits,
	AchievementFever,
	
	AchievementCardCollection,
	AchievementMagnetCollection,
	AchievementInvincibleCollection,
	AchievementSpeedCollection,
	
	AchievementHeroCollection3,
	AchievementHeroCollection4,
	AchievementHeroCollection5,
	
	//Classic Leaderboard
	AchievementClassicHighScore1,
	AchievementClassicHighScore2,
	AchievementClassicHighScore3,
	AchievementClassicHighScore4,
	AchievementClassicHighScore5,
	AchievementClassicHighScore6,
	AchievementClassicHighScore7,
	AchievementClassicHighScore8,
	AchievementClassicHighScore9,
	AchievementClassicHighScore10,
	AchievementClassicHighScore11,
	AchievementClassicHighScore12,
	AchievementClassicHighScore13,
	AchievementClassicHighScore14
}
