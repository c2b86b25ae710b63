using UnityEngine;

public class Enemy_Dos_PathFollowerMode : EnemyCodeSoldier
{
    /// <summary>
    /// Zero attack range.
    /// </summary>
    public override float GetAttackRange()
    {
        return 0f;
    }

    public void SetWalkSpeed(float s)
    {
        walkSpeed = s;
    }
}
