/*
 * Defines every scene name as a string constant and gathers the names into two ordered arrays,
 * AllScenes and AllEnabledScenes. The constants are handed to scene loading as names, for example
 * LEVEL_SELECTION by GameManager.Quit, so each value has to equal a scene's name exactly,
 * including case. AllScenes lists 147 names in a fixed order that ProceedToNextLevel indexes into.
 * AllEnabledScenes keeps the same front scenes and the challenge missions but leaves out all 100
 * world level scenes.
 */
namespace ProjectConstants
{
    /// <summary>
    /// Holds only constants and two static readonly arrays, so it has no instances; const values
    /// are compiled into each place that uses them, while the arrays are built once when the class
    /// is first used.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Index 0 of both arrays; the front scenes, from here through MISSION_ELLATEC2018, take
        /// indices 0 to 16 in the same order in AllScenes and in AllEnabledScenes.
        /// </summary>
        public const string PRELOADING = "Preloading";
        public const string SPLASH = "Splash";
        public const string LANGUAGE_SELECTION = "LanguageSelection";
        public const string TITLE = "Title";
        public const string CLOUD_SYNC = "CloudSync";
        /// <summary>
        /// Destination of GameManager.Quit, reached through ProceedToScene, so the advertisement
        /// scene may come first when ads are due.
        /// </summary>
        public const string LEVEL_SELECTION = "LevelSelection";
        public const string STORE = "Store";
        public const string GAME_UPDATE = "GameUpdate";
        public const string ACHIEVEMENTS = "Achievements";
        public const string RANKING = "Ranking";
        public const string OPENING_MOVIE = "OpeningMovie";
        /// <summary>
        /// ProceedToScene does not pass this name itself; it calls
        /// AdvertisementSceneController.GoToAdvertisementScene with the final destination's name
        /// instead.
        /// </summary>
        public const string ADVERTISEMENT = "Advertisement";
        /// <summary>
        /// Index 12 in both arrays, right after the advertisement scene at 11.
        /// </summary>
        public const string ARENA = "Arena";
        /// <summary>
        /// The four event mission scenes take indices 13 to 16 in both arrays, closing the shared
        /// front block.
        /// </summary>
        public const string MISSION_RAYA2017 = "MissionRaya2017";
        public const string MISSION_RAYA2018 = "MissionRaya2018";
        public const string MISSION_RAYA2019 = "MissionRaya2019";
        public const string MISSION_ELLATEC2018 = "MissionELLATEC2018";

