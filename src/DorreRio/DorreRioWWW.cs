/*
 * Carries a web request's error, response text and URL as plain public fields.
 */
using UnityEngine;

public class DorreRioWWW
{
    public string error;
    public string text;
    public string url;
}
