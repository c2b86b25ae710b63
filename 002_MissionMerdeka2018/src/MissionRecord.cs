using System.Xml.Serialization;

/// <summary>
/// A data structure for recording the dynamic progress of a mission.
/// </summary>
[System.Serializable]
public class MissionRecord
{
    /// <summary>
    /// Must match a MissionInfo id, or no mission object is created for this record.
    /// </summary>
    public string id; // Identifier of mission type, for loading mission data.
    public float progress = 0f;
    public bool isCompleted = false;

    public MissionRecord()
    {
    }

    public MissionRecord(string id)
    {
        this.id = id;
    }
}
