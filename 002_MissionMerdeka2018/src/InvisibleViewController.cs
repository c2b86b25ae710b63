/*
 * An EnergyVisionViewController with no added behaviour; GameUIManager holds a field of this type.
 */
using UnityEngine;

public class InvisibleViewController : EnergyVisionViewController 
{
}
