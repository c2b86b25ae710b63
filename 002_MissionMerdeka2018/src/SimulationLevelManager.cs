/// <summary>
/// Holds the level's badge totals. Setting the collected count also pushes it to the MATA badge
/// panel, which shows it against totalMATABadgeCount.
/// </summary>
public class SimulationLevelManager : Singleton<SimulationLevelManager> {

    private int _collectedMATABadgeCount;

    public int totalMATABadgeCount { get; set; }

    public int collectedMATABadgeCount
    {
        get {
            return _collectedMATABadgeCount;
        }
        set {
            _collectedMATABadgeCount = value;
            Singleton<MATABadgePanelController>.instance.MATABadgeCount = _collectedMATABadgeCount;
        }
    }

}
