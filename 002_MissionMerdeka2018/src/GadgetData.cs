/*
 * Loads gadget records once, from an XML file in Resources, when the static class is first used.
 * It serves them by id and by owning character, and loads their icons and prefabs. The list keeps
 * the file order, while the dictionary keeps the last record for a duplicate id. On load failure
 * an error is logged, the list stays null and the lookup is not built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class GadgetInfo {
    public GadgetId id;

    public string name;

    public CharacterId characterId;

    /// <summary>
    /// Upgrade data for the gadget, deserialized with the rest of the record.
    /// </summary>
    public UpgradeInfo upgradeInfo;
}

public static class GadgetInfoManager {
    private const string GadgetDataFileInResources = "Data/GadgetData";

    private const string GadgetIconDirectoryInResources = "Gadgets/Icons";

    private const string GadgetPrefabDirectoryInResources = "Gadgets/Prefabs";

    private static List<GadgetInfo> gadgetInfoList;

    private static Dictionary<GadgetId, GadgetInfo> gadgetInfoLookup;

    static GadgetInfoManager() {
        Initialize();
    }

    private static void Initialize() {
        gadgetInfoList = DataSerializer.DeserializeXmlInResources<List<GadgetInfo>>(GadgetDataFileInResources);
        if (gadgetInfoList == null) {
            Debug.LogError("Failed to load gadget data in Resources/" + GadgetDataFileInResources);
            return;
        }

        gadgetInfoLookup = new Dictionary<GadgetId, GadgetInfo>();
        foreach (var gadgetInfo in gadgetInfoList) {
            gadgetInfoLookup[gadgetInfo.id] = gadgetInfo;
        }
    }

    public static List<GadgetInfo> GetAllGadgetInfo() {
        return gadgetInfoList;
    }

    public static GadgetInfo GetGadgetInfo(GadgetId gadgetId) {
        GadgetInfo gadgetInfo = null;
        // Missing ids give null rather than throwing.
        gadgetInfoLookup.TryGetValue(gadgetId, out gadgetInfo);
        return gadgetInfo;
    }

    public static List<GadgetInfo> GetPlayerGadgetInfo(CharacterId characterId) {
        // Returns null when loading failed; otherwise it returns a new list in file order holding
        // only the gadgets whose characterId matches, which may be empty.
        if (gadgetInfoList == null) {
            return null;
        }

        return gadgetInfoList.Where(i => i.characterId == characterId).ToList();
    }

    public static Sprite LoadGadgetIcon(GadgetId gadgetId) {
        // The icon path is the icon directory plus the enum name of the id; a missing sprite
        // yields null.
        var path = string.Format("{0}/{1}", GadgetIconDirectoryInResources, gadgetId.ToString());
        return Resources.Load<Sprite>(path);
    }

    public static GameObject LoadGadgetPrefab(GadgetId gadgetId) {
        // Same naming scheme under the prefab directory; the result is the prefab asset itself,
        // which callers must instantiate.
        var path = string.Format("{0}/{1}", GadgetPrefabDirectoryInResources, gadgetId.ToString());
        return Resources.Load<GameObject>(path);
    }
}
