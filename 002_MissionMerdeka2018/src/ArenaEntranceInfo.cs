using System;

/// <summary>
/// Info for entrance to arena. Used to load level data for arena.
/// </summary>
[Serializable]
public class ArenaEntranceInfo
{
    /* Fields */
    public ArenaId arenaId;
    public CharacterId characterId;

    /* Methods */
    public ArenaEntranceInfo()
    {
    }

    /// <summary>
    /// Used to carry the player's arena and character selection into the next scene.
    /// </summary>
    public ArenaEntranceInfo(ArenaId arenaId, CharacterId characterId)
    {
        this.arenaId = arenaId;
        this.characterId = characterId;
    }
}
