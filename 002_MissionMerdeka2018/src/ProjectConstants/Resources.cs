/*
 * Holds compile-time string constants that name assets. Most are slash-separated paths with no
 * file extension, such as "Audio/Sounds/Hit1"; a few are bare names with no folder. The class has
 * no methods and no state, and every member is a public const string. The compiler therefore
 * copies each value into the code that uses it, and a changed value only takes effect where that
 * code is recompiled. Inside namespace ProjectConstants an unqualified Resources binds to this
 * class rather than UnityEngine.Resources, and a file that imports both namespaces gets an
 * ambiguous name and must qualify it.
 */
using UnityEngine;

namespace ProjectConstants
{
    /// <summary>
    /// This class store all project related constants involving resources naming
    /// </summary>
    public static class Resources
    {
        // Navigation Meshes
        public const string k1808_NAV_MESH = "1808_NavMesh";
        /// <summary>
        /// The values in this group carry no folder and end in "_NavMesh", so a lookup by the value
        /// compares the bare name. For example, CBT_TUT2_NAV_MESH yields "CbtTut2_NavMesh". Each
        /// name is the value's words in upper case joined by underscores. The name is only a
        /// compile-time handle: callers receive the value text, so renaming a constant is safe, but
        /// editing a value changes what every caller looks up.
        /// </summary>
        public const string CBT_TUT2_NAV_MESH = "CbtTut2_NavMesh";
        public const string CBT_TUT3_NAV_MESH = "CbtTut3_NavMesh";
        /// <summary>
        /// This entry sits among the navigation meshes but its value has no "_NavMesh" suffix. The
        /// heading above groups lines in the source only and puts no rule on values, so read each
        /// value rather than trusting the section it sits in. Like its neighbours it has no folder
        /// part, so it names a top-level entry.
        /// </summary>
        public const string DOTWEEN_SETTINGS = "DOTweenSettings";
        public const string DEMO_NAV_MESH = "Demo_NavMesh";
        public const string ESCORT_TEST2_NAV_MESH = "EscortTest2_NavMesh";
        public const string FNL_TUT_NAV_MESH = "FnlTut_NavMesh";
        public const string GADGET_LEVEL_FORCE_BARRIER_NAV_MESH = "GadgetLevel_ForceBarrier_NavMesh";
        public const string GADGET_LEVEL_INVISIBLE_FUR_NAV_MESH = "GadgetLevel_InvisibleFur_NavMesh";
        public const string GADGET_LEVEL_YOYO_SHIELD_NAV_MESH = "GadgetLevel_YoyoShield_NavMesh";
        /// <summary>
        /// The value keeps a space between "Holiday" and "June". The text is passed on exactly as
        /// written, so any comparison against an asset name includes that space. Replacing it with
        /// an underscore here would produce "Holiday_June_NavMesh", which is a different string.
        /// </summary>
        public const string HOLIDAY_JUNE_NAV_MESH = "Holiday June_NavMesh";
        public const string IDEA1_NAV_MESH = "Idea1_NavMesh";
        public const string IDEA3_NAV_MESH = "Idea3_NavMesh";
        public const string IDEA5_NAV_MESH = "Idea5_NavMesh";
        public const string IDEA6_NAV_MESH = "Idea6_NavMesh";
        public const string INTERN008_NAV_MESH = "Intern008_NavMesh";
        public const string INTERN010_NAV_MESH = "Intern010_NavMesh";
        public const string INTERN012_NAV_MESH = "Intern012_NavMesh";
        /// <summary>
        /// The three lines here show how the block is ordered: by comparing the values character by
        /// character, not by the numbers in them. "Level_0_NavMesh" comes first. "Level_10_NavMesh"
        /// comes before "Level_1_NavMesh" because at the eighth character '0' (0x30) is lower than
        /// '_' (0x5F). C# resolves constants by name, so this order has no effect on any value.
        /// </summary>
        public const string LEVEL_0_NAV_MESH = "Level_0_NavMesh";
        public const string LEVEL_10_NAV_MESH = "Level_10_NavMesh";
        public const string LEVEL_1_NAV_MESH = "Level_1_NavMesh";
        public const string LEVEL_21_NAV_MESH = "Level_21_NavMesh";
        public const string LEVEL_26_NAV_MESH = "Level_26_NavMesh";
        public const string LEVEL_27_NAV_MESH = "Level_27_NavMesh";
        public const string LEVEL_28_NAV_MESH = "Level_28_NavMesh";
        public const string LEVEL_29_NAV_MESH = "Level_29_NavMesh";
        public const string LEVEL_2_NAV_MESH = "Level_2_NavMesh";
        public const string LEVEL_32_NAV_MESH = "Level_32_NavMesh";
        public const string LEVEL_34_NAV_MESH = "Level_34_NavMesh";
        public const string LEVEL_35_NAV_MESH = "Level_35_NavMesh";
        public const string LEVEL_36_NAV_MESH = "Level_36_NavMesh";
        public const string LEVEL_37_NAV_MESH = "Level_37_NavMesh";
        public const string LEVEL_3_NAV_MESH = "Level_3_NavMesh";
        public const string LEVEL_4_NAV_MESH = "Level_4_NavMesh";
        public const string LEVEL_5_NAV_MESH = "Level_5_NavMesh";
        public const string LEVEL_6_NAV_MESH = "Level_6_NavMesh";
        public const string LEVEL_7_NAV_MESH = "Level_7_NavMesh";
        public const string LEVEL_8_NAV_MESH = "Level_8_NavMesh";
        public const string LEVEL_9_NAV_MESH = "Level_9_NavMesh";
        /// <summary>
        /// The name reads "X37B" while the value ends the same token with a lowercase "b":
        /// "Level_X37b_NavMesh". The value is what callers receive, so the lowercase letter is what
        /// any case-sensitive lookup compares. Do not rebuild this string from the constant's name.
        /// </summary>
        public const string LEVEL_X37B_NAV_MESH = "Level_X37b_NavMesh";
        public const string LSR_DSC_TUT2_NAV_MESH = "LsrDscTut2_NavMesh";
        public const string MISSION_MERDEKA2018_NAV_MESH = "MissionMerdeka2018_NavMesh";
        public const string MISSION_RAYA2019_NAV_MESH = "MissionRaya2019_NavMesh";
        public const string NEW_IDEA_NAV_MESH = "NewIdea_NavMesh";
        public const string PICUSLOOKALIKE_NAV_MESH = "Picuslookalike_NavMesh";
        public const string RANK_1_MISSION_10_NAV_MESH = "Rank_1_Mission_10_NavMesh";
        public const string RANK_1_MISSION_1_NAV_MESH = "Rank_1_Mission_1_NavMesh";
        public const string RANK_1_MISSION_2_NAV_MESH = "Rank_1_Mission_2_NavMesh";
        public const string RANK_1_MISSION_3_NAV_MESH = "Rank_1_Mission_3_NavMesh";
        public const string RANK_1_MISSION_4_NAV_MESH = "Rank_1_Mission_4_NavMesh";
        /// <summary>
        /// Two constants exist for this mission mesh. The one ending in _OLD has the value
        /// "Rank_1_Mission_5_NavMesh-Old", with a hyphen before "Old", and the other has no suffix.
        /// They are separate strings, so switching a caller between them changes which name is
        /// looked up. The hyphen in the value becomes an underscore in the name.
        /// </summary>
        public const string RANK_1_MISSION_5_NAV_MESH_OLD = "Rank_1_Mission_5_NavMesh-Old";
        public const string RANK_1_MISSION_5_NAV_MESH = "Rank_1_Mission_5_NavMesh";
        public const string RANK_1_MISSION_6_NAV_MESH_OLD = "Rank_1_Mission_6_NavMesh-Old";
        public const string RANK_1_MISSION_6_NAV_MESH = "Rank_1_Mission_6_NavMesh";
        public const string RANK_1_MISSION_7_NAV_MESH = "Rank_1_Mission_7_NavMesh";
        public const string RANK_1_MISSION_8_NAV_MESH = "Rank_1_Mission_8_NavMesh";
        public const string RANK_1_MISSION_9_NAV_MESH = "Rank_1_Mission_9_NavMesh";
        public const string RANK_2_MISSION_10_NAV_MESH_OLD = "Rank_2_Mission_10_NavMesh-Old";
        public const string RANK_2_MISSION_10_NAV_MESH = "Rank_2_Mission_10_NavMesh";
        public const string RANK_2_MISSION_1_NAV_MESH = "Rank_2_Mission_1_NavMesh";
        public const string RANK_2_MISSION_2_NAV_MESH = "Rank_2_Mission_2_NavMesh";
        public const string RANK_2_MISSION_3_NAV_MESH = "Rank_2_Mission_3_NavMesh";
        public const string RANK_2_MISSION_4_NAV_MESH = "Rank_2_Mission_4_NavMesh";
        public const string RANK_2_MISSION_5_NAV_MESH_OLD = "Rank_2_Mission_5_NavMesh-Old";
        public const string RANK_2_MISSION_5_NAV_MESH = "Rank_2_Mission_5_NavMesh";
        public const string RANK_2_MISSION_6_NAV_MESH_OLD = "Rank_2_Mission_6_NavMesh-Old";
        public const string RANK_2_MISSION_6_NAV_MESH = "Rank_2_Mission_6_NavMesh";
        public const string RANK_2_MISSION_7_NAV_MESH_OLD = "Rank_2_Mission_7_NavMesh-Old";
        public const string RANK_2_MISSION_7_NAV_MESH = "Rank_2_Mission_7_NavMesh";
        public const string RANK_2_MISSION_8_NAV_MESH_OLD = "Rank_2_Mission_8_NavMesh-Old";
        public const string RANK_2_MISSION_8_NAV_MESH = "Rank_2_Mission_8_NavMesh";
        public const string RANK_2_MISSION_9_NAV_MESH_OLD = "Rank_2_Mission_9_NavMesh-Old";
        public const string RANK_2_MISSION_9_NAV_MESH = "Rank_2_Mission_9_NavMesh";
        public const string RANK_3_MISSION_1_NAV_MESH = "Rank_3_Mission_1_NavMesh";
        public const string RANK_3_MISSION_3_NAV_MESH = "Rank_3_Mission_3_NavMesh";
        public const string RANK_3_MISSION_5_NAV_MESH = "Rank_3_Mission_5_NavMesh";
        public const string RANK_3_MISSION_6_NAV_MESH = "Rank_3_Mission_6_NavMesh";
        public const string RANK_3_MISSION_7_NAV_MESH = "Rank_3_Mission_7_NavMesh";
        public const string RANK_3_MISSION_8_NAV_MESH = "Rank_3_Mission_8_NavMesh";
        public const string RANK_4_MISSION_1_NAV_MESH = "Rank_4_Mission_1_NavMesh";
        public const string RAYA_TEST_NAV_MESH = "RayaTest_NavMesh";
        public const string SP_2_NAV_MESH = "Sp_2_NavMesh";
        public const string SP_4_NAV_MESH = "Sp_4_NavMesh";
        public const string TEST_INTERN_NAV_MESH = "TestIntern_NavMesh";
        public const string TEST_LEVEL_B_NAV_MESH = "TestLevel_B_NavMesh";
        public const string TEST_LEVEL_M_NAV_MESH = "TestLevel_M_NavMesh";
        public const string TEST_LEVEL_NAV_MESH = "TestLevel_NavMesh";
        public const string TEST_STADIUM_NAV_MESH = "TestStadium_NavMesh";
        public const string TEST_TRAIN_NAV_MESH = "TestTrain_NavMesh";
        /// <summary>
        /// The letters "Tutourial" appear in both the name and the value. Callers receive
        /// "TutourialNewStuff_NavMesh" exactly. Changing the value's spelling here would change the
        /// looked-up name for every caller at their next compile, while the constant's name would
        /// stay the same.
        /// </summary>
        public const string TUTOURIAL_NEW_STUFF_NAV_MESH = "TutourialNewStuff_NavMesh";
        public const string WORLD_2_LEVEL_10_NAV_MESH = "World_2_Level_10_NavMesh";
        public const string WORLD_2_LEVEL_11_NAV_MESH = "World_2_Level_11_NavMesh";
        public const string WORLD_2_LEVEL_12_NAV_MESH = "World_2_Level_12_NavMesh";
        public const string WORLD_2_LEVEL_13_NAV_MESH = "World_2_Level_13_NavMesh";
        public const string WORLD_2_LEVEL_14_NAV_MESH = "World_2_Level_14_NavMesh";
        public const string WORLD_2_LEVEL_15_NAV_MESH = "World_2_Level_15_NavMesh";
        public const string WORLD_2_LEVEL_16_NAV_MESH = "World_2_Level_16_NavMesh";
        public const string WORLD_2_LEVEL_17_NAV_MESH = "World_2_Level_17_NavMesh";
        public const string WORLD_2_LEVEL_18_NAV_MESH = "World_2_Level_18_NavMesh";
        public const string WORLD_2_LEVEL_19_NAV_MESH = "World_2_Level_19_NavMesh";
        /// <summary>
        /// "World_2_Level_1_NavMesh" sorts after "World_2_Level_19_NavMesh". At the position after
        /// "Level_1" the value has '_' (0x5F), which is higher than '9' (0x39). This follows the
        /// same character ordering as the World 1 block. A new level number belongs wherever its
        /// text sorts, if the block's order is to be kept.
        /// </summary>
        public const string WORLD_2_LEVEL_1_NAV_MESH = "World_2_Level_1_NavMesh";
        public const string WORLD_2_LEVEL_20_NAV_MESH = "World_2_Level_20_NavMesh";
        public const string WORLD_2_LEVEL_21_NAV_MESH = "World_2_Level_21_NavMesh";
        public const string WORLD_2_LEVEL_22_NAV_MESH = "World_2_Level_22_NavMesh";
        public const string WORLD_2_LEVEL_23_NAV_MESH = "World_2_Level_23_NavMesh";
        public const string WORLD_2_LEVEL_24_NAV_MESH = "World_2_Level_24_NavMesh";
        public const string WORLD_2_LEVEL_3_NAV_MESH = "World_2_Level_3_NavMesh";
        public const string WORLD_2_LEVEL_4_NAV_MESH = "World_2_Level_4_NavMesh";
        public const string WORLD_2_LEVEL_5_NAV_MESH = "World_2_Level_5_NavMesh";
        public const string WORLD_2_LEVEL_6_NAV_MESH = "World_2_Level_6_NavMesh";
        public const string WORLD_2_LEVEL_7_NAV_MESH = "World_2_Level_7_NavMesh";
        public const string WORLD_2_LEVEL_8_NAV_MESH = "World_2_Level_8_NavMesh";
        public const string WORLD_2_LEVEL_9_NAV_MESH = "World_2_Level_9_NavMesh";
        public const string WORLD_3_LEVEL_10_NAV_MESH = "World_3_Level_10_NavMesh";
        public const string WORLD_3_LEVEL_11_NAV_MESH = "World_3_Level_11_NavMesh";
        public const string WORLD_3_LEVEL_12_NAV_MESH = "World_3_Level_12_NavMesh";
        public const string WORLD_3_LEVEL_13_NAV_MESH = "World_3_Level_13_NavMesh";
        public const string WORLD_3_LEVEL_14_NAV_MESH = "World_3_Level_14_NavMesh";
        public const string WORLD_3_LEVEL_15_NAV_MESH = "World_3_Level_15_NavMesh";
        public const string WORLD_3_LEVEL_16_NAV_MESH = "World_3_Level_16_NavMesh";
        public const string WORLD_3_LEVEL_17_NAV_MESH = "World_3_Level_17_NavMesh";
        public const string WORLD_3_LEVEL_18_NAV_MESH = "World_3_Level_18_NavMesh";
        public const string WORLD_3_LEVEL_19_NAV_MESH = "World_3_Level_19_NavMesh";
        public const string WORLD_3_LEVEL_1_NAV_MESH = "World_3_Level_1_NavMesh";
        public const string WORLD_3_LEVEL_20_NAV_MESH = "World_3_Level_20_NavMesh";
        public const string WORLD_3_LEVEL_21_NAV_MESH = "World_3_Level_21_NavMesh";
        public const string WORLD_3_LEVEL_22_NAV_MESH = "World_3_Level_22_NavMesh";
        public const string WORLD_3_LEVEL_23_NAV_MESH = "World_3_Level_23_NavMesh";
        public const string WORLD_3_LEVEL_2_NAV_MESH = "World_3_Level_2_NavMesh";
        public const string WORLD_3_LEVEL_3_NAV_MESH = "World_3_Level_3_NavMesh";
        public const string WORLD_3_LEVEL_4_NAV_MESH = "World_3_Level_4_NavMesh";
        public const string WORLD_3_LEVEL_5_NAV_MESH = "World_3_Level_5_NavMesh";
        public const string WORLD_3_LEVEL_6_NAV_MESH = "World_3_Level_6_NavMesh";
        public const string WORLD_3_LEVEL_7_NAV_MESH = "World_3_Level_7_NavMesh";
        public const string WORLD_3_LEVEL_8_NAV_MESH = "World_3_Level_8_NavMesh";
        public const string WORLD_3_LEVEL_9_NAV_MESH = "World_3_Level_9_NavMesh";
        /// <summary>
        /// This value starts with a lowercase letter, "test01_NavMesh", and it is listed last
        /// because lowercase letters (0x61 and up) sort after every uppercase letter. The constant
        /// name is upper case like the rest. Lookups that compare case see "test01", not "Test01".
        /// </summary>
        public const string TEST01_NAV_MESH = "test01_NavMesh";
        /// <summary>
        /// This is the first value in the file with a folder part. It sits under the
        /// navigation-mesh heading but names "Halo" inside "StripPreservedObjects". Its path depth
        /// differs from the bare names around it, so a caller that adds its own folder prefix to
        /// bare names would produce the wrong path for this one.
        /// </summary>
        public const string HALO = "StripPreservedObjects/Halo";
        /// <summary>
        /// Like the mesh names above, this value has no folder and no suffix. It names a top-level
        /// "LocalizationData" entry and is the last constant before the achievement section begins.
        /// </summary>
        public const string LOCALIZATION_DATA = "LocalizationData";

