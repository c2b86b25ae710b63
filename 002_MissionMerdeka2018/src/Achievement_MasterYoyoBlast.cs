/// <summary>
/// Progress is the yoyo blast usage count. The trigger is the generic weapon-use message, which is
/// filtered to player entities whose characterId is CharacterId.Ali.
/// </summary>
public class Achievement_MasterYoyoBlast : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener<Entity>("UseWeapon", OnUseWeapon);
        }
    }

    void OnUseWeapon(Entity entity)
    {
        // The as-cast gives null for an entity that is not a player, and the check below skips
        // that case just like a different character.
        PlayerEntity playerEntity = entity as PlayerEntity;
        if (playerEntity == null || playerEntity.characterId != CharacterId.Ali)
        {
            return;
        }

        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.usageCount_YoyoBlast;
    }
}
