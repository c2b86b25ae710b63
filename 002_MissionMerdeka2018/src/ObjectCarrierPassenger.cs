/*
 * Marks an object as carried by one ObjectCarrier, shifts it by the carrier's movement, and
 * removes itself from that carrier when disabled.
 */
using UnityEngine;

public class ObjectCarrierPassenger : MonoBehaviour
{
	/// <summary>
	/// How many of the carrier's triggers the object is inside; the carrier removes it when this
	/// reaches zero.
	/// </summary>
	public int carrierTriggerEnterCount;
    
    public ObjectCarrier carrier { get; private set; }
    
    void OnDisable()
    {
        RemoveFromCarrier();
    }

    public void Initialize(ObjectCarrier carrier)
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
