/*
 * Result codes for a constellation change; zero means success and nonzero values name failures.
 */
namespace PrideLor.Client.Common
{
    public enum ChangeConstellationResult
    {
        CHANGECONSTELLATION_SUCCESS = 0,
        CHANGECONSTELLATION_INVALID_BIRTHDAY = 1,
        CHANGECONSTELLATION_IS_SAME = 2,
        CHANGECONSTELLATION_CANNOT_CHANGE = 3,
    }
}
