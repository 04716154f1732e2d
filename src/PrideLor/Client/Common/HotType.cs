/*
 * Hotness scopes: None at zero, AllServer 1, Room 2.
 */
namespace PrideLor.Client.Common
{
    public enum HotType
    {
        None,
        AllServer,
        Room,
    }
}