        // Main variant
        public const string WORLD_1_LEVEL_1 = "World_1_Level_1";
        /// <summary>
        /// World 1 holds 50 levels; World_1_Level_1, just above, is index 17 of AllScenes, so World
        /// 1 level n sits at index 16 + n, for example level 2 at 18.
        /// </summary>
        public const string WORLD_1_LEVEL_2 = "World_1_Level_2";
        public const string WORLD_1_LEVEL_3 = "World_1_Level_3";
        public const string WORLD_1_LEVEL_4 = "World_1_Level_4";
        public const string WORLD_1_LEVEL_5 = "World_1_Level_5";
        public const string WORLD_1_LEVEL_6 = "World_1_Level_6";
        public const string WORLD_1_LEVEL_7 = "World_1_Level_7";
        public const string WORLD_1_LEVEL_8 = "World_1_Level_8";
        public const string WORLD_1_LEVEL_9 = "World_1_Level_9";
        public const string WORLD_1_LEVEL_10 = "World_1_Level_10";
        public const string WORLD_1_LEVEL_11 = "World_1_Level_11";
        public const string WORLD_1_LEVEL_12 = "World_1_Level_12";
        public const string WORLD_1_LEVEL_13 = "World_1_Level_13";
        public const string WORLD_1_LEVEL_14 = "World_1_Level_14";
        public const string WORLD_1_LEVEL_15 = "World_1_Level_15";
        public const string WORLD_1_LEVEL_16 = "World_1_Level_16";
        public const string WORLD_1_LEVEL_17 = "World_1_Level_17";
        public const string WORLD_1_LEVEL_18 = "World_1_Level_18";
        public const string WORLD_1_LEVEL_19 = "World_1_Level_19";
        public const string WORLD_1_LEVEL_20 = "World_1_Level_20";
        public const string WORLD_1_LEVEL_21 = "World_1_Level_21";
        public const string WORLD_1_LEVEL_22 = "World_1_Level_22";
        public const string WORLD_1_LEVEL_23 = "World_1_Level_23";
        public const string WORLD_1_LEVEL_24 = "World_1_Level_24";
        public const string WORLD_1_LEVEL_25 = "World_1_Level_25";
        /// <summary>
        /// For example, World 1 level 26 here resolves to AllScenes index 16 + 26 = 42.
        /// </summary>
        public const string WORLD_1_LEVEL_26 = "World_1_Level_26";
        public const string WORLD_1_LEVEL_27 = "World_1_Level_27";
        public const string WORLD_1_LEVEL_28 = "World_1_Level_28";
        public const string WORLD_1_LEVEL_29 = "World_1_Level_29";
        public const string WORLD_1_LEVEL_30 = "World_1_Level_30";
        public const string WORLD_1_LEVEL_31 = "World_1_Level_31";
        public const string WORLD_1_LEVEL_32 = "World_1_Level_32";
        public const string WORLD_1_LEVEL_33 = "World_1_Level_33";
        public const string WORLD_1_LEVEL_34 = "World_1_Level_34";
        public const string WORLD_1_LEVEL_35 = "World_1_Level_35";
        public const string WORLD_1_LEVEL_36 = "World_1_Level_36";
        public const string WORLD_1_LEVEL_37 = "World_1_Level_37";
        public const string WORLD_1_LEVEL_38 = "World_1_Level_38";
        public const string WORLD_1_LEVEL_39 = "World_1_Level_39";
        public const string WORLD_1_LEVEL_40 = "World_1_Level_40";
        public const string WORLD_1_LEVEL_41 = "World_1_Level_41";
        public const string WORLD_1_LEVEL_42 = "World_1_Level_42";
        public const string WORLD_1_LEVEL_43 = "World_1_Level_43";
        public const string WORLD_1_LEVEL_44 = "World_1_Level_44";
        public const string WORLD_1_LEVEL_45 = "World_1_Level_45";
        public const string WORLD_1_LEVEL_46 = "World_1_Level_46";
        public const string WORLD_1_LEVEL_47 = "World_1_Level_47";
        public const string WORLD_1_LEVEL_48 = "World_1_Level_48";
        public const string WORLD_1_LEVEL_49 = "World_1_Level_49";
        /// <summary>
        /// The last World 1 entry, at AllScenes index 66; World 2 follows directly after it.
        /// </summary>
        public const string WORLD_1_LEVEL_50 = "World_1_Level_50";

        /// <summary>
        /// World 2 has 25 levels at AllScenes indices 67 to 91, so World 2 level n is index 66 + n,
        /// for example level 1 at 67.
        /// </summary>
        public const string WORLD_2_LEVEL_1 = "World_2_Level_1";
        public const string WORLD_2_LEVEL_2 = "World_2_Level_2";
        public const string WORLD_2_LEVEL_3 = "World_2_Level_3";
        public const string WORLD_2_LEVEL_4 = "World_2_Level_4";
        public const string WORLD_2_LEVEL_5 = "World_2_Level_5";
        public const string WORLD_2_LEVEL_6 = "World_2_Level_6";
        public const string WORLD_2_LEVEL_7 = "World_2_Level_7";
        public const string WORLD_2_LEVEL_8 = "World_2_Level_8";
        public const string WORLD_2_LEVEL_9 = "World_2_Level_9";
        public const string WORLD_2_LEVEL_10 = "World_2_Level_10";
        public const string WORLD_2_LEVEL_11 = "World_2_Level_11";
        public const string WORLD_2_LEVEL_12 = "World_2_Level_12";
        public const string WORLD_2_LEVEL_13 = "World_2_Level_13";
        public const string WORLD_2_LEVEL_14 = "World_2_Level_14";
        public const string WORLD_2_LEVEL_15 = "World_2_Level_15";
        public const string WORLD_2_LEVEL_16 = "World_2_Level_16";
        public const string WORLD_2_LEVEL_17 = "World_2_Level_17";
        public const string WORLD_2_LEVEL_18 = "World_2_Level_18";
        public const string WORLD_2_LEVEL_19 = "World_2_Level_19";
        public const string WORLD_2_LEVEL_20 = "World_2_Level_20";
        public const string WORLD_2_LEVEL_21 = "World_2_Level_21";
        public const string WORLD_2_LEVEL_22 = "World_2_Level_22";
        public const string WORLD_2_LEVEL_23 = "World_2_Level_23";
        public const string WORLD_2_LEVEL_24 = "World_2_Level_24";
        /// <summary>
        /// The last World 2 entry, at AllScenes index 91.
        /// </summary>
        public const string WORLD_2_LEVEL_25 = "World_2_Level_25";