        // Achievements
        public const string ACHIEVEMENT_COLLECT_CURRENCY_EASY = "Achievement/AchievementObjects/Achievement_CollectCurrency_Easy";
        /// <summary>
        /// Every achievement object value shares the prefix
        /// "Achievement/AchievementObjects/Achievement_". Moving or renaming that folder means
        /// editing each of these strings by hand, because no shared constant is concatenated here.
        /// The tier words after the final underscore are listed alphabetically (Easy, Extreme,
        /// Hard, Legendary, Master, Max, Normal, Ultimate). Nothing in this file ranks one tier
        /// above another.
        /// </summary>
        public const string ACHIEVEMENT_COLLECT_CURRENCY_EXTREME = "Achievement/AchievementObjects/Achievement_CollectCurrency_Extreme";
        public const string ACHIEVEMENT_COLLECT_CURRENCY_HARD = "Achievement/AchievementObjects/Achievement_CollectCurrency_Hard";
        public const string ACHIEVEMENT_COLLECT_CURRENCY_LEGENDARY = "Achievement/AchievementObjects/Achievement_CollectCurrency_Legendary";
        public const string ACHIEVEMENT_COLLECT_CURRENCY_MASTER = "Achievement/AchievementObjects/Achievement_CollectCurrency_Master";
        public const string ACHIEVEMENT_COLLECT_CURRENCY_MAX = "Achievement/AchievementObjects/Achievement_CollectCurrency_Max";
        public const string ACHIEVEMENT_COLLECT_CURRENCY_NORMAL = "Achievement/AchievementObjects/Achievement_CollectCurrency_Normal";
        public const string ACHIEVEMENT_COLLECT_CURRENCY_ULTIMATE = "Achievement/AchievementObjects/Achievement_CollectCurrency_Ultimate";
        public const string ACHIEVEMENT_COLLECT_STARS_EASY = "Achievement/AchievementObjects/Achievement_CollectStars_Easy";
        public const string ACHIEVEMENT_COLLECT_STARS_EXTREME = "Achievement/AchievementObjects/Achievement_CollectStars_Extreme";
        public const string ACHIEVEMENT_COLLECT_STARS_HARD = "Achievement/AchievementObjects/Achievement_CollectStars_Hard";
        public const string ACHIEVEMENT_COLLECT_STARS_MASTER = "Achievement/AchievementObjects/Achievement_CollectStars_Master";
        public const string ACHIEVEMENT_COLLECT_STARS_NORMAL = "Achievement/AchievementObjects/Achievement_CollectStars_Normal";
        /// <summary>
        /// This value uses the singular "CompleteLevel_First", while the next five use the plural
        /// "CompleteLevels_". The strings differ by one letter, so joining
        /// "Achievement_CompleteLevels_" with "First" would not produce this value. Build paths
        /// from these constants rather than from their patterns.
        /// </summary>
        public const string ACHIEVEMENT_COMPLETE_LEVEL_FIRST = "Achievement/AchievementObjects/Achievement_CompleteLevel_First";
        public const string ACHIEVEMENT_COMPLETE_LEVELS_EASY = "Achievement/AchievementObjects/Achievement_CompleteLevels_Easy";
        public const string ACHIEVEMENT_COMPLETE_LEVELS_EXTREME = "Achievement/AchievementObjects/Achievement_CompleteLevels_Extreme";
        public const string ACHIEVEMENT_COMPLETE_LEVELS_HARD = "Achievement/AchievementObjects/Achievement_CompleteLevels_Hard";
        public const string ACHIEVEMENT_COMPLETE_LEVELS_MASTER = "Achievement/AchievementObjects/Achievement_CompleteLevels_Master";
        public const string ACHIEVEMENT_COMPLETE_LEVELS_NORMAL = "Achievement/AchievementObjects/Achievement_CompleteLevels_Normal";
        /// <summary>
        /// The rank numbers here are spelled as words, and the lines are sorted by those words, not
        /// by number: Five, Four, One, Seven, Six, Three, Two. A loop that formats a rank number as
        /// digits cannot reproduce these values, because the values hold "One", not "1".
        /// </summary>
        public const string ACHIEVEMENT_COMPLETE_RANK_FIVE = "Achievement/AchievementObjects/Achievement_CompleteRank_Five";
        public const string ACHIEVEMENT_COMPLETE_RANK_FOUR = "Achievement/AchievementObjects/Achievement_CompleteRank_Four";
        public const string ACHIEVEMENT_COMPLETE_RANK_ONE = "Achievement/AchievementObjects/Achievement_CompleteRank_One";
        public const string ACHIEVEMENT_COMPLETE_RANK_SEVEN = "Achievement/AchievementObjects/Achievement_CompleteRank_Seven";
        public const string ACHIEVEMENT_COMPLETE_RANK_SIX = "Achievement/AchievementObjects/Achievement_CompleteRank_Six";
        public const string ACHIEVEMENT_COMPLETE_RANK_THREE = "Achievement/AchievementObjects/Achievement_CompleteRank_Three";
        public const string ACHIEVEMENT_COMPLETE_RANK_TWO = "Achievement/AchievementObjects/Achievement_CompleteRank_Two";
        public const string ACHIEVEMENT_DESTROY_ENEMY_EASY = "Achievement/AchievementObjects/Achievement_DestroyEnemy_Easy";
        /// <summary>
        /// The destroy-enemy set uses "Expert" where the currency and stars sets use "Extreme".
        /// Code that maps a tier to a suffix and reuses it across families would produce
        /// "Achievement_DestroyEnemy_Extreme", which does not match this value.
        /// </summary>
        public const string ACHIEVEMENT_DESTROY_ENEMY_EXPERT = "Achievement/AchievementObjects/Achievement_DestroyEnemy_Expert";
        public const string ACHIEVEMENT_DESTROY_ENEMY_HARD = "Achievement/AchievementObjects/Achievement_DestroyEnemy_Hard";
        public const string ACHIEVEMENT_DESTROY_ENEMY_LEGENDARY = "Achievement/AchievementObjects/Achievement_DestroyEnemy_Legendary";
        public const string ACHIEVEMENT_DESTROY_ENEMY_MASTER = "Achievement/AchievementObjects/Achievement_DestroyEnemy_Master";
        public const string ACHIEVEMENT_DESTROY_ENEMY_NORMAL = "Achievement/AchievementObjects/Achievement_DestroyEnemy_Normal";
        public const string ACHIEVEMENT_DESTROY_ENEMY_ULTIMATE = "Achievement/AchievementObjects/Achievement_DestroyEnemy_Ultimate";
        public const string ACHIEVEMENT_MASTER_AERO_BOOTS = "Achievement/AchievementObjects/Achievement_MasterAeroBoots";
        /// <summary>
        /// The second tier appends "II" directly, with no separator:
        /// "Achievement_MasterAeroBootsII". The name separates it as _II, so the separator exists
        /// only in the constant's name and not in the text callers receive.
        /// </summary>
        public const string ACHIEVEMENT_MASTER_AERO_BOOTS_II = "Achievement/AchievementObjects/Achievement_MasterAeroBootsII";
        public const string ACHIEVEMENT_MASTER_ARMOR_CHARGE = "Achievement/AchievementObjects/Achievement_MasterArmorCharge";
        public const string ACHIEVEMENT_MASTER_BAKAR_PUNCH = "Achievement/AchievementObjects/Achievement_MasterBakarPunch";
        public const string ACHIEVEMENT_MASTER_CAMOFUR = "Achievement/AchievementObjects/Achievement_MasterCamofur";
        public const string ACHIEVEMENT_MASTER_CAMOUFLAGE_SUIT = "Achievement/AchievementObjects/Achievement_MasterCamouflageSuit";
        public const string ACHIEVEMENT_MASTER_COMBAT_SUIT = "Achievement/AchievementObjects/Achievement_MasterCombatSuit";
        public const string ACHIEVEMENT_MASTER_DASH_SUIT = "Achievement/AchievementObjects/Achievement_MasterDashSuit";
        public const string ACHIEVEMENT_MASTER_FIRE_BOMB = "Achievement/AchievementObjects/Achievement_MasterFireBomb";
        /// <summary>
        /// "MasterIRIS" keeps IRIS in capitals in the value, as do IRIS at 600 and TUTORIAL_IRIS at
        /// 970. Because uppercase letters sort before lowercase ones, "Achievement_MasterIRIS" is
        /// listed after "MasterFireBomb" and before "MasterLightningBall" by ordinary alphabetical
        /// order, which in this case agrees with the character order.
        /// </summary>
        public const string ACHIEVEMENT_MASTER_IRIS = "Achievement/AchievementObjects/Achievement_MasterIRIS";
        public const string ACHIEVEMENT_MASTER_LIGHTNING_BALL = "Achievement/AchievementObjects/Achievement_MasterLightningBall";
        public const string ACHIEVEMENT_MASTER_LOLLIPOP_STICK = "Achievement/AchievementObjects/Achievement_MasterLollipopStick";
        public const string ACHIEVEMENT_MASTER_PAW_SPRINT = "Achievement/AchievementObjects/Achievement_MasterPawSprint";
        public const string ACHIEVEMENT_MASTER_PAW_STRIKE = "Achievement/AchievementObjects/Achievement_MasterPawStrike";
        public const string ACHIEVEMENT_MASTER_PLASMA_SHIELD = "Achievement/AchievementObjects/Achievement_MasterPlasmaShield";
        public const string ACHIEVEMENT_MASTER_SLINGSHOT = "Achievement/AchievementObjects/Achievement_MasterSlingshot";
        public const string ACHIEVEMENT_MASTER_YOYO_BLAST = "Achievement/AchievementObjects/Achievement_MasterYoyoBlast";
        public const string ACHIEVEMENT_MASTER_YOYO_BOUNCE = "Achievement/AchievementObjects/Achievement_MasterYoyoBounce";
        public const string ACHIEVEMENT_MASTER_YOYO_SHIELD = "Achievement/AchievementObjects/Achievement_MasterYoyoShield";
        public const string ACHIEVEMENT_PLAYER_REVIVAL_FIRST = "Achievement/AchievementObjects/Achievement_PlayerRevival_First";
        public const string ACHIEVEMENT_UPGRADE_FIRST = "Achievement/AchievementObjects/Achievement_Upgrade_First";
        public const string ACHIEVEMENT_UPGRADES_COMPLETED_ALI = "Achievement/AchievementObjects/Achievement_UpgradesCompleted_Ali";
        public const string ACHIEVEMENT_UPGRADES_COMPLETED_ALICIA = "Achievement/AchievementObjects/Achievement_UpgradesCompleted_Alicia";
        public const string ACHIEVEMENT_UPGRADES_COMPLETED_BAKAR = "Achievement/AchievementObjects/Achievement_UpgradesCompleted_Bakar";
        public const string ACHIEVEMENT_UPGRADES_COMPLETED_COMOT = "Achievement/AchievementObjects/Achievement_UpgradesCompleted_Comot";
        public const string ACHIEVEMENT_UPGRADES_COMPLETED_LANBETEC = "Achievement/AchievementObjects/Achievement_UpgradesCompleted_Lanbetec";
        /// <summary>
        /// Unlike the achievement entries above, which sit in "AchievementObjects", this value
        /// points into a sibling "Data" folder. It names a single list file rather than one
        /// achievement, so it is the one entry in the block whose path does not start with
        /// "Achievement/AchievementObjects/".
        /// </summary>
        public const string ACHIEVEMENT_DATA_LIST = "Achievement/Data/AchievementDataList";

        // Arena
        public const string ARENA_INFO_LIST = "Arena/Data/ArenaInfoList";
        /// <summary>
        /// The arena level data sits three folders deep ("Arena/Data/LevelData/"). ARENA_INFO_LIST
        /// sits one level higher in "Arena/Data". The suffixes "_HexZone" and "_Test" are the only
        /// parts that differ between the two level-data values.
        /// </summary>
        public const string ARENA_LEVEL_DATA_HEX_ZONE = "Arena/Data/LevelData/ArenaLevelData_HexZone";
        public const string ARENA_LEVEL_DATA_TEST = "Arena/Data/LevelData/ArenaLevelData_Test";
        public const string ARENA_PREVIEW_HEX_ZONE = "Arena/Images/Arena/ArenaPreview_HexZone";
        /// <summary>
        /// There are nine character-selection images, all in "Arena/Images/CharacterSelection/".
        /// Their order is not alphabetical, since Lanbetec follows Mika. The listing order
        /// therefore carries no meaning, and a new entry can go anywhere in the block without
        /// changing any value.
        /// </summary>
        public const string CHARACTER_SELECTION_ALI = "Arena/Images/CharacterSelection/CharacterSelection_Ali";
        public const string CHARACTER_SELECTION_ALICIA = "Arena/Images/CharacterSelection/CharacterSelection_Alicia";
        public const string CHARACTER_SELECTION_BAKAR = "Arena/Images/CharacterSelection/CharacterSelection_Bakar";
        public const string CHARACTER_SELECTION_COMOT = "Arena/Images/CharacterSelection/CharacterSelection_Comot";
        public const string CHARACTER_SELECTION_KHAI = "Arena/Images/CharacterSelection/CharacterSelection_Khai";
        public const string CHARACTER_SELECTION_MIKA = "Arena/Images/CharacterSelection/CharacterSelection_Mika";
        public const string CHARACTER_SELECTION_LANBETEC = "Arena/Images/CharacterSelection/CharacterSelection_Lanbetec";
        public const string CHARACTER_SELECTION_ROZA = "Arena/Images/CharacterSelection/CharacterSelection_Roza";
        public const string CHARACTER_SELECTION_RUDY = "Arena/Images/CharacterSelection/CharacterSelection_Rudy";
        /// <summary>
        /// Four portrait paths follow, all under "Arena/Images/Players/". Their folder differs from
        /// PLAYER_ALI and ICON_ALI, which point into "Players/", so the same character has separate
        /// constants per folder. Each needs its own prefix because C# rejects two members with the
        /// same name in one class.
        /// </summary>
        public const string PORTRAIT_ALI = "Arena/Images/Players/Portrait_Ali";
        public const string PORTRAIT_ALICIA = "Arena/Images/Players/Portrait_Alicia";
        public const string PORTRAIT_BAKAR = "Arena/Images/Players/Portrait_Bakar";
        public const string PORTRAIT_LANBETEC = "Arena/Images/Players/Portrait_Lanbetec";

        // Audio

