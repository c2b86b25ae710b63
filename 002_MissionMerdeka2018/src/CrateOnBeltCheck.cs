/*
 * Holds a flag read through IsMoving, reset to false on Start and on each OnEnable, and stops the
 * stored coroutine, if set, when disabled.
 */
using UnityEngine;

public class CrateOnBeltCheck : MonoBehaviour
{
    public bool crateOnMovingBelt;
    public GameObject belt;
    public Coroutine coroutine;

    // Start is called before the first frame update
    void Start()
    {
        crateOnMovingBelt = false;
    }

    public bool IsMoving()
    {
        return crateOnMovingBelt;
    }


    public void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        
        Debug.Log("Disable");
    }

    public void OnEnable()
    {
        crateOnMovingBelt = false;
        Debug.Log("Enable");
    }
}
