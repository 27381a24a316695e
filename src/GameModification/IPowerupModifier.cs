/*
 * A game modifier that maps powerup and powerup flyer prototype sequences to new sequences.
 */
using System.Collections.Generic;

public interface IPowerupModifier : IGameModifier
{
    IEnumerable<Powerup> SetupPowerupPrototypes(IEnumerable<Powerup> powerups);
	IEnumerable<Flyer> SetupPowerupFlyerPrototypes(IEnumerable<Flyer> powerupFliers);
}