        public const string EJEN_ALI_SOUNDTRACK_ACTION_DANGER = "Audio/Musics/EjenAli-Soundtrack-ActionDanger";
        /// <summary>
        /// Each soundtrack value lives in "Audio/Musics/" and uses hyphens between words, for
        /// example "EjenAli-Soundtrack-Menu". The constant names turn every hyphen into an
        /// underscore, so a name such as EJEN_ALI_SOUNDTRACK_MENU does not show which separator the
        /// file name uses. Check the value before copying the pattern.
        /// </summary>
        public const string EJEN_ALI_SOUNDTRACK_GENERIC_THEME = "Audio/Musics/EjenAli-Soundtrack-GenericTheme";
        public const string EJEN_ALI_SOUNDTRACK_LEVEL_COMPLETE = "Audio/Musics/EjenAli-Soundtrack-LevelComplete";
        public const string EJEN_ALI_SOUNDTRACK_LEVEL_FAIL = "Audio/Musics/EjenAli-Soundtrack-LevelFail";
        public const string EJEN_ALI_SOUNDTRACK_MENU = "Audio/Musics/EjenAli-Soundtrack-Menu";
        public const string EJEN_ALI_SOUNDTRACK_STORE = "Audio/Musics/EjenAli-Soundtrack-Store";
        public const string EJEN_ALI_SOUNDTRACK_SUSPENSE_SPY = "Audio/Musics/EjenAli-Soundtrack-SuspenseSpy";
        /// <summary>
        /// "Type1Music" has no separator before "Music", unlike the Lanbetec tracks below that use
        /// "Music_Type1".
        /// </summary>
        public const string MISI_INFERNO_TYPE1MUSIC = "Audio/Musics/MisiInferno-Type1Music";
        /// <summary>
        /// This follows the same "Type2Music" form as the line above, with a hyphen after the
        /// prefix and no separator before "Music". Joining "Audio/Musics/MisiInferno-Type" with a
        /// digit and "Music" reproduces both values. For example, "2" gives exactly this string.
        /// </summary>
        public const string MISI_INFERNO_TYPE2MUSIC = "Audio/Musics/MisiInferno-Type2Music";
        /// <summary>
        /// The Lanbetec tracks use underscores throughout and put the number after "Music", so the
        /// type number is the last token, as in "Lanbetec_Music_Type3".
        /// LANBETEC_MUSIC_TYPE1_ACTION_DANGER extends the type-1 name with "_ActionDanger" rather
        /// than a new number.
        /// </summary>
        public const string LANBETEC_MUSIC_TYPE1 = "Audio/Musics/Lanbetec_Music_Type1";
        public const string LANBETEC_MUSIC_TYPE1_ACTION_DANGER = "Audio/Musics/Lanbetec_Music_Type1_ActionDanger";
        public const string LANBETEC_MUSIC_TYPE2 = "Audio/Musics/Lanbetec_Music_Type2";
        public const string LANBETEC_MUSIC_TYPE3 = "Audio/Musics/Lanbetec_Music_Type3";
        public const string LANBETEC_MUSIC_TYPE4 = "Audio/Musics/Lanbetec_Music_Type4";
        /// <summary>
        /// The sound effect values mix hyphens and underscores before numbers: "Activate-1" here,
        /// "Blast_1" at 281. Both constants end in _1, so the name cannot tell you which separator
        /// the value uses. A value built from a pattern could miss in either case, so reference
        /// these constants directly.
        /// </summary>
        public const string ACTIVATE_1 = "Audio/Sounds/Activate-1";
        public const string ALERT1 = "Audio/Sounds/Alert1";
        /// <summary>
        /// Four dash variants follow as separate constants numbered 1 to 4 with no separator
        /// ("Ali_Dash1"). This file does not collect them into an array. Code that picks one at
        /// random has to list them itself, and adding "Ali_Dash5" means adding a fifth constant and
        /// updating that code.
        /// </summary>
        public const string ALI_DASH1 = "Audio/Sounds/Ali_Dash1";
        public const string ALI_DASH2 = "Audio/Sounds/Ali_Dash2";
        public const string ALI_DASH3 = "Audio/Sounds/Ali_Dash3";
        public const string ALI_DASH4 = "Audio/Sounds/Ali_Dash4";
        public const string ALI_SHIELD = "Audio/Sounds/Ali_Shield";
        public const string ALI_SHIELD_LOOP = "Audio/Sounds/Ali_Shield_Loop";
        public const string ALI_YOYO_ATK = "Audio/Sounds/Ali_YoyoAtk";
        public const string ALI_YOYO_ATK_ACTIVATE = "Audio/Sounds/Ali_YoyoAtkActivate";
        public const string ALI_YOYO_ATK_A = "Audio/Sounds/Ali_YoyoAtk_A";
        public const string ALI_YOYO_ATK_B = "Audio/Sounds/Ali_YoyoAtk_B";
        public const string ALI_YOYO_BOUNCE = "Audio/Sounds/Ali_YoyoBounce";
        public const string ALI_YOYO_BOUNCE_ACTIVATE = "Audio/Sounds/Ali_YoyoBounceActivate";
        public const string ALI_YOYO_BOUNCE_A = "Audio/Sounds/Ali_YoyoBounce_A";
        /// <summary>
        /// After the hyphen, the words in these values are lowercase ("Alicia-injured1",
        /// "Alicia-itujer"). Ordinal sorting puts "Alicia-..." before "Bakar_Dash1" because 'A' is
        /// lower than 'B', even though the hyphen style differs from the Ali_ entries just above.
        /// </summary>
        public const string ALICIA_INJURED1 = "Audio/Sounds/Alicia-injured1";
        public const string ALICIA_INJURED2 = "Audio/Sounds/Alicia-injured2";
        public const string ALICIA_INJURED3 = "Audio/Sounds/Alicia-injured3";
        public const string ALICIA_INJURED4 = "Audio/Sounds/Alicia-injured4";
        public const string ALICIA_ITUJER = "Audio/Sounds/Alicia-itujer";
        public const string ALICIA_KACANGJER = "Audio/Sounds/Alicia-kacangjer";
        public const string ALICIA_YES = "Audio/Sounds/Alicia-yes";
        public const string BAKAR_DASH1 = "Audio/Sounds/Bakar_Dash1";
        public const string BAKAR_DASH2 = "Audio/Sounds/Bakar_Dash2";
        public const string BAKAR_DASH3 = "Audio/Sounds/Bakar_Dash3";
        public const string BAKAR_SHIELD_LOOP = "Audio/Sounds/Bakar_ShieldLoop";
        public const string BAKAR_SHIELD_LOOP_A = "Audio/Sounds/Bakar_ShieldLoop_A";
        public const string BIG_EXPLOSION_1 = "Audio/Sounds/BigExplosion_1";
        public const string BLAST_1 = "Audio/Sounds/Blast_1";
        public const string BOOSTER = "Audio/Sounds/Booster";
        public const string COLLECT_CREDIT_1 = "Audio/Sounds/CollectCredit_1";
        public const string COLLECT_CREDIT_2 = "Audio/Sounds/CollectCredit_2";
        public const string COLLECT_CREDIT_3 = "Audio/Sounds/CollectCredit_3";
        /// <summary>
        /// The value contains a space: "Comot CamofActivate". The neighbouring Comot values use
        /// hyphens ("Comot-landmine-activate"). Both spellings are passed through as written, so
        /// the space must stay for the value to keep naming the same file.
        /// </summary>
        public const string COMOT_CAMOF_ACTIVATE = "Audio/Sounds/Comot CamofActivate";
        public const string COMOT_LANDMINE_ACTIVATE = "Audio/Sounds/Comot-landmine-activate";
        public const string COMOT_LANDMINE_COUNTDOWN = "Audio/Sounds/Comot-landmine-countdown";
        public const string COMOT_LANDMINE_PLACE = "Audio/Sounds/Comot-landmine-place";
        public const string DOOR_OPEN1 = "Audio/Sounds/DoorOpen1";
        public const string ELECTRIC_LOOP_1 = "Audio/Sounds/ElectricLoop-1";
        /// <summary>
        /// Eight blaster sounds, numbered 1 to 8 with an underscore before the digit. As with the
        /// dash variants, each is its own constant, so code that needs them as a set must list all
        /// eight. A ninth file needs a ninth line here.
        /// </summary>
        public const string ENEMY_BLASTER_WEAPON_1 = "Audio/Sounds/Enemy_Blaster_Weapon_1";
        public const string ENEMY_BLASTER_WEAPON_2 = "Audio/Sounds/Enemy_Blaster_Weapon_2";
        public const string ENEMY_BLASTER_WEAPON_3 = "Audio/Sounds/Enemy_Blaster_Weapon_3";
        public const string ENEMY_BLASTER_WEAPON_4 = "Audio/Sounds/Enemy_Blaster_Weapon_4";
        public const string ENEMY_BLASTER_WEAPON_5 = "Audio/Sounds/Enemy_Blaster_Weapon_5";
        public const string ENEMY_BLASTER_WEAPON_6 = "Audio/Sounds/Enemy_Blaster_Weapon_6";
        public const string ENEMY_BLASTER_WEAPON_7 = "Audio/Sounds/Enemy_Blaster_Weapon_7";
        public const string ENEMY_BLASTER_WEAPON_8 = "Audio/Sounds/Enemy_Blaster_Weapon_8";
        public const string ENEMY_SPINNER = "Audio/Sounds/Enemy_Spinner";
        public const string ENERGY_ELEVATOR_LOOP = "Audio/Sounds/EnergyElevatorLoop";
        public const string EXPLOSION1 = "Audio/Sounds/Explosion1";
        public const string EXPLOSION2 = "Audio/Sounds/Explosion2";
        public const string HIT1 = "Audio/Sounds/Hit1";
        public const string HIT2 = "Audio/Sounds/Hit2";
        public const string HIT_SPARK1 = "Audio/Sounds/HitSpark1";
        public const string HURT1 = "Audio/Sounds/Hurt1";
        public const string LASER_CHARGE_1 = "Audio/Sounds/LaserCharge_1";
        public const string LEVEL_UP = "Audio/Sounds/LevelUp";
        public const string LEVEL_UP2 = "Audio/Sounds/LevelUp2";
        public const string LEVEL_UP3 = "Audio/Sounds/LevelUp3";
        public const string LIFT_END = "Audio/Sounds/LiftEnd";
        public const string LIFT_LOOP = "Audio/Sounds/LiftLoop";
        public const string LIFT_START = "Audio/Sounds/LiftStart";
        public const string LOW_LIFT_END = "Audio/Sounds/LowLiftEnd";
        public const string LOW_LIFT_LOOP = "Audio/Sounds/LowLiftLoop";
        public const string LOW_LIFT_START = "Audio/Sounds/LowLiftStart";
        public const string MAP_OBSTACLE_BLUE_LASER_LOOP = "Audio/Sounds/MapObstacleBlueLaserLoop";
        public const string MAP_OBSTACLE_ELECTRIC_FLOOR_LOOP = "Audio/Sounds/MapObstacleElectricFloorLoop";
        public const string MAP_OBSTACLE_FAST_TRAP_DOOR = "Audio/Sounds/MapObstacleFastTrapDoor";
        public const string MAP_OBSTACLE_OTHER_ELECTRIC_LOOP = "Audio/Sounds/MapObstacleOtherElectricLoop";
        public const string MAP_OBSTACLE_RED_ELECTRIC_LOOP = "Audio/Sounds/MapObstacleRedElectricLoop";
        /// <summary>
        /// These five values have a space between "Button" and "Click": "Menu_Button Click1". The
        /// underscore after "Menu" and the space after "Button" are both part of the text, and the
        /// name MENU_BUTTON_CLICK1 shows neither difference.
        /// </summary>
        public const string MENU_BUTTON_CLICK1 = "Audio/Sounds/Menu_Button Click1";
        public const string MENU_BUTTON_CLICK2 = "Audio/Sounds/Menu_Button Click2";
        public const string MENU_BUTTON_CLICK3 = "Audio/Sounds/Menu_Button Click3";
        public const string MENU_BUTTON_CLICK4 = "Audio/Sounds/Menu_Button Click4";
        public const string MENU_BUTTON_CLICK5 = "Audio/Sounds/Menu_Button Click5";
        public const string MENU_CLOSE = "Audio/Sounds/Menu_Close";
        public const string MENU_OPEN = "Audio/Sounds/Menu_Open";
        public const string MENU_UPGRADE_SOUND_EFFECT_1 = "Audio/Sounds/Menu_Upgrade_Sound_Effect_1";
        public const string MENU_UPGRADE_SOUND_EFFECT_2 = "Audio/Sounds/Menu_Upgrade_Sound_Effect_2";
        public const string MENU_UPGRADE_SOUND_EFFECT_3 = "Audio/Sounds/Menu_Upgrade_Sound_Effect_3";
        public const string MENU_UPGRADE_SOUND_EFFECT_4 = "Audio/Sounds/Menu_Upgrade_Sound_Effect_4";
        public const string MENU_UPGRADE_SOUND_EFFECT_5 = "Audio/Sounds/Menu_Upgrade_Sound_Effect_5";
        public const string MOVING_PLATFORM_LOOP = "Audio/Sounds/MovingPlatformLoop";
        public const string PC_ACTIVATE = "Audio/Sounds/PC_Activate";
        public const string PLASMA_BLADE_SLASH1 = "Audio/Sounds/PlasmaBladeSlash1";
        /// <summary>
        /// Two spaces and a lowercase "u" appear in the value: "Power up 1". It sorts before
        /// "PowerCharge1" because the space (0x20) is lower than 'C' (0x43). The constant name
        /// flattens all of this to POWER_UP_1.
        /// </summary>
        public const string POWER_UP_1 = "Audio/Sounds/Power up 1";
        public const string POWER_CHARGE1 = "Audio/Sounds/PowerCharge1";
        public const string PUSH_BOX_LOOP = "Audio/Sounds/PushBoxLoop";
        public const string ROBOT_FOOTSTEP1 = "Audio/Sounds/Robot_Footstep1";
        public const string ROBOT_FOOTSTEP2 = "Audio/Sounds/Robot_Footstep2";
        /// <summary>
        /// The suffix here is lowercase, "Robot_Move_loop", unlike "LiftLoop" or "PushBoxLoop"
        /// nearby. A case-sensitive lookup for "Robot_Move_Loop" would not match this value.
        /// </summary>
        public const string ROBOT_MOVE_LOOP = "Audio/Sounds/Robot_Move_loop";
        public const string SCORE_COUNT = "Audio/Sounds/ScoreCount";
        public const string SCRATCH1 = "Audio/Sounds/Scratch1";
        public const string SHUTDOWN_1 = "Audio/Sounds/Shutdown_1";
        public const string SLAM_1 = "Audio/Sounds/Slam_1";
        public const string SPARKLE1 = "Audio/Sounds/Sparkle1";
        public const string SPARKLE2 = "Audio/Sounds/Sparkle2";
        public const string SPARKLE3 = "Audio/Sounds/Sparkle3";
        public const string SPARKLE4 = "Audio/Sounds/Sparkle4";
        public const string SPARKLE5 = "Audio/Sounds/Sparkle5";
        public const string SWOOSH_1 = "Audio/Sounds/Swoosh_1";
        public const string TRAIN_ACTIVATION1 = "Audio/Sounds/TrainActivation1";
        public const string TRAIN_LOOP1 = "Audio/Sounds/TrainLoop1";
        public const string TREZ_CHARGE_FAST = "Audio/Sounds/Trez_ChargeFast";
        public const string TREZ_CHARGE_NORMAL = "Audio/Sounds/Trez_ChargeNormal";
        public const string TREZ_DASH = "Audio/Sounds/Trez_Dash";
        public const string TREZ_DEFEATED = "Audio/Sounds/Trez_Defeated";
        public const string TREZ_GRUNT = "Audio/Sounds/Trez_Grunt";
        public const string TREZ_INJURED = "Audio/Sounds/Trez_Injured";
        public const string TREZ_LAUGH = "Audio/Sounds/Trez_Laugh";
        public const string TREZ_ROAR = "Audio/Sounds/Trez_Roar";
        public const string TREZ_SLAM = "Audio/Sounds/Trez_Slam";
        public const string TREZ_SLAM_FAST = "Audio/Sounds/Trez_SlamFast";
        public const string TREZ_SLAM_NORMAL = "Audio/Sounds/Trez_SlamNormal";
        /// <summary>
        /// This value and those below it begin with lowercase letters, and they come after
        /// "Trez_SlamNormal" because lowercase letters sort after all uppercase ones. The same sort
        /// rule explains where "enemy-..." and "env-..." appear at the end of the folder's block.
        /// </summary>
        public const string ALI_HOOKSHOT_HOOKED = "Audio/Sounds/ali-hookshot-hooked";
        public const string ALI_HOOKSHOT_SHOOT = "Audio/Sounds/ali-hookshot-shoot";
        public const string ALICIA_SLINGSHOT_ELECTRIC_SHOT = "Audio/Sounds/alicia-slingshot-ElectricShot";
        public const string ALICIA_SLINGSHOT_EXPLOSION_SHOT = "Audio/Sounds/alicia-slingshot-ExplosionShot";
        /// <summary>
        /// "alicia-slingshot-NormalShot 2" keeps a space before the 2. It is listed before the
        /// plain "NormalShot" value because of its name, not its text: the text with " 2" is longer
        /// and would sort after. The block order is therefore not a strict sort of the values.
        /// </summary>
        public const string ALICIA_SLINGSHOT_NORMAL_SHOT_2 = "Audio/Sounds/alicia-slingshot-NormalShot 2";
        public const string ALICIA_SLINGSHOT_NORMAL_SHOT = "Audio/Sounds/alicia-slingshot-NormalShot";
        public const string ALICIA_SLINGSHOT_CHARGE_1 = "Audio/Sounds/alicia-slingshot-charge 1";
        public const string ALICIA_SLINGSHOT_CHARGE_2 = "Audio/Sounds/alicia-slingshot-charge 2";
        public const string ALICIA_SLINGSHOT_PULL = "Audio/Sounds/alicia-slingshot-pull";
        public const string ALICIA_SLINGSHOT_SHOOT = "Audio/Sounds/alicia-slingshot-shoot";
        public const string ENEMY_BIPEDAL_BOT_ACTIVATE = "Audio/Sounds/enemy-bipedalBotActivate";
        /// <summary>
        /// "GattlingGun" appears in both the name and the value with the same letters. Two related
        /// values differ only by "-loop": the looping variant ends in "-loop", and the single-shot
        /// one has no suffix.
        /// </summary>
        public const string ENEMY_BIPEDAL_BOT_GATTLING_GUN_LOOP = "Audio/Sounds/enemy-bipedalBotGattlingGun-loop";
        public const string ENEMY_BIPEDAL_BOT_GATTLING_GUN = "Audio/Sounds/enemy-bipedalBotGattlingGun";
        public const string ENEMY_BIPEDAL_BOT_LASER_LOOP = "Audio/Sounds/enemy-bipedalBotLaser-loop";
        public const string ENEMY_FIREBALL = "Audio/Sounds/enemy-fireball";
        public const string ENEMY_FLAMETHROWER_LOOP = "Audio/Sounds/enemy-flamethrower-loop";
        public const string ENEMY_HOMINGMISSILE = "Audio/Sounds/enemy-homingmissile";
        public const string ENEMY_MAGNETIC_WAVE_LOOP = "Audio/Sounds/enemy-magneticWave-loop";
        public const string ENEMY_WHEELER_LOOP = "Audio/Sounds/enemy-wheeler-loop";
        public const string ENV_CONVEYORBELT_LOOP = "Audio/Sounds/env-conveyorbelt-loop";
        public const string ENV_CRATE_EXPLODE = "Audio/Sounds/env-crate-explode";
        public const string ENV_FAN_LOOP = "Audio/Sounds/env-fan-loop";
        public const string ENV_LIFT_ACTIVATE = "Audio/Sounds/env-liftActivate";
        public const string ENV_STEAMBLOW = "Audio/Sounds/env-steamblow";
        public const string NORMAL_EXPLOSION = "Audio/Sounds/normal-explosion";
        public const string NORMAL_EXPLOSION2 = "Audio/Sounds/normal-explosion2";

        // Character Voices
        public const string ALI_FALL1 = "Audio/Sounds/CharacterVoice/Ali_Fall1";
        public const string ALI_FALL2 = "Audio/Sounds/CharacterVoice/Ali_Fall2";
        public const string ALI_FALL3 = "Audio/Sounds/CharacterVoice/Ali_Fall3";
        public const string ALI_INJURED1 = "Audio/Sounds/CharacterVoice/Ali_Injured1";
        public const string ALI_INJURED2 = "Audio/Sounds/CharacterVoice/Ali_Injured2";
        public const string ALI_INJURED3 = "Audio/Sounds/CharacterVoice/Ali_Injured3";
        public const string BAKAR_ATTACK1 = "Audio/Sounds/CharacterVoice/Bakar_Attack1";
        public const string BAKAR_ATTACK2 = "Audio/Sounds/CharacterVoice/Bakar_Attack2";
        public const string BAKAR_ATTACK3 = "Audio/Sounds/CharacterVoice/Bakar_Attack3";
        public const string BAKAR_ATTACK4 = "Audio/Sounds/CharacterVoice/Bakar_Attack4";
        public const string BAKAR_ATTACK5 = "Audio/Sounds/CharacterVoice/Bakar_Attack5";
        public const string BAKAR_ATTACK6 = "Audio/Sounds/CharacterVoice/Bakar_Attack6";
        public const string BAKAR_ATTACK7 = "Audio/Sounds/CharacterVoice/Bakar_Attack7";
        public const string BAKAR_ATTACK8 = "Audio/Sounds/CharacterVoice/Bakar_Attack8";
        public const string BAKAR_ATTACK9 = "Audio/Sounds/CharacterVoice/Bakar_Attack9";
        /// <summary>
        /// "Bakar_AttackVo" has no number, unlike the nine numbered attack clips before it. It
        /// sorts after "Bakar_Attack9" because 'V' (0x56) is higher than '9' (0x39).
        /// </summary>
        public const string BAKAR_ATTACK_VO = "Audio/Sounds/CharacterVoice/Bakar_AttackVo";
        public const string BAKAR_FALL1 = "Audio/Sounds/CharacterVoice/Bakar_Fall1";
        public const string BAKAR_FALL2 = "Audio/Sounds/CharacterVoice/Bakar_Fall2";
        public const string BAKAR_FALL3 = "Audio/Sounds/CharacterVoice/Bakar_Fall3";
        public const string BAKAR_INJURED1 = "Audio/Sounds/CharacterVoice/Bakar_Injured1";
        public const string BAKAR_INJURED2 = "Audio/Sounds/CharacterVoice/Bakar_Injured2";
        public const string BAKAR_INJURED3 = "Audio/Sounds/CharacterVoice/Bakar_Injured3";
        /// <summary>
        /// This countdown sits in "CharacterVoice" while COMOT_LANDMINE_COUNTDOWN at 288 is in
        /// "Audio/Sounds/". The two values also differ by " fast", with a space. Adding "_FAST" to
        /// the shorter name does not describe the path change: the folder is different too.
        /// </summary>
        public const string COMOT_LANDMINE_COUNTDOWN_FAST = "Audio/Sounds/CharacterVoice/Comot-landmine-countdown fast";
        public const string COMOT_FALL1 = "Audio/Sounds/CharacterVoice/Comot_Fall1";
        public const string COMOT_FALL2 = "Audio/Sounds/CharacterVoice/Comot_Fall2";
        public const string COMOT_INJURED1 = "Audio/Sounds/CharacterVoice/Comot_Injured1";
        public const string COMOT_INJURED2 = "Audio/Sounds/CharacterVoice/Comot_Injured2";
        public const string COMOT_INJURED3 = "Audio/Sounds/CharacterVoice/Comot_Injured3";
        public const string COMOT_MEOW_CLIP1 = "Audio/Sounds/CharacterVoice/Comot_Meow_Clip1";
        public const string COMOT_MEOW_CLIP2 = "Audio/Sounds/CharacterVoice/Comot_Meow_Clip2";
        public const string COMOT_MEOW_CLIP3 = "Audio/Sounds/CharacterVoice/Comot_Meow_Clip3";
        /// <summary>
        /// The Khai values use a hyphen followed by camel case ("Khai-aimedDecoy", "Khai-atk").
        /// Khai, Mika, Roza and Rudy all end in a lowercase word, while the Ali, Bakar and Comot
        /// clips above use an underscore and a capital.
        /// </summary>
        public const string KHAI_AIMED_DECOY = "Audio/Sounds/CharacterVoice/Khai-aimedDecoy";
        public const string KHAI_AIMING_DECOY = "Audio/Sounds/CharacterVoice/Khai-aimingDecoy";
        public const string KHAI_ATK = "Audio/Sounds/CharacterVoice/Khai-atk";
        public const string KHAI_INJURED = "Audio/Sounds/CharacterVoice/Khai-injured";
        public const string MIKA_ATK1 = "Audio/Sounds/CharacterVoice/Mika-atk1";
        public const string MIKA_ATK2 = "Audio/Sounds/CharacterVoice/Mika-atk2";
        public const string MIKA_ATK3 = "Audio/Sounds/CharacterVoice/Mika-atk3";
        public const string MIKA_DIE = "Audio/Sounds/CharacterVoice/Mika-die";
        public const string MIKA_INJURED = "Audio/Sounds/CharacterVoice/Mika-injured";
        public const string MIKA_SLAM = "Audio/Sounds/CharacterVoice/Mika-slam";
        public const string MIKA_SLAM2 = "Audio/Sounds/CharacterVoice/Mika-slam2";
        public const string ROZA_CHARGEDSHOT = "Audio/Sounds/CharacterVoice/Roza-chargedshot";
        public const string ROZA_CURVEBULLET = "Audio/Sounds/CharacterVoice/Roza-curvebullet";
        public const string ROZA_DIE = "Audio/Sounds/CharacterVoice/Roza-die";
        public const string ROZA_INJURED = "Audio/Sounds/CharacterVoice/Roza-injured";
        public const string RUDY_ATK1 = "Audio/Sounds/CharacterVoice/Rudy-atk1";
        public const string RUDY_ATK2 = "Audio/Sounds/CharacterVoice/Rudy-atk2";
        public const string RUDY_ATK3 = "Audio/Sounds/CharacterVoice/Rudy-atk3";
        public const string RUDY_DIE = "Audio/Sounds/CharacterVoice/Rudy-die";
        public const string RUDY_INJURED = "Audio/Sounds/CharacterVoice/Rudy-injured";
        public const string RUDY_SHACKLES = "Audio/Sounds/CharacterVoice/Rudy-shackles";
        public const string RUDY_SHACKLES_DONE = "Audio/Sounds/CharacterVoice/Rudy-shacklesDone";
        /// <summary>
        /// Lowercase "bakar-plasmadisc" and the enemy clips are listed last in this folder, after
        /// "Rudy-shacklesDone", because their first letter is lowercase. The Bakar clips above
        /// begin with an uppercase "B", so two Bakar groups are far apart in the list.
        /// </summary>
        public const string BAKAR_PLASMADISC = "Audio/Sounds/CharacterVoice/bakar-plasmadisc";
        public const string ENEMY_ROBODROID_FLYINGPUNCHBACK = "Audio/Sounds/CharacterVoice/enemy-robodroid-flyingpunchback";
        public const string ENEMY_ROBODROID_FLYINGPUNCHSHOOT = "Audio/Sounds/CharacterVoice/enemy-robodroid-flyingpunchshoot";

