/*
 * Standard player action panel type, adding nothing to its base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualPadActionPanelController_PlayerStandard : VirtualPadActionPanelController
{
}
