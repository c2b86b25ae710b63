/*
 * At Start, plays at most one opening event, chosen by priority. Outside debug builds, the game
 * update event comes first if it has never been played. The store event is next, if it has never
 * been played and at least one level record exists. Otherwise the daily reward event plays if it
 * can be claimed, then the pop-up message event if a new message exists. Each branch returns, so
 * the remaining events wait for a later Start.
 */
using UnityEngine;

public class InitialGameEventsController : MonoBehaviour
{
    private void Start()
    {
        if (!ApplicationInfo.IsDebug)
        {
            if (!GameEventManager.IsEventPlayedBefore("ProceedGameUpdateEvent"))
            {
                GameEventManager.instance.PlayEvent("ProceedGameUpdateEvent", null, false);

                return;
            }
            else if (!GameEventManager.IsEventPlayedBefore("ProceedStoreEvent") && GameDataManager.gameData.LevelRecords.Count > 0)
            {
                GameEventManager.instance.PlayEvent("ProceedStoreEvent", null, false);

                return;
            }
        }

        if (GameDataManager.gameData.CanClaimDailyReward())
        {
            GameEventManager.instance.PlayEvent("DailyRewardEvent", null, false);

            return;
        }
        else if (PopUpMessageLoader.instance.HasNewPopUpMessage())
        {
            GameEventManager.instance.PlayEvent("PopUpMessageEvent", null, false);

            return;
        }
    }
}
