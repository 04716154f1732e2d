/// <summary>
/// A role of the novice teaching scene (the teacher): its player.
/// </summary>
public class NovicePlayer
{
    public NewPlayer m_Player = null;
}
