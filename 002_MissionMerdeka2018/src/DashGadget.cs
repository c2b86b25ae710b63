/*
 * A dash gadget shared by several subclasses. Initialize copies the level's dash duration onto the
 * player's controller and the level's damage onto the damage trigger. OnActionButtonDown pays
 * energy and starts the dash, and Update or Cancel turns the effects and the trigger off once the
 * dash stops. OnDashStarted is the hook subclasses override to record statistics before the
 * UseGadget message is broadcast.
 */
using UnityEngine;

public class DashGadget : Gadget
{
    public PlayerEntity ownerEntity;
    public EntityCharacterController playerCharacterController;
    public bool dealDamage;
    public DamageTrigger damageTrigger;
    public ParticleSystem dashEffect;
    public ParticleSystem landDustEffect;
    public Transform dashBlastEffectPrefab;
    public Vector3 dashBlastEffectOffset;
    public AudioClip dashSound;
    public DashGadgetLevelStats[] statsList;

    /// <summary>
    /// Records whether ToggleDashEffect last turned effects on, so Update stops them only once
    /// after a dash ends.
    /// </summary>
    bool isPlayingDashEffect;

    public override void Initialize(GameObject player)
    {
        base.Initialize(player);
        ownerEntity = player.GetComponent<PlayerEntity>();
        playerCharacterController = player.GetComponent<EntityCharacterController>();

        DashGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<DashGadgetLevelStats>(statsList, level);
        playerCharacterController.dashDuration = stats.dashDuration;

        if(dealDamage)
        {
            // Clearing the list before adding the owner's tag leaves exactly one entry, even after
            // repeated Initialize calls.
            damageTrigger.ignoreEntityTags.Clear();
            damageTrigger.ignoreEntityTags.Add(ownerEntity.entityTag);
            damageTrigger.ownerEntity = ownerEntity;
            // Damage scales with the owner's attack multiplier and is rounded: dashDamage 10 with
            // a multiplier of 1.26 gives 12.6, stored as 13.
            damageTrigger.damage = Mathf.RoundToInt(stats.dashDamage * ownerEntity.attackMultiplier);
        }
    }

    void Update()
    {
        // Catches dashes that end on the controller's side, such as by running out their duration,
        // and turns off the effects and the trigger.
        if(playerCharacterController.isDashing == false)
        {
            if(isPlayingDashEffect)
            {
                ToggleDashEffect(false);
            }

            if (dealDamage)
            {
                ToggleDamageTrigger(false);
            }
        }
    }

    public override void OnActionButtonDown()
    {
        // Dashing is refused while the controller forbids movement, for example while
        // CurveBulletGadget holds the player still.
        if (!playerCharacterController.canMove)
        {
            return;
        }

        DashGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<DashGadgetLevelStats>(statsList, level);
        if (ownerEntity.energy < stats.energyCost)
        {
            PlayerPanelController.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(ownerEntity);
        }
        else
        {
            playerCharacterController.StartDash();
            // Energy is charged only if StartDash actually put the controller into a dash, so a
            // refused dash costs nothing.
            if (playerCharacterController.isDashing)
            {
                ownerEntity.energy -= stats.energyCost;

                ToggleDashEffect(true);

                if (dashBlastEffectPrefab != null)
                {
                    var blastEffect = ObjectPool.Spawn(dashBlastEffectPrefab);
                    blastEffect.position = transform.position + transform.rotation * dashBlastEffectOffset;
                    blastEffect.rotation = transform.rotation;
                }

                AudioManager.PlaySoundOneShot(dashSound);

                if (dealDamage)
                {
                    ToggleDamageTrigger(true);
                }

                OnDashStarted();
            }
        }
    }

    protected virtual void OnDashStarted()
    {
        Messenger.Broadcast("UseGadget", gadgetId);
    }

    public override void OnActionButtonPressed()
    {

    }

    public override void OnActionButtonUp()
    {
        // Releasing the button ends the dash early.
        Cancel();
    }

    public override void Cancel()
    {
        playerCharacterController.EndDash();
        ToggleDashEffect(false);

        if (dealDamage)
        {
            ToggleDamageTrigger(false);
        }
    }

    protected void ToggleDashEffect(bool active)
    {
        isPlayingDashEffect = active;
        if (dashEffect != null)
        {
            if (active)
            {
                dashEffect.Play();
            }
            else
            {
                dashEffect.Stop();
            }
        }

        if (landDustEffect != null)
        {
            if (active)
            {
                // Dust plays only if the owner is on the ground when the dash starts.
                if (ownerEntity.isGrounded)
                {
                    landDustEffect.Play();
                }
            }
            else
            {
                landDustEffect.Stop();
            }
        }
    }

    public void ToggleDamageTrigger(bool active)
    {
        // SetActive is called only when the state changes, since Update asks to disable the
        // trigger on every frame outside a dash.
        if (damageTrigger.gameObject.activeInHierarchy != active)
        {
            damageTrigger.gameObject.SetActive(active);
        }
    }
}
