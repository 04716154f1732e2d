// Stand-in for the Unity engine: touch input. There is no screen to touch here (input comes from the player's
// commands), so no touch is ever down.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public sealed class Input
    {
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new System.IndexOutOfRangeException("Index out of bounds."); }
    }
}
