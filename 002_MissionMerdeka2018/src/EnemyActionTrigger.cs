/*
 * When a collider with a GenericEnemy enters this trigger, it raises a UnityEvent after
 * delayInvoke seconds and can switch its own GameObject off.
 */
using UnityEngine;
using UnityEngine.Events;

public class EnemyActionTrigger : MonoBehaviour
{
    public UnityEvent triggerEnterEvent;
    public float delayInvoke;
    public bool deactivateOnTriggered = true;


    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        GenericEnemy genericEnemy = otherCollider.GetComponent<GenericEnemy>();
        if (genericEnemy != null)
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
