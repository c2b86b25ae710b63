/*
 * Primary robot weapon that aims and enables its ProjectileWeapon children each frame the button
 * is held, and disables them on release or cancel. Ammo drops by one for each projectile the first
 * projectile weapon reports, so only that weapon's shots are counted. At zero ammo, holding the
 * button disables the guns until the stats reload refills ammo.
 */
using UnityEngine;

public class RobotMachineGun : RobotWeapon
{
    public ProjectileWeapon[] projectileWeapons;

    private void Start()
    {
        if (projectileWeapons.Length > 0)
            if(projectileWeapons[0] != null)
                projectileWeapons[0].ProjectileSpawnedEvent += OnProjectileSpawned;
    }

    void ProcessFiring()
    {
        Vector3 targetPosition = new Vector3();
        
        // The ammo check runs on every held frame, so the guns switch off as soon as ammo runs out
        // mid-burst.
        if (stats.currentAmmo <= 0)
        {
            // 탄약을 다 쓴 경우 무장 해제.
            for (int i = 0; i < projectileWeapons.Length; i++)
            {
                ProjectileWeapon projectileWeapon = projectileWeapons[i];
                if (projectileWeapon != null)
                {
                    projectileWeapon.enabled = false;
                }
            }
        }
        else
        {
            for (int i = 0; i < projectileWeapons.Length; i++)
            {
                ProjectileWeapon projectileWeapon = projectileWeapons[i];
                // Each gun aims at the nearest target. With none, it aims one unit ahead of its
                // own firing point along this weapon's forward, so it fires straight ahead.
                if (nearestTarget != null)
                {
                    targetPosition = nearestTarget.position;
                }
                else
                {
                    // 공격 대상이 없는 경우 전방으로 발사.
                    targetPosition = projectileWeapon.firingPoint.position + transform.forward;
                }

                projectileWeapon.transform.LookAt(targetPosition);
                projectileWeapon.enabled = true;
            }
        }
    }

    void CancelFiring()
    {
        for (int i = 0; i < projectileWeapons.Length; i++)
        {
            ProjectileWeapon projectileWeapon = projectileWeapons[i];
            if (projectileWeapon != null)
            {
                projectileWeapon.enabled = false;
            }
        }
    }

    void OnProjectileSpawned(Projectile projectile)
    {
        // The setter clamps at 0 and restarts the reload delay.
        stats.currentAmmo--;
    }

    #region Overrides
    public override void OnActionButtonDown()
    {
    }

    public override void OnActionButtonPressed()
    {
        ProcessFiring();
    }

    public override void OnActionButtonUp()
    {
        CancelFiring();
    }

    public override void Cancel()
    {
        CancelFiring();
    }
    #endregion
}
