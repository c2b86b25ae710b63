/*
 * Moves a projectile that the player steers after launch. While curving, each frame adds a world
 * direction built from the horizontal movement input to the velocity, then turns the bullet to
 * face its velocity and moves it. Activate links the controlling gadget and enlarges the collider
 * after a delay.
 */
using UnityEngine;

public class CurveBullet : Projectile
{
    public bool isCurving = true;
    public BoxCollider bulletCollider;
    public float colliderSizeDelay = 0.2f;
    public CurveBulletGadget curveBulletGadget;
    private Quaternion initialRotation;
    private Vector3 newVelocity;
    private Vector3 bulletDirection;

    private void OnEnable ()
    {
        isCurving = true;
        // The rotation at enable is kept and applied on top of the facing rotation, so the model's
        // own orientation is preserved.
        initialRotation = transform.rotation;
    }

    protected override void Update ()
    {
        base.Update();
        UpdateMovement();
    }

    protected override void OnDisable ()
    {
        base.OnDisable();
        // A bullet recycled while still steered ends its gadget; one its gadget already let go is not curving.
        if (isCurving && curveBulletGadget != null)
        {
            curveBulletGadget.CancelGadget();
        }
        isCurving = false;
    }

    void UpdateMovement ()
    {
        if (isCurving)
        {
            Vector2 moveAxis = Singleton<GameInput>.instance.GetMovementInputAxis(null);
            moveAxis.y = 0;
            bulletDirection = GameInput.ConvertInputDirectionToWorldDirectionInView(moveAxis, transform);
        }
        else
        {
            bulletDirection = Vector3.zero;
        }
        // Steering accumulates: each frame's input adds to the velocity, so held input keeps
        // bending the path. When the bullet is not curving, nothing is added.
        velocity += bulletDirection;
        newVelocity = velocity;
        transform.rotation = Quaternion.LookRotation(newVelocity) * initialRotation;
        transform.position += newVelocity * deltaTime;
    }

    public void Activate (CurveBulletGadget gadget)
    {
        curveBulletGadget = gadget;
        // The string must match the method name below.
        Invoke("IncreaseColliderSize", colliderSizeDelay);
    }

    void IncreaseColliderSize ()
    {
        bulletCollider.size = Vector3.one;
    }
}
