/*
 * Marks an object as carried by one ObjectCarrierCrate, moves it by the belt's displacement, and
 * removes it from the belt's list when disabled.
 */
using UnityEngine;

public class ObjectCarrierCratePassenger : MonoBehaviour
{
    /// <summary>
    /// The number of the belt's triggers that currently contain this object.
    /// </summary>
    public int carrierTriggerEnterCount;
    
    public ObjectCarrierCrate carrier { get; private set; }
    
    void OnDisable()
    {
        RemoveFromCarrier();
    }

    public void Initialize(ObjectCarrierCrate carrier)
    {
        this.carrier = carrier;
    }

    public void RemoveFromCarrier()
    {
        if (carrier != null)
        {
            carrier.RemovePassenger(this);
        }
    }

    public virtual void Move(Vector3 positionDelta)
    {
        transform.position = transform.position + positionDelta;
    }
}
