/*
 * Raises a UnityEvent delayInvoke seconds after a player enters, then can deactivate its own
 * GameObject.
 */
using UnityEngine;
using UnityEngine.Events;


public class PlayerActionTrigger : MonoBehaviour
{
    public UnityEvent triggerEnterEvent;
    public float delayInvoke;
    public bool deactivateOnTriggered = true;


    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            if (triggerEnterEvent != null)
                Invoke("InvokeEvent", delayInvoke);

            if (deactivateOnTriggered)
                gameObject.SetActive(false);
        }
    }

    public void InvokeEvent()
    {
        triggerEnterEvent.Invoke();
    }
}
