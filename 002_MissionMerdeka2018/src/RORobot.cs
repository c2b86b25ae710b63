using UnityEngine;

/// <summary>
/// Khai's robot companion. Sent in attack mode it dashes to the target position and hits what it
/// touches until its life runs out (when autoDestroy is on); in decoy mode it stays put behind its
/// decoy barrier and draws the enemies.
/// </summary>
public class RORobot : Projectile
{
    public float speed = 15f;
    public bool attackMode;
    public bool decoyMode;
    public GameObject decoyBarrier;
    public Entity originalOwnerEntity;

    private Vector3 targetPosition;
    private bool hasDestination;

    public bool InEnemyRange { get; set; }

    public void Initialize(Entity ownerEntity, ROWeapon weapon, Vector3 targetPosition)
    {
        this.ownerEntity = ownerEntity;
        if (ownerEntity != null)
        {
            entityTag = ownerEntity.entityTag;
        }

        this.targetPosition = targetPosition;
        hasDestination = true;
        elapsedTime = 0f;
        InEnemyRange = false;
    }

    protected override void Update()
    {
        base.Update();

        if (!attackMode || !hasDestination || isDestroyed || !gameObject.activeInHierarchy)
        {
            return;
        }

        Vector3 offset = targetPosition - transform.position;
        float step = speed * deltaTime;
        if (offset.magnitude <= step)
        {
            transform.position = targetPosition;
            hasDestination = false;
            return;
        }

        transform.position += offset.normalized * step;
    }
}
