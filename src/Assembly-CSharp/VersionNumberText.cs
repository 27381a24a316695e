/*
 * Writes a fixed version string into versionText when the component starts.
 */
using UnityEngine;

public class VersionNumberText : MonoBehaviour
{
    public ScalableText versionText;

    void Start ()
    {
        versionText.Text = "1.0.0.0";
    }
}
