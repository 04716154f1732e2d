/// <summary>
/// Studio entry results: Success at zero, then seven error codes 1 to 7.
/// </summary>
enum TryEnterMyStudioError
{
    Success = 0,
    NotCreateSuchRoom,
    InPhotoRoom,
    InDanceRoom,
    InWeddingRoom,
    InLobby,
    HasAnotherRoom,
    Unkonwn,
}
