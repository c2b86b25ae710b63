/*
 * A toggled shield. The first press, given at least minActivationEnergy, turns on the barrier
 * object and makes the player invulnerable. The next press, or running out of energy, turns both
 * off. While the shield is on, Update drains energy at the level's rate. Barrier hits are counted
 * in the statistics and broadcast, and the two shield placeholders follow anchor points on the
 * current player model.
 */
using UnityEngine;

public class ForceBarrierGadget : Gadget
{
    public PlayerEntity playerEntity;
    public Barrier barrier;
    public FollowTransform shieldPlaceholder_L;
    public FollowTransform shieldPlaceholder_R;
    public float minActivationEnergy = 2;

    public LayerMask invulnerableObjectLayers;

    public ForceBarrierGadgetLevelStats[] statsList;

    bool isActivated;

    private void Start()
    {
        // The barrier carries the player's tag, which lets FlyingShield pass through its owner's
        // own barrier.
        barrier.entityTag = playerEntity.entityTag;
        barrier.HitEntityEvent += OnBarrierHitEntity;
        playerEntity.playerCostumeController.PlayerModelSetEvent += OnPlayerModelSet;
        // Called directly so the placeholders get their targets from the current model before any
        // PlayerModelSetEvent fires.
        OnPlayerModelSet(playerEntity.playerCostumeController.selectedPlayerModel);
    }

    void OnDestroy()
    {
        if(barrier != null)
        {
            barrier.HitEntityEvent -= OnBarrierHitEntity;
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
            ForceBarrierGadgetLevelStats stats = LevelStatsUtility.GetCurrentStats<ForceBarrierGadgetLevelStats>(statsList, level);
            // The drain uses scaled time, so it stops when Time.timeScale is zero; at rate 4, half
            // a second costs 2 energy.
            playerEntity.energy -= stats.energyConsumptionRate * Time.deltaTime;
            if(playerEntity.energy <= 0)
            {
                Cancel();
            }
        }
    }

    public override void OnActionButtonDown()
    {
        if (isActivated == false)
        {
            if (playerEntity.energy < minActivationEnergy)
            {
                PlayerPanelController.instance.DisplayEnergyInsufficientIndicatorForActivePlayer(playerEntity);
            }
            else
            {
                ToggleActive(true);
            }
        }
        else
        {
            ToggleActive(false);
        }
    }

    public override void OnActionButtonPressed()
    {

    }

    public override void OnActionButtonUp()
    {

    }

    public override void Cancel()
    {
        if(isActivated)
        {
            ToggleActive(false);
        }
    }

    public void ToggleActive(bool isActivated)
    {
        this.isActivated = isActivated;

        barrier.gameObject.SetActive(isActivated);
        playerEntity.invulnerable = isActivated;

        if (isActivated)
        {
            playerEntity.invulnerableObjectLayers = invulnerableObjectLayers;
        }
        else
        {
            // Zero is an empty mask, which clears every layer from invulnerability.
            playerEntity.invulnerableObjectLayers = 0; 
        }
    }
    
    private void OnBarrierHitEntity(Entity entity)
    {
        GameDataManager.gameData.gameStatistics.blockCount_PlasmaShield++;
        
        Messenger.Broadcast("BlockWithPlasmaShield");
    }

    private void OnPlayerModelSet(PlayerModel model)
    {
        if(model == null)
        {
            return;
        }

        // The model must be a PlayerModel_Bakar; any other type makes this cast throw.
        PlayerModel_Bakar playerModel = (PlayerModel_Bakar)model;
        shieldPlaceholder_L.target = playerModel.plasmaShieldPlaceholder_L;
        shieldPlaceholder_R.target = playerModel.plasmaShieldPlaceholder_R;
    }
}
