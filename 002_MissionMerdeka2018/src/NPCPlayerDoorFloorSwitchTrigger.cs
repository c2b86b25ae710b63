/*
 * Redirects a seeking NPC that enters this trigger to the door's first switch that is not on, and
 * shrinks its reach distance so it walks onto the switch. The NPC's saved target and reach
 * distance are restored when it leaves, is deactivated, has its collider disabled, or when the
 * door opens. Only one NPC is handled at a time.
 */
using UnityEngine;

public class NPCPlayerDoorFloorSwitchTrigger : MonoBehaviour
{
    public Door door;
    public bool deactivateOnDoorOpened;
    public float reachSwitchDistance = 0.3f;

    private Collider triggerCollider;
    private NPCPlayerBehaviour_Seek triggerNPC;
    private Transform originalNPCTarget;
    private float originalNPCReachTargetDistance;
    
    private void Start()
    {
        door.doorOpenedEvent.AddListener(OnDoorOpened);
    }

    /// <summary>
    /// Polls each frame so that an NPC that disappears without an exit event is still reverted and
    /// released.
    /// </summary>
    private void Update()
    {
        if (triggerNPC != null && triggerCollider != null)
        {
            if (triggerNPC.gameObject.activeInHierarchy == false || 
                triggerCollider.enabled == false)
            {
                // Revert target.
                RevertTriggerNPCTarget();

                triggerNPC = null;
                triggerCollider = null;
            }
        }    
    }

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        if (door.isOpened) return;
        // One trigger at a time.
        if (triggerNPC != null) return;

        // GetComponentInChildren searches the entering object's own GameObject as well as its
        // children.
        var npcBehaviourSeek = otherCollider.GetComponentInChildren<NPCPlayerBehaviour_Seek>();

        if (npcBehaviourSeek != null)
        {
            // Find active switch.
            Switch switchComponent = null;
            
            foreach (var switchInDoor in door.switches)
            {
                if (switchInDoor.isOn) continue;
                switchComponent = switchInDoor;
                break;
            }

            // If every switch is already on, the NPC is left unchanged and not claimed.
            if (switchComponent != null)
            {
                triggerNPC = npcBehaviourSeek;
                triggerCollider = otherCollider;

                originalNPCTarget = triggerNPC.target;
                originalNPCReachTargetDistance = triggerNPC.reachTargetDistance;

                triggerNPC.target = switchComponent.transform;
                triggerNPC.reachTargetDistance = reachSwitchDistance;
            }
        }
    }

    protected virtual void OnTriggerExit(Collider otherCollider)
    {
        if (otherCollider == triggerCollider)
        {
            RevertTriggerNPCTarget();

            triggerNPC = null;
            triggerCollider = null;
        }
    }

    private void RevertTriggerNPCTarget()
    {
        // Nothing is restored when the NPC had no target before entering, so it keeps the switch
        // as its target.
        if (triggerNPC != null && originalNPCTarget != null)
        {
            triggerNPC.target = originalNPCTarget;
            triggerNPC.reachTargetDistance = originalNPCReachTargetDistance;
        }
    }
    
    private void OnDoorOpened()
    {
        // triggerNPC is not cleared here, but door.isOpened then blocks any further entries.
        RevertTriggerNPCTarget();

        if (deactivateOnDoorOpened)
        {
            gameObject.SetActive(false);
        }
    }
}