        // Data
        public const string DAILY_REWARD_SETS = "Data/DailyRewardSets";
        /// <summary>
        /// DEBUG_GAME_DATA and DEFAULT_GAME_DATA share the folder and the suffix "GameData" and
        /// differ only in their first word. Nothing in this file selects between them.
        /// </summary>
        public const string DEBUG_GAME_DATA = "Data/DebugGameData";
        public const string DEFAULT_GAME_DATA = "Data/DefaultGameData";
        public const string DISGUISABLE_ENTITY_DATA_SET = "Data/DisguisableEntityDataSet";
        public const string ENEMY_DATA = "Data/EnemyData";
        public const string GADGET_DATA = "Data/GadgetData";
        public const string LEVEL_PASS_DATA = "Data/LevelPassData";
        public const string LEVEL_RESULT_BENCHMARK_LIST = "Data/LevelResultBenchmarkList";
        public const string PLAYER_DATA = "Data/PlayerData";
        public const string WORLD_LEVEL_DATA = "Data/WorldLevelData";

        // Dialogs
        public const string DIALOG_BAKAR_RESCUED = "Dialog/Data/English/Dialog_BakarRescued";
        public const string DIALOG_CHEATING_DETECTED = "Dialog/Data/English/Dialog_CheatingDetected";
        public const string DIALOG_COMOT_RESCUED = "Dialog/Data/English/Dialog_ComotRescued";
        public const string DIALOG_ENDING_DIALOGUE = "Dialog/Data/English/Dialog_EndingDialogue";
        public const string DIALOG_FINAL_ESCAPE_BAKAR_CATCH_UP = "Dialog/Data/English/Dialog_FinalEscape_BakarCatchUp";
        public const string DIALOG_FINAL_ESCAPE_BAKAR_HACKING = "Dialog/Data/English/Dialog_FinalEscape_BakarHacking";
        public const string DIALOG_FINAL_ESCAPE_ESCAPE_WITH_COMOT = "Dialog/Data/English/Dialog_FinalEscape_EscapeWithComot";
        public const string DIALOG_TEST = "Dialog/Data/English/Dialog_Test";
        public const string DIALOG_TUTORIAL_TRAP_DOOR = "Dialog/Data/English/Dialog_Tutorial-TrapDoor";
        /// <summary>
        /// This value stops at "Dialog_World_1_Level_" with no number. Appending a level number
        /// gives exactly the text of a numbered constant: this value plus "13" equals
        /// DIALOG_WORLD_1_LEVEL_13. Its name ends in an underscore because the value ends in one.
        /// </summary>
        public const string DIALOG_WORLD_1_LEVEL_ = "Dialog/Data/English/Dialog_World_1_Level_";
        public const string DIALOG_WORLD_1_LEVEL_1 = "Dialog/Data/English/Dialog_World_1_Level_1";
        public const string DIALOG_WORLD_1_LEVEL_13 = "Dialog/Data/English/Dialog_World_1_Level_13";
        public const string DIALOG_WORLD_1_LEVEL_14 = "Dialog/Data/English/Dialog_World_1_Level_14";
        public const string DIALOG_WORLD_1_LEVEL_15 = "Dialog/Data/English/Dialog_World_1_Level_15";
        public const string DIALOG_WORLD_1_LEVEL_16 = "Dialog/Data/English/Dialog_World_1_Level_16";
        public const string DIALOG_WORLD_1_LEVEL_17 = "Dialog/Data/English/Dialog_World_1_Level_17";
        /// <summary>
        /// The variant suffix is "-dialog1", a hyphen and lowercase word, which the name renders as
        /// _DIALOG1. It is listed before the base "Dialog_World_1_Level_18" even though the base
        /// text is a prefix of it. As with the slingshot entry, the block is not a strict character
        /// sort.
        /// </summary>
        public const string DIALOG_WORLD_1_LEVEL_18_DIALOG1 = "Dialog/Data/English/Dialog_World_1_Level_18-dialog1";
        public const string DIALOG_WORLD_1_LEVEL_18 = "Dialog/Data/English/Dialog_World_1_Level_18";
        public const string DIALOG_WORLD_1_LEVEL_19 = "Dialog/Data/English/Dialog_World_1_Level_19";
        public const string DIALOG_WORLD_1_LEVEL_2 = "Dialog/Data/English/Dialog_World_1_Level_2";
        public const string DIALOG_WORLD_1_LEVEL_20 = "Dialog/Data/English/Dialog_World_1_Level_20";
        public const string DIALOG_WORLD_1_LEVEL_22 = "Dialog/Data/English/Dialog_World_1_Level_22";
        public const string DIALOG_WORLD_1_LEVEL_25 = "Dialog/Data/English/Dialog_World_1_Level_25";
        /// <summary>
        /// "-after" suffixes mark a second dialog for the same level. The level-26 group has three
        /// values: the base "Dialog_World_1_Level_26", "-after" and "-dialog1". Each is a separate
        /// file, so nothing ties them together except the shared stem.
        /// </summary>
        public const string DIALOG_WORLD_1_LEVEL_26_AFTER = "Dialog/Data/English/Dialog_World_1_Level_26-after";
        public const string DIALOG_WORLD_1_LEVEL_26_DIALOG1 = "Dialog/Data/English/Dialog_World_1_Level_26-dialog1";
        public const string DIALOG_WORLD_1_LEVEL_26 = "Dialog/Data/English/Dialog_World_1_Level_26";
        public const string DIALOG_WORLD_1_LEVEL_3_DIALOG1 = "Dialog/Data/English/Dialog_World_1_Level_3-dialog1";
        public const string DIALOG_WORLD_1_LEVEL_3 = "Dialog/Data/English/Dialog_World_1_Level_3";
        public const string DIALOG_WORLD_1_LEVEL_30 = "Dialog/Data/English/Dialog_World_1_Level_30";
        public const string DIALOG_WORLD_1_LEVEL_31_AFTER = "Dialog/Data/English/Dialog_World_1_Level_31-after";
        public const string DIALOG_WORLD_1_LEVEL_31_DIALOG1 = "Dialog/Data/English/Dialog_World_1_Level_31-dialog1";
        public const string DIALOG_WORLD_1_LEVEL_31_DIALOG2 = "Dialog/Data/English/Dialog_World_1_Level_31-dialog2";
        public const string DIALOG_WORLD_1_LEVEL_31 = "Dialog/Data/English/Dialog_World_1_Level_31";
        public const string DIALOG_WORLD_1_LEVEL_32 = "Dialog/Data/English/Dialog_World_1_Level_32";
        public const string DIALOG_WORLD_1_LEVEL_36 = "Dialog/Data/English/Dialog_World_1_Level_36";
        public const string DIALOG_WORLD_1_LEVEL_37 = "Dialog/Data/English/Dialog_World_1_Level_37";
        public const string DIALOG_WORLD_1_LEVEL_39 = "Dialog/Data/English/Dialog_World_1_Level_39";
        public const string DIALOG_WORLD_1_LEVEL_4_AFTER = "Dialog/Data/English/Dialog_World_1_Level_4-after";
        public const string DIALOG_WORLD_1_LEVEL_4 = "Dialog/Data/English/Dialog_World_1_Level_4";
        public const string DIALOG_WORLD_1_LEVEL_40 = "Dialog/Data/English/Dialog_World_1_Level_40";
        public const string DIALOG_WORLD_1_LEVEL_41 = "Dialog/Data/English/Dialog_World_1_Level_41";
        public const string DIALOG_WORLD_1_LEVEL_42 = "Dialog/Data/English/Dialog_World_1_Level_42";
        public const string DIALOG_WORLD_1_LEVEL_43 = "Dialog/Data/English/Dialog_World_1_Level_43";
        public const string DIALOG_WORLD_1_LEVEL_44_AFTER = "Dialog/Data/English/Dialog_World_1_Level_44-after";
        public const string DIALOG_WORLD_1_LEVEL_44_DIALOG1 = "Dialog/Data/English/Dialog_World_1_Level_44-dialog1";
        public const string DIALOG_WORLD_1_LEVEL_44_DIALOG2 = "Dialog/Data/English/Dialog_World_1_Level_44-dialog2";
        public const string DIALOG_WORLD_1_LEVEL_44_DIALOG3 = "Dialog/Data/English/Dialog_World_1_Level_44-dialog3";
        public const string DIALOG_WORLD_1_LEVEL_45 = "Dialog/Data/English/Dialog_World_1_Level_45";
        public const string DIALOG_WORLD_1_LEVEL_46 = "Dialog/Data/English/Dialog_World_1_Level_46";
        public const string DIALOG_WORLD_1_LEVEL_47 = "Dialog/Data/English/Dialog_World_1_Level_47";
        public const string DIALOG_WORLD_1_LEVEL_48 = "Dialog/Data/English/Dialog_World_1_Level_48";
        public const string DIALOG_WORLD_1_LEVEL_49 = "Dialog/Data/English/Dialog_World_1_Level_49";
        public const string DIALOG_WORLD_1_LEVEL_5 = "Dialog/Data/English/Dialog_World_1_Level_5";
        public const string DIALOG_WORLD_1_LEVEL_50 = "Dialog/Data/English/Dialog_World_1_Level_50";
        public const string DIALOG_WORLD_1_LEVEL_6 = "Dialog/Data/English/Dialog_World_1_Level_6";
        public const string DIALOG_WORLD_1_LEVEL_7 = "Dialog/Data/English/Dialog_World_1_Level_7";
        public const string DIALOG_WORLD_1_LEVEL_8 = "Dialog/Data/English/Dialog_World_1_Level_8";
        /// <summary>
        /// This is the only value in the block from the "Malay" folder, yet its name
        /// DIALOG_WORLD_1_LEVEL_44 carries no language. The English file for level 44 has variants
        /// here ("_AFTER", "_DIALOG1" to "_DIALOG3") but no plain entry. A plain English constant
        /// for level 44 would need a different name, because this one is taken.
        /// </summary>
        public const string DIALOG_WORLD_1_LEVEL_44 = "Dialog/Data/Malay/Dialog_World_1_Level_44";
        /// <summary>
        /// The dialog icons take the bare character names (ALI, ALICIA, BAKAR and so on), so any
        /// other asset for the same character needs a prefix. ICON_ALI gives
        /// "Players/Icons/IconAli" and PLAYER_ALI gives "Players/Prefabs/PlayerAli", while ALI
        /// gives "Dialog/Icons/Ali".
        /// </summary>
        public const string ALI = "Dialog/Icons/Ali";
        public const string ALICIA = "Dialog/Icons/Alicia";
        public const string BAKAR = "Dialog/Icons/Bakar";
        public const string COMOT = "Dialog/Icons/Comot";
        public const string DOS = "Dialog/Icons/Dos";
        public const string GEETHA = "Dialog/Icons/Geetha";
        public const string JENNY = "Dialog/Icons/Jenny";
        public const string KHAI = "Dialog/Icons/Khai";
        public const string NEONIMUS = "Dialog/Icons/Neonimus";
        public const string RAMA = "Dialog/Icons/Rama";
        public const string LANBETEC = "Dialog/Icons/Lanbetec";
        public const string ROZA = "Dialog/Icons/Roza";
        public const string RUDY = "Dialog/Icons/Rudy";
        public const string SEMUA = "Dialog/Icons/Semua";
        public const string TREZ = "Dialog/Icons/Trez";
        /// <summary>
        /// These values sit in "Dialog/Images/Ending/" and each file name is a digit, with "2a" and
        /// "2b" as the only lettered ones. The letter in "2a" is lowercase while the constant name
        /// k2A uses a capital. Only the value is seen by callers.
        /// </summary>
        public const string k1 = "Dialog/Images/Ending/1";
        public const string k2A = "Dialog/Images/Ending/2a";
        public const string k2B = "Dialog/Images/Ending/2b";
        public const string k3 = "Dialog/Images/Ending/3";
        public const string k4 = "Dialog/Images/Ending/4";
        public const string k5 = "Dialog/Images/Ending/5";
        public const string k6 = "Dialog/Images/Ending/6";
        public const string k7 = "Dialog/Images/Ending/7";

        // Effects
        public const string EXCLAMATION_BLUE = "Effects/Exclamation_Blue";
        public const string EXCLAMATION_RED = "Effects/Exclamation_Red";

        // Enemy
        public const string CODE_BOT = "Enemy/Icons/CodeBot";
        public const string CODE_BOT_LV2 = "Enemy/Icons/CodeBot_Lv2";
        public const string CODE_DROID = "Enemy/Icons/CodeDroid";
        public const string CODE_DROID_LV2 = "Enemy/Icons/CodeDroid_Lv2";
        public const string CODE_DRONE = "Enemy/Icons/CodeDrone";
        public const string CODE_DRONE_AIR = "Enemy/Icons/CodeDroneAir";
        public const string CODE_DRONE_AIR_LV2 = "Enemy/Icons/CodeDroneAir_Lv2";
        public const string CODE_DRONE_KILLER = "Enemy/Icons/CodeDroneKiller";
        public const string CODE_DRONE_KILLER_LV2 = "Enemy/Icons/CodeDroneKiller_Lv2";
        public const string CODE_DRONE_LV2 = "Enemy/Icons/CodeDrone_Lv2";
        public const string CODE_POD = "Enemy/Icons/CodePod";
        public const string CODE_POD_LV2 = "Enemy/Icons/CodePod_Lv2";
        public const string CODE_SPINNER = "Enemy/Icons/CodeSpinner";
        public const string CODE_SPINNER_GUN = "Enemy/Icons/CodeSpinnerGun";
        public const string CODE_SPINNER_GUN_LV2 = "Enemy/Icons/CodeSpinnerGun_Lv2";
        public const string CODE_SPINNER_LASER = "Enemy/Icons/CodeSpinnerLaser";
        public const string CODE_TRI_LASER_TURRET = "Enemy/Icons/CodeTriLaserTurret";
        public const string CODE_TURRET_AIR = "Enemy/Icons/CodeTurretAir";
        public const string CODE_TURRET_AIR_LV2 = "Enemy/Icons/CodeTurretAir_Lv2";
        public const string CODE_TWIN_LASER_TURRET = "Enemy/Icons/CodeTwinLaserTurret";
        /// <summary>
        /// The enemy models sit in "Enemy/Models/", a sibling of the icons folder. "CTechMech" has
        /// a model path here and a player icon at 855, "Players/Icons/IconCTechMech", so the same
        /// word appears under both enemy and player folders.
        /// </summary>
        public const string CTECH_MECH = "Enemy/Models/CTechMech";
        public const string CODE_BLACK_SOLDIER_ATTACKER = "Enemy/Models/CodeBlackSoldier_Attacker";
        public const string CODE_BLACK_SOLDIER_CROSSBOW = "Enemy/Models/CodeBlackSoldier_Crossbow";
        public const string CODE_BLACK_SOLDIER_HAMMER = "Enemy/Models/CodeBlackSoldier_Hammer";
        public const string CODE_BLACK_SOLDIER_STAFF = "Enemy/Models/CodeBlackSoldier_Staff";
        public const string CODE_SOLDIER_BATON = "Enemy/Models/CodeSoldier_Baton";
        public const string CODE_SOLDIER_BLASTER = "Enemy/Models/CodeSoldier_Blaster";
        public const string CODE_SOLDIER_MACHINE_GUN = "Enemy/Models/CodeSoldier_MachineGun";
        public const string CODE_SOLDIER_SHIELD = "Enemy/Models/CodeSoldier_Shield";

        // Gadgets
        public const string ARMOR_SLAM = "Gadgets/Icons/ArmorSlam";
        public const string BOUNCE_BALL = "Gadgets/Icons/BounceBall";
        public const string CAMOUFLAGE_SUIT = "Gadgets/Icons/CamouflageSuit";
        public const string CURVE_BULLET = "Gadgets/Icons/CurveBullet";
        public const string DASH_ARMOR = "Gadgets/Icons/DashArmor";
        public const string DASH_BOOTS = "Gadgets/Icons/DashBoots";
        /// <summary>
        /// The dash-boots variants append a Roman numeral or a word directly, with no separator:
        /// "DashBootsTypeII", "DashBootsTypeIII", "DashBootsTypeIV", "DashBootsTypeStealth". The
        /// names add _TYPE_ and underscores that the values lack.
        /// </summary>
        public const string DASH_BOOTS_TYPE_II = "Gadgets/Icons/DashBootsTypeII";
        public const string DASH_BOOTS_TYPE_III = "Gadgets/Icons/DashBootsTypeIII";
        public const string DASH_BOOTS_TYPE_IV = "Gadgets/Icons/DashBootsTypeIV";
        public const string DASH_BOOTS_TYPE_STEALTH = "Gadgets/Icons/DashBootsTypeStealth";
        public const string DASH_GEAR = "Gadgets/Icons/DashGear";
        public const string DASH_PAWS = "Gadgets/Icons/DashPaws";
        public const string DASH_SUIT = "Gadgets/Icons/DashSuit";
        public const string FIRE_BOMB = "Gadgets/Icons/FireBomb";
        public const string FLYING_SHIELD = "Gadgets/Icons/FlyingShield";
        public const string FORCE_BARRIER = "Gadgets/Icons/ForceBarrier";
        public const string HOLO_LANDMINE = "Gadgets/Icons/HoloLandmine";
        public const string IRIS = "Gadgets/Icons/IRIS";
        public const string INVISIBLE_FUR = "Gadgets/Icons/InvisibleFur";
        public const string LIGHTNING_BALL = "Gadgets/Icons/LightningBall";
        public const string LOLLIPOP = "Gadgets/Icons/Lollipop";
        /// <summary>
        /// The value spells "RODecoy" with a capital O and a capital D. The related tutorial value
        /// at 973 is "Tutorial_KhaiR0decoy", with the digit zero and a lowercase d. These are
        /// different character sequences, so text copied from one will not match the other.
        /// </summary>
        public const string RODECOY = "Gadgets/Icons/RODecoy";
        public const string SHACKLES = "Gadgets/Icons/Shackles";
        public const string YOYO_HOOK = "Gadgets/Icons/YoyoHook";
        public const string YOYO_SHIELD = "Gadgets/Icons/YoyoShield";
        /// <summary>
        /// This is the one value in the gadget block that points into "Gadgets/Prefabs/" rather
        /// than "Gadgets/Icons/". Other gadget constants here would not work as a template for it.
        /// </summary>
        public const string HOVER_SUIT = "Gadgets/Prefabs/HoverSuit";

