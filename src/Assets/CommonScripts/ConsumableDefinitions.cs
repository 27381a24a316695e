/*
 * Holds constant boost values and modifier name strings shared with other code, plus a static set
 * of powerup flyer ids.
 */
using System.Collections.Generic;

public static class ConsumableDefinitions
{
    public const int CardBoostLevelModifier = 1;
    public const string MagnetBoostAddModifierName = "persistent_magnet";
    public const string StartDashBoostModifierName = "start_dash";
    public const float PowerupBoostDurationExtend = 2.0f;
    public const float PowerupBoostIntervalDecreaseRatio = 0.5f;
    public const float MissionBoostCompletionRequirementRatio = 0.5f;

    public static readonly HashSet<string> MagnetBoostDisabledPowerupFliers = new HashSet<string>
    {
        "powerup_flyer_magnet"
    };
}
