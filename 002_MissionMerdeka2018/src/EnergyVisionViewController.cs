/*
 * Shows or hides an energy-vision overlay with an activate or deactivate sound. Each frame it sets
 * the animator's lowEnergy bool from whether the selected player's energy is below
 * lowEnergyThreshold.
 */
using UnityEngine;

public class EnergyVisionViewController : MonoBehaviour
{
    public Animator animator;
    public AudioClip activateSound;
    public AudioClip deactivateSound;
    protected readonly int AnimState_Activate = Animator.StringToHash("Activate");
    protected readonly int AnimParam_LowEnergy = Animator.StringToHash("lowEnergy");
    protected bool _lowEnergy;
    public float lowEnergyThreshold = 2f;

    public bool lowEnergy
    {
        get
        {
            return _lowEnergy;
        }
        protected set
        {
            // Only touches the animator when the flag actually changes.
            if (_lowEnergy == value)
                return;
            _lowEnergy = value;
            animator.SetBool(AnimParam_LowEnergy, _lowEnergy);
        }
    }

    public virtual void ToggleActive(bool active)
    {
        gameObject.SetActive(active);
        if (active)
        {
            lowEnergy = false;
            animator.Play(AnimState_Activate);
            // Set directly as well, because the setter above skips the animator when _lowEnergy
            // was already false.
            animator.SetBool(AnimParam_LowEnergy, false);
        }
        AudioManager.PlaySoundOneShot(active ? activateSound : deactivateSound);
    }

    protected virtual void Update()
    {
        float playerEnergy = PlayerCharactersManager.instance.selectedPlayer.energy;

        // With the default threshold of 2, energy 1.5 sets lowEnergy true and energy 2 leaves it
        // false.
        lowEnergy = playerEnergy < lowEnergyThreshold;
    }
}
