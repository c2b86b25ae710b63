/*
 * Camera that, in runner mode, trails its target along the target's run direction instead of using
 * the base follow logic. SetTarget looks up the PlayerRunnerController under the new target, and a
 * coroutine repeats the lookup after the first fixed update for a target assigned before Start.
 * LateUpdate then reads that controller's runDirection every frame to place and aim the camera.
 * With runner mode off, the base LateUpdate runs. With no target or no runner controller, the
 * camera does not move.
 */
using System.Collections;
using UnityEngine;

public class MainCameraController_RunnerMode : MainCameraController
{
    public float rotateSpeed = 0.2f;
    public bool enableRunnerMode = true;

    public bool inverseLookDirection;

    PlayerRunnerController targetRunnerController;

    public override void SetTarget(Transform target)
    {
        base.SetTarget(target);

        if (target != null)
        {
            targetRunnerController = target.GetComponentInChildren<PlayerRunnerController>();
        }
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(DelaySetRunnerController());
    }

    IEnumerator DelaySetRunnerController()
    {
        // Waiting one fixed update lets the target's hierarchy finish setting up before the child
        // lookup.
        yield return new WaitForFixedUpdate();

        if (target != null)
        {
            targetRunnerController = target.GetComponentInChildren<PlayerRunnerController>();
        }
    }

    protected override void LateUpdate()
    {
        if (!enableRunnerMode)
        {
            base.LateUpdate();
            return;
        }

        if (target == null)
        {
            return;
        }

        if (targetRunnerController == null)
        {
            return;
        }

        // Inverting flips both the side on which the camera is placed and the way it faces.
        Vector3 runDir = targetRunnerController.runDirection * (inverseLookDirection ? -1 : 1);

        Quaternion targetRotation = Quaternion.LookRotation(runDir);
        // Camera goal: distance units along the run direction from the target, plus the offset
        // turned to face that direction.
        Vector3 targetPosition = target.position + runDir * distance + (targetRotation * offset);

        // runDir is reused as the vector from the camera to the look point. Projecting it onto the
        // plane whose normal is sideways to the run removes the lateral part, so the camera turns
        // only up, down and along the run axis.
        runDir = target.position + (targetRotation * targetOffset) - transform.position;
        runDir = Vector3.ProjectOnPlane(runDir, Vector3.Cross(targetRunnerController.runDirection, Vector3.up));

        Quaternion runDirRotation = Quaternion.LookRotation(runDir);

        // Both eases scale with the time-scale controller's deltaTime. Rotation is skipped while
        // the target is inactive in the hierarchy.
        transform.position = Vector3.Lerp(transform.position, targetPosition, followSpeed * _timeScaleController.deltaTime);
        
        if (target.gameObject.activeInHierarchy)
            transform.rotation = Quaternion.Lerp(transform.rotation, runDirRotation, rotateSpeed * _timeScaleController.deltaTime);
    }
}
