using UnityEngine;
using Prime31.StateKit;

public class Enemy_Dos_State_PlasmaSlashBeam : SKState<Enemy_Dos_BossMode>
{
    private float elapsedCooldownDuration;
    private bool readyToCooldown;

    public override void begin()
    {
        base.begin();
        elapsedCooldownDuration = 0f;
        readyToCooldown = false;

        _context.StopVelocity();

        _context.animationController.PlasmaSlashBeam_FinishedEvent -= OnPlasmaSlashBeam_Finished;
        _context.animationController.PlasmaSlashBeam_FinishedEvent += OnPlasmaSlashBeam_Finished;
        _context.animationController.PlasmaSlashBeam_ReadyToSpawnEvent -= OnPlasmaSlashBeam_ReadyToSpawn;
        _context.animationController.PlasmaSlashBeam_ReadyToSpawnEvent += OnPlasmaSlashBeam_ReadyToSpawn;

        _context.TriggerPlasmaSlashBeam();
        _context.EnablePerfectEvade();
    }

    public override void end()
    {
        base.end();
        _context.animationController.PlasmaSlashBeam_FinishedEvent -= OnPlasmaSlashBeam_Finished;
        _context.animationController.PlasmaSlashBeam_ReadyToSpawnEvent -= OnPlasmaSlashBeam_ReadyToSpawn;
        _context.CancelPerfectEvade();
    }

    private void OnPlasmaSlashBeam_Finished()
    {
    }

    /// <summary>
    /// The beam has spawned, so evade ends and the cooldown starts.
    /// </summary>
    private void OnPlasmaSlashBeam_ReadyToSpawn()
    {
        _context.CancelPerfectEvade();
        readyToCooldown = true;
    }

    public override void update(float deltaTime)
    {
        Entity target = _context.currentTarget;
        if (target != null)
        {
            // Continue turning towards target.
            Vector3 aimPoint = target.transform.position + target.velocity * GameTime.deltaTime * _context.throwPinsRadialAimLookAheadTimeMultiplier;
            _context.LookAt(aimPoint, true);
        }

        if (readyToCooldown)
        {
            elapsedCooldownDuration += deltaTime;
            // This cooldown reuses the radial pin cooldown value, not slashBeamCooldownDuration.
            if (elapsedCooldownDuration > _context.throwPinsRadialCooldownDuration)
            {
                Exit();
            }
        }
    }

    private void Exit()
    {
        if (_context.currentTarget != null)
        {
            // After the beam, a melee attack follows, with the usual warning first.
            _context.StartAttackStandby(typeof(Enemy_Dos_State_MeleeAttack));
        }
        else
        {
            _context.stateMachine.changeState<Enemy_Dos_State_Standby>();
        }
    }
}
