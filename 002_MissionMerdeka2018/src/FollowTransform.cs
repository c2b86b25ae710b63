using UnityEngine;

/// <summary>
/// Copies a target's rotation and chosen position axes onto this object each frame, in Update or
/// LateUpdate depending on updateType. Rotation is the target's rotation times the Euler offset.
/// Position starts from this object's own position so unfollowed axes stay put, then takes the
/// target's value on followed axes and adds the offset.
/// </summary>
public class FollowTransform : MonoBehaviour
{
    public Transform target;

    public Vector3 positionOffset;
    public Vector3 rotationOffset;

    public bool followPositionX = true;
    public bool followPositionY = true;
    public bool followPositionZ = true;

    public bool offsetPositionRelativeToTarget = true;

    public bool followRotation = true;

    public UpdateType updateType;

    private Vector3 targetPosition;
    private Quaternion targetRotation;

    private void Update()
    {
        if (updateType == UpdateType.Normal)
        {
            UpdateTransform();
        }
    }

    private void LateUpdate()
    {
        if (updateType == UpdateType.Late)
        {
            UpdateTransform();
        }
    }

    private void UpdateTransform()
    {
        if (target == null)
        {
            return;
        }

        // Rotate
        if (followRotation)
        {
            targetRotation = target.rotation * Quaternion.Euler(rotationOffset);
            transform.rotation = targetRotation;
        }

        // Position
        targetPosition = transform.position;

        if (followPositionX)
        {
            targetPosition.x = target.position.x;
        }

        if (followPositionY)
        {
            targetPosition.y = target.position.y;
        }

        if (followPositionZ)
        {
            targetPosition.z = target.position.z;
        }

        Vector3 offset;
        if (offsetPositionRelativeToTarget)
        {
            offset = target.rotation * positionOffset;
        }
        else
        {
            offset = positionOffset;
        }

        // Zeroing the offset on unfollowed axes keeps those axes fixed. For example, with
        // followPositionY off, a rotated offset of (1, 2, 0) adds only (1, 0, 0).
        if (!followPositionX) offset.x = 0f;
        if (!followPositionY) offset.y = 0f;
        if (!followPositionZ) offset.z = 0f;
        targetPosition += offset;

        transform.position = targetPosition;
    }

    public enum UpdateType
    {
        Normal, Late
    }
}
