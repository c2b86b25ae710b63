/*
 * The outcome of a ranked mission run; CalculateLevelResult fills only score and isCompleted.
 */
using System;
using UnityEngine;

[Serializable]
public class RankedMissionResult
{
    public RankedMissionType missionType;
    public int rank;
    public int level;
    public int score;
    public float timeUsed;
    public bool isCompleted;
}
