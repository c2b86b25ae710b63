/*
 * Draws a jagged lightning bolt with two LineRenderers, with points running along the z axis from
 * the origin. On enable, and on each frame the bolt is visible, UpdateLightningLine aims the
 * object at endPoint if one is set and measures the length. It then rebuilds the bolt with random
 * sideways jitter, while the glow gets a random width and just two points. SetEndPointPosition
 * moves the end point and shows the hit effect there, and OnDisable hides it.
 */
using System;
using UnityEngine;

public class LightningLine : MonoBehaviour
{
    public LineRenderer lightningLine;
    public LineRenderer lightningGlow;
    public Transform endPoint;
    public Transform lightningHitEffect;
    public Vector3 lightningHitEffectOffset = new Vector3(0, 0, -10);

    private Transform thisTransform;

    public float lightningThickness = 1.5f;
    public float random = 1f;
    public float smoothness = 30f;
    public float meshDetailMultiplier = 0.025f;
    public float defaultLightningLength = 100f;

    public float defaultGlowThickness = 50f;
    public float glowThicknessExpansionRange = 30f;

    private void Awake()
    {
        if (lightningLine == null)
        {
            lightningLine = GetComponent<LineRenderer>();
        }

        thisTransform = transform;
    }

    private void OnEnable()
    {
        UpdateLightningLine();
    }

    private void Update()
    {
        if (!lightningLine.isVisible)
        {
            return;
        }

        UpdateLightningLine();
    }

    private void UpdateLightningLine()
    {
        lightningLine.startWidth = lightningThickness;
        lightningLine.endWidth = lightningThickness;

        // Default lightning length
        float lightningLength = defaultLightningLength;

        // If an endpoint is set, calculate the length
        if (endPoint != null)
        {
            thisTransform.LookAt(endPoint);
            lightningLength = Vector3.Distance(thisTransform.position, endPoint.position);
        }

        // Point count scales with length: 100 units times 0.025 gives 4 segments. Lengths up to 20
        // round to 0, which leaves the existing points as they are except the first.
        int detail = Mathf.RoundToInt(lightningLength * meshDetailMultiplier);

        // Glow width is drawn again on every call, between 20 and 80 with the defaults, so the
        // glow flickers.
        float currentGlowThickness = UnityEngine.Random.Range(-glowThicknessExpansionRange, glowThicknessExpansionRange) +
            defaultGlowThickness;

        lightningGlow.startWidth = currentGlowThickness;
        lightningGlow.endWidth = currentGlowThickness;

        lightningLine.SetPosition(0, Vector3.zero);
        lightningGlow.SetPosition(0, Vector3.zero);

        if (detail > 0)
        {
            // +1 is for the end point position
            lightningLine.positionCount = detail + 1;
            // The glow is a straight two-point line from the origin to the end.
            lightningGlow.positionCount = 2;

            // Randomize the texture being used for the bolt.
            lightningLine.material.mainTextureOffset = new Vector2(
                UnityEngine.Random.value, lightningLine.material.mainTextureOffset.y);

            // Scale the texture being used for the bolt based on its length.
            lightningLine.material.mainTextureScale = new Vector2(
                lightningLength / smoothness, lightningLine.material.mainTextureScale.y);

            // Calculate the lightning line segment part.
            float increase = lightningLength / detail;

            // Point i sits at z = i * increase, with x and y jittered by up to ±random. The last
            // point has no jitter, so the bolt meets its end: length 100 with detail 4 gives z of
            // 25, 50, 75 and 100.
            for (int i = 1; i < detail + 1; i++)
            {
                // Last point (end point)
                if (i == detail)
                {
                    Vector3 end = new Vector3(0, 0, lightningLength);
                    lightningLine.SetPosition(i, end);
                    lightningGlow.SetPosition(1, end);
                }
                // Somewhere in-between
                else
                {
                    Vector3 point = new Vector3(UnityEngine.Random.Range(-random, random),
                    UnityEngine.Random.Range(-random, random), i * increase);
                    lightningLine.SetPosition(i, point);
                }
            }
        }
    }

    private void OnDisable()
    {
        if (lightningHitEffect != null)
        {
            lightningHitEffect.gameObject.SetActive(false);
        }
    }

    public void SetEndPointPosition(Vector3 newPosition)
    {
        // endPoint must be assigned. The hit effect goes to the end point plus
        // lightningHitEffectOffset in world axes.
        endPoint.position = newPosition;

        if (lightningHitEffect != null)
        {
            if (!lightningHitEffect.gameObject.activeInHierarchy)
            {
                lightningHitEffect.gameObject.SetActive(true);
            }

            lightningHitEffect.position = endPoint.position + lightningHitEffectOffset;
        }
    }
}
