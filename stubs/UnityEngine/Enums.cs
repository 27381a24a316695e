// Stand-in for UnityEngine's enums used by the game.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown,
    }

    public enum ForceMode
    {
        Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2,
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
    }

    public enum RigidbodyInterpolation
    {
        None, Interpolate, Extrapolate,
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0, Sides = 1, Above = 2, Below = 4,
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled,
    }

    /// <summary>
    /// Only None and Escape exist here; Unity's KeyCode defines every key, with these same values
    /// for the two.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Escape = 27,
    }

    public enum ScreenOrientation
    {
        Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5,
    }

    public enum FilterMode
    {
        Point, Bilinear, Trilinear,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0, Depth = 1, RGB565 = 4, Default = 7,
    }

    public enum RenderTextureReadWrite
    {
        Default, Linear, sRGB,
    }

    public enum TransparencySortMode
    {
        Default, Perspective, Orthographic,
    }
}
