/*
 * Scenes to return to: Lobby 0, World 1, LiveLobby 2.
 */
using UnityEngine;

namespace PrideLor.Client.Common
{
    //离開房間要回的場景
    public enum RoomQuitTo
    {
        Lobby = 0,
        World,
        LiveLobby,
    }
}
