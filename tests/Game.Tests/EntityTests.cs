/*
 * Checks how entities take contact damage, die, return from a pool and carry timed status effects,
 * by building a player and a code soldier in the running engine and advancing game time with
 * Engine.Step and Engine.Run. LevelWithSoldier loads level 1 from a fresh game, steps until play
 * has started, and then adds a soldier with its own status effect child, so most tests act inside
 * a live level. BuildPlayer makes a separate player at 10 of 10 hp, which the damage cases count
 * down from. The infinite-hp and power boost tests skip the level and need only TestGame.Fresh
 * before building.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules of Entity and of the status effects, through PlayerEntity and the code soldier of level 1.</summary>
public class EntityTests
{
    /// <summary>A player as a level scene holds one: a collider, PlayerEntity and its status effect controller.</summary>
    static PlayerEntity BuildPlayer()
    {
        // The player is assigned inside the Build callback and used right after it, so Build has
        // run the callback by the time it returns.
        PlayerEntity player = null;
        Engine.Build(() =>
        {
            var go = new GameObject("Player", typeof(CapsuleCollider));
            go.tag = "Player";
            player = go.AddComponent<PlayerEntity>();
            player.characterId = CharacterId.Ali;
            player.entityTag = EntityTag.Player;
            // The controller sits on a child object, and the tests later find active effects
            // through GetComponentsInChildren on the entity.
            var effects = new GameObject("StatusEffects").AddComponent<StatusEffectController>();
            effects.transform.SetParent(go.transform, false);
        });
        // Hp is set after building, so every damage case starts from 10 and a loss reads as 10
        // minus the hit.
        player.hpMax = 10;
        player.hp = 10;
        return player;
    }

    static EnemyCodeSoldier_Baton BuildSoldier(string name)
    {
        // Places the soldier at (10, 0, 30) and gives it a StatusEffects child like the player's;
        // callers wrap this in Engine.Build or Engine.BuildAsset.
        EnemyCodeSoldier_Baton soldier = Scenes.BuildCodeSoldier(name, new Vector3(10f, 0f, 30f));
        new GameObject("StatusEffects", typeof(StatusEffectController)).transform.SetParent(soldier.transform, false);
        return soldier;
    }

    /// <summary>Level 1 played up to its start (its tutorials closed as the player does), with a soldier out of the way.</summary>
    static EnemyCodeSoldier_Baton LevelWithSoldier()
    {
        TestGame.Fresh();
        TestGame.Load(LevelInfoManager.GetLevelSceneName(1));
        // At most 600 steps of 1/30 s, about 20 s of game time, until the state is Started and no
        // game event is still running.
        for (int i = 0; i < 600 && (GameManager.instance.gameState != GameState.Started || GameEventManager.instance.isProcessingEvent); i++)
        {
            if (GameUIManager.instance.tutorialPanelController.viewState == ViewState.Shown) Scenes.Tap("TutorialClose");
            Engine.Step(1f / 30f);
        }
        Assert.False(GameManager.instance.isPaused);
        EnemyCodeSoldier_Baton soldier = null;
        Engine.Build(() => soldier = BuildSoldier("Soldier"));
        Engine.Step();
        return soldier;
    }

    [Fact]
    public void SlowSoldierStillMoves()
    {
        EnemyCodeSoldier_Baton soldier = LevelWithSoldier();
        soldier.drag = 0f;
        Vector3 start = soldier.transform.position;
        // 30 steps of 1/30 s at 0.2 units per second would move about 0.2 units; the check asks
        // for more than 0.15, leaving a margin.
        for (int i = 0; i < 30; i++)
        {
            soldier.velocity = new Vector3(0.2f, 0f, 0f);
            Engine.Step(1f / 30f);
        }
        Assert.True(soldier.transform.position.x - start.x > 0.15f);
    }

    /// <summary>
    /// Expected loss is contact damage 3 times the attack multiplier, minus defense times defense
    /// multiplier, unless defense is broken: row two gives 3 × 2 − 1 × 1 = 5, row three 3 − 1 × 2 =
    /// 1, row four 3 − 3 = 0 with no hurt state, and the last row ignores the defense of 3 and
    /// loses 3.
    /// </summary>
    [Theory]
    [InlineData(1f, 0, 1f, false, 3)]
    [InlineData(2f, 1, 1f, false, 5)]
    [InlineData(1f, 1, 2f, false, 1)]
    [InlineData(1f, 3, 1f, false, 0)]
    [InlineData(1f, 3, 1f, true, 3)]
    public void ContactHitCountsTheAttackersMultiplierAgainstTheDefense(float attackMultiplier, int defense, float defenseMultiplier, bool breakDefense, int loss)
    {
        EnemyCodeSoldier_Baton soldier = LevelWithSoldier();
        PlayerEntity player = BuildPlayer();
        player.defense = defense;
        player.defenseMultiplier = defenseMultiplier;
        soldier.contactDamage = 3;
        soldier.attackMultiplier = attackMultiplier;
        soldier.contactDamageBreakDefense = breakDefense;

        // The message goes straight to the soldier with the player's collider, so the hit runs
        // without waiting on physics contacts.
        soldier.gameObject.SendMessage("OnCollisionEnter", new Collision(player.mainCollider));
        Assert.Equal(10 - loss, player.hp);
        Assert.Equal(loss > 0, player.isHurt);
    }

    [Fact]
    public void AnEnemyDiesOnceAndIsCountedOnce()
    {
        EnemyCodeSoldier_Baton soldier = LevelWithSoldier();
        PlayerEntity player = BuildPlayer();
        int deaths = 0;
        // Counts every DeathEvent raised, so a second death from the extra damage or from Kill
        // would show as 2.
        soldier.DeathEvent += (entity, attacker) => deaths++;

        soldier.ApplyDamage(5, soldier.transform.position, player);
        soldier.ApplyDamage(5, soldier.transform.position, player);
        soldier.Kill();
        Assert.Equal(1, deaths);
        Assert.Equal(1, GameDataManager.gameData.gameStatistics.destroyedEnemyCount);
        Engine.Step();
        // Unity's overloaded == reports a destroyed object as null, so this confirms the step
        // after death destroyed the soldier.
        Assert.True(soldier == null);
    }

    [Fact]
    public void InfiniteHpIsHurtButNeverLosesHpOrDies()
    {
        TestGame.Fresh();
        PlayerEntity player = BuildPlayer();
        player.infiniteHp = true;

        // 50 damage far exceeds 10 hp and Kill follows, yet with infiniteHp neither lowers hp nor
        // destroys the player.
        player.ApplyDamage(50, Vector3.zero, null);
        player.Kill();
        Assert.Equal(10, player.hp);
        Assert.True(player.isHurt && !player.isDestroyed && player.gameObject.activeSelf);
        Engine.Run(0.6f);
        Assert.False(player.isHurt);
    }

    [Fact]
    public void APooledEnemyComesBackFromTheWaveWithItsStatsReset()
    {
        LevelWithSoldier();
        Enemy prefab = Engine.BuildAsset(() => BuildSoldier("Pooled").gameObject).GetComponent<Enemy>();
        EnemyInstantiationWave wave = null;
        Engine.Build(() =>
        {
            wave = Scenes.Add<EnemyInstantiationWave>("Wave");
            // One spawn point, a pool of one, a fixed 1 s interval and two spawns: the second
            // spawn has to reuse the killed enemy.
            wave.spawnPoints = new[] { wave.transform };
            wave.enemyPrefabs = new[] { prefab };
            wave.initialPoolSize = 1;
            wave.spawnIntervalRange = new FloatRange(1f, 1f);
            wave.maxSpawnCount = 2;
        });
        Engine.Step();
        wave.Activate();
        Engine.Step();
        Enemy enemy = Object.FindObjectsOfType<Enemy>().Single(e => e.name.StartsWith("Pooled"));
        enemy.statusEffectController.Add<StatusEffect_Stun>(10f);
        enemy.ApplyDamage(1, Vector3.zero, null);
        enemy.Kill();
        // A killed pooled enemy is deactivated rather than destroyed, which lets the wave reuse
        // the same object.
        Assert.False(enemy.gameObject.activeSelf);

        // 1.1 s passes the 1 s interval; the 10 s stun would still be running, so its absence
        // shows the reuse cleared effects along with hp and the hurt and destroyed flags.
        Engine.Run(1.1f);
        Assert.True(enemy.gameObject.activeSelf);
        Assert.Equal(enemy.hpMax, enemy.hp);
        Assert.False(enemy.isDestroyed || enemy.isImmobilize || enemy.isHurt);
    }

    [Fact]
    public void PowerBoostHoldsThroughHitsUntilItsTimeEnds()
    {
        TestGame.Fresh();
        PlayerEntity player = BuildPlayer();
        var boost = new GameObject("Boost").AddComponent<ApplyPowerBoost>();
        boost.statusEffectController = player.statusEffectController;
        boost.powerBoost = PowerBoostType.AttackDefenseBoost;
        boost.duration = 2f;

        boost.Apply();
        player.ApplyDamage(4, Vector3.zero, null);
        // The boosted player takes the 4 damage, 10 to 8 hp, and the boost survives the hit.
        Assert.Equal(8, player.hp);
        Assert.Equal(new[] { 2f, 2f }, new[] { player.attackMultiplier, player.defenseMultiplier });
        // At 1.9 s the boost holds; 0.2 s more passes its 2 s, after which both multipliers are
        // back at 1 and no StatusEffect remains.
        Engine.Run(1.9f);
        Assert.Equal(2f, player.attackMultiplier);
        Engine.Run(0.2f);
        Assert.Equal(new[] { 1f, 1f }, new[] { player.attackMultiplier, player.defenseMultiplier });
        Assert.Empty(player.GetComponentsInChildren<StatusEffect>());
    }

    [Fact]
    public void AStunAgainIsRenewedNotStackedAndAHitEndsIt()
    {
        EnemyCodeSoldier_Baton soldier = LevelWithSoldier();
        soldier.statusEffectController.Add<StatusEffect_Stun>(1f);
        Assert.True(soldier.isImmobilize);
        Engine.Run(0.8f);
        // At 0.8 s a second stun renews the first instead of adding another effect.
        soldier.statusEffectController.Add<StatusEffect_Stun>(1f);
        Assert.Single(soldier.GetComponentsInChildren<StatusEffect>());
        // At 1.3 s the first stun would have ended, yet the soldier stays immobilized; at 1.9 s,
        // 1.1 s after the renewal, it is free.
        Engine.Run(0.5f);
        Assert.True(soldier.isImmobilize);
        Engine.Run(0.6f);
        Assert.False(soldier.isImmobilize);

        soldier.statusEffectController.Add<StatusEffect_Stun>(1f);
        soldier.ApplyDamage(1, Vector3.zero, null);
        Assert.False(soldier.isImmobilize);
    }

    [Fact]
    public void AFireBombFromItsGadgetSlotHitsTheSoldierAndItsBlastFinishesHim()
    {
        EnemyCodeSoldier_Baton soldier = LevelWithSoldier();
        PlayerEntity ali = PlayerCharactersManager.instance.selectedPlayer;
        soldier.transform.position = ali.transform.position + ali.transform.forward * 5f;
        ali.playerActionController.EquipGadget(GadgetId.FireBomb, 0);

        // Down, one 1/30 s step, then up on slot 0 throws the bomb; the lookup takes the only bomb
        // not yet destroyed.
        ali.playerActionController.OnSecondaryActionButtonDown(0);
        Engine.Step(1f / 30f);
        ali.playerActionController.OnSecondaryActionButtonUp(0);
        FireBomb bomb = UnityEngine.Object.FindObjectsOfType<FireBomb>().Single(b => !b.isDestroyed);
        // At most 30 frames, 1 s, while the bomb is farther than 1.5 units away; the trigger
        // message is then sent directly so the hit does not depend on physics.
        for (int i = 0; i < 30 && (bomb.transform.position - soldier.transform.position).magnitude > 1.5f; i++) Engine.Step(1f / 30f);
        bomb.gameObject.SendMessage("OnTriggerEnter", soldier.mainCollider);
        Assert.Equal(2, soldier.hp);
        // The blast within 0.5 s finishes the soldier left at 2 hp, and the throw is counted once
        // in the statistics.
        Engine.Run(0.5f);
        Assert.True(soldier.isDestroyed);
        Assert.Equal(1, GameDataManager.gameData.gameStatistics.usageCount_FireBomb);
    }
}