        /// <summary>
        /// World 3 has 25 levels at AllScenes indices 92 to 116, so level n is index 91 + n; none
        /// of the 100 world level scenes appears in AllEnabledScenes.
        /// </summary>
        public const string WORLD_3_LEVEL_1 = "World_3_Level_1";
        public const string WORLD_3_LEVEL_2 = "World_3_Level_2";
        public const string WORLD_3_LEVEL_3 = "World_3_Level_3";
        public const string WORLD_3_LEVEL_4 = "World_3_Level_4";
        public const string WORLD_3_LEVEL_5 = "World_3_Level_5";
        public const string WORLD_3_LEVEL_6 = "World_3_Level_6";
        public const string WORLD_3_LEVEL_7 = "World_3_Level_7";
        public const string WORLD_3_LEVEL_8 = "World_3_Level_8";
        public const string WORLD_3_LEVEL_9 = "World_3_Level_9";
        public const string WORLD_3_LEVEL_10 = "World_3_Level_10";
        public const string WORLD_3_LEVEL_11 = "World_3_Level_11";
        public const string WORLD_3_LEVEL_12 = "World_3_Level_12";
        public const string WORLD_3_LEVEL_13 = "World_3_Level_13";
        public const string WORLD_3_LEVEL_14 = "World_3_Level_14";
        public const string WORLD_3_LEVEL_15 = "World_3_Level_15";
        public const string WORLD_3_LEVEL_16 = "World_3_Level_16";
        public const string WORLD_3_LEVEL_17 = "World_3_Level_17";
        public const string WORLD_3_LEVEL_18 = "World_3_Level_18";
        public const string WORLD_3_LEVEL_19 = "World_3_Level_19";
        public const string WORLD_3_LEVEL_20 = "World_3_Level_20";
        public const string WORLD_3_LEVEL_21 = "World_3_Level_21";
        public const string WORLD_3_LEVEL_22 = "World_3_Level_22";
        public const string WORLD_3_LEVEL_23 = "World_3_Level_23";
        public const string WORLD_3_LEVEL_24 = "World_3_Level_24";
        /// <summary>
        /// The last World 3 entry, at AllScenes index 116, after which the challenge missions
        /// begin.
        /// </summary>
        public const string WORLD_3_LEVEL_25 = "World_3_Level_25";

        // Challenge
        public const string RANK_1_MISSION_1 = "Rank_1_Mission_1";
        /// <summary>
        /// The challenge missions follow the worlds: Rank_1_Mission_1, just above, is index 117 of
        /// AllScenes, so Rank 1 mission m is index 116 + m; in AllEnabledScenes the same scene is
        /// index 17, so an index taken from one array names a different scene in the other.
        /// </summary>
        public const string RANK_1_MISSION_2 = "Rank_1_Mission_2";
        public const string RANK_1_MISSION_3 = "Rank_1_Mission_3";
        public const string RANK_1_MISSION_4 = "Rank_1_Mission_4";
        public const string RANK_1_MISSION_5 = "Rank_1_Mission_5";
        public const string RANK_1_MISSION_6 = "Rank_1_Mission_6";
        public const string RANK_1_MISSION_7 = "Rank_1_Mission_7";
        public const string RANK_1_MISSION_8 = "Rank_1_Mission_8";
        public const string RANK_1_MISSION_9 = "Rank_1_Mission_9";
        public const string RANK_1_MISSION_10 = "Rank_1_Mission_10";
                                        
        /// <summary>
        /// Rank 2 missions are AllScenes indices 127 to 136 and AllEnabledScenes indices 27 to 36.
        /// </summary>
        public const string RANK_2_MISSION_1 = "Rank_2_Mission_1";
        public const string RANK_2_MISSION_2 = "Rank_2_Mission_2";
        public const string RANK_2_MISSION_3 = "Rank_2_Mission_3";
        public const string RANK_2_MISSION_4 = "Rank_2_Mission_4";
        public const string RANK_2_MISSION_5 = "Rank_2_Mission_5";
        public const string RANK_2_MISSION_6 = "Rank_2_Mission_6";
        public const string RANK_2_MISSION_7 = "Rank_2_Mission_7";
        public const string RANK_2_MISSION_8 = "Rank_2_Mission_8";
        public const string RANK_2_MISSION_9 = "Rank_2_Mission_9";
        public const string RANK_2_MISSION_10 = "Rank_2_Mission_10";
                                        
