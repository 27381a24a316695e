using System;
using System.Collections.Generic;

//! A controller for enabling / disabling modifiers in ingame.
public class GameModifierController
{
    //! Modifiers enabled for ingame.
    private Dictionary<Type, System.Collections.IEnumerable> modifiers = new Dictionary<Type, System.Collections.IEnumerable>();

    //! Add modifier to list.
    public void AddModifier<T>(T obj) where T : IGameModifier
    {
        Type key = typeof(T);

        HashSet<T> container;
        if (!this.modifiers.ContainsKey(key))
        {
            // create container for modifiers
            container = new HashSet<T>();
            this.modifiers.Add(key, container);
        }
        else
        {
            container = this.modifiers[key] as HashSet<T>;
        }

        container.Add(obj);

        // Activate modifier when it gets added
        obj.Activate();
    }

    //! Remove modifier from the list.
    public void RemoveModifier<T>(T obj) where T : IGameModifier
    {
        Type key = typeof(T);
        if (!this.modifiers.ContainsKey(key))
        {
            return;
        }

        HashSet<T> container = this.modifiers[key] as HashSet<T>;

        container.Remove(obj);

        if (container.Count == 0)
        {
            // there are no more modifiers of this type active, remove the
            // container for them
            this.modifiers.Remove(key);
        }

        obj.Deactivate();
    }

    //! Get all active modifiers of a certain type.
    public IEnumerable<T> GetModifiers<T>()
    {
        Type key = typeof(T);
        return this.modifiers.ContainsKey(key) ? this.modifiers[key] as HashSet<T> : null;

    }
}
