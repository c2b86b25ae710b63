/*
 * Runs a boss encounter in three phases. In the intro, input is locked, boss music starts, the
 * player turns to face the robot and the camera shows it while the warning views open. In the
 * battle phase, the robot and player input are enabled, the camera locks on, and the coroutine
 * polls each frame until the robot is gone or destroyed. In the outro, the player gets infinite
 * HP, the game UI warning closes, input is relocked, the lock-on is removed and a closing dialog
 * plays before the level is won.
 */
using System.Collections;
using UnityEngine;

public class Event_World_2_Level_13_RobotAppeared : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_13_robotAppears";
    private const string DialogPart_2 = "Dialog_World_2_Level_13_defeatRobot";

    public EnemyCodeAssaultWalker robot;
    public CameraShakeBehaviour screenShaker;
    public ViewController bossWarningViewController;
    public BackgroundMusicController backgroundMusicController;
    public AudioClip bossMusic;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
        backgroundMusicController.musicClip = bossMusic;
        AudioManager.CrossFadeMusic(bossMusic, 1f);
        screenShaker.Shake();
        GameEventUtil.DisplayExclamationIcon(Singleton<PlayerCharactersManager>.instance.selectedPlayer);

        // Zeroing y keeps the turn on the horizontal plane even when the robot stands higher or
        // lower than the player.
        var lookDirection = robot.transform.position - Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform.position;
        lookDirection.y = 0f;
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerCharacterController.LookAtDirection(lookDirection);

        yield return new WaitForSeconds(1);

        robot.gameObject.SetActive(true);
        // The robot is shown, but its component stays disabled until the intro dialog ends.
        robot.enabled = false;

        // Focus the cam to the robot
        Singleton<MainCameraController>.instance.SetTarget(robot.transform);
        bossWarningViewController.Show();
        // This game UI warning stays open through the whole battle and is closed only after the
        // robot is destroyed.
        Singleton<GameUIManager>.instance.warningViewController.Show();

        yield return new WaitForSeconds(3);

        // Focus the cam back to the player
        Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);

        yield return new WaitForSeconds(1);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));

        // Activate the robot battle
        robot.enabled = true;

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);

        // Waiting for the robot to be destroyed
        Singleton<MainCameraController>.instance.AddLockedOnTarget(robot.transform, robot.gameObject);

        // The null test also ends the wait if the robot object itself is destroyed, because
        // Unity's == null is true for destroyed objects.
        while (robot != null && !robot.isDestroyed)
        {
            yield return null;
        }

        // Set as soon as the fight ends, so it already applies during the one-second pause and the
        // closing dialog.
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.infiniteHp = true;

        yield return new WaitForSeconds(1);

        Singleton<GameUIManager>.instance.warningViewController.Close();

        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        Singleton<MainCameraController>.instance.RemoveLockedOnTarget(robot.transform, robot.gameObject);

        yield return new WaitForSeconds(1);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        // The win is called with input and control UI still disabled.
        Singleton<GameManager>.instance.WinGame(true);
    }
}
