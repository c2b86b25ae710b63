using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The arena's fights: the player against each enemy the rounds spawn, nearest first; the enemies' shots and the
/// player's yoyo hit what they meet.</summary>
public static partial class Program
{
    static readonly HashSet<Enemy> watchedArenaEnemies = new HashSet<Enemy>(), attackedArenaEnemies = new HashSet<Enemy>();

    static string ArenaName(Entity entity) { return entity.name.Replace("(Clone)", ""); }

    /// <summary>One frame of the arena: each enemy shot that meets the player hits it; beaten, the player revives for cron. New enemies
    /// are printed.</summary>
    static void ArenaStep()
    {
        Engine.Step(1f / 30f);
        foreach (GenericEnemy enemy in UnityEngine.Object.FindObjectsOfType<GenericEnemy>().Where(e => !e.isDestroyed)) WatchArenaEnemy(enemy);
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        foreach (Projectile shot in UnityEngine.Object.FindObjectsOfType<Projectile>().Where(p => !p.isDestroyed && p.ownerEntity is Enemy))
            if ((PlayerCollider.ClosestPoint(shot.transform.position) - shot.transform.position).magnitude < 0.5f)
            {
                shot.gameObject.SendMessage("OnTriggerEnter", PlayerCollider, SendMessageOptions.DontRequireReceiver);
                Console.WriteLine(ArenaName(shot.ownerEntity) + "'s " + ArenaName(shot) + " hit the player: hp " + player.hp);
            }
        if (GameManager.instance.gameState == GameState.GameOver && player.hp <= 0)
        {
            Engine.Run(1f);
            ReviveOrNot();
        }
    }

    /// <summary>Fights the enemy nearest the player, or waits half a second for the next wave.</summary>
    static void FightNearestArenaEnemy()
    {
        ArenaStep();
        Vector3 position = PlayerCharactersManager.instance.selectedPlayer.transform.position;
        GenericEnemy[] enemies = UnityEngine.Object.FindObjectsOfType<GenericEnemy>().Where(e => !e.isDestroyed)
            .OrderBy(e => (e.transform.position - position).sqrMagnitude).ToArray();
        if (enemies.Length > 0) FightArenaEnemy(enemies[0]);
        else for (int i = 0; i < 15; i++) ArenaStep();
    }

    /// <summary>Prints a new enemy with its class, then its states as they change (a drone has none: it goes for the player and
    /// shoots).</summary>
    static void WatchArenaEnemy(Enemy enemy)
    {
        var droid = enemy as EnemyCodeDroid;
        var soldier = enemy as EnemyCodeSoldier;
        // One not started yet has no state machine: it is watched from a later frame.
        if ((droid != null && droid.stateMachine == null) || (soldier != null && soldier.stateMachine == null) || !watchedArenaEnemies.Add(enemy)) return;
        Console.WriteLine("Arena enemy " + enemy.enemyId + " (" + enemy.GetType().Name + "): hp " + enemy.hp);
        if (droid != null) droid.stateMachine.onStateChanged += () => Console.WriteLine(ArenaName(enemy) + ": " + droid.stateMachine.currentState.GetType().Name);
        if (soldier != null) soldier.stateMachine.onStateChanged += () => Console.WriteLine(ArenaName(enemy) + ": " + soldier.stateMachine.currentState.GetType().Name);
    }

    /// <summary>The enemy gets its first attack in (a shot, or a grenade in hand; for five seconds at most), then each yoyo the
    /// player throws hits the enemy it meets, until <paramref name="enemy"/> is destroyed.</summary>
    static void FightArenaEnemy(GenericEnemy enemy)
    {
        PlayerEntity player = PlayerCharactersManager.instance.selectedPlayer;
        bool attacked = attackedArenaEnemies.Contains(enemy);
        Action<Projectile> fired = shot => attacked = true;
        RangedWeapon[] weapons = enemy.GetComponentsInChildren<RangedWeapon>();
        foreach (RangedWeapon weapon in weapons) weapon.ProjectileSpawnedEvent += fired;
        for (int i = 0; i < 150 && !attacked && GameManager.instance.gameState == GameState.Started; i++)
        {
            ArenaStep();
            attacked |= UnityEngine.Object.FindObjectsOfType<Grenade>().Any(g => g.ownerEntity == enemy);
        }
        foreach (RangedWeapon weapon in weapons) weapon.ProjectileSpawnedEvent -= fired;
        attackedArenaEnemies.Add(enemy);

        var button = UnityEngine.Object.FindObjectOfType<PrimaryActionButton>();
        VirtualJoystick stick = ((VirtualJoystickAdapter)VirtualPadController.instance.movementJoystickAdapter).virtualJoystick;
        for (int tries = 0; tries < 20 && !enemy.isDestroyed && GameManager.instance.gameState == GameState.Started; tries++)
        {
            // The player turns to the enemy on the stick, and runs at it while it is out of the yoyo's reach.
            for (int i = 0; i < 90 && (i < 5 || (enemy.transform.position - player.transform.position).magnitude > 4f); i++)
            {
                Vector3 run = (enemy.transform.position - player.transform.position).normalized;
                stick.axis = new Vector2(run.x, run.z);
                ArenaStep();
            }
            stick.axis = Vector2.zero;
            button.OnPointerDown();
            ArenaStep();
            button.OnPointerUp();
            YoyoBall ball = UnityEngine.Object.FindObjectOfType<YoyoBall>();
            Enemy met = null;
            for (int i = 0; i < 30 && ball != null && met == null; i++)
            {
                ArenaStep();
                Vector3 at = ball.transform.position;
                met = UnityEngine.Object.FindObjectsOfType<Enemy>().FirstOrDefault(e => !e.isDestroyed && (e.mainCollider.ClosestPoint(at) - at).magnitude < 0.5f);
            }
            if (met != null)
            {
                ball.gameObject.SendMessage("OnTriggerEnter", met.mainCollider, SendMessageOptions.DontRequireReceiver);
                Console.WriteLine("Yoyo hit " + ArenaName(met) + ": hp " + met.hp + (met.isDestroyed ? " (destroyed)" : met.isHurt ? " (hurt)" : ""));
            }
            for (int i = 0; i < 15; i++) ArenaStep();
        }
        MissionRecord droidHunt = GameDataManager.gameData.GetMissionRecord("Mission_DestroyCodeDroid");
        Console.WriteLine("Destroyed enemies (save): " + GameDataManager.gameData.gameStatistics.destroyedEnemyCount + ", score now " + GameManager.instance.CalculateScore()
            + (droidHunt != null ? ", Droid Hunt " + droidHunt.progress + "/10" : ""));
    }
}
