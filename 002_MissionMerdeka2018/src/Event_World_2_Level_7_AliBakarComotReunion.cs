/*
 * Level 7 ending. After a pause, Bakar and Comot show exclamation icons and a first dialog plays.
 * Ali then appears as an NPC that seeks the selected player, with the camera on Ali. When Ali is
 * close enough, a second dialog plays and the level is won.
 */
using UnityEngine;
using System.Collections;
using CnControls;

public class Event_World_2_Level_7_AliBakarComotReunion : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_7_afterMeetAli_part1";
    private const string DialogPart_2 = "Dialog_World_2_Level_7_afterMeetAli_part2";


    public PlayerEntity playerAli;
    public PlayerEntity entity_Comot;
	public NPCPlayerBehaviour_Seek aliNPC;
    public float aliReachedDestinationDistance = 3f;


	public override IEnumerator Play ()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(1.5f);


        PlayerEntity entity_Bakar = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Bakar);

        GameEventUtil.DisplayExclamationIcon(entity_Bakar);
        GameEventUtil.DisplayExclamationIcon(entity_Comot);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));


        playerAli.gameObject.SetActive(true);
        aliNPC.gameObject.SetActive(true);

        yield return new WaitForSeconds (0.5f);

        Singleton<MainCameraController>.instance.SetTarget(playerAli.transform);

        aliNPC.target = Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform;

        // Polled once per frame; the loop's only exit is Ali's horizontal distance to the target
        // dropping below aliReachedDestinationDistance.
        while (true)
        {
            Vector3 directionToTarget = aliNPC.target.position - playerAli.transform.position;
            directionToTarget.y = 0f;

            // Squared distances avoid a square root: with the default 3 the limit is 9, so a flat
            // distance of 2.5 (6.25) ends the wait.
            if (directionToTarget.sqrMagnitude < Mathf.Pow(aliReachedDestinationDistance, 2f))
                break;

            yield return null;
        }

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        Singleton<GameManager>.instance.WinGame(true);
	}
}
