/// <summary>
/// Invitee response results; zero is Success and values 1 to 9 are errors.
/// </summary>
enum StudioInviteeResponseError
{
    Success = 0,
    InDancingRoom,
    InWeddingRoom,
    NoPhotoRoom,
    NotSupportInvite,
    RoomFull,
    NoInvitation,
    InOhterPlace,
    InvalidData,
    Started,
}
