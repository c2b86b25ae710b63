/*
 * Holds the game's shared vocabulary: enums for characters, enemies, gadgets, modes, states,
 * rewards and ad settings; string constants for input axes, controllers, achievements and message
 * names; and small interfaces that give entities optional abilities such as being hooked, broken,
 * switched or disguised. Nothing here executes. The values are names and numbers to match against,
 * so a renamed string or a reordered enum changes what they match. Enums without explicit values
 * number their members from 0 in declaration order, and several begin with Undefined so that a
 * field left at its default reads as unset.
 */
using UnityEngine;

#region Enum
public enum AbilityActivationType
{
    Undefined,
    HealthPercentage, //Activates when health is lower than defined percentage value.
    FromStart // Avtivates at the start.
}

public enum ArenaId
{
    HexZone
}

public enum CharacterId
{
    Undefined,
    Ali,
    Bakar,
    Comot,
    Alicia,
    Lanbetec,
    Mika,
    Roza,
    Rudy,
    Khai
}
/// <summary>
/// Four controller name strings; here each field name and its value are identical, unlike in
/// GameInputButton.
/// </summary>
public static class ControllerId
{
    public const string Controller1 = "Controller1";
    public const string Controller2 = "Controller2";
    public const string Controller3 = "Controller3";
    public const string Controller4 = "Controller4";
}

public enum CodeSoldierType
{
    CodeSoldier_MachineGun,
    CodeSoldier_Blaster,
    CodeSoldier_Baton,
    CodeSoldier_Shield,
    CodeSoldier_Grenade
}

public enum CodeMercenaryType
{
    CodeMercenary_Staff,
    CodeMercenary_Hammer,
    CodeMercenary_Crossbow
}

/// <summary>
/// Members follow the same order as CodeSoldierType, so matching soldiers share a number; for
/// example, Grenade is 4 in both. VirtualPadType shifts the same soldiers up by one because
/// PlayerStandard takes 0.
/// </summary>
public enum DisguisableEntityId
{
    // CodeSoldier
    EnemyCodeSoldier_MachineGun,
    EnemyCodeSoldier_Blaster,
    EnemyCodeSoldier_Baton,
    EnemyCodeSoldier_Shield,
    EnemyCodeSoldier_Grenade
}

/// <summary>
/// Undefined is 0, the default of an unset EnemyId field. The grouping comments do not affect
/// numbering: CodeBot_Lv2 is declared after the turrets, far from CodeBot. The four soldiers here
/// also come in a different order from CodeSoldierType and leave out Grenade, so their numbers do
/// not line up with that enum.
/// </summary>
public enum EnemyId
{
    Undefined,

    // Droid
    CodeDroid,
    CodeDroid_Lv2,

    // Drone
    CodeDrone,
    CodeDrone_Lv2,

    // Drone air
    CodeDroneAir,
    CodeDroneAir_Lv2,

    // Drone killer
    CodeDroneKiller,
    CodeDroneKiller_Lv2,

    // Bot
    CodeBot,

    // Pod
    CodePod,
    CodePod_Lv2,

    // Spinner
    CodeSpinner,
    CodeSpinnerGun,
    CodeSpinnerGun_Lv2,

    // Turret air
    CodeTurretAir,
    CodeTurretAir_Lv2,

    CodeTwinLaserTurret,
    CodeTriLaserTurret,

    CodeBot_Lv2,

    // Code Spinner laser
    CodeSpinnerLaser,

    CodeCatHunter,
    CodeFlameWheeler,
    CodeHammerHead,
    CodeHeavyDroid,
    CodeLightWheeler,
    CodeMagneticDroid,
    CodeQuadrupedalTank,
    CodeTwinBarrelTurret_Blaster,
    CodeWallArmTurret,

    // Code soldiers
    CodeSoldier_Baton,
    CodeSoldier_Blaster,
    CodeSoldier_MachineGun,
    CodeSoldier_Shield,

    // Code mercenaries
    CodeAssaultWalker,

    // Boss
    Trez,
    Dos
}

public enum EnemySpawnMethod
{
    Default
    , Dropdown
}

public enum EnemyWaveAppearanceType
{
    Delay
    , Sequential
}

public enum EntityDamageType
{
    Light, Heavy
}

public enum EntityDestructionMethod
{
    Destroy, Deactivate
}

public enum EntityTag
{
    Untagged,
    Player,
    Enemy
}

public enum EquipmentTarget
{
    Character,
    Shared
}

