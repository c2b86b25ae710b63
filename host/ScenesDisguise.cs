using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lanbetec's camouflage suit: the disguises it swaps him for, one for each soldier kind whose weapon the game has (machine
/// gun, blaster, baton, shield; the grenade soldier has none), each a DisguisedPlayerEntity with its DisguiseIdentity, the
/// soldier's model, animator controller and weapon, and the soldier's virtual pad type, whose action panel the virtual pad's
/// data set holds; and the story levels where the suits are found: world 3's second level (Lanbetec in the party, his
/// gadgets' portals, a blaster soldier and a security camera that exposes a disguise) and Ali's hover suit level (its portal
/// and a gap across the floor).
/// </summary>
public static partial class Scenes
{
    /// <summary>World 3's second level: Lanbetec, who joined in the first, plays beside Ali; his gadgets' portals stand there.</summary>
    public static int LanbetecGadgetsLevel { get { return LevelInfoManager.GetWorldLevelInfo(3).startLevel + 1; } }

    /// <summary>The story level whose scene holds the portal of Ali's hover suit and a gap across the floor.</summary>
    public const int HoverSuitPortalLevel = 6;

    /// <summary>A field that a component's prefab holds but its class keeps private ([SerializeField]), set as Unity's
    /// serialization sets it.</summary>
    static void Serialized(object component, string field, object value)
    {
        for (Type t = component.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f == null) continue;
            f.SetValue(component, value);
            return;
        }
        throw new MissingFieldException(component.GetType().Name, field);
    }

    /// <summary>A soldier that the camouflage suit can analyze and disguise Lanbetec as.</summary>
    static void Disguisable(Component soldier, DisguisableEntityId id)
    {
        soldier.gameObject.AddComponent<DisguisableObject>().id = id;
    }

    /// <summary>The camouflage suit's data set: each soldier kind with its disguise.</summary>
    static DisguisableEntityDataSet DisguisableEntities()
    {
        var set = ScriptableObject.CreateInstance<DisguisableEntityDataSet>();
        set.entityInfoList = new[]
        {
            DisguiseInfo(DisguisableEntityId.EnemyCodeSoldier_MachineGun, BuildMachineGunDisguise),
            DisguiseInfo(DisguisableEntityId.EnemyCodeSoldier_Blaster, BuildBlasterDisguise),
            DisguiseInfo(DisguisableEntityId.EnemyCodeSoldier_Baton, BuildBatonDisguise),
            DisguiseInfo(DisguisableEntityId.EnemyCodeSoldier_Shield, BuildShieldDisguise),
        };
        return set;
    }

    static DisguisableEntityInfo DisguiseInfo(DisguisableEntityId id, Func<PlayerEntity> build)
    {
        return new DisguisableEntityInfo { id = id, entityPrefab = Engine.BuildAsset(() => build().gameObject).GetComponent<PlayerEntity>() };
    }

    /// <summary>
    /// Lanbetec as a soldier of <paramref name="id"/>: a player of the soldier's animator controller <typeparamref name="TAnimator"/>
    /// and model <typeparamref name="TModel"/> (bound by its model binder) with <paramref name="weapon"/> in hand, his icon on his
    /// stats panel and the action panel of <paramref name="pad"/>; his identity makes him a soldier to the enemies' triggers.
    /// He carries no gadget of Lanbetec's.
    /// </summary>
    static DisguisedPlayerEntity DisguiseBody<TAnimator, TModel>(DisguisableEntityId id, VirtualPadType pad, ControllableEntityWeapon weapon)
        where TAnimator : AnimatorController_CodeSoldier where TModel : EntityModel
    {
        var disguise = BuildModePlayer<DisguisedPlayerEntity, TAnimator>(CharacterId.Lanbetec, weapon);
        disguise.name = "Disguise_" + id;
        disguise.virtualPadType = pad;
        disguise.useCustomCharacterIcon = true;
        disguise.customCharacterIconSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        disguise.customCharacterIconSprite.name = "Icon" + id;
        disguise.shouldApplySavedStatsOnAwake = false;
        disguise.playerActionController.shouldApplySavedStats = false;
        weapon.weaponId = null;
        var identity = disguise.gameObject.AddComponent<DisguiseIdentity>();
        identity.fakeEntityTag = EntityTag.Enemy;
        identity.revertEffectPrefab = GadgetEffect("DisguiseRevertEffect");
        var animation = (TAnimator)disguise.animatorController;
        animation.ownerEntityTransform = disguise.transform;
        var model = animation.animator.gameObject.AddComponent<TModel>();
        model.animator = animation.animator;
        AddModelBinder(disguise, animation, model);
        return disguise;
    }

    static PlayerEntity BuildMachineGunDisguise()
    {
        var gun = new GameObject("MachineGun").AddComponent<Weapon_CodeSoldierMachineGun>();
        var disguise = DisguiseBody<AnimatorController_CodeSoldier_MachineGun, CodeSoldierModel_MachineGun>(DisguisableEntityId.EnemyCodeSoldier_MachineGun, VirtualPadType.CodeSoldier_MachineGun, gun);
        var model = disguise.GetComponentInChildren<CodeSoldierModel_MachineGun>();
        model.machineGunAimBone = ModePoint("AimBone", model.transform, new Vector3(0f, 1f, 0f));
        model.machineGunFiringPoint = ModePoint("FiringPoint", model.machineGunAimBone, new Vector3(0f, 1f, 0.5f));
        gun.animatorController = (AnimatorController_CodeSoldier_MachineGun)disguise.animatorController;
        gun.animatorController.modelBinder = gun.modelBinder = disguise.GetComponent<EntityModelBinder>();
        gun.projectileWeapon = AddGun(disguise, "MachineGunBullet");
        return disguise;
    }

    static PlayerEntity BuildBlasterDisguise()
    {
        var blaster = new GameObject("Blaster").AddComponent<Weapon_CodeSoldierBlaster>();
        var disguise = DisguiseBody<AnimatorController_CodeSoldier_Blaster, CodeSoldierModel_Blaster>(DisguisableEntityId.EnemyCodeSoldier_Blaster, VirtualPadType.CodeSoldier_Blaster, blaster);
        disguise.GetComponentInChildren<CodeSoldierModel_Blaster>().aimLine = SoldierAimLine(disguise.animatorController.animator.transform);
        blaster.animatorController = (AnimatorController_CodeSoldier_Blaster)disguise.animatorController;
        blaster.animatorController.modelBinder = disguise.GetComponent<EntityModelBinder>();
        blaster.characterController = disguise.characterController;
        blaster.actionController = disguise.actionController;
        blaster.projectileWeapon = AddGun(disguise, "BlasterShot");
        return disguise;
    }

    static PlayerEntity BuildBatonDisguise()
    {
        var baton = new GameObject("Baton").AddComponent<Weapon_CodeSoldierBaton>();
        var disguise = DisguiseBody<AnimatorController_CodeSoldier_Baton, CodeSoldierModel_Baton>(DisguisableEntityId.EnemyCodeSoldier_Baton, VirtualPadType.CodeSoldier_Baton, baton);
        var model = disguise.GetComponentInChildren<CodeSoldierModel_Baton>();
        model.hitboxBinder = PlayerHitboxes(model);
        baton.animatorController = (AnimatorController_CodeSoldier_Baton)disguise.animatorController;
        baton.animatorController.playerCharacterController = disguise.characterController;
        baton.modelBinder = disguise.GetComponent<EntityModelBinder>();
        return disguise;
    }

    /// <summary>The shield soldier: his shield crash (the weapon) and, on his first gadget slot, his shield barrier.</summary>
    static PlayerEntity BuildShieldDisguise()
    {
        var shield = new GameObject("Shield").AddComponent<Weapon_CodeSoldierShield>();
        var disguise = DisguiseBody<AnimatorController_CodeSoldier_Shield, CodeSoldierModel_Shield>(DisguisableEntityId.EnemyCodeSoldier_Shield, VirtualPadType.CodeSoldier_Shield, shield);
        var model = disguise.GetComponentInChildren<CodeSoldierModel_Shield>();
        model.shieldBarrier = Add<Barrier>("ShieldBarrier", model.transform);
        model.shieldCrashEffectGroup = InactiveChild("ShieldCrashEffect", model.transform);
        model.shieldCrashDamageTrigger = Add<DamageTrigger>("ShieldCrashDamageTrigger", model.shieldCrashEffectGroup.transform);
        model.shieldCrashStandbyEffect = InactiveChild("ShieldCrashStandbyEffect", model.transform);
        model.shieldCrashAimIndicator = InactiveChild("ShieldCrashAimIndicator", model.transform).transform;
        shield.animatorController = (AnimatorController_CodeSoldier_Shield)disguise.animatorController;
        shield.animatorController.modelBinder = shield.modelBinder = disguise.GetComponent<EntityModelBinder>();
        shield.characterController = disguise.characterController;
        var guard = Add<Gadget_CodeSoldierShieldBarrier>("ShieldGuard", disguise.actionController.gadgetContainer);
        guard.characterController = disguise.characterController;
        guard.animatorController = shield.animatorController;
        Serialized(disguise.actionController, "equippedGadgets", new Gadget[] { guard, null, null });
        return disguise;
    }

    /// <summary>A soldier model's aim line (off until he aims).</summary>
    static AimLine SoldierAimLine(Transform model)
    {
        var aimLine = Add<AimLine>("AimLine", model);
        aimLine.transform.localPosition = new Vector3(0f, 1f, 0.5f);
        aimLine.gameObject.SetActive(false);
        return aimLine;
    }

    /// <summary>The virtual pad's data set: the action panel of each disguise's pad type.</summary>
    static VirtualPadDataset DisguiseActionPanels()
    {
        var set = ScriptableObject.CreateInstance<VirtualPadDataset>();
        set.actionPanelPrefabs = new[]
        {
            DisguiseActionPanel(VirtualPadType.CodeSoldier_MachineGun, true, false),
            DisguiseActionPanel(VirtualPadType.CodeSoldier_Blaster, true, false),
            DisguiseActionPanel(VirtualPadType.CodeSoldier_Baton, false, false),
            DisguiseActionPanel(VirtualPadType.CodeSoldier_Shield, false, true),
        };
        return set;
    }

    /// <summary>A disguise's action panel: the weapon's button (with the heat meter of a gun), the guard's button (Action2) of the
    /// shield, and the button that reverts the disguise; no gadget menu.</summary>
    static VirtualPadActionPanelController DisguiseActionPanel(VirtualPadType type, bool gun, bool guard)
    {
        return Engine.BuildAsset(() =>
        {
            var panel = Add<VirtualPadActionPanelController_DisguiseEntity>("ActionPanel_" + type);
            panel.virtualPadType = type;
            panel.enableGadgetMenuButton = false;
            PrimaryActionButton action = AddActionButton(panel.transform);
            if (gun)
            {
                var heat = action.gameObject.AddComponent<ActionButton_ProjectileWeapon>();
                heat.labelOverheat = InactiveChild("LabelOverheat", action.transform);
                heat.heatMeter = Add<Image>("HeatMeter", action.transform);
                heat.heatOverlay = Add<Image>("HeatOverlay", action.transform);
            }
            if (guard)
            {
                var button = Add<VirtualButton>("Action2", panel.transform);
                button.buttonName = "Action2";
                button.button = button.gameObject.AddComponent<Button>();
            }
            Add<Button>("RevertDisguise", panel.transform).onClick.AddPersistentListener(panel, "RevertDisguise");
            FillActionPanel(panel);
            return panel.gameObject;
        }).GetComponent<VirtualPadActionPanelController>();
    }

    /// <summary>The action button (Action1): the weapon's icon, or the interaction's.</summary>
    static PrimaryActionButton AddActionButton(Transform parent)
    {
        var action = Add<PrimaryActionButton>("Action1", parent);
        action.buttonName = "Action1";
        action.button = action.gameObject.AddComponent<Button>();
        action.imageIcon = Add<Image>("Icon", action.transform);
        action.interactionIcon = Add<Image>("InteractionIcon", action.transform);
        return action;
    }

    /// <summary>An action panel holds the buttons under it.</summary>
    static void FillActionPanel(VirtualPadActionPanelController panel)
    {
        panel.buttons = panel.GetComponentsInChildren<VirtualButton>(true);
        panel.gadgetButtons = panel.GetComponentsInChildren<GadgetButton>(true);
        panel.primaryActionButton = panel.GetComponentInChildren<PrimaryActionButton>(true);
    }

    /// <summary>The portals of Lanbetec's camouflage suit and holo landmine, side by side from <paramref name="position"/>.</summary>
    static void BuildLanbetecGadgetPortals(Vector3 position)
    {
        BuildGadgetPortal(GadgetId.CamouflageSuit, position);
        BuildGadgetPortal(GadgetId.HoloLandmine, position + new Vector3(2f, 0f, 0f));
    }

    /// <summary>World 3's second level beyond a level's content: Lanbetec's gadgets' portals, a blaster soldier nearer to him than
    /// the baton soldiers, and a security camera whose sight (an exposure trigger) reverts a disguise that walks into it.</summary>
    static void BuildLanbetecGadgetsContent()
    {
        BuildLanbetecGadgetPortals(new Vector3(4f, 0f, 1f));
        BuildCodeSoldierBlaster("BlasterSoldier", new Vector3(5f, 0f, 6f));
        var camera = Add<DisguiseIdentityExposureTrigger>("SecurityCamera");
        camera.transform.position = new Vector3(-4f, 0f, 4f);
        var sight = Add<CollisionMessageRelay>("Sight", camera.transform);
        sight.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        Serialized(camera, "detector", sight);
    }

    /// <summary>The hover suit's level: its portal by Ali's start, and a gap 3 m wide across the floor before the goal.</summary>
    static void BuildHoverSuitContent()
    {
        BuildGadgetPortal(GadgetId.HoverSuit, new Vector3(-2f, 0f, 1f));
        var floor = GameObject.Find("Floor").GetComponent<BoxCollider>();
        floor.size = new Vector3(40f, 1f, 36f);
        floor.transform.position = new Vector3(0f, -0.5f, -2f);
        var beyond = Add<BoxCollider>("FloorBeyondGap");
        beyond.gameObject.layer = ProjectConstants.Layers.PLATFORM;
        beyond.size = new Vector3(40f, 1f, 21f);
        beyond.transform.position = new Vector3(0f, -0.5f, 29.5f);
    }
}
