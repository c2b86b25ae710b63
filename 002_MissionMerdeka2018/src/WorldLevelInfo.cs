/*
 * Serializable records: WorldLevel pairs a world with a sub-level, and WorldLevelInfo names a
 * world and its range of level numbers.
 */
using System;

[Serializable]
public class WorldLevel {
    public int world;
    public int subLevel;

    public WorldLevel() {}

    public WorldLevel(int world, int subLevel) {
        this.world = world;
        this.subLevel = subLevel;
    }

    public override string ToString() {
        return string.Format("[WorldLevel: world={0}, subLevel={1}]", world, subLevel);
    }
}

[Serializable]
public class WorldLevelInfo {
    public string worldName;
    public int world;
    public int startLevel;
    public int levelCount;

    public WorldLevelInfo() {
    }

    /// <summary>
    /// Last level of the range, inclusive: startLevel 4 with levelCount 3 gives 6.
    /// </summary>
    public int lastLevel {
        get {
            return startLevel + levelCount - 1;
        }
    }
}
