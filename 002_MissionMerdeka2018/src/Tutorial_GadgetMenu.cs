/*
 * After the tutorial panel closes, turns the gadget buttons and the gadget menu button back on.
 */
using System.Collections;
using UnityEngine;

public class Tutorial_GadgetMenu : TutorialEvent
{
    protected override IEnumerator PlayOnTutorialFinished()
    {
        Singleton<VirtualPadController>.instance.ToggleGadgetButtons(true);
        Singleton<VirtualPadController>.instance.ToggleGadgetMenuButton(true);

        yield break;
    }
}
