/*
 * Lets a player analyse a nearby disguisable object by holding the action button, then swaps the
 * player for a disguise entity of that object. Update chooses the lock-on target every frame: the
 * nearest detected one when idle, and the selected one during analysis. A press on that target
 * starts analysis, each held frame advances progress by the level's speed, and reaching 1
 * activates the camouflage. The isAnalyzing and analyzationProgress setters drive the effects, arc
 * line, panel and meter, and Cancel resets them and restores movement and rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class CamouflageSuitGadget : Gadget
{
    public PlayerEntity ownerEntity;
	public PlayerActionController playerActionController;
	public PlayerCharacterController playerCharacterController;
    public PlayerAnimatorController_Lanbetec playerAnimatorController;
    public LockOnController lockOnController;
    public DisguisableEntityDataSet disguisableEntityDataSet;
    public DisguisableTargetDetector targetDetector;
    public ParticleSystem analyzationEffect;
    public Transform analyzationActivatedEffectPrefab;
    public Transform analyzationCompletedEffectPrefab;
    public ParticleAttractor dataStreamAttractorPrefab;
    public TrajectoryArcLineController arcLineController;
    public GameObject uiPanel;
    public UnityEngine.UI.Image analyzationProgressMeter;
    public CamouflageSuitGadgetLevelStats[] statsList;
    private float _analyzationProgress;
    private bool _isAnalyzing;
    private Transform lockOnTarget;
    private DisguisableObject selectedTarget;
    private ParticleAttractor dataStreamAttractor;
    /// <summary>
    /// Holds one disguise entity per entity prefab; it is created on first use and reused on later
    /// disguises instead of being instantiated again.
    /// </summary>
    private Dictionary<PlayerEntity, PlayerEntity> disguiseEntitiesLookup = new Dictionary<PlayerEntity, PlayerEntity>();

    public float analyzationProgress
    {
        get { return _analyzationProgress; }
        private set
        {
            // Clamped to 0–1, so an overshoot stops at 1 and the meter never shows more than full.
            _analyzationProgress = Mathf.Clamp01(value);
            if (analyzationProgressMeter != null)
                analyzationProgressMeter.fillAmount = _analyzationProgress;
        }
    }
    public bool isAnalyzing
    {
        get { return _isAnalyzing; }
        private set
        {
            // Setting this also starts or stops the effects and arc line, which read
            // selectedTarget, so the target must be chosen before this is set to true.
            _isAnalyzing = value;
            ToggleAnalyzationEffect(_isAnalyzing);

            if (uiPanel != null)
                uiPanel.SetActive(_isAnalyzing);
        }
    }

    private void Update ()
    {
        // While the owner's action controller is disabled, only the lock-on display is cleared and
        // target selection is skipped.
        if (!ownerEntity.playerActionController.enabled)
        {
            if (lockOnController.currentTarget != null)
                lockOnController.SetTarget(null);
            return;
        }

        if (isAnalyzing)
        {
            // During analysis the lock-on stays on the selected object and is dropped if that
            // object is deactivated. The detector is consulted only when idle.
            if (selectedTarget != null && selectedTarget.gameObject.activeInHierarchy)
            {
                lockOnTarget = selectedTarget.transform;
            }
            else
            {
                lockOnTarget = null;
            }
        }
        else
        {
            lockOnTarget = targetDetector.FindNearestTarget();
        }

        lockOnController.SetTarget(lockOnTarget);
    }

    protected void OnDisable ()
    {
        if (lockOnController != null)
            lockOnController.SetTarget(null);
    }

    public override void Initialize (GameObject player)
    {
		base.Initialize(player);

		ownerEntity = player.GetComponent<PlayerEntity>();
		playerActionController = player.GetComponent<PlayerActionController>();
        playerCharacterController = player.GetComponent<PlayerCharacterController>();
        playerAnimatorController = playerCharacterController.playerAnimatorController as PlayerAnimatorController_Lanbetec;
        targetDetector.ownerEntity = ownerEntity;
    }
    
    public override void OnActionButtonDown ()
    {
        // Analysis needs a locked-on target from Update, no current interaction and a grounded
        // character.
        if (lockOnTarget == null)
            return;

        // Has any interaction?
		if (playerActionController.HasInteraction())
			return;
            
        // Grounded?
        if (!playerCharacterController.isGrounded)
            return;

        StartAnalyzation(lockOnTarget);
    }

    public override void OnActionButtonPressed ()
    {
        if (!isAnalyzing)
            return;

        if (selectedTarget == null || !selectedTarget.gameObject.activeInHierarchy)
        {
            Cancel();
            return;
        }

        var levelStats = LevelStatsUtility.GetCurrentStats(statsList, level);
        // Progress grows by speed per second, so with an analyzationSpeed of 0.5 the button must
        // be held for about 2 seconds.
        analyzationProgress += levelStats.analyzationSpeed * Time.deltaTime;
        if (analyzationProgress >= 1)
        {
            OnAnalyzationCompleted();
            // Cancel after completion resets progress, drops the target, and frees movement and
            // rotation.
            Cancel();
        }
    }

    public override void OnActionButtonUp ()
    {
        Cancel();
    }

    public override void Cancel ()
    {
        // Only acts during analysis, so later calls, such as the release after completion, do
        // nothing.
        if (isAnalyzing)
        {
            // The target is cleared before isAnalyzing becomes false; the off branch of the effect
            // toggles does not need it.
            selectedTarget = null;
            analyzationProgress = 0;
            isAnalyzing = false;
            playerCharacterController.canMove = true;
            playerCharacterController.canRotate = true;
            playerAnimatorController.CancelAnalyze();
        }
    }

    void ToggleAnalyzationEffect (bool active)
    {
        if (active)
        {
            if (analyzationEffect != null)
                analyzationEffect.Play();
            if (dataStreamAttractor == null && dataStreamAttractorPrefab != null)
                dataStreamAttractor = ObjectPool.Spawn(dataStreamAttractorPrefab);
            // The attractor is parented to the analysed object at zero local offset and is given
            // this gadget as its target.
            if (dataStreamAttractor != null && selectedTarget != null && selectedTarget.gameObject.activeInHierarchy)
            {
                dataStreamAttractor.transform.SetParent(selectedTarget.transform);
                dataStreamAttractor.transform.localPosition = Vector3.zero;
                dataStreamAttractor.transform.localRotation = Quaternion.identity;
                dataStreamAttractor.target = transform;
            }
        }
        else
        {
            if (analyzationEffect != null)
                analyzationEffect.Stop();
            // The recycled attractor is released, so the next activation spawns a new one.
            if (dataStreamAttractor != null)
            {
                ObjectPool.Recycle(dataStreamAttractor.gameObject);
                dataStreamAttractor = null;
            }
        }

        ToggleArcLine(active);
    }

    void ToggleArcLine (bool active)
    {
        if (arcLineController != null)
        {
            // The arc runs from this gadget to the analysed object. Update is called right away so
            // the arc is placed from the new endpoints as soon as it is shown.
            if (active && selectedTarget != null && selectedTarget.gameObject.activeInHierarchy)
            {
                arcLineController.gameObject.SetActive(true);
                arcLineController.startPoint = transform;
                arcLineController.endPoint = selectedTarget.transform;
                arcLineController.Update();
            }
            else
            {
                arcLineController.gameObject.SetActive(false);
            }
        }
    }

    void ActivateCamouflage ()
    {
        // The target can be lost between frames. Nothing happens if it is gone or if its id has no
        // entry in the data set.
        if (selectedTarget == null || !selectedTarget.gameObject.activeInHierarchy)
            return;
        var targetInfo = disguisableEntityDataSet.GetEntityInfo(selectedTarget.id);
        if (targetInfo == null)
            return;
        PlayerEntity entity = null;
        // A missing key leaves entity null, which sends the first disguise for a prefab to
        // instantiation.
        disguiseEntitiesLookup.TryGetValue(targetInfo.entityPrefab, out entity);
        if (entity == null)
        {
            entity = GameObject.Instantiate(targetInfo.entityPrefab);
            disguiseEntitiesLookup.Add(targetInfo.entityPrefab, entity);
        }
        var targetIdentity = entity.GetComponent<DisguiseIdentity>();
        if (targetIdentity != null)
            targetIdentity.originalPlayerEntity = ownerEntity;
        // The owner is swapped for the disguise entity, then the usage count is raised and a
        // UseGadget message carries this gadget's id.
        Singleton<PlayerCharactersManager>.instance.SwapEntity(ownerEntity, entity, true);
        GameDataManager.gameData.gameStatistics.usageCount_CamouflageSuit++;
        Messenger.Broadcast<GadgetId>("UseGadget", GadgetId.CamouflageSuit);
    }

    void StartAnalyzation (Transform target)
    {
        if (target == null)
            return;
        // selectedTarget is overwritten even when the component is missing. In that case it
        // becomes null and analysis does not start.
        selectedTarget = target.GetComponent<DisguisableObject>();
        if (selectedTarget == null)
            return;
        isAnalyzing = true;
        analyzationProgress = 0;
        playerCharacterController.canMove = false;
        playerCharacterController.canRotate = false;
        if (analyzationActivatedEffectPrefab != null)
            ObjectPool.Spawn(analyzationActivatedEffectPrefab, transform.position);
        playerAnimatorController.StartAnalyze();
    }

    void OnAnalyzationCompleted ()
    {
        if (analyzationCompletedEffectPrefab != null)
            ObjectPool.Spawn(analyzationCompletedEffectPrefab, transform.position);
        ActivateCamouflage();
    }
}
