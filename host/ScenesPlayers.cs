using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The prefabs of Mika, Rudy, Roza and Khai (Players/Prefabs/Player + id), each from the character's own classes with the
/// weapon of PlayerData.xml, and the level intros of the ranked missions where they join Ali.
/// </summary>
public static partial class Scenes
{
    static void RegisterPlayerPrefabs()
    {
        Resources.Register(ProjectConstants.Resources.PLAYER_MIKA, BuildPlayerMika);
        Resources.Register(ProjectConstants.Resources.PLAYER_RUDY, BuildPlayerRudy);
        Resources.Register(ProjectConstants.Resources.PLAYER_ROZA, BuildPlayerRoza);
        Resources.Register(ProjectConstants.Resources.PLAYER_KHAI, BuildPlayerKhai);
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_RANK_1_MISSION_1, () => LevelEvent<LevelIntro_Rank_1_Mission_1>("LevelIntro_Rank_1_Mission_1"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_RANK_1_MISSION_2, () => LevelEvent<LevelIntro_Rank_1_Mission_2>("LevelIntro_Rank_1_Mission_2"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_RANK_1_MISSION_3, () => LevelEvent<LevelIntro_Rank_1_Mission_3>("LevelIntro_Rank_1_Mission_3"));
        Resources.Register(ProjectConstants.Resources.LEVEL_INTRO_RANK_1_MISSION_4, () => LevelEvent<LevelIntro_Rank_1_Mission_4>("LevelIntro_Rank_1_Mission_4"));
    }

    /// <summary>The animator controller of a model: its state machine behaviours, and its clips, each played by the state of its
    /// name and calling its event (the model's relay passes it on) at <c>eventTime</c>.</summary>
    static RuntimeAnimatorController PlayerAnimatorAsset(StateMachineBehaviour[] behaviours, params (string state, float length, string eventName, float eventTime)[] clips)
    {
        var controller = new RuntimeAnimatorController { behaviours = behaviours };
        controller.animationClips = System.Array.ConvertAll(clips, c => new AnimationClip
        {
            name = c.state,
            length = c.length,
            events = new[] { new AnimationEvent { functionName = c.eventName, time = c.eventTime } },
        });
        return controller;
    }

    /// <summary>A melee model's hitboxes (a player's, or a baton soldier's disguise): one group before the model, switched on during a swing.</summary>
    static EntityHitboxBinder PlayerHitboxes(EntityModel model)
    {
        var binder = model.gameObject.AddComponent<EntityHitboxBinder>();
        var group = InactiveChild("HitBoxes", model.transform);
        var hitbox = Add<HitBox>("HitBox", group.transform);
        hitbox.transform.localPosition = new Vector3(0f, 1f, 1f);
        hitbox.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        binder.hitBoxes = new[] { hitbox };
        binder.hitBoxGroups = new[] { group.transform };
        return binder;
    }

    /// <summary>Mika in her combat armor: a three-hit combo, and the slam whose landing (the Slam clip's event) blasts the enemies
    /// around her slam point.</summary>
    static GameObject BuildPlayerMika()
    {
        var armor = new GameObject("CombatArmor").AddComponent<CombatArmor>();
        armor.statsList = new[] { new CombatGloveLevelStats { maxHitCount = 3 } };
        armor.powerSmashBlastEffectPrefab = GadgetEffect("PowerSmashBlast");
        armor.slamPoint = ModePoint("SlamPoint", armor.transform, Vector3.zero);
        armor.slamPoint.localPosition = new Vector3(0f, -1f, 1f);
        armor.explosionTargetLayers = 1 << ProjectConstants.Layers.ENEMY;
        PlayerEntity mika = BuildModePlayer<PlayerAnimatorController_Mika>(CharacterId.Mika, armor);
        var model = WearModel<PlayerModel_Mika, PlayerCostumeController_Mika>(mika);
        model.hitboxBinder = PlayerHitboxes(model);
        ((PlayerCostumeController_Mika)mika.playerCostumeController).weapon = armor;
        model.gameObject.AddComponent<PlayerAnimationEventRelay_Mika>();
        var hit = ScriptableObject.CreateInstance<MikaAttackAnimationStateMachine>();
        hit.hitCount = 1;
        model.animator.runtimeAnimatorController = PlayerAnimatorAsset(new StateMachineBehaviour[] { hit }, ("Slam", 1f, "UnleashArmorSlam", 0.5f));
        return mika.gameObject;
    }

    /// <summary>Rudy with his combat fist (a three-hit combo that pursues its target) and the shackles' throw.</summary>
    static GameObject BuildPlayerRudy()
    {
        var fist = new GameObject("CombatFist").AddComponent<CombatFist>();
        fist.statsList = new[] { new CombatGloveLevelStats { maxHitCount = 3 } };
        PlayerEntity rudy = BuildModePlayer<PlayerAnimatorController_Rudy>(CharacterId.Rudy, fist);
        var model = WearModel<PlayerModel_Rudy, PlayerCostumeController_Rudy>(rudy);
        model.hitboxBinder = PlayerHitboxes(model);
        ((PlayerCostumeController_Rudy)rudy.playerCostumeController).weapon = fist;
        model.gameObject.AddComponent<PlayerAnimationEventRelay_Rudy>();
        var hit = ScriptableObject.CreateInstance<RudyAttackAnimationStateMachine>();
        hit.hitCount = 1;
        model.animator.runtimeAnimatorController = PlayerAnimatorAsset(new StateMachineBehaviour[] { hit });
        return rudy.gameObject;
    }

    /// <summary>Roza with her sniper: a shot at the nearest target, or held, a charged shot along her aim line.</summary>
    static GameObject BuildPlayerRoza()
    {
        var sniper = new GameObject("Sniper").AddComponent<SniperWeapon>();
        sniper.chargeEffect = Add<ParticleSystem>("ChargeEffect", sniper.transform);
        sniper.secondaryChargeEffect = Add<ParticleSystem>("SecondaryChargeEffect", sniper.transform);
        sniper.firingPoint = ModePoint("FiringPoint", sniper.transform, Vector3.zero);
        sniper.aimLine = Add<AimLine>("AimLine", sniper.transform);
        sniper.aimLine.lineRenderer = sniper.aimLine.gameObject.AddComponent<LineRenderer>();
        sniper.aimLine.gameObject.SetActive(false);
        sniper.verticalEnemyDetector = Add<VerticalEnemyDetector>("VerticalEnemyDetector", sniper.transform);
        sniper.verticalEnemyDetector.aimLine = sniper.aimLine;
        Projectile bullet = BuildModeProjectile<Projectile>("SniperBullet", 30f);
        sniper.statsList = new[] { new SlingshotWeaponLevelStats { normalProjectilePrefab = bullet, chargeProjectilePrefab = bullet } };
        PlayerEntity roza = BuildModePlayer<PlayerAnimatorController_Roza>(CharacterId.Roza, sniper);
        var model = WearModel<PlayerModel_Roza, PlayerCostumeController_Roza>(roza);
        model.targetBoneForAimingRotation = ModeChild("AimingBone", model.transform).transform;
        return roza.gameObject;
    }

    /// <summary>Khai with R.O.: the companion that follows him, dashes at his target when he commands it, and stands as a decoy.</summary>
    static GameObject BuildPlayerKhai()
    {
        var weapon = new GameObject("ROWeapon").AddComponent<ROWeapon>();
        weapon.fireEffectPrefab = GadgetEffect("ROFireEffect");
        var companion = Add<ROCompanionBehaviour>("ROCompanion", weapon.transform);
        companion.gameObject.AddComponent<AstarPathMover>().seeker = companion.gameObject.AddComponent<Seeker>();
        companion.companionPrefab = BuildRORobot();
        companion.spawnPoint = companion.transform;
        companion.explosionPrefab = GadgetEffect("RODecoyExplosion");
        companion.reachTargetDistance = 2f;
        weapon.ROCompanion = companion;
        PlayerEntity khai = BuildModePlayer<PlayerAnimatorController_Khai>(CharacterId.Khai, weapon);
        companion.originalTarget = khai.transform;
        var model = WearModel<PlayerModel_Khai, PlayerCostumeController_Khai>(khai);
        model.watchScreen = InactiveChild("WatchScreen", model.transform).transform;
        model.gameObject.AddComponent<PlayerAnimationEventRelay_Khai>();
        weapon.model_Khai = model;
        return khai.gameObject;
    }

    /// <summary>R.O. (the prefab RO_Ver 3): a small walker that hits what it runs into, with its decoy barrier and the trigger
    /// that draws the enemies near the decoy.</summary>
    static GameObject BuildRORobot()
    {
        return Engine.BuildAsset(() =>
        {
            var go = new GameObject("RO_Ver 3");
            var mover = go.AddComponent<CharacterController>();
            mover.center = new Vector3(0f, 0.5f, 0f);
            var body = go.AddComponent<Rigidbody>();
            body.isKinematic = true;
            var attackCollider = go.AddComponent<CapsuleCollider>();
            go.AddComponent<TimeScaleController>();
            var robot = go.AddComponent<RORobot>();
            robot.autoDestroy = false;
            robot.life = 1f;
            robot.decoyBarrier = InactiveChild("DecoyBarrier", go.transform);
            var character = go.AddComponent<PlayerCharacterController>();
            character.mover = mover;
            character.attachedRigidbody = body;
            character.physicsCollider = attackCollider;
            character.groundCheckOrigin = ModeChild("GroundCheck", go.transform).transform;
            var detector = Add<ROCollisionDetection>("CollisionDetection", go.transform);
            detector.robot = robot;
            detector.enemiesDetected = new System.Collections.Generic.List<GenericEnemy>();
            detector.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            return go;
        });
    }
}
