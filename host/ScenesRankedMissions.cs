using UnityEngine;

/// <summary>The content of a ranked mission scene, built for the goal of its mission data.</summary>
public static partial class Scenes
{
    /// <summary>
    /// A level's content (two soldiers, 20 cron and the goal), with as many soldiers as a Demolition mission has to
    /// destroy and cron blocks (10 each) for as much cron as a Cron Rush has to collect; and the party: a spawner for each
    /// playable character of the mission (the first is the scene's own), a stats panel slot for each, and in the first rank a
    /// portal for each gadget of the character who joins Ali.
    /// </summary>
    static void BuildRankedMissionContent()
    {
        BuildLevelContent();
        RankedMissionInfo mission = RankedMissionInfoManager.GetMissionInfo();
        if (mission == null) return;
        int soldiers = mission.missionType == RankedMissionType.EnemyCount ? mission.clearRequirement : 2;
        for (int i = 2; i < soldiers; i++)
            BuildCodeSoldier("CodeSoldier" + (i + 1), new Vector3(-12f + (i % 5) * 6f, 0f, 6f + (i / 5) * 6f));
        int blocks = mission.missionType == RankedMissionType.CronCount ? (mission.clearRequirement + 9) / 10 : 2;
        for (int i = 2; i < blocks; i++)
            BuildCronBlock("CronBlock" + (i + 1), new Vector3(-6f + (i % 4) * 4f, 1f, 2f + (i / 4) * 3f), 10);

        var panel = Object.FindObjectOfType<PlayerPanelController>();
        var slots = new System.Collections.Generic.List<Transform>(panel.playerStatsPanelPositioner);
        GameObject.Find("PlayerSpawner").GetComponent<PlayerSpawner>().characterId = mission.playableCharacter[0];
        for (int i = 1; i < mission.playableCharacter.Count; i++)
        {
            CharacterId id = mission.playableCharacter[i];
            ModeSpawner(id, null, new Vector3(-3f * i, 0.1f, 0f), i);
            if (slots.Count <= i) slots.Add(Add<RectTransform>("Slot" + (i + 1), panel.transform));
            // The newcomers of the first rank find their gadgets' portals there (Bakar's and Comot's come with a story level's intro).
            if (RankedMissionInfoManager.GetCurrentLevel() > 10) continue;
            var gadgets = GadgetInfoManager.GetPlayerGadgetInfo(id);
            for (int g = 0; g < gadgets.Count; g++) BuildGadgetPortal(gadgets[g].id, new Vector3(-3f * i - 2f * g, 0f, 3f));
        }
        panel.playerStatsPanelPositioner = slots.ToArray();
    }
}
