using DG.Tweening;
using UnityEngine;

/// <summary>
/// Handles flashing renderers.
/// 
/// This component flashes the entity by changing the renderer's color temporarily.
/// It does not flash the entity by changing visibility!
/// 
/// This component requires the material to have a shader which supports flashing.
/// </summary>
public class RendererFlasher : ObjectFlasher
{
	/// <summary>
	/// The alpha that the flash color will turn into when it's flashing.
	/// </summary>
	public float targetFlashColorAlpha = 1;

	/// <summary>
	/// The property name of the flash color.
	/// </summary>
    public string flashColorPropertyName = "_FlashColor";

    public GameObject target;

	/// <summary>
	/// The renderers that will be flashed when flashing.
	/// </summary>
	public Renderer[] renderers;

	private Sequence tweenSequence;

    [ContextMenu("Assign Renderers")]
    private void AssignRenderers()
    {
        if (target == null)
        {
            return;
        }

        // true includes inactive children.
        renderers = target.GetComponentsInChildren<Renderer>(true);
    }

    public void ClearRenderers()
    {
        renderers = null;
    }

    public void AddRenderer(Renderer renderer)
    {
        // The array is rebuilt on every add, and duplicates are skipped.
        var list = renderers != null
            ? new System.Collections.Generic.List<Renderer>(renderers) : new System.Collections.Generic.List<Renderer>();

        if (!list.Contains(renderer))
        {
            list.Add(renderer);
        }

        renderers = list.ToArray();
    }

    public override void Flash(float duration)
    {
        if (renderers == null || renderers.Length == 0)
        {
            return;
        }

		// Kill the tween if it's still active.
		if (tweenSequence != null)
		{
			// Killing without completing leaves materials mid-flash. The loop below resets alpha
			// to 0 before restarting.
			tweenSequence.Kill();
			tweenSequence = null;
		}

		// Setup new tween.
		tweenSequence = DOTween.Sequence();

        for (int i = 0; i < renderers.Length; ++i)
        {
            if (renderers[i] == null) continue;

			// .materials returns this renderer's own instances, so other objects sharing the asset
			// are not tinted.
			for (int j = 0; j < renderers[i].materials.Length; ++j)
			{
				// Get the material at the moment.
				Material material = renderers[i].materials[j];

				// Kill any DOTween operations performed on the material already.
				DOTween.Kill(material, false);

				// If the material has a flash color property, do flashing.
				if (material.HasProperty(flashColorPropertyName))
				{
					Color flashColor = material.GetColor(flashColorPropertyName);
					// The tween starts from alpha 0 and keeps the existing RGB of the flash color.
					flashColor.a = 0;
					material.SetColor(flashColorPropertyName, flashColor);

					flashColor.a = targetFlashColorAlpha;
					// Yoyo loops: loops 2 with duration 0.12 raises alpha then lowers it over 0.24
					// s, ending at 0. An odd count ends at the target alpha.
					Tweener flashTween = material.DOColor(flashColor, flashColorPropertyName, duration)
						.SetEase(Ease.Flash)
						.SetLoops(loops, LoopType.Yoyo);
					// Inserting every tween at time 0 flashes all materials at once.
					tweenSequence.Insert(0, flashTween);
				}
			}
        }

		tweenSequence.Play();
    }

	public override void CancelAndReset()
	{
		if (tweenSequence != null)
		{
			// Kill the tween sequence.
			tweenSequence.Kill(true);
			tweenSequence = null;
		}
	}
}
