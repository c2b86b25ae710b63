/*
 * Cable line that uses the powered material and scrolls its texture only while on.
 */
using UnityEngine;

public class PowerCable : MonoBehaviour, ISwitchable 
{
    public LineRenderer line;
    public Material material_powerOn;
    public Material material_powerOff;
    public TextureOffsetScroller textureOffsetScroller;

    private bool _isOn;
    public bool isOn
    {
        get
        {
            return _isOn;
        }
        set
        {
            _isOn = value;

            line.material = _isOn ? material_powerOn : material_powerOff;
            // The setter applies visuals immediately, so assigning the same value again simply
            // reapplies them.
            textureOffsetScroller.enabled = _isOn;
        }
    }
}
