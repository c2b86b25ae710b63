/*
 * A trigger detector for a robot. When an enemy Entity enters, it records the enemy, forces the
 * enemy to target the robot, and marks the robot as in enemy range. The Entity is looked up on the
 * collider's parent when one exists, otherwise on the collider itself. Each detected enemy also
 * gets a coroutine that turns it toward the robot after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ROCollisionDetection : MonoBehaviour
{
    public RORobot robot;
    /// <summary>
    /// An enemy is appended on each trigger entry, so the same enemy entering twice is listed
    /// twice; entries are not removed here.
    /// </summary>
    public List<GenericEnemy> enemiesDetected;
    
    void OnTriggerEnter(Collider otherCollider)
    {
        Entity entity;
        // When a parent exists, only the parent is searched, not the collider's own object.
        if (otherCollider.transform.parent)
        {
            entity = otherCollider.transform.parent.GetComponent<Entity>();
        }
        else
        {
            entity = otherCollider.GetComponent<Entity>();
        }

        if (entity != null && entity.entityTag.Equals(EntityTag.Enemy))
        {
            // The cast requires every Enemy-tagged Entity to be a GenericEnemy; any other type
            // throws InvalidCastException.
            GenericEnemy enemy = (GenericEnemy)entity;
            enemiesDetected.Add(enemy);
            DisableEnemyDetection(enemy);
            robot.InEnemyRange = true;
        }
    }

    void DisableEnemyDetection(GenericEnemy enemy)
    {
        StartCoroutine(SetEnemyLookRotation(enemy, 2f));

        // The enemy's current target is dropped before the robot is set. The ten-second detection
        // interval and the deactivated range trigger keep it on the robot.
        enemy.LostCurrentTarget();
        enemy.ignorePotentialTargetIfCurrentTargetExisted = true;
        enemy.targetDetectionInterval = 10f;
        enemy.SetCurrentTarget(robot);

        if (enemy.targetDetectionRangeTrigger != null)
        {
            enemy.targetDetectionRangeTrigger.gameObject.SetActive(false);
        }
    }

    IEnumerator SetEnemyLookRotation(GenericEnemy enemy, float delayDuration)
    {
        yield return new WaitForSeconds(delayDuration);

        // The robot's position is read after the delay, so the enemy faces where the robot is at
        // that moment.
        enemy.SetLookRotation(robot.transform.position, enemy.transform, true);
    }
}
