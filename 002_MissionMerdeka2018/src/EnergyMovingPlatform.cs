/*
 * A moving platform that only runs its base Update while activated. The activation state drives an
 * animator bool and plays a sound when set to true, and isOn exposes it through ISwitchable.
 */
using UnityEngine;

public class EnergyMovingPlatform : MovingPlatform, ISwitchable
{
    public Animator platformAnimator;
    public string animParamActivated = "activated";
    public bool activateOnStart = true;
    public AudioClip activationSound;

    private bool _isActivated = false;
    public bool isActivated
    {
        get
        {
            return _isActivated;
        }
        set
        {
            _isActivated = value;
            platformAnimator.SetBool(animParamActivated, _isActivated);
            if (_isActivated && activationSound != null)
            {
                AudioManager.PlaySoundAtPoint(activationSound, transform.position);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        // Applied after base.Start, so the animator bool and activation sound reflect
        // activateOnStart.
        isActivated = activateOnStart;
    }

    protected override void Update()
    {
        if (!isActivated)
        {
            return;
        }

        base.Update();
    }

    public bool isOn
    {
        get
        {
            return isActivated;
        }
        set
        {
            isActivated = value;
        }
    }
}
