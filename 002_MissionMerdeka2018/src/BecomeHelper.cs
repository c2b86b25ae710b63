using UnityEngine;

/// <summary>
/// Added to a summoned character to make it the player's helper: its companion behaviour is given
/// the player as owner and target, and started.
/// </summary>
public class BecomeHelper : MonoBehaviour
{
    public PlayerEntity ownerPlayer { get; private set; }

    public void Initialize(PlayerEntity playerEntity)
    {
        ownerPlayer = playerEntity;

        NPCCompanionBehaviour companion = GetComponentInChildren<NPCCompanionBehaviour>(true);
        if (companion == null)
        {
            return;
        }

        NPCCompanionBehaviour_Seek seekingCompanion = companion as NPCCompanionBehaviour_Seek;
        if (seekingCompanion != null)
        {
            seekingCompanion.originalTarget = playerEntity.transform;
        }

        companion.Initialize(playerEntity);
        companion.Activate();
    }
}
