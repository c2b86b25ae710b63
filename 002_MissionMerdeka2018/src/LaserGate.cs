/*
 * A gate that deactivates its Laser objects when opened and reactivates them when closed. Each
 * laser's visuals follow through its own OnEnable and OnDisable.
 */
using UnityEngine;

public class LaserGate : GenericDoor
{
    public Laser[] lasers;

    public override bool isOpened
    {
        get
        {
            return base.isOpened;
        }

        set
        {
            base.isOpened = value;

            UpdateLasers();
        }
    }
    
    private void UpdateLasers()
    {
        for (int i = 0; i < lasers.Length; i++)
        {
            lasers[i].gameObject.SetActive(!isOpened);
        }
    }
}
