/*
 * Shows a texture on a renderer, falling back to this object's own Renderer if none is assigned.
 */
using UnityEngine;

public class PosterObject : MonoBehaviour
{
    public Renderer contentRenderer;

    void Start()
    {
        if(contentRenderer == null)
        {
            contentRenderer = GetComponent<Renderer>();
        }
    }

    public void SetContent(Texture2D texture)
    {
        contentRenderer.material.mainTexture = texture;
    }
}
