/*
 * Uses EnergyVisionViewController's behavior unchanged under its own type.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class SniperViewController : EnergyVisionViewController
{
}
