using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hierarchy look-ups that Unity does not offer: components on an object and on all its parents.
/// </summary>
public static class Utility
{
    /// <summary>
    /// All components of type T on the transform and on its parents, nearest first.
    /// </summary>
    public static List<T> GetComponentsInParents<T>(Transform transform) where T : Component
    {
        var result = new List<T>();
        for (Transform current = transform; current != null; current = current.parent)
        {
            result.AddRange(current.GetComponents<T>());
        }
        return result;
    }

    /// <summary>
    /// The nearest component of type T on the transform or on one of its parents, or null.
    /// </summary>
    public static T GetComponentInParents<T>(Transform transform) where T : Component
    {
        for (Transform current = transform; current != null; current = current.parent)
        {
            T component = current.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
        }
        return null;
    }
}
