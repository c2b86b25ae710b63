/*
 * Short-lived trigger hitbox: within hitWindow seconds of being enabled, it stuns and pushes along
 * its forward axis any non-player Entity with a status effect controller that it touches, then
 * plays sound and camera shake.
 */
using UnityEngine;

public class CatScratch : MonoBehaviour
{
    public EntityDamageType damageType;
    public float hitWindow = 0.2f;
    public float stunDuration = 2f;
    public float hitForce = 50f;
    public AudioClip hitSound;
    public CameraShakeBehaviour hitShaker;

    float activatedTime;

    void OnEnable()
    {
        // OnEnable runs on every activation, so the hit window restarts each time the object is
        // enabled again.
        activatedTime = Time.time;
    }

    /// <summary>
    /// With hitWindow 0.2 and activation at t=10.0, a contact at t=10.15 lands and one at t=10.25
    /// is ignored.
    /// </summary>
    void OnTriggerEnter(Collider otherCollider)
    {
        // Active window had expired.
        if (Time.time > activatedTime + hitWindow)
        {
            return;
        }

        Entity otherEntity = otherCollider.GetComponent<Entity>();
        if (otherEntity != null && otherEntity.entityTag != EntityTag.Player && otherEntity.statusEffectController != null)
        {
            otherEntity.Hurt(null, otherEntity.transform.position, damageType); // No damage

            // Targets that are already stunned still get hurt and pushed, but their stun is not
            // renewed and they do not count again toward the paw strike statistic.
            if (!otherEntity.statusEffectController.HasEffect<StatusEffect_Stun>())
            {
                otherEntity.statusEffectController.Add<StatusEffect_Stun>(stunDuration);

                GameDataManager.gameData.gameStatistics.stunnedEnemyCount_PawStrike++;
                Messenger.Broadcast("StunEnemyWithPawStrike");
            }

            Vector3 forceOfImpact = transform.forward * hitForce;
            otherEntity.AddForce(forceOfImpact);
            if (hitSound != null)
            {
                AudioManager.PlaySoundOneShot(hitSound);
            }

            // hitShaker is called without a null check, so it must be assigned.
            hitShaker.Shake();
        }
    }
}
