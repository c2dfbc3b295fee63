/*
 * Gets a layer's index by name through LayerMask; an unknown name gives -1.
 */
using UnityEngine;

public static class LayerHelper
{
    public static int NameToLayer(string layerName)
    {
        return LayerMask.NameToLayer(layerName);
    }
}