        // - GameEvents
        public const string CHEATING_DETECTED_EVENT = "GameEvents/CheatingDetectedEvent";
        public const string DAILY_REWARD_EVENT = "GameEvents/DailyRewardEvent";
        public const string DIALOG_EVENT = "GameEvents/DialogEvent";
        public const string GADGET_DASH_PAWS_TRIAL_STARTED_EVENT = "GameEvents/GadgetDashPawsTrialStartedEvent";
        public const string GADGET_UNLOCK_EVENT = "GameEvents/GadgetUnlockEvent";
        public const string GADGET_UNLOCKED_DEMO = "GameEvents/GadgetUnlocked_Demo";
        public const string GAME_OVER_EVENT = "GameEvents/GameOverEvent";
        public const string GAME_WIN_EVENT = "GameEvents/GameWinEvent";
        public const string GENERIC_DOOR_OPEN_EVENT = "GameEvents/GenericDoorOpenEvent";
        public const string GENERIC_LEVEL_INTRO_EVENT = "GameEvents/GenericLevelIntroEvent";
        public const string GENERIC_SWITCH_TOGGLE_EVENT = "GameEvents/GenericSwitchToggleEvent";
        /// <summary>
        /// The level intro values append the world and level numbers with underscores:
        /// "LevelIntro_World_1_Level_1". Only some numbers have entries. Formatting a number into
        /// this pattern gives a valid constant value only for numbers that appear here.
        /// </summary>
        public const string LEVEL_INTRO_WORLD_1_LEVEL_1 = "GameEvents/LevelIntro_World_1_Level_1";
        public const string LEVEL_INTRO_WORLD_1_LEVEL_2 = "GameEvents/LevelIntro_World_1_Level_2";
        public const string LEVEL_INTRO_WORLD_1_LEVEL_3 = "GameEvents/LevelIntro_World_1_Level_3";
        public const string LEVEL_INTRO_WORLD_1_LEVEL_4 = "GameEvents/LevelIntro_World_1_Level_4";
        public const string LEVEL_INTRO_WORLD_1_LEVEL_40 = "GameEvents/LevelIntro_World_1_Level_40";
        public const string LEVEL_INTRO_WORLD_1_LEVEL_48 = "GameEvents/LevelIntro_World_1_Level_48";
        public const string LEVEL_INTRO_WORLD_1_LEVEL_50 = "GameEvents/LevelIntro_World_1_Level_50";
        public const string LEVEL_INTRO_WORLD_1_LEVEL_6 = "GameEvents/LevelIntro_World_1_Level_6";
        public const string POP_UP_MESSAGE_EVENT = "GameEvents/PopUpMessageEvent";
        public const string PROCEED_GAME_UPDATE_EVENT = "GameEvents/ProceedGameUpdateEvent";
        public const string PROCEED_STORE_EVENT = "GameEvents/ProceedStoreEvent";
        public const string TIMER_COUNT_DOWN = "GameEvents/TimerCountDown";
        public const string TUTORIAL_EVENT = "GameEvents/TutorialEvent";
        public const string TUTORIAL_DASH_BOOTS = "GameEvents/Tutorial_DashBoots";
        public const string TUTORIAL_GADGET_MENU = "GameEvents/Tutorial_GadgetMenu";

        // Items
        // - Data
        public const string DEFAULT_INVENTORY_INFO = "Items/Data/DefaultInventoryInfo";

        // - Data/ItemDefinitions/Consumable
        public const string ATTACK_BOOST = "Items/Data/ItemDefinitions/Consumable/AttackBoost";
        /// <summary>
        /// The "L" variants append a capital L with no separator, "AttackBoostL". The description
        /// and status-effect values use the same stem ("Description_AttackBoostL",
        /// "StatusEffect_AttackBoostL"), so the three constants still share a suffix.
        /// </summary>
        public const string ATTACK_BOOST_L = "Items/Data/ItemDefinitions/Consumable/AttackBoostL";
        public const string ATTACK_DEFENSE_BOOST = "Items/Data/ItemDefinitions/Consumable/AttackDefenseBoost";
        public const string ATTACK_SPEED_BOOST = "Items/Data/ItemDefinitions/Consumable/AttackSpeedBoost";
        public const string DEFENSE_BOOST = "Items/Data/ItemDefinitions/Consumable/DefenseBoost";
        public const string DEFENSE_BOOST_L = "Items/Data/ItemDefinitions/Consumable/DefenseBoostL";
        public const string DEFENSE_SPEED_BOOST = "Items/Data/ItemDefinitions/Consumable/DefenseSpeedBoost";
        public const string ENERGY_SAVER = "Items/Data/ItemDefinitions/Consumable/EnergySaver";
        public const string ENERGY_ULTRA_SAVER = "Items/Data/ItemDefinitions/Consumable/EnergyUltraSaver";
        public const string FULL_RECOVERY = "Items/Data/ItemDefinitions/Consumable/FullRecovery";
        public const string LARGE_RECOVERY = "Items/Data/ItemDefinitions/Consumable/LargeRecovery";
        public const string SMALL_RECOVERY = "Items/Data/ItemDefinitions/Consumable/SmallRecovery";
        public const string SPEED_BOOST = "Items/Data/ItemDefinitions/Consumable/SpeedBoost";
        public const string SPEED_BOOST_L = "Items/Data/ItemDefinitions/Consumable/SpeedBoostL";
        /// <summary>
        /// STUN_GRENADE breaks the pairing pattern: its description is "Description_StunGrenade",
        /// but the status effect at 947 is "StatusEffect_Stun". Attaching "StatusEffect_" to the
        /// consumable stem here would give "StatusEffect_StunGrenade", which is not a value in this
        /// file.
        /// </summary>
        public const string STUN_GRENADE = "Items/Data/ItemDefinitions/Consumable/StunGrenade";
        public const string TRINITY_BOOST = "Items/Data/ItemDefinitions/Consumable/TrinityBoost";

        // - Data/ItemDefinitions/Costume
        public const string ALI_AGENT_PATRIOT = "Items/Data/ItemDefinitions/Costume/Ali_AgentPatriot";
        public const string ALI_AZURE_ARMOR = "Items/Data/ItemDefinitions/Costume/Ali_AzureArmor";
        public const string ALI_BLACK_PANTHERA = "Items/Data/ItemDefinitions/Costume/Ali_BlackPanthera";
        public const string ALI_DEFAULT = "Items/Data/ItemDefinitions/Costume/Ali_Default";
        /// <summary>
        /// The four HariRaya variants end in a capital letter after an underscore, "_A" to "_D".
        /// The Bakar set at 676 uses the same letters, so the letter alone does not say which
        /// character it belongs to.
        /// </summary>
        public const string ALI_HARI_RAYA_A = "Items/Data/ItemDefinitions/Costume/Ali_HariRaya_A";
        public const string ALI_HARI_RAYA_B = "Items/Data/ItemDefinitions/Costume/Ali_HariRaya_B";
        public const string ALI_HARI_RAYA_C = "Items/Data/ItemDefinitions/Costume/Ali_HariRaya_C";
        public const string ALI_HARI_RAYA_D = "Items/Data/ItemDefinitions/Costume/Ali_HariRaya_D";
        public const string ALI_HYPERION = "Items/Data/ItemDefinitions/Costume/Ali_Hyperion";
        public const string ALI_MALAYAN_TIGER = "Items/Data/ItemDefinitions/Costume/Ali_MalayanTiger";
        public const string ALICIA_CERULEAN = "Items/Data/ItemDefinitions/Costume/Alicia_Cerulean";
        public const string ALICIA_DEFAULT = "Items/Data/ItemDefinitions/Costume/Alicia_Default";
        public const string ALICIA_KNIGHT = "Items/Data/ItemDefinitions/Costume/Alicia_Knight";
        public const string ALICIA_MASKED_MEDDLER = "Items/Data/ItemDefinitions/Costume/Alicia_MaskedMeddler";
        public const string BAKAR_DEFAULT = "Items/Data/ItemDefinitions/Costume/Bakar_Default";
        public const string BAKAR_HARI_RAYA_A = "Items/Data/ItemDefinitions/Costume/Bakar_HariRaya_A";
        public const string BAKAR_HARI_RAYA_B = "Items/Data/ItemDefinitions/Costume/Bakar_HariRaya_B";
        public const string BAKAR_HARI_RAYA_C = "Items/Data/ItemDefinitions/Costume/Bakar_HariRaya_C";
        public const string BAKAR_HARI_RAYA_D = "Items/Data/ItemDefinitions/Costume/Bakar_HariRaya_D";
        public const string COMOT_DEFAULT = "Items/Data/ItemDefinitions/Costume/Comot_Default";
        public const string KHAI_DEFAULT = "Items/Data/ItemDefinitions/Costume/Khai_Default";
        public const string MIKA_DEFAULT = "Items/Data/ItemDefinitions/Costume/Mika_Default";
        public const string LANBETEC_DEFAULT = "Items/Data/ItemDefinitions/Costume/Lanbetec_Default";
        public const string ROZA_DEFAULT = "Items/Data/ItemDefinitions/Costume/Roza_Default";
        public const string RUDY_DEFAULT = "Items/Data/ItemDefinitions/Costume/Rudy_Default";

        // - Data/ItemDefinitions/Weapon
        public const string CAT_WEAPON_DEFAULT = "Items/Data/ItemDefinitions/Weapon/CatWeapon_Default";
        public const string COMBAT_ARMOR_DEFAULT = "Items/Data/ItemDefinitions/Weapon/CombatArmor_Default";
        public const string COMBAT_FIST_DEFAULT = "Items/Data/ItemDefinitions/Weapon/CombatFist_Default";
        public const string COMBAT_GLOVE_DEFAULT = "Items/Data/ItemDefinitions/Weapon/CombatGlove_Default";
        public const string COMBAT_SUIT_DEFAULT = "Items/Data/ItemDefinitions/Weapon/CombatSuit_Default";
        public const string RO_DEFAULT = "Items/Data/ItemDefinitions/Weapon/RO_Default";
        public const string SLINGSHOT_DEFAULT = "Items/Data/ItemDefinitions/Weapon/Slingshot_Default";
        public const string SNIPER_DEFAULT = "Items/Data/ItemDefinitions/Weapon/Sniper_Default";
        public const string YOYO_DEFAULT = "Items/Data/ItemDefinitions/Weapon/Yoyo_Default";

        // - Data/ItemDescriptions/English
        public const string DESCRIPTION_ALI_AGENT_PATRIOT = "Items/Data/ItemDescriptions/English/Description_Ali_AgentPatriot";
        public const string DESCRIPTION_ALI_AZURE_ARMOR = "Items/Data/ItemDescriptions/English/Description_Ali_AzureArmor";
        public const string DESCRIPTION_ALI_BLACK_PANTHERA = "Items/Data/ItemDescriptions/English/Description_Ali_BlackPanthera";
        public const string DESCRIPTION_ALI_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Ali_Default";
        public const string DESCRIPTION_ALI_HARI_RAYA_A = "Items/Data/ItemDescriptions/English/Description_Ali_HariRaya_A";
        public const string DESCRIPTION_ALI_HARI_RAYA_B = "Items/Data/ItemDescriptions/English/Description_Ali_HariRaya_B";
        public const string DESCRIPTION_ALI_HARI_RAYA_C = "Items/Data/ItemDescriptions/English/Description_Ali_HariRaya_C";
        public const string DESCRIPTION_ALI_HARI_RAYA_D = "Items/Data/ItemDescriptions/English/Description_Ali_HariRaya_D";
        public const string DESCRIPTION_ALI_HYPERION = "Items/Data/ItemDescriptions/English/Description_Ali_Hyperion";
        public const string DESCRIPTION_ALI_MALAYAN_TIGER = "Items/Data/ItemDescriptions/English/Description_Ali_MalayanTiger";
        public const string DESCRIPTION_ALICIA_CERULEAN = "Items/Data/ItemDescriptions/English/Description_Alicia_Cerulean";
        public const string DESCRIPTION_ALICIA_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Alicia_Default";
        public const string DESCRIPTION_ALICIA_KNIGHT = "Items/Data/ItemDescriptions/English/Description_Alicia_Knight";
        public const string DESCRIPTION_ALICIA_MASKED_MEDDLER = "Items/Data/ItemDescriptions/English/Description_Alicia_MaskedMeddler";
        public const string DESCRIPTION_ATTACK_BOOST = "Items/Data/ItemDescriptions/English/Description_AttackBoost";
        public const string DESCRIPTION_ATTACK_BOOST_L = "Items/Data/ItemDescriptions/English/Description_AttackBoostL";
        public const string DESCRIPTION_ATTACK_DEFENSE_BOOST = "Items/Data/ItemDescriptions/English/Description_AttackDefenseBoost";
        public const string DESCRIPTION_ATTACK_SPEED_BOOST = "Items/Data/ItemDescriptions/English/Description_AttackSpeedBoost";
        public const string DESCRIPTION_BAKAR_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Bakar_Default";
        public const string DESCRIPTION_BAKAR_HARI_RAYA_A = "Items/Data/ItemDescriptions/English/Description_Bakar_HariRaya_A";
        public const string DESCRIPTION_BAKAR_HARI_RAYA_B = "Items/Data/ItemDescriptions/English/Description_Bakar_HariRaya_B";
        public const string DESCRIPTION_BAKAR_HARI_RAYA_C = "Items/Data/ItemDescriptions/English/Description_Bakar_HariRaya_C";
        public const string DESCRIPTION_BAKAR_HARI_RAYA_D = "Items/Data/ItemDescriptions/English/Description_Bakar_HariRaya_D";
        public const string DESCRIPTION_CAT_WEAPON_DEFAULT = "Items/Data/ItemDescriptions/English/Description_CatWeapon_Default";
        public const string DESCRIPTION_COMBAT_ARMOR_DEFAULT = "Items/Data/ItemDescriptions/English/Description_CombatArmor_Default";
        public const string DESCRIPTION_COMBAT_FIST_DEFAULT = "Items/Data/ItemDescriptions/English/Description_CombatFist_Default";
        public const string DESCRIPTION_COMBAT_GLOVE_DEFAULT = "Items/Data/ItemDescriptions/English/Description_CombatGlove_Default";
        public const string DESCRIPTION_COMBAT_SUIT_DEFAULT = "Items/Data/ItemDescriptions/English/Description_CombatSuit_Default";
        public const string DESCRIPTION_COMOT_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Comot_Default";
        public const string DESCRIPTION_DEFENSE_BOOST = "Items/Data/ItemDescriptions/English/Description_DefenseBoost";
        public const string DESCRIPTION_DEFENSE_BOOST_L = "Items/Data/ItemDescriptions/English/Description_DefenseBoostL";
        public const string DESCRIPTION_DEFENSE_SPEED_BOOST = "Items/Data/ItemDescriptions/English/Description_DefenseSpeedBoost";
        public const string DESCRIPTION_ENERGY_SAVER = "Items/Data/ItemDescriptions/English/Description_EnergySaver";
        public const string DESCRIPTION_ENERGY_ULTRA_SAVER = "Items/Data/ItemDescriptions/English/Description_EnergyUltraSaver";
        public const string DESCRIPTION_FULL_RECOVERY = "Items/Data/ItemDescriptions/English/Description_FullRecovery";
        public const string DESCRIPTION_KHAI_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Khai_Default";
        public const string DESCRIPTION_LARGE_RECOVERY = "Items/Data/ItemDescriptions/English/Description_LargeRecovery";
        public const string DESCRIPTION_MIKA_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Mika_Default";
        /// <summary>
        /// The RO weapon has a definition "RO_Default" and a description "Description_RO_Default".
        /// Another value starting with RO is the player prefab "RO_Ver 3" at 873, which has a space
        /// in its file name.
        /// </summary>
        public const string DESCRIPTION_RO_DEFAULT = "Items/Data/ItemDescriptions/English/Description_RO_Default";
        public const string DESCRIPTION_LANBETEC_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Lanbetec_Default";
        public const string DESCRIPTION_ROZA_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Roza_Default";
        public const string DESCRIPTION_RUDY_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Rudy_Default";
        public const string DESCRIPTION_SLINGSHOT_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Slingshot_Default";
        public const string DESCRIPTION_SMALL_RECOVERY = "Items/Data/ItemDescriptions/English/Description_SmallRecovery";
        public const string DESCRIPTION_SNIPER_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Sniper_Default";
        public const string DESCRIPTION_SPEED_BOOST = "Items/Data/ItemDescriptions/English/Description_SpeedBoost";
        public const string DESCRIPTION_SPEED_BOOST_L = "Items/Data/ItemDescriptions/English/Description_SpeedBoostL";
        public const string DESCRIPTION_STUN_GRENADE = "Items/Data/ItemDescriptions/English/Description_StunGrenade";
        public const string DESCRIPTION_TRINITY_BOOST = "Items/Data/ItemDescriptions/English/Description_TrinityBoost";
        public const string DESCRIPTION_YOYO_DEFAULT = "Items/Data/ItemDescriptions/English/Description_Yoyo_Default";

        // - Objects   
        public const string ABSOLUTE_GUARD = "Items/Objects/AbsoluteGuard";
        public const string FORCE_GRENADE = "Items/Objects/ForceGrenade";
        public const string SUMMON_CODE_DRONE = "Items/Objects/SummonCodeDrone";

        // LevelInfo
        public const string LEVEL_INFO_1 = "LevelInfo/English/LevelInfo_1";
        public const string LEVEL_INFO_51 = "LevelInfo/English/LevelInfo_51";
        public const string LEVEL_INFO_76 = "LevelInfo/English/LevelInfo_76";

        // LevelPassProductBanners
        public const string LEVEL_PASS_PRODUCT_BANNER_MISSION_AZURIUM = "LevelPassProductBanners/LevelPassProductBanner_MissionAzurium";
        public const string LEVEL_PASS_PRODUCT_BANNER_MISSION_INFERNO = "LevelPassProductBanners/LevelPassProductBanner_MissionInferno";
        public const string LEVEL_PASS_PRODUCT_BANNER_MISSION_RAYA2017 = "LevelPassProductBanners/LevelPassProductBanner_MissionRaya2017";

