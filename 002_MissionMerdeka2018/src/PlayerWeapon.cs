/// <summary>
/// Abstract base for player weapons; it adds nothing to ControllableEntityWeapon.
/// </summary>
public abstract class PlayerWeapon : ControllableEntityWeapon
{
}
