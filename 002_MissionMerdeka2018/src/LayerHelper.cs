/*
 * Tests whether a layer's bit is set in a layer mask.
 */
using UnityEngine;

public static class LayerHelper
{
    public static bool ContainsLayer(LayerMask layerMask, int layer)
    {
        return (layerMask.value & (1 << layer)) != 0;
    }
}