        /// <summary>
        /// Rank 3 missions are AllScenes indices 137 to 146 and AllEnabledScenes indices 37 to 46.
        /// </summary>
        public const string RANK_3_MISSION_1 = "Rank_3_Mission_1";
        public const string RANK_3_MISSION_2 = "Rank_3_Mission_2";
        public const string RANK_3_MISSION_3 = "Rank_3_Mission_3";
        public const string RANK_3_MISSION_4 = "Rank_3_Mission_4";
        public const string RANK_3_MISSION_5 = "Rank_3_Mission_5";
        public const string RANK_3_MISSION_6 = "Rank_3_Mission_6";
        public const string RANK_3_MISSION_7 = "Rank_3_Mission_7";
        public const string RANK_3_MISSION_8 = "Rank_3_Mission_8";
        public const string RANK_3_MISSION_9 = "Rank_3_Mission_9";
        /// <summary>
        /// The last entry in both arrays: index 146 of AllScenes and index 46 of AllEnabledScenes.
        /// </summary>
        public const string RANK_3_MISSION_10 = "Rank_3_Mission_10";



        /// <summary>
        /// Ordered list of all 147 names, where the order is part of the contract:
        /// ProceedToNextLevel reads AllScenes[GetLevelSceneIndex(nextLevel)], so inserting or
        /// moving an entry shifts the scene that every later index resolves to. A new level
        /// constant must also be placed here at the right position, or no index can reach it.
        /// </summary>
        public static readonly string[] AllScenes = new string[]
        {
            PRELOADING,
            SPLASH,
            LANGUAGE_SELECTION,
            TITLE,
            CLOUD_SYNC,
            LEVEL_SELECTION,
            STORE,
            GAME_UPDATE,
            ACHIEVEMENTS,
            RANKING,

            OPENING_MOVIE,
            ADVERTISEMENT,
            
            ARENA,

            MISSION_RAYA2017,
            MISSION_RAYA2018,
            MISSION_RAYA2019,
            MISSION_ELLATEC2018,

            WORLD_1_LEVEL_1,
            WORLD_1_LEVEL_2,
            WORLD_1_LEVEL_3,
            WORLD_1_LEVEL_4,
            WORLD_1_LEVEL_5,
            WORLD_1_LEVEL_6,
            WORLD_1_LEVEL_7,
            WORLD_1_LEVEL_8,
            WORLD_1_LEVEL_9,
            WORLD_1_LEVEL_10,
            WORLD_1_LEVEL_11,
            WORLD_1_LEVEL_12,
            WORLD_1_LEVEL_13,
            WORLD_1_LEVEL_14,
            WORLD_1_LEVEL_15,
            WORLD_1_LEVEL_16,
            WORLD_1_LEVEL_17,
            WORLD_1_LEVEL_18,
            WORLD_1_LEVEL_19,
            WORLD_1_LEVEL_20,
            WORLD_1_LEVEL_21,
            WORLD_1_LEVEL_22,
            WORLD_1_LEVEL_23,
            WORLD_1_LEVEL_24,
            WORLD_1_LEVEL_25,
            WORLD_1_LEVEL_26,
            WORLD_1_LEVEL_27,
            WORLD_1_LEVEL_28,
            WORLD_1_LEVEL_29,
            WORLD_1_LEVEL_30,
            WORLD_1_LEVEL_31,
            WORLD_1_LEVEL_32,
            WORLD_1_LEVEL_33,
            WORLD_1_LEVEL_34,
            WORLD_1_LEVEL_35,
            WORLD_1_LEVEL_36,
            WORLD_1_LEVEL_37,
            WORLD_1_LEVEL_38,
            WORLD_1_LEVEL_39,
            WORLD_1_LEVEL_40,
            WORLD_1_LEVEL_41,
            WORLD_1_LEVEL_42,
            WORLD_1_LEVEL_43,
            WORLD_1_LEVEL_44,
            WORLD_1_LEVEL_45,
            WORLD_1_LEVEL_46,
            WORLD_1_LEVEL_47,
            WORLD_1_LEVEL_48,
            WORLD_1_LEVEL_49,
            WORLD_1_LEVEL_50,

            WORLD_2_LEVEL_1,
            WORLD_2_LEVEL_2,
            WORLD_2_LEVEL_3,
            WORLD_2_LEVEL_4,
            WORLD_2_LEVEL_5,
            WORLD_2_LEVEL_6,
            WORLD_2_LEVEL_7,
            WORLD_2_LEVEL_8,
            WORLD_2_LEVEL_9,
            WORLD_2_LEVEL_10,
            WORLD_2_LEVEL_11,
            WORLD_2_LEVEL_12,
            WORLD_2_LEVEL_13,
            WORLD_2_LEVEL_14,
            WORLD_2_LEVEL_15,
            WORLD_2_LEVEL_16,
            WORLD_2_LEVEL_17,
            WORLD_2_LEVEL_18,
            WORLD_2_LEVEL_19,
            WORLD_2_LEVEL_20,
            WORLD_2_LEVEL_21,
            WORLD_2_LEVEL_22,
            WORLD_2_LEVEL_23,
            WORLD_2_LEVEL_24,
            WORLD_2_LEVEL_25,

            WORLD_3_LEVEL_1,
            WORLD_3_LEVEL_2,
            WORLD_3_LEVEL_3,
            WORLD_3_LEVEL_4,
            WORLD_3_LEVEL_5,
            WORLD_3_LEVEL_6,
            WORLD_3_LEVEL_7,
            WORLD_3_LEVEL_8,
            WORLD_3_LEVEL_9,
            WORLD_3_LEVEL_10,
            WORLD_3_LEVEL_11,
            WORLD_3_LEVEL_12,
            WORLD_3_LEVEL_13,
            WORLD_3_LEVEL_14,
            WORLD_3_LEVEL_15,
            WORLD_3_LEVEL_16,
            WORLD_3_LEVEL_17,
            WORLD_3_LEVEL_18,
            WORLD_3_LEVEL_19,
            WORLD_3_LEVEL_20,
            WORLD_3_LEVEL_21,
            WORLD_3_LEVEL_22,
            WORLD_3_LEVEL_23,
            WORLD_3_LEVEL_24,
            WORLD_3_LEVEL_25,

            RANK_1_MISSION_1,
            RANK_1_MISSION_2,
            RANK_1_MISSION_3,
            RANK_1_MISSION_4,
            RANK_1_MISSION_5,
            RANK_1_MISSION_6,
            RANK_1_MISSION_7,
            RANK_1_MISSION_8,
            RANK_1_MISSION_9,
            RANK_1_MISSION_10,

            RANK_2_MISSION_1,
            RANK_2_MISSION_2,
            RANK_2_MISSION_3,
            RANK_2_MISSION_4,
            RANK_2_MISSION_5,
            RANK_2_MISSION_6,
            RANK_2_MISSION_7,
            RANK_2_MISSION_8,
            RANK_2_MISSION_9,
            RANK_2_MISSION_10,

            RANK_3_MISSION_1,
            RANK_3_MISSION_2,
            RANK_3_MISSION_3,
            RANK_3_MISSION_4,
            RANK_3_MISSION_5,
            RANK_3_MISSION_6,
            RANK_3_MISSION_7,
            RANK_3_MISSION_8,
            RANK_3_MISSION_9,
            RANK_3_MISSION_10
        };

