/// <summary>
/// Studio renewal results; zero is Success, values 1 to 5 are errors.
/// </summary>
enum RenewStudioError
{
    Success = 0,
    NoRoom,
    NotInRoom,
    RoomNotSupport,
    NotEnoughItem,
    Unknown,
}
