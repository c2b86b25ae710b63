/*
 * Runs a scripted end-of-level cutscene as one coroutine, where each step waits on the one before
 * it, so the timings add up. With input and control UI locked, the screen shakes, danger music
 * cross-fades in and a dialog plays. The camera then moves to the robot, which is activated and
 * walked to its destination. The camera returns to the player for a second dialog, after which the
 * door opens and the NPC is sent toward the escape point. Finally the camera cuts back to the
 * robot and the level is won.
 */
using DG.Tweening;

using System.Collections;
using UnityEngine;

public class Event_World_2_Level_11_RobotActivated : GameEventObject
{
    private const string DialogPart_1 = "Dialog_World_2_Level_11_endLevelCameraShakes";
    private const string DialogPart_2 = "Dialog_World_2_Level_11_afterRobotActivated";
    private const string DialogPart_3 = "Dialog_Test";

    public NPCPlayerBehaviour_Seek npc_player;
    public Door door;
    public CameraShakeBehaviour screenShaker;
    public EnemyCodeAssaultWalker robot;
    public Transform robotDestination;
    public Transform playerEscapeDestination;
    public Transform robotChaseDestination;
    public BackgroundMusicController backgroundMusicController;
    public AudioClip dangerMusic;

    public float robotReachDestinationDuration = 2f;
    public float robotChaseDuration = 2f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);

        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        screenShaker.Shake();
        yield return new WaitForSeconds(1f);
        // Both the controller's clip and the playing track are switched to the danger music, and
        // the cross-fade takes one second.
        backgroundMusicController.musicClip = dangerMusic;
        AudioManager.CrossFadeMusic(dangerMusic, 1f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_1));
        yield return new WaitForSeconds(0.5f);

        Singleton<MainCameraController>.instance.SetTarget(robot.transform);
        yield return new WaitForSeconds(1f);

        // Zeroing y keeps the player's turn horizontal; for example, a destination 3 units above
        // the player still gives a level facing direction.
        var lookDirection = robotDestination.position - Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform.position;
        lookDirection.y = 0f;
        Singleton<PlayerCharactersManager>.instance.selectedPlayer.playerCharacterController.LookAtDirection(lookDirection);

        robot.animationController.ToggleActivactionState(true);
        yield return new WaitForSeconds(2f);

        screenShaker.Shake();
        yield return StartCoroutine(robot.SimpleMoveTo(robotDestination.position, robotReachDestinationDuration, 0.5f, 1f));
        // Not yielded, so the robot turns toward the door while the camera returns to the player
        // and the next dialog plays.
        StartCoroutine(robot.SimpleLookAt(door.transform.position, 1f));

        Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, DialogPart_2));

        door.isOpened = true;
        yield return new WaitForSeconds(0.5f);
        // The NPC is activated first and then given the escape destination as its target.
        npc_player.Activate();
        npc_player.target = playerEscapeDestination;

        yield return new WaitForSeconds(1.5f);

        Singleton<MainCameraController>.instance.SetTarget(robot.transform);

        // The win is called with input and control UI still disabled from the start of the
        // cutscene.
        Singleton<GameManager>.instance.WinGame(true);
    }
}
