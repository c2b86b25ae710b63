/*
 * Lights a decoration the first time the player touches it. Setting isOn swaps both renderers
 * between their on and off materials and shows or hides every glow object. Turning it on also
 * activates the optional lightOnEffects.
 */
using UnityEngine;

public class RayaLED : MonoBehaviour
{
    public Renderer lights;
    public Material lightsMaterial_On, lightsMaterial_off;

    public Renderer deco;
    public Material decoMaterial_On, decoMaterial_off;

    public GameObject[] glows;

    public GameObject lightOnEffects;

    #region properties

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

            lights.material = _isOn ? lightsMaterial_On : lightsMaterial_off;
            deco.material = _isOn ? decoMaterial_On : decoMaterial_off;

            for (int i = 0; i < glows.Length; i++)
            {
                glows[i].SetActive(_isOn);
            }

            // lightOnEffects is optional and is only ever activated; setting isOn to false leaves
            // it as it is.
            if (_isOn && lightOnEffects != null)
            {
                lightOnEffects.SetActive(true);
            }
        }
    }

    #endregion
    
    private void OnTriggerEnter(Collider otherCollider)
    {
        // Once lit, further contacts do nothing, and no code here turns it off.
        if (isOn)
            return;

        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();

        if (player != null)
            isOn = true;
    }
}
