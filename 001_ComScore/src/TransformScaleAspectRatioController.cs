/*
 * Once, in Awake, multiplies the local scale by the ratio of the screen aspect to the reference
 * aspect, optionally clamping each axis.
 */
using UnityEngine;

public class TransformScaleAspectRatioController : MonoBehaviour
{
	public bool clampScale;
	public float scaleMin;
	public float aspectRatioWidth = 3.0f;
	public float aspectRatioHeight = 4.0f;
	public bool updateTransformScale = true;
	public float scaleMax = 1.0f;

	private void Awake()
	{
		if(updateTransformScale)
		{
			Vector3 scale = transform.localScale;
			scale *= scaleModifier;
			if(clampScale)
			{
				scale.x = Mathf.Clamp(scale.x, scaleMin, scaleMax);
				scale.y = Mathf.Clamp(scale.y, scaleMin, scaleMax);
				scale.z = Mathf.Clamp(scale.z, scaleMin, scaleMax);
			}
			transform.localScale = scale;
		}
	}

	public float scaleModifier
	{
		get
		{
			// E.g. a 1080x1920 screen (0.5625) against 3:4 (0.75) gives a modifier of 0.75.
			return ((float)Screen.width / Screen.height) / (aspectRatioWidth / aspectRatioHeight);
		}
	}
}
