/*
 * Exposes a version string as a const, so code that reads it gets the value inlined at compile
 * time.
 */
using System;

public static class Version
{
    public const string VersionString = "1.0.0.0"; //<VERSION STRING>
}
