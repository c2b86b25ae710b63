/*
 * Loads enemy records once, from an XML file in Resources, when the static class is first used,
 * and offers lookup by id plus icon loading. The list keeps the file order. The dictionary maps
 * each id to its record, and on duplicate ids the last record wins. If loading fails, an error is
 * logged, GetAllEnemyInfo returns null and the lookup is never built.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class EnemyInfo {
    public EnemyId id;

    public string name;
}

public static class EnemyInfoManager {
    private const string EnemyDataFileInResources = "Data/EnemyData";

    private const string EnemyIconDirectoryInResources = "Enemy/Icons";

    private static List<EnemyInfo> enemyInfoList;

    private static Dictionary<EnemyId, EnemyInfo> enemyInfoLookup;

    static EnemyInfoManager() {
        Initialize();
    }

    private static void Initialize() {
        enemyInfoList = DataSerializer.DeserializeXmlInResources<List<EnemyInfo>>(EnemyDataFileInResources);
        if (enemyInfoList == null) {
            Debug.LogError("Failed to load enemy data in Resources/" + EnemyDataFileInResources);
            return;
        }

        enemyInfoLookup = new Dictionary<EnemyId, EnemyInfo>();
        foreach (var enemyInfo in enemyInfoList) {
            enemyInfoLookup[enemyInfo.id] = enemyInfo;
        }
    }

    public static List<EnemyInfo> GetAllEnemyInfo() {
        return enemyInfoList;
    }

    public static EnemyInfo GetEnemyInfo(EnemyId enemyId) {
        EnemyInfo enemyInfo = null;
        // An id with no record leaves enemyInfo null, so null is returned.
        enemyInfoLookup.TryGetValue(enemyId, out enemyInfo);
        return enemyInfo;
    }

    public static Sprite LoadEnemyIcon(EnemyId enemyId) {
        // The path is the icon directory plus the enum name, so an id named Tank loads
        // Enemy/Icons/Tank; Resources.Load returns null when no sprite exists there.
        var path = string.Format("{0}/{1}", EnemyIconDirectoryInResources, enemyId.ToString());
        return Resources.Load<Sprite>(path);
    }
}
