using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that handles pooling of objects to avoid garbage collection before a full
/// release and another level load.
/// </summary>
public static class ObjectPool
{
    //Default objects that should never be destroyed unless explicitly cleaned up.
    private static Dictionary<string, Component> defaultObjects = new Dictionary<string, Component>();
    //Pooled objects.
    private static Dictionary<string, Queue<Component>> retainedObjects = new Dictionary<string, Queue<Component>>(); 

    /// <summary>
    /// Add a default object.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="forceSet">If set to <c>true</c> force set.</param>
    public static void SetDefault(Component obj, bool forceSet = false)
    {
        if (!defaultObjects.ContainsKey(obj.name) || forceSet)
        {
            defaultObjects[obj.name] = obj;
            Object.DontDestroyOnLoad(obj);
        }
    }

    /// <summary>
    /// Private method to refresh a default object in case it was destroyed somehow.
    /// Handles cases where the original default object variable was destroyed due to
    /// loading a new scene.
    /// </summary>
    private static void RefreshDefault(Component obj)
    {
        if (!defaultObjects.ContainsKey(obj.name) || defaultObjects[obj.name] == null)
        {
            defaultObjects[obj.name] = obj;
        }
    }

    /// <summary>
    /// Gets an object from the pool, given a preset default object.
    /// </summary>
    public static T Get<T>(Component obj, bool forceInstantiation = false) where T : Component
    {
        RefreshDefault(obj);
        return Get<T>(obj.name, forceInstantiation);
    }

    /// <summary>
    /// Gets the object from the object pool.
    /// </summary>
    public static T Get<T>(string name, bool forceInstantiation = false) where T : Component
    {
        if (!defaultObjects.ContainsKey(name))
        {
            return null;
        }

        Component obj = null;

        if (!forceInstantiation && retainedObjects.ContainsKey(name))
        {
            //Anti-null check that also invalidates destroyed objects.
            while (retainedObjects[name].Count > 0 && obj == null)
            {
                obj = retainedObjects[name].Dequeue();
            }
        }

        //No retained objects still available, so we need to instaniate here.
        if (obj == null)
        {
            obj = Object.Instantiate(defaultObjects[name]) as Component;
            obj.name = name;
        }

        obj.gameObject.SetActive(true);
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// Pres the generate objects up to a count.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="count">Count.</param>
    /// <param name="parent">Parent.</param>
    public static void Pregenerate<T>(Component obj, int count, Transform parent = null) where T : Component
    {
        if (obj == null || count <= 0)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            T instantiatedObj = Get<T>(obj, forceInstantiation: true);
            Return<T>(ref instantiatedObj, true, parent);
        }
    }

    /// <summary>
    /// Returns an object to the pool.
    /// </summary>
    /// <param name="obj">Object.</param>
    /// <param name="retain">If set to <c>true</c> retain.</param>
    /// <param name="parent">Parent.</param>
    public static void Return<T>(ref T obj, bool retain = false, Transform parent = null) where T : Component
    {
        if (obj == null)
        {
            return;
        }

        if (retain)
        {
            if (!retainedObjects.ContainsKey(obj.name))
            {
                retainedObjects[obj.name] = new Queue<Component>();
            }

            obj.transform.parent = parent;
            obj.gameObject.SetActive(false);
            
            if (!retainedObjects[obj.name].Contains(obj))
            {
                retainedObjects[obj.name].Enqueue(obj);
            }
        }
        else
        {
            Object.Destroy(obj.gameObject);
        }

        obj = null;
    }

    /// <summary>
    /// Fully release the object pool, but not the default objects.
    /// </summary>
    public static void Release()
    {
        foreach (Queue<Component> queue in retainedObjects.Values)
        {
            while (queue.Count > 0)
            {
                Component obj = queue.Dequeue();

                if (obj != null)
                {
                    Object.Destroy(obj.gameObject);
                }
            }
        }

        retainedObjects.Clear();
    }

    /// <summary>
    /// Release the default objects.
    /// </summary>
    public static void ReleaseDefaultObjects()
    {
        defaultObjects.Clear();
    }
}
