using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gadgets' prefabs that EntityActionController.EquipGadget loads from Gadgets/Prefabs/ + id: one for every gadget id of
/// GadgetData.xml (LightningBall, DashSuit and Lollipop are registered with their characters in ScenesModes.cs), each of its
/// own gadget class, with the parts its code uses and the projectiles, barriers and effects it spawns (blank placeholders).
/// </summary>
public static partial class Scenes
{
    static void RegisterGadgetPrefabs()
    {
        foreach (GadgetId boots in new[] { GadgetId.DashBoots, GadgetId.DashBootsTypeII, GadgetId.DashBootsTypeIII, GadgetId.DashBootsTypeIV, GadgetId.DashBootsTypeStealth })
            RegisterGadget(boots, () => DashGadgetPrefab<DashBootsGadget>(boots).gameObject);
        RegisterGadget(GadgetId.DashPaws, () => DashGadgetPrefab<DashPawsGadget>(GadgetId.DashPaws).gameObject);
        RegisterGadget(GadgetId.DashArmor, () => DashGadgetPrefab<Gadget_MechDash>(GadgetId.DashArmor).gameObject);
        RegisterGadget(GadgetId.DashGear, BuildDashGearGadget);
        RegisterGadget(GadgetId.IRIS, BuildIrisGadget);
        RegisterGadget(GadgetId.InvisibleFur, BuildInvisibleGadget);
        RegisterGadget(GadgetId.HoverSuit, () => GadgetPrefab<HoverGadget>(GadgetId.HoverSuit).gameObject);
        RegisterGadget(GadgetId.ArmorSlam, () => GadgetPrefab<ArmorSlamGadget>(GadgetId.ArmorSlam).gameObject);
        RegisterGadget(GadgetId.BounceBall, BuildBounceBallGadget);
        RegisterGadget(GadgetId.YoyoShield, BuildYoyoShieldGadget);
        RegisterGadget(GadgetId.YoyoHook, BuildYoyoHookGadget);
        RegisterGadget(GadgetId.ForceBarrier, BuildForceBarrierGadget);
        RegisterGadget(GadgetId.FireBomb, BuildFireBombGadget);
        RegisterGadget(GadgetId.FlyingShield, BuildFlyingShieldGadget);
        RegisterGadget(GadgetId.HoloLandmine, BuildLandmineGadget);
        RegisterGadget(GadgetId.CamouflageSuit, BuildCamouflageSuitGadget);
        RegisterGadget(GadgetId.RODecoy, BuildRODecoyGadget);
        RegisterGadget(GadgetId.Shackles, BuildShacklesGadget);
        RegisterGadget(GadgetId.CurveBullet, BuildCurveBulletGadget);
        Resources.Register(ProjectConstants.Resources.GADGET_UNLOCK_EVENT, () => LevelEvent<GadgetUnlockEvent>("GadgetUnlockEvent"));
        Resources.Register(ProjectConstants.Resources.TUTORIAL_GADGET_MENU, () =>
        {
            GameObject tutorial = LevelEvent<Tutorial_GadgetMenu>("Tutorial_GadgetMenu", true);
            tutorial.GetComponent<Tutorial_GadgetMenu>().tutorialName = "Tutorial_GadgetMenu";
            return tutorial;
        });
    }

    static void RegisterGadget(GadgetId id, Func<GameObject> build)
    {
        Resources.Register("Gadgets/Prefabs/" + id, build);
    }

    static T GadgetPrefab<T>(GadgetId id) where T : Gadget
    {
        var gadget = Add<T>(id.ToString());
        gadget.gadgetId = id;
        return gadget;
    }

    /// <summary>An effect that a gadget spawns from the pool: a blank object.</summary>
    static Transform GadgetEffect(string name)
    {
        return Engine.BuildAsset(() => new GameObject(name)).transform;
    }

