/*
 * Records the entering player's hp, then deactivates itself. GetFloat returns that recorded value,
 * or zero if nothing has entered yet.
 */
using UnityEngine;

public class HpFloatGetter : FloatGetter
{
    private float playerHP;

    protected virtual void OnTriggerEnter(Collider col)
    {
        var player = col.GetComponent<PlayerEntity>();
        playerHP = player.hp;

        gameObject.SetActive(false);
    }

    public override float GetFloat()
    {
        return playerHP;
    }
}