        /// <summary>
        /// Subset of 47 names: the 17 front scenes in the same order as in AllScenes, then the 30
        /// Rank missions, with no world levels. Because the world levels are absent, positions here
        /// match AllScenes only for indices 0 to 16.
        /// </summary>
        public static readonly string[] AllEnabledScenes = new string[]
        {
            PRELOADING,
            SPLASH,
            LANGUAGE_SELECTION,
            TITLE,
            CLOUD_SYNC,
            LEVEL_SELECTION,
            STORE,
            GAME_UPDATE,
            ACHIEVEMENTS,
            RANKING,

            OPENING_MOVIE,
            ADVERTISEMENT,
            
            ARENA,

            MISSION_RAYA2017,
            MISSION_RAYA2018,
            MISSION_RAYA2019,
            MISSION_ELLATEC2018,

            RANK_1_MISSION_1,
            RANK_1_MISSION_2,
            RANK_1_MISSION_3,
            RANK_1_MISSION_4,
            RANK_1_MISSION_5,
            RANK_1_MISSION_6,
            RANK_1_MISSION_7,
            RANK_1_MISSION_8,
            RANK_1_MISSION_9,
            RANK_1_MISSION_10,

            RANK_2_MISSION_1,
            RANK_2_MISSION_2,
            RANK_2_MISSION_3,
            RANK_2_MISSION_4,
            RANK_2_MISSION_5,
            RANK_2_MISSION_6,
            RANK_2_MISSION_7,
            RANK_2_MISSION_8,
            RANK_2_MISSION_9,
            RANK_2_MISSION_10,

            RANK_3_MISSION_1,
            RANK_3_MISSION_2,
            RANK_3_MISSION_3,
            RANK_3_MISSION_4,
            RANK_3_MISSION_5,
            RANK_3_MISSION_6,
            RANK_3_MISSION_7,
            RANK_3_MISSION_8,
            RANK_3_MISSION_9,
            RANK_3_MISSION_10
        };
    }
}
