using UnityEngine;

/// <summary>
/// Point of the screen that the keys of a TV remote press. GeneralInput.TVGetKey turns the
/// key events sent by the platform into a finger on this point; by default it is the middle
/// of the screen, where a tap makes the hero jump like any other tap.
/// </summary>
public class KeyEventReceiver : SceneSingleton<KeyEventReceiver>
{
    // In viewport coordinates (0..1)
    public Vector2 fingerViewportPosition = new Vector2(0.5f, 0.5f);

    public Vector3 fingerScreenPosition
    {
        get
        {
            return new Vector3(fingerViewportPosition.x * Screen.width, fingerViewportPosition.y * Screen.height, 0f);
        }
    }
}