    /// <summary>A part of a gadget, switched off until the gadget uses it.</summary>
    static T GadgetPart<T>(string name, Transform gadget) where T : Component
    {
        var part = Add<T>(name, gadget);
        part.gameObject.SetActive(false);
        return part;
    }

    static GameObject InactiveChild(string name, Transform parent)
    {
        var child = ModeChild(name, parent);
        child.SetActive(false);
        return child;
    }

    /// <summary>A blast that hurts the enemies around it (the fire bomb's and the landmine's).</summary>
    static ExplosionObject GadgetExplosion(string name)
    {
        return Engine.BuildAsset(() =>
        {
            var explosion = Add<ExplosionObject>(name);
            explosion.explosionTargetLayers = 1 << ProjectConstants.Layers.ENEMY;
            return explosion.gameObject;
        }).GetComponent<ExplosionObject>();
    }

    /// <summary>The lock-on marker of a player (his weapon's and yoyo shield's target) or of a gadget that picks its own targets.</summary>
    static LockOnController GadgetLockOn(Transform gadget)
    {
        var lockOn = Add<LockOnController>("LockOn", gadget);
        lockOn.lockOnIndicator = InactiveChild("LockOnIndicator", lockOn.transform).transform;
        return lockOn;
    }

    /// <summary>A dash gadget of type <typeparamref name="T"/>: boots, paws, armor.</summary>
    static T DashGadgetPrefab<T>(GadgetId id) where T : DashGadget
    {
        var gadget = GadgetPrefab<T>(id);
        gadget.dashEffect = Add<ParticleSystem>("DashEffect", gadget.transform);
        gadget.landDustEffect = Add<ParticleSystem>("LandDustEffect", gadget.transform);
        gadget.statsList = new[] { new DashGadgetLevelStats { dashDuration = 0.3f, energyCost = 10f, dashDamage = 1 } };
        return gadget;
    }

    /// <summary>Bakar's armor charge: a dash that hurts what it runs into and breaks walls.</summary>
    static GameObject BuildDashGearGadget()
    {
        var gadget = DashGadgetPrefab<DashGearGadget>(GadgetId.DashGear);
        gadget.dealDamage = true;
        gadget.damageTrigger = GadgetPart<DamageTrigger>("DamageTrigger", gadget.transform);
        gadget.damageTrigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        gadget.damageTrigger.ignoreEntityTags = new List<EntityTag>();
        gadget.objectBreaker = Add<ObjectBreaker>("ObjectBreaker", gadget.damageTrigger.transform);
        return gadget.gameObject;
    }

    /// <summary>Ali's IRIS: slow motion for all but him.</summary>
    static GameObject BuildIrisGadget()
    {
        var gadget = GadgetPrefab<IrisGadget>(GadgetId.IRIS);
        gadget.statsList = new[] { new IrisGadgetLevelStats { energyConsumptionRate = 10f } };
        return gadget.gameObject;
    }

    /// <summary>Comot's camofur: invisible while it lasts (its drain, 20 energy a second, beats his refill of 10).</summary>
    static GameObject BuildInvisibleGadget()
    {
        var gadget = GadgetPrefab<InvisibleGadget>(GadgetId.InvisibleFur);
        gadget.statsList = new[] { new InvisibleGadgetLevelStats { energyConsumptionRate = 20f } };
        return gadget.gameObject;
    }

    /// <summary>Ali's yoyo bounce: aimed along its trajectory line, the ball bounces off walls.</summary>
    static GameObject BuildBounceBallGadget()
    {
        var gadget = GadgetPrefab<BounceBallGadget>(GadgetId.BounceBall);
        gadget.trajectoryLine = GadgetPart<TrajectoryLine>("TrajectoryLine", gadget.transform);
        gadget.trajectoryLine.lineDotPrefab = GadgetEffect("TrajectoryDot");
        gadget.firingPoint = ModeChild("FiringPoint", gadget.transform).transform;
        gadget.chargeEffect = InactiveChild("ChargeEffect", gadget.transform);
        var ball = BuildModeProjectile<BounceBall>("BounceBall", 10f);
        ball.autoMove = false;
        ball.bounceObjectLayers = 1 << ProjectConstants.Layers.DEFAULT;
        gadget.statsList = new[] { new BounceBallGadgetLevelStats { bounceBallPrefab = ball } };
        return gadget.gameObject;
    }

