/*
 * Makes a character grabbable, carried and thrown like a physics object, by driving its character
 * controllers instead of a Rigidbody. The carry hooks also start the matching animations.
 * ToggleKinematic switches movement, grounding, interaction and shadow off while the character is
 * held. SimulateAddForce predicts the throw path with the controller's mass, gravity and drag,
 * then cuts the path at the first platform surface it hits.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrabbableCharacter : GrabbableObject {

    public PlayerCharacterController playerCharacterController;
    public PlayerActionController playerActionController;
    public PlayerAnimatorController playerAnimatorController;
    public GameObject shadow;
    public int forceSimulationSteps = 5;
    public float forceSimulationDeltaTime = 0.2f;


    public override bool CanInteract(InteractableObjectHandler handler) {
        if (!base.CanInteract(handler)) return false;

        // A character busy with its own interaction, or a handler already interacting, cannot grab
        // it.
        if (this.playerActionController.HasInteraction()) return false;

        if (handler != null && handler.isInteracting) return false;
        
        return true;
    }

    public override void BeingCarried() {
        base.BeingCarried();

        this.playerAnimatorController.BeingCarried();
    }

    public override void BeingDropped() {
        base.BeingDropped();

        this.playerAnimatorController.BeingDropped();
    }

    public override void BeingThrown() {
        base.BeingThrown();
        
        this.playerAnimatorController.BeingThrown();
    }

    /// <summary>
    /// Replaces the base Rigidbody toggle entirely: every movement and grounding flag is set to the
    /// inverse of isKinematic.
    /// </summary>
    public override void ToggleKinematic(bool isKinematic) {
        
        this.playerCharacterController.mover.enabled = !isKinematic;
        this.playerCharacterController.updateMover = !isKinematic;
        this.playerCharacterController.canMove = !isKinematic;
        this.playerCharacterController.checkGrounded = !isKinematic;

        this.playerActionController.ToggleInteractionTrigger(!isKinematic);

        if (this.shadow != null) {
            this.shadow.SetActive(!isKinematic);
        }
    }

    public override void AddForce(Vector3 force) {

        // Stop runs before AddForce, so the throw force is applied after the controller has been
        // stopped.
        this.playerCharacterController.Stop();
        this.playerCharacterController.AddForce(force);
    }

    /// <summary>
    /// Traces the path with the steps and delta time set on this object. For example, with mass 1,
    /// force (10,5,0), gravity (0,-10,0) and dt 0.2: vertical speed 5 becomes 3, so the first step
    /// moves by (2,0.6,0). Drag 1 then cuts the horizontal speed from 10 to 8. The list holds
    /// forceSimulationSteps+1 points.
    /// </summary>
    public override List<Vector3> SimulateAddForce(Vector3 initialPosition, Vector3 force) {
        List<Vector3> ret = new List<Vector3>();

        Vector3 pos = initialPosition;
        Vector3 verticalSpeed = new Vector3();
        Vector3 horizontalSpeed = new Vector3();
        Vector3 dragForce = new Vector3();


        verticalSpeed.y += (force.y / this.playerCharacterController.mass);
        force.y = 0f;
        horizontalSpeed += (force / this.playerCharacterController.mass);


        ret.Add(pos);

        for (int i = 0; i < this.forceSimulationSteps; i++) {
            verticalSpeed += (this.playerCharacterController.gravity * this.forceSimulationDeltaTime);

            dragForce = (verticalSpeed + horizontalSpeed) * this.forceSimulationDeltaTime;

            pos += dragForce;
            ret.Add(pos);

            Vector3 minusHorizontalForce = (horizontalSpeed * this.playerCharacterController.externalForceDrag * this.forceSimulationDeltaTime);

            // The reduction is larger than the speed itself when externalForceDrag times dt is
            // above 1. Horizontal speed is then clamped to zero so it does not reverse direction.
            if (minusHorizontalForce.sqrMagnitude > horizontalSpeed.sqrMagnitude) {
                horizontalSpeed = Vector3.zero;
            } else {
                horizontalSpeed -= minusHorizontalForce;
            }
        }

        RaycastHit raycastHitInfo;
        for (int i = 0; i < ret.Count - 1; i++) {
            // Trigger colliders are ignored, and only platformLayers can stop the path.
            if (Physics.Linecast(ret[i], ret[i + 1], out raycastHitInfo, this.playerCharacterController.platformLayers, QueryTriggerInteraction.Ignore)) {
                ret[i+1] = raycastHitInfo.point;

                if (i < ret.Count - 2) {
                    // Cutting off every later point makes the hit point the end of the path. The
                    // loop bound uses the new Count, so the loop stops there.
                    ret.RemoveRange(i + 2, ret.Count - (i + 2));
                }
            }
        }

        return ret;
    }
}