public enum EquipmentType
{
    Costume,
    Weapon
}

public static class GPGSIds
{
    public const string achievement_dummy_achievement_1 = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    public const string achievement_dummy_achievement_2 = "ACHIEVEMENT_ID_PLACEHOLDER_2";
    public const string achievement_dummy_achievement_3 = "ACHIEVEMENT_ID_PLACEHOLDER_3";
    public const string achievement_dummy_achievement_4 = "ACHIEVEMENT_ID_PLACEHOLDER_4";
    public const string achievement_dummy_achievement_5 = "ACHIEVEMENT_ID_PLACEHOLDER_5";
}

public enum GadgetId
{
    Undefined,
    DashBoots,
    IRIS,
    BounceBall,
    YoyoShield,
    HoverSuit,
    DashPaws,
    InvisibleFur,
    DashGear,
    ForceBarrier,
    DashBootsTypeII,
    YoyoHook,
    FireBomb,
    LightningBall,
    FlyingShield,
    HoloLandmine,
    DashSuit,
    Lollipop,
    CamouflageSuit,
    DashArmor,
    DashBootsTypeIII,
    DashBootsTypeStealth,
    DashBootsTypeIV,
    RODecoy,
    Shackles,
    ArmorSlam,
    CurveBullet
}

public enum GameEventPlayTime
{
    Awake,
    Start,
    WaitForFixedUpdate
}

/// <summary>
/// Each value is the lookup name of an input axis or button and may differ from the field name;
/// HorizontalAxis_Movement carries "Horizontal". Changing a string stops it from matching the axis
/// it named.
/// </summary>
public static class GameInputButton
{
    public const string HorizontalAxis_Movement = "Horizontal";
    public const string VerticalAxis_Movement = "Vertical";
    public const string HorizontalAxis_Action1 = "Horizontal_Action1";
    public const string VerticalAxis_Action1 = "Vertical_Action1";
    public const string Action1 = "Action1";
    public const string Action2 = "Action2";
    public const string Action3 = "Action3";
    public const string Action4 = "Action4";
}

/// <summary>
/// The string value, not the field name, is the message, so DestroyEnemyWithYoyoBounce carries
/// "DestroyedEnemyWithYoyoBounce". Regions group the messages by the part of the game they concern.
/// </summary>
public static class GameMessages
{
    public const string CurrencyUpdated = "CurrencyUpdated";

    #region Level
    public const string LevelCompleted = "LevelCompleted";
    public const string NewLevelRecordAdded = "NewLevelRecordAdded";
    #endregion

    #region PlayerCharacter
    public const string NewUpgrade = "NewUpgrade";
    public const string UpgradeLimitReached = "UpgradeLimitReached";

    public const string PlayerRevived = "PlayerRevived";

    public const string EnemyDestroyedByPlayer = "EnemyDestroyedByPlayer";

    public const string UseWeapon = "UseWeapon";
    public const string UseGadget = "UseGadget";

    public const string BlockWithYoyoShield = "BlockWithYoyoShield";

    public const string BlockWithPlasmaShield = "BlockWithPlasmaShield";

    public const string DestroyEnemyWithYoyoBounce = "DestroyedEnemyWithYoyoBounce";

    public const string DestroyEnemyWithBakarPunch = "DestroyEnemyWithBakarPunch";

    public const string DestroyEnemyWithSlingshot = "DestroyEnemyWithSlingshot";

    public const string DestroyEnemyWithCombatSuit = "DestroyEnemyWithCombatSuit";

    public const string StunEnemyWithPawStrike = "StunEnemyWithPawStrike";

    public const string StunEnemyWithLollipopStick = "StunEnemyWithLollipopStick";

    public const string BreakWallWithArmorCharge = "BreakWallWithArmorCharge";
    #endregion

    #region Mission
    public const string NewRankMissionRecordAdded = "NewRankMissionRecordAdded";
    #endregion
}

public enum GameMode
{
    StoryMode, ArenaMode, Custom, RankMissionMode
}

public enum GameModeThemeId
{
    Default, Fire, Grey
}

/// <summary>
/// Ready is 0, so a newly created field of this type reads as Ready until it is set.
/// </summary>
public enum GameState
{
    Ready,
    Started,
    Completed,
    GameOver
}

/// <summary>
/// Chooses which side moves when a hook connects: the owner toward the target, or the target toward
/// the owner. IHookable exposes it per object.
/// </summary>
public enum HookType
{
    PullOwnerToTarget,
    PullTargetToOwner
}

