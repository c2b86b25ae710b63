/*
 * Drives the Lanbetec cutscene as one coroutine with input locked and music stopped. Dos is
 * activated with zero detection range, and the camera moves to Lanbetec for the first dialog. Dos
 * then gets infinite HP and the grenade object is activated. Two more dialogs follow, with
 * Lanbetec turned toward Ali between them, and a fourth plays once the camera is back on Ali. At
 * the end the door trigger is enabled, the window event's object is deactivated, music resumes and
 * control returns.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Cutscene where Dos and a grenade show up, the camera moves between Ali and Lanbetec, and then
/// Lanbetec leaves and the door opens.
/// </summary>
public class Event_World_3_Level_5_Lanbetec : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_3_Level_5_Lanbetec";
    private const string DialogPart_2 = "Dialog_World_3_Level_5_Lanbetec2";
    private const string DialogPart_3 = "Dialog_World_3_Level_5_Lanbetec3";
    private const string DialogPart_4 = "Dialog_World_3_Level_5_Lanbetec4";

    public PlayerSpawner playerSpawner_Lanbetec;
    public Enemy_Dos_BossMode dos;
    public Grenade grenade;
    public DoorTrigger doorTrigger;
    public Event_World_3_Level_5_Window windowEvent;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        yield return new WaitForSeconds(0.5f);

        // The selected player is read once here and used as Ali for the rest of the cutscene,
        // including the final camera target.
        var playerAli = Singleton<PlayerCharactersManager>.instance.selectedPlayer;

        GameEventUtil.DisplayExclamationIcon(playerAli);
        AudioManager.StopMusic();

        var playerLanbetec = Singleton<PlayerCharactersManager>.instance.GetPlayer(CharacterId.Lanbetec);

        dos.gameObject.SetActive(true);
        // Zero detection range is set right after activation, before the camera or any dialog
        // reaches Dos.
        dos.SetTargetDetectionRange(0f);

        Singleton<MainCameraController>.instance.SetTarget(playerLanbetec.transform);

        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));
        yield return new WaitForSeconds(0.7f);

        dos.infiniteHp = true;

        grenade.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        GameEventUtil.DisplayExclamationIcon(playerLanbetec);

        yield return new WaitForSeconds(2f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        // Lanbetec turns toward Ali between the second and third dialogs, so he faces Ali while
        // the third plays.
        playerLanbetec.transform.LookAtPlanar(playerAli.transform.position);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_3));

        Singleton<MainCameraController>.instance.SetTarget(playerAli.transform);
        yield return new WaitForSeconds(1f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_4));

        // Lanbetec is hidden but stays in the party; removing him is a separate event.
        playerLanbetec.gameObject.SetActive(false);
        doorTrigger.gameObject.SetActive(true);
        // Deactivating the window event's object happens in the same step that enables the door
        // trigger.
        windowEvent.gameObject.SetActive(false);

        AudioManager.PlayMusic();

        GameEventUtil.ToggleControlUI(true);
        // selectedPlayer is read again here instead of reusing playerAli, so control goes to
        // whichever player is selected at this point.
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }

    private void InitializeLanbetecGadgets(PlayerEntity playerLanbetec)
    {
        var bulletStorm = GadgetId.DashSuit;

        if (!GameDataManager.gameData.IsGadgetUnlocked(bulletStorm))
        {
            GameDataManager.gameData.UnlockGadget(bulletStorm);
            playerLanbetec.playerActionController.EquipGadget(bulletStorm, 0);
        }
    }
}
