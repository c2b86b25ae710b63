using UnityEngine;

/// <summary>
/// Runner mode for the player it sits under: once initialized, the player keeps running along
/// runDirection instead of following the movement stick.
/// </summary>
public class PlayerRunnerController : MonoBehaviour
{
    public Vector3 runDirection = Vector3.forward;

    private EntityCharacterController characterController;

    public void Initialize()
    {
        ControllableEntity entity = GetComponentInParent<ControllableEntity>();
        characterController = entity != null ? entity.characterController : GetComponentInParent<EntityCharacterController>();

        if (characterController != null)
        {
            characterController.shouldProcessInput = false;
        }
    }

    private void OnDisable()
    {
        if (characterController != null)
        {
            characterController.shouldProcessInput = true;
            characterController.SetPlanarMovementDirection(Vector3.zero);
        }
    }

    private void Update()
    {
        if (characterController == null)
        {
            return;
        }

        Vector3 direction = runDirection;
        direction.y = 0f;
        characterController.SetPlanarMovementDirection(characterController.canControl ? direction.normalized : Vector3.zero);
    }
}