    /// <summary>Ali's yoyo shield, held up in front of him.</summary>
    static GameObject BuildYoyoShieldGadget()
    {
        var gadget = GadgetPrefab<YoyoShieldGadget>(GadgetId.YoyoShield);
        gadget.yoyoShield = GadgetPart<Shield>("YoyoShield", gadget.transform);
        gadget.yoyoShield.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        gadget.statsList = new[] { new YoyoShieldGadgetLevelStats { energyConsumptionRate = 10f } };
        return gadget.gameObject;
    }

    /// <summary>Ali's yoyo hook: its string, its hook and the targets it locks onto.</summary>
    static GameObject BuildYoyoHookGadget()
    {
        var gadget = GadgetPrefab<YoyoHookGadget>(GadgetId.YoyoHook);
        var hookString = Add<HookStringController>("HookString", gadget.transform);
        hookString.origin = ModeChild("Origin", hookString.transform).transform;
        hookString.hook = ModeChild("Hook", hookString.transform).transform;
        hookString.hook.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        hookString.hookCollisionRelay = hookString.hook.gameObject.AddComponent<CollisionMessageRelay>();
        hookString.line = Add<LineRenderer>("Line", hookString.transform);
        gadget.hookStringController = hookString;
        gadget.targetDetector = Add<HookableTargetDetector>("TargetDetector", gadget.transform);
        gadget.targetDetector.targetLayers = ~0;
        gadget.lockOnController = GadgetLockOn(gadget.transform);
        gadget.fireEffectPrefab = GadgetEffect("YoyoHookFireEffect");
        gadget.statsList = new[] { new YoyoHookGadgetLevelStats { canStunTarget = true } };
        return gadget.gameObject;
    }

    /// <summary>A hook point: the yoyo hook that reaches it pulls its owner to it.</summary>
    static HookableObject BuildHookPoint(string name, Transform parent, Vector3 position)
    {
        var point = Add<HookableObject>(name, parent);
        point.transform.position = position;
        point.hookType = HookType.PullOwnerToTarget;
        point.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        return point;
    }

    /// <summary>A gadget portal: the character whose gadget it holds unlocks the gadget there (GadgetUnlockEvent).</summary>
    static GadgetPortal BuildGadgetPortal(GadgetId gadget, Vector3 position)
    {
        var portal = Add<GadgetPortal>("GadgetPortal_" + gadget);
        portal.transform.position = position;
        portal.gadgetId = gadget;
        portal.animator = portal.gameObject.AddComponent<Animator>();
        portal.gadgetHologramRenderer = Add<MeshRenderer>("Hologram", portal.transform);
        portal.gadgetHologramRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
        portal.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return portal;
    }

    /// <summary>Bakar's plasma shield: a barrier around him that enemies and their shots do not pass.</summary>
    static GameObject BuildForceBarrierGadget()
    {
        var gadget = GadgetPrefab<ForceBarrierGadget>(GadgetId.ForceBarrier);
        gadget.barrier = GadgetPart<Barrier>("Barrier", gadget.transform);
        var sphere = gadget.barrier.gameObject.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.center = new Vector3(0f, 1f, 0f);
        sphere.radius = 1.5f;
        gadget.shieldPlaceholder_L = Add<FollowTransform>("Shield_L", gadget.barrier.transform);
        gadget.shieldPlaceholder_R = Add<FollowTransform>("Shield_R", gadget.barrier.transform);
        gadget.invulnerableObjectLayers = (1 << ProjectConstants.Layers.ENEMY) | (1 << ProjectConstants.Layers.PROJECTILE);
        gadget.statsList = new[] { new ForceBarrierGadgetLevelStats { energyConsumptionRate = 20f } };
        return gadget.gameObject;
    }

