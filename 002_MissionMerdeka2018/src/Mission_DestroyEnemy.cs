/*
 * Mission that adds one to its progress for each player kill of its configured enemy id. The base
 * class marks it complete at targetProgress, and it subscribes on each scene load while it is
 * still incomplete.
 */
using UnityEngine;

public class Mission_DestroyEnemy : MissionObject
{
    EnemyId enemyId;

    public override void Initialize(MissionRecord missionRecord)
    {
        base.Initialize(missionRecord);

        MissionInfo_DestroyEnemy info = missionInfo as MissionInfo_DestroyEnemy;
        enemyId = info.enemyId;
    }

    public override void OnSceneLoaded()
    {
        base.OnSceneLoaded();

        if (!missionRecord.isCompleted)
        {
            Messenger.AddListener<Enemy>("EnemyDestroyedByPlayer", OnEnemyDestroyedByPlayer);
        }
    }

    void OnEnemyDestroyedByPlayer(Enemy enemy)
    {
        if (enemy.enemyId == enemyId)
        {
            missionRecord.progress++;
            OnProgressUpdated();
        }
    }
}
