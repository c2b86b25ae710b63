using UnityEngine;
using Pathfinding;

/// <summary>
/// The arena's enemy prefabs: each enemy id of the arena's level data built from its own enemy class, with the
/// weapon, the animator controller and the model its code reads (blank placeholders for the art).
/// </summary>
public static partial class Scenes
{
    /// <summary>The arena's prefab of <paramref name="id"/>: code droids, code drones and blaster soldiers of their own classes,
    /// a baton soldier for the baton soldier's id.</summary>
    static Enemy BuildArenaEnemy(EnemyId id)
    {
        switch (id)
        {
            case EnemyId.CodeDroid:
            case EnemyId.CodeDroid_Lv2:
                return BuildCodeDroid(id);
            case EnemyId.CodeDrone:
            case EnemyId.CodeDrone_Lv2:
                return BuildCodeDrone(id);
            case EnemyId.CodeSoldier_Blaster:
                return BuildCodeSoldierBlaster(id.ToString(), Vector3.forward);
            default:
                var soldier = BuildCodeSoldier(id.ToString(), Vector3.forward);
                soldier.enemyId = id;
                return soldier;
        }
    }

    /// <summary>An enemy of class <typeparamref name="T"/> at <paramref name="position"/>, facing the player's start: its capsule,
    /// its ground check and the trigger of its detection range.</summary>
    static T BuildEnemyBody<T>(string name, EnemyId id, Vector3 position) where T : GenericEnemy
    {
        var go = new GameObject(name);
        go.layer = ProjectConstants.Layers.ENEMY;
        go.transform.position = position;
        go.transform.rotation = Quaternion.LookRotation(-position.normalized);
        var collider = go.AddComponent<CapsuleCollider>();
        collider.center = new Vector3(0f, 1f, 0f);

        var enemy = go.AddComponent<T>();
        enemy.enemyId = id;
        enemy.entityTag = EntityTag.Enemy;
        enemy.hpMax = 3;
        enemy.mainCollider = collider;
        enemy.groundCheckOrigin = new GameObject("GroundCheck").transform;
        enemy.groundCheckOrigin.SetParent(go.transform, false);
        enemy.groundCheckOrigin.localPosition = new Vector3(0f, 0.1f, 0f);
        enemy.targetDetectionRangeTrigger = new GameObject("DetectionRange").transform;
        enemy.targetDetectionRangeTrigger.SetParent(go.transform, false);
        enemy.targetDetectionRangeTrigger.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        enemy.SetTargetDetectionRange(6f);
        return enemy;
    }

    /// <summary>The path mover an enemy walks its paths with.</summary>
    static AstarPathMover AddPathMover(GameObject go)
    {
        var mover = go.AddComponent<AstarPathMover>();
        mover.seeker = go.AddComponent<Seeker>();
        mover.pickNextWaypointDistance = 1f;
        return mover;
    }

    /// <summary>A gun of <paramref name="owner"/>: a projectile weapon firing <paramref name="bullet"/> from its muzzle ahead of the owner.</summary>
    static ProjectileWeapon AddGun(Entity owner, string bullet)
    {
        var gun = Add<ProjectileWeapon>("Gun", owner.transform);
        gun.transform.localPosition = new Vector3(0f, 1f, 0.5f);
        gun.ownerEntity = owner;
        gun.firingPoint = gun.transform;
        gun.projectilePrefab = BuildModeProjectile<Projectile>(bullet, 10f);
        return gun;
    }

    /// <summary>A code droid: it walks its paths, shoots the target with its gun in bursts and throws grenades from its hand;
    /// its model's animator holds the droid's animation controller, and its controller asset the droid's state machine behaviour.</summary>
    static EnemyCodeDroid BuildCodeDroid(EnemyId id)
    {
        var droid = BuildEnemyBody<EnemyCodeDroid>(id.ToString(), id, Vector3.forward);
        droid.pathfinderMover = AddPathMover(droid.gameObject);

        var model = ModeChild("Model", droid.transform);
        var animation = model.AddComponent<EnemyCodeDroidAnimationController>();
        animation.animator = model.AddComponent<Animator>();
        animation.animator.runtimeAnimatorController = new RuntimeAnimatorController { name = "CodeDroid" };
        animation.animator.runtimeAnimatorController.behaviours = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<EnemyCodeDroidAnimationStateMachine>() };
        animation.target = droid;
        droid.animationController = animation;

        droid.projectileWeapon = AddGun(droid, "DroidBullet");
        droid.grenadePositioner = ModeChild("GrenadePositioner", droid.transform).transform;
        droid.grenadePositioner.localPosition = new Vector3(0.5f, 1.5f, 0f);
        droid.grenadePrefab = Engine.BuildAsset(() =>
        {
            var grenade = Add<Grenade>("Grenade");
            grenade.gameObject.AddComponent<SphereCollider>().radius = 0.2f;
            grenade.gameObject.AddComponent<Rigidbody>();
            grenade.flashRenderer = grenade.gameObject.AddComponent<MeshRenderer>();
            grenade.flashRenderer.sharedMaterial = new Material(Shader.Find("GrenadeFlash"));
            grenade.glow = ModeChild("Glow", grenade.transform).transform;
            return grenade.gameObject;
        }).GetComponent<Grenade>();
        droid.throwTargetPositionIndicatorPrefab = Engine.BuildAsset(() => new GameObject("ThrowTargetPositionIndicator")).transform;
        return droid;
    }

    /// <summary>A code drone: it goes for the target and, once it faces it, fires its gun in bursts.</summary>
    static EnemyCodeDrone BuildCodeDrone(EnemyId id)
    {
        var drone = BuildEnemyBody<EnemyCodeDrone>(id.ToString(), id, Vector3.forward);
        drone.animator = ModeChild("Model", drone.transform).AddComponent<Animator>();
        drone.weapon = AddGun(drone, "DroneBullet");
        return drone;
    }

    /// <summary>A code soldier with a blaster: its model with the aim line, and the blaster that aims and fires its gun.</summary>
    static EnemyCodeSoldier_Blaster BuildCodeSoldierBlaster(string name, Vector3 position)
    {
        var soldier = BuildEnemyBody<EnemyCodeSoldier_Blaster>(name, EnemyId.CodeSoldier_Blaster, position);
        Disguisable(soldier, DisguisableEntityId.EnemyCodeSoldier_Blaster);
        soldier.pathfinderMover = AddPathMover(soldier.gameObject);
        var animation = soldier.gameObject.AddComponent<AnimatorController_CodeSoldier_Blaster>();
        animation.entity = soldier;
        animation.ownerEntityTransform = soldier.transform;
        soldier.animationController = animation;

        var model = Add<CodeSoldierModel_Blaster>("Model", soldier.transform);
        model.animator = model.gameObject.AddComponent<Animator>();
        model.aimLine = SoldierAimLine(model.transform);
        soldier.modelBinder = AddModelBinder(soldier, animation, model);
        animation.modelBinder = soldier.modelBinder;

        var blaster = Add<Weapon_CodeSoldierBlaster>("Blaster", soldier.transform);
        blaster.ownerEntity = soldier;
        blaster.autoLockOn = false;
        blaster.animatorController = animation;
        blaster.projectileWeapon = AddGun(soldier, "BlasterShot");
        soldier.weapon = blaster;
        return soldier;
    }

    static EntityModelBinder AddModelBinder(Entity entity, EntityAnimatorController animation, EntityModel model)
    {
        var binder = entity.gameObject.AddComponent<EntityModelBinder>();
        binder.entity = entity;
        binder.animatorController = animation;
        binder.defaultEntityModel = model;
        return binder;
    }
}
