/*
 * Difficulty levels run Easy 1 to Hard 3; Max equals 4.
 */
namespace PrideLor.Client.Common
{
    public enum SongLevel
    {
        None = 0,
        Easy,
        Normal,
        Hard,

        Max,
    }
}
