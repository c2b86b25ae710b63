/// <summary>
/// Lists every achievement the game can track, grouped by theme: level completion, upgrades,
/// revival, currency, stars, enemy kills, mastering named abilities and rank missions. No values
/// are set explicitly, so each member's number is its position from 0. CompleteLevel_First is 0 and
/// CompleteLevels_Hard is 3, while CompleteLevels_Expert, declared further down, is 39 and
/// CompleteRank_Seven is 58. The tiers of one theme therefore need not be consecutive, and
/// inserting or reordering members shifts every number after that point.
/// </summary>
public enum AchievementId
{
    CompleteLevel_First,

    CompleteLevels_Easy,
    CompleteLevels_Normal,
    CompleteLevels_Hard,

    Upgrade_First,
    UpgradesCompleted_Ali,
    UpgradesCompleted_Comot,
    UpgradesCompleted_Bakar,

    PlayerRevival_First,

    CollectCurrency_Easy,
    CollectCurrency_Normal,
    CollectCurrency_Hard,

    CollectStars_Easy,
    CollectStars_Normal,
    CollectStars_Hard,

    DestroyEnemy_Easy,
    DestroyEnemy_Normal,
    DestroyEnemy_Hard,

    MasterYoyoBlast,
    MasterAeroBoots,
    MasterIRIS,
    MasterYoyoBounce,
    MasterYoyoShield,
    MasterPawStrike,
    MasterPawSprint,
    MasterCamofur,
    MasterBakarPunch,
    MasterArmorCharge,
    MasterPlasmaShield,

    UpgradesCompleted_Alicia,
    UpgradesCompleted_Lanbetec,

    MasterSlingshot,
    MasterAeroBootsII,
    MasterFireBomb,
    MasterLightningBall,
    MasterCombatSuit,
    MasterDashSuit,
    MasterLollipopStick,
    MasterCamouflageSuit,

    CompleteLevels_Expert,
    CompleteLevels_Master,

    CollectStars_Expert,
    CollectStars_Master,

    CollectCurrency_Expert,
    CollectCurrency_Master,
    CollectCurrency_Legendary,
    CollectCurrency_Ultimate,
    CollectCurrency_Max,

    DestroyEnemy_Expert,
    DestroyEnemy_Master,
    DestroyEnemy_Legendary,
    DestroyEnemy_Ultimate,

    CompleteRank_One,
    CompleteRank_Two,
    CompleteRank_Three,
    CompleteRank_Four,
    CompleteRank_Five,
    CompleteRank_Six,
    CompleteRank_Seven

}
