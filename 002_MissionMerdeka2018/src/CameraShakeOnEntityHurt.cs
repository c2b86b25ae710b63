using UnityEngine;

/// <summary>
/// Shakes the main camera whenever the entity on this object is hurt, while enabled.
/// </summary>
public class CameraShakeOnEntityHurt : MonoBehaviour
{
    public CameraShakeSettings settings = new CameraShakeSettings();

    private Entity entity;

    private void Start()
    {
        entity = GetComponent<Entity>();
        if (entity != null)
        {
            entity.HurtEvent += OnEntityHurt;
        }
    }

    private void OnDestroy()
    {
        if (entity != null)
        {
            entity.HurtEvent -= OnEntityHurt;
        }
    }

    private void OnEntityHurt(Entity hurtEntity, Entity attacker)
    {
        if (enabled && Singleton<MainCameraController>.instance != null)
        {
            Singleton<MainCameraController>.instance.Shake(settings);
        }
    }
}
