/// <summary>
/// Player model variant that exposes an EntityHitboxBinder field for the inspector.
/// </summary>
public class PlayerModel_Rudy : PlayerModel
{
	public EntityHitboxBinder hitboxBinder;
}
