/*
 * Binds two control-mode toggles and a sensitivity slider to the stored game settings. It reads
 * them when the view activates and writes each change straight back. Both toggles reflect a single
 * dynamic-control flag, and a reset writes the defaults and then refreshes the widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlSettingsPanelController : UIViewSingleton<ControlSettingsPanelController>
{
    public Toggle toggleDynamicControl;
    public Toggle toggleStaticControl;
    public Slider sliderSensitivity;

    protected override void ActivateView()
    {
        base.ActivateView();

        UpdateContent();
    }

    private void UpdateContent()
    {
        bool dynamicControlEnabled = GameSettingsManager.Get<bool>(GameSettings.Field.IsDynamicControlEnabled);

        toggleDynamicControl.isOn = dynamicControlEnabled;
        // The static toggle always gets the inverse of the same flag.
        toggleStaticControl.isOn = !dynamicControlEnabled;
        sliderSensitivity.value = GameSettingsManager.Get<float>(GameSettings.Field.ControlSensitivity);
    }

    public void OnSliderSensitivityValueChanged(Slider sender)
    {
        GameSettingsManager.Set(GameSettings.Field.ControlSensitivity, sliderSensitivity.value);
    }

    public void OnToggleValueChanged(Toggle sender)
    {
        // A sender matching neither toggle falls through with false, which stores static control.
        bool dynamicControlEnabled = false;

        if (sender == toggleDynamicControl)
        {
            dynamicControlEnabled = true;
        }
        else if (sender == toggleStaticControl)
        {
            dynamicControlEnabled = false;
        }

        GameSettingsManager.Set(GameSettings.Field.IsDynamicControlEnabled, dynamicControlEnabled);
    }

    public void ResetSettings()
    {
        GameSettingsManager.Set(GameSettings.Field.ControlSensitivity, (float)GameSettings.defaultValues[GameSettings.Field.ControlSensitivity]);
        GameSettingsManager.Set(GameSettings.Field.IsDynamicControlEnabled, (bool)GameSettings.defaultValues[GameSettings.Field.IsDynamicControlEnabled]);

        // Reloads the widgets from the defaults just written, so they match storage.
        UpdateContent();
    }
}
