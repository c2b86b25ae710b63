/*
 * Two trigger components that react only to colliders carrying a PlayerEntity. The first sets a
 * list of objects active or inactive on enter and on exit, and can switch itself off after the
 * player leaves. The second fades the material alpha of a list of objects down on enter and back
 * up on exit, one step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectActivateDeactivateScript : MonoBehaviour
{
    public GameObject[] objects;
    public bool inActivate;
    public bool outActivate = true;
    public bool deactivateSelfOnLeft;

    private void OnTriggerEnter(Collider col)
    {
        var player = col.GetComponent<PlayerEntity>();

        if (player != null)
        {
            for (var i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    continue;
                }

                // All listed objects get the same state: inActivate on enter and outActivate on
                // exit.
                objects[i].SetActive(inActivate);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        var player = col.GetComponent<PlayerEntity>();

        if (player != null)
        {
            for (var i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    continue;
                }

                objects[i].SetActive(outActivate);
            }

            // Self-deactivation happens only after the exit state has been applied.
            if (deactivateSelfOnLeft)
            {
                gameObject.SetActive(false);
            }
        }
    }

    // helper
    private void OnDrawGizmos()
    {
        if (objects != null && objects.Length > 0)
        {
            for (var i = 0; i < objects.Length; i++)
            {
                if (objects[i] == null)
                {
                    continue;
                }

                // Draws a line from this trigger to each listed object so the links show in the
                // Scene view.
                Debug.DrawLine(objects[i].transform.position, transform.position);
            }
        }
    }
}

public class ObjectFadeInOutScript : MonoBehaviour
{
    public GameObject[] objects;
    /// <summary>
    /// fadeRate is the alpha change per second; minAlpha is the floor for fading out.
    /// </summary>
    public float fadeRate = 2;
    public float minAlpha = 0.2f;

    private void OnTriggerEnter(Collider col)
    {
        var player = col.GetComponent<PlayerEntity>();

        if (player != null)
        {
            // StopAllCoroutines ends whichever fade is running before the other one starts.
            StopAllCoroutines();
            StartCoroutine(FadeOut());
        }
    }

    private void OnTriggerExit(Collider col)
    {
        var player = col.GetComponent<PlayerEntity>();

        if (player != null)
        {
            StopAllCoroutines();
            StartCoroutine(FadeIn());
        }
    }

    // coroutines
    private IEnumerator FadeIn()
    {
        // Each frame changes alpha by one step, fadeRate * deltaTime, for example 2 * 0.016
        // = 0.032.
        var fading = true;
        // The loop ends on the first frame in which no object changed, so alpha can finish
        // slightly above 1; for example, 0.99 plus 0.032 gives 1.022.
        while (fading)
        {
            fading = false;
            // Every entry must be non-null and have a Renderer, because neither fade loop checks
            // for them.
            foreach (GameObject obj in objects)
            {
                var materialRenderer = obj.GetComponent<Renderer>();
                // Renderer.material gives this renderer its own material instance, so objects that
                // share a material are faded separately.
                var matColor = materialRenderer.material.color;

                if (matColor.a < 1)
                {
                    matColor.a += fadeRate * Time.deltaTime;
                    materialRenderer.material.color = matColor;
                    fading = true;
                }
            }

            yield return null;
        }
    }

    private IEnumerator FadeOut()
    {
        var fading = true;
        // Stops once every alpha is at or below minAlpha. Alpha can end below the floor; for
        // example, 0.21 minus 0.032 gives 0.178.
        while (fading)
        {
            fading = false;
        foreach (GameObject obj in objects)
        {
            var materialRenderer = obj.GetComponent<Renderer>();
            var matColor = materialRenderer.material.color;

            if (matColor.a > minAlpha)
            {
                matColor.a -= fadeRate * Time.deltaTime;
                materialRenderer.material.color = matColor;
                fading = true;
            }
        }

        yield return null;
        }
    }
}