    /// <summary>Alicia's fire bomb: thrown at the nearest enemy, it bursts on what it hits or where it lands (5 m away at most).</summary>
    static GameObject BuildFireBombGadget()
    {
        var gadget = GadgetPrefab<ProjectileGadget>(GadgetId.FireBomb);
        gadget.firingPositionOffset = new Vector3(0f, 1f, 0.5f);
        var bomb = BuildModeProjectile<FireBomb>("FireBomb", 10f);
        bomb.life = 0.5f;
        bomb.destructionEffectPrefab = GadgetExplosion("FireBombExplosion").transform;
        gadget.statsList = new[] { new ProjectileGadgetLevelStats { projectilePrefab = bomb, energyCost = 10f } };
        return gadget.gameObject;
    }

    /// <summary>The flying shield: thrown, it flies out, stuns what it hits and comes back.</summary>
    static GameObject BuildFlyingShieldGadget()
    {
        var gadget = GadgetPrefab<FlyingShieldGadget>(GadgetId.FlyingShield);
        gadget.firingPoint = ModeChild("FiringPoint", gadget.transform).transform;
        var shield = BuildModeProjectile<FlyingShield>("FlyingShield", 10f);
        shield.autoDestroy = false;
        shield.destroyOnHit = false;
        gadget.statsList = new[] { new FlyingShieldGadgetLevelStats { flyingShieldPrefab = shield } };
        return gadget.gameObject;
    }

    /// <summary>Lanbetec's holo landmine: laid at his feet, it blows up after its delay.</summary>
    static GameObject BuildLandmineGadget()
    {
        var gadget = GadgetPrefab<LandmineGadget>(GadgetId.HoloLandmine);
        gadget.landmineSpawnPoint = ModeChild("LandmineSpawnPoint", gadget.transform).transform;
        gadget.landmineSpawnPoint.localPosition = new Vector3(0f, 0f, 1f);
        var explosion = GadgetExplosion("LandmineExplosion");
        var landmine = Engine.BuildAsset(() =>
        {
            var mine = Add<Landmine>("HoloLandmine");
            mine.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            mine.explosionObjectPrefab = explosion;
            return mine.gameObject;
        }).GetComponent<Landmine>();
        gadget.statsList = new[] { new LandmineGadgetLevelStats { landminePrefab = landmine } };
        return gadget.gameObject;
    }

    /// <summary>Lanbetec's camouflage suit: it analyzes the disguisable target it locks onto (its arc line drawn to it) and swaps
    /// him for the disguise of the target's kind (ScenesDisguise.cs).</summary>
    static GameObject BuildCamouflageSuitGadget()
    {
        var gadget = GadgetPrefab<CamouflageSuitGadget>(GadgetId.CamouflageSuit);
        gadget.lockOnController = GadgetLockOn(gadget.transform);
        gadget.targetDetector = Add<DisguisableTargetDetector>("TargetDetector", gadget.transform);
        gadget.targetDetector.targetLayers = ~0;
        gadget.disguisableEntityDataSet = DisguisableEntities();
        gadget.analyzationEffect = Add<ParticleSystem>("AnalyzationEffect", gadget.transform);
        gadget.arcLineController = Add<TrajectoryArcLineController>("ArcLine", gadget.transform);
        gadget.arcLineController.line = gadget.arcLineController.gameObject.AddComponent<LineRenderer>();
        gadget.statsList = new[] { new CamouflageSuitGadgetLevelStats() };
        return gadget.gameObject;
    }

