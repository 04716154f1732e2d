/*
 * Two choices; DoNothing is zero, so it is the default value.
 */
namespace AnimationOrTween
{
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
    }
}
