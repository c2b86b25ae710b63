/*
 * Switches flamethrowers on or off at startup. Each port's flamethrower object is activated or
 * deactivated according to its enable flag, and ports with no flamethrower are skipped.
 */
using System;
using UnityEngine;

public class FlameEmitter : MonoBehaviour
{
    [Serializable]
    public class FlamethrowerPort
    {
        public Flamethrower flamethrower;
        public bool enable;
    }

    public FlamethrowerPort[] flamethrowerPorts;

    private void Start()
    {
        for (int i = 0; i < flamethrowerPorts.Length; ++i)
        {
            FlamethrowerPort port = flamethrowerPorts[i];
            if (port.flamethrower != null)
            {
                port.flamethrower.gameObject.SetActive(port.enable);
            }
        }
    }
}
