/*
 * Carries entities on a belt in the same way as ObjectCarrier, using ObjectCarrierCratePassenger
 * components and per-trigger enter counts, but it delays adding objects that have a
 * CrateOnBeltCheck. For those, a coroutine waits while the crate is flagged as being on a moving
 * belt. It then adds the crate only if the crate is not moving, and records this belt as the one
 * carrying it. Leaving a trigger lowers the count, cancels any pending add, and clears the flag
 * when this belt owns the crate, which lets a waiting coroutine on another belt go ahead. As a
 * result, a crate rides only one belt at a time.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class ObjectCarrierCrate : MonoBehaviour
{
    public CollisionMessageRelay[] platformTriggers;
    public LayerMask passengerLayers = ~0;

    /// <summary>
    /// Pending delayed adds, keyed by collider, so a crate that leaves before its add runs can have
    /// its coroutine stopped.
    /// </summary>
    private Dictionary<Collider, Coroutine> pendingCrates = new Dictionary<Collider, Coroutine>();

    protected List<ObjectCarrierCratePassenger> _passengers = new List<ObjectCarrierCratePassenger>();
    public List<ObjectCarrierCratePassenger> passengers
    {
        get { return _passengers; }
        protected set { _passengers = value; }
    }

    protected virtual void OnDisable()
    {
        if (passengers != null && passengers.Count > 0)
        {
            // Each RemovePassenger call shrinks the list, so the index stays at 0 until the list
            // is empty.
            for (int i = 0; i < passengers.Count; i--, i++)
            {
                RemovePassenger(passengers[i]);
            }
        }

        passengers.Clear();
    }

    protected virtual void Start()
    {
        foreach (CollisionMessageRelay evt in platformTriggers)
        {
            evt.TriggerEnterEvent += OnPlatformTriggerEnter;
            evt.TriggerExitEvent += OnPlatformTriggerExit;
        }
    }

    public virtual void MovePassengers(Vector3 positionDelta)
    {
        if (positionDelta.sqrMagnitude <= 0)
        {
            return;
        }

        // Move passenger
        for (int i = 0; i < passengers.Count; i++)
        {
            // Destroyed entries compare equal to null and are dropped, with the index stepped back
            // to recheck the same slot.
            if (passengers[i] == null)
            {
                passengers.RemoveAt(i);
                i--;
            }
            else
            {
                passengers[i].Move(positionDelta);
            }
        }
    }

    public ObjectCarrierCratePassenger AddPassenger(Transform passengerTransform)
    {
        for (int i = 0; i < passengers.Count; i++)
        {
            if (passengers[i] != null && passengers[i].transform == passengerTransform)
            {
                return passengers[i];
            }
        }

        ObjectCarrierCratePassenger passenger = null;
        ObjectCarrierCratePassenger[] components = passengerTransform.GetComponents<ObjectCarrierCratePassenger>();

        if (components != null)
        {
            foreach (ObjectCarrierCratePassenger comp in components)
            {
                if (comp.carrier == this)
                {
                    passenger = comp;
                    break;
                }
            }
        }

        // A component disabled by RemovePassenger stays attached until Destroy finishes at the end
        // of the frame. It is not reused, and the add fails.
        if (passenger != null && !passenger.enabled)
        {
            return null;
        }

        if (passenger == null)
        {
            passenger = passengerTransform.gameObject.AddComponent<ObjectCarrierCratePassenger>();
        }

        passenger.Initialize(this);
        passengers.Add(passenger);

        return passenger;
    }

    public void RemovePassenger(ObjectCarrierCratePassenger passenger)
    {
        if (passenger == null)
        {
            return;
        }

        passengers.Remove(passenger);
        // Disabling runs the component's OnDisable, which calls back here after the list no longer
        // holds it.
        Destroy(passenger);
        passenger.enabled = false;
    }

    void OnPlatformTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        if (otherCollider.isTrigger)
        {
            return;
        }

        if (otherCollider.gameObject == gameObject)
        {
            return;
        }

        if (!LayerHelper.ContainsLayer(passengerLayers, otherCollider.gameObject.layer))
        {
            return;
        }

        Entity entity = otherCollider.GetComponent<Entity>();
        if (entity == null)
        {
            return;
        }
        // Crates take the delayed path instead of being added at once. The coroutine handle is
        // kept both on the crate and in pendingCrates.
        if(otherCollider.GetComponent<CrateOnBeltCheck>() != null)
        {
            Debug.Log("enter " + this.name);
            otherCollider.GetComponent<CrateOnBeltCheck>().coroutine = StartCoroutine(AddToBelt(otherCollider));
            pendingCrates[otherCollider] = otherCollider.GetComponent<CrateOnBeltCheck>().coroutine;

        }
        else
        {
            ObjectCarrierCratePassenger passenger = AddPassenger(otherCollider.transform);
            if (passenger != null)
            {
                passenger.carrierTriggerEnterCount++;
            }
        }
        

    }
    private IEnumerator AddToBelt(Collider other)
    {
        
        Debug.Log("add to belt");
        if(other.GetComponent<CrateOnBeltCheck>() != null)
        {

            Debug.Log(other.GetComponent<CrateOnBeltCheck>().IsMoving());
            // Before trying to board this belt, waits until the crate has left whichever belt
            // claimed it, or has been destroyed or deactivated.
            yield return new WaitWhile(()=> other != null && other.gameObject.activeSelf && other.GetComponent<CrateOnBeltCheck>().crateOnMovingBelt == true);
            // A crate that is still moving when the wait ends is not added, and this coroutine
            // does not try again.
            if (other != null && other.gameObject.activeSelf && other.GetComponent<CrateOnBeltCheck>().IsMoving() == false)
            {
                Debug.Log("adding");
                ObjectCarrierCratePassenger passenger = AddPassenger(other.transform);
                if (passenger != null)
                {
                    passenger.carrierTriggerEnterCount++;
                    // Claiming the crate makes the coroutines of other belts wait until this belt
                    // clears the flag on exit.
                    other.GetComponent<CrateOnBeltCheck>().crateOnMovingBelt = true;
                    other.GetComponent<CrateOnBeltCheck>().belt = this.gameObject;
                    Debug.Log(this.gameObject.name);
                }
            }
        }
            
        
    }

    /// <summary>
    /// Unlike entering, exits are not filtered for trigger colliders. The count changes only for
    /// objects that carry a passenger component of this belt.
    /// </summary>
    void OnPlatformTriggerExit(CollisionMessageRelay sender, Collider otherCollider)
    {
        RemovePassenger(otherCollider);
        Coroutine pending;
        // Stopping the pending add keeps a crate that has already left from being boarded later.
        if (pendingCrates.TryGetValue(otherCollider, out pending))
        {
            if (pending != null)
            {
                StopCoroutine(pending);
            }
            pendingCrates.Remove(otherCollider);
        }
        if (otherCollider.GetComponent<CrateOnBeltCheck>() != null)
        {
            Debug.Log("exit " + this.gameObject.name);
            Debug.Log(otherCollider.GetComponent<CrateOnBeltCheck>().crateOnMovingBelt);
            // Only the belt recorded as carrying the crate clears its flag, so leaving a belt that
            // never claimed the crate changes nothing.
            if (this.gameObject == otherCollider.GetComponent<CrateOnBeltCheck>().belt)
            {

                otherCollider.GetComponent<CrateOnBeltCheck>().crateOnMovingBelt = false;
            }
        }
           

    }

    /// <summary>
    /// Finds this belt's passenger component on the collider's object, lowers its enter count, and
    /// removes it when the count reaches zero. Objects outside passengerLayers are ignored.
    /// </summary>
    public void RemovePassenger(Collider otherCollider)
    {
        if (!LayerHelper.ContainsLayer(passengerLayers, otherCollider.gameObject.layer))
        {
            return;
        }

        ObjectCarrierCratePassenger passenger = null;
        ObjectCarrierCratePassenger[] components = otherCollider.GetComponents<ObjectCarrierCratePassenger>();

        if (components != null)
        {
            foreach (ObjectCarrierCratePassenger comp in components)
            {
                if (comp.carrier == this)
                {
                    passenger = comp;
                    break;
                }
            }
        }

        if (passenger != null)
        {
            passenger.carrierTriggerEnterCount--;

            if (passenger.carrierTriggerEnterCount <= 0)
            {
                RemovePassenger(passenger);
            }
        }
    }
}
