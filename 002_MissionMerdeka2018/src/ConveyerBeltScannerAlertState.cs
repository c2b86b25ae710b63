/*
 * Runs a three-state alert for a trigger zone that reacts only to PlayerEntity colliders. Entry
 * fires the immediate begin event at once and, when coming from NotAlert, the begin event after
 * delayAlertBeginEvent. Exit starts a cooldown; once alertDuration elapses the immediate end event
 * fires and the end event follows after delayAlertEndEvent. Re-entering during cooldown returns to
 * Alert, resets the timer and fires no second begin event.
 */
using UnityEngine;
using UnityEngine.Events;

public class ConveyerBeltScannerAlertState : MonoBehaviour
{
    public UnityEvent alertBeginEvent;
    public UnityEvent alertEndEvent;
    public float delayAlertBeginEvent = 0.3f;
    public float alertDuration = 3.0f;
    public float delayAlertEndEvent;
    public UnityEvent initializeEvent;
    public UnityEvent immediateAlertBeginEvent;
    public UnityEvent immediateAlertEndEvent;

    enum AlertState { NotAlert, Alert, Cooldown }

    private float elapsedTime;
    private AlertState alertState;

    private void Start()
    {
        if(initializeEvent != null) { initializeEvent.Invoke(); }
    }

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            if (immediateAlertBeginEvent != null) { immediateAlertBeginEvent.Invoke(); }

            if (alertState == AlertState.NotAlert)
            {
                // Invoke finds the method by its name string, so renaming InvokeAlertBeginEvent
                // stops the event without an error at compile time.
                Invoke("InvokeAlertBeginEvent", delayAlertBeginEvent);
            }

            alertState = AlertState.Alert;
            elapsedTime = 0;
        }
    }
    protected virtual void OnTriggerExit(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        if (player != null)
        {
            alertState = AlertState.Cooldown;
        }
    }

    private void Update()
    {
        // Time accumulates only after the player leaves; while inside, the state stays Alert
        // indefinitely.
        if (alertState == AlertState.Cooldown)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= alertDuration)
            {
                alertState = AlertState.NotAlert;
                elapsedTime = 0;

                if (immediateAlertEndEvent != null) { immediateAlertEndEvent.Invoke(); }
                Invoke("InvokeAlertEndEvent", delayAlertEndEvent);
            }
        }
    }
    void InvokeAlertBeginEvent()
    {
        if (alertBeginEvent != null) { alertBeginEvent.Invoke(); }
    }
    void InvokeAlertEndEvent()
    {
        if(alertEndEvent != null) { alertEndEvent.Invoke(); }
    }
}
