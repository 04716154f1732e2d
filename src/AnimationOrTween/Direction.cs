/*
 * Playback direction: Toggle is zero, between Reverse at -1 and Forward at 1.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
