/*
 * Tracks weapon heat in the range 0 to 1. HeatUp adds heatUpRate per second of firing, and
 * reaching 1 flags overheat. Each frame without firing cools the weapon at the normal or overheat
 * rate, and overheat clears at 0.
 */
using UnityEngine;

public class EntityWeapon_ProjectileWeapon : ControllableEntityWeapon
{
    public ProjectileWeapon projectileWeapon;

    public float heatUpRate = 0.2f;
    public float heatDownRate_Normal = 0.2f;
    public float heatDownRate_Overheat = 0.2f;

    protected float _heatAmount;

    public float heatAmount
    {
        get => _heatAmount;
        // Clamped, so heat never leaves 0 to 1 however large a step is.
        protected set { _heatAmount = Mathf.Clamp01(value); }
    }

    public bool isOverheat { get; protected set; }

    protected float heatDownRate;

    protected bool isFiring;

    protected override void Update()
    {
        base.Update();

        if (!isFiring)
        {
            heatDownRate = isOverheat ? heatDownRate_Overheat : heatDownRate_Normal;
            heatAmount -= heatDownRate * Time.deltaTime;
        }

        // Overheat lasts until heat has cooled fully to 0, not merely below 1.
        if (isOverheat)
        {
            if (heatAmount <= 0f)
            {
                isOverheat = false;
            }
        }
    }

    /// <summary>
    /// Disabling fully resets firing, heat and overheat.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        isFiring = false;

        isOverheat = false;
        heatAmount = 0f;
    }

    /// <summary>
    /// Scaled by deltaTime, so at heatUpRate 0.2, five seconds of per-frame calls take heat from 0
    /// to overheat.
    /// </summary>
    protected void HeatUp()
    {
        heatAmount += heatUpRate * Time.deltaTime;
        if (heatAmount >= 1f)
        {
            isOverheat = true;
        }
    }

    public override void OnActionButtonDown()
    {
    }

    public override void OnActionButtonPressed()
    {
    }

    public override void OnActionButtonUp()
    {
    }

    public override void Cancel()
    {
    }
}
