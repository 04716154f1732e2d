/// <summary>
/// The animation a worn item (such as wings) plays; m_MoveState 1 means it moves in flight.
/// </summary>
public class CItemAniInfo
{
    public byte m_MoveState = 0;
}