        // Mission
        // - Data
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_12 = "Mission/Data/Mission_CompleteLevelInTime_12";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_13 = "Mission/Data/Mission_CompleteLevelInTime_13";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_14 = "Mission/Data/Mission_CompleteLevelInTime_14";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_15 = "Mission/Data/Mission_CompleteLevelInTime_15";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_16 = "Mission/Data/Mission_CompleteLevelInTime_16";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_18 = "Mission/Data/Mission_CompleteLevelInTime_18";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_21 = "Mission/Data/Mission_CompleteLevelInTime_21";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_26 = "Mission/Data/Mission_CompleteLevelInTime_26";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_28 = "Mission/Data/Mission_CompleteLevelInTime_28";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_29 = "Mission/Data/Mission_CompleteLevelInTime_29";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_30 = "Mission/Data/Mission_CompleteLevelInTime_30";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_31 = "Mission/Data/Mission_CompleteLevelInTime_31";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_35 = "Mission/Data/Mission_CompleteLevelInTime_35";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_39 = "Mission/Data/Mission_CompleteLevelInTime_39";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_4 = "Mission/Data/Mission_CompleteLevelInTime_4";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_41 = "Mission/Data/Mission_CompleteLevelInTime_41";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_42 = "Mission/Data/Mission_CompleteLevelInTime_42";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_44 = "Mission/Data/Mission_CompleteLevelInTime_44";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_48 = "Mission/Data/Mission_CompleteLevelInTime_48";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_49 = "Mission/Data/Mission_CompleteLevelInTime_49";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_52 = "Mission/Data/Mission_CompleteLevelInTime_52";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_57 = "Mission/Data/Mission_CompleteLevelInTime_57";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_6 = "Mission/Data/Mission_CompleteLevelInTime_6";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_61 = "Mission/Data/Mission_CompleteLevelInTime_61";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_63 = "Mission/Data/Mission_CompleteLevelInTime_63";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_64 = "Mission/Data/Mission_CompleteLevelInTime_64";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_66 = "Mission/Data/Mission_CompleteLevelInTime_66";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_69 = "Mission/Data/Mission_CompleteLevelInTime_69";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_7 = "Mission/Data/Mission_CompleteLevelInTime_7";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_71 = "Mission/Data/Mission_CompleteLevelInTime_71";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_74 = "Mission/Data/Mission_CompleteLevelInTime_74";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_8 = "Mission/Data/Mission_CompleteLevelInTime_8";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_80 = "Mission/Data/Mission_CompleteLevelInTime_80";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_81 = "Mission/Data/Mission_CompleteLevelInTime_81";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_87 = "Mission/Data/Mission_CompleteLevelInTime_87";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_91 = "Mission/Data/Mission_CompleteLevelInTime_91";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_95 = "Mission/Data/Mission_CompleteLevelInTime_95";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_97 = "Mission/Data/Mission_CompleteLevelInTime_97";
        public const string MISSION_COMPLETE_LEVEL_IN_TIME_99 = "Mission/Data/Mission_CompleteLevelInTime_99";
        /// <summary>
        /// The destroy-mission values add "Mission_Destroy" in front of an enemy stem. For example,
        /// CODE_SOLDIER_BATON is "Enemy/Models/CodeSoldier_Baton" and
        /// MISSION_DESTROY_CODE_SOLDIER_BATON is "Mission/Data/Mission_DestroyCodeSoldier_Baton".
        /// The underscore before "Baton" is kept in both.
        /// </summary>
        public const string MISSION_DESTROY_CODE_ASSAULT_WALKER = "Mission/Data/Mission_DestroyCodeAssaultWalker";
        public const string MISSION_DESTROY_CODE_BOT = "Mission/Data/Mission_DestroyCodeBot";
        public const string MISSION_DESTROY_CODE_CAT_HUNTER = "Mission/Data/Mission_DestroyCodeCatHunter";
        public const string MISSION_DESTROY_CODE_DROID = "Mission/Data/Mission_DestroyCodeDroid";
        public const string MISSION_DESTROY_CODE_DROID_LV2 = "Mission/Data/Mission_DestroyCodeDroid_Lv2";
        public const string MISSION_DESTROY_CODE_DRONE = "Mission/Data/Mission_DestroyCodeDrone";
        public const string MISSION_DESTROY_CODE_DRONE_AIR = "Mission/Data/Mission_DestroyCodeDroneAir";
        public const string MISSION_DESTROY_CODE_DRONE_AIR_LV2 = "Mission/Data/Mission_DestroyCodeDroneAir_Lv2";
        public const string MISSION_DESTROY_CODE_DRONE_KILLER = "Mission/Data/Mission_DestroyCodeDroneKiller";
        public const string MISSION_DESTROY_CODE_DRONE_KILLER_LV2 = "Mission/Data/Mission_DestroyCodeDroneKiller_Lv2";
        public const string MISSION_DESTROY_CODE_DRONE_LV2 = "Mission/Data/Mission_DestroyCodeDrone_Lv2";
        public const string MISSION_DESTROY_CODE_FLAME_WHEELER = "Mission/Data/Mission_DestroyCodeFlameWheeler";
        public const string MISSION_DESTROY_CODE_HAMMER_HEAD = "Mission/Data/Mission_DestroyCodeHammerHead";
        public const string MISSION_DESTROY_CODE_LIGHT_WHEELER = "Mission/Data/Mission_DestroyCodeLightWheeler";
        public const string MISSION_DESTROY_CODE_MAGNETIC_DROID = "Mission/Data/Mission_DestroyCodeMagneticDroid";
        public const string MISSION_DESTROY_CODE_POD = "Mission/Data/Mission_DestroyCodePod";
        public const string MISSION_DESTROY_CODE_POD_LV2 = "Mission/Data/Mission_DestroyCodePod_Lv2";
        public const string MISSION_DESTROY_CODE_QUADRUPEDAL_TANK = "Mission/Data/Mission_DestroyCodeQuadrupedalTank";
        public const string MISSION_DESTROY_CODE_SOLDIER_BATON = "Mission/Data/Mission_DestroyCodeSoldier_Baton";
        public const string MISSION_DESTROY_CODE_SOLDIER_BLASTER = "Mission/Data/Mission_DestroyCodeSoldier_Blaster";
        public const string MISSION_DESTROY_CODE_SOLDIER_MACHINE_GUN = "Mission/Data/Mission_DestroyCodeSoldier_MachineGun";
        public const string MISSION_DESTROY_CODE_SOLDIER_SHIELD = "Mission/Data/Mission_DestroyCodeSoldier_Shield";
        public const string MISSION_DESTROY_CODE_SPINNER = "Mission/Data/Mission_DestroyCodeSpinner";
        public const string MISSION_DESTROY_CODE_SPINNER_GUN = "Mission/Data/Mission_DestroyCodeSpinnerGun";
        public const string MISSION_DESTROY_CODE_SPINNER_GUN_LV2 = "Mission/Data/Mission_DestroyCodeSpinnerGun_Lv2";
        public const string MISSION_DESTROY_CODE_TRI_LASER_TURRET = "Mission/Data/Mission_DestroyCodeTriLaserTurret";
        public const string MISSION_DESTROY_CODE_TURRET_AIR = "Mission/Data/Mission_DestroyCodeTurretAir";
        public const string MISSION_DESTROY_CODE_TURRET_AIR_LV2 = "Mission/Data/Mission_DestroyCodeTurretAir_Lv2";
        public const string MISSION_DESTROY_CODE_TWIN_BARREL_TURRET_BLASTER = "Mission/Data/Mission_DestroyCodeTwinBarrelTurret_Blaster";
        public const string MISSION_DESTROY_CODE_TWIN_LASER_TURRET = "Mission/Data/Mission_DestroyCodeTwinLaserTurret";
        public const string MISSION_DESTROY_CODE_WALL_ARM_TURRET = "Mission/Data/Mission_DestroyCodeWallArmTurret";
        /// <summary>
        /// DOS and TREZ have destroy-mission files here. They also appear in "Dialog/Icons/" at 527
        /// and 537, where the values use the same capitalisation, "Dos" and "Trez".
        /// </summary>
        public const string MISSION_DESTROY_DOS = "Mission/Data/Mission_DestroyDos";
        public const string MISSION_DESTROY_TREZ = "Mission/Data/Mission_DestroyTrez";

        // - Icons
        public const string ICON_COMPLETE_LEVEL_IN_TIME = "Mission/Icons/Icon_CompleteLevelInTime";

        // - MissionObjects
        public const string MISSION_COMPLETE_LEVEL_IN_TIME = "Mission/MissionObjects/Mission_CompleteLevelInTime";
        public const string MISSION_DESTROY_ENEMY = "Mission/MissionObjects/Mission_DestroyEnemy";

        // Notification
        public const string NOTIFICATION_INFO_LIST = "Notification/NotificationInfoList";

        // Player
        // - Icons
        public const string ICON_ALI = "Players/Icons/IconAli";
        public const string ICON_ALICIA = "Players/Icons/IconAlicia";
        public const string ICON_BAKAR = "Players/Icons/IconBakar";
        public const string ICON_CTECH_MECH = "Players/Icons/IconCTechMech";
        public const string ICON_COMOT = "Players/Icons/IconComot";
        public const string ICON_KHAI = "Players/Icons/IconKhai";
        public const string ICON_MIKA = "Players/Icons/IconMika";
        public const string ICON_LANBETEC = "Players/Icons/IconLanbetec";
        public const string ICON_ROZA = "Players/Icons/IconRoza";
        public const string ICON_RUDY = "Players/Icons/IconRudy";

        // - Prefabs
        public const string PLAYER_ALI = "Players/Prefabs/PlayerAli";
        public const string PLAYER_ALICIA = "Players/Prefabs/PlayerAlicia";
        public const string PLAYER_BAKAR = "Players/Prefabs/PlayerBakar";
        public const string PLAYER_COMOT = "Players/Prefabs/PlayerComot";
        public const string PLAYER_KHAI = "Players/Prefabs/PlayerKhai";
        public const string PLAYER_MIKA = "Players/Prefabs/PlayerMika";
        public const string PLAYER_LANBETEC = "Players/Prefabs/PlayerLanbetec";
        public const string PLAYER_ROZA = "Players/Prefabs/PlayerRoza";
        public const string PLAYER_RUDY = "Players/Prefabs/PlayerRudy";
        public const string RO_VER_3 = "Players/Prefabs/RO_Ver 3";

        // RankedMission
        // - Data
        // -- English
        public const string RANK_1_MISSION_1 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_1";
        public const string RANK_1_MISSION_10 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_10";
        public const string RANK_1_MISSION_2 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_2";
        public const string RANK_1_MISSION_3 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_3";
        public const string RANK_1_MISSION_4 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_4";
        public const string RANK_1_MISSION_5 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_5";
        public const string RANK_1_MISSION_6 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_6";
        public const string RANK_1_MISSION_7 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_7";
        public const string RANK_1_MISSION_8 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_8";
        public const string RANK_1_MISSION_9 = "RankedMission/Data/English/Rank 1/Rank_1_Mission_9";
        public const string RANK_2_MISSION_1 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_1";
        public const string RANK_2_MISSION_10 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_10";
        public const string RANK_2_MISSION_2 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_2";
        public const string RANK_2_MISSION_3 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_3";
        public const string RANK_2_MISSION_4 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_4";
        public const string RANK_2_MISSION_5 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_5";
        public const string RANK_2_MISSION_6 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_6";
        public const string RANK_2_MISSION_7 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_7";
        public const string RANK_2_MISSION_8 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_8";
        public const string RANK_2_MISSION_9 = "RankedMission/Data/English/Rank 2/Rank_2_Mission_9";
        public const string RANK_3_MISSION_1 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_1";
        public const string RANK_3_MISSION_10 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_10";
        public const string RANK_3_MISSION_2 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_2";
        public const string RANK_3_MISSION_3 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_3";
        public const string RANK_3_MISSION_4 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_4";
        public const string RANK_3_MISSION_5 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_5";
        public const string RANK_3_MISSION_6 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_6";
        public const string RANK_3_MISSION_7 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_7";
        public const string RANK_3_MISSION_8 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_8";
        public const string RANK_3_MISSION_9 = "RankedMission/Data/English/Rank 3/Rank_3_Mission_9";

        // -- Images/MisiMATA
        public const string BTN_ARROW = "RankedMission/Images/MisiMATA/BtnArrow";
        public const string BTN_GO = "RankedMission/Images/MisiMATA/BtnGo";
        public const string BTN_GO_EMPTY = "RankedMission/Images/MisiMATA/BtnGoEmpty";
        public const string BTN_MISSION_HIGHTLIGHT = "RankedMission/Images/MisiMATA/BtnMissionHightlight";
        public const string BTN_MISSION_NORMAL = "RankedMission/Images/MisiMATA/BtnMissionNormal";
        public const string FRAME_MISSION = "RankedMission/Images/MisiMATA/FrameMission";
        public const string FRAME_REWARDS = "RankedMission/Images/MisiMATA/FrameRewards";
        public const string FRAME_REWARDS2 = "RankedMission/Images/MisiMATA/FrameRewards2";
        public const string REWARDS_ICON = "RankedMission/Images/MisiMATA/RewardsIcon";
        public const string TITLE_GO = "RankedMission/Images/MisiMATA/TitleGo";
        public const string TITLE_REWARDS = "RankedMission/Images/MisiMATA/TitleRewards";
        public const string TITLE_SELECT_CHARACTER = "RankedMission/Images/MisiMATA/TitleSelectCharacter";
        public const string VICTORY = "RankedMission/Images/MisiMATA/Victory";
        public const string PREVIEW = "RankedMission/Images/MisiMATA/preview";

        // -- Images/RewardSelection
        public const string REWARD_SELECTION_BIG_MINERAL = "RankedMission/Images/RewardSelection/RewardSelection_BigMineral";
        public const string REWARD_SELECTION_CRON = "RankedMission/Images/RewardSelection/RewardSelection_Cron";
        public const string REWARD_SELECTION_MEDIUM_MINERAL = "RankedMission/Images/RewardSelection/RewardSelection_MediumMineral";
        public const string REWARD_SELECTION_SMALL_MINERAL = "RankedMission/Images/RewardSelection/RewardSelection_SmallMineral";

        // StatusEffects
        public const string STATUS_EFFECT_ATTACK_BOOST = "StatusEffects/StatusEffect_AttackBoost";
        public const string STATUS_EFFECT_ATTACK_BOOST_L = "StatusEffects/StatusEffect_AttackBoostL";
        public const string STATUS_EFFECT_ATTACK_DEFENSE_BOOST = "StatusEffects/StatusEffect_AttackDefenseBoost";
        public const string STATUS_EFFECT_ATTACK_SPEED_BOOST = "StatusEffects/StatusEffect_AttackSpeedBoost";
        public const string STATUS_EFFECT_BECOME_PLAYER = "StatusEffects/StatusEffect_BecomePlayer";
        public const string STATUS_EFFECT_DEFENSE_BOOST = "StatusEffects/StatusEffect_DefenseBoost";
        public const string STATUS_EFFECT_DEFENSE_BOOST_L = "StatusEffects/StatusEffect_DefenseBoostL";
        public const string STATUS_EFFECT_DEFENSE_SPEED_BOOST = "StatusEffects/StatusEffect_DefenseSpeedBoost";
        public const string STATUS_EFFECT_ENERGY_SAVER = "StatusEffects/StatusEffect_EnergySaver";
        public const string STATUS_EFFECT_ENERGY_ULTRA_SAVER = "StatusEffects/StatusEffect_EnergyUltraSaver";
        public const string STATUS_EFFECT_PARALYZE = "StatusEffects/StatusEffect_Paralyze";
        public const string STATUS_EFFECT_PARALYZE_LARGE = "StatusEffects/StatusEffect_Paralyze_Large";
        public const string STATUS_EFFECT_PARALYZE_XLARGE = "StatusEffects/StatusEffect_Paralyze_XLarge";
        public const string STATUS_EFFECT_SPEED_BOOST = "StatusEffects/StatusEffect_SpeedBoost";
        public const string STATUS_EFFECT_SPEED_BOOST_L = "StatusEffects/StatusEffect_SpeedBoostL";
        public const string STATUS_EFFECT_STUN = "StatusEffects/StatusEffect_Stun";
        public const string STATUS_EFFECT_TRINITY_BOOST = "StatusEffects/StatusEffect_TrinityBoost";

        // Store
        // - Icon

        public const string ICON_CR = "Store/Icons/IconCR";
        public const string ICON_NO_ADS = "Store/Icons/IconNoAds";

        // Tutorials
        // - English
        public const string TUTORIAL_MISSION_MOEOBJECTIVE = "Tutorials/English/Tutorial MissionELLATECObjective";
        public const string TUTORIAL_BAKAR_ATTACK = "Tutorials/English/Tutorial_BakarAttack";
        public const string TUTORIAL_BOUNCE_BALL = "Tutorials/English/Tutorial_BounceBall";
        public const string TUTORIAL_CARRY_COMOT = "Tutorials/English/Tutorial_CarryComot";
        public const string TUTORIAL_CATAPULT_COMOT = "Tutorials/English/Tutorial_CatapultComot";
        public const string TUTORIAL_COMOT_SCRATCH = "Tutorials/English/Tutorial_ComotScratch";
        public const string TUTORIAL_CONTROL = "Tutorials/English/Tutorial_Control";
        public const string TUTORIAL_CRON = "Tutorials/English/Tutorial_Cron";
        public const string TUTORIAL_DASH_GEAR = "Tutorials/English/Tutorial_DashGear";
        public const string TUTORIAL_DASH_PAWS = "Tutorials/English/Tutorial_DashPaws";
        public const string TUTORIAL_FORCE_BARRIER = "Tutorials/English/Tutorial_ForceBarrier";
        public const string TUTORIAL_GADGET_ENERGY = "Tutorials/English/Tutorial_GadgetEnergy";
        public const string TUTORIAL_IRIS = "Tutorials/English/Tutorial_IRIS";
        public const string TUTORIAL_INVISIBLE_FUR = "Tutorials/English/Tutorial_InvisibleFur";
        public const string TUTORIAL_JUMP = "Tutorials/English/Tutorial_Jump";
        /// <summary>
        /// The value uses the digit zero and a lowercase "decoy": "Tutorial_KhaiR0decoy". The
        /// gadget icon at 604 is "RODecoy" with the letter O. The two differ by those two
        /// characters even though their names look alike.
        /// </summary>
        public const string TUTORIAL_KHAI_R0DECOY = "Tutorials/English/Tutorial_KhaiR0decoy";
        public const string TUTORIAL_MECH_CONTROL = "Tutorials/English/Tutorial_MechControl";
        public const string TUTORIAL_MIKA_ARMOR_CHARGE = "Tutorials/English/Tutorial_MikaArmorCharge";
        public const string TUTORIAL_MIKA_ARMOR_SLAM = "Tutorials/English/Tutorial_MikaArmorSlam";
        public const string TUTORIAL_MOVEMENT = "Tutorials/English/Tutorial_Movement";
        public const string TUTORIAL_PUSH_BOX = "Tutorials/English/Tutorial_PushBox";
        public const string TUTORIAL_ROZA_CHARGED_SHOT = "Tutorials/English/Tutorial_RozaChargedShot";
        public const string TUTORIAL_ROZA_CURVE_BULLET = "Tutorials/English/Tutorial_RozaCurveBullet";
        public const string TUTORIAL_RUDY_SHACKLES = "Tutorials/English/Tutorial_RudyShackles";
        public const string TUTORIAL_SWITCH_CHARACTER = "Tutorials/English/Tutorial_SwitchCharacter";
        public const string TUTORIAL_YOYO_ATTACK = "Tutorials/English/Tutorial_YoyoAttack";
        public const string TUTORIAL_YOYO_SHIELD = "Tutorials/English/Tutorial_YoyoShield";

        /// <summary>
        /// These UI values have no section comment, and each names a panel or box in "UI/". Their
        /// file names use plain camel case with no prefix.
        /// </summary>
        public const string LEVEL_PASS_PURCHASE_PANEL = "UI/LevelPassPurchasePanel";
        public const string MESSAGE_BOX = "UI/MessageBox";
        public const string RATE_APP_PANEL = "UI/RateAppPanel";
        public const string REWARD_PANEL = "UI/RewardPanel";
        public const string REWARDED_AD_PANEL = "UI/RewardedAdPanel";

        // UpgradeItem - Data
        public const string UPGRADE_ITEM_BOUNCE_BALL = "UpgradeItems/Data/UpgradeItem_BounceBall";
        public const string UPGRADE_ITEM_CAMOUFLAGE_SUIT = "UpgradeItems/Data/UpgradeItem_CamouflageSuit";
        public const string UPGRADE_ITEM_CAT_WEAPON_DEFAULT = "UpgradeItems/Data/UpgradeItem_CatWeapon_Default";
        public const string UPGRADE_ITEM_COMBAT_GLOVE_DEFAULT = "UpgradeItems/Data/UpgradeItem_CombatGlove_Default";
        public const string UPGRADE_ITEM_COMBAT_SUIT_DEFAULT = "UpgradeItems/Data/UpgradeItem_CombatSuit_Default";
        public const string UPGRADE_ITEM_DASH_BOOTS = "UpgradeItems/Data/UpgradeItem_DashBoots";
        public const string UPGRADE_ITEM_DASH_BOOTS_TYPE_II = "UpgradeItems/Data/UpgradeItem_DashBootsTypeII";
        public const string UPGRADE_ITEM_DASH_GEAR = "UpgradeItems/Data/UpgradeItem_DashGear";
        public const string UPGRADE_ITEM_DASH_PAWS = "UpgradeItems/Data/UpgradeItem_DashPaws";
        public const string UPGRADE_ITEM_DASH_SUIT = "UpgradeItems/Data/UpgradeItem_DashSuit";
        public const string UPGRADE_ITEM_FIRE_BOMB = "UpgradeItems/Data/UpgradeItem_FireBomb";
        public const string UPGRADE_ITEM_FLYING_SHIELD = "UpgradeItems/Data/UpgradeItem_FlyingShield";
        public const string UPGRADE_ITEM_FORCE_BARRIER = "UpgradeItems/Data/UpgradeItem_ForceBarrier";
        public const string UPGRADE_ITEM_HP = "UpgradeItems/Data/UpgradeItem_HP";
        public const string UPGRADE_ITEM_HOLO_LANDMINE = "UpgradeItems/Data/UpgradeItem_HoloLandmine";
        public const string UPGRADE_ITEM_IRIS = "UpgradeItems/Data/UpgradeItem_IRIS";
        public const string UPGRADE_ITEM_INVISIBLE_FUR = "UpgradeItems/Data/UpgradeItem_InvisibleFur";
        public const string UPGRADE_ITEM_LIGHTNING_BALL = "UpgradeItems/Data/UpgradeItem_LightningBall";
        public const string UPGRADE_ITEM_LOLLIPOP = "UpgradeItems/Data/UpgradeItem_Lollipop";
        public const string UPGRADE_ITEM_SLINGSHOT_DEFAULT = "UpgradeItems/Data/UpgradeItem_Slingshot_Default";
        public const string UPGRADE_ITEM_YOYO_HOOK = "UpgradeItems/Data/UpgradeItem_YoyoHook";
        public const string UPGRADE_ITEM_YOYO_SHIELD = "UpgradeItems/Data/UpgradeItem_YoyoShield";
        public const string UPGRADE_ITEM_YOYO_DEFAULT = "UpgradeItems/Data/UpgradeItem_Yoyo_Default";

