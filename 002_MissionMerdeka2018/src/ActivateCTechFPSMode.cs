/*
 * Calls ActivateHUD on the RobotHUDController singleton's HUD animation controller at whichever
 * lifecycle hooks are ticked in the inspector. Ticking several flags activates the HUD several
 * times.
 */
using UnityEngine;

public class ActivateCTechFPSMode : MonoBehaviour
{
    public bool activateOnEnable;
    public bool activateOnAwake;
    public bool activateOnStart;

    /// <summary>
    /// OnEnable runs on every enable, so with activateOnEnable set the HUD is activated again each
    /// time this object is re-enabled.
    /// </summary>
    void OnEnable()
    {
        if(activateOnEnable)
        {
            Singleton<RobotHUDController>.instance.hudAnimationController.ActivateHUD();
        }
    }

    void Awake()
    {
        if(activateOnAwake)
        {
            Singleton<RobotHUDController>.instance.hudAnimationController.ActivateHUD();
        }
    }

    void Start()
    {
        if(activateOnStart)
        {
            Singleton<RobotHUDController>.instance.hudAnimationController.ActivateHUD();
        }
    }
}
