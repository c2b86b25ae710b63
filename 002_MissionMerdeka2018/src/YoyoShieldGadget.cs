/*
 * Runs an energy-powered yoyo shield. Holding the action button shows the shield once the player
 * has at least minActivationEnergy. Each held frame then eases the shield toward a point ahead of
 * the gadget, aimed at the lock-on target when there is one. While the shield is shown, Update
 * drains energy and hides the shield at zero, and releasing the button hides it too. Every hit
 * reported by the Shield component increments a block statistic and broadcasts a message.
 */
using UnityEngine;

public class YoyoShieldGadget : Gadget
{
    public PlayerEntity playerEntity;
    public Shield yoyoShield;
    /// <summary>
    /// Needed only to start the shield; keeping it up just needs energy above zero.
    /// </summary>
    public float minActivationEnergy = 2.0f;
    /// <summary>
    /// Offset in the aim frame; the default puts the shield 0.85 ahead along the aim direction.
    /// </summary>
    public Vector3 relativeShieldPositionOffset = new Vector3(0.0f, 0.0f, 0.85f);
    public float aimSpeed = 20.0f;

    public YoyoShieldGadgetLevelStats[] statsList;

    private bool isActivated;

    private void Start()
    {
        // Paired with the removal in OnDestroy.
        yoyoShield.HitEntityEvent += OnShieldHitEntity;
    }

    private void OnDestroy()
    {
        if (yoyoShield != null)
        {
            yoyoShield.HitEntityEvent -= OnShieldHitEntity;
        }
    }

    public override void Initialize(GameObject player)
    {
        base.Initialize(player);
        playerEntity = player.GetComponent<PlayerEntity>();
    }

    private void Update()
    {
        if (isActivated)
        {
            // Continuously consume energy while being activated
            YoyoShieldGadgetLevelStats currentStats = LevelStatsUtility.GetCurrentStats<YoyoShieldGadgetLevelStats>(statsList, level);
            // Unscaled time keeps the drain at real-time speed regardless of time scale; a rate of
            // 1 at 0.016 per frame drains 0.016 per frame.
            playerEntity.energy -= currentStats.energyConsumptionRate * Time.unscaledDeltaTime;

            // Energy can end slightly below zero, since the drain is applied before this check.
            if (playerEntity.energy <= 0)
            {
                Cancel();
            }
        }
    }

    public override void OnActionButtonDown()
	{
        // Only shows the indicator; activation itself happens in OnActionButtonPressed.
        if (isActivated == false && playerEntity.energy < minActivationEnergy)
        {
            Singleton<PlayerPanelController>.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(playerEntity);
            return;
        }

    }

    public override void OnActionButtonPressed()
    {
        if (isActivated == false)
        {
            // Not activated yet
            if (playerEntity.energy < minActivationEnergy)
            {
                // Returns silently; the indicator is shown only on button down.
                return;
            }

            ToggleActive(true);
        }
        else
        {
            // Already Activated, aim following after finger
            UpdateShieldPosition(aimSpeed * Time.unscaledDeltaTime);
        }
    }

    public override void OnActionButtonUp()
	{
        Cancel();
	}

	public override void Cancel()
	{
        if (isActivated)
        {
		    ToggleActive(false);
        }
	}

    public void ToggleActive(bool isActivated)
    {
        this.isActivated = isActivated;
        yoyoShield.gameObject.SetActive(isActivated);
        if (isActivated)
        {
            // A t of 1 places the shield at its target instantly on activation.
            UpdateShieldPosition(1f);
        }
    }

    private void UpdateShieldPosition(float t)
    {
        Vector3 forward = new Vector3();
        if (playerEntity.playerActionController.lockOnController.currentTarget != null)
        {
            forward = playerEntity.playerActionController.lockOnController.currentTarget.position - transform.position;
        }
        else
        {
            forward = transform.forward;
        }

        // Maps world forward onto the aim direction, so the offset is carried into the aim frame.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, forward);
        Vector3 targetSheildPosition = transform.position + rotation * relativeShieldPositionOffset;

        yoyoShield.transform.position = Vector3.Lerp(yoyoShield.transform.position, targetSheildPosition, t);
        yoyoShield.transform.rotation = Quaternion.Lerp(yoyoShield.transform.rotation, Quaternion.LookRotation(forward), t);
    }

    // Event listeners
    private void OnShieldHitEntity(Entity entity)
    {
        GameDataManager.gameData.gameStatistics.blockCount_YoyoShield++;
        Messenger.Broadcast("BlockWithYoyoShield");
    }
}
