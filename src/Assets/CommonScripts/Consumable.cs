/*
 * Builds a reversible bundle of game modifiers. Each AddModifier call records a pair of closures,
 * one adding and one removing the same modifier instance on whatever controller is passed in
 * later. Activate and Deactivate run these closures in the order they were added.
 */
using System;
using System.Collections.Generic;

public class Consumable
{
    private readonly List<Action<GameModifierController>> addModifiers = new List<Action<GameModifierController>>();
    private readonly List<Action<GameModifierController>> removeModifiers = new List<Action<GameModifierController>>();

    /// <summary>
    /// Returns this so calls can be chained. A null modifier is logged and skipped, leaving both
    /// lists unchanged.
    /// </summary>
    public Consumable AddModifier<T>(T modifier) where T : class, IGameModifier
    {
        if (modifier == null)
        {
            Logger.Error("Tried to add null modifier!");
            return this;
        }

        addModifiers.Add(controller =>
        {
            controller.AddModifier(modifier);
        });

        removeModifiers.Add(controller =>
        {
            controller.RemoveModifier(modifier);
        });

        return this;
    }

    public virtual void Activate(GameModifierController controller)
    {
        foreach (var mod in addModifiers)
        {
            mod(controller);
        }
    }

    public virtual void Deactivate(GameModifierController controller)
    {
        foreach (var mod in removeModifiers)
        {
            mod(controller);
        }
    }
}
