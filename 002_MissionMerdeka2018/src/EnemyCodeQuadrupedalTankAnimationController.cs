/*
 * Forwards the animation's fire moment to the tank enemy.
 */
using UnityEngine;

public class EnemyCodeQuadrupedalTankAnimationController : MonoBehaviour
{
    public EnemyCodeQuadrupedalTank enemy;

    public void OnReadyToFire ()
    {
        enemy.OnReadyToFire();
    }
}
