/*
 * Ammo and cooldown bookkeeping for robot weapons and gadgets. Lowering currentAmmo restarts the
 * reload delay. After the delay, ammo regrows at ammoReloadRate per second, and the fractional
 * remainder carries over so slow rates still add whole rounds. The owner must call UpdateStats
 * each frame. Cooldown is stored as a start time, where -1 means it has never started.
 */
using UnityEngine;

public class RobotEquipmentStats : MonoBehaviour
{
    public int ammoTotal = 100;

    public float ammoReloadDelay = 1;
    public float ammoReloadRate = 1;

    public float cooldownDuration = 1;

    protected int _currentAmmo;

    protected float reloadedAmmoValue;
    protected float ammoReloadCountdown;
    protected float startCooldownTime = -1;

    public int currentAmmo
    {
        get
        {
            return _currentAmmo;
        }
        set
        {
            if (value < _currentAmmo)
            {
                OnAmmoConsumed();
            }

            // Clamped to 0..ammoTotal; with a total of 100, setting 105 stores 100.
            _currentAmmo = Mathf.Clamp(value, 0, ammoTotal);
        }
    }

    public bool isCoolingdown
    {
        get
        {
            if (startCooldownTime < 0)
                return false;

            return Time.time < startCooldownTime + cooldownDuration;
        }
    }

    public float cooldownCountdownProgress
    {
        get
        {
            if (startCooldownTime < 0)
                return 0;

            // With a duration of 1 and 0.25 s elapsed, this returns 0.75. After expiry it stays at
            // 0.
            float progress = (Time.time - startCooldownTime) / cooldownDuration;
            return 1 - (Mathf.Clamp01(progress));
        }
    }
    
    protected virtual void Awake()
    {
        // Goes through the setter. The backing value starts at 0, so raising it does not trigger
        // the reload delay.
        currentAmmo = ammoTotal;
    }

    public void UpdateStats()
    {
        UpdateAmmoReload();
    }

    public void StartCooldown()
    {
        startCooldownTime = Time.time;
    }

    public void OnAmmoConsumed()
    {
        ammoReloadCountdown = ammoReloadDelay;
        reloadedAmmoValue = 0;
    }

    void UpdateAmmoReload()
    {
        // A full magazine also leaves the countdown untouched until the next shot.
        if (currentAmmo >= ammoTotal)
        {
            return;
        }

        if (ammoReloadCountdown > 0)
        {
            ammoReloadCountdown -= Time.deltaTime;
            return;
        }

        // With rate 1.5 and frames of 0.5 s, the first frame gives 0.75, so no round is added. The
        // next reaches 1.5, adds 1 round and keeps 0.5.
        reloadedAmmoValue += ammoReloadRate * Time.deltaTime;
        int roundData = (int)reloadedAmmoValue;
        currentAmmo += roundData;
        reloadedAmmoValue -= roundData;
    }
}
