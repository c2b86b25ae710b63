using System;
using System.Linq;
using UnityEngine;

/// <summary>The gadgets used in the jobs (their prefabs: host/ScenesGadgets.cs).</summary>
public static partial class Program
{
    /// <summary>
    /// A soldier of the horde reaches Bakar by the flag and swings at him: hurt, Bakar may raise his plasma shield (his
    /// ForceBarrier gadget), and the soldier's next swing does not pass it.
    /// </summary>
    static void SwingAtBakar(EnemyCodeSoldier_Baton soldier)
    {
        if (soldier == null) return;
        PlayerEntity bakar = PlayerCharactersManager.instance.GetPlayer(CharacterId.Bakar);
        for (float t = 0f; t < 20f && (soldier.transform.position - bakar.transform.position).magnitude > 3f; t += 1f / 30f) Engine.Step(1f / 30f);
        float distance = (soldier.transform.position - bakar.transform.position).magnitude;
        int hurt = 0;
        bakar.HurtEvent += (entity, attacker) => hurt++;
        for (int swings = 0; swings < 60 && !bakar.invulnerable; swings++)
        {
            SwingAt(soldier, bakar.mainCollider);
            Engine.Run(bakar.hurtDuration + 0.1f);
        }
        Barrier barrier = bakar.GetComponentInChildren<Barrier>();
        Console.WriteLine("Merdeka 2018: " + soldier.name.Replace("(Clone)", "") + " (" + distance.ToString("0.0") + " m away) hit Bakar " + hurt + " times: plasma shield "
            + (barrier != null && barrier.gameObject.activeInHierarchy ? "raised" : "down") + ", energy " + (int)bakar.energy);
        int hurtBefore = hurt;
        SwingAt(soldier, bakar.mainCollider);
        Console.WriteLine("Merdeka 2018: the next swing at Bakar " + (hurt > hurtBefore ? "hurt him" : "was blocked by his shield"));
    }

    /// <summary>
    /// The player throws the fire bomb of gadget slot <paramref name="slot"/> once the nearest target her weapon sees is within
    /// a throw; where it reaches a soldier it hits him and bursts.
    /// </summary>
    static void ThrowFireBomb(int slot)
    {
        var actions = (PlayerActionController)PlayerCharactersManager.instance.selectedPlayer.actionController;
        Transform target = actions.equippedWeapon.nearestTarget;
        for (float t = 0f; t < 10f && (target == null || (target.position - actions.transform.position).magnitude > 4.5f); t += 1f / 30f)
        {
            Engine.Step(1f / 30f);
            target = actions.equippedWeapon.nearestTarget;
        }
        actions.OnSecondaryActionButtonDown(slot);
        Engine.Step(1f / 30f);
        actions.OnSecondaryActionButtonUp(slot);
        FireBomb bomb = UnityEngine.Object.FindObjectsOfType<FireBomb>().FirstOrDefault(b => !b.isDestroyed && b.ownerEntity == actions.playerEntity);
        while (bomb != null && !bomb.isDestroyed && bomb.gameObject.activeInHierarchy)
        {
            EnemyCodeSoldier soldier = UnityEngine.Object.FindObjectsOfType<EnemyCodeSoldier>()
                .FirstOrDefault(e => !e.isDestroyed && (bomb.transform.position - e.transform.position).magnitude < 1.5f);
            if (soldier != null)
            {
                int hp = soldier.hp;
                string name = soldier.name;
                bomb.gameObject.SendMessage("OnTriggerEnter", soldier.mainCollider, SendMessageOptions.DontRequireReceiver);
                Engine.Run(0.5f);
                Console.WriteLine(actions.playerEntity.characterId + "'s FireBomb hit " + name + " and burst: hp " + hp + " -> " + soldier.hp
                    + (soldier.isDestroyed ? " (destroyed)" : ""));
                return;
            }
            Engine.Step(1f / 30f);
        }
        Console.WriteLine(actions.playerEntity.characterId + "'s FireBomb " + (bomb == null ? "was not thrown" : "reached no soldier"));
    }
}
