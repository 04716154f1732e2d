/// <summary>
/// State change results: Success at zero, then three error codes 1 to 3.
/// </summary>
enum StudioPlayerChangeStateError
{
    Success = 0,
    NotInPhotoRoom,
    RoomStart,
    InvalidData,
}
