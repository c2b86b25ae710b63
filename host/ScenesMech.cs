using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level 64 (World_2_Level_14), where Ali pilots the C-Tech mech: a level (BuildGameplay, BuildLevelContent) whose spawner
/// brings the mech, whose camera follows it in FPS mode and whose pad's buttons make the mech's action panel. The mech
/// carries its robot HUD, which the level's intro activates and which then moves under the virtual pad.
/// </summary>
public static partial class Scenes
{
    /// <summary>The level whose player is the C-Tech mech.</summary>
    public const int MechLevel = 64;

    static LevelModeGameManager BuildMechLevel()
    {
        var gameManager = BuildGameplay<LevelModeGameManager>();
        var follow = UnityEngine.Object.FindObjectOfType<MainCameraController>();
        var camera = follow.gameObject.AddComponent<MainCameraController_FPSMode>();
        UnityEngine.Object.DestroyImmediate(follow);
        camera.distance = -8f;
        camera.offset = new Vector3(0f, 5f, 0f);
        camera.targetOffset = new Vector3(0f, 2f, 4f);
        camera.followSpeed = 5f;
        camera.rotateSpeed = 5f;
        UnityEngine.Object.FindObjectOfType<PlayerSpawner>().playerPrefab = Engine.BuildAsset(BuildCTechMech).GetComponent<PlayerEntity>();

        // The pad's action panel, its primary and gadget buttons, is the mech's (the mech's pad type), without the gadget menu.
        var pad = UnityEngine.Object.FindObjectOfType<VirtualPadController>();
        GameObject panelObject = pad.actionPanelController.gameObject;
        UnityEngine.Object.DestroyImmediate(pad.actionPanelController);
        var panel = panelObject.AddComponent<VirtualPadActionPanelController>();
        panel.virtualPadType = VirtualPadType.CTechMech;
        panel.enableGadgetMenuButton = false;
        FillActionPanel(panel);
        pad.actionPanelController = panel;
        pad.ToggleGadgetMenuButton(panel.enableGadgetMenuButton);

        Add<Event_World_2_Level_14_ActivationCompleted>("Event_World_2_Level_14_ActivationCompleted");
        BuildLevelContent();
        BuildPosters();
        return gameManager;
    }

    /// <summary>
    /// The C-Tech mech that Ali pilots (his goal wins the level): a RobotPlayerEntity walked and turned by the stick
    /// (RobotCharacterController), acting through ActionController_CTechMech, animated by AnimatorController_CTechMech (its
    /// model's upper part) and RobotPlayerAnimationController (walk and charge), with its machine gun and, on the gadget
    /// buttons in order, its missile launcher, mega laser and thruster, and its robot HUD.
    /// </summary>
    static GameObject BuildCTechMech()
    {
        var go = new GameObject("CTechMech");
        go.tag = "Player";
        go.AddComponent<TimeScaleController>();
        var mover = go.AddComponent<CharacterController>();
        mover.center = new Vector3(0f, 1.5f, 0f);
        mover.height = 3f;
        mover.radius = 0.8f;
        var mech = go.AddComponent<RobotPlayerEntity>();
        mech.characterId = CharacterId.Ali;
        mech.shouldApplySavedStatsOnAwake = false;
        mech.entityTag = EntityTag.Player;
        mech.mainCollider = mover;
        mech.virtualPadType = VirtualPadType.CTechMech;
        mech.energyRefillRate = 5f;
        mech.useCustomCharacterIcon = true;
        mech.customCharacterIconSprite = Resources.Load<Sprite>(ProjectConstants.Resources.ICON_CTECH_MECH);
        Add<StatusEffectController>("StatusEffects", go.transform);

        var character = go.AddComponent<RobotCharacterController>();
        character.mover = mover;
        character.attachedRigidbody = go.AddComponent<Rigidbody>();
        character.attachedRigidbody.isKinematic = true;
        character.physicsCollider = go.AddComponent<CapsuleCollider>();
        character.physicsCollider.enabled = false;
        character.groundCheckOrigin = ModeChild("GroundCheck", go.transform).transform;
        character.robotRotateSpeed = 90f;
        character.robotMoveSpeed = 4f;
        character.robotChargeSpeed = 12f;

        var action = go.AddComponent<ActionController_CTechMech>();
        action.playerEntity = mech;
        action.shouldApplySavedStats = false;
        action.playerCharacterController = character;
        action.weaponContainer = action.gadgetContainer = ModeChild("Equipment", go.transform).transform;
        character.playerActionController = action;

        // The model: its animator and upper part, set on the animator controllers by the model binder.
        var model = Add<EntityModel_CTechMech>("Model", go.transform);
        model.animator = model.gameObject.AddComponent<Animator>();
        model.upperPartRotator = ModeChild("UpperPart", model.transform).transform;
        var animation = model.gameObject.AddComponent<AnimatorController_CTechMech>();
        animation.entity = mech;
        animation.modelBinder = AddModelBinder(mech, animation, model);
        action.animatorController = animation;
        character.playerAnimatorController = animation;
        var walk = model.gameObject.AddComponent<RobotPlayerAnimationController>();
        walk.animator = model.animator;
        walk.robotCharacterController = character;

        BuildMechEquipment(mech, action);
        return go;
    }

