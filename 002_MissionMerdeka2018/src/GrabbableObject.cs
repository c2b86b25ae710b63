/*
 * Base grabbable object driven by an optional Rigidbody. The carry, drop and throw hooks are
 * empty, for subclasses to override. ToggleKinematic freezes the body and turns off its collisions
 * while it is held. AddForce applies an impulse. SimulateAddForce returns null here, so this base
 * class predicts no path.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrabbableObject : InteractableObject {
    public Rigidbody attachedRigidbody;
    public float collisionCheckOffset = 1f;

    public Vector3 grabPositionOffset;

    /// <summary>
    /// Starts as true and is returned by CanGrabAndPush.
    /// </summary>
    private bool canGrab = true;

    public virtual void BeingCarried() {
    }

    public virtual void BeingDropped() { 
    }

    public virtual void BeingThrown() {
    }

    public virtual void ToggleKinematic(bool isKinematic) {
        if (this.attachedRigidbody != null) {
            // Turning collision detection off while kinematic keeps a held body from colliding
            // with its surroundings.
            this.attachedRigidbody.detectCollisions = !isKinematic;
            this.attachedRigidbody.isKinematic = isKinematic;
        }
    }

    public virtual void AddForce(Vector3 force) {
        if (this.attachedRigidbody != null) {
            // Impulse mode applies the whole force at once, scaled by the body's mass.
            this.attachedRigidbody.AddForce(force, ForceMode.Impulse);
        }
    }

    public virtual List<Vector3> SimulateAddForce(Vector3 initialPosition, Vector3 force) {
        return null;
    }

    public override bool CanGrabAndPush() {
        return this.canGrab;
    }
}
