/*
 * Mission definition for destroying one kind of enemy, with text localized when a key is set. It
 * is available from the start if flagged, and otherwise only after saved game data shows that
 * enemy has appeared; without its own icon it uses the enemy's icon.
 */
using UnityEngine;

public class MissionInfo_DestroyEnemy : MissionInfo
{
    public EnemyId enemyId;

    public override string missionObjectTypeName
    {
        get { return typeof(Mission_DestroyEnemy).Name; }
    }

    public override string formattedDescription
    {
        get
        {
            var localizedDescription = description;
            if (!string.IsNullOrEmpty(descriptionKey))
            {
                localizedDescription = LocalizationManager.Localize(descriptionKey);
            }
            var enemyInfo = EnemyInfoManager.GetEnemyInfo(enemyId);
            // The enemy name comes first here, so the format string uses {0} for the name and {1}
            // for the count, unlike the base class.
            return string.Format(localizedDescription, enemyInfo.name, targetProgress);
        }
    }

    public override bool IsMissionAvailable()
    {
        if (isAvailableInitially)
            return true;

        var gameData = GameDataManager.gameData;
        if (gameData == null)
            return false;

        return gameData.IsEnemyDebuted(enemyId);
    }

    public override Sprite LoadIcon()
    {
        if (string.IsNullOrEmpty(icon))
        {
            return EnemyInfoManager.LoadEnemyIcon(enemyId);
        }
        else
        {
            return base.LoadIcon();
        }
    }
}
