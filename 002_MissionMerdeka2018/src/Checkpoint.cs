using UnityEngine;

/// <summary>
/// This class represents a checkpoint in the game.
/// <para>When the player enters it, it saves the last checkpoint the player has traversed in a scene.</para>
/// </summary>
public class Checkpoint : MonoBehaviour
{
    public Transform spawnPoint;
    /// <summary>
    /// Only the most recently entered checkpoint is kept, even when it lies behind one reached
    /// earlier.
    /// </summary>
    void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null)
        {
            playerEntity.lastCheckpoint = this;
        }
    }
}
