/// <summary>
/// Progress is the lifetime count of enemies the player has destroyed, rechecked on each
/// destroyed-by-player message. The Enemy argument is ignored, and the achievement is always
/// revealed.
/// </summary>
public class Achievement_DestroyEnemy : AchievementObject
{
    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!isCompleted)
        {
            Messenger.AddListener<Enemy>("EnemyDestroyedByPlayer", OnEnemyDestroyedByPlayer);
        }
    }

    void OnEnemyDestroyedByPlayer(Enemy enemy)
    {
        OnProgressUpdated();
    }

    public override bool IsRevealed()
    {
        return true;
    }

    public override float GetCurrentProgress()
    {
        return GameDataManager.gameData.gameStatistics.destroyedEnemyCount;
    }
}
