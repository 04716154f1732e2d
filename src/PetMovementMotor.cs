/// <summary>
/// The motor that walks a pet after its owner.
/// </summary>
public class PetMovementMotor : MovementMotor
{
}
