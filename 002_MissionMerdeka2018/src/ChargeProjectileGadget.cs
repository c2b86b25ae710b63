/*
 * Charges and fires a projectile chosen by level stats. A press checks the firing interval,
 * energy, grounding and interactions, starts the charge animation, and may instantly aim, show the
 * charge effect and show the aim line. Holding past a short delay locks movement, slows turning
 * and leans the camera ahead; release fires and plays the unleash animation. canShoot links the
 * button callbacks, and Cancel ends every path by hiding the effects, cancelling the animation and
 * restoring movement, turn speed and camera offset. FireProjectile is virtual and returns the
 * spawned projectile.
 */
using UnityEngine;

public class ChargeProjectileGadget : Gadget
{
	public PlayerEntity ownerEntity;
	public PlayerCharacterController playerCharacterController;
	public PlayerActionController playerActionController;
    public IChargeProjectileGadgetAnimator playerAnimatorController;
	public Transform firingPoint;
	public bool fireAtNearestTargetWhenNotAiming;
	public AimLine aimLine;
	public GameObject chargeEffect;
    public Transform fireEffectPrefab;
    public Vector3 firingEffectOffset;
    public ChargeProjectileGadgetLevelStats[] statsList;
    /// <summary>
    /// Minimum time between shots in scaled game time, compared against lastFiringTime, which is
    /// set when a projectile is fired.
    /// </summary>
    public float firingInterval = 0.1f;
    public bool aimNearestTargetInstantly = true;
    public bool activateAimLineInstantly = true;
    public float buttonHoldDownDurationToStartAiming = 0.2f;
    public float playerFaceRotationSpeedWhileAiming = 1;
    public float cameraLookForwardDistance = 3;
    public float cameraLookAheadSpeed = 10;
    public bool activateChargeEffectInstantly = true;
    public bool fireWhenGroundedOnly = true;
    public bool canShoot { get; set; }
    private float buttonDownTime;
    protected float? originalPlayerFaceRotationSpeed;
    protected bool startAiming;
    protected float lastFiringTime;

	public override void Initialize (GameObject player)
	{
		base.Initialize(player);

		ownerEntity = player.GetComponent<PlayerEntity>();
		playerCharacterController = player.GetComponent<PlayerCharacterController>();
		playerActionController = player.GetComponent<PlayerActionController>();
        playerAnimatorController = playerCharacterController.playerAnimatorController as IChargeProjectileGadgetAnimator;
	}

	public override void OnActionButtonDown ()
    {
        if (canShoot)
            return;

        var levelStats = LevelStatsUtility.GetCurrentStats(statsList, level);

        canShoot = true;
		// Minimum fire interval?
		if (Time.time < lastFiringTime + firingInterval)
		{
			canShoot = false;
		}
		// Minimum energy?
		else if (ownerEntity.energy < levelStats.energyCost)
		{
			canShoot = false;
			Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(ownerEntity);
		}
		// Grounded?
		else if (fireWhenGroundedOnly && !playerCharacterController.isGrounded)
		{
			canShoot = false;
		}
		// Has any interaction?
		else if (playerActionController.HasInteraction())
		{
			canShoot = false;
		}

        if (canShoot)
        {
            buttonDownTime = Time.realtimeSinceStartup;
            startAiming = false;
            originalPlayerFaceRotationSpeed = playerCharacterController.faceRotationSpeed;
            playerAnimatorController.ChargeProjectileAttack_Begin();
            if (aimNearestTargetInstantly)
                AimNearestTarget();
            if (activateChargeEffectInstantly)
                chargeEffect.SetActive(true);
            if (activateAimLineInstantly)
            {
                aimLine.gameObject.SetActive(true);
                aimLine.UpdateAimLine();
            }
        }
	}

	void AimNearestTarget ()
	{
		if (playerActionController.equippedWeapon.nearestTarget != null)
		{
			// The look direction is flattened so the character only turns around the vertical
			// axis.
			Vector3 lookDir = playerActionController.equippedWeapon.nearestTarget.position - playerCharacterController.transform.position;
			lookDir.y = 0;
			playerCharacterController.LookAtDirection(lookDir);
		}
	}

