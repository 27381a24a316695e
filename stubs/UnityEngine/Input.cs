// Stand-in for UnityEngine.Input: no touches or keys unless the host feeds some for the coming frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        // Touches the game sees this frame; the host sets them before a frame and clears them after.
        public static readonly List<Touch> Touches = new List<Touch>();

        // Keys pressed down this frame.
        public static readonly List<KeyCode> KeysDown = new List<KeyCode>();

        public static int touchCount { get { return Touches.Count; } }

        public static Touch[] touches { get { return Touches.ToArray(); } }

        public static Touch GetTouch(int index) { return Touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }
    }
}
