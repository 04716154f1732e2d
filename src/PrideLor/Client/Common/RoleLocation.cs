/*
 * Locations 0 to 4 sit between None at -1 and max at 5.
 */
namespace PrideLor.Client.Common
{
    public enum RoleLocation
    {
        None = -1,
        World = 0,
        Lobby = 1,
        Room = 2,
        LiveLobby = 3,
        LiveRoom = 4,
        max = 5,
    }
}
