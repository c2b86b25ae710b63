/*
 * Holds only public fields describing a gizmo icon; no methods.
 */
using UnityEngine;


public class GizmosIcon : MonoBehaviour
{
    public string icon;
    public Vector3 offset;
    public bool allowScaling;
    public bool drawOnSelected;
}