public enum IAPProductCategory
{
    Currency, NoAds, LevelPass
}

public enum ItemType
{
    Consumable, Equipment, KeyItem
}

public enum ItemUnlockCondition
{
    None,
    PlayerLevel,
    CompletedLevel
}

/// <summary>
/// AllLevels is set to 1, so the default value 0 of a LeaderboardType field names no member.
/// </summary>
public enum LeaderboardType
{
    AllLevels = 1
}

public enum LevelSceneLoadState
{
    EnabledInBuild,
    BundleLoaded,
    BundleNotLoaded,
    BundleOutdated
}

public enum LevelSceneType
{
    StoryMission, RankMission
}

public enum MobileAdsProvider
{
    Unity, IronSource
}

/// <summary>
/// Values are explicit, so these numbers stay fixed even if members are reordered; Default is 0.
/// </summary>
public enum NotificationId
{
    Default = 0,
    DailyReward = 1,
    NewMission = 2
}

public enum PowerBoostType
{
    AttackBoost,
    DefenseBoost,
    SpeedBoost,
    AttackSpeedBoost,
    AttackDefenseBoost,
    DefenseSpeedBoost,
    TrinityBoost,
    EnergySaver,
    EnergyUltraSaver,
    AttackBoostL,
    DefenseBoostL,
    SpeedBoostL
}

public enum RankedMissionType
{
    Undefined,
    TimeAttack,
    EnemyCount,
    DeathCount,
    CronCount
}

public enum RewardType
{
    Currency, ConsumableItem, Equipment
}

public enum RewardedAdsPurpose
{
    Undefined, DoubleReward, RevivePlayer
}

public enum StatusAilmentType
{
    Stun,
    Paralyze,
    BecomePlayer
}

public enum StatusEffectPositionAnchor
{
    Top, Center, Bottom
}

public enum StatusEffectSize
{
    Small, Medium, Large, XLarge
}

public enum VirtualPadType
{
    PlayerStandard,
    CodeSoldier_MachineGun,
    CodeSoldier_Blaster,
    CodeSoldier_Baton,
    CodeSoldier_Shield,
    CodeSoldier_Grenade,
    CTechMech
}
#endregion

#region Interface
/// <summary>
/// Implemented by breakable objects. Break receives the GameObject that caused it, and level is
/// read and written through the interface.
/// </summary>
public interface IBreakableObject
{
    int level { get; set; }
    void Break(GameObject attacker);
}

public interface IChargeProjectileGadgetAnimator
{
    void ChargeProjectileAttack_Begin();
    void ChargeProjectileAttack_Unleash();
    void ChargeProjectileAttack_Cancel();
}

public interface IComboAttackAnimator
{
    void StartComboAttack();
    void ContinueNextHit();
    void CancelNextHit();
    void ResetComboAttackParams();
    bool IsAttacking();
}

public interface IDisguisable
{
    bool isDisguisable { get; set; }

}

public interface IElectrifiable
{
    void Electrify();
}

public interface IExplosible
{
    void Explode();
}

public interface IGameData
{
    float totalPlayTime { get; set; }
}

public interface IHitable
{
    bool canHit { get; set; }
}
/// <summary>
/// Contract for objects a hook can grab: isHookable switches grabbing on, hookType picks who is
/// pulled, hookOffset is a settable Vector3, and boundsRadius is read-only. MoveTo takes a target
/// position, while OnHookStarted and OnHookEnded bracket the hook.
/// </summary>
public interface IHookable
{
    bool isHookable { get; set; }
    HookType hookType { get; set; }
    Vector3 hookOffset { get; set; }
    float boundsRadius { get; }
    void MoveTo(Vector3 position);
    void OnHookStarted();
    void OnHookEnded();
}

public interface IInvisible
{
    bool isInvisible { get; set; }
}

public interface IRobotEquipment
{
    RobotEquipmentStats stats { get; set; }
}

public interface ISpawnable
{
    Vector3 spawnPositionOffset { get; set; }
}

public interface ISwitchable
{
    bool isOn { get; set; }
}
#endregion

#region Enum
/// <summary>
/// Numbered from 1, so 0 is not a named position.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

/// <summary>
/// TABLET_BANNER is marked Obsolete, so using it raises a warning. It keeps the value 4, so
/// SMART_BANNER stays 5.
/// </summary>
public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    [System.Obsolete] TABLET_BANNER = 4,
    SMART_BANNER = 5
}
#endregion
