/*
 * Plays a robot landing cutscene with input locked. The camera focuses on a landing point while
 * the robot is made active with its component disabled, and it tweens from an offset position onto
 * the spot where it was placed. After the landing animation and the optional impact effect, the
 * camera goes back to the player, the robot component is re-enabled and input is handed back.
 */
using DG.Tweening;

using System.Collections;
using UnityEngine;

public class Event_World_2_Level_12_RobotAppeared : GameEventObject
{
    public EnemyCodeAssaultWalker robot;
    public Transform robotLandedFocusPoint;
    public Transform robotLandedPoint;
    public Vector3 robotStandbyPositionOffset;
    public AnimationCurve robotLandingTweenCurve;
    public Transform robotLandedEffect;

    public float robotLandingDuration = 2f;

    public override IEnumerator Play()
    {
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);

        // Focus on the robot
        Singleton<MainCameraController>.instance.SetTarget(null);
        // Not yielded, so the camera focus runs alongside the landing tween.
        StartCoroutine(Singleton<MainCameraController>.instance.Focus(robotLandedFocusPoint.position, 1f, false));
        robot.gameObject.SetActive(true);
        // The robot is visible, but its own component stays disabled until the landing sequence is
        // over.
        robot.enabled = false;

        // Tween the robot to the ground
        var tween = robot.transform.DOMove(robot.transform.position + robotStandbyPositionOffset, robotLandingDuration)
            .From()
            .SetEase(robotLandingTweenCurve);

        yield return tween.WaitForCompletion();

        // Execute landing animation
        robot.animationController.Landed();

        // Show landed effect
        if (robotLandedEffect != null)
        {
            // The effect is moved to the landed point before it is shown, so it appears where the
            // robot touches down.
            robotLandedEffect.position = robotLandedPoint.position;
            robotLandedEffect.gameObject.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        // Focus back on the player
        Singleton<MainCameraController>.instance.SetTarget(Singleton<PlayerCharactersManager>.instance.selectedPlayer.transform);

        yield return new WaitForSeconds(0.5f);

        // Set the robot back to its normal condition
        robot.enabled = true;

        GameEventUtil.ToggleControlUI(true);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, true);
    }
}
