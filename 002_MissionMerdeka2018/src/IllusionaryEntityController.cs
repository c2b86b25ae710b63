/* 
 * Purpose: Spawns certain effect and toggle visual change when entity is being delegated to Illusionary state
 */

using UnityEngine;

/// <summary>
/// Puts an entity into a damage-ignoring state, switches its renderers to illusionary materials and
/// spawns an effect.
/// </summary>
public class IllusionaryEntityController : MonoBehaviour 
{
	// Initialize entity to receive effect feedback 
	public Entity entity;

	// Effect the spawned when the entity is delegated into Illusionary state
	public Transform illusionaryEffectPrefab; 

	// offet of the effect which is spawned
	public Vector3 illusionaryEffectOffset;


	/// <summary>
	/// Set only when TurnIllusionary had an entity to act on; CancelIllusionary clears it even
	/// without an entity.
	/// </summary>
	public bool isIllusionary { get; private set; }


	// Illusionary Renderer component that will receive the effect feedback
	private IllusionaryRenderer[] illusionaryRenderers;


	/// <summary>
	/// Toggles entity's model visual into invulnerable and spawns effect
	/// </summary>
	public void TurnIllusionary()
	{

		// Without an entity nothing changes and isIllusionary stays false.
		if ( entity != null )
		{
			// Entity is now illusionary and invulnerable
			entity.ignoreDamageCollision = true;

			// Toggles the model colour into the Illusionary Renderer's assigned color
			ToggleIllusionaryRenderers(true);

			// Spawning the selected Illusionary effect
			if ( illusionaryEffectPrefab != null )
				ObjectPool.Spawn<Transform>(illusionaryEffectPrefab, entity.transform.position + illusionaryEffectOffset);

			// This entity is caller is delegated to Illusionary State
			isIllusionary = true;
		}
	}

	/// <summary>
	/// Recover the entity to their normal state
	/// </summary>
	public void CancelIllusionary()
	{
		// The flag is cleared below even when there is no entity, so callers always see a
		// non-illusionary state afterwards.
		if ( entity != null )
		{
			// Recover the entity into damagable state
			entity.ignoreDamageCollision = false;

			// Reassigning all illusionary renderer too be reverted into their normal Renderer
			ToggleIllusionaryRenderers(false);
		}
		
		// Entity is no longer illusionary
		isIllusionary = false;
	}


	private void ToggleIllusionaryRenderers(bool active)
	{
		if( illusionaryRenderers == null )
		{
			// Renderers are looked up once and cached, so renderers added to the entity later are
			// not toggled.
			illusionaryRenderers = entity.GetComponentsInChildren<IllusionaryRenderer>();
		}

		// GetComponentsInChildren returns an empty array rather than null when nothing is found,
		// so the loop simply does nothing.
		if( illusionaryRenderers != null )
		{
			for( int i = 0; i < illusionaryRenderers.Length; i++ )
			{
				illusionaryRenderers[ i ].illusionary = active;
			}
		}
	}




}
