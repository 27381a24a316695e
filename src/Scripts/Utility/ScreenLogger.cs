using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On-screen log of loading milestones. Present only in scenes that carry it.
/// </summary>
public class ScreenLogger : SceneSingletonRequireExisting<ScreenLogger>
{
    public int maxLines = 20;

    private readonly List<string> lines = new List<string>();

    public IList<string> Lines
    {
        get { return lines; }
    }

    public void Log(string message)
    {
        lines.Add(message);
        while (lines.Count > maxLines)
        {
            lines.RemoveAt(0);
        }
        Debug.Log(message);
    }
}
