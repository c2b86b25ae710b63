/*
 * Plays clipOn or clipOff through AudioManager each time the required Toggle changes, picked by
 * the new isOn value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleValueChangedSound : MonoBehaviour
{
    public AudioClip clipOn, clipOff;
    Toggle toggle;

    void Awake()
    {
        toggle = GetComponent<Toggle>();
        // The listener is added once in Awake and runs for every value change, including changes
        // set from code.
        toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    void OnToggleValueChanged(bool value)
    {
        AudioManager.PlaySound(value ? clipOn : clipOff);
    }
}
