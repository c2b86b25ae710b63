/*
 * Purpose: Toggles material of entity object
 */


using UnityEngine;

/// <summary>
/// Swaps a renderer's materials between its originals and the illusionary set.
/// </summary>
public class IllusionaryRenderer : MonoBehaviour 
{
	// Initialize the entities that will receive the effect
	public Renderer targetRenderer;

	// Material applied when the Illusionary Renderer is set Illusionary
	public Material[] illusionaryMaterials;

	// Default material of the Renderer entity
	private Material[] normalMaterials;


	/// <summary>
	/// Toggles behavior of which material of the entity needs to be showed
	/// </summary>
	public bool illusionary
	{
		set
		{
			if( value )
			{
				if( normalMaterials == null )
				{
					// The originals are captured only on the first switch, so later material
					// changes made elsewhere are overwritten on revert.
					normalMaterials = targetRenderer.materials;
				}

				targetRenderer.materials =illusionaryMaterials;

			}
			else if( normalMaterials != null )
			{
				// Reverting before any switch to illusionary does nothing because no originals
				// were captured yet.
				targetRenderer.materials = normalMaterials;
			}
		}
	}
}
