/*
 * Holds only public fields for a cube gizmo's shading, wireframe and colors; it has no methods.
 */
using UnityEngine;

public class GizmosCube : MonoBehaviour
{
    public bool drawOnSelected;
    
    public bool shaded = true;

    public Color shadeColor = Color.grey;

    public bool wireframe = true;

    public Color wireframeColor = Color.green;
}
