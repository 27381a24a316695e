/// <summary>
/// Enumerates game events with explicit numbers that leave gaps, grouped by range: jumps 1-2,
/// player and enemy outcomes 20-24, kills 100-139 with broad categories at 100-103 and specific
/// targets at 130-139, diamond pickups 200-226, blue gem 301, powerups 400-403, fever, distance and
/// run flow 501-511, a UI event at 1000, purchases 1101-1253 and friend gifts 1400-1401. Because
/// each value is explicit, adding or reordering members leaves existing numbers unchanged, and
/// Dummy at 0 is what an unassigned GameEvent field holds.
/// </summary>
public enum GameEvent
{
	/// <summary>
	/// for debugging
	/// </summary>
    Dummy = 0,

    PlayerJumpedOnce = 1,
    PlayerJumpedTwice = 2,

	PlayerBounced = 20,
	PlayerDiedToSpikes = 21,
	
	PlayerKilledWithShield = 22,
	BubbleKilledWithoutGemCollected = 23,
	EnemyFrozen = 24,
	
	BuildingKilled = 100,
	StompableKilled = 101,
	NonstompableKilled = 102,
	RocketKilled = 103,
	
	BeardyKilled = 130,
	ProjectileKilled = 131,
	SpikeyKilled = 132,
	SpikeBombKilled = 133,
	SpikeFenceKilled = 134,
	StompableSpikeFenceKilled = 135,
	HutKilled = 136,
	SiloKilled = 137,
	WellKilled = 138,
	TowerKilled = 139,

	CopperDiamondCollected = 200,
	SilverDiamondCollected = 201, 
	GoldDiamondCollected = 202,
	
	HollowCopperDiamondCollected = 221,
	WholeCopperDiamondCollected = 222,
	HollowSilverDiamondCollected = 223,
	WholeSilverDiamondCollected = 224,
	HollowGoldDiamondCollected = 225,
	WholeGoldDiamondCollected = 226,
	
	BlueGemCollected = 301,
    PowerupCollected = 400,
    SpeedBoostPowerupCollected = 401,
    MagnetPowerupCollected = 402,
    InvinciblePowerupCollected = 403,

    FeverStartedEvent = 501,
    HundredMetersAchieved = 502,

    GoingIngame = 503,
    RunStarted = 504,
    RunEnded = 505,
    RunningResultsReceived = 506,
    PlayerResurrected = 507,

    RunPauseToggled = 508,
    RunAborted = 509,
    CheckCurrentMission = 510,
    LoadOwndCards = 511,

    SomeUiEvent = 1000,

    CustomizationItemBought = 1101,

    BoosterPackBought = 1150,
    CommonBoosterPackBought = 1151,
    RareBoosterPackBought = 1152,
    EpicBoosterPackBought = 1153,

    CurrencyBought = 1250,
    HeartsBought = 1251,
    CoinsBought = 1252,
    GemsBought = 1253,

    GiftSentToFriend = 1400,
    KeySentToFriend = 1401
}