	public override void OnActionButtonPressed ()
	{
		if (!canShoot)
			return;

		if (fireWhenGroundedOnly && !playerCharacterController.isGrounded)
		{
			Cancel();
			return;
		}
		if (playerActionController.HasInteraction())
		{
			Cancel();
			return;
		}

		// Comparing with the previous frame's value makes the block below run once, on the frame
		// the hold first passes the threshold.
		bool lastTimeStartAiming = startAiming;
		startAiming = Time.realtimeSinceStartup - buttonDownTime > buttonHoldDownDurationToStartAiming;
		if (startAiming)
		{
            playerCharacterController.canMove = false;
            playerCharacterController.faceRotationSpeed = playerFaceRotationSpeedWhileAiming;
            Singleton<MainCameraController>.instance.targetOffset = Vector3.Lerp(Singleton<MainCameraController>.instance.targetOffset, Vector3.forward * cameraLookForwardDistance, cameraLookAheadSpeed * Time.unscaledDeltaTime);
            if (!lastTimeStartAiming)
            {
                // Aim nearest target once
                AimNearestTarget();
                // Enable charge effect once
                if (!chargeEffect.activeSelf)
                    chargeEffect.SetActive(true);
                // Enable aim line once
                if (!aimLine.gameObject.activeSelf)
                    aimLine.gameObject.SetActive(true);
            }
		}
        // The aim line is refreshed on every held frame, including before aiming starts.
        aimLine.UpdateAimLine();
    }

    public override void OnActionButtonUp ()
    {
        if (canShoot)
        {
            FireProjectile();
            playerAnimatorController.ChargeProjectileAttack_Unleash();
        }
        Cancel();
    }

	protected virtual Projectile FireProjectile ()
	{
        lastFiringTime = Time.time;
        var levelStats = LevelStatsUtility.GetCurrentStats(statsList, level);
        var prefab = levelStats.projectilePrefab;
        ownerEntity.energy -= levelStats.energyCost;
        var obj = ObjectPool.Spawn(prefab, firingPoint.position);
		Vector3 velocity = Vector3.zero;
		// A release before aiming starts can go toward the nearest target when that option is on;
		// otherwise the shot follows the gadget's forward direction. In both cases the speed comes
		// from the spawned projectile's own velocity, so a velocity of length 10 stays 10 and only
		// its direction changes.
		if (!startAiming && fireAtNearestTargetWhenNotAiming && playerActionController.equippedWeapon.nearestTarget != null)
		{
			// This direction is not flattened, so a target above or below the player gives the
			// shot a vertical component.
			velocity = (playerActionController.equippedWeapon.nearestTarget.position - playerCharacterController.transform.position).normalized * obj.velocity.magnitude;
		}
		else
		{
			velocity = transform.forward * obj.velocity.magnitude;
		}
		obj.velocity = velocity;
		obj.transform.rotation = Quaternion.LookRotation(obj.velocity);
		obj.ownerEntity = ownerEntity;

        if (fireEffectPrefab != null)
            ObjectPool.Spawn(fireEffectPrefab, firingPoint.position + firingPoint.rotation * firingEffectOffset, Quaternion.identity);
        return obj;
	}

	public override void Cancel ()
    {
        // Does nothing unless a shot is in progress, so the charge animation is not cancelled
        // twice.
        if (!canShoot)
            return;

        canShoot = false;
		startAiming = false;
		chargeEffect.SetActive(false);
		aimLine.gameObject.SetActive(false);
		playerAnimatorController.ChargeProjectileAttack_Cancel();
		playerCharacterController.canMove = true;
        if (originalPlayerFaceRotationSpeed != null)
        {
            playerCharacterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
            originalPlayerFaceRotationSpeed = null;
        }
        if (Singleton<MainCameraController>.instance != null)
            Singleton<MainCameraController>.instance.targetOffset = Singleton<MainCameraController>.instance.defaultTargetOffset;
    }
}
