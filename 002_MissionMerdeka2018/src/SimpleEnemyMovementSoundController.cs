/*
 * Mutes the movement sound unless the enemy's speed exceeds the threshold, compared as squared
 * lengths; with a threshold of 1, squared speed must exceed 1.
 */
using UnityEngine;

public class SimpleEnemyMovementSoundController : MonoBehaviour {
    public GenericEnemy enemy;
    public AudioSource movementSound;
    public float minSpeedToEnableMovementSound = 1;

    private void Update()
    {
        if (enemy.velocity.sqrMagnitude > Mathf.Pow(minSpeedToEnableMovementSound, 2))
        {
            movementSound.mute = false;
        }
        else
        {
            movementSound.mute = true;
        }
    }
}
