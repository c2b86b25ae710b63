/*
 * Swaps an intact object for a set of physics fragments when exploded. Start shows the normal
 * group, hides the exploded group and puts every fragment to sleep with collisions off. Explode
 * runs once, enables the fragments and applies an explosion force to each, then optionally starts
 * a coroutine that switches fragments off as they come to rest or time out, and finally may
 * deactivate the whole object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CrackedObject : MonoBehaviour
{
    public UnityEvent onExploded;

    public bool isExploded { get; private set; }

    public GameObject objectGroup_NormalState;
    public GameObject objectGroup_ExplodedState;

    public Rigidbody[] fragments;
    public bool autoDeactivateFragmentsInSleeping = true;
    public float sleepThreshold = 0.005f;
    public bool forceDeactivateFragments = true;
    public float forceDeactivateFragmentsDuration = 10f;
    public bool deactivateOnAllFragmentsSlept = true;

    private void Start()
    {
        if(objectGroup_NormalState != null) { objectGroup_NormalState.SetActive(true); }
        if(objectGroup_ExplodedState != null) { objectGroup_ExplodedState.SetActive(false); }

        for (int i = 0; i < fragments.Length; i++)
        {
            if (fragments[i] == null) { continue; }
            fragments[i].detectCollisions = false;
            // Fragments start asleep with collisions off, so the hidden exploded group stays inert
            // until Explode.
            fragments[i].Sleep();
        }
    }

    public void Explode()
    {
        // Zero force and radius: the groups swap and fragments are released with no added push.
        Explode(0, transform.position, 0, 0);
    }
    public void Explode(float explosionForce)
    {
        Explode(explosionForce, transform.position, 0, 0);
    }
    public void Explode(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
    {
        // Ignored while inactive or disabled, and only the first successful call acts, since
        // isExploded is never cleared.
        if (!isActiveAndEnabled) { return; }
        if (isExploded) { return; }
        isExploded = true;
        
        if (objectGroup_NormalState != null) { objectGroup_NormalState.SetActive(false); }
        if (objectGroup_ExplodedState != null) { objectGroup_ExplodedState.SetActive(true); }

        for (int i = 0; i < fragments.Length; i++)
        {
            Rigidbody fragment = fragments[i];
            if (fragment == null) { continue; }

            // Kinematic is cleared only here, so fragments can be authored kinematic and stay put
            // until the explosion.
            fragment.isKinematic = false;
            fragment.detectCollisions = true;

            fragment.AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, mode);
        }

        if (autoDeactivateFragmentsInSleeping)
        {
            StartCoroutine(DeactivateFragmentsInSleeping());
        }

        if(onExploded != null) { onExploded.Invoke(); }
    }

    IEnumerator DeactivateFragmentsInSleeping()
    {
        // 각 파편의 sleep 문턱값 설정
        for (int i = 0; i < fragments.Length; i++)
        {
            if (fragments[i] == null) { continue; }
            fragments[i].sleepThreshold = sleepThreshold;
        }

        bool isAllFragmentsSlept = false;
        float startExplosionTime = Time.time; // 폭발시간
        while (true)
        {
            isAllFragmentsSlept = true;

            for (int i = 0; i < fragments.Length; i++)
            {
                Rigidbody fragment = fragments[i];
                if(fragment == null || !fragment.gameObject.activeSelf)
                {
                    continue;
                }

                // A fragment switches off once asleep or, with forceDeactivateFragments, once
                // forceDeactivateFragmentsDuration seconds have passed since the explosion,
                // whichever comes first.
                if (fragment.IsSleeping() || forceDeactivateFragments && Time.time - startExplosionTime > forceDeactivateFragmentsDuration)
                {
                    fragment.gameObject.SetActive(false);
                }
                else
                {
                    isAllFragmentsSlept = false;
                }

                // This yield sits inside the fragment loop, so one fragment is checked per frame:
                // 30 fragments need 30 frames per pass.
                yield return null;
            }

            // A pass counts as all slept when each fragment was missing, already inactive or
            // switched off during it.
            if (isAllFragmentsSlept)
            {
                if (deactivateOnAllFragmentsSlept)
                {
                    // Deactivating the object also ends this coroutine; isExploded stays true, so
                    // a reactivated object cannot explode again.
                    gameObject.SetActive(false);
                }

                break;
            }
            
            yield return null;
        }
    }
}
