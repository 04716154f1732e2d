namespace PrideLor.Client.Network.Room
{
    /// <summary>
    /// Message ids under the names its users give them; a name that stands for the same message
    /// as a name in another table has the same value.
    /// </summary>
    public enum MSG_ID
    {
        FROMSERVER_ROOMEND = 5144,
        FROMSERVER_SYNCROUNDMARK = 5177,
        FROMSERVER_TEAMROOMEND = 8226,
    }
}
