/*
 * A crate that kills itself through Kill whenever its DamageTrigger reports damaging an entity,
 * provided destroyOnContact is set.
 */
using UnityEngine;

public class Crate_Damageable : Crate
{
    public DamageTrigger damageTrigger;
    public bool destroyOnContact = true;

    protected override void Start()
    {
        base.Start();

        damageTrigger.EntityDamagedEvent += OnEntityDamaged;
    }

    private void OnEntityDamaged(Entity otherEntity)
    {
        if (destroyOnContact)
        {
            Kill(null, true);
        }
    }
}
