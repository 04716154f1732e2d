/// <summary>
/// The motor that walks a player.
/// </summary>
public class PlayerMovementMotor : MovementMotor
{
}
