/*
 * Purpose: Toggle InvisibleRender and revert back to original
 */

using UnityEngine;

/// <summary>
/// Swaps one renderer material for an invisible material and back.
/// </summary>
public class InvisibleRenderer : MonoBehaviour 
{
	// Initialize the entities that will receive the effect
	public Renderer targetRenderer;

	// THe material that will be applied to the entity
	public Material invisibleMaterial;
	private Material visibleMaterial;

	public bool invisible
	{
		set
		{
			if( value )
			{
				// The current material is stored each time this is switched on, so setting it on
				// twice stores the invisible material as the one to restore.
				visibleMaterial = targetRenderer.material;
				targetRenderer.material = invisibleMaterial;
			}
			else if( visibleMaterial != null )
			{
				// Switching off before any switch on leaves the material unchanged.
				targetRenderer.material = visibleMaterial;
			}
		}
	}
}
