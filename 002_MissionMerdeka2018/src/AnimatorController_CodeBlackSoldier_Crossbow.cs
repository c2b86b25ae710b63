/*
 * Drives a crossbow soldier's animator. Firing raises alert and sets an animator bool, and while
 * that bool is set LateUpdate turns the aim bone toward the aim target, or straight ahead when
 * there is none. The aim bone and aim line come from the inspector, or from a crossbow model
 * reported by the model binder.
 */
using UnityEngine;

public class AnimatorController_CodeBlackSoldier_Crossbow : AnimatorController_CodeMercenary
{
	protected static readonly int AnimParam_CrossbowFiring = Animator.StringToHash("isCrossbowFiring");

	private const int AnimatorUpperPartLayer = 1;

	public EntityModelBinder modelBinder;
	public UnityEngine.Transform crossbowAimBone;
	public Vector3 crossbowAimBoneRotationOffset;
	public AimLine aimLine;

	private UnityEngine.Transform crossbowAimTarget;

	protected override void Start()
	{
		if (modelBinder != null)
		{
			// The handler runs once at once, so a model selected before this subscription is still
			// picked up.
			modelBinder.EntityModelSetEvent += OnEntityModelSet;
			OnEntityModelSet(modelBinder.selectedEntityModel);
		}

		base.Start();
	}

	/// <summary>
	/// LateUpdate runs after the Animator has posed the skeleton, so the rotation written here is
	/// not overwritten by animation that frame.
	/// </summary>
	private void LateUpdate()
	{
		UpdateCrossbowAimBoneRotation();
	}

	public bool IsCrossbowFiring()
	{
		return animator.GetBool(AnimParam_CrossbowFiring);
	}

	public void Crossbow_StartFiring()
	{
		ToggleAlertState(true);
		animator.SetBool(AnimParam_CrossbowFiring, true);
	}

	public void Crossbow_EndFiring()
	{
		if (!animator.isActiveAndEnabled) return;

		animator.SetBool(AnimParam_CrossbowFiring, false);
		// This only arms the alert reset; the base Update lowers alert once alertResetDuration has
		// passed since alert was last raised.
		readyToResetAlertLevel = true;

		ToggleAimLine(false);
	}

	public void ToggleAimLine(bool active)
	{
		if (aimLine != null)
		{
			aimLine.gameObject.SetActive(active);
			if (active) aimLine.UpdateAimLine();
		}
	}

	public void SetCrossbowAimTarget(UnityEngine.Transform target)
	{
		crossbowAimTarget = target;
	}

	private void UpdateCrossbowAimBoneRotation()
	{
		if (crossbowAimBone == null) return;
		if (!IsCrossbowFiring()) return;

		var lookAt = transform.forward;

		if (crossbowAimTarget != null)
		{
			// Aims from the owner entity's position rather than the bone, so ownerEntityTransform
			// must be assigned whenever a target is set.
			lookAt = crossbowAimTarget.position - ownerEntityTransform.position;
		}

		var rotation = Quaternion.LookRotation(lookAt);
		// Multiplying on the right applies the offset in the bone's local frame, so the inspector
		// can correct the bone's axis.
		rotation *= Quaternion.Euler(crossbowAimBoneRotationOffset);
		crossbowAimBone.rotation = rotation;
	}

	private void OnEntityModelSet(EntityModel model)
	{
		if (model == null) return;

		var model_crossbow = model as CodeBlackSoldierModel_Crossbow;
		// A null or non-crossbow model leaves the current bone and aim line untouched.
		if (model_crossbow == null) return;

		crossbowAimBone = model_crossbow.crossbowAimBone;
		aimLine = model_crossbow.aimLine;
	}
}
