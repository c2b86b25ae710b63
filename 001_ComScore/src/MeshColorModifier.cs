/*
 * Paints every vertex of a mesh in one color, either on each SetColor call or every frame when
 * alwaysUpdating is set; Awake must run first to size the color buffer.
 */
using UnityEngine;

public class MeshColorModifier : MonoBehaviour
{
    public MeshFilter meshFilter;
    public Color color = Color.white;
    public bool alwaysUpdating = false;
    private Color[] colors;

    // Use this for initialization
    private void Awake()
    {
        if (meshFilter == null)
        {
            meshFilter = GetComponent<MeshFilter>();
        }

        colors = new Color[meshFilter.mesh.vertices.Length];
    }

    private void Update()
    {
        if(alwaysUpdating)UpdateMeshColors();
    }

    private void UpdateMeshColors()
    {
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = color;
        }

        // Assigning the whole array replaces all vertex colors at once.
        meshFilter.mesh.colors = colors;
    }
    public void SetColor(Color color)
    {
        this.color = color;
        UpdateMeshColors();
        return;
    }
}
