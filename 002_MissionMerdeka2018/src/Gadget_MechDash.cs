/*
 * Empty subclass of DashGadget that gives the mech its own dash component type.
 */
using UnityEngine;

public class Gadget_MechDash : DashGadget
{
}
