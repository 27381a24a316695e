using UnityEngine;

/// <summary>
/// Additions to UnityEngine.Application.
/// </summary>
public static class ApplicationExtension
{
    /// <summary>
    /// Folder where the game may write its own files (exports, logs); kept between runs.
    /// </summary>
    public static string DataDirectory
    {
        get { return Application.persistentDataPath; }
    }
}
