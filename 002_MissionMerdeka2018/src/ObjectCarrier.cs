/*
 * Carries objects that stand on a platform. Trigger relays report colliders entering and leaving,
 * and qualifying entities get an ObjectCarrierPassenger component tied to this carrier. Each
 * passenger counts how many of the carrier's triggers it is inside and is removed only when that
 * count drops to zero. Subclasses call MovePassengers with the platform's movement to shift every
 * passenger by the same amount. Disabling the carrier removes every passenger.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectCarrier : MonoBehaviour
{
    public CollisionMessageRelay[] platformTriggers;
    public LayerMask passengerLayers = ~0;

    protected List<ObjectCarrierPassenger> _passengers = new List<ObjectCarrierPassenger>();
    public List<ObjectCarrierPassenger> passengers
    {
        get { return _passengers; }
        protected set { _passengers = value; }
    }

    protected virtual void OnDisable()
    {
        if (passengers != null && passengers.Count > 0)
        {
            // RemovePassenger takes the entry out of the list, so the index stays at 0 and each
            // pass removes whichever entry is now first.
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
            // Entries destroyed elsewhere compare equal to null. They are dropped, and the index
            // is stepped back so the next entry is not skipped.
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

    public ObjectCarrierPassenger AddPassenger(Transform passengerTransform)
	{
		// An object that is already being carried is returned as is, so no second component is
		// added.
		for (int i = 0; i < passengers.Count; i++)
		{
			if (passengers[i] != null && passengers[i].transform == passengerTransform)
			{
				return passengers[i];
			}
		}

		ObjectCarrierPassenger passenger = null;
		ObjectCarrierPassenger[] components = passengerTransform.GetComponents<ObjectCarrierPassenger>();

		if (components != null)
		{
			foreach (ObjectCarrierPassenger comp in components)
			{
				if(comp.carrier == this)
				{
					passenger = comp;
					break;
				}
			}
		}

		// A passenger component removed this frame is disabled but stays attached until Destroy
		// completes at the end of the frame. It is not reused, and the add fails.
		if (passenger != null && !passenger.enabled)
		{
			return null;
		}

		if (passenger == null)
		{
			// Only a component that matches this carrier is reused, since an object can hold
			// separate components for several carriers.
			passenger = passengerTransform.gameObject.AddComponent<ObjectCarrierPassenger>();
		}

		passenger.Initialize(this);
		passengers.Add(passenger);

		return passenger;
	}

    public void RemovePassenger(ObjectCarrierPassenger passenger)
    {
        if (passenger == null)
        {
            return;
        }
        
        passengers.Remove(passenger);
        // Destroy takes effect after the current frame, so the component is also disabled now.
        // Disabling it runs its OnDisable, which calls back here after the list no longer holds
        // it.
        Destroy(passenger);
        passenger.enabled = false;
    }

    void OnPlatformTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        // Trigger colliders and the carrier's own object never become passengers. Only objects on
        // passengerLayers that have an Entity component do.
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

		ObjectCarrierPassenger passenger = AddPassenger(otherCollider.transform);
		if (passenger != null)
		{
			// For example, an entity inside two overlapping triggers has a count of 2; leaving one
			// drops it to 1, and it stays carried.
			passenger.carrierTriggerEnterCount++;
		}
	}

    void OnPlatformTriggerExit(CollisionMessageRelay sender, Collider otherCollider)
    {
		if (!LayerHelper.ContainsLayer(passengerLayers, otherCollider.gameObject.layer))
		{
			return;
		}

        ObjectCarrierPassenger passenger = null;
        ObjectCarrierPassenger[] components = otherCollider.GetComponents<ObjectCarrierPassenger>();

        if (components != null)
        {
            foreach (ObjectCarrierPassenger comp in components)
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
