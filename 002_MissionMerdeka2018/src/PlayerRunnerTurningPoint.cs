/*
 * Trigger that redirects a runner. When a collider with a PlayerEntity enters, the runDirection of
 * the PlayerRunnerController found under it is replaced with this point's vector. The point then
 * turns itself off if deactivateOnTriggered is set, so it acts once. The runner camera reads the
 * same runDirection.
 */
using UnityEngine;

public class PlayerRunnerTurningPoint : MonoBehaviour
{
    public Vector3 runDirection = Vector3.forward;
    public bool deactivateOnTriggered = true;

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity playerEntity = otherCollider.GetComponent<PlayerEntity>();
        if (playerEntity != null)
        {
            PlayerRunnerController playerRunnerController = playerEntity.GetComponentInChildren<PlayerRunnerController>();
            if (playerRunnerController != null)
            {
                playerRunnerController.runDirection = runDirection;

                if (deactivateOnTriggered)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // Editor-only yellow line showing the configured direction, scaled by 10.
        Gizmos.DrawLine(transform.position, transform.position + (runDirection * 10));
    }
}
