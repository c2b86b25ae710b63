/*
 * Configures the leader mercenary: melee and crossbow weapons, attack and shooting ranges, and a
 * state machine that starts in standby and includes the leader's own attack, decision, shoot and
 * seek states. Start copies the weapon objects and the crossbow firing point from the bound model
 * and hides the ranged weapon. The shoot and attack helpers cast the animation controller to the
 * leader type; when it is a different controller, they do nothing or report false.
 */
using UnityEngine;

public class EnemyCodeMercenary_Leader : EnemyCodeMercenary
{
    public EntityModelBinder modelBinder;
    public WeaponMelee_CodeMercenaryLeader weapon;
    public ProjectileWeapon projectileWeapon;

    /// <summary>
    /// Melee distance, which the seek and attack states compare in squared form against the
    /// horizontal distance.
    /// </summary>
    public float attackRange = 3.0f;

    /// <summary>
    /// Distances for the crossbow; GetShootingRange turns this range into a single float through
    /// FloatRange's explicit conversion.
    /// </summary>
    public FloatRange shootRange = new FloatRange(5.0f, 7.0f);
    public FloatRange extraShootRange = new FloatRange(5.0f, 7.0f);
    public float startShootDelay = 2.0f;
    public float firingInterval = 1.0f;
    public float firingCoolDownDuration = 1.0f;
    public float firingDuration = 2.0f;

    // Reference from model.
    public GameObject rangeWeapon
    {
        get;
        set;
    }
    public GameObject meleeWeapon
    {
        get;
        set;
    }

    public bool isWithinMeleeRange
    {
        get;
        set;
    }

    protected override void Start()
    {
        base.Start();

        // Event registration.
        if (modelBinder != null)
        {
            modelBinder.EntityModelSetEvent += OnEntityModelSet;
            OnEntityModelSet(modelBinder.selectedEntityModel);

            // Only the ranged object is hidden; the melee object keeps its state until a state
            // calls ActivateMeleeWeapon.
            ActivateRangeWeapon(false);
        }
    }

    protected override void InitializeStateMachine()
    {
        // The standby state passed here is the initial state, and the registered states include
        // the leader's own attack, decision, shoot and seek classes.
        stateMachine = new Prime31.StateKit.SKStateMachine<EnemyCodeMercenary>(this, new EnemyCodeMercenaryState_Standby());
        stateMachine.addState(new EnemyCodeMercenaryState_Idle());
        stateMachine.addState(new EnemyCodeMercenaryState_Patrol());
        stateMachine.addState(new EnemyCodeMercenaryState_Alert());
        stateMachine.addState(new EnemyCodeMercenaryState_Inspect());
        stateMachine.addState(new EnemyCodeMercenaryState_Evade());
        stateMachine.addState(new EnemyCodeMercenaryState_Leader_Attack());
        stateMachine.addState(new EnemyCodeMercenaryState_Leader_AttackDecision());
        stateMachine.addState(new EnemyCodeMercenaryState_Leader_Shoot());
        stateMachine.addState(new EnemyCodeMercenaryState_Leader_Seek());
        stateMachine.onStateChanged += OnStateChanged;
    }

    public override float GetAttackRange()
    {
        return attackRange;
    }
    public override float GetShootingRange()
    {
        return (float)shootRange;
    }

    public bool IsAttacking()
    {
        // Reports false rather than throwing when the controller is not the leader's.
        AnimatorController_CodeMercenary_Leader animatorController = animationController as AnimatorController_CodeMercenary_Leader;
        if(animatorController != null)
        {
            return animatorController.isAttacking;
        }

        return false;
    }
    public void StartShoot()
    {
        AnimatorController_CodeMercenary_Leader animatorController = animationController as AnimatorController_CodeMercenary_Leader;
        if (animatorController != null)
        {
            animatorController.Crossbow_StartFiring();
        }
    }
    public void EndShoot()
    {
        AnimatorController_CodeMercenary_Leader animatorController = animationController as AnimatorController_CodeMercenary_Leader;
        if (animatorController != null)
        {
            animatorController.Crossbow_EndFiring();
        }
    }
    public bool IsShooting()
    {
        AnimatorController_CodeMercenary_Leader animatorController = animationController as AnimatorController_CodeMercenary_Leader;
        if (animatorController != null)
        {
            return animatorController.IsCrossbowFiring();
        }

        return false;
    }

    // Event.
    private void OnEntityModelSet(EntityModel model)
    {
        if (model == null)
        {
            return;
        }

        // A model of another type leaves the weapon references unchanged.
        CodeMercenaryModel_Leader codeMercenaryModel = model as CodeMercenaryModel_Leader;
        if(codeMercenaryModel == null)
        {
            return;
        }

        // Get references from model.
        meleeWeapon = codeMercenaryModel.meleeWeapon;
        rangeWeapon = codeMercenaryModel.rangeWeapon;

        // projectileWeapon is used without a check, so it must be assigned whenever a leader model
        // is set.
        projectileWeapon.firingPoint = codeMercenaryModel.crossbowFiringPoint;
    }

    public void ActivateMeleeWeapon(bool active)
    {
        if (meleeWeapon != null)
        {
            // Does nothing until a model has supplied the object.
            meleeWeapon.SetActive(active);
        }
    }
    public void ActivateRangeWeapon(bool active)
    {
        if (rangeWeapon != null)
        {
            rangeWeapon.SetActive(active);
        }
    }
}
