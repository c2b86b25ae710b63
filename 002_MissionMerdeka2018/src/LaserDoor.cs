/*
 * A door whose laser bars follow its open state: each bar is set open or closed along with the
 * door, reversed when inverseSwitch is set.
 */
using UnityEngine;

public class LaserDoor : GenericDoor
{
    public LaserDoorBar[] bars;

    public override bool isOpened
    {
        get
        {
            return base.isOpened;
        }

        set
        {
            base.isOpened = value;

            if (bars != null)
            {
                for (int i = 0; i < bars.Length; i++)
                {
                    if (bars[i] != null)
                    {
                        bars[i].isOpened = inverseSwitch ? !isOpened : isOpened;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Editor menu action that fills bars with every LaserDoorBar found on this object and its
    /// children.
    /// </summary>
    [ContextMenu("Assign Bars")]
    public void AssignBars()
    {
        bars = GetComponentsInChildren<LaserDoorBar>();
    }
}
