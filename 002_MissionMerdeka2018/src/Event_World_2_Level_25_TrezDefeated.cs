/*
 * Runs after the level 25 boss is beaten. The player is frozen and invulnerable while the music
 * fades, and the camera turns to the boss for a dialog. The warning view then shows and both
 * elevator doors open. The camera returns to the player for a second dialog before control comes
 * back.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_25_TrezDefeated : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_25_2trezDefeated";
    private const string DialogPart_2 = "Dialog_World_2_Level_25_3trezActivatedBomb";

    public EnemyBoss_Trez enemyBoss_Trez;
    public Door elevatorEntrance;
    public Door elevatorExit;
    public GameEventObject lastEscapeEventObject;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        AudioManager.CrossFadeMusic(null, 1f);

        yield return new WaitForSeconds(2f);

        Singleton<MainCameraController>.instance.SetTarget(enemyBoss_Trez.transform);

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        Singleton<GameUIManager>.instance.warningViewController.Show();

        elevatorEntrance.isOpened = true;
        elevatorExit.isOpened = true;

        yield return new WaitForSeconds(1f);

        Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
        // Invulnerability is lifted together with the controls, just before the last escape event
        // starts, so it does not carry over into the escape.
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = false;

        lastEscapeEventObject.PlayEvent();
    }
}
