using System;

/// <summary>
/// Simplifies the use of the Singleton pattern
/// </summary>
/// <typeparam name="T">Type of the singleton</typeparam>
/// <example>
/// <code>
/// class MySingletonClass : Singleton&lt;MySingletonClass&gt;
/// {
/// }
/// </code>
/// </example>
public class Singleton<T> where T : Singleton<T>, new()
{
    /// <summary>
    /// Instance of the singleton class
    /// </summary>
    private static T instance;

    /// <summary>
    /// Gets the singleton
    /// </summary>
    public static T Instance
    {
        get
        {
            T s = instance;
            if (s == null)
            {
                // create instance on the fly
                s = Activator.CreateInstance<T>();
                instance = s;
            }
            return s;
        }
    }
}