        // UpgradeItem - Icons
        public const string HP = "UpgradeItems/Icons/HP";

        // UpgradeItem - Info
        // - English
        public const string UPGRADE_ITEM_INFO_BOUNCE_BALL = "UpgradeItems/Info/English/UpgradeItemInfo_BounceBall";
        public const string UPGRADE_ITEM_INFO_CAMOUFLAGE_SUIT = "UpgradeItems/Info/English/UpgradeItemInfo_CamouflageSuit";
        public const string UPGRADE_ITEM_INFO_CAT_WEAPON_DEFAULT = "UpgradeItems/Info/English/UpgradeItemInfo_CatWeapon_Default";
        public const string UPGRADE_ITEM_INFO_COMBAT_GLOVE_DEFAULT = "UpgradeItems/Info/English/UpgradeItemInfo_CombatGlove_Default";
        public const string UPGRADE_ITEM_INFO_COMBAT_SUIT_DEFAULT = "UpgradeItems/Info/English/UpgradeItemInfo_CombatSuit_Default";
        public const string UPGRADE_ITEM_INFO_DASH_BOOTS = "UpgradeItems/Info/English/UpgradeItemInfo_DashBoots";
        public const string UPGRADE_ITEM_INFO_DASH_BOOTS_TYPE_II = "UpgradeItems/Info/English/UpgradeItemInfo_DashBootsTypeII";
        public const string UPGRADE_ITEM_INFO_DASH_GEAR = "UpgradeItems/Info/English/UpgradeItemInfo_DashGear";
        public const string UPGRADE_ITEM_INFO_DASH_PAWS = "UpgradeItems/Info/English/UpgradeItemInfo_DashPaws";
        public const string UPGRADE_ITEM_INFO_DASH_SUIT = "UpgradeItems/Info/English/UpgradeItemInfo_DashSuit";
        public const string UPGRADE_ITEM_INFO_FIRE_BOMB = "UpgradeItems/Info/English/UpgradeItemInfo_FireBomb";
        public const string UPGRADE_ITEM_INFO_FLYING_SHIELD = "UpgradeItems/Info/English/UpgradeItemInfo_FlyingShield";
        public const string UPGRADE_ITEM_INFO_FORCE_BARRIER = "UpgradeItems/Info/English/UpgradeItemInfo_ForceBarrier";
        public const string UPGRADE_ITEM_INFO_HP = "UpgradeItems/Info/English/UpgradeItemInfo_HP";
        public const string UPGRADE_ITEM_INFO_HOLO_LANDMINE = "UpgradeItems/Info/English/UpgradeItemInfo_HoloLandmine";
        public const string UPGRADE_ITEM_INFO_IRIS = "UpgradeItems/Info/English/UpgradeItemInfo_IRIS";
        public const string UPGRADE_ITEM_INFO_INVISIBLE_FUR = "UpgradeItems/Info/English/UpgradeItemInfo_InvisibleFur";
        public const string UPGRADE_ITEM_INFO_LIGHTNING_BALL = "UpgradeItems/Info/English/UpgradeItemInfo_LightningBall";
        public const string UPGRADE_ITEM_INFO_LOLLIPOP = "UpgradeItems/Info/English/UpgradeItemInfo_Lollipop";
        public const string UPGRADE_ITEM_INFO_SLINGSHOT_DEFAULT = "UpgradeItems/Info/English/UpgradeItemInfo_Slingshot_Default";
        public const string UPGRADE_ITEM_INFO_YOYO_HOOK = "UpgradeItems/Info/English/UpgradeItemInfo_YoyoHook";
        public const string UPGRADE_ITEM_INFO_YOYO_SHIELD = "UpgradeItems/Info/English/UpgradeItemInfo_YoyoShield";
        public const string UPGRADE_ITEM_INFO_YOYO_DEFAULT = "UpgradeItems/Info/English/UpgradeItemInfo_Yoyo_Default";

        // Weapons
        // - Prefabs
        public const string COMBAT_SUIT_FLAME = "Weapons/Prefabs/CombatSuit_Flame";
        /// <summary>
        /// This value has no folder part even though it sits under the "Weapons - Prefabs" heading.
        /// Headings here do not bind values, so check the string itself to see where it points.
        /// </summary>
        public const string CUSTOM_ASSET_BUNDLE_MANIFEST = "CustomAssetBundleManifest";
        /// <summary>
        /// Like the line above, this is a bare top-level name and is unrelated to the weapon prefab
        /// above it. No constant in this file joins it with a folder.
        /// </summary>
        public const string LOCAL_BUNDLE_INFO_LIST = "LocalBundleInfoList";
        /// <summary>
        /// World 3 dialogs follow the same "Dialog_World_&lt;w&gt;_Level_&lt;n&gt;" stem as World
        /// 1, plus a word suffix. Their world digit is 3, so the prefix trick shown at 474 does not
        /// apply: that constant contains "World_1".
        /// </summary>
        public const string DIALOG_WORLD_3_LEVEL_1 = "Dialog/Data/English/Dialog_World_3_Level_1";
        public const string DIALOG_WORLD_3_LEVEL_10_EXPLOSION = "Dialog/Data/English/Dialog_World_3_Level_10_Explosion";
        public const string DIALOG_WORLD_3_LEVEL_11 = "Dialog/Data/English/Dialog_World_3_Level_11";
        public const string DIALOG_WORLD_3_LEVEL_12 = "Dialog/Data/English/Dialog_World_3_Level_12";
        public const string DIALOG_WORLD_3_LEVEL_13 = "Dialog/Data/English/Dialog_World_3_Level_13";
        public const string DIALOG_WORLD_3_LEVEL_13_TRAPPED = "Dialog/Data/English/Dialog_World_3_Level_13_Trapped";
        public const string DIALOG_WORLD_3_LEVEL_13_TRAPPED2 = "Dialog/Data/English/Dialog_World_3_Level_13_Trapped2";
        public const string DIALOG_WORLD_3_LEVEL_13_TRAPPED3 = "Dialog/Data/English/Dialog_World_3_Level_13_Trapped3";
        public const string DIALOG_WORLD_3_LEVEL_14 = "Dialog/Data/English/Dialog_World_3_Level_14";
        public const string DIALOG_WORLD_3_LEVEL_15 = "Dialog/Data/English/Dialog_World_3_Level_15";
        public const string DIALOG_WORLD_3_LEVEL_15_ENDING = "Dialog/Data/English/Dialog_World_3_Level_15_Ending";
        public const string DIALOG_WORLD_3_LEVEL_16 = "Dialog/Data/English/Dialog_World_3_Level_16";
        public const string DIALOG_WORLD_3_LEVEL_17 = "Dialog/Data/English/Dialog_World_3_Level_17";
        public const string DIALOG_WORLD_3_LEVEL_18 = "Dialog/Data/English/Dialog_World_3_Level_18";
        public const string DIALOG_WORLD_3_LEVEL_18_ENDING = "Dialog/Data/English/Dialog_World_3_Level_18_Ending";
        public const string DIALOG_WORLD_3_LEVEL_19 = "Dialog/Data/English/Dialog_World_3_Level_19";
        /// <summary>
        /// "Dialog_World_3_Level_1_Ali_Trapped" comes after "Level_19" because '_' sorts higher
        /// than '9'. This matches the navigation mesh order and places level 1's suffixed dialogs
        /// between levels 19 and 2.
        /// </summary>
        public const string DIALOG_WORLD_3_LEVEL_1_ALI_TRAPPED = "Dialog/Data/English/Dialog_World_3_Level_1_Ali_Trapped";
        public const string DIALOG_WORLD_3_LEVEL_1_RESCUED = "Dialog/Data/English/Dialog_World_3_Level_1_Rescued";
        public const string DIALOG_WORLD_3_LEVEL_1_LANBETEC_APPEAR = "Dialog/Data/English/Dialog_World_3_Level_1_Lanbetec_Appear";
        public const string DIALOG_WORLD_3_LEVEL_2 = "Dialog/Data/English/Dialog_World_3_Level_2";
        public const string DIALOG_WORLD_3_LEVEL_20 = "Dialog/Data/English/Dialog_World_3_Level_20";
        public const string DIALOG_WORLD_3_LEVEL_21 = "Dialog/Data/English/Dialog_World_3_Level_21";
        public const string DIALOG_WORLD_3_LEVEL_21_LANBETEC = "Dialog/Data/English/Dialog_World_3_Level_21_Lanbetec";
        public const string DIALOG_WORLD_3_LEVEL_21_LANBETEC1 = "Dialog/Data/English/Dialog_World_3_Level_21_Lanbetec1";
        public const string DIALOG_WORLD_3_LEVEL_21_LANBETEC2 = "Dialog/Data/English/Dialog_World_3_Level_21_Lanbetec2";
        public const string DIALOG_WORLD_3_LEVEL_22_ENCOUNTER = "Dialog/Data/English/Dialog_World_3_Level_22_Encounter";
        public const string DIALOG_WORLD_3_LEVEL_22_OPENING = "Dialog/Data/English/Dialog_World_3_Level_22_Opening";
        public const string DIALOG_WORLD_3_LEVEL_22_TREZ_DEFEATED = "Dialog/Data/English/Dialog_World_3_Level_22_Trez_Defeated";
        public const string DIALOG_WORLD_3_LEVEL_22_TREZ_FACEOFF = "Dialog/Data/English/Dialog_World_3_Level_22_Trez_Faceoff";
        public const string DIALOG_WORLD_3_LEVEL_23 = "Dialog/Data/English/Dialog_World_3_Level_23";
        public const string DIALOG_WORLD_3_LEVEL_23_DEATH_RUN = "Dialog/Data/English/Dialog_World_3_Level_23_Death_Run";
        public const string DIALOG_WORLD_3_LEVEL_24_DOS_DEFEATED1 = "Dialog/Data/English/Dialog_World_3_Level_24_Dos_Defeated1";
        public const string DIALOG_WORLD_3_LEVEL_24_DOS_DEFEATED2 = "Dialog/Data/English/Dialog_World_3_Level_24_Dos_Defeated2";
        public const string DIALOG_WORLD_3_LEVEL_24_FINAL_FIGHT = "Dialog/Data/English/Dialog_World_3_Level_24_Final_Fight";
        public const string DIALOG_WORLD_3_LEVEL_25 = "Dialog/Data/English/Dialog_World_3_Level_25";
        public const string DIALOG_WORLD_3_LEVEL_3 = "Dialog/Data/English/Dialog_World_3_Level_3";
        public const string DIALOG_WORLD_3_LEVEL_4 = "Dialog/Data/English/Dialog_World_3_Level_4";
        public const string DIALOG_WORLD_3_LEVEL_5 = "Dialog/Data/English/Dialog_World_3_Level_5";
        public const string DIALOG_WORLD_3_LEVEL_5_NOISE = "Dialog/Data/English/Dialog_World_3_Level_5_Noise";
        public const string DIALOG_WORLD_3_LEVEL_5_LANBETEC = "Dialog/Data/English/Dialog_World_3_Level_5_Lanbetec";
        public const string DIALOG_WORLD_3_LEVEL_5_LANBETEC2 = "Dialog/Data/English/Dialog_World_3_Level_5_Lanbetec2";
        public const string DIALOG_WORLD_3_LEVEL_5_LANBETEC3 = "Dialog/Data/English/Dialog_World_3_Level_5_Lanbetec3";
        public const string DIALOG_WORLD_3_LEVEL_5_LANBETEC4 = "Dialog/Data/English/Dialog_World_3_Level_5_Lanbetec4";
        public const string DIALOG_WORLD_3_LEVEL_5_WINDOW = "Dialog/Data/English/Dialog_World_3_Level_5_Window";
        public const string DIALOG_WORLD_3_LEVEL_6 = "Dialog/Data/English/Dialog_World_3_Level_6";
        public const string DIALOG_WORLD_3_LEVEL_7 = "Dialog/Data/English/Dialog_World_3_Level_7";
        public const string DIALOG_WORLD_3_LEVEL_8 = "Dialog/Data/English/Dialog_World_3_Level_8";
        public const string DIALOG_WORLD_3_LEVEL_8_TRAP = "Dialog/Data/English/Dialog_World_3_Level_8_Trap";
        public const string DIALOG_WORLD_3_LEVEL_8_WIN = "Dialog/Data/English/Dialog_World_3_Level_8_Win";
        /// <summary>
        /// The value has a space before the underscore: "Dialog_World_3_Level_9 _Chasing_Dos". The
        /// name turns that space into a second underscore (_9__CHASING). Removing the space from
        /// the value would change the text every caller receives.
        /// </summary>
        public const string DIALOG_WORLD_3_LEVEL_9__CHASING_DOS = "Dialog/Data/English/Dialog_World_3_Level_9 _Chasing_Dos";
        public const string DIALOG_WORLD_3_LEVEL_9__GET_ON_TRAIN = "Dialog/Data/English/Dialog_World_3_Level_9 _Get_On_Train";
        /// <summary>
        /// This is a Malay-folder value whose name carries no language, just like 522. Its suffix
        /// "_03" is kept with a leading zero, so it is not the same text as "_3".
        /// </summary>
        public const string DIALOG_WORLD_3_LEVEL_5_03 = "Dialog/Data/Malay/Dialog_World_3_Level_5_03";
        /// <summary>
        /// The World 3 intros use the "LevelIntro_World_&lt;w&gt;_Level_&lt;n&gt;" pattern. Their
        /// order (1, 22, 24, 9) is a character sort, so "9" comes after "24".
        /// </summary>
        public const string LEVEL_INTRO_WORLD_3_LEVEL_1 = "GameEvents/LevelIntro_World_3_Level_1";
        public const string LEVEL_INTRO_WORLD_3_LEVEL_22 = "GameEvents/LevelIntro_World_3_Level_22";
        public const string LEVEL_INTRO_WORLD_3_LEVEL_24 = "GameEvents/LevelIntro_World_3_Level_24";
        public const string LEVEL_INTRO_WORLD_3_LEVEL_9 = "GameEvents/LevelIntro_World_3_Level_9";

