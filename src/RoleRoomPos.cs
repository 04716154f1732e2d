/// <summary>
/// A dancer's stand point in a room (RoomData.MaxDancer of them).
/// </summary>
public enum RoleRoomPos
{
    RoleRoomPos_0 = 0,
    RoleRoomPos_1,
    RoleRoomPos_2,
    RoleRoomPos_3,
    RoleRoomPos_Max,
}
