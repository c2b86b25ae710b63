/*
 * When a player enters, sets every listed non-null object active or inactive to match the active
 * flag, then can switch itself off.
 */
using UnityEngine;

public class ObjectActivationTrigger : MonoBehaviour
{
    public GameObject[] objects;
    public bool deactivateOnTriggered = true;
    /// <summary>
    /// True shows the listed objects and false hides them.
    /// </summary>
    public bool active = true;

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                    continue;

                objects[i].SetActive(active);
            }

            if (deactivateOnTriggered)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Debug.DrawLine draws a line from each listed object to this trigger in the Scene view.
    /// </summary>
    private void OnDrawGizmos()
    {
        if(objects!=null && objects.Length > 0)
        {
            for (int i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                    continue;

                Debug.DrawLine(objects[i].transform.position, transform.position);              
            }
        }
    }

    
}
