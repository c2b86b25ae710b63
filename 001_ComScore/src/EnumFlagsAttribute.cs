/*
 * Property attribute that carries the enum type passed where it is applied.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute
{
    public System.Type enumType;
    public EnumFlagsAttribute(System.Type enumType)
    {
        this.enumType = enumType;
    }
}
