/*
 * A serializable saved result for one ranked mission, keyed by id. The constructor leaves timeUsed
 * at 0.
 */
using System;

[Serializable]
public class RankedMissionRecord
{
    public string id;
    public bool isCompleted;
    public int rank;
    public int level;
    public int score;
    public float timeUsed;

    public RankedMissionRecord() { }

    public RankedMissionRecord(string id, int rank, int level, bool isCompleted, int score)
    {
        this.id = id;
        this.rank = rank;
        this.level = level;
        this.isCompleted = isCompleted;
        this.score = score;
    }

    public RankedMissionRecord Clone()
    {
        // MemberwiseClone makes a shallow copy, and since every field is a value type or a string,
        // the clone shares no mutable state.
        return this.MemberwiseClone() as RankedMissionRecord;
    }
}
