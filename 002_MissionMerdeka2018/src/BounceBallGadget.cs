/*
 * Aims and throws a bouncing ball. A press checks energy, grounding and interactions; holding past
 * a short delay shows a predicted bounce path and leans the camera forward; releasing spawns the
 * ball from the pool and takes its energy cost. canShoot carries the state across the three button
 * callbacks and Cancel, which ends every path and restores movement, face rotation speed and
 * camera offset. The predicted path is built by recursive raycasts that reflect off surfaces in
 * the horizontal plane.
 */
using UnityEngine;
using System.Collections.Generic;

public class BounceBallGadget : Gadget
{
	public PlayerEntity ownerEntity;
	public PlayerCharacterController playerCharacterController;
	public PlayerActionController playerActionController;
    public PlayerAnimatorController_Ali playerAnimatorController;
	public TrajectoryLine trajectoryLine;
	public Transform firingPoint;
	public GameObject chargeEffect;
    public Transform fireEffectPrefab;
    public Vector3 firingEffectOffset;
    public BounceBallGadgetLevelStats[] statsList;
    public float raycastDistance = 100;
    public float buttonHoldDownDurationToStartAiming = 0.2f;
    public float playerFaceRotationSpeedWhileAiming = 1;
    public float cameraLookForwardDistance = 3;
    public float cameraLookAheadSpeed = 10;
    private List<Vector3> linePoints = new List<Vector3>();
    private bool canShoot;
    private float buttonDownTime;
    /// <summary>
    /// Face rotation speed from before aiming, or null when there is nothing to restore, so Cancel
    /// puts it back at most once.
    /// </summary>
    private float? originalPlayerFaceRotationSpeed;

    public override void Initialize (GameObject player)
    {
		base.Initialize(player);

		ownerEntity = player.GetComponent<PlayerEntity>();
		playerCharacterController = player.GetComponent<PlayerCharacterController>();
		playerActionController = player.GetComponent<PlayerActionController>();
        playerAnimatorController = playerCharacterController.playerAnimatorController as PlayerAnimatorController_Ali;
	}

    public override void OnActionButtonDown ()
    {
        // canShoot already being set means a throw is in progress, so a second press does nothing.
        if (canShoot)
            return;

        // The level stats pick the ball prefab. Its energyCost is only checked here and is taken
        // on release.
        var levelStats = LevelStatsUtility.GetCurrentStats(statsList, level);
        var prefab = levelStats.bounceBallPrefab;

        canShoot = true;
		// Minimum energy?
		if (ownerEntity.energy < prefab.energyCost)
		{
			canShoot = false;
			Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(ownerEntity);
		}
		// Grounded?
		else if (!playerCharacterController.isGrounded)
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
            originalPlayerFaceRotationSpeed = playerCharacterController.faceRotationSpeed;
        }
    }

    public override void OnActionButtonPressed ()
    {
        if (!canShoot)
            return;

        if (!playerCharacterController.isGrounded)
        {
			Cancel();
            return;
        }
        if (playerActionController.HasInteraction())
        {
            Cancel();
            return;
        }
        // Aiming starts only after the button is held longer than the threshold, measured in real
        // time. With 0.2, a tap released sooner still throws the ball on release, but it never
        // shows the trajectory or locks movement.
        if (Time.realtimeSinceStartup - buttonDownTime > buttonHoldDownDurationToStartAiming)
        {
            trajectoryLine.gameObject.SetActive(true);
			chargeEffect.SetActive(true);
			playerCharacterController.canMove = false;
            playerCharacterController.faceRotationSpeed = playerFaceRotationSpeedWhileAiming;
            // Eases the camera offset each frame toward a point ahead. With a look-ahead speed of
            // 10 and a 0.016 s frame, it covers 16% of the remaining gap.
            Singleton<MainCameraController>.instance.targetOffset = Vector3.Lerp(Singleton<MainCameraController>.instance.targetOffset, Vector3.forward * cameraLookForwardDistance, cameraLookAheadSpeed * Time.unscaledDeltaTime);
            UpdateTrajectoryLine();
        }
    }

    public override void OnActionButtonUp ()
    {
        if (canShoot) // Shoot (Spawn projectile)
        {
            var levelStats = LevelStatsUtility.GetCurrentStats(statsList, level);
            var prefab = levelStats.bounceBallPrefab;
            ownerEntity.energy -= prefab.energyCost;
            var obj = ObjectPool.Spawn(prefab, firingPoint.position);
            obj.Initialize();
            obj.SetMovementDirection(transform.forward);
            obj.ownerEntity = ownerEntity;

            if (fireEffectPrefab != null)
                ObjectPool.Spawn(fireEffectPrefab, firingPoint.position + firingPoint.rotation * firingEffectOffset, Quaternion.identity);
            playerAnimatorController.ThrowYoyo();
        }
        // Runs after both a throw and a refused press; Cancel returns at once when canShoot is
        // false.
        Cancel();
    }

    public override void Cancel ()
    {
        if (!canShoot)
            return;

        if (trajectoryLine != null)
            trajectoryLine.gameObject.SetActive(false);
        chargeEffect.SetActive(false);
        canShoot = false;
        playerCharacterController.canMove = true;
        if (originalPlayerFaceRotationSpeed != null)
        {
            playerCharacterController.faceRotationSpeed = originalPlayerFaceRotationSpeed.Value;
            originalPlayerFaceRotationSpeed = null;
        }
        if (Singleton<MainCameraController>.instance != null)
            Singleton<MainCameraController>.instance.targetOffset = Vector3.zero;
    }

    void UpdateTrajectoryLine ()
    {
        // The list is reused every frame: it is cleared, seeded with the firing point, then filled
        // by the recursive raycast before being handed to the line.
        linePoints.Clear();
        linePoints.Add(firingPoint.position);
        Vector3 origin = firingPoint.position;
        RaycastLine(0, origin, transform.forward);
        trajectoryLine.SetPoints(linePoints);
    }

    /// <summary>
    /// Each call adds one point: the hit point when something in the bounce layers is hit,
    /// otherwise the far end of a ray of raycastDistance. Recursion stops once bounceCount exceeds
    /// maxBounceCount, so with maxBounceCount 2, up to three hit points follow the start point.
    /// </summary>
    void RaycastLine (int bounceCount, Vector3 origin, Vector3 direction)
    {
        var levelStats = LevelStatsUtility.GetCurrentStats(statsList, level);
        var prefab = levelStats.bounceBallPrefab;
        if (bounceCount > prefab.maxBounceCount)
        {
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit, raycastDistance, prefab.bounceObjectLayers, QueryTriggerInteraction.Ignore))
        {
            linePoints.Add(hit.point);
            Vector3 normal = hit.normal;
            // Dropping the normal's vertical part keeps reflections horizontal. A flat floor
            // normal becomes zero, and reflecting over a zero normal leaves the direction
            // unchanged.
            normal.y = 0;
            normal.Normalize();
            Vector3 reflectDirection = Vector3.Reflect(direction, normal);
            RaycastLine(bounceCount + 1, hit.point, reflectDirection);
        }
        else
        {
            linePoints.Add(origin + direction.normalized * raycastDistance);
        }
    }
}