        // Dialogs
        public const string DIALOG_MISSION_INFERNO_ENDING_PART1 = "Dialog/Data/English/Dialog_MissionInfernoEnding_Part1";
        public const string DIALOG_MISSION_INFERNO_ENDING_PART2 = "Dialog/Data/English/Dialog_MissionInfernoEnding_Part2";
        public const string DIALOG_MISSION_INFERNO_ENDING_PART3 = "Dialog/Data/English/Dialog_MissionInfernoEnding_Part3";
        public const string DIALOG_MISSION_INFERNO_ENDING_PART4 = "Dialog/Data/English/Dialog_MissionInfernoEnding_Part4";
        public const string DIALOG_MISSION_INFERNO_ENDING_PART5 = "Dialog/Data/English/Dialog_MissionInfernoEnding_Part5";
        public const string DIALOG_MISSION_INFERNO_ENDING_PART6 = "Dialog/Data/English/Dialog_MissionInfernoEnding_Part6";
        public const string DIALOG_WORLD_2_LEVEL_1 = "Dialog/Data/English/Dialog_World_2_Level_1";
        public const string DIALOG_WORLD_2_LEVEL_10 = "Dialog/Data/English/Dialog_World_2_Level_10";
        /// <summary>
        /// These suffixes use lower camel case after the level number, as in
        /// "_afterRobotActivated". The constant name uppercases every letter and adds underscores.
        /// "HUDappear" in 1124 becomes HUDAPPEAR because the name's split points come from capital
        /// letters.
        /// </summary>
        public const string DIALOG_WORLD_2_LEVEL_11_AFTER_ROBOT_ACTIVATED = "Dialog/Data/English/Dialog_World_2_Level_11_afterRobotActivated";
        public const string DIALOG_WORLD_2_LEVEL_11_END_LEVEL_CAMERA_SHAKES = "Dialog/Data/English/Dialog_World_2_Level_11_endLevelCameraShakes";
        public const string DIALOG_WORLD_2_LEVEL_13 = "Dialog/Data/English/Dialog_World_2_Level_13";
        public const string DIALOG_WORLD_2_LEVEL_13_AFTER_GADGET = "Dialog/Data/English/Dialog_World_2_Level_13_afterGadget";
        public const string DIALOG_WORLD_2_LEVEL_13_DEFEAT_ROBOT = "Dialog/Data/English/Dialog_World_2_Level_13_defeatRobot";
        public const string DIALOG_WORLD_2_LEVEL_13_ROBOT_APPEARS = "Dialog/Data/English/Dialog_World_2_Level_13_robotAppears";
        public const string DIALOG_WORLD_2_LEVEL_14 = "Dialog/Data/English/Dialog_World_2_Level_14";
        public const string DIALOG_WORLD_2_LEVEL_14_AFTER_HUDAPPEAR = "Dialog/Data/English/Dialog_World_2_Level_14_afterHUDappear";
        public const string DIALOG_WORLD_2_LEVEL_14_AFTER_REVEAL_EXIT = "Dialog/Data/English/Dialog_World_2_Level_14_afterRevealExit";
        public const string DIALOG_WORLD_2_LEVEL_15_AFTER_GADGET = "Dialog/Data/English/Dialog_World_2_Level_15_afterGadget";
        public const string DIALOG_WORLD_2_LEVEL_15_END_MEET_UP = "Dialog/Data/English/Dialog_World_2_Level_15_endMeetUp";
        public const string DIALOG_WORLD_2_LEVEL_16 = "Dialog/Data/English/Dialog_World_2_Level_16";
        public const string DIALOG_WORLD_2_LEVEL_16_MEET_BAKAR = "Dialog/Data/English/Dialog_World_2_Level_16_meetBakar";
        public const string DIALOG_WORLD_2_LEVEL_16_MEET_BUSTER_DROID = "Dialog/Data/English/Dialog_World_2_Level_16_meetBusterDroid";
        public const string DIALOG_WORLD_2_LEVEL_17 = "Dialog/Data/English/Dialog_World_2_Level_17";
        public const string DIALOG_WORLD_2_LEVEL_17_AFTER_GATE_OPEN = "Dialog/Data/English/Dialog_World_2_Level_17_afterGateOpen";
        public const string DIALOG_WORLD_2_LEVEL_18 = "Dialog/Data/English/Dialog_World_2_Level_18";
        public const string DIALOG_WORLD_2_LEVEL_19_END_MEET_PART1 = "Dialog/Data/English/Dialog_World_2_Level_19_endMeet_part1";
        public const string DIALOG_WORLD_2_LEVEL_19_END_MEET_PART2 = "Dialog/Data/English/Dialog_World_2_Level_19_endMeet_part2";
        public const string DIALOG_WORLD_2_LEVEL_1_AFTER_ROBO_GUARD = "Dialog/Data/English/Dialog_World_2_Level_1_AfterRoboGuard";
        public const string DIALOG_WORLD_2_LEVEL_2 = "Dialog/Data/English/Dialog_World_2_Level_2";
        public const string DIALOG_WORLD_2_LEVEL_20 = "Dialog/Data/English/Dialog_World_2_Level_20";
        public const string DIALOG_WORLD_2_LEVEL_20_FOUND_MAIN_ROOM = "Dialog/Data/English/Dialog_World_2_Level_20_foundMainRoom";
        public const string DIALOG_WORLD_2_LEVEL_21 = "Dialog/Data/English/Dialog_World_2_Level_21";
        public const string DIALOG_WORLD_2_LEVEL_21_HALFWAY = "Dialog/Data/English/Dialog_World_2_Level_21_halfway";
        public const string DIALOG_WORLD_2_LEVEL_21_TURNOFF = "Dialog/Data/English/Dialog_World_2_Level_21_turnoff";
        public const string DIALOG_WORLD_2_LEVEL_22 = "Dialog/Data/English/Dialog_World_2_Level_22";
        public const string DIALOG_WORLD_2_LEVEL_22_ENTERLIFT = "Dialog/Data/English/Dialog_World_2_Level_22_enterlift";
        public const string DIALOG_WORLD_2_LEVEL_22_EXITLIFT = "Dialog/Data/English/Dialog_World_2_Level_22_exitlift";
        public const string DIALOG_WORLD_2_LEVEL_22_TURNOFF = "Dialog/Data/English/Dialog_World_2_Level_22_turnoff";
        public const string DIALOG_WORLD_2_LEVEL_23 = "Dialog/Data/English/Dialog_World_2_Level_23";
        public const string DIALOG_WORLD_2_LEVEL_24 = "Dialog/Data/English/Dialog_World_2_Level_24";
        /// <summary>
        /// The level-25 suffixes begin with a digit, "1afterPressButton" to "5allSafe", so they
        /// sort in that numeric order. "trezAppeared" and "trezRunAway" come after them because
        /// lowercase letters sort after digits.
        /// </summary>
        public const string DIALOG_WORLD_2_LEVEL_25_1AFTER_PRESS_BUTTON = "Dialog/Data/English/Dialog_World_2_Level_25_1afterPressButton";
        public const string DIALOG_WORLD_2_LEVEL_25_2TREZ_DEFEATED = "Dialog/Data/English/Dialog_World_2_Level_25_2trezDefeated";
        public const string DIALOG_WORLD_2_LEVEL_25_3TREZ_ACTIVATED_BOMB = "Dialog/Data/English/Dialog_World_2_Level_25_3trezActivatedBomb";
        public const string DIALOG_WORLD_2_LEVEL_25_4TREZ_ESCAPED = "Dialog/Data/English/Dialog_World_2_Level_25_4trezEscaped";
        public const string DIALOG_WORLD_2_LEVEL_25_5ALL_SAFE = "Dialog/Data/English/Dialog_World_2_Level_25_5allSafe";
        public const string DIALOG_WORLD_2_LEVEL_25_TREZ_APPEARED = "Dialog/Data/English/Dialog_World_2_Level_25_trezAppeared";
        public const string DIALOG_WORLD_2_LEVEL_25_TREZ_RUN_AWAY = "Dialog/Data/English/Dialog_World_2_Level_25_trezRunAway";
        public const string DIALOG_WORLD_2_LEVEL_3 = "Dialog/Data/English/Dialog_World_2_Level_3";
        /// <summary>
        /// The value reads "AfteGadget", and the name mirrors it as AFTE_GADGET. Level 5 and 6 use
        /// "afterGadget", lowercase and with an r, so this one value does not share their suffix.
        /// </summary>
        public const string DIALOG_WORLD_2_LEVEL_3_AFTE_GADGET = "Dialog/Data/English/Dialog_World_2_Level_3_AfteGadget";
        public const string DIALOG_WORLD_2_LEVEL_4 = "Dialog/Data/English/Dialog_World_2_Level_4";
        public const string DIALOG_WORLD_2_LEVEL_5_AFTER_GADGET = "Dialog/Data/English/Dialog_World_2_Level_5_afterGadget";
        public const string DIALOG_WORLD_2_LEVEL_6_AFTER_GADGET = "Dialog/Data/English/Dialog_World_2_Level_6_afterGadget";
        public const string DIALOG_WORLD_2_LEVEL_7 = "Dialog/Data/English/Dialog_World_2_Level_7";
        public const string DIALOG_WORLD_2_LEVEL_7_AFTER_MEET_ALI_PART1 = "Dialog/Data/English/Dialog_World_2_Level_7_afterMeetAli_part1";
        public const string DIALOG_WORLD_2_LEVEL_7_AFTER_MEET_ALI_PART2 = "Dialog/Data/English/Dialog_World_2_Level_7_afterMeetAli_part2";
        public const string DIALOG_WORLD_2_LEVEL_8 = "Dialog/Data/English/Dialog_World_2_Level_8";
        public const string DIALOG_WORLD_2_LEVEL_9 = "Dialog/Data/English/Dialog_World_2_Level_9";
        public const string DIALOG_WORLD_2_LEVEL_9_3BUTTON = "Dialog/Data/English/Dialog_World_2_Level_9_3Button";
        public const string DIALOG_WORLD_2_LEVEL_9_AMBUSHED_PART1 = "Dialog/Data/English/Dialog_World_2_Level_9_ambushed_part1";
        public const string DIALOG_WORLD_2_LEVEL_9_AMBUSHED_PART2 = "Dialog/Data/English/Dialog_World_2_Level_9_ambushed_part2";
        /// <summary>
        /// The World 2 intros list levels 1, 14, 17, 20, 23 and 3 in character order. "3" follows
        /// "23" because '3' is higher than '2', the first digit of "23".
        /// </summary>
        public const string LEVEL_INTRO_WORLD_2_LEVEL_1 = "GameEvents/LevelIntro_World_2_Level_1";
        public const string LEVEL_INTRO_WORLD_2_LEVEL_14 = "GameEvents/LevelIntro_World_2_Level_14";
        public const string LEVEL_INTRO_WORLD_2_LEVEL_17 = "GameEvents/LevelIntro_World_2_Level_17";
        public const string LEVEL_INTRO_WORLD_2_LEVEL_20 = "GameEvents/LevelIntro_World_2_Level_20";
        public const string LEVEL_INTRO_WORLD_2_LEVEL_23 = "GameEvents/LevelIntro_World_2_Level_23";
        public const string LEVEL_INTRO_WORLD_2_LEVEL_3 = "GameEvents/LevelIntro_World_2_Level_3";
        public const string DIALOG_MISSION_ELLATEC2018 = "Dialog/Data/English/Dialog_MissionELLATEC2018";
        public const string DIALOG_MISSION_ELLATEC2018_MISSION_COMPLETED = "Dialog/Data/English/Dialog_MissionELLATEC2018_MissionCompleted";
        public const string DIALOG_MISSION_ELLATEC2018_MISSION_FAILED = "Dialog/Data/English/Dialog_MissionELLATEC2018_MissionFailed";
        public const string DIALOG_MISSION_ELLATEC2018_MISSION_STARTED = "Dialog/Data/English/Dialog_MissionELLATEC2018_MissionStarted";
        public const string DIALOG_MISSION_MERDEKA2017 = "Dialog/Data/English/Dialog_MissionMerdeka2017";
        public const string DIALOG_MISSION_MERDEKA_ALI_COMPLAINING = "Dialog/Data/English/Dialog_MissionMerdeka_AliComplaining";
        public const string DIALOG_MISSION_MERDEKA_ALI_DISCOVERED_FAKE_BADGE = "Dialog/Data/English/Dialog_MissionMerdeka_AliDiscoveredFakeBadge";
        public const string DIALOG_MISSION_MERDEKA_ALI_TRAPPED = "Dialog/Data/English/Dialog_MissionMerdeka_AliTrapped";
        public const string DIALOG_MISSION_MERDEKA_ALICIA_DEBUT = "Dialog/Data/English/Dialog_MissionMerdeka_AliciaDebut";
        public const string DIALOG_MISSION_MERDEKA_ALICIA_TRIGGERED_SWITCH = "Dialog/Data/English/Dialog_MissionMerdeka_AliciaTriggeredSwitch";
        public const string DIALOG_MISSION_MERDEKA_ENCOUNTER_ENEMY_BOSS = "Dialog/Data/English/Dialog_MissionMerdeka_EncounterEnemyBoss";
        public const string DIALOG_MISSION_MERDEKA_ENEMIES_APPEAR = "Dialog/Data/English/Dialog_MissionMerdeka_EnemiesAppear";
        public const string DIALOG_MISSION_MERDEKA_ENEMIES_CLEARED = "Dialog/Data/English/Dialog_MissionMerdeka_EnemiesCleared";
        public const string DIALOG_MISSION_MERDEKA_ENEMY_BOSS_DESTROYED = "Dialog/Data/English/Dialog_MissionMerdeka_EnemyBossDestroyed";
        public const string DIALOG_MISSION_MERDEKA_TRAP_NOT_OPEN_AFTER_SWITCH_TRIGGERED = "Dialog/Data/English/Dialog_MissionMerdeka_TrapNotOpenAfterSwitchTriggered";
        public const string LEVEL_INTRO_MISSION_MERDEKA2017 = "GameEvents/LevelIntro_MissionMerdeka2017";

        // Audio
        public const string MUSIC_NEGARAKU = "Audio/Musics/MusicNegaraku";
        /// <summary>
        /// The two cannon sounds differ only by the trailing digit with no separator, "Cannon1" and
        /// "Cannon2". The separate fireworks group at 1224 uses an underscore before the digit
        /// instead.
        /// </summary>
        public const string CANNON1 = "Audio/Sounds/Cannon1";
        public const string CANNON2 = "Audio/Sounds/Cannon2";
        public const string FIREWORKS_EXPLOSION_A = "Audio/Sounds/FireworksExplosion_A";
        public const string TONE1NE = "Audio/Sounds/Tone1Ne";
        public const string TONE2GA = "Audio/Sounds/Tone2Ga";
        public const string TONE3RA = "Audio/Sounds/Tone3Ra";
        public const string TONE4KU = "Audio/Sounds/Tone4Ku";
        public const string TONE_NEGARAKU = "Audio/Sounds/ToneNegaraku";

        // Dialogs
        public const string DIALOG_MISSION_MERDEKA2018_ARTILLERY_ATTACK = "Dialog/Data/English/Dialog_MissionMerdeka2018_ArtilleryAttack";
        public const string DIALOG_MISSION_MERDEKA2018_CEREMONY_STARTED = "Dialog/Data/English/Dialog_MissionMerdeka2018_CeremonyStarted";
        public const string DIALOG_MISSION_MERDEKA2018_CEREMONY_SYSTEM_ACTIVATED = "Dialog/Data/English/Dialog_MissionMerdeka2018_CeremonySystemActivated";
        public const string DIALOG_MISSION_MERDEKA2018_CONTROL_ROOM_INSTRUCTIONS = "Dialog/Data/English/Dialog_MissionMerdeka2018_ControlRoomInstructions";
        public const string DIALOG_MISSION_MERDEKA2018_CRISIS_OVER = "Dialog/Data/English/Dialog_MissionMerdeka2018_CrisisOver";
        public const string DIALOG_MISSION_MERDEKA2018_ENEMY_INTRUSION = "Dialog/Data/English/Dialog_MissionMerdeka2018_EnemyIntrusion";
        public const string DIALOG_MISSION_MERDEKA2018_ENEMY_SIEGE = "Dialog/Data/English/Dialog_MissionMerdeka2018_EnemySiege";
        public const string DIALOG_MISSION_MERDEKA2018_EPILOGUE = "Dialog/Data/English/Dialog_MissionMerdeka2018_Epilogue";
        public const string DIALOG_MISSION_MERDEKA2018_PROLOGUE = "Dialog/Data/English/Dialog_MissionMerdeka2018_Prologue";
        public const string DIALOG_MISSION_MERDEKA2018_LANBETEC_DEBUT = "Dialog/Data/English/Dialog_MissionMerdeka2018_LanbetecDebut";
        public const string DIALOG_MISSION_MERDEKA2018_LANBETEC_REVEALED = "Dialog/Data/English/Dialog_MissionMerdeka2018_LanbetecRevealed";
        public const string DIALOG_MISSION_MERDEKA2018_TREZ_DEFEATED_1 = "Dialog/Data/English/Dialog_MissionMerdeka2018_TrezDefeated_1";
        public const string DIALOG_MISSION_MERDEKA2018_TREZ_DEFEATED_2 = "Dialog/Data/English/Dialog_MissionMerdeka2018_TrezDefeated_2";
        public const string LEVEL_INTRO_MISSION_MERDEKA2018 = "GameEvents/LevelIntro_MissionMerdeka2018";

        // Musics
        public const string RAYA_MUSIC_V01 = "Audio/Musics/Raya_music_v01";

        // Sounds
        public const string FIREWORKS_1 = "Audio/Sounds/Fireworks_1";
        /// <summary>
        /// These four firework sounds mark the number with an underscore, "Fireworks_1". The
        /// "_Shoot_" pair adds a word before the number, so a number alone does not pick a file
        /// without the word too.
        /// </summary>
        public const string FIREWORKS_2 = "Audio/Sounds/Fireworks_2";
        public const string FIREWORKS_SHOOT_1 = "Audio/Sounds/Fireworks_Shoot_1";
        public const string FIREWORKS_SHOOT_2 = "Audio/Sounds/Fireworks_Shoot_2";

        // Dialogs
        public const string DIALOG_HARI_RAYA_LEVEL_ENDING_COMPLETED = "Dialog/Data/English/Dialog_HariRayaLevelEnding_Completed";
        public const string DIALOG_HARI_RAYA_LEVEL_ENDING_INCOMPLETE = "Dialog/Data/English/Dialog_HariRayaLevelEnding_Incomplete";
        public const string DIALOG_HARI_RAYA_LEVEL_HALFWAY = "Dialog/Data/English/Dialog_HariRayaLevelHalfway";
        public const string DIALOG_MISSION_RAYA2017 = "Dialog/Data/English/Dialog_MissionRaya2017";
        public const string LEVEL_INTRO_MISSION_RAYA2017 = "GameEvents/LevelIntro_MissionRaya2017";
        public const string DIALOG_MISSION_RAYA2018 = "Dialog/Data/English/Dialog_MissionRaya2018";
        public const string DIALOG_MISSION_RAYA2018_MISSION_COMPLETED = "Dialog/Data/English/Dialog_MissionRaya2018_MissionCompleted";
        public const string DIALOG_MISSION_RAYA2018_MISSION_FAILED = "Dialog/Data/English/Dialog_MissionRaya2018_MissionFailed";
        public const string DIALOG_MISSION_RAYA2018_ON_THE_WAY = "Dialog/Data/English/Dialog_MissionRaya2018_OnTheWay";
        public const string DIALOG_MISSION_RAYA2018_POWER_ACTIVATED = "Dialog/Data/English/Dialog_MissionRaya2018_PowerActivated";
        public const string DIALOG_MISSION_RAYA2018_RACE_START = "Dialog/Data/English/Dialog_MissionRaya2018_RaceStart";
        public const string DIALOG_MISSION_RAYA2019 = "Dialog/Data/English/Dialog_MissionRaya2019";
        public const string DIALOG_MISSION_RAYA2019_NOSTALGIC = "Dialog/Data/English/Dialog_MissionRaya2019_Nostalgic";
        public const string DIALOG_MISSION_RAYA2019_RAYA = "Dialog/Data/English/Dialog_MissionRaya2019_Raya";
        public const string DIALOG_MISSION_RAYA2019_WAKE1 = "Dialog/Data/English/Dialog_MissionRaya2019_Wake1";
        public const string DIALOG_MISSION_RAYA2019_WAKE2 = "Dialog/Data/English/Dialog_MissionRaya2019_Wake2";
        public const string DIALOG_MISSION_RAYA2019_WAKE3 = "Dialog/Data/English/Dialog_MissionRaya2019_Wake3";

        // Dialogs
        public const string DIALOG_RANK_1_MISSION_1 = "Dialog/Data/English/Dialog_Rank_1_Mission_1";
        public const string DIALOG_RANK_1_MISSION_2 = "Dialog/Data/English/Dialog_Rank_1_Mission_2";
        public const string DIALOG_RANK_1_MISSION_3 = "Dialog/Data/English/Dialog_Rank_1_Mission_3";
        public const string DIALOG_RANK_1_MISSION_4 = "Dialog/Data/English/Dialog_Rank_1_Mission_4";
        public const string LEVEL_INTRO_RANK_1_MISSION_1 = "GameEvents/LevelIntro_Rank_1_Mission_1";
        public const string LEVEL_INTRO_RANK_1_MISSION_2 = "GameEvents/LevelIntro_Rank_1_Mission_2";
        public const string LEVEL_INTRO_RANK_1_MISSION_3 = "GameEvents/LevelIntro_Rank_1_Mission_3";
        public const string LEVEL_INTRO_RANK_1_MISSION_4 = "GameEvents/LevelIntro_Rank_1_Mission_4";
        /// <summary>
        /// This value and the next few carry no folder and name top-level entries. INFO_PLIST at
        /// 1260 is the exception, with the path "en.lproj/InfoPlist", which has a dot inside the
        /// folder name.
        /// </summary>
        public const string FACEBOOK_SETTINGS = "FacebookSettings";
        public const string BILLING_MODE = "BillingMode";
        public const string IAPPRODUCT_CATALOG = "IAPProductCatalog";
        public const string UIFAKE_STORE_CANVAS = "UIFakeStoreCanvas";
        public const string INFO_PLIST = "en.lproj/InfoPlist";
        /// <summary>
        /// Despite the name, the value is the resource name "AssetBundleServerURL", not an address.
        /// This file contains no address; whatever that resource holds is read elsewhere.
        /// </summary>
        public const string ASSET_BUNDLE_SERVER_URL = "AssetBundleServerURL";
        public const string FS_SHADOW_MATERIAL = "FS_ShadowMaterial";
        /// <summary>
        /// SHADOW's value "Shadow" is a prefix of "Shadow-square". An exact-match lookup tells them
        /// apart, but a prefix or starts-with search for "Shadow" matches both.
        /// </summary>
        public const string SHADOW_SQUARE = "Shadow-square";
        public const string SHADOW = "Shadow";

        // UI
        public const string BANNER = "banner";
        /// <summary>
        /// These two shader values are the only ones in "Shaders/". "banner" at 1267 sits under the
        /// UI heading without a folder and is the only fully lowercase bare name in this group.
        /// </summary>
        public const string ALBEDO_SHADER = "Shaders/AlbedoShader";
        public const string NORMAL_MAP_SHADER = "Shaders/NormalMapShader";

        /// <summary>
        /// ANCHOR and SPLINE_RENDERER are bare names with no folder, placed here with no heading.
        /// Their values match their names letter for letter apart from case and the underscore.
        /// </summary>
        public const string ANCHOR = "Anchor";
        public const string SPLINE_RENDERER = "SplineRenderer";

        // Dialogs
        public const string DIALOG_ASSIGNMENT = "Dialog/Data/English/Dialog_Assignment";
        public const string DIALOG_ASSIGNMENT_EVENT_COMPONENT = "Dialog/Data/English/Dialog_Assignment_EventComponent";
        public const string DIALOG_ASSIGNMENT_EVENT_DIALOG1 = "Dialog/Data/English/Dialog_Assignment_EventDialog1";
        public const string DIALOG_ASSIGNMENT_EVENT_DIALOG2 = "Dialog/Data/English/Dialog_Assignment_EventDialog2";
        public const string DIALOG_ASSIGNMENT_EVENT_UNITY_EVENT = "Dialog/Data/English/Dialog_Assignment_EventUnityEvent";
        /// <summary>
        /// "Dialog_EndGame" and the three "Dialog_FirstEncounter_&lt;n&gt;" values use the same
        /// English folder as the other dialogs. The numbered ones differ only by the digit after
        /// the underscore.
        /// </summary>
        public const string DIALOG_END_GAME = "Dialog/Data/English/Dialog_EndGame";
        public const string DIALOG_FIRST_ENCOUNTER_1 = "Dialog/Data/English/Dialog_FirstEncounter_1";
        public const string DIALOG_FIRST_ENCOUNTER_2 = "Dialog/Data/English/Dialog_FirstEncounter_2";
        public const string DIALOG_FIRST_ENCOUNTER_3 = "Dialog/Data/English/Dialog_FirstEncounter_3";
        public const string DIALOG_THANOS_DEATH = "Dialog/Data/English/Dialog_ThanosDeath";
        public const string DIALOG_ASDASD = "Dialog/Data/English/Dialog_asdasd";
    }
}
