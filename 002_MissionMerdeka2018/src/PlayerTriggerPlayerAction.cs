/*
 * Reacts to a PlayerEntity entering its trigger collider; when deactivateOnTriggered is set, it
 * switches its own GameObject off. Start reads the method name and target of the first persistent
 * listener on triggerEnterEvent and logs the target's type.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class PlayerTriggerPlayerAction : MonoBehaviour
{
    public UnityEvent triggerEnterEvent;
    public bool deactivateOnTriggered = true;

    // Start is called before the first frame update
    void Start()
    {
        methodName = triggerEnterEvent.GetPersistentMethodName(0);
        scriptObject = triggerEnterEvent.GetPersistentTarget(0) as Component;
        // A target that is not a Component falls back to the type of the raw object.
        scriptType = (scriptObject != null ? scriptObject : triggerEnterEvent.GetPersistentTarget(0)).GetType();
        Debug.Log("Type: " + scriptType);
        triggerEnterEvent.GetPersistentTarget(0);
    }

    private string methodName = string.Empty;
    public float delayInvoke;
    public Component scriptObject;
    public Type scriptType;

    protected virtual void OnTriggerEnter(Collider col)
    {
        // GetComponent searches only the collider's own GameObject, so a PlayerEntity on a parent
        // object is not found.
        PlayerEntity pe = col.GetComponent<PlayerEntity>();
        Debug.Log("MethodName: \"" + methodName + "\"");
        if(pe != null)
        {
            if(triggerEnterEvent != null && methodName != string.Empty)
            {
            }

            if(deactivateOnTriggered)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void InvokeEvent()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
