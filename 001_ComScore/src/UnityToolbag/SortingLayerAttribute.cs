/*
 * Empty PropertyAttribute subclass with no members, usable only as a field marker.
 */
using UnityEngine;

namespace UnityToolbag
{
    public class SortingLayerAttribute : PropertyAttribute
    {
    }
}
