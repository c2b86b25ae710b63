/*
 * Data record pairing a level number with a benchmark clear time.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class LevelResultBenchmark {
    public int level;
    public float clearTime;
}
