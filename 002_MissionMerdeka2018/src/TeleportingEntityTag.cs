using UnityEngine;

/// <summary>
/// Marks an object that has just been teleported, so the destination trigger does not send it
/// back.
/// </summary>
public class TeleportingEntityTag : MonoBehaviour
{
    public void Detach()
    {
        Destroy(this);
    }
}
