/*
 * Values equal the draw counts: None 0, Once 1, Tenth 10.
 */
namespace PrideLor.Client.Logic.LuckDraw
{
    public enum LuckDrawType
    {
        None,
        Once = 1,
        Tenth = 10,
    }
}