    /// <summary>The mech's machine gun (primary), its missile launcher, mega laser and thruster (gadget slots 0-2) and its HUD.</summary>
    static void BuildMechEquipment(RobotPlayerEntity mech, ActionController_CTechMech action)
    {
        Transform equipment = action.weaponContainer;
        var gun = MechEquipment<RobotMachineGun>("MachineGun", equipment, 60, 2f, 10f);
        gun.targetDetector = gun.gameObject.AddComponent<PlayerTargetDetector>();
        gun.targetDetector.targetLayers = 1 << ProjectConstants.Layers.ENEMY;
        gun.projectileWeapons = new[] { -0.6f, 0.6f }.Select(x => MechGun<ProjectileWeapon>("Barrel", gun.transform, x, mech, "MechBullet", 30f)).ToArray();
        foreach (ProjectileWeapon barrel in gun.projectileWeapons)
        {
            barrel.autoFire = true;
            barrel.firingInterval = 0.15f;
            barrel.enabled = false;
        }
        action.equippedWeapon = gun;

        var missiles = MechEquipment<RobotMissileLauncher>("MissileLauncher", equipment, 4, 3f, 0.5f);
        missiles.targetDetector = missiles.gameObject.AddComponent<PlayerWeaponTargetDetector>();
        missiles.targetDetector.ownerEntity = mech;
        missiles.targetDetector.targetLayers = 1 << ProjectConstants.Layers.ENEMY;
        missiles.targetDetector.targetDetectionRadius = 15f;
        missiles.missileWeapons = new[] { -1f, 1f }.Select(x => MechGun<TrackingProjectileWeapon>("MissilePod", missiles.transform, x, mech, "MechMissile", 12f)).ToArray();
        missiles.lockOnControllers = missiles.missileWeapons.Select(pod => GadgetLockOn(pod.transform)).ToArray();

        var laser = MechEquipment<RobotMegaLaser>("MegaLaser", equipment, 1, 0f, 1f);
        laser.stats.cooldownDuration = 5f;
        laser.activationDuration = 2f;
        laser.laserWeapon = AddMegaLaser(mech, laser.transform, new Vector3(0f, 2f, 1f));
        laser.laserWeapon.laser.hitableObjectLayers = 1 << ProjectConstants.Layers.ENEMY;
        laser.laserWeapon.laser.maxDistance = 30f;

        var thruster = MechEquipment<RobotThruster>("Thruster", equipment, 1, 0f, 1f);
        thruster.robotEntity = mech;
        thruster.robotCharacterController = mech.GetComponent<RobotCharacterController>();
        thruster.energyConsumptionRate = 40f;
        thruster.minActivationEnergy = 20f;
        // The prefab's gadget slots, which the action controller keeps in a serialized protected field.
        Serialized(action, "equippedGadgets", new Gadget[] { missiles, laser, thruster });

        BuildRobotHUD(mech, gun, missiles, laser, thruster);
    }

