/*
 * Companion that follows its owner and switches its robot between a following state, a stationary
 * decoy and an attack state. SpawnCompanion must run first, because it caches the robot, attack
 * collider, collision detector and decoy barrier that the mode setters use. ActivatingDecoyMode
 * raises RODecoyStarted, retargets the companion and stops seeking. DeactivateDecoyMode restores
 * the original target, spawns an explosion, re-enables detection on the enemies the detector
 * gathered, and then runs the death handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ROCompanionBehaviour : NPCCompanionBehaviour_Seek
{
    public Entity ownerEntity;
    public RORobot robot;
    public ROCollisionDetection collisionDetector;
    public CapsuleCollider attackCollider;
    public Transform explosionPrefab;
    GameObject decoyBarrier;
    /// <summary>
    /// Holds the collision detector's own list while ReActivateEnemyTargetRange runs.
    /// </summary>
    List<GenericEnemy> enemiesDetected = new List<GenericEnemy>();
    /// <summary>
    /// Reach distance saved in Initialize, so the decoy's 0.1 can be undone.
    /// </summary>
    float originalReachTargetDistance;
    bool _isDecoyActive;
    bool _isAttacking;

    public static event Action RODecoyStarted;

    #region Overrides
    /// <summary>
    /// True shows the barrier, stops auto-destroy and attack, enables decoy mode, makes the attack
    /// collider solid and turns the detector on. False reverses each of these.
    /// </summary>
    public bool isDecoyActive
    {
        get
        {
            return _isDecoyActive;
        }
        set
        {
            _isDecoyActive = value;
            
            decoyBarrier.SetActive(_isDecoyActive);

            robot.autoDestroy  = !_isDecoyActive;
            robot.attackMode = !_isDecoyActive;
            robot.decoyMode = _isDecoyActive;
            attackCollider.isTrigger = !_isDecoyActive;
            EnableCollisionDetector(_isDecoyActive);
        }
    }

    /// <summary>
    /// Unlike isDecoyActive, this leaves the barrier, autoDestroy and the collision detector as
    /// they are.
    /// </summary>
    public bool isAttacking
    {
        get
        {
            return _isAttacking;
        }
        set
        {
            _isAttacking = value;

            attackCollider.isTrigger = _isAttacking;
            robot.attackMode = _isAttacking;
            robot.decoyMode = !_isAttacking;
        }
    }

    /// <summary>
    /// The death listener is added only when robot.originalOwnerEntity is still unset. A later
    /// Initialize with another owner updates ownerEntity but does not subscribe again.
    /// </summary>
    public override void Initialize(Entity ownerEntity)
    {
        base.Initialize(ownerEntity);
        if (ownerEntity != null)
        {
            robot.ownerEntity = ownerEntity;
            if (robot.originalOwnerEntity == null)
            {
                robot.originalOwnerEntity = ownerEntity;
                ownerEntity.OnEntityDeath.AddListener(OnCompanionDeathEvent);
            }
            originalReachTargetDistance = reachTargetDistance;
        }
    }
    /// <summary>
    /// True means normal companion duty: auto-destroy on, attack and decoy off, trigger collider,
    /// and the detector off. False sets the opposite flags. The detector is touched only if the
    /// robot was not already in decoy mode before this call.
    /// </summary>
    public void SwitchCompanionMode(bool isActive)
    {
        Activate();

        if (!robot.decoyMode)
            EnableCollisionDetector(!isActive);

        robot.autoDestroy = isActive;
        robot.attackMode = !isActive;
        attackCollider.isTrigger = isActive;
        robot.decoyMode = !isActive;

        reachTargetDistance = originalReachTargetDistance;
    }

    public void SwitchRobotDecoyMode()
    {
        isDecoyActive = true;
        shouldSeek = false;
        // The reach distance shrinks while decoying. SwitchCompanionMode puts the saved value
        // back.
        reachTargetDistance = 0.1f;
    }

    public void SwitchRobotAttackMode()
    {
        isAttacking = true;
        Deactivate();
    }

    private void EnableCollisionDetector(bool isActive)
    {
        if (collisionDetector != null)
            collisionDetector.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The event fires before the robot is set up. target must not be null, because its position is
    /// read.
    /// </summary>
    public void ActivatingDecoyMode(ROWeapon ownerWeapon, Transform target)
    {
        if (RODecoyStarted != null)
            RODecoyStarted();

        robot.Initialize(robot, ownerWeapon, target.position);
        ChangeTarget(target);
        SwitchRobotDecoyMode();
    }

    /// <summary>
    /// The explosion copies the barrier's position, rotation and scale before isDecoyActive = false
    /// hides the barrier.
    /// </summary>
    public void DeactivateDecoyMode()
    {
        ChangeTarget(originalTarget);
        ShowExplosionEffect(decoyBarrier.transform);
        isDecoyActive = false;
        shouldSeek = true;
        ReActivateEnemyTargetRange();
        OnCompanionDeathEvent();
    }

    public void ReActivateEnemyTargetRange()
    {
        // The detector's list is taken by reference, not copied, so the Clear below also empties
        // the detector's list.
        enemiesDetected = collisionDetector.enemiesDetected;
        if (enemiesDetected.Count > 0)
        {
            for (int i = 0; i < enemiesDetected.Count; i++)
            {
                if(enemiesDetected[i] != null)
                {
                    // Each surviving enemy may again switch to other targets, gets an interval of
                    // 0.1, and has its range trigger turned back on.
                    enemiesDetected[i].ignorePotentialTargetIfCurrentTargetExisted = false;
                    enemiesDetected[i].targetDetectionInterval = 0.1f;
                    if (enemiesDetected[i].targetDetectionRangeTrigger != null)
                        enemiesDetected[i].targetDetectionRangeTrigger.gameObject.SetActive(true);
                }
            }
            enemiesDetected.Clear();
        }
    }

    public override void SpawnCompanion()
    {
        base.SpawnCompanion();
        robot = companion.GetComponent<RORobot>();
        attackCollider = companion.GetComponent<CapsuleCollider>();
        collisionDetector = companion.transform.GetComponentInChildren<ROCollisionDetection>();
        // The detector starts off; the mode switches turn it on.
        collisionDetector.gameObject.SetActive(false);
        decoyBarrier = robot.decoyBarrier;
    }
    #endregion

    #region Newly Implemented
    private void ShowExplosionEffect(Transform explodePoint)
    {
        Transform p = ObjectPool.Spawn(explosionPrefab,
            explodePoint.position, explodePoint.rotation);
        p.localScale = explodePoint.localScale;
    }
    #endregion
}