    /// <summary>Khai's R.O. decoy: an aiming circle on the ground where R.O. goes to draw the enemies.</summary>
    static GameObject BuildRODecoyGadget()
    {
        var gadget = GadgetPrefab<RODecoyGadget>(GadgetId.RODecoy);
        gadget.firingPoint = ModeChild("FiringPoint", gadget.transform).transform;
        gadget.chargeEffect = InactiveChild("ChargeEffect", gadget.transform);
        gadget.fireEffectPrefab = GadgetEffect("RODecoyFireEffect");
        gadget.aimingCirclePrefab = Engine.BuildAsset(() =>
        {
            var circle = Add<AimingCircle>("AimingCircle");
            circle.transform.position = new Vector3(0f, 0f, 2f);
            return circle.gameObject;
        });
        gadget.decoyTargetPrefab = Engine.BuildAsset(() => new GameObject("DecoyTarget"));
        return gadget.gameObject;
    }

    /// <summary>Rudy's shackles: two thrown one after the other, each from its own hand.</summary>
    static GameObject BuildShacklesGadget()
    {
        GameObject gadget = BuildChargeGadget<ShacklesGadget>(GadgetId.Shackles, BuildModeProjectile<Shackles>("Shackles", 15f));
        var shackles = gadget.GetComponent<ShacklesGadget>();
        shackles.firstProjectileSpawner = ModeChild("FirstProjectileSpawner", gadget.transform).transform;
        shackles.secondProjectileSpawner = ModeChild("SecondProjectileSpawner", gadget.transform).transform;
        shackles.fireAtNearestTargetWhenNotAiming = true;
        return gadget;
    }

    /// <summary>Roza's curve bullet: a slow-motion shot she steers, until her energy runs out (its drain, 20 a real second, beats
    /// her refill of 10 a game second at the slowed scale of 0.3).</summary>
    static GameObject BuildCurveBulletGadget()
    {
        var bullet = BuildModeProjectile<CurveBullet>("CurveBullet", 20f);
        bullet.autoMove = false;
        bullet.bulletCollider = bullet.gameObject.AddComponent<BoxCollider>();
        bullet.bulletCollider.isTrigger = true;
        bullet.bulletCollider.size = Vector3.one * 0.2f;
        GameObject gadget = BuildChargeGadget<CurveBulletGadget>(GadgetId.CurveBullet, bullet);
        gadget.GetComponent<CurveBulletGadget>().energyConsumptionRate = 20f;
        return gadget;
    }

    /// <summary>
    /// The character's model, named as its default costume, worn through a costume controller (Bakar's plasma shield and
    /// Comot's camofur read the model from there).
    /// </summary>
    static TModel WearModel<TModel>(PlayerEntity player) where TModel : PlayerModel
    {
        return WearModel<TModel, PlayerCostumeController>(player);
    }

    /// <summary>The model worn through the character's own costume controller <typeparamref name="TCostume"/>.</summary>
    static TModel WearModel<TModel, TCostume>(PlayerEntity player) where TModel : PlayerModel where TCostume : PlayerCostumeController
    {
        var model = player.playerAnimatorController.animator.gameObject.AddComponent<TModel>();
        model.name = PlayerInfoManager.GetPlayerInfo(player.characterId).defaultCostumeId;
        model.animator = model.GetComponent<Animator>();
        var costume = player.gameObject.AddComponent<TCostume>();
        costume.playerEntity = player;
        costume.playerAnimatorController = player.playerAnimatorController;
        costume.defaultPlayerModel = model;
        player.playerCostumeController = costume;
        return model;
    }

    /// <summary>Bakar's model holds the points the halves of his plasma shield follow.</summary>
    static PlayerEntity WearBakarModel(PlayerEntity bakar)
    {
        var model = WearModel<PlayerModel_Bakar>(bakar);
        model.plasmaShieldPlaceholder_L = ModeChild("PlasmaShield_L", model.transform).transform;
        model.plasmaShieldPlaceholder_R = ModeChild("PlasmaShield_R", model.transform).transform;
        return bakar;
    }
}
