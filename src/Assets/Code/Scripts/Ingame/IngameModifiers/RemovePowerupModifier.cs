/*
 * Filters powerup prototypes and their flyer prototypes, dropping any whose GameObject name is in
 * the given set. Both methods build new lists and leave their inputs unchanged, and Activate and
 * Deactivate do nothing.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;


//! A game modifier that removes powerups from gameplay.
public class RemovePowerupModifier : IGameModifier, IPowerupModifier
{
    private readonly HashSet<string> powerupsToDisable;

    //! Init
    public RemovePowerupModifier(HashSet<string> powerupsToDisable)
    {
        // The set is stored by reference, so later changes to it affect later filtering.
        this.powerupsToDisable = powerupsToDisable;
    }

    public IEnumerable<Flyer> SetupPowerupFlyerPrototypes(IEnumerable<Flyer> powerupFliers)
    {
        List<Flyer> modifiedPowerupsFliers = new List<Flyer>();

        foreach (var powerupFlyer in powerupFliers)
        {
            // Names must match exactly under the set's comparer. Flyers not in the set keep their
            // input order.
            if (!powerupsToDisable.Contains(powerupFlyer.name))
            {
                modifiedPowerupsFliers.Add(powerupFlyer);
            }
        }

        return modifiedPowerupsFliers;
    }

    public IEnumerable<Powerup> SetupPowerupPrototypes(IEnumerable<Powerup> powerups)
    {
        List<Powerup> filteredPowerups = new List<Powerup>();

        foreach (var powerup in powerups)
        {
            if (!powerupsToDisable.Contains(powerup.name))
            {
                filteredPowerups.Add(powerup);
            }
        }

        return filteredPowerups;
    }

    public void Activate()
    {
    }

    public void Deactivate()
    {
    }
}
