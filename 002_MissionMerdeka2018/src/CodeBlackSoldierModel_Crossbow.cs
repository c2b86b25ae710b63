/// <summary>
/// Crossbow model parts that controllers and the weapon read when it is selected.
/// </summary>
public class CodeBlackSoldierModel_Crossbow : EntityModel
{
	public UnityEngine.Transform crossbowAimBone;
	public UnityEngine.Transform crossbowFiringPoint;
	public AimLine aimLine;
}