    /// <summary>A piece of the mech's equipment with its stats: <paramref name="ammo"/> rounds, reloaded at <paramref name="rate"/>
    /// a second once <paramref name="delay"/> seconds have passed since the last was spent.</summary>
    static T MechEquipment<T>(string name, Transform parent, int ammo, float delay, float rate) where T : Component, IRobotEquipment
    {
        var equipment = Add<T>(name, parent);
        equipment.stats = equipment.gameObject.AddComponent<RobotEquipmentStats>();
        equipment.stats.ammoTotal = ammo;
        equipment.stats.ammoReloadDelay = delay;
        equipment.stats.ammoReloadRate = rate;
        return equipment;
    }

    /// <summary>The mega laser of <paramref name="owner"/> (the mech's, the code assault walker's): its laser, switched off until
    /// the weapon fires it, and the laser's line.</summary>
    static LaserWeapon AddMegaLaser(Entity owner, Transform parent, Vector3 position)
    {
        var weapon = Add<LaserWeapon>("MegaLaser", parent);
        weapon.transform.localPosition = position;
        weapon.ownerEntity = owner;
        weapon.laser = GadgetPart<Laser>("Laser", weapon.transform);
        weapon.laser.line = Add<LineRenderer>("Line", weapon.laser.transform);
        weapon.laser.line.positionCount = 2;
        return weapon;
    }

    /// <summary>A gun of the mech at <paramref name="x"/> to its side, firing <paramref name="projectile"/> from its muzzle.</summary>
    static T MechGun<T>(string name, Transform parent, float x, Entity owner, string projectile, float speed) where T : ProjectileWeapon
    {
        var gun = Add<T>(name, parent);
        gun.transform.localPosition = new Vector3(x, 2f, 1f);
        gun.ownerEntity = owner;
        gun.firingPoint = gun.transform;
        gun.projectilePrefab = BuildModeProjectile<Projectile>(projectile, speed);
        return gun;
    }

    /// <summary>
    /// The robot HUD: its states (the Activating clip raises the activation-completed event at its end), the equipment icons
    /// for the pad's buttons, the ammo, HP and energy readouts and the hurt overlay.
    /// </summary>
    static void BuildRobotHUD(RobotPlayerEntity mech, RobotMachineGun gun, RobotMissileLauncher missiles, RobotMegaLaser laser, RobotThruster thruster)
    {
        var hud = Add<RobotHUDController>("RobotHUD", mech.transform);
        hud.robotPlayer = mech;
        hud.hudAnimationController = hud.gameObject.AddComponent<RobotHUDAnimationController>();
        hud.hudAnimationController.animator = hud.gameObject.AddComponent<Animator>();
        hud.hudAnimationController.animator.runtimeAnimatorController = PlayerAnimatorAsset(new StateMachineBehaviour[0], ("Activating", 1.5f, "OnActivationCompleted", 1.5f));
        hud.robotEquipmentButtonMap = new List<RobotEquipmentButtonMapEntry>(new Component[] { gun, missiles, laser, thruster }.Select(e => new RobotEquipmentButtonMapEntry
        {
            equipmentObject = e.gameObject,
            buttonIconSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero),
        }));
        hud.equipment_MachineGun = gun;
        hud.equipment_MissileLauncher = missiles;
        hud.equipment_MegaLaser = laser;
        hud.textHP = Add<Text>("TextHP", hud.transform);
        hud.textAmmo_MachineGun = Add<Text>("TextAmmoMachineGun", hud.transform);
        hud.textAmmo_Missile = Add<Text>("TextAmmoMissile", hud.transform);
        hud.textAmmo_Laser = Add<Text>("TextAmmoLaser", hud.transform);
        hud.energySlider = Add<Image>("EnergySlider", hud.transform);
        hud.hurtOverlay = GadgetPart<Image>("HurtOverlay", hud.transform);
        hud.hurtOverlayTweenCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    }
}
