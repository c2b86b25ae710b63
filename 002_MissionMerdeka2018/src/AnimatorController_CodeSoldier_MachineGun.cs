/*
 * Drives the machine-gun layer of a soldier's animator. The start and end methods set and clear a
 * firing bool parameter, and while it is true, LateUpdate turns the aim bone toward an optional
 * target. The aim bone and aim line come from the CodeSoldierModel_MachineGun the model binder
 * selects: once at Start and again on each model-set event. IsMachineGunFiring reads the animator
 * parameter back, so the weapon and the enemy shoot state share the animator as their source of
 * truth.
 */
using UnityEngine;

public class AnimatorController_CodeSoldier_MachineGun : AnimatorController_CodeSoldier
{
	protected static readonly int AnimParam_MachineGunFiring = Animator.StringToHash("isMachineGunFiring");

	private const int AnimatorUpperPartLayer = 1;

	public EntityModelBinder modelBinder;
	public Transform machineGunAimBone;
	public Vector3 machineGunAimBoneRotationOffset;
	public AimLine aimLine;

	private Transform machineGunAimTarget;



	protected override void Start()
	{
		if (modelBinder != null)
		{
			// Subscribing covers later model swaps, and the immediate call covers a model already
			// chosen before Start.
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}

		base.Start();
	}

	/// <summary>
	/// LateUpdate runs after the animator has posed the skeleton, so the rotation written here is
	/// the one that shows.
	/// </summary>
	private void LateUpdate()
	{
		UpdateMachineGunAimBoneRotation();
	}

	public bool IsMachineGunFiring()
	{
		return animator.GetBool(AnimParam_MachineGunFiring);
	}

	public void MachineGun_StartFiring()
	{
		ToggleAlertState(true);
		animator.SetBool(AnimParam_MachineGunFiring, true);
	}

	public void MachineGun_EndFiring()
	{
		if (!animator.isActiveAndEnabled)
			return;

		animator.SetBool(AnimParam_MachineGunFiring, false);
		readyToResetAlertLevel = true;

		ToggleAimLine(false);
	}

	public void ToggleAimLine(bool active)
	{
		if (aimLine != null)
		{
			aimLine.gameObject.SetActive(active);

			if (active)
				aimLine.UpdateAimLine();
		}
	}

	public void SetMachineGunAimTarget(Transform target)
	{
		machineGunAimTarget = target;
	}

	private void UpdateMachineGunAimBoneRotation()
	{
		if (machineGunAimBone == null)
			return;

		if (!IsMachineGunFiring())
			return;

		Vector3 aimDirection = transform.forward;
		if (machineGunAimTarget != null)
			aimDirection = machineGunAimTarget.position - ownerEntityTransform.position;

		Quaternion aimBoneRotation = Quaternion.LookRotation(aimDirection);
		// Multiplying on the right applies the Euler offset in the bone's own frame after it has
		// been turned to look along the aim direction.
		aimBoneRotation *= Quaternion.Euler(machineGunAimBoneRotationOffset);

		machineGunAimBone.rotation = aimBoneRotation;
	}

	private void OnEntityModelSet(EntityModel model)
	{
		if (model == null)
			return;

		CodeSoldierModel_MachineGun codeSoldierModel_MachineGun = model as CodeSoldierModel_MachineGun;

		if (codeSoldierModel_MachineGun == null)
			return;

		// A null model or a non-machine-gun model leaves the previous bone and aim line in place.
		machineGunAimBone = codeSoldierModel_MachineGun.machineGunAimBone;
		aimLine = codeSoldierModel_MachineGun.aimLine;
	}
}
