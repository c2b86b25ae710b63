/*
 * Fades the alpha of a set of renderers together, either on each renderer's own material instances
 * or on one array of cloned shared materials that is given to all of them. Setting alpha
 * initializes on first use, clamps the value, writes it into every material's color and can switch
 * the render queue between opaque and transparent values. FadeAlpha tweens that property with
 * DOTween, and OnDestroy destroys the clones.
 */
using DG.Tweening;
using UnityEngine;

public class RendererGroup : MonoBehaviour
{
    public float fadeDuration = 0.5f;
    public Ease fadeEase = Ease.OutQuad;
    /// <summary>
    /// With -1, a material uses its shader's own render queue.
    /// </summary>
    public int opaqueRenderQueue = -1;
    public int transparentRenderQueue = -1;

    public Renderer[] renderers;

    public bool assignSharedMaterials = false;
    public Material[] sharedMaterials;

    public bool ignoreTimeScale = false;

    public bool setTransparencyRendererQueue = false;

    private bool isInitialized = false;
    private Material[] cloneSharedMaterials;
    private float _alpha = 1f;
    private Tween colorTween;

    public float alpha
    {
        get { return _alpha; }
        set
        {
            // The first set does the cloning, so the clones exist before alpha is written to them.
            if (!isInitialized)
                Initialize();

            // For example, 1.3 becomes 1 and -0.2 becomes 0.
            _alpha = Mathf.Clamp01(value);

            if (assignSharedMaterials)
            {
                SetMaterialsAlpha(cloneSharedMaterials, _alpha);
            }
            else
            {
                // Reading renderer.materials gives per-renderer material instances, so the
                // material assets themselves are not changed.
                for (var i = 0; i < renderers.Length; i++)
                    SetMaterialsAlpha(renderers[i].materials, _alpha);
            }

            if (setTransparencyRendererQueue)
            {
                // Only a full 1 counts as opaque; any lower value, such as 0.99, selects the
                // transparent queue.
                var queue = _alpha >= 1f ? opaqueRenderQueue : transparentRenderQueue;
                if (assignSharedMaterials)
                {
                    SetMaterialsRenderQueue(cloneSharedMaterials, queue);
                }
                else
                {
                    for (var i = 0; i < renderers.Length; i++)
                        SetMaterialsRenderQueue(renderers[i].materials, queue);
                }
            }
        }
    }

    private void Initialize()
    {
        isInitialized = true;
        if (assignSharedMaterials && sharedMaterials != null)
        {
            cloneSharedMaterials = new Material[sharedMaterials.Length];
            for (var i = 0; i < cloneSharedMaterials.Length; i++)
            {
                var sharedMaterial = sharedMaterials[i];
                // Each clone copies its source material so fades leave the asset untouched, and
                // every renderer gets the same clone array so they all fade as one.
                cloneSharedMaterials[i] = new Material(sharedMaterial);
            }

            for (var i = 0; i < renderers.Length; i++)
                renderers[i].materials = cloneSharedMaterials;
        }
    }

    /// <summary>
    /// Materials made with new Material are not destroyed along with the GameObject, so the clones
    /// are destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        // Clean-up cloned shared materials
        if (cloneSharedMaterials != null)
        {
            for (var i = 0; i < cloneSharedMaterials.Length; i++)
            {
                var instance = cloneSharedMaterials[i];
                if (instance != null)
                    Destroy(instance);
            }
        }
    }

    public void FadeAlpha(float value)
    {
        FadeAlpha(value, fadeDuration);
    }

    public void FadeAlpha(float value, float duration)
    {
        // Killing the previous tween stops two tweens from writing alpha at the same time.
        if (colorTween != null)
            colorTween.Kill();

        // The tween reads and writes through the alpha property, so each step clamps the value and
        // updates the queue; with ignoreTimeScale set, it runs on unscaled time.
        colorTween = DOTween.To(() => alpha, x => alpha = x, value, duration)
            .SetUpdate(ignoreTimeScale);
    }

    private void SetMaterialsAlpha(Material[] materials, float value)
    {
        if (materials == null)
            return;

        for (int i = 0; i < materials.Length; i++)
        {
            var mat = materials[i];
            var color = mat.color;
            color.a = value;
            mat.color = color;
        }
    }

    private void SetMaterialsRenderQueue(Material[] materials, int value)
    {
        if (materials == null)
            return;

        for (int i = 0; i < materials.Length; i++)
        {
            var mat = materials[i];
            mat.renderQueue = value;
        }
    }

    /// <summary>
    /// Editor context-menu helper that fills renderers with every child renderer, including
    /// inactive ones.
    /// </summary>
    [ContextMenu("Find Renderers")]
    void FindRenderers()
    {
        renderers = GetComponentsInChildren<Renderer>(true);
    }
}
