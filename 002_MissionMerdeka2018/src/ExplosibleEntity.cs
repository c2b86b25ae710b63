/*
 * An entity that Explode kills through Kill, with no attacker.
 */
using UnityEngine;

public class ExplosibleEntity :Entity,IExplosible
{
    public void Explode(){
        Kill(null, true);
    }
}
