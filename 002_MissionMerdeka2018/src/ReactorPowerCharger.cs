/*
 * Implements ISwitchable with an isOn property whose setter stores the value and plays or stops
 * the particle effect to match.
 */
using UnityEngine;

public class ReactorPowerCharger : MonoBehaviour, ISwitchable
{
    public ParticleSystem effect;

    private bool _isOn;

    public bool isOn
    {
        get { return _isOn; }
        set
        {
            _isOn = value;
            if (_isOn)
            {
                effect.Play();
            }
            else
            {
                effect.Stop();
            }
        }

    }
}
