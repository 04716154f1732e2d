// Stand-in for the Unity engine: touch input. There is no screen to touch here: input comes from the player's
// commands, which report the tap they deliver as one touch while they deliver it, and a key pressed for one frame.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    // The keys the scripts name (the phone's back key is Escape).
    public enum KeyCode { None = 0, Escape = 27 }

    public sealed class Input
    {
        internal static Touch[] s_Touches = new Touch[0];
        internal static KeyCode s_KeyDown = KeyCode.None;

        // True in the one frame in which the key went down.
        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == s_KeyDown; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new System.ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }
    }
}
