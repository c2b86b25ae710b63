/*
 * Scrolls the renderer's main texture offset each frame by speed times delta time, using scaled or
 * unscaled time as chosen.
 */
using UnityEngine;

public class TextureOffsetScroller : MonoBehaviour
{
	public Vector2 scrollSpeed;
	public bool unscaledTimeUpdate;

	private Renderer thisRenderer;
	private float deltaTime;

	private void Start()
	{
		thisRenderer = GetComponent<Renderer>();
	}

	private void Update ()
	{
		deltaTime = unscaledTimeUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector2 offset = thisRenderer.material.mainTextureOffset;
		// The offset keeps accumulating without wrapping; e.g. speed (0.5, 0) at 60 fps adds about
		// 0.0083 to x each frame.
		offset += scrollSpeed * deltaTime;
		thisRenderer.material.mainTextureOffset = offset;
	}
}
